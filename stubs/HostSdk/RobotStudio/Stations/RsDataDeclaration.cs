// Stand-in for the host program's SDK: a RAPID data declaration of a task (tool data, work object, robtarget ...).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsDataDeclaration : ProjectObject
    {
        private string _moduleName = "Module1";

        // RAPID module the declaration lives in.
        public string ModuleName
        {
            get { return _moduleName; }
            set
            {
                _moduleName = value;
                NotifyChanged();
            }
        }

        public RsTask Task
        {
            get { return Parent as RsTask; }
        }

        // RAPID data type name (tooldata, wobjdata ...).
        internal virtual string RapidType
        {
            get { return null; }
        }
    }
}
