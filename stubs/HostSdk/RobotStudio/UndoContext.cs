// Stand-in for the host program's SDK: the project's undo/redo stack of named steps of IChange.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class UndoContext
    {
        private sealed class Step
        {
            public string Name;
            public readonly List<IChange> Changes = new List<IChange>();
        }

        private readonly List<Step> _undo = new List<Step>();
        private readonly List<Step> _redo = new List<Step>();
        private Step _open;
        private int _depth;

        public bool IsInUndoStep
        {
            get { return _open != null; }
        }

        public string CurrentUndoStepName
        {
            get { return _open != null ? _open.Name : null; }
            set
            {
                if (_open != null)
                {
                    _open.Name = value;
                }
            }
        }

        public int NumUndoSteps
        {
            get { return _undo.Count; }
        }

        // Steps may nest: only the outermost EndUndoStep closes the step.
        public void BeginUndoStep(string name)
        {
            if (_open == null)
            {
                _open = new Step { Name = name };
            }
            _depth++;
        }

        public void EndUndoStep()
        {
            if (_open == null)
            {
                return;
            }
            if (--_depth > 0)
            {
                return;
            }
            if (_open.Changes.Count > 0 && !_undo.Contains(_open))
            {
                _undo.Add(_open);
            }
            _open = null;
        }

        // A change added outside a step becomes a step of its own; a new change drops the redo list.
        public void AddChange(IChange change)
        {
            if (change == null)
            {
                throw new ArgumentNullException("change");
            }
            _redo.Clear();
            if (_open != null)
            {
                _open.Changes.Add(change);
                return;
            }
            Step step = new Step { Name = change.GetType().Name };
            step.Changes.Add(change);
            _undo.Add(step);
        }

        // Reopens the newest step of that name so further changes join it.
        public void AppendToUndoStep(string name)
        {
            if (_open != null)
            {
                _depth++;
                return;
            }
            Step last = _undo.Count > 0 ? _undo[_undo.Count - 1] : null;
            if (last != null && last.Name == name)
            {
                _open = last;
            }
            else
            {
                _open = new Step { Name = name };
            }
            _depth = 1;
        }

        public void CancelUndoStep(CancelUndoStepType type)
        {
            if (_open == null)
            {
                return;
            }
            if (type == CancelUndoStepType.Rollback)
            {
                for (int i = _open.Changes.Count - 1; i >= 0; i--)
                {
                    _open.Changes[i].Undo();
                }
                _open.Changes.Clear();
                _undo.Remove(_open);
            }
            _open = null;
            _depth = 0;
        }

        // Newest first.
        public string[] GetUndoNames()
        {
            string[] names = new string[_undo.Count];
            for (int i = 0; i < _undo.Count; i++)
            {
                names[i] = _undo[_undo.Count - 1 - i].Name;
            }
            return names;
        }

        public bool Undo()
        {
            if (_open != null || _undo.Count == 0)
            {
                return false;
            }
            Step step = _undo[_undo.Count - 1];
            _undo.RemoveAt(_undo.Count - 1);
            for (int i = step.Changes.Count - 1; i >= 0; i--)
            {
                step.Changes[i].Undo();
            }
            _redo.Add(step);
            return true;
        }

        public bool Redo()
        {
            if (_open != null || _redo.Count == 0)
            {
                return false;
            }
            Step step = _redo[_redo.Count - 1];
            _redo.RemoveAt(_redo.Count - 1);
            foreach (IChange change in step.Changes)
            {
                change.Redo();
            }
            _undo.Add(step);
            return true;
        }

        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
            _open = null;
            _depth = 0;
        }
    }
}
