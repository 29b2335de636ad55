// Stand-in for the host program's SDK: one undoable change kept by the undo context.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public interface IChange
    {
        void Undo();

        void Redo();
    }
}
