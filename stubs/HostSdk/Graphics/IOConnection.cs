// Stand-in for the host program's SDK: a connection from one object's signal to another's.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class IOConnection : ProjectObject
    {
        public IOConnection(ProjectObject sourceObject, string sourceSignal, ProjectObject targetObject, string targetSignal)
        {
            SourceObject = sourceObject;
            SourceSignal = sourceSignal;
            TargetObject = targetObject;
            TargetSignal = targetSignal;
        }

        public ProjectObject SourceObject { get; set; }

        public string SourceSignal { get; set; }

        public ProjectObject TargetObject { get; set; }

        public string TargetSignal { get; set; }
    }
}
