// Stand-in for the host program's SDK: base of every command bar item, with the command registry.
using System.Collections.Generic;
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public abstract class CommandBarControl
    {
        // Controls by id in creation order. A newer control of the same type replaces an older one,
        // except one placed on the ribbon: ribbon commands stay reachable by id while context menus
        // and tool bars make further controls with the same id.
        private static readonly Dictionary<string, List<CommandBarControl>> Registry = new Dictionary<string, List<CommandBarControl>>();

        protected CommandBarControl(string id, string caption)
        {
            Id = id;
            Caption = caption;
            if (!string.IsNullOrEmpty(id))
            {
                List<CommandBarControl> list;
                if (!Registry.TryGetValue(id, out list))
                {
                    list = new List<CommandBarControl>();
                    Registry[id] = list;
                }
                list.RemoveAll(c => c.GetType() == GetType() && !c.OnRibbon);
                list.Add(this);
            }
        }

        public string Id { get; }

        public string Caption { get; set; }

        public string HelpText { get; set; }

        public string HelpId { get; set; }

        public Image Image { get; set; }

        public Image LargeImage { get; set; }

        // Whether the host shows the control usable.
        public virtual bool IsEnabled
        {
            get { return true; }
        }

        internal bool OnRibbon { get; private set; }

        // Marks the control as placed in a ribbon group; it then becomes the one its id finds.
        internal virtual void PlaceOnRibbon()
        {
            if (OnRibbon)
            {
                return;
            }
            OnRibbon = true;
            List<CommandBarControl> list;
            if (Id != null && Registry.TryGetValue(Id, out list))
            {
                list.RemoveAll(c => c != this && c.GetType() == GetType());
            }
        }

        // The control registered under the id: the newest one on the ribbon, else the newest one.
        protected static T Find<T>(string id) where T : CommandBarControl
        {
            List<CommandBarControl> list;
            if (id == null || !Registry.TryGetValue(id, out list))
            {
                return null;
            }
            T found = null;
            foreach (CommandBarControl control in list)
            {
                T typed = control as T;
                if (typed != null && (found == null || typed.OnRibbon || !found.OnRibbon))
                {
                    found = typed;
                }
            }
            return found;
        }
    }
}
