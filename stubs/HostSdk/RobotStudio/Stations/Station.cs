// Stand-in for the host program's SDK: the station, an in-memory world of controllers, components and attachments.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Station : Project, IHasGraphicComponents
    {
        private RsTask _activeTask;

        public Station()
        {
            Irc5Controllers = new RsIrc5ControllerCollection(this);
            GraphicComponents = new GraphicComponentCollection(this);
            Attachments = new AttachmentCollection(this);
            CollisionSets = new CollisionSetCollection(this);
            TemporaryGraphics = new TemporaryGraphicCollection();
            Connections = new IOConnectionCollection(this);
            Bindings = new PropertyBindingCollection(this);
            UCS = new Transform(null, NotifyChanged);
        }

        // The open station; setting it also makes it Project.ActiveProject.
        public static Station ActiveStation
        {
            get { return ActiveProject as Station; }
            set { ActiveProject = value; }
        }

        public event EventHandler Closed;

        public RsTask ActiveTask
        {
            get { return _activeTask; }
            set
            {
                _activeTask = value;
                NotifyChanged();
            }
        }

        public RsIrc5ControllerCollection Irc5Controllers { get; private set; }

        public GraphicComponentCollection GraphicComponents { get; private set; }

        public AttachmentCollection Attachments { get; private set; }

        public CollisionSetCollection CollisionSets { get; private set; }

        // Drawn helpers (lines, arrows, point clouds ...) that are not part of the station.
        public TemporaryGraphicCollection TemporaryGraphics { get; private set; }

        // Signal connections between smart components.
        public IOConnectionCollection Connections { get; private set; }

        // Property bindings between smart components.
        public PropertyBindingCollection Bindings { get; private set; }

        // The user coordinate system, in world coordinates.
        public Transform UCS { get; private set; }

        // The host closes the station: raises Closed and stops being the active station.
        public void Close()
        {
            EventHandler handler = Closed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            if (ActiveStation == this)
            {
                ActiveStation = null;
            }
        }
    }
}
