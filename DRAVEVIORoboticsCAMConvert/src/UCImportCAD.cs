/*
 * A tool-window user control for bringing a CAD part into the active station and positioning it
 * through an offset editor. The load button runs the station's import-geometry command and
 * switches the editor on. Whenever a part is loaded, clicked in the selection or dragged, the
 * editor is refreshed from that part's global matrix. Editor changes are written back to the part
 * only when its parent is the station itself. A dragging monitor is created the first time the
 * window is shown and stopped when it is hidden, and the shared part field always holds the last
 * part loaded, selected or dragged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.IO;
using System.Diagnostics;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// UCImportCAD the user control to import CAD module
    /// </summary>
    public partial class UCImportCAD : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Created lazily in BeforeShowToolWindow, so it stays null until the window has been shown
        /// once; dlg_FileOk uses it without a null check.
        /// </summary>
        private DraggingMonitor _dragMonitor;
        /// <summary>
        /// The part the editor currently drives; while it is null, _offsetEditor_ValueChanged
        /// returns without doing anything.
        /// </summary>
        private Part part;

        /// <summary>
        /// Constructor of UCImportCAD
        /// </summary>
        public UCImportCAD()
        {
            InitializeComponent();

            // Replaces the designer's button text with a resource string.
            _buttonLoad.Text = DRAVEVIO.Robotics.Process.App.Resources.BTN_IMPORT_CADDODEL;

            _offsetEditor.ValueChanged += new OffsetEditor.OnValueChanged(_offsetEditor_ValueChanged);
            SizeChanged += new EventHandler(UCImportCAD_SizeChanged);
        }

        private void _buttonLoad_Click(object sender, EventArgs e)
        {
            CommandBarButton.FromID("FileImportGeometry").Execute();

            // The editor and its notifications are switched on right after the import command,
            // whether or not anything was imported.
            _offsetEditor.EnableNumericUpDowns(true);
            _offsetEditor.EnableNotify = true;
        }

        private void dlg_FileOk(object sender, CancelEventArgs e)
        {
            // Notifications stay off while the part is set up and are switched back on at the end,
            // even when loading throws.
            _offsetEditor.EnableNotify = false;
            OpenFileDialog dlg = sender as OpenFileDialog;

            try
            {
                part = Part.Load(dlg.FileName);
                if (part != null)
                {
                    // Example: loading "bracket.sat" while "bracket" already exists names the part
                    // "bracket_2", and if that exists too, "bracket_3".
                    part.Name = GetUniquePartName(Path.GetFileNameWithoutExtension(dlg.FileName), "_", 1);
                    // Places the new part 1.5 along X with zero rotation.
                    part.Transform.GlobalMatrix = new Matrix4(new Vector3(1.5, 0, 0), new Quaternion(0, 0, 0));

                    Frame frame = new Frame();
                    frame.Transform.GlobalMatrix = Matrix4.Identity;
                    part.Frames.Add(frame);

                    Station station = Station.ActiveStation;
                    station.GraphicComponents.Add(part);

                    // The monitor is stopped before it is retargeted to the new part's name, then
                    // restarted.
                    _dragMonitor.Stop();
                    _dragMonitor.MonitoredObject = part.Name;
                    _dragMonitor.Start();

                    _offsetEditor.EnableNumericUpDowns(true);
                }
            }
            catch (Exception ex)
            {
                RobotStudio.Logger.AddMessage(ex.Message);
            }
            _offsetEditor.EnableNotify = true;
        }

        private void graphicContorl_MouseClick(object sender, MouseEventArgs e)
        {
            Station station = Station.ActiveStation;

            foreach (object o in Selection.SelectedObjects)
            {
                if (o is Part)
                {
                    Part p = o as Part;
                    part = p;

                    // With several parts selected, each one overwrites the editor in turn, so the
                    // last part in the selection wins.
                    _offsetEditor.Offset = p.Transform.GlobalMatrix;

                    // Only parts sitting directly under the station may be edited.
                    bool val = IsDraggable(p);
                    
                    _offsetEditor.EnableNumericUpDowns(val);
                }
            }

            base.OnMouseEnter((EventArgs)e);
        }

        private void UCImportCAD_SizeChanged(object sender, EventArgs e)
        {
            int left = 12;
            int width = this.Width - 2 * left;

            // Example: a width of 325 gives a 301-wide button at x=12, y=25, with the editor
            // starting at y=61, which is 10 below the button's bottom edge of 51.
            _buttonLoad.Bounds = new Rectangle(left, 25, width, 26);
            _offsetEditor.Bounds = new Rectangle(left, _buttonLoad.Bottom + 10, width, 96);

            base.OnResize(e);
        }
        
        private void _offsetEditor_ValueChanged()
        {
            if (part == null)
                return;

            Station station = Station.ActiveStation;
            // For a part nested under another component, the edited value is dropped and the part
            // does not move.
            bool val = IsDraggable(part);

            if (val)
            {
                part.Transform.GlobalMatrix = _offsetEditor.Offset;
            }
        }

        private void _dragMonitor_Dragged(ProjectObject obj)
        {
            if (obj is Part)
            {
                part = obj as Part;
                _offsetEditor.Offset = part.Transform.GlobalMatrix;
            }
        }

        #region IToolWindowCtrl
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // The monitor can still be null if the window was hidden before it was ever shown.
            if (_dragMonitor != null)
                _dragMonitor.Stop();

            ImportCADHelper.SearchDocumentGraphicContorl();

            ToolWindowManager.Remove(tw);
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            if (_dragMonitor == null)
            {
                // Built only once and reused on later shows; it picks solids and parts, and its
                // drags refresh the editor.
                _dragMonitor = new DraggingPartMonitor();
                _dragMonitor.PickerMode = SelectionModes.Solid | SelectionModes.Part;
                _dragMonitor.Dragged += new DraggingMonitor.OnDragged(_dragMonitor_Dragged);
                _dragMonitor.Start();
            }
            
            ImportCADHelper.SearchDocumentGraphicContorl();
        }
        #endregion
        
        #region Utility

        private string GetUniquePartName(string basename, string separator, int stepRate)
        {
            int i = 1;
            string name = basename;

            while (this.IsGcExist(name))
            {
                // The counter starts at 1, so the first suffix tried is 1 + stepRate.
                i += stepRate;
                name = basename + separator + i;
            }

            return name;
        }

        private bool IsGcExist(String name)
        {
            // A null or empty name counts as free, so such a name is returned unchanged.
            if (String.IsNullOrEmpty(name))
                return false;

            Station station = Station.ActiveStation;

            foreach (GraphicComponent gc in station.GraphicComponents)
            {
                if (gc.Name == name)
                    return true;
            }

            return false;
        }

        private bool IsDraggable(Part part)
        {
            // Draggable means the part hangs directly under a station.
            return part.Parent is Station;
        }
        #endregion

    }
}
