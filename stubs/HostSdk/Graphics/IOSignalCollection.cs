// Stand-in for the host program's SDK: the signals of a smart component or station.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class IOSignalCollection : ProjectObjectCollection<IOSignal>
    {
        internal IOSignalCollection(ProjectObject owner)
            : base(owner)
        {
        }

        public bool Remove(string name)
        {
            return Remove(this[name]);
        }
    }
}
