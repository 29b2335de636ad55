using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.MachiningPlus;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.MachiningPlusLocal;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

namespace CAMConverter.Tests
{
    [Collection("station")]
    public class FeatureCurveTests
    {
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void SpecifyCurvesStartMovesTheSelectedCurvesStartAndReplacesItsBody()
        {
            Station station = TestStation.Open();
            // The geometry part, placed off the origin: a 2 x 1 rectangle (one closed wire) and a
            // closed curve of two wires (0,3) -> (1,3) -> (1,4) and back.
            var container = new Part { Name = "Geometry" };
            container.Transform.GlobalMatrix = new Matrix4(new Vector3(0.5, 0.2, 0.1));
            Body rectangle = Body.CreatePolyLine(new[] { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 1, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 0) });
            Body half1 = Body.CreatePolyLine(new[] { new Vector3(0, 3, 0), new Vector3(1, 3, 0), new Vector3(1, 4, 0) });
            Body half2 = Body.CreatePolyLine(new[] { new Vector3(1, 4, 0), new Vector3(0, 3, 0) });
            foreach (Body body in new[] { rectangle, half1, half2 })
                container.Bodies.Add(body);
            station.GraphicComponents.Add(container);
            var group = new GeometryGroup(container);
            var operation = new CAMObject();
            group.Children.Add(operation);
            group.Entity.GeomCurves = new[]
            {
                new FeatureCurve("Pocket", new[] { new WireFace(rectangle.Wires[0]) }),
                new FeatureCurve("Island", new[] { new WireFace(half1.Wires[0]), new WireFace(half2.Wires[0]) }),
            };
            FeatureCurve island = group.Entity.GeomCurves[1];

            // The machining add-in's tab, as that add-in would make it; then the host constructs Entry.
            while (UIEnvironment.RibbonTabs[UIHelper.RIBBON_TAB_ID] != null)
                UIEnvironment.RibbonTabs.Remove(UIEnvironment.RibbonTabs[UIHelper.RIBBON_TAB_ID]);
            UIEnvironment.RibbonTabs.Add(new RibbonTab(UIHelper.RIBBON_TAB_ID, "Machining"));
            new Entry();
            var node = new TreeNode("Geometry") { Tag = group };
            ONT.Instance.Nodes.Add(node);
            ONT.Instance.SelectedNode = node;

            AddInSession.Click(RibbonMenu.BTN_SPECIFY_CURVES_START);

            var editor = (UCEditFeatureCurve)ToolWindowManager.SearchToolWindow(RibbonMenu.BTN_SPECIFY_CURVES_START).Control;
            Assert.False(CommandBarButton.FromID(RibbonMenu.BTN_SPECIFY_CURVES_START).DefaultEnabled);
            Assert.False(ONT.Instance.Enabled);
            ListView list = Find<ListView>(editor, "m_lvWires");
            Assert.Equal(new[] { "Pocket", "Island" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
            list.Items[0].Selected = true;
            Find<TrackBar>(editor, "m_tbStartPoint").Value = 250;
            Find<Button>(editor, "m_btnSplit").PerformClick();
            Find<Button>(editor, "m_btnOK").PerformClick();

            // A quarter of the 6 long rectangle is 1.5 along its first side.
            FeatureCurve pocket = group.Entity.GeomCurves[0];
            Wire wire = pocket.WireFaces.Single().Wire;
            Matrix4 toGlobal = wire.Body.Transform.GlobalMatrix;
            Vector3[] points = wire.GetEdges().SelectMany(e => e.Points).Select(p => toGlobal.MultiplyPoint(p)).ToArray();
            Assert.True(points.First().Distance(new Vector3(2.0, 0.2, 0.1)) < 1e-9);
            Assert.True(points.Last().Distance(new Vector3(2.0, 0.2, 0.1)) < 1e-9);
            Assert.Contains(points, p => p.Distance(new Vector3(0.5, 0.2, 0.1)) < 1e-9);
            Assert.Same(island.WireFaces[0], group.Entity.GeomCurves[1].WireFaces[0]);
            Assert.Equal(new[] { wire.Body, half1, half2 }.OrderBy(b => b.GetHashCode()), container.Bodies.OrderBy(b => b.GetHashCode()));
            Assert.DoesNotContain(rectangle, container.Bodies);
            Assert.Equal(CAMStatus.Unsynchronized, operation.Status);
            Assert.True(CommandBarButton.FromID(RibbonMenu.BTN_SPECIFY_CURVES_START).DefaultEnabled);
            Assert.True(ONT.Instance.Enabled);
            ONT.Instance.Nodes.Remove(node);
            UIEnvironment.RibbonTabs.Remove(UIEnvironment.RibbonTabs[UIHelper.RIBBON_TAB_ID]);
        }
    }
}
