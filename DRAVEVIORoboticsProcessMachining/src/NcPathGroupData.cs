#region Using directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
#endregion

namespace DRAVEVIO.Robotics.Process.Machining
{
    /*
     * the structure of nc path
     * 
     * 1 path group
     * 1..* program group
     * program group 
     *  - 1 cutter tag = "T10002"
     *  - 1..* operation
     * operation 
     *  - 1 operation name = "CUTTING"
     *  - 1..* point
     * point
     *  - 1 tag to position = "X10.001 Y10.002 Z10.003"
     *  - 1 point attribute = "Feed=123.456"
     */
    
    public class NcPathGroupData : PathGroupInterface
    {
        private List<NcProgramGroupData> _programGroupList;
        private string _toolName = "T0";
        private string _zeroShift = "G54";
        private string _currentFileName;
        private string _operationName = "G0";
        private bool _plane3_2 = false;

        public NcPathGroupData()
        {
            _programGroupList = new List<NcProgramGroupData>();
            _currentFileName = String.Empty;
        }

        public List<NcProgramGroupData> PathCollectionList
        {
            get { return _programGroupList; }
        }

        public int PathCount
        {
            get
            {
                int total = 0;
                foreach (NcProgramGroupData ncGroup in _programGroupList)
                {
                    total += ncGroup.Count;
                }
                return total;
            }
        }

        public void SetFileName(string fileName)
        {
            _currentFileName = Path.GetFileName(fileName);
        }

        private void ChangeProgramGroup()
        {
            PathCollectionList.Add(new NcProgramGroupData(_toolName, _currentFileName, _zeroShift, _plane3_2));
        }

        private void ChangeOperation()
        {
            if (PathCollectionList.Count == 0)
            {
                ChangeProgramGroup();
            }
            PathCollectionList.Last().Add(new NcOperationData(_operationName));
        }

        /// <summary>
        /// a new program group is generated when the switch tool, coordinate system or 3&2 axis plane command appears.
        /// a new operation is generated when the switch operation command appears.
        /// an operation block always goes along with a program group
        /// </summary>
        /// <param name="attrs"></param>
        public void ChangeProgramGroupAndOperation(List<PathAttribute> attrs)
        {
            // The 3+2 flag only applies to the program group created from this call's attributes.
            _plane3_2 = false;

            bool isProgramGroupAttr = false;
            bool isOperationAttr = false;

            foreach (PathAttribute attr in attrs)
            {
                if (attr.NeedChangeOperation)
                {
                    isOperationAttr = true;
                    _operationName = attr.param;
                }
                else
                {
                    isProgramGroupAttr = true;
                    // Type 1 sets the tool and type 2 the zero shift; type 3 only marks the plane
                    // change. Any other type still starts a new program group.
                    if (attr.type == 1)
                    {
                        _toolName = attr.param;
                    }
                    else if (attr.type == 2)
                    {
                        _zeroShift = attr.param;
                    }
                    else if (attr.type == 3)
                    {
                        _plane3_2 = true;
                    }
                }
            }

            // Program group is created before the operation so the new operation lands in the new
            // group.
            if (isProgramGroupAttr)
            {
                ChangeProgramGroup();
            }

            if (isOperationAttr)
            {
                ChangeOperation();
            }
        }

        /// <summary>
        /// Add targetInfo into Operation, it's needed to make sure the right order by commands for the target filled.
        /// So we have to call PathGroup.ChangeProgramGroupAndOperation() before.
        /// The first target info will be parsed to create a linear or a joint move according to move type.
        /// So ChangeProgramGroupAndOperation() should be invoked after a motion command in a block of one row
        /// </summary>
        /// <param name="targetInfo"></param>
        public void AddTargetInfo(TargetInfo targetInfo)
        {
            // Points arriving before any group or operation go into an operation named Unknown,
            // created in the last group or in a new one with the current tool and zero shift.
            if (PathCollectionList.Count == 0 || PathCollectionList.Last().Count == 0)
            {
                _operationName = "Unknown";
                ChangeOperation();
            }

            PathCollectionList.Last().Last().ToolPath.Add(targetInfo);
        }

        public void CheckTheLastProgramGroup()
        {
            // An operation shorter than the minimum point count is merged into the previous one of
            // the same group; a group with one operation is left alone.
            if (PathCollectionList.Count > 0 && PathCollectionList.Last().Count > 1 &&
                OperationData.MergeOperationEnabled &&
                PathCollectionList.Last().Last().ToolPath.Count < OperationData.MinPointCount)
            {
                PathCollectionList.Last().MergeLastOperation();
            }
        }

        public List<string> GetToolTagList()
        {
            List<string> tagList = new List<string>();
            foreach (NcProgramGroupData data in _programGroupList)
            {
                if (!tagList.Contains(data.CutterTag))
                    tagList.Add(data.CutterTag);
            }
            return tagList;
        }
    }

    public class NcProgramGroupData : List<NcOperationData>
    {
        private string _cutterTag;
        private string _fileName;
        private string _zeroShift;
        private bool _fanuc3_2;

        public NcProgramGroupData(string cutterTag, string fileName, string zeroShift, bool fanuc3_2)
        {
            // The tag always begins with T, so "5" and "T5" give the same tag.
            if(cutterTag.StartsWith("T"))
            {
                _cutterTag = cutterTag;
            }
            else
            {
                _cutterTag = "T" + cutterTag;
            }
            _fileName = fileName;
            _zeroShift = zeroShift;
            _fanuc3_2 = fanuc3_2;
        }

        public string CutterTag
        {
            get { return _cutterTag; }
        }

        public void MergeLastOperation()
        {
            if(Count < 2)
            {
                return;
            }

            // Points are appended in order to the previous operation, whose name is kept.
            this[Count - 2].ToolPath.AddRange(this.Last().ToolPath);
            RemoveAt(Count - 1);
        }
    }

    public class NcOperationData
    {
        private string _name;
        private List<TargetInfo> _toolPath = new List<TargetInfo>();

        public NcOperationData(string name)
        {
            _name = name;
        }

        public List<TargetInfo> ToolPath
        {
            get { return _toolPath; }
        }
    }
}
