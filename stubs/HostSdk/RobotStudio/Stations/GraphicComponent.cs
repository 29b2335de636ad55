// Stand-in for the host program's SDK: base of everything placed in a station's 3D world (parts, groups, mechanisms, smart components).
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class GraphicComponent : ProjectObject, IAttachableParent, IAttachableChild
    {
        private bool _visible = true;

        public GraphicComponent()
        {
            Transform = new Transform(ParentGlobalMatrix, NotifyChanged);
            Frames = new FrameCollection(this);
        }

        public Transform Transform { get; private set; }

        public FrameCollection Frames { get; private set; }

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
