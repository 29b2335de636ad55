using System;
using System.Collections.Generic;
using ProtoBuf;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// One move instruction of a robot path: a linear or joint move to Target1, or a circular move
    /// through Target1 (via) to Target2 (end), with its speed and user defined events. The targets
    /// point back to the node through RobotTarget.Instruction.
    /// </summary>
    [Serializable]
    [ProtoContract(SkipConstructor = true)]
    public class RobotInstructionNode
    {
        private RobotTarget _target1;
        private RobotTarget _target2;
        private Speedinfo _speedInfo;

        [ProtoMember(1)]
        public MoveType MotionType { get; set; }

        /// <summary>
        /// Process stage of the move; a "pt" attribute (UDEAtt.kUDEBehaviorProcessType) sets it.
        /// </summary>
        [ProtoMember(2)]
        public ProcessType ProcessType { get; set; }

        [ProtoMember(3)]
        public RobotTarget Target1
        {
            get { return _target1; }
            set { _target1 = value; Link(value); }
        }

        [ProtoMember(4)]
        public RobotTarget Target2
        {
            get { return _target2; }
            set { _target2 = value; Link(value); }
        }

        /// <summary>
        /// TCP speed of the move (the feed of the tool path).
        /// </summary>
        [ProtoMember(5)]
        public double Speed { get; set; }

        /// <summary>
        /// Named speed data chosen for the move; null means the speed is looked up by Speed.
        /// </summary>
        public Speedinfo SpeedInfo
        {
            get { return _speedInfo; }
            set
            {
                _speedInfo = value;
                SpeedName = value != null ? value.Name : null;
            }
        }

        /// <summary>
        /// Name of SpeedInfo, kept so the speed data can be found again after loading.
        /// </summary>
        [ProtoMember(6)]
        public string SpeedName { get; set; }

        [ProtoMember(7)]
        public List<UDE> UDElist { get; set; }

        [ProtoMember(8)]
        public List<UDEAtt> UDEAttList { get; set; }

        [ProtoMember(9)]
        public string Name { get; set; }

        /// <summary>
        /// Marked by the user in the path editor's graphs as a point to keep when smoothing.
        /// </summary>
        [ProtoMember(10)]
        public bool KeyNode { get; set; }

        [ProtoMember(11)]
        public double ToolContactHeight { get; set; }

        [ProtoMember(12)]
        public double ToolContactAngle { get; set; }

        [ProtoMember(13)]
        public Guid UniqueId { get; set; }

        public Zoneinfo Zoneinfo { get; set; }

        public List<PathEvent> Pre_Events { get; set; }

        public List<PathEvent> Post_Events { get; set; }

        /// <summary>
        /// Target1, then Target2 for a circular move.
        /// </summary>
        public List<RobotTarget> Targets
        {
            get
            {
                List<RobotTarget> targets = new List<RobotTarget>();
                if (_target1 != null)
                {
                    targets.Add(_target1);
                }
                if (_target2 != null)
                {
                    targets.Add(_target2);
                }
                return targets;
            }
        }

        public RobotInstructionNode(MoveType type, RobotTarget target, double speed)
            : this(type, target, null, speed)
        {
        }

        public RobotInstructionNode(MoveType type, RobotTarget target1, RobotTarget target2, double speed)
        {
            MotionType = type;
            ProcessType = ProcessType.None;
            Target1 = target1;
            Target2 = target2;
            Speed = speed;
            UDElist = new List<UDE>();
            UDEAttList = new List<UDEAtt>();
        }

        public void AddUDEs(List<UDE> udes)
        {
            if (udes != null)
            {
                UDElist.AddRange(udes);
            }
        }

        public void AddUDEAtts(List<UDEAtt> atts)
        {
            if (atts == null)
            {
                return;
            }
            foreach (UDEAtt att in atts)
            {
                UDEAttList.Add(att);
                ProcessType type;
                if (att._UDEbehavior == UDEAtt.kUDEBehaviorProcessType && Enum.TryParse(att._value, true, out type)
                    && Enum.IsDefined(typeof(ProcessType), type))
                {
                    ProcessType = type;
                }
            }
        }

        [ProtoAfterDeserialization]
        public void ProtoAfterDeserialization()
        {
            if (UDElist == null)
            {
                UDElist = new List<UDE>();
            }
            if (UDEAttList == null)
            {
                UDEAttList = new List<UDEAtt>();
            }
            Link(_target1);
            Link(_target2);
        }

        private void Link(RobotTarget target)
        {
            if (target != null)
            {
                target.Instruction = this;
            }
        }
    }
}
