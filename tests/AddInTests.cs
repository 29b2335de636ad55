/*
 * Checks that starting an add-in session still builds the ribbon tab, its CNC code and tool
 * builder buttons, and the browser's robot tree, even with the licence check logged as not found.
 */
using System.Linq;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using Xunit;

namespace CAMConverter.Tests
{
    [Collection("station")]
    public class AddInTests
    {
        [Fact]
        public void ActivationBehindTheLicenceBuildsTheRibbonAndTheRobotTree()
        {
            using (var session = new AddInSession())
            {
                Assert.Contains(Logger.Messages, m => m.Text.Contains("Not Found license"));
                RibbonTab tab = UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID];
                Assert.Equal(4, tab.Groups.Count);
                Assert.NotNull(CommandBarButton.FromID("BtnCncCode"));
                Assert.NotNull(CommandBarButton.FromID("BtnToolBuilder"));
                var tree = MainClass.Browser.Controls.OfType<System.Windows.Forms.TreeView>().Single();
                Assert.Equal(DRAVEVIO.Robotics.Process.App.Resources.TREENODE_ROBOTGROUP, tree.Nodes[0].Text);
                // Counts the children two levels below the robot group node, under its first
                // child.
                Assert.Equal(5, tree.Nodes[0].Nodes[0].Nodes.Count);
            }
        }
    }
}
