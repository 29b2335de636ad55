// Stand-in for the host program's SDK: what a ProjectObjectChanged event tells.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class ProjectObjectChangedEventArgs : EventArgs
    {
        public ProjectObjectChangedEventArgs(ProjectObject changedObject, ProjectObjectChangeType changeType)
        {
            ChangedObject = changedObject;
            ChangeType = changeType;
        }

        public ProjectObject ChangedObject { get; private set; }

        public ProjectObjectChangeType ChangeType { get; private set; }
    }
}
