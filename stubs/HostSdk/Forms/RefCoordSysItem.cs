// Stand-in for the host program's SDK: a reference coordinate system to give positions in.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public abstract class RefCoordSysItem
    {
        protected RefCoordSysItem(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class WorldRefCoordSys : RefCoordSysItem
    {
        public WorldRefCoordSys()
            : base("World")
        {
        }
    }

    public class LocalRefCoordSys : RefCoordSysItem
    {
        public LocalRefCoordSys()
            : base("Local")
        {
        }
    }

    public class ParentRefCoordSys : RefCoordSysItem
    {
        public ParentRefCoordSys()
            : base("Parent")
        {
        }
    }

    public class UcsRefCoordSys : RefCoordSysItem
    {
        public UcsRefCoordSys()
            : base("UCS")
        {
        }
    }
}
