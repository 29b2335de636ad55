// Stand-in for the host program's SDK: the open project (the active station), its undo context and save events.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public delegate void SavingProjectEventHandler(object sender, SavingProjectEventArgs e);

    public class Project : ProjectObject
    {
        private static readonly UndoContext _undoContext = new UndoContext();

        // Set by the station loader when a station is opened.
        public static Project ActiveProject { get; set; }

        public static UndoContext UndoContext
        {
            get { return _undoContext; }
        }

        public event SavingProjectEventHandler Saving;

        public event EventHandler Saved;

        public bool IsDirty { get; set; }

        // The host's save: raises Saving, then Saved, and clears IsDirty.
        public void Save()
        {
            SavingProjectEventHandler saving = Saving;
            if (saving != null)
            {
                saving(this, new SavingProjectEventArgs());
            }
            IsDirty = false;
            EventHandler saved = Saved;
            if (saved != null)
            {
                saved(this, EventArgs.Empty);
            }
        }
    }
}
