// Stand-in for the host program's SDK: base of every object of a project (name, parent, attributes, change events).
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public delegate void ProjectObjectChangedEventHandler(object sender, ProjectObjectChangedEventArgs e);

    public class ProjectObject
    {
        private string _name;
        private readonly AttributeCollection _attributes;

        public static event ProjectObjectChangedEventHandler ProjectObjectChanged;

        public ProjectObject()
        {
            UniqueId = Guid.NewGuid().ToString();
            _attributes = new AttributeCollection(this);
        }

        public virtual string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyChanged();
                }
            }
        }

        public ProjectObject Parent { get; internal set; }

        public string UniqueId { get; private set; }

        public AttributeCollection Attributes
        {
            get { return _attributes; }
        }

        // Raises ProjectObjectChanged with Modify (also readable as Changed) for this object.
        protected internal void NotifyChanged()
        {
            RaiseChanged(this, ProjectObjectChangeType.Modify);
        }

        internal static void RaiseChanged(ProjectObject obj, ProjectObjectChangeType type)
        {
            ProjectObjectChangedEventHandler handler = ProjectObjectChanged;
            if (handler != null)
            {
                handler(obj, new ProjectObjectChangedEventArgs(obj, type));
            }
        }

        public override string ToString()
        {
            return Name ?? base.ToString();
        }
    }
}
