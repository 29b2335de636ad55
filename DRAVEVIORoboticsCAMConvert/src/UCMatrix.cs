/*
 * Edits one frame of the configured work object, shown as a translation plus Euler ZYX angles. The
 * caller loads a matrix with UpdateControls, which fills the position and orientation controls
 * while _suppressUpdate is set, so change events raised during loading do not write back. A user
 * edit in either control runs _updateFrame, which rebuilds a Matrix4 from both controls. If the
 * result differs from the stored frame by more than 0.001, it is written to the user frame when
 * the type is 1 and to the object frame otherwise, on the work object held by CAMConvertMainDatas.
 * EnableControls and DisableControls switch editing for both controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Summary description for UCMatrix.
    /// </summary>
    public class UCMatrix : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UCMatrix"/> class.
        /// </summary>
        /// <param name="type">The type of matrix.</param>
        public UCMatrix(int type)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Positions the label and the two controls by hand on every size change.
            this.SizeChanged += new System.EventHandler(this.UCMatrix_SizeChanged);
            // UC to show position and orientation.
            // Type 1- UserFrame; 2- OF;
            _matType = type;
        }
        /// <summary>
        /// UpdateControls
        /// </summary>
        public void UpdateControls(Matrix4 frame, string title, string frameName)
        {
            _frame = frame;
            _labWobj.Text = title + frameName;
            // title is the bare work object name from UCDesignLayout, so the WOBJ0 comparison is
            // made without the frame suffix.
            CheckWobjChangeable(title);
            // The flag is cleared in finally, so an exception in SetMatrix cannot leave later user
            // edits being ignored.
            _suppressUpdate = true;
            try
            {
                this.SetMatrix(frame);
            }
            finally
            {
                _suppressUpdate = false;
            }
        }

        private void CheckWobjChangeable(string wobj)
        {
            // note - wobj0 can not be changed
            if (wobj.Equals(Resources.WOBJ0))
            {
                // ErrorProvider shows an icon beside the label carrying this message, and setting
                // an empty string removes it.
                errorProvider1.SetError(_labWobj, Resources.NotAllowedToChange);
            }
            else
            {
                errorProvider1.SetError(_labWobj, string.Empty);
            }
        }
        private void UCMatrix_SizeChanged(object sender, System.EventArgs e)
        {
            // For example, at width 196 the usable width is 176. The label sits at y = 0 with
            // height 14, the position control at y = 15 (bottom 31), and the orientation control
            // at y = 41.
            int radius = 10;
            int width = this.Width - 2 * radius;
            _labWobj.Bounds = new System.Drawing.Rectangle(0, 0, width, 14);
            int top = _labWobj.Bottom + 1;
            this.positionControl1.Bounds =
                new System.Drawing.Rectangle(0, top, width, 16);
            top = this.positionControl1.Bottom + 10;
            this.orientationControl1.Bounds =
                new System.Drawing.Rectangle(0, top, width, 16);

            base.OnResize(e);
        }
        /// <summary>
        /// Shows the translation and orientation of the given matrix.
        /// </summary>
        /// <param name="mat"></param>
        public void SetMatrix(Matrix4 mat)
        {
            this.positionControl1.Value = mat.Translation;
            this.orientationControl1.Value = mat.EulerZYX;
        }
        /// <summary>
        /// Builds a matrix from the shown translation and orientation.
        /// </summary>
        public Matrix4 GetMatrix()
        {
            // Both controls are read, so an edit to either one writes the full translation and
            // orientation.
            return new Matrix4(this.positionControl1.Value, this.orientationControl1.Value);
        }
        private void _updateFrame(object sender, System.EventArgs e)
        {
            if (_suppressUpdate)
                return;
            // Any type other than 1 targets the object frame; UCDesignLayout passes 2.
            if (_matType == 1)
            {
                Matrix4 temp = GetMatrix();
                Matrix4 uf = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject.UserFrame.Matrix;
                // Skips the write when the rebuilt matrix matches the stored one within 0.001, for
                // example when a value is retyped unchanged.
                if (uf.AlmostEquals(temp, 0.001))
                    return;
                CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject.UserFrame.Matrix = temp;
            }
            else
            {
                Matrix4 temp = GetMatrix();
                Matrix4 uf = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject.ObjectFrame.Matrix;
                if (uf.AlmostEquals(temp, 0.001))
                    return;
                CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject.ObjectFrame.Matrix = temp;

            }

        }// end of _updateFrame()

        /// <summary>
        /// Disables editing of the position and orientation.
        /// </summary>
        public void DisableControls()
        {
            // Only the two value controls are disabled; the label and its error marker remain
            // visible.
            this.positionControl1.Enabled = false;
            this.orientationControl1.Enabled = false;
        }

        /// <summary>
        /// Enables editing of the position and orientation.
        /// </summary>
        public void EnableControls()
        {
            this.positionControl1.Enabled = true;
            this.orientationControl1.Enabled = true;
        }
        #region variables
        private Matrix4 _frame;
        /// <summary>
        /// True only while UpdateControls is running SetMatrix.
        /// </summary>
        private bool _suppressUpdate;
        /// <summary>
        /// 1 selects the user frame; any other value selects the object frame.
        /// </summary>
        private int _matType;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _labWobj;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl positionControl1;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.OrientationControl orientationControl1;
        private ErrorProvider errorProvider1;
        #endregion

        /// <summary>
        /// errorProvider1 was created with components as its container, so disposing components
        /// also disposes it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both value controls are wired to _updateFrame, and errorProvider1 uses this control as
        /// its container so it can show its icon beside _labWobj.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._labWobj = new System.Windows.Forms.Label();
            this.positionControl1 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this.orientationControl1 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.OrientationControl();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();

            //
            // _labWobj
            //
            this._labWobj.AutoSize = true;
            this._labWobj.Location = new System.Drawing.Point(2, 3);
            this._labWobj.Name = "_labWobj";
            this._labWobj.Size = new System.Drawing.Size(35, 13);
            this._labWobj.TabIndex = 10;
            this._labWobj.Text = "label1";

            // 
            // positionControl1
            // 
            this.positionControl1.ErrorProviderControl = null;
            this.positionControl1.ExpressionErrorString = "Bad Expression";
            this.positionControl1.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.positionControl1.LabelText = null;
            this.positionControl1.Location = new System.Drawing.Point(4, 26);
            this.positionControl1.Margin = new System.Windows.Forms.Padding(2);
            this.positionControl1.MaxValueErrorString = "Value exceeds maximum";
            this.positionControl1.MinValueErrorString = "Value is below minimum";
            this.positionControl1.Name = "positionControl1";
            this.positionControl1.NumTextBoxes = 3;
            this.positionControl1.ReadOnly = false;
            this.positionControl1.RefCoordSys = null;
            this.positionControl1.ShowLabel = true;
            this.positionControl1.Size = new System.Drawing.Size(190, 34);
            this.positionControl1.TabIndex = 11;
            this.positionControl1.Text = "positionControl1";
            this.positionControl1.VerticalLayout = false;
            this.positionControl1.ValueChanged += new System.EventHandler(_updateFrame);
            // 
            // orientationControl1
            // 
            this.orientationControl1.ErrorProviderControl = null;
            this.orientationControl1.ExpressionErrorString = "Bad Expression";
            this.orientationControl1.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Angle;
            this.orientationControl1.LabelText = null;
            this.orientationControl1.Location = new System.Drawing.Point(4, 64);
            this.orientationControl1.Margin = new System.Windows.Forms.Padding(2);
            this.orientationControl1.MaxValueErrorString = "Value exceeds maximum";
            this.orientationControl1.MinValueErrorString = "Value is below minimum";
            this.orientationControl1.Name = "orientationControl1";
            this.orientationControl1.NumTextBoxes = 3;
            this.orientationControl1.ReadOnly = false;
            this.orientationControl1.ShowLabel = true;
            this.orientationControl1.Size = new System.Drawing.Size(190, 34);
            this.orientationControl1.TabIndex = 12;
            this.orientationControl1.Text = "orientationControl1";
            this.orientationControl1.VerticalLayout = false;
            this.orientationControl1.ValueChanged += new System.EventHandler(_updateFrame);

            this.errorProvider1.ContainerControl = this;
            // 
            // UCMatrix
            // 

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.orientationControl1);
            this.Controls.Add(this.positionControl1);
            this.Controls.Add(this._labWobj);
            this.Name = "UCMatrix";
            this.Size = new System.Drawing.Size(196, 102);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
