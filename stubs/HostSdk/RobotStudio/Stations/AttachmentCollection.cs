// Stand-in for the host program's SDK: the attachments of a station.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class AttachmentCollection : ProjectObjectCollection<Attachment>
    {
        internal AttachmentCollection(ProjectObject owner)
            : base(owner)
        {
        }

        // A child hangs on one parent: attaching it again replaces the old attachment.
        public override void Add(Attachment item)
        {
            foreach (Attachment old in this)
            {
                if (old.AttachmentChild == item.AttachmentChild)
                {
                    Remove(old);
                    break;
                }
            }
            base.Add(item);
        }
    }
}
