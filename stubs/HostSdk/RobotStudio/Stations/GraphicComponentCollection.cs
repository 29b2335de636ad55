// Stand-in for the host program's SDK: the graphic components of a station, group or mechanism.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class GraphicComponentCollection : ProjectObjectCollection<GraphicComponent>
    {
        internal GraphicComponentCollection(ProjectObject owner)
            : base(owner)
        {
        }

        // A component lives in one container: adding it here takes it out of its old one.
        public override void Add(GraphicComponent item)
        {
            IHasGraphicComponents old = item != null ? item.Parent as IHasGraphicComponents : null;
            if (old != null && old.GraphicComponents != this)
            {
                old.GraphicComponents.Remove(item);
            }
            base.Add(item);
        }

        // Removes item; with detach its attachments (as child or parent) go from the active station too.
        public bool Remove(GraphicComponent item, bool detach)
        {
            if (detach)
            {
                item.RemoveAttachments();
            }
            return Remove(item);
        }
    }
}
