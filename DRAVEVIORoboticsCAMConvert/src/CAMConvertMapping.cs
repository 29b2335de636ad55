/*
 * Copies CAM conversion data both ways between CAMConvertMainDatas.Instance and
 * CAMApplication.CAMConvertSetup.Instance. MainDatas2CAMConvertSetup clears the setup singleton
 * and rebuilds its program and tool lists with new objects. It skips entries that MappingHelper
 * finds already present, by Name for programs and by ToolTag plus ToolDataName for tools.
 * CAMConvertSetup2MainDatas writes values back into the existing main-data objects by position,
 * then flags every program and operation for recalculation. The reverse pass needs the main-data
 * lists, after the same de-duplication, to be in the order the forward pass produced.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public static class MainDatas2CAMConvertSetup
    {
        public static void CAMConvertSetupMapping()
        {
            // Clear runs before any list is filled, so the duplicate checks below compare each
            // source entry against what Clear leaves plus what this call has already added.
            DRAVEVIO.Robotics.CAMApplication.CAMConvertSetup.Instance.Clear();

            DRAVEVIO.Robotics.CAMApplication.RobotGroup targetRobotGroupRoot = DRAVEVIO.Robotics.CAMApplication.CAMConvertSetup.Instance.RobotGroupRoot;
            RobotGroup resRobotGroupRoot = CAMConvertMainDatas.Instance.RobotGroupRoot;
            RobotGroupMapping(targetRobotGroupRoot, resRobotGroupRoot);

            DRAVEVIO.Robotics.CAMApplication.ToolSetup targetToolSetup = DRAVEVIO.Robotics.CAMApplication.CAMConvertSetup.Instance.ToolSetup;
            ToolSetup resToolSetup = CAMConvertMainDatas.Instance.ToolSetup;
            ToolSetupMapping(targetToolSetup, resToolSetup);
        }

        public static void RobotGroupMapping(DRAVEVIO.Robotics.CAMApplication.RobotGroup targetData, in RobotGroup resData)
        {
            targetData.RgData = resData.RgData;
            // Settings come from GetConvertSettings rather than a field, and the reverse
            // RobotGroupMapping never writes Settings back.
            targetData.Settings = resData.GetConvertSettings();

            RobotPropertyMapping(targetData.Property, resData.Property);

            //Programlist
            foreach (ProgramGroup res_prog in resData.Programlist)
            {
                // A program whose Name is already in the target is skipped along with all its
                // operations. For example, source names A, B, A give target A, B, which matches
                // the GroupBy-by-Name list the reverse mapping indexes.
                if (!MappingHelper.CheckProgDuplicatefunc(res_prog, targetData))
                {
                    DRAVEVIO.Robotics.CAMApplication.ProgramGroup newProg = new DRAVEVIO.Robotics.CAMApplication.ProgramGroup();
                    ProgramMapping(newProg, res_prog);
                    targetData.Programlist.Add(newProg);
                }
            }
        }

        public static void RobotPropertyMapping(DRAVEVIO.Robotics.CAMApplication.RobotProperty targetData, in RobotProperty resData)
        {
            // Only the Robotconfig value is carried over from the robot property.
            targetData.RobotConfig.Robotconfig = resData.RobotConfig.Robotconfig;
        }

        public static void ToolSetupMapping(DRAVEVIO.Robotics.CAMApplication.ToolSetup targetData, in ToolSetup resData)
        {
            //ToolMappingList
            foreach (ToolMapping resToolMapping in resData.ToolMappingList)
            {
                // A tool counts as a duplicate only when both ToolTag and ToolDataName match, so
                // tag T1 with names a and b gives two entries.
                if (!MappingHelper.CheckToolDuplicatefunc(resToolMapping, targetData))
                {
                    DRAVEVIO.Robotics.CAMApplication.ToolMapping newToolMapping = new DRAVEVIO.Robotics.CAMApplication.ToolMapping();
                    ToolMappingMapping(ref newToolMapping, resToolMapping);

                    targetData.ToolMappingList.Add(newToolMapping);
                }
            }
        }

        public static void ToolMappingMapping(ref DRAVEVIO.Robotics.CAMApplication.ToolMapping targetData, in ToolMapping resData)
        {
            targetData.ToolData = resData.ToolData;
            targetData.Offset = resData.Offset;
            targetData.ToolTag = resData.ToolTag;
            targetData.ToolDataName = resData.ToolDataName;
        }

        public static void ProgramMapping(DRAVEVIO.Robotics.CAMApplication.ProgramGroup targetData, in ProgramGroup resData)
        {
            targetData.Name = resData.Name;
            targetData.programdata = resData.programdata;

            // Operations are appended in source order with no duplicate check, so index i here is
            // index i in the reverse ProgramMapping.
            foreach (Operation res_Operation in resData.Operationlist)
            {
                DRAVEVIO.Robotics.CAMApplication.Operation newOperation = new DRAVEVIO.Robotics.CAMApplication.Operation();
                OperationMapping(newOperation, res_Operation);
                targetData.Operationlist.Add(newOperation);
            }
        }

        public static void OperationMapping(DRAVEVIO.Robotics.CAMApplication.Operation targetData, in Operation resData)
        {
            targetData.Name = resData.Name;
            targetData.Recalculate = resData.Recalculate;
            targetData.theOperationData = resData.theOperationData;
            OperationPropertyMapping(targetData.Property, resData.Property);
        }

        public static void OperationPropertyMapping(DRAVEVIO.Robotics.CAMApplication.OperationProperty targetData, in OperationProperty resData)
        {
            targetData.RobotConfig.Robotconfig = resData.RobotConfig.Robotconfig;
            targetData.TargetconfigSettings.Settings = resData.TargetconfigSettings.Settings;
        }
    }

    
    /// <summary>
    /// Nothing is created or removed in this direction: values go into main-data objects that must
    /// already exist at matching positions.
    /// </summary>
    public static class CAMConvertSetup2MainDatas
    {
        public static void CAMConvertSetupMapping()
        {
            RobotGroup targetRobotGroupRoot = CAMConvertMainDatas.Instance.RobotGroupRoot;
            DRAVEVIO.Robotics.CAMApplication.RobotGroup resRobotGroupRoot = DRAVEVIO.Robotics.CAMApplication.CAMConvertSetup.Instance.RobotGroupRoot;
            RobotGroupMapping(targetRobotGroupRoot, resRobotGroupRoot);

            ToolSetup targetToolSetup = CAMConvertMainDatas.Instance.ToolSetup;
            DRAVEVIO.Robotics.CAMApplication.ToolSetup resToolSetup = DRAVEVIO.Robotics.CAMApplication.CAMConvertSetup.Instance.ToolSetup;
            ToolSetupMapping(targetToolSetup, resToolSetup);

            // Runs after all values are written back, so every main-data program is marked for
            // recalculation, including duplicate-named ones the mapping skipped.
            EnableSimulationClient();
        }

        public static void RobotGroupMapping(RobotGroup targetData, in DRAVEVIO.Robotics.CAMApplication.RobotGroup resData)
        {
            targetData.RgData = resData.RgData;

            RobotPropertyMapping(targetData.Property, resData.Property);

            // Index i is used on both lists (target programs with a repeated Name counted once), so
            // the target must hold at least as many programs as the source and in the same order; a shorter target list throws
            // ArgumentOutOfRangeException.
            int resNum = resData.Programlist.Count();
            List<ProgramGroup> targetProgs = targetData.Programlist.GroupBy(p => p.Name).Select(g => g.First()).ToList();
            for (int i = 0; i < resNum; i++)
            {
                ProgramMapping(targetProgs[i], resData.Programlist[i]);
            }
        }

        public static void RobotPropertyMapping(RobotProperty targetData, in DRAVEVIO.Robotics.CAMApplication.RobotProperty resData)
        {
        }

        public static void ToolSetupMapping(ToolSetup targetData, in DRAVEVIO.Robotics.CAMApplication.ToolSetup resData)
        {
            int resNum = resData.ToolMappingList.Count();
            // This uses the same key as CheckToolDuplicatefunc, so the list lines up with the
            // setup list built by the forward pass. Main-data tools (T1,a), (T1,a), (T2,b) give
            // targetTools (T1,a), (T2,b), and source index 1 writes to (T2,b). A source list
            // longer than the distinct targets throws on targetTools[i].
            List<ToolMapping> targetTools = targetData.ToolMappingList.GroupBy(t => new { t.ToolTag, t.ToolDataName }).Select(g => g.First()).ToList();
            for (int i = 0; i < resNum; i++)
            {
                ToolMappingMapping(targetTools[i], resData.ToolMappingList[i]);
            }
        }

        public static void ToolMappingMapping(ToolMapping targetData, in DRAVEVIO.Robotics.CAMApplication.ToolMapping resData)
        {
            targetData.ToolData = resData.ToolData;
            targetData.Offset = resData.Offset;
            targetData.ToolTag = resData.ToolTag;
            targetData.ToolDataName = resData.ToolDataName;
        }

        public static void ProgramMapping(ProgramGroup targetData, in DRAVEVIO.Robotics.CAMApplication.ProgramGroup resData)
        {
            targetData.Name = resData.Name;
            targetData.programdata = resData.programdata;

            int resNum = resData.Operationlist.Count();
            // Operations are matched by index with no de-duplication, mirroring the forward pass,
            // so the target needs at least resNum operations.
            for (int i = 0; i < resNum; i++)
            {
                OperationMapping(targetData.Operationlist[i], resData.Operationlist[i]);
            }
        }

        public static void OperationMapping(Operation targetData, in DRAVEVIO.Robotics.CAMApplication.Operation resData)
        {
            targetData.Name = resData.Name;
            targetData.Recalculate = resData.Recalculate;
            targetData.theOperationData = resData.theOperationData;
            OperationPropertyMapping(ref targetData.Property, resData.Property);
        }

        public static void OperationPropertyMapping(ref OperationProperty targetData, in DRAVEVIO.Robotics.CAMApplication.OperationProperty resData)
        {
        }

        public static void EnableSimulationClient()
        {
            foreach (ProgramGroup prog in CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist)
            {
                prog.Sim.Simulate.NeedRecalculation = true;
                foreach(Operation opeartion in prog.Operationlist)
                {
                    // Each operation's path preview is marked out of date and Recalculate is
                    // forced on, replacing the value just copied in OperationMapping.
                    opeartion.theOperationData.RobotPathPreviewOutofData = true;
                    opeartion.Recalculate = true;
                }
            }
        }
    }

    public static class MappingHelper
    {
        //ProgramGroup        
        public static bool CheckProgDuplicatefunc(ProgramGroup resValue, in DRAVEVIO.Robotics.CAMApplication.RobotGroup targetValue)
        {
            List<DRAVEVIO.Robotics.CAMApplication.ProgramGroup> list = targetValue.Programlist;
            bool res = false;

            // The loop does not stop at the first match: the result is true if any entry's Name
            // equals resValue.Name, and each call scans the whole list.
            foreach(DRAVEVIO.Robotics.CAMApplication.ProgramGroup q in list)
            {
                if(resValue.Name ==  q.Name) { res = true; }
            }

            return res;
        }

        //ToolMapping  
        public static bool CheckToolDuplicatefunc(ToolMapping resValue, in DRAVEVIO.Robotics.CAMApplication.ToolSetup targetValue)
        {
            List<DRAVEVIO.Robotics.CAMApplication.ToolMapping> list = targetValue.ToolMappingList;
            bool res = false;

            foreach (DRAVEVIO.Robotics.CAMApplication.ToolMapping q in list)
            {
                // Both ToolTag and ToolDataName must be equal for a match.
                if (resValue.ToolTag == q.ToolTag && resValue.ToolDataName == q.ToolDataName) { res = true; }
            }

            return res;
        }

    }
}
