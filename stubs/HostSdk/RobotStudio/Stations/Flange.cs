// Stand-in for the host program's SDK: a mounting flange of a mechanism; what is attached to it follows the joints.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Flange : ProjectObject, IAttachableParent
    {
        internal Flange(Mechanism mechanism, int index, Matrix4 atZero)
        {
            Mechanism = mechanism;
            Index = index;
            AtZero = atZero;
            Name = "Flange" + (index + 1);
        }

        public Mechanism Mechanism { get; private set; }

        public int Index { get; private set; }

        // Global flange frame at the current joint values.
        public Matrix4 GlobalMatrix
        {
            get { return Mechanism.FlangeGlobal(Index); }
        }

        // Flange frame in the mechanism's base frame at the zero position.
        internal Matrix4 AtZero { get; private set; }

        // With mount the child moves onto the flange, else it keeps its place; then it follows the flange.
        public Attachment Attach(IAttachableChild child, bool mount)
        {
            return Attachment.Attach(Mechanism, this, (ProjectObject)child, mount, Matrix4.Identity);
        }

        // Takes child off this flange; it stays where it is.
        public void Detach(IAttachableChild child)
        {
            Attachment attachment = Attachment.OfChild((ProjectObject)child);
            if (attachment == null || attachment.AttachmentParent != Mechanism)
            {
                throw new System.InvalidOperationException("The object is not attached to this flange.");
            }
            attachment.Detach();
        }
    }
}
