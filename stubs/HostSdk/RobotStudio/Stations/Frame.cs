// Stand-in for the host program's SDK: a named coordinate frame; its global matrix follows its holder or attachment.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Frame : ProjectObject, IAttachableParent, IAttachableChild
    {
        private bool _visible = true;

        public Frame()
        {
            Transform = new Transform(ParentGlobalMatrix, NotifyChanged);
        }

        public Transform Transform { get; private set; }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                NotifyChanged();
            }
        }

        // Shown in the host's browser tree.
        public bool UIVisible { get; set; }

        // Attaches child to this frame: with mount the child moves onto the frame times offset, else it
        // keeps its place; from then on it moves with the frame.
        public Attachment Attach(IAttachableChild child, bool mount, Matrix4 offset)
        {
            return Attachment.Attach(this, null, (ProjectObject)child, mount, offset);
        }

        private Matrix4 ParentGlobalMatrix()
        {
            Attachment attachment = Attachment.OfChild(this);
            if (attachment != null)
            {
                return attachment.ParentFrame;
            }
            GraphicComponent holder = Parent as GraphicComponent;
            return holder != null ? holder.Transform.GlobalMatrix : Matrix4.Identity;
        }
    }
}
