/*
 * Hosts two stacked matrix editors, one for a work object's user frame and one for its object
 * frame, with OK and Cancel buttons below them. UpdateControls or SetWobj loads both frames into
 * the editors, and UpdateControls also turns editing on or off depending on whether the object is
 * wobj0. OK and Cancel record the choice in DialogOK and raise OkEvent or CancelEvent. The tool
 * window callbacks bracket the window's visible time: showing it disables the main UI. Hiding it
 * re-enables the main UI, removes the window, hides any joint jog window and reports DialogOK
 * through CloseDialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Tool window control to edit the user frame and object frame of a work object.
    /// </summary>
    public class UCDesignLayout : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Occurs when the tool window is closed.
        /// </summary>
        public event PostHandler CloseDialog;

        /// <summary>
        /// Initializes a new instance of the <see cref="UCDesignLayout"/> class.
        /// </summary>
        public UCDesignLayout()
        {
            InitializeComponent();
        }
        /// <summary>
        /// UpdateControls
        /// </summary>
        /// <param name="wobj"></param>
        public void UpdateControls(RsWorkObject wobj)
        {

            // The name is passed as the title, and UCMatrix puts an error marker on its label when
            // the title equals Resources.WOBJ0. Edits made in these editors are written to the
            // work object held by CAMConvertMainDatas, not to wobj itself.
            ucMatrixUF.UpdateControls(wobj.UserFrame.Matrix, wobj.Name, "- UserFrame");
            ucMatrixOF.UpdateControls(wobj.ObjectFrame.Matrix, wobj.Name, "- ObjectFrame");

            // Editing is turned off for wobj0 and back on for any other work object.
            if (wobj.ToString().Equals(Resources.WOBJ0))
            {
                ucMatrixUF.DisableControls();
                ucMatrixOF.DisableControls();
            }
            else
            {
                ucMatrixUF.EnableControls();
                ucMatrixOF.EnableControls();
            }
        }
        /// <summary>
        /// SetWobj
        /// </summary>
        /// <param name="newWobj"></param>
        public void SetWobj(RsWorkObject newWobj)
        {
            // Loads the same values as UpdateControls but leaves the enabled state as the last
            // UpdateControls call set it.
            ucMatrixUF.UpdateControls(newWobj.UserFrame.Matrix, newWobj.Name, "- UserFrame");
            ucMatrixOF.UpdateControls(newWobj.ObjectFrame.Matrix, newWobj.Name, "- ObjectFrame");
        }
        /// <summary>
        /// Undoes the EnableUI(false) from BeforeShowToolWindow.
        /// </summary>
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            MainClass.EnableUI(true);
            UIEnvironment.Windows.Remove(tw);
            // JointJogWnd is a public field set from outside and stays null when no window was
            // assigned.
            if (JointJogWnd != null)
            {
                JointJogWnd.Visible = false;
            }
            // DialogOK defaults to false, so it reports true only if OK was the last button
            // pressed before the window was hidden.
            this.CloseDialog(this.DialogOK);
        }
        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            MainClass.EnableUI(false);
        }
        private void _btOK_Click(object sender, EventArgs e)
        {
            // The flag is set before the event is raised, so any close that follows from a handler
            // reports the pressed button.
            DialogOK = true;
            OkEvent(sender, e);
        }
        /// <summary>
        /// Occurs when the OK button is clicked.
        /// </summary>
        public event EventHandler OkEvent;
        private void _btCancel_Click(object sender, EventArgs e)
        {
            DialogOK = false;
            CancelEvent(sender, e);
        }
        /// <summary>
        /// Occurs when the Cancel button is clicked.
        /// </summary>
        public event EventHandler CancelEvent;
        /// <summary>
        /// JointJogWnd
        /// </summary>
        public ToolWindow JointJogWnd;
        private bool DialogOK;

        #region variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button _btOK;
        private System.Windows.Forms.Button _btCancel;
        private UCMatrix ucMatrixUF;
        private UCMatrix ucMatrixOF;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ucMatrixUF is built with type 1 and ucMatrixOF with type 2; UCMatrix uses that number to
        /// choose which frame it writes. The table is docked at the top with the user frame in row
        /// 0 and the object frame in row 1. panel1 holds the buttons and fills the rest, and panel2
        /// is a 24-pixel strip on the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._btOK = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ucMatrixUF = new UCMatrix(1);
            this.ucMatrixOF = new UCMatrix(2);
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.ucMatrixUF, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ucMatrixOF, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(370, 200);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _btOK
            // 
            this._btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btOK.Location = new System.Drawing.Point(113, 0);
            this._btOK.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._btOK.Name = "_btOK";
            this._btOK.Size = new System.Drawing.Size(116, 31);
            this._btOK.TabIndex = 0;
            this._btOK.Text = "OK";
            this._btOK.UseVisualStyleBackColor = true;
            this._btOK.Click += new System.EventHandler(this._btOK_Click);
            // 
            // _btCancel
            // 
            this._btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btCancel.Location = new System.Drawing.Point(229, 0);
            this._btCancel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._btCancel.Name = "_btCancel";
            this._btCancel.Size = new System.Drawing.Size(116, 31);
            this._btCancel.TabIndex = 0;
            this._btCancel.Text = "Cancel";
            this._btCancel.UseVisualStyleBackColor = true;
            this._btCancel.Click += new System.EventHandler(this._btCancel_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._btOK);
            this.panel1.Controls.Add(this._btCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 200);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(346, 33);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(346, 200);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(24, 33);
            this.panel2.TabIndex = 2;
            // 
            // ucMatrixUF
            // 
            this.ucMatrixUF.AutoSize = true;
            this.ucMatrixUF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucMatrixUF.Location = new System.Drawing.Point(3, 3);
            this.ucMatrixUF.Name = "ucMatrixUF";
            this.ucMatrixUF.Size = new System.Drawing.Size(364, 94);
            this.ucMatrixUF.TabIndex = 7;
            // 
            // ucMatrixOF
            // 
            this.ucMatrixOF.AutoSize = true;
            this.ucMatrixOF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucMatrixOF.Location = new System.Drawing.Point(3, 103);
            this.ucMatrixOF.Name = "ucMatrixOF";
            this.ucMatrixOF.Size = new System.Drawing.Size(364, 94);
            this.ucMatrixOF.TabIndex = 1;
            // 
            // UCDesignLayout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "UCDesignLayout";
            this.Size = new System.Drawing.Size(370, 233);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
