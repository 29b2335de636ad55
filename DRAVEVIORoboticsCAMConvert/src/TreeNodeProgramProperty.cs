/*
 * Tree node for a program group's properties; it only forwards name, image index and group to
 * TreeNodeCAM and adds nothing else.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Node of tree view
    /// </summary>
    public class TreeNodeProgramProperty : TreeNodeCAM
    {
        public TreeNodeProgramProperty(string name, int imgindex,ProgramGroup prg)
            : base(name, imgindex,prg)
        {
        }
    }
}
