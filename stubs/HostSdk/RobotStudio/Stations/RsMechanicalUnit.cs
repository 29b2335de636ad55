// Stand-in for the host program's SDK: a mechanical unit of a controller (a robot or external axis with its mechanism).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsMechanicalUnit : ProjectObject
    {
        private readonly int[] _logicalAxes;

        // Host side (station loader). logicalAxes: 1-6 for a robot, 7-12 for external axes.
        public RsMechanicalUnit(string name, Mechanism mechanism, RsTask task, int[] logicalAxes)
        {
            Name = name;
            Mechanism = mechanism;
            Task = task;
            _logicalAxes = logicalAxes ?? new int[0];
            ActivationMode = MechanicalUnitActivationMode.Active;
        }

        public Mechanism Mechanism { get; private set; }

        public RsTask Task { get; private set; }

        public MechanicalUnitActivationMode ActivationMode { get; set; }

        // The unit's base frame: its mechanism's placement.
        public Transform BaseFrame
        {
            get { return Mechanism.Transform; }
        }

        public int[] GetLogicalAxis()
        {
            return (int[])_logicalAxes.Clone();
        }
    }
}
