/*
 * Keeps the list of ToolMapping entries that tie each cutter tag to station tool data and a radius
 * offset, and answers lookups against it. SyncWithRobotGroupData rebuilds the list from a parsed
 * RobotGroupData, Restore rebinds tool data by name after loading, and Validate reports a mapping
 * that still has no tool data. Lookups fall back to the robot's base tooling when a tag has no
 * usable tool, and an unknown tag yields offset 0. Compensate and CompensateForPreview pass each
 * program's tool path and its tag's offset to TRC.Compensate, and UpdateRobotGroup pushes the
 * resolved tool data into the root group's programs and operations.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.ToolBuilder;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class ToolSetup
    {
        /// <summary>
        /// Entries are found by linear search on ToolTag, and the first match wins if a tag appears
        /// twice.
        /// </summary>
        private List<ToolMapping> _toolMappingList = new List<ToolMapping>();

        public ToolSetup()
        {
        }

        public List<ToolMapping> ToolMappingList
        {
            get { return _toolMappingList; }
            set { this._toolMappingList = value; }
        }

        /// <summary>
        /// Needed after deserialization because ToolMapping does not serialize its tool data. Each
        /// entry is matched by DisplayName against the current task's tool data and takes the first
        /// match; an unmatched entry is logged and given the base tooling instead.
        /// </summary>
        public void Restore()
        {
            List<RsToolData> rsToolDataList = GetRsToolDataListInStation();

            RsToolData toolData;
            foreach (ToolMapping tm in _toolMappingList)
            {
                toolData = null;
                foreach (RsToolData tm2 in rsToolDataList)
                {
                    if (tm2.DisplayName.Equals(tm.ToolDataName))
                    {
                        toolData = tm2;
                        break;
                    }
                }

                if (toolData == null)
                {
                    StationSerializer.Log("There's no RsToolData related with {0}", tm.ToolDataName);
                    //如果没有找到，就给一个默认为base的Tooldata
                    tm.ToolData = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings.BaseTooling;
                }
                else
                {
                    tm.ToolData = toolData;
                }
            }
        }

        /// <summary>
        /// 校验每个Cutter都有指定ToolData的情况
        /// </summary>
        /// <param name="mapping">失败的Mapping</param>
        /// <returns></returns>
        public bool Validate(out ToolMapping mapping)
        {
            // Stops at the first entry with null tool data and returns it along with false; an
            // empty list passes.
            bool result = true;
            mapping = null;
            foreach (ToolMapping tm in _toolMappingList)
            {
                if (tm.ToolData == null)
                {
                    result = false;
                    mapping = tm;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces the list with exactly one entry per tag in the group, in the dictionary's key
        /// order. An existing entry for a tag is reused with its tool and offset. A new tag gets
        /// the group's tool data and offset 0. Entries whose tags no longer appear are dropped.
        /// </summary>
        public void SyncWithRobotGroupData(RobotGroupData rgData)
        {
            // The old list is kept only to find entries that can be reused.
            var oldlst = _toolMappingList;
            _toolMappingList = new List<ToolMapping>();
            // 根据RobotGroup的工具tag，创建一个列表
            // 获取RobotGroup的cuterlist
            Dictionary<string, RsToolData> toolTagList = rgData.GetToolTagList();
            foreach (var toolTag in toolTagList.Keys)
            {
                ToolMapping toolMapping = null;
                foreach (var tm in oldlst)
                {


                    if (tm.ToolTag.Equals(toolTag))
                    {
                        toolMapping = tm;
                        break;
                    }
                }

                if (toolMapping == null)
                {
                    toolMapping = new ToolMapping(toolTag, toolTagList[toolTag], 0);
                }
                _toolMappingList.Add(toolMapping);
            }


        }

        /// <summary>
        /// 根据CutterTag得到对应的ToolMapping
        /// </summary>
        /// <param name="toolTag"></param>
        /// <returns></returns>
        public ToolMapping GetToolMapping(string toolTag)
        {
            ToolMapping result = null;
            foreach (ToolMapping tm in this._toolMappingList)
            {
                if (tm.ToolTag.Equals(toolTag))
                {
                    result = tm;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// An unknown tag gives 0, which makes TRC.Compensate just reset each point to its source
        /// pose.
        /// </summary>
        public double GetTRCValue(string toolTag)
        {
            double offset = 0;
            ToolMapping tm = GetToolMapping(toolTag);
            if (tm != null)
            {
                offset = tm.Offset;
            }
            return offset;
        }

        /// <summary>
        /// 根据CutterTag得到RsToolData
        /// </summary>
        /// <param name="toolTag"></param>
        /// <returns></returns>
        public RsToolData GetToolData(string toolTag)
        {
            // Falls back to the base tooling both when the tag has no mapping and when its mapping
            // has no tool data.
            RsToolData cutter = null;
            ToolMapping tm = GetToolMapping(toolTag);
            if (tm != null)
            {
                cutter = tm.ToolData;
            }

            if (cutter == null)
            {
                cutter = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings.BaseTooling;
            }

            return cutter;
        }

        /// <summary>
        /// Get RsToolData list in current station.
        /// </summary>
        /// <returns></returns>
        public List<RsToolData> GetRsToolDataListInStation()
        {
            // Collects every RsToolData declaration in the current station task.
            var list = new List<RsToolData>();
            RsToolData toolData;
            foreach (RsDataDeclaration decl in StationEntity.GetCurrentTask().FindDataDeclarationsByType(typeof(RsToolData)))
            {
                toolData = (RsToolData)decl;
                list.Add(toolData);
            }

            return list;
        }

        /// <summary>
        /// Get RsToolData by name in current station tasks.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public RsToolData GetRsToolDataByName(string name)
        {
            RsToolData result = null;

            var toolDataList = GetRsToolDataListInStation();

            // Matching is exact and case-sensitive on DisplayName; the result is null when no tool
            // has that name.
            foreach (RsToolData td in toolDataList)
            {
                if (td.DisplayName.Equals(name))
                {
                    result = td;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Get diameter from specified RsToolData.
        /// </summary>
        /// <param name="toolData"></param>
        /// <returns></returns>
        public static double GetDiameter(RsToolData toolData)
        {
            // Gives the cutter's diameter, so radius 5 yields 10, or -1 when the library has no
            // cutter for this tool data.
            Cutter cutter = CutterLib.Instance.GetCutterByRsTooldata(toolData);
            if (cutter != null)
            {
                return cutter.Radius * 2;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Compensate all points of specified RobotGroup with tool offset.
        /// </summary>
        /// <param name="robotGroup"></param>
        public void CompensateForPreview(RobotGroup robotGroup, out List<TargetInfo> newTargetList)
        {
            // Each program is cloned and compensated on its own, so the first and last targets of
            // every program get only the plain sideways shift, and the original tool paths are not
            // passed to TRC.
            newTargetList = new List<TargetInfo>();

            foreach (var p in robotGroup.Programlist)
            {
                ProgramGroupData pgData = p.GetProgramGroupData();

                var srcList = CopyTargetInfoList(pgData.ToolPath);
                // Clones are added to the output before compensation; the same objects are then
                // compensated, so the output ends up holding the shifted targets.
                newTargetList.AddRange(srcList);
                TRC.Compensate(srcList, GetTRCValue(pgData.CutterTag));
            }
        }

        /// <summary>
        /// Compensate all points of specified RobotGroup with tool offset.
        /// </summary>
        /// <param name="robotGroup"></param>
        public void Compensate(RobotGroup robotGroup)
        {
            // Unlike the preview, this compensates the programs' own tool paths and overwrites
            // each target's Mat.
            foreach (var p in robotGroup.Programlist)
            {
                ProgramGroupData pgData = p.GetProgramGroupData();
                TRC.Compensate(pgData.ToolPath, GetTRCValue(pgData.CutterTag));
            }
        }

        /// <summary>
        /// Copy target infomation list
        /// </summary>
        /// <param name="targetList"></param>
        /// <returns></returns>
        public List<TargetInfo> CopyTargetInfoList(List<TargetInfo> targetList)
        {
            var newTargetList = new List<TargetInfo>();

            foreach (var t in targetList)
            {
                newTargetList.Add(t.Clone());
            }

            return newTargetList;
        }

        public void UpdateRobotGroup()
        {
            RobotGroup rgTemp = CAMConvertMainDatas.Instance.RobotGroupRoot;

            foreach (var p in rgTemp.Programlist)
            {
                ProgramGroupData ptemp = p.GetProgramGroupData();
                // Program data gets its tool before the root group's convert settings and robot
                // paths are refreshed below.
                ptemp.ToolData = this.GetToolData(ptemp.CutterTag);
            }

            CAMConvertMainDatas.Instance.RobotGroupRoot.ConvertSettingOut();
            CAMConvertMainDatas.Instance.RobotGroupRoot.RobotpathOut();

            foreach (var p in rgTemp.Programlist)
            {
                //1、UpdateRobotGroup
                ProgramGroupData ptemp = p.GetProgramGroupData();
                var toolData = this.GetToolData(ptemp.CutterTag);
                // The same resolved tool is written to the program's convert settings and to those
                // of each of its operations.
                p.GetConvertSettings().ToolData = toolData;
                foreach (var o in p.Operationlist)
                {
                    o.GetConvertSettings().ToolData = toolData;
                }
            }
        }
    }
}
