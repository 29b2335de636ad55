// Stand-in for the host program's SDK: the station, an in-memory world of controllers, components and attachments.
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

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
            Frames = new FrameCollection(this);
            IOSignals = new IOSignalCollection(this);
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

        // Frames placed directly in the station.
        public FrameCollection Frames { get; private set; }

        // The station's own signals.
        public IOSignalCollection IOSignals { get; private set; }

        // The user coordinate system, in world coordinates.
        public Transform UCS { get; private set; }

        // Every object of the station: controllers with their tasks, units, data, targets and paths,
        // components with what they hold and their frames, the station's frames, attachments and signals.
        public ProjectObject[] GetAllObjects()
        {
            List<ProjectObject> all = new List<ProjectObject>();
            foreach (RsIrc5Controller controller in Irc5Controllers)
            {
                all.Add(controller);
                all.AddRange(controller.MechanicalUnits);
                foreach (RsTask task in controller.Tasks)
                {
                    all.Add(task);
                    all.AddRange(task.DataDeclarations);
                    all.AddRange(task.Targets);
                    all.AddRange(task.PathProcedures);
                }
            }
            foreach (GraphicComponent component in GraphicComponents)
            {
                AddComponent(component, all);
            }
            all.AddRange(Frames);
            all.AddRange(Attachments);
            all.AddRange(IOSignals);
            return all.ToArray();
        }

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

        private static void AddComponent(GraphicComponent component, List<ProjectObject> all)
        {
            all.Add(component);
            all.AddRange(component.Frames);
            foreach (GraphicComponent child in component.ChildInstances)
            {
                AddComponent(child, all);
            }
        }
    }
}
