/*
 * Plain browser node for an operation's property entry; it adds nothing to the base tree node.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.UI;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using static DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public class TreeNodeOperationProperty : TreeNodeCAM
	{
		/// <summary>
		/// Passes the name, image index and operation straight to the base constructor with no
		/// extra setup.
		/// </summary>
		public TreeNodeOperationProperty(string name, int imgindex, Operation opr)
			: base(name, imgindex, opr)
		{
		}
	}
}
