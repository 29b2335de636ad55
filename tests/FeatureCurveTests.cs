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
            using (new AddInSession())
            {
                // The host example's machining tab and ONT node over its station's part (stubs/Host/Station.xml),
                // placed at (0.8, -0.2, 0.5): a 0.4 x 0.2 rectangle (one closed wire) and a closed curve of two wires.
                Assert.Contains(UIEnvironment.Windows, w => w.Control == ONT.Instance);
                TreeNode node = ONT.Instance.Nodes.Cast<TreeNode>().Single();
                var group = (GeometryGroup)node.Tag;
                Part container = group.GetGeomContainer();
                Body rectangle = container.Bodies[0], half1 = container.Bodies[1], half2 = container.Bodies[2];
                // An operation computed from the geometry, as the machining add-in would put below it.
                var operation = new CAMObject();
                group.Children.Add(operation);
                FeatureCurve island = group.Entity.GeomCurves[1];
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

                // A quarter of the 1.2 long rectangle is 0.3 along its first side.
                FeatureCurve pocket = group.Entity.GeomCurves[0];
                Wire wire = pocket.WireFaces.Single().Wire;
                Matrix4 toGlobal = wire.Body.Transform.GlobalMatrix;
                Vector3[] points = wire.GetEdges().SelectMany(e => e.Points).Select(p => toGlobal.MultiplyPoint(p)).ToArray();
                Assert.True(points.First().Distance(new Vector3(1.1, -0.2, 0.5)) < 1e-9);
                Assert.True(points.Last().Distance(new Vector3(1.1, -0.2, 0.5)) < 1e-9);
                Assert.Contains(points, p => p.Distance(new Vector3(0.8, -0.2, 0.5)) < 1e-9);
                Assert.Same(island.WireFaces[0], group.Entity.GeomCurves[1].WireFaces[0]);
                Assert.Equal(new[] { wire.Body, half1, half2 }.OrderBy(b => b.GetHashCode()), container.Bodies.OrderBy(b => b.GetHashCode()));
                Assert.DoesNotContain(rectangle, container.Bodies);
                Assert.Equal(CAMStatus.Unsynchronized, operation.Status);
                Assert.True(CommandBarButton.FromID(RibbonMenu.BTN_SPECIFY_CURVES_START).DefaultEnabled);
                Assert.True(ONT.Instance.Enabled);
            }
        }
    }
}
