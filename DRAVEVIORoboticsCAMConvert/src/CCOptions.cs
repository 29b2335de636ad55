/*
 * Holds the conversion options: speed choices, rotary-table speed bands, tool height compensation
 * entries, preview height and simulation tolerance. Most list and speed getters build their
 * defaults lazily on first read, and MinPoints and SimTolerance turn a zero value back into their
 * default. UpdateSpeed writes speeds onto robot instruction nodes: the single motion speed goes on
 * first, and when a rotary table is configured, a per-node band speed then overwrites it. The
 * default rotary bands point at the same Speedinfo objects as CustomSpeedList, so editing a custom
 * speed also changes its band.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Marked serializable, so the backing fields, including lazily built lists, are stored along
    /// with the options.
    /// </summary>
    [System.SerializableAttribute()]
    public class CCOptions
    {
        //Prefix of custom speed
        public const string kPrefixCustom = "vNC_UDSPEED";

        //Free Handling move mode
        public const int kFreehandMoveModeAbsolute = 0;
        public const int kFreehandMoveModeRelative = 1;

        //private fields
        private List<Speedinfo> _customSpeedList;
        private Speedinfo _motionSpeed;
        private List<RotaryTableSpeed> _rotaryTableSpeedList;
        private List<ToolHeightCompItem> _toolHeightCompList;
        private int _exAxisPreviewHeight = 1500;
        private double _simTolerance = 0.001;


        //private field with default value
        private int _minPoints = 3000;

        /// <summary>
        /// Turns on merging and both speed overrides for a new instance.
        /// </summary>
        public CCOptions()
        {
            MergeOperationEnabled = true;
            IsApplyMotionSpeed = true;
            IsApplyRotaryTableSpeed = true;
        }

        //public properties
        public bool MergeOperationEnabled { get; set; }

        public int MinPoints
        {
            get
            {
                // A stored zero, including one set explicitly, reads as the 3000 default.
                if (_minPoints == 0)
                {
                    _minPoints = 3000;
                }
                return _minPoints;
            }
            set { _minPoints = value; }
        }

        public int PositionMethod { get; set; }

        public bool IsApplyMotionSpeed { get; set; }

        public bool IsApplyRotaryTableSpeed { get; set; }

        /// <summary>
        /// Builds a new list on every read: eleven system speeds first, then the live custom
        /// entries, so adding to the result changes neither source.
        /// </summary>
        public List<Speedinfo> SpeedList
        {
            get
            {
                List<Speedinfo> speedList = new List<Speedinfo>();
                string[] systemSpeedName = new string[]{"v5","v10","v20","v30","v40","v50","v60","v80","v100","v150","v200"};
               
                foreach(string speedName in systemSpeedName)
                {
                    speedList.Add(Speedinfo.CreateSystemSpeedInfo(speedName));
                }
                speedList.AddRange(CustomSpeedList);

                return speedList;
            }
        }

        public List<Speedinfo> CustomSpeedList
        {
            get
            {
                // The names are built from kPrefixCustom, so changing that constant renames every
                // default entry.
                if(_customSpeedList == null)
                {
                    //Initialize default custom speed list
                    //note: when change the kPrefixCustom field, must change the item in this list
                    _customSpeedList = new List<Speedinfo>();
                    _customSpeedList.Add(new Speedinfo(CCOptions.kPrefixCustom + "0", 50, 100));
                    _customSpeedList.Add(new Speedinfo(CCOptions.kPrefixCustom + "1", 100, 200));
                    _customSpeedList.Add(new Speedinfo(CCOptions.kPrefixCustom + "2", 200, 400));
                    _customSpeedList.Add(new Speedinfo(CCOptions.kPrefixCustom + "3", 400, 400));
                    _customSpeedList.Add(new Speedinfo(CCOptions.kPrefixCustom + "4", 800, 400));
                    _customSpeedList.Add(new Speedinfo(CCOptions.kPrefixCustom + "5", 800, 400));
                }

                return _customSpeedList;
            }
        }

        public Speedinfo MotionSpeed
        {
            get
            {
                //set the default motion speed to v100
                if(_motionSpeed == null)
                {
                    _motionSpeed = Speedinfo.CreateSystemSpeedInfo("v100");
                }

                return _motionSpeed;
            }
            set
            {
                _motionSpeed = value;
            }
        }

        public List<RotaryTableSpeed> RotaryTableSpeedList
        {
            get
            {
                    
                // Reading CustomSpeedList here builds the custom defaults if needed; bands C1 to
                // C5 share those Speedinfo objects rather than copies.
                if(_rotaryTableSpeedList == null)
                {
                    //set the default rotartTable speed 
                    _rotaryTableSpeedList = new List<RotaryTableSpeed>();
                    _rotaryTableSpeedList.Add(new RotaryTableSpeed("C1", 100, CustomSpeedList[0]));
                    _rotaryTableSpeedList.Add(new RotaryTableSpeed("C2", 400, CustomSpeedList[1]));
                    _rotaryTableSpeedList.Add(new RotaryTableSpeed("C3", 600, CustomSpeedList[2]));
                    _rotaryTableSpeedList.Add(new RotaryTableSpeed("C4", 1000, CustomSpeedList[3]));
                    _rotaryTableSpeedList.Add(new RotaryTableSpeed("C5", 2000, CustomSpeedList[4]));
                }

                return _rotaryTableSpeedList;
            }
            set
            {
                _rotaryTableSpeedList = value;
            }
        }


        //public method
        public Speedinfo FindSpeedInfoByName(string name)
        {
            // Returns the first match, so a custom speed that shares a system name is never found;
            // an unknown name gives null.
            return SpeedList.Find(item => (item.Name == name));
        }

        /// <summary>
        /// Update user defined motionspeed or rotary Table speed
        /// </summary>
        public void UpdateSpeed(List<RobotInstructionNode> nodes,PathConvertSettings settings)
        {
            // Applied before the rotary pass, so where both are enabled the band speed wins.
            if (IsApplyMotionSpeed)
            {
                foreach (RobotInstructionNode node in nodes)
                {
                    node.SpeedInfo = MotionSpeed;
                }
            }

            if (settings._robotConfigSettings.RotaryTable != null && IsApplyRotaryTableSpeed)
            {
                var workObjToBase = settings._robotConfigSettings.WorkObject;
                foreach (RobotInstructionNode node in nodes)
                {
                    Vector3 position = node.Target1.Mat.Translation;
                    
                    // Distance from the Z axis in the XY plane of the target's translation; Z is
                    // ignored.
                    double distanceToZ = System.Math.Sqrt(position.x * position.x + position.y * position.y);
                    
                    // Anything beyond the second-to-last radius takes the last band, so the last
                    // band's own radius is never checked. With the default radii 100, 400, 600,
                    // 1000 and 2000, a distance of 1200 exceeds 1000 and gets C5.
                    if (distanceToZ > RotaryTableSpeedList[RotaryTableSpeedList.Count - 2].Radius)
                    {
                        node.SpeedInfo = RotaryTableSpeedList.Last().SpeedInfo;
                        continue;
                    }

                    // Picks the first band, in list order, whose radius is at least the distance.
                    // With the defaults, 700 fails 100, 400 and 600 and matches 1000, giving C4;
                    // 50 gives C1. The entry at Count-2 is still in this loop, so every node that
                    // reached it gets some speed.
                    for (int i = 0; i < RotaryTableSpeedList.Count - 1; i++)
                    {
                        RotaryTableSpeed item = RotaryTableSpeedList[i];
                        if (distanceToZ <= item.Radius)
                        {
                            node.SpeedInfo = item.SpeedInfo;
                            break;
                        }
                    }
                }
            }


        }

        /// <summary>
        /// update all the speed of programs in the stations
        /// </summary>
        public void UpdateSpeed()
        {
            // Runs the per-node update for each program group held by the shared main data
            // instance.
            foreach (ProgramGroup ci in CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist)
            {
                UpdateSpeed(ci.GetRobotPath(), ci.GetConvertSettings());
            }      
        }


        public List<ToolHeightCompItem> ToolHeightCompList
        {
            get
            {
                if (_toolHeightCompList == null)
                {
                    //set the default 
                    _toolHeightCompList = new List<ToolHeightCompItem>();
                    // Two default entries are created on first read when none are set.
                    _toolHeightCompList.Add(new ToolHeightCompItem(0, 0));
                    _toolHeightCompList.Add(new ToolHeightCompItem(1, 0));
                }
                return _toolHeightCompList;
            }
            set { _toolHeightCompList = value; }
        }

        public int ExAxisPreviewHeight
        {
            get { return _exAxisPreviewHeight; }
            set { _exAxisPreviewHeight = value; }
        }
        public double SimTolerance
        {
            get
            {
                // A zero tolerance, including one set explicitly, is replaced by the 0.001
                // default.
                if (_simTolerance == 0)
                {
                    _simTolerance = 0.001d;// setDefault value
                }
                return _simTolerance;
            }
            set{
                _simTolerance = value;
            }
        }
    }

    [System.SerializableAttribute()]
    public class RotaryTableSpeed
    {
        /// <summary>
        /// Label of the band, such as C1 to C5 in the defaults.
        /// </summary>
        public string Circle;

        /// <summary>
        /// Outer radius of the band, compared against the node's XY distance in UpdateSpeed.
        /// </summary>
        public int Radius;

        public Speedinfo SpeedInfo;

        public RotaryTableSpeed(string circle, int radius, Speedinfo speedInfo)
        {
            Circle = circle;
            Radius = radius;
            SpeedInfo = speedInfo;
        }
    }
    
}
