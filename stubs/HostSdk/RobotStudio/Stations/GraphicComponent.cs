// Stand-in for the host program's SDK: base of everything placed in a station's 3D world (parts, groups, mechanisms, smart components).
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class GraphicComponent : ProjectObject, IAttachableParent, IAttachableChild
    {
        private bool _visible = true;
        private Color _color = Color.Gray;

        public GraphicComponent()
        {
            Transform = new Transform(ParentGlobalMatrix, NotifyChanged);
            Frames = new FrameCollection(this);
        }

        public Transform Transform { get; private set; }

        public FrameCollection Frames { get; private set; }

        // Whether the host lists the component in its browser; nothing here draws it.
        public bool UIVisible { get; set; } = true;

        public virtual bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    NotifyChanged();
                }
            }
        }

        // Display colour; a holder passes it on to the components it holds.
        public virtual Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                foreach (GraphicComponent child in ChildInstances)
                {
                    child.Color = value;
                }
                NotifyChanged();
            }
        }

        // Takes part in collision detection.
        public virtual bool Detectable { get; set; }

        // Can be picked in the graphics view.
        public bool PickingEnabled { get; set; }

        // Name of the kind of component, as the host's browser shows it (the class name).
        public virtual string TypeDisplayName
        {
            get { return GetType().Name; }
        }

        // The station holding this component (through its holders), or null.
        public Project ContainingProject
        {
            get
            {
                ProjectObject obj = Parent;
                while (obj != null && !(obj is Project))
                {
                    obj = obj.Parent;
                }
                return obj as Project;
            }
        }

        // Box around the components held (a part adds its own geometry): in world coordinates, or in
        // this component's frame when globalReference is false.
        public virtual BoundingBox GetBoundingBox(bool globalReference)
        {
            bool any = false;
            Vector3 min = Transform.GlobalMatrix.Translation;
            Vector3 max = min;
            foreach (GraphicComponent child in ChildInstances)
            {
                BoundingBox b = child.GetBoundingBox(true);
                min = any ? new Vector3(System.Math.Min(min.x, b.min.x), System.Math.Min(min.y, b.min.y), System.Math.Min(min.z, b.min.z)) : b.min;
                max = any ? new Vector3(System.Math.Max(max.x, b.max.x), System.Math.Max(max.y, b.max.y), System.Math.Max(max.z, b.max.z)) : b.max;
                any = true;
            }
            BoundingBox box = new BoundingBox(min, max);
            return globalReference ? box : Reframe(box, Transform.GlobalMatrix.Inverse());
        }

        // A new component of the same kind with the same name, placement, look and held components.
        public virtual GraphicComponent CopyInstance()
        {
            GraphicComponent copy = (GraphicComponent)Activator.CreateInstance(GetType());
            CopyTo(copy);
            return copy;
        }

        // A library whose definition is this component; it is written to a file by SaveAs.
        public GraphicComponentLibrary MoveDefinitionToLibrary()
        {
            return new GraphicComponentLibrary(this, null, false);
        }

        protected void CopyTo(GraphicComponent copy)
        {
            copy.Name = Name;
            copy.Transform.Matrix = Transform.Matrix;
            copy.Visible = Visible;
            copy._color = _color;
            copy.Detectable = Detectable;
            IHasGraphicComponents holder = this as IHasGraphicComponents;
            IHasGraphicComponents copyHolder = copy as IHasGraphicComponents;
            if (holder != null && copyHolder != null)
            {
                foreach (GraphicComponent child in holder.GraphicComponents)
                {
                    copyHolder.GraphicComponents.Add(child.CopyInstance());
                }
            }
        }

        // The box around the eight corners of box moved by m.
        protected static BoundingBox Reframe(BoundingBox box, Matrix4 m)
        {
            Vector3 min = new Vector3(double.MaxValue, double.MaxValue, double.MaxValue);
            Vector3 max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = m.MultiplyPoint(new Vector3((i & 1) == 0 ? box.min.x : box.max.x, (i & 2) == 0 ? box.min.y : box.max.y, (i & 4) == 0 ? box.min.z : box.max.z));
                min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
            return new BoundingBox(min, max);
        }

        // Takes the component out of its holder and out of every attachment of the active station.
        public void Delete()
        {
            RemoveAttachments();
            IHasGraphicComponents holder = Parent as IHasGraphicComponents;
            if (holder != null)
            {
                holder.GraphicComponents.Remove(this);
            }
        }

        internal void RemoveAttachments()
        {
            Station station = Station.ActiveStation;
            if (station == null)
            {
                return;
            }
            foreach (Attachment attachment in new List<Attachment>(station.Attachments))
            {
                if (attachment.AttachmentChild == this || attachment.AttachmentParent == this)
                {
                    station.Attachments.Remove(attachment);
                }
            }
        }

        // The components held by this one (empty unless it holds graphic components).
        public IList<GraphicComponent> ChildInstances
        {
            get
            {
                IHasGraphicComponents holder = this as IHasGraphicComponents;
                return holder != null ? new List<GraphicComponent>(holder.GraphicComponents) : new List<GraphicComponent>();
            }
        }

        // Placement of the frame this component's Transform.Matrix is relative to: the attachment's parent
        // frame when attached, else its holder's frame (a mechanism's link frame), else the world.
        internal Matrix4 ParentGlobalMatrix()
        {
            Attachment attachment = Attachment.OfChild(this);
            if (attachment != null)
            {
                return attachment.ParentFrame;
            }
            Mechanism mechanism = Parent as Mechanism;
            if (mechanism != null)
            {
                return mechanism.LinkFrame(this);
            }
            GraphicComponent holder = Parent as GraphicComponent;
            if (holder != null)
            {
                return holder.Transform.GlobalMatrix;
            }
            return Matrix4.Identity;
        }
    }
}
