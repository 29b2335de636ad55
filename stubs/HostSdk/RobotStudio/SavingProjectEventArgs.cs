// Stand-in for the host program's SDK: arguments of Project.Saving.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class SavingProjectEventArgs : EventArgs
    {
    }
}
