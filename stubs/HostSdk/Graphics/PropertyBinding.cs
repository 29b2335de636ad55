// Stand-in for the host program's SDK: a binding from one object's property to another's.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class PropertyBinding : ProjectObject
    {
        public PropertyBinding(ProjectObject sourceObject, string sourceProperty, ProjectObject targetObject, string targetProperty)
        {
            SourceObject = sourceObject;
            SourceProperty = sourceProperty;
            TargetObject = targetObject;
            TargetProperty = targetProperty;
        }

        public ProjectObject SourceObject { get; set; }

        public string SourceProperty { get; set; }

        public ProjectObject TargetObject { get; set; }

        public string TargetProperty { get; set; }
    }
}
