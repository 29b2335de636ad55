// Stand-in for the host program's SDK: a ribbon popup showing its commands as a gallery.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarGalleryPopup : CommandBarPopup
    {
        public CommandBarGalleryPopup(string id, string caption)
            : base(id, caption)
        {
            GalleryControls = new CommandBarControlCollection(this);
        }

        public CommandBarControlCollection GalleryControls { get; }

        public GalleryTextPosition GalleryTextPosition { get; set; }

        public static new CommandBarGalleryPopup FromID(string id)
        {
            return Find<CommandBarGalleryPopup>(id);
        }

        internal override IEnumerable<CommandBarControl> AllItems()
        {
            foreach (CommandBarControl control in base.AllItems())
            {
                yield return control;
            }
            foreach (CommandBarControl control in GalleryControls)
            {
                yield return control;
            }
        }
    }
}
