// Stand-in for the machining add-in that MachiningPlusLocal is loaded into, which is not among
// these files: its ribbon tab and its browser tree ONT with the station's curve parts.
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.MachiningPlus;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace Host
{
    public static class MachiningAddIn
    {
        // The machining tab that MachiningPlusLocal's Entry adds its group to; made before the entry classes.
        public static void AddTab()
        {
            if (UIEnvironment.RibbonTabs[UIHelper.RIBBON_TAB_ID] == null)
            {
                UIEnvironment.RibbonTabs.Add(new RibbonTab(UIHelper.RIBBON_TAB_ID, "Machining"));
            }
        }

        // Shows ONT in a tool window with a node for each part of the station holding wire bodies,
        // tagged with a geometry group over the part: the wires of the bodies of one name make one
        // feature curve of that name, in the part's order.
        public static void ShowBrowser(Station station)
        {
            if (!UIEnvironment.Windows.Any(w => w.Control == ONT.Instance))
            {
                UIEnvironment.Windows.Add(new ToolWindow("MachiningBrowser", ONT.Instance, "Machining"));
            }
            ONT.Instance.Nodes.Clear();
            foreach (Part part in station.GraphicComponents.OfType<Part>().Where(p => p.Bodies.Any(b => b.Wires.Length > 0)))
            {
                GeometryGroup group = new GeometryGroup(part);
                group.Entity.GeomCurves = part.Bodies.Where(b => b.Wires.Length > 0).GroupBy(b => b.Name)
                    .Select(g => new FeatureCurve(g.Key, g.SelectMany(b => b.Wires).Select(w => new WireFace(w)))).ToArray();
                ONT.Instance.Nodes.Add(new TreeNode(part.Name) { Tag = group });
            }
        }
    }
}
