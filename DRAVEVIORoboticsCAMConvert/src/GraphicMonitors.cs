/*
 * Raises Dragged whenever a chosen station object is modified, typically while the user drags it
 * in the graphics view. Start runs the subclass hook StartMonitoring, adds the Freehand ribbon
 * group to the add-in tab, subscribes to the static ProjectObjectChanged event, then configures
 * the document graphic control's picker. Stop undoes those steps in reverse order. The
 * _monitoredObject and _pickerMode fields are shared with subclasses, which may overwrite them in
 * StartMonitoring before the handler and picker read them. The static and protected helpers find
 * parts, work objects and graphic components in the active station by name.
 */
using System;
using System.Collections.Generic;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// 几何体拖动监视者
    /// </summary>
    public class DraggingMonitor
    {
        /// <summary>
        /// 物体拖动后事件
        /// </summary>
        /// <param name="obj"></param>
        public delegate void OnDragged(ProjectObject obj);
        /// <summary>
        /// Private backing delegate that the Dragged accessors add to and remove from, and that the
        /// change handler invokes.
        /// </summary>
        event OnDragged dragged;

        public event OnDragged Dragged
        {
            add { dragged += value; }
            remove { dragged -= value; }
        }

        /// <summary>
        /// An empty name makes the change handler forward every modified object, not just one.
        /// </summary>
        protected string _monitoredObject = "";
        /// <summary>
        /// Used by Start only after StartMonitoring runs, so a mode a subclass sets there is the
        /// one applied to the picker.
        /// </summary>
        protected SelectionModes _pickerMode = SelectionModes.Component;

        public string MonitoredObject
        {
            set{_monitoredObject = value;}
        }
        public SelectionModes PickerMode 
        {
            set { _pickerMode = value; } 
        }

        /// <summary>
        /// 启动监视
        /// </summary>
        public void Start()
        {
            // StartMonitoring must come first, because subclasses may replace _monitoredObject and
            // _pickerMode, which the change handler and SetGraphicControl then read.
            StartMonitoring(_monitoredObject);
            ShowFreeHand();
            Subscribe();
            SetGraphicControl(_pickerMode);
        }
        /// <summary>
        /// 停止监视
        /// </summary>
        public void Stop()
        {
            // Reverse of Start's order: the picker leaves freehand mode first, and the subclass
            // clean-up runs last.
            ResetGraphicControl();
            Desubscribe();
            HideFreeHand();
            StopMonitoring();
        }

        /// <summary>
        /// 开始对指定名称物体的监视，继承类去实现该方法
        /// </summary>
        /// <param name="objectname">指定名</param>
        protected virtual void StartMonitoring(string objectname) { }
        /// <summary>
        /// 停止监视，继承类去实现该方法
        /// </summary>
        protected virtual void StopMonitoring() { }

        private void SetGraphicControl(SelectionModes pickerMode)
        {
            // If no document window hosts a graphic control, the picker is left unchanged and
            // Start continues without error.
            GraphicControl graphicControl = SearchDocumentGraphicContorl();
            if (graphicControl != null)
            {
                graphicControl.ShowButtons = true;
                graphicControl.ShowCoordinateSystem = true;
                graphicControl.PickingEnabled = true;
                graphicControl.Picker.SelectionPreview = true;
                graphicControl.Picker.EnableSelection = true;
                graphicControl.Picker.SnapMode = SnapMode.All;
                graphicControl.Picker.SelectionRadius = 20;
                // ResetGraphicControl restores only this freehand setting; the other picker and
                // display settings stay as set here.
                graphicControl.Picker.FreehandMode = FreehandMode.FreehandAlways;
                graphicControl.Picker.SelectionMode = pickerMode;
            }
        }
        private void ResetGraphicControl()
        {
            GraphicControl graphicControl = SearchDocumentGraphicContorl();
            if (graphicControl != null)
            {
                graphicControl.Picker.FreehandMode = FreehandMode.NoFreehand;
            }
        }
        private void ShowFreeHand()
        {
            // The Home tab's Freehand group is moved to the add-in tab only if that tab has no
            // group with Id "Freehand", so calling Start twice does not add it twice; its first
            // combo box gets index 1 before the move.
            RibbonTab ribbonTab = UIEnvironment.RibbonTabs["Addin_CamConvert_ID"];
            if (!searchRibbonGroupIn(ribbonTab, "Freehand"))
            {
                RibbonGroup src = UIEnvironment.RibbonTabs["Home"].Groups["Freehand"];
                CommandBarComboBox cbbFreehand = (CommandBarComboBox)src.Controls[0];
                cbbFreehand.SelectedIndex = 1;
                ribbonTab.Groups.Add(src);
            }
        }
        private void HideFreeHand()
        {
            // Removes the group found by Id "Freehand", so Stop does nothing to the ribbon if
            // Start never added it.
            RibbonTab ribbonTab = UIEnvironment.RibbonTabs["Addin_CamConvert_ID"];
            if (searchRibbonGroupIn(ribbonTab, "Freehand"))
            {
                RibbonGroup des = ribbonTab.Groups["Freehand"];
                ribbonTab.Groups.Remove(des);
            }
        }

        private void Subscribe()
        {
            // The event is static, so the handler sees changes to every project object;
            // Desubscribe can remove it with a new delegate instance because delegate removal
            // matches by target and method.
            ProjectObject.ProjectObjectChanged += new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);   
        }

        private void Desubscribe()
        {
            ProjectObject.ProjectObjectChanged -= new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);   
        }

        private void ProjectObject_ProjectObjectChanged(object sender, ProjectObjectChangedEventArgs e)
        {
            // Only Modify changes pass, and the name test is exact and case-sensitive. For
            // example, with "wobj1" monitored, a modification to "wobj1" raises Dragged, while one
            // to "Part_1" is ignored.
            if (e.ChangeType != ProjectObjectChangeType.Modify) return;
            string name = e.ChangedObject.Name;
            if (_monitoredObject == "" || name == _monitoredObject)
            {
                dragged(e.ChangedObject);
            }
        }
       
        protected GraphicControl SearchDocumentGraphicContorl()
        {
            // Returns the control of the first document window that hosts a graphic control, or
            // null if there is none.
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window is DocumentWindow && window.Control is GraphicControl)
                {
                    return (GraphicControl)window.Control;
                }
            }
            return null;
        }

        protected bool searchRibbonGroupIn(RibbonTab tab, string groupId)
        {
            foreach (RibbonGroup group in tab.Groups)
            {
                if (group.Id == groupId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Scans the active station's GraphicComponents and returns the first Part whose name
        /// matches exactly; returns null if none matches.
        /// </summary>
        public static Part SearchPart(string name)
        {
            Station s = Station.ActiveStation;
            foreach (GraphicComponent graphicComponent in s.GraphicComponents)
            {
                if (graphicComponent is Part)
                {
                    Part part = graphicComponent as Part;
                    if (part.Name.Equals(name))
                        return part;
                }
            }
            return null;
        }

        /// <summary>
        /// Both the name and the type must match, so a declaration with this name that is not a
        /// work object is skipped and the search goes on.
        /// </summary>
        public static RsWorkObject SearchRsWobj(string name)
        {
            Station s = Station.ActiveStation;
            foreach (RsDataDeclaration def in s.ActiveTask.DataDeclarations)
            {
                if (def.Name == name && def is RsWorkObject) return (RsWorkObject)def;
            }
            return null;
        }
        protected void CreateRsWobj(string name)
        {
            Station s = Station.ActiveStation;
            RsWorkObject tmp = new RsWorkObject();
            // Starts from a new work object, but if the active task has a declaration named
            // "wobj0", a copy of it is used instead (the last such match wins). The copy is then
            // renamed, given UserFrame.X = 1 and added to the task.
            foreach (RsDataDeclaration def in s.ActiveTask.DataDeclarations)
            {
                if (def.Name == "wobj0")
                {
                    tmp = (RsWorkObject)def.Copy();
                }
            }
            tmp.Name = name;
            tmp.UserFrame.X = 1;
            s.ActiveTask.DataDeclarations.Add(tmp);
        }

        protected void RemoveRsDataDeclaration(string name)
        {
            Station s = Station.ActiveStation;
            RsDataDeclarationCollection ddCollection = s.ActiveTask.DataDeclarations;
            // The declaration must be found in module scope "user" before the collection is
            // scanned. Only the first declaration with the name is removed, and the method returns
            // right after Remove, so the collection is not enumerated again once it has changed.
            if (s.ActiveTask.FindDataDeclarationFromModuleScope(name, "user") != null)
            {
                foreach (RsDataDeclaration def in ddCollection)
                {
                    if (def.Name == name)
                    {
                        ddCollection.Remove(def);

                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first graphic component with this exact name, or null.
        /// </summary>
        protected GraphicComponent SearchGraphicComponent(string name)
        {
            Station s = Station.ActiveStation;
            foreach (GraphicComponent gc in s.GraphicComponents)
            {
                if (gc.Name == name)
                {
                    return gc;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 部件拖动监视者
    /// </summary>
    public class DraggingPartMonitor : DraggingMonitor
    {
        /// <summary>
        /// Everything happens only if the part exists: the selection is cleared and the part is
        /// made pickable and selected. If the part is missing, the selection is left as it was and
        /// the handler still filters on the name set before Start.
        /// </summary>
        protected override void StartMonitoring(string objectname)
        {
            Part p = SearchPart(objectname);
            if (p != null)
            {
                _monitoredObject = objectname;

                Station s = Station.ActiveStation;
               
                Selection.SelectedObjects.Clear();
                if (p != null)
                {
                    _pickerMode = SelectionModes.Component;
                    p.PickingEnabled = true;
                    Selection.SelectedObjects.Add(p);
                }
            }
        }
        /// <summary>
        /// Clears the selection made in StartMonitoring; the part's PickingEnabled flag is left on.
        /// </summary>
        protected override void StopMonitoring()
        {
            Station s = Station.ActiveStation;
            Selection.SelectedObjects.Clear();
        }
    }
  

    public class DraggingFrameMonitor:DraggingMonitor
    {
        /// <summary>
        /// Temporary work object used when the requested frame is "wobj0" or does not exist;
        /// StopMonitoring removes it.
        /// </summary>
        const string TestFrame = "MyFrame1";

        protected override void StartMonitoring(string objectname)
        {
            //判断工作对象是否存在
            if (objectname == "wobj0" || SearchRsWobj(objectname) == null)
            {
                Logger.AddMessage(new LogMessage("The current frame is wobj0 or is not exist. create one for test."));
                _monitoredObject = TestFrame;
                if (SearchRsWobj(TestFrame) == null)
                {
                    CreateRsWobj(TestFrame);
                }

            }
            else
            {
                _monitoredObject = objectname;  
            }

            Station s = Station.ActiveStation;
           
            Selection.SelectedObjects.Clear();
            // If a part is attached to the work object, that part is selected in component mode.
            // Otherwise the frame itself is selected with its name shown and its size tripled,
            // e.g. 100 becomes 300, and the picker gets a raw mode value.
            RsWorkObject rswobj = SearchRsWobj(_monitoredObject);
            Part p = Helper.FindAttachedPartForWobj(rswobj);
            if (p != null)
            {
                _pickerMode = SelectionModes.Component;
                p.PickingEnabled = true;
                Selection.SelectedObjects.Add(p);
            }
            else
            {
                _pickerMode = (SelectionModes)0x40;
                rswobj.ShowName = true;
                rswobj.FrameSize = rswobj.FrameSize*3;
                Selection.SelectedObjects.Add(rswobj);
            }
        }
        /// <summary>
        /// Depends on _monitoredObject and _pickerMode still holding the values StartMonitoring
        /// set, since both decide the clean-up below.
        /// </summary>
        protected override void StopMonitoring()
        {
            Station s = Station.ActiveStation;
            Selection.SelectedObjects.Clear();
            RsWorkObject rswobj = SearchRsWobj(_monitoredObject);
            // This reverses the tripling done in StartMonitoring, only when the frame itself was
            // picked (no part attached). The test frame is then removed.
            if (_pickerMode != SelectionModes.Component)
                rswobj.FrameSize = rswobj.FrameSize/3;
            if (_monitoredObject == TestFrame) 
            {
                RemoveRsDataDeclaration(TestFrame);
            }
        }
    }
}
