/*
 * Abstract base for an external axis that wraps a mechanical unit. Setting MechanicalUnit stores
 * the unit and calls the subclass's InitJoints to build Joints. MechanismName works the other way:
 * it looks the unit up by name in the active station's active task and assigns it. RotaryTable
 * builds no joints, so its Joints stays as set from outside.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// External axis definition
    /// </summary>
    public abstract class ExternalAxis
    {
        #region Public Members
        protected RsMechanicalUnit _unit;
        /// <summary>
        /// Mechanical unit name
        /// </summary>
        public string MechanismName
        {
            get
            {
                // Returns null when no unit is assigned.
                return (MechanicalUnit == null) ? null : this.MechanicalUnit.Mechanism.Name;
            }
            set
            {
                MechanicalUnit = RAHelper.GetExternalAxisUnit(Station.ActiveStation.ActiveTask, value);
            }
        }

        /// <summary>
        /// DRAVEVIO RobotStudio RsMechanicalUnit
        /// </summary>
        public RsMechanicalUnit MechanicalUnit
        {
            get
            {
                return this._unit;
            }
            set
            {
                this._unit = value;
                // InitJoints runs on every assignment, including a null one, so subclasses must
                // handle a null unit.
                InitJoints();
            }
        }

        /// <summary>
        /// Joints may more than one
        /// </summary>
        public Joint[] Joints { get; set; }
        #endregion

        #region Virtual Functions
        /// <summary>
        /// Init joints
        /// </summary>
        protected abstract void InitJoints();
        #endregion
    }

    /// <summary>
    /// RoratyTable
    /// </summary>
    public class RotaryTable : ExternalAxis
    {
        #region Constructor

        public RotaryTable()
        {
        }
        #endregion

        #region Override Functions
        protected override void InitJoints()
        {

        }
        #endregion

    }
}
