/*
 * Static helpers over the RobotStudio object model. They look up tasks, tool data, work objects
 * and external-axis units, focus the graphics view, derive a track frame, open files and parse
 * version strings. Name lookups return the first exact, case-sensitive match in enumeration order,
 * or null when nothing matches; the list methods return new lists that may be empty.
 * GetTaskByMechanism and GetTask go through GetAllTasks, which walks every IRC5 controller of the
 * active project. ParseVersion turns dotted version text into a double so that versions can be
 * compared with <.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;
using RobotStudio.API.Internal;
using System.IO;
using DRAVEVIO.Robotics.Process.Properties;

namespace DRAVEVIO.Robotics.Process.App
{
    public class RAHelper
    {
        /// <summary>
        /// Get current task in RobotStudio
        /// </summary>
        /// <returns></returns>
        public static RsTask GetCurrentTask()
        {
            // Reads Station.ActiveStation directly, whereas GetAllTasks starts from
            // Project.ActiveProject.
            return Station.ActiveStation.ActiveTask;
        }

        /// <summary>
        /// Get task bound with specified mechanism
        /// </summary>
        /// <param name="mechanismName"></param>
        /// <returns></returns>
        public static RsTask GetTaskByMechanism(string mechanismName)
        {
            List<RsTask> tasks = GetAllTasks();
            RsTask target = null;
            
            foreach (RsTask task in tasks)
            {
                // string.Equals here is ordinal and case-sensitive; if several tasks share the
                // mechanism, the first in controller order wins.
                if (task.Mechanism.Name.Equals(mechanismName))
                {
                    target = task;
                    break;                    
                }
            }
            return target;
        }

        public static RsTask GetTask(string name)
        {
            // List.Find gives the first task with that name, or null.
            return GetAllTasks().Find(item => item.Name == name);
        }

        /// <summary>
        /// Get all available tasks in RobotStudio
        /// </summary>
        /// <returns></returns>
        public static List<RsTask> GetAllTasks()
        {
            List<RsTask> tasks = new List<RsTask>();
            // If the active project is not a Station, sta is null and reading Irc5Controllers
            // throws NullReferenceException; CheckStation tells whether this holds.
            Station sta = Project.ActiveProject as Station;
            foreach (RsIrc5Controller controller in sta.Irc5Controllers)
            {
                foreach (RsTask task in controller.Tasks)
                {
                    // Tasks are listed in controller order, then in each controller's own task
                    // order.
                    tasks.Add(task);                   
                }
            }
            return tasks;
        }

        /// <summary>
        /// RS: check if current station is loaded
        /// </summary>
        public static bool CheckStation()
        {
            Station station = Project.ActiveProject as Station;
            if (station == null) return false;
            return true;
        }

        /// <summary>
        /// RS: get defined tools in specified task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static List<RsToolData> GetAllToolData(RsTask task)
        {
            List<RsToolData> lReturnList = new List<RsToolData>();
            // Each call builds a new list; the cast relies on the search returning only tool data
            // declarations.
            foreach (RsDataDeclaration declaration in task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                RsToolData tool = (RsToolData)declaration;
                lReturnList.Add(tool);
            }
            return lReturnList;
        }

        /// <summary>
        /// Get tool by name from specified task
        /// </summary>
        /// <param name="task"></param>
        /// <param name="toolName"></param>
        /// <returns></returns>
        public static RsToolData GetToolData(RsTask task, string toolName)
        {            
            RsToolData tool = null;
            foreach (RsDataDeclaration declaration in task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                RsToolData candidate = (RsToolData)declaration;
                // Exact, case-sensitive name match; the result is null when no declaration has
                // that name.
                if (candidate.Name == toolName)
                {
                    tool = candidate;
                    break;
                }
            }            
            return tool;
        }

        /// <summary>
        /// RS: get defined WorkObjects in specified task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static List<RsWorkObject> GetAllWorkObjects(RsTask task)
        {
            List<RsWorkObject> lReturnList = new List<RsWorkObject>();
            // Same pattern as GetAllToolData, applied to work objects.
            foreach (RsDataDeclaration declaration in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {                
                RsWorkObject workObject = (RsWorkObject)declaration;          
                lReturnList.Add(workObject);
            }
            return lReturnList;
        }

        /// <summary>
        /// RS: get WorkObject by name from specified task
        /// </summary>
        /// <param name="task"></param>
        /// <param name="wobjName"></param>
        /// <returns></returns>
        public static RsWorkObject GetWorkObject(RsTask task, string wobjName)
        {            
            RsWorkObject workObject = null;
            foreach (RsDataDeclaration declaration in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {                
                RsWorkObject candidate = (RsWorkObject)declaration;
                // The first work object with exactly this name wins, otherwise null.
                if (candidate.Name == wobjName)
                {
                    workObject = candidate;
                    break;
                }
            }            
            return workObject;
        }

        /// <summary>
        /// Get all external axis mechanical unit
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static List<RsMechanicalUnit> GetAllExternalAxisUnits(RsTask task)
        {
            RsMechanicalUnit[] units = RsIrc5Controller.FindMechanicalUnitsByTask(task);
            List<RsMechanicalUnit> lUnits = new List<RsMechanicalUnit>();
            foreach (RsMechanicalUnit unit in units)
            {
                // Robots and other mechanism types are left out; a task without external axes
                // yields an empty list.
                if (unit.Mechanism.MechanismType == MechanismType.ExternalAxis)
                {
                    lUnits.Add(unit);
                }
            }
            return lUnits;
        }

        /// <summary>
        /// Get specified external axis mechanical unit
        /// </summary>
        /// <param name="task"></param>
        /// <param name="mechanismName"></param>
        /// <returns></returns>
        public static RsMechanicalUnit GetExternalAxisUnit(RsTask task, string mechanismName)
        {
            RsMechanicalUnit target = null;
            List<RsMechanicalUnit> lUnits = GetAllExternalAxisUnits(task);
            foreach (RsMechanicalUnit unit in lUnits)
            {
                // Only the task's external-axis units are searched, so a robot with this mechanism
                // name is not returned.
                if (unit.Mechanism.Name.Equals(mechanismName))
                {
                    target = unit;
                    break;
                }
            }
            return target;
        }

        /// <summary>
        /// Focus the graphic view to specified box
        /// </summary>
        /// <param name="box"></param>
        public static void FocusGraphicViewToBox(BoundingBox box, Vector3 dir, float time)
        {
            GraphicControl view = GraphicControl.ActiveGraphicControl;
            // Does nothing when no graphic view is active; dir and time go unchanged to
            // ExamineBox.
            if (view != null)
            {
                IApiGfxView apiView = view.GetView();
                if (apiView != null)
                    apiView.ExamineBox(box, dir, time);
            }
        }

        /// <summary>
        /// Get track coordinate, default at robot base frame
        /// </summary>
        /// <param name="track"></param>
        /// <returns></returns>
        public static Matrix4 GetTrackFrame(RsMechanicalUnit track)
        {
            Matrix4 mat = Matrix4.Identity;
            int[] axis = track.GetLogicalAxis();
            double[] values = track.Mechanism.GetJointValues();
            int len = values.Length;
            // One- and two-joint units use the base frame's global matrix as it is.
            if (len == 1)
            {
                mat = track.BaseFrame.GlobalMatrix;
            }
            else if (len == 2)
            {
                mat = track.BaseFrame.GlobalMatrix;
            }
            else if (len == 3)
            {
                Matrix4 trans1 = track.Mechanism.GetJointTransform(0);
                Matrix4 trans2 = track.Mechanism.GetJointTransform(1);
                Matrix4 trans3 = track.Mechanism.GetJointTransform(2);
                // With three joints, the matrix is built from the Z axis vectors of joints 0, 1
                // and 2, in that order, plus the base frame translation.
                mat = new Matrix4(
                    trans1.GetAxisVector(Axis.Z), 
                    trans2.GetAxisVector(Axis.Z), 
                    trans3.GetAxisVector(Axis.Z), 
                    track.BaseFrame.GlobalMatrix.Translation);
            }
            // Any other joint count, including zero, returns Identity.
            return mat;
        }

        /// <summary>
        /// Test whether external axis unit is track or not
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static bool IsTrack(RsMechanicalUnit m)
        {
            if (m.Mechanism.MechanismType == MechanismType.ExternalAxis)
            {                
                JointType[] jointTypes = m.Mechanism.GetJointTypes();
                for (int i = 0; i < jointTypes.Length; i++)
                {
                    // One prismatic joint is enough. A single linear track returns true, and a
                    // rotary positioner with no prismatic joint returns false.
                    if (jointTypes[i] == JointType.Prismatic) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get joint name by indx
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GetJointName(RsMechanicalUnit unit, int index)
        {
            // index is zero-based while the label is one-based: mechanism Track with index 0 gives
            // 'Track: J1'.
            return string.Format("{0}: J{1}", unit.Mechanism.Name, 1 + index);
        }


        /// <summary>
        /// Open specified PDF file
        /// </summary>
        public static void OpenPdf(string filename, string fileNotFoundMessage)
        {
            try
            {
                if (File.Exists(filename))
                {
                    // Starts the file with its shell-associated program, so any existing file
                    // opens, not only a PDF.
                    System.Diagnostics.Process.Start(filename);
                }
                else
                {
                    // A missing file shows the caller's message, while a failure to start, such as
                    // no associated program, shows the exception message.
                    System.Windows.Forms.MessageBox.Show(fileNotFoundMessage);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        public static double ParseVersion(string versionString)
        {
            double dVersion = 0.0;
            try
            {
                List<int> versions = new List<int>();
                // A null or empty string falls back to the CURRENT_VERSION_NUMBER resource.
                if (versionString != string.Empty && versionString != null)
                {
                    string[] components = versionString.Split('.');
                    // A non-numeric part makes int.Parse throw, which the catch turns into a
                    // warning and a result of 0.0.
                    for (int i = 0; i < components.Length; i++) versions.Add(int.Parse(components[i]));
                    for (int i = versions.Count; i < 4; i++) versions.Add(0);
                }
                else
                {
                    string[] components = Resources.CURRENT_VERSION_NUMBER.Split('.');
                    for (int i = 0; i < components.Length; i++) versions.Add(int.Parse(components[i]));
                    for (int i = versions.Count; i < 4; i++) versions.Add(0);
                }
                dVersion = double.Parse(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1:0000}{2:0000}{3:0000}", versions[0], versions[1], versions[2], versions[3]), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                RALogger.Warning("Invalid version string: {0}", versionString);
            }
            return dVersion;
        }

        public static DirectoryInfo RACreateDirectory(string path)
        {
            DirectoryInfo dir = null;
            try
            {
                // Directory.CreateDirectory also succeeds for an existing directory and returns
                // its DirectoryInfo; any failure returns null and logs a warning.
                dir = Directory.CreateDirectory(path);
            }
            catch
            {
                RALogger.Warning("Create folder failed: {0}", path);
            }
            return dir;
        }
    }
} 
