/*
 * Keeps its own list of RAUndoChange objects and mirrors each one into the project undo stack as a
 * separate step named after the change. Suspend clears the project stack once. Resume clears it
 * again and replays every listed change as new steps, so the list is what the stack is rebuilt
 * from. RAUndoChange keeps that list in step: Undo removes the change and Redo appends it, through
 * the Context that AddChange assigns.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.App
{
    public class RAUndoContext
    {
        public bool IsSuspend { get; set; }
        public List<RAUndoChange> Changes { get; set; }
        public RAUndoContext()
        {
            IsSuspend = false;
            Changes = new List<RAUndoChange>();
        }

        private void AddUndoStepInRS(RAUndoChange change)
        {
            Project.UndoContext.BeginUndoStep(change.Name);
            Project.UndoContext.AddChange(change);
            Project.UndoContext.EndUndoStep();
        }

        public void AddChange(RAUndoChange change)
        {
            change.Context = this;
            Changes.Add(change);
            // IsSuspend is not checked here, so a change added while suspended also reaches the
            // project stack.
            AddUndoStepInRS(change);
        }

        public void Suspend()
        {
            if (!IsSuspend)
            {
                IsSuspend = true;
                Project.UndoContext.Clear();
            }            
        }

        public void Resume()
        {
            if (IsSuspend)
            {
                IsSuspend = false;
                Project.UndoContext.Clear();
                foreach (RAUndoChange change in Changes)
                {
                    AddUndoStepInRS(change);
                } 
            }            
        }

        public void Clear()
        {
            // Only the list and the flag are reset; the project undo stack keeps its steps.
            Changes.Clear();            
            IsSuspend = false;
        }
    }

    public abstract class RAUndoChange: IChange
    {
        public string Name { get; set; }
        public RAUndoContext Context { get; set; }
        public RAUndoChange(string name)
        {
            Name = name;
        }
        public virtual void Undo()
        {
            if (Context != null)
            {
                Context.Changes.Remove(this);
            }
            else
            {
                RALogger.Error("Undo {0} is not put in the context", Name);
            }
        }
        public virtual void Redo()
        {
            if (Context != null)
            {
                // Redo appends at the end, so a redone change may not return to its earlier place
                // in the list.
                Context.Changes.Add(this);
            }
            else
            {
                RALogger.Error("Undo {0} is not put in the context", Name);
            }
        }
    }
}
