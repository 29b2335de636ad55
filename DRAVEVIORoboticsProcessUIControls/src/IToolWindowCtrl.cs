using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Implemented by a control hosted in a tool window of ToolWindowManager, which calls it
    /// before the window is shown and after it has been hidden.
    /// </summary>
    public interface IToolWindowCtrl
    {
        void BeforeShowToolWindow(ToolWindow tw);

        void AfterHideToolWindow(ToolWindow tw);
    }
}
