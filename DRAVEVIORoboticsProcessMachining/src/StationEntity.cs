/*
 * Reads robot tasks, tool data, work objects and external-axis mechanical units from the station
 * that is open as the active project. Each lookup starts from `Project.ActiveProject` cast to
 * `Station`, so every method except `CheckStation` expects a station to be open. `CheckStation`
 * reports whether one is. Name-based lookups build on the list methods: they scan the same
 * sequence and return the first match, or null when nothing matches.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class StationEntity
    {
        #region Tasks
        /// <summary>
        /// Returns the station's active task, read fresh on each call and not cached.
        /// </summary>
        public static RsTask GetCurrentTask()
        {
            Station station = Project.ActiveProject as Station;

            RsTask task = station.ActiveTask;
            return task;
        }

        /// <summary>
        /// Scans every task of every controller in `GetAllTasks` order and returns the first whose
        /// mechanism name matches exactly, with case-sensitive ordinal comparison. Returns null
        /// when no task matches.
        /// </summary>
        public static RsTask GetTaskByMechanism(string mechanismName)
        {
            List<RsTask> taskList = GetAllTasks();
            RsTask task = null;
            foreach (RsTask item in taskList)
            {
                if (item.Mechanism.Name.Equals(mechanismName))
                {
                    task = item;
                    break;
                }
            }
            return task;
        }

        public static RsTask GetTask(string name)
        {
            // `List.Find` yields the first task with an exactly equal name, or null if none
            // matches.
            return GetAllTasks().Find((item) =>
            {
                return item.Name == name;
            });
        }

        /// <summary>
        /// Flattens the tasks of all IRC5 controllers into one new list, controller by controller.
        /// An empty station gives an empty list. The list is rebuilt on each call, so callers may
        /// change it freely.
        /// </summary>
        public static List<RsTask> GetAllTasks()
        {
            List<RsTask> taskList = new List<RsTask>();
            Station station = Project.ActiveProject as Station;

            foreach (RsIrc5Controller controller in station.Irc5Controllers)
            {
                foreach (RsTask item in controller.Tasks)
                {
                    taskList.Add(item);
                }
            }

            return taskList;
        }

        #endregion Tasks

        #region Station 

        /// <summary>
        /// Returns false when no project is open or the active project is not a `Station`.
        /// </summary>
        public static bool CheckStation()
        {
            Station station = Project.ActiveProject as Station;
            if (station == null)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region ToolData

        /// <summary>
        /// The cast relies on `FindDataDeclarationsByType` yielding only `RsToolData` declarations
        /// for this type.
        /// </summary>
        public static List<RsToolData> GetAllToolData(RsTask task)
        {
            List<RsToolData> toolDataList = new List<RsToolData>();
            foreach (RsDataDeclaration item in task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                RsToolData toolData = (RsToolData)item;
                toolDataList.Add(toolData);
            }
            return toolDataList;
        }

        /// <summary>
        /// Returns the first tool data declaration in the task whose name matches exactly, or null.
        /// </summary>
        public static RsToolData GetToolData(RsTask task, string toolName)
        {
            RsToolData returnTool = null;

            foreach (RsDataDeclaration item in task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                RsToolData toolData = (RsToolData)item;
                if (toolData.Name == toolName)
                {
                    returnTool = toolData;
                    break;
                }
            }
            return returnTool;
        }

        #endregion 

        #region WorkObjectData

        /// <summary>
        /// Collects the work object declarations of the task, in the order the task returns them.
        /// </summary>
        public static List<RsWorkObject> GetAllWorkObjects(RsTask task)
        {
            List<RsWorkObject> wObjList = new List<RsWorkObject>();
            foreach (RsDataDeclaration item in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                RsWorkObject wObj = (RsWorkObject)item;
                wObjList.Add(wObj);
            }
            return wObjList;
        }

        /// <summary>
        /// Returns the first work object with an exactly matching name, or null.
        /// </summary>
        public static RsWorkObject GetWorkObject(RsTask task, string wobjName)
        {
            RsWorkObject returnWObj = null;
            foreach (RsDataDeclaration item in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                RsWorkObject wObj = (RsWorkObject)item;
                if (wObj.Name == wobjName)
                {
                    returnWObj = wObj;
                    break;
                }
            }
            return returnWObj;
        }

        #endregion

        #region Exaxis

        /// <summary>
        /// Keeps only the units of the task whose mechanism type is `ExternalAxis`, leaving out the
        /// robot itself.
        /// </summary>
        public static List<RsMechanicalUnit> GetAllExternalAxisUnits(RsTask task)
        {
            RsMechanicalUnit[] allUnit = RsIrc5Controller.FindMechanicalUnitsByTask(task);
            List<RsMechanicalUnit> machList = new List<RsMechanicalUnit>();
            foreach (var item in allUnit)
            {
                if (item.Mechanism.MechanismType == MechanismType.ExternalAxis)
                {
                    machList.Add(item);
                }
            }
            return machList;
        }

        /// <summary>
        /// Searches only the external-axis units of the task, so a robot mechanism with the same
        /// name is never returned.
        /// </summary>
        public static RsMechanicalUnit GetExternalAxisUnit(RsTask task, string mechanismName)
        {
            RsMechanicalUnit external = null;
            List<RsMechanicalUnit> externalUnits = GetAllExternalAxisUnits(task);
            foreach (RsMechanicalUnit item in externalUnits)
            {
                if(item.Mechanism.Name.Equals(mechanismName))
                {
                    external = item;
                    break;
                }
            }
            return external;
        }

        #endregion
    }
}
