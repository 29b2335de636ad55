using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// The calibrations of a robot group. It is kept in the robot group's properties and saved
    /// with the station by BinaryFormatter, so it holds only serializable data.
    /// </summary>
    [Serializable]
    public class CCCalibrationCollection
    {
        /// <summary>
        /// Id of the ribbon tab of the add-in the calibration windows belong to (the add-in's
        /// MainClass.THIS_ADDIN_ID), so windows opened from the tree and from the ribbon are the
        /// same windows.
        /// </summary>
        public const string AddInId = "Addin_CamConvert_ID";

        private readonly List<CCCalibration> _calibrations = new List<CCCalibration>();

        public CCCalibrationCollection()
        {
        }

        public List<CCCalibration> Calibrations
        {
            get { return _calibrations; }
        }

        /// <summary>
        /// The calibration of that name (any case), or null.
        /// </summary>
        public CCCalibration Find(string name)
        {
            return _calibrations.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// "Calib_n" with the first n from 1 that no calibration uses.
        /// </summary>
        public string GetNewName()
        {
            for (int n = 1; ; n++)
            {
                string name = "Calib_" + n;
                if (Find(name) == null)
                {
                    return name;
                }
            }
        }
    }
}
