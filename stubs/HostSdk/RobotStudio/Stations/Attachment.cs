// Stand-in for the host program's SDK: a child attached to a parent; the child's placement follows the parent's frame.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Attachment : ProjectObject
    {
        private readonly Flange _flange;

        internal Attachment(ProjectObject parent, Flange flange, ProjectObject child, bool mount)
        {
            _flange = flange;
            AttachmentParent = parent;
            AttachmentChild = child;
            Mount = mount;
            Name = (parent != null ? parent.Name : "") + "->" + (child != null ? child.Name : "");
        }

        public ProjectObject AttachmentParent { get; private set; }

        public ProjectObject AttachmentChild { get; private set; }

        public bool Mount { get; private set; }

        // Global frame the child hangs on: a mechanism's first flange, a frame or a component's placement,
        // a work object's object frame, a tool's TCP.
        internal Matrix4 ParentFrame
        {
            get { return _flange != null ? _flange.GlobalMatrix : FrameOf(AttachmentParent); }
        }

        internal static Matrix4 FrameOf(ProjectObject obj)
        {
            Mechanism mechanism = obj as Mechanism;
            if (mechanism != null)
            {
                return mechanism.AttachmentFrame;
            }
            GraphicComponent component = obj as GraphicComponent;
            if (component != null)
            {
                return component.Transform.GlobalMatrix;
            }
            Frame frame = obj as Frame;
            if (frame != null)
            {
                return frame.Transform.GlobalMatrix;
            }
            RsWorkObject workObject = obj as RsWorkObject;
            if (workObject != null)
            {
                return workObject.ObjectFrame.GlobalMatrix;
            }
            RsToolData tool = obj as RsToolData;
            if (tool != null)
            {
                return tool.Frame.GlobalMatrix;
            }
            return Matrix4.Identity;
        }

        // Adds the attachment to the active station; with mount the child moves to parent frame * offset,
        // else it keeps its global placement.
        internal static Attachment Attach(ProjectObject parent, Flange flange, ProjectObject child, bool mount, Matrix4 offset)
        {
            Station station = Station.ActiveStation;
            Matrix4 childGlobal = PlacementOf(child);
            Attachment attachment = new Attachment(parent, flange, child, mount);
            station.Attachments.Add(attachment);
            SetPlacement(child, mount ? attachment.ParentFrame * offset : childGlobal);
            return attachment;
        }

        // Removes the attachment from the station; the child keeps its global placement.
        internal void Detach()
        {
            Matrix4 childGlobal = PlacementOf(AttachmentChild);
            Station.ActiveStation.Attachments.Remove(this);
            SetPlacement(AttachmentChild, childGlobal);
        }

        private static Matrix4 PlacementOf(ProjectObject obj)
        {
            RsWorkObject workObject = obj as RsWorkObject;
            return workObject != null ? workObject.UserFrame.GlobalMatrix : FrameOf(obj);
        }

        private static void SetPlacement(ProjectObject obj, Matrix4 global)
        {
            GraphicComponent component = obj as GraphicComponent;
            Frame frame = obj as Frame;
            RsWorkObject workObject = obj as RsWorkObject;
            if (component != null)
            {
                component.Transform.GlobalMatrix = global;
            }
            else if (frame != null)
            {
                frame.Transform.GlobalMatrix = global;
            }
            else if (workObject != null)
            {
                workObject.UserFrame.GlobalMatrix = global;
            }
        }

        // The attachment a child hangs on in the active station, or null.
        internal static Attachment OfChild(ProjectObject child)
        {
            Station station = Station.ActiveStation;
            if (station == null)
            {
                return null;
            }
            foreach (Attachment attachment in station.Attachments)
            {
                if (attachment.AttachmentChild == child)
                {
                    return attachment;
                }
            }
            return null;
        }
    }
}
