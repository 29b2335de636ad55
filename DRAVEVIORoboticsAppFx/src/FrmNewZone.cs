/*
 * Shows a modal dialog that collects a zone name and six numeric zone values. The constructor
 * fills the boxes either from a given Zoneinfo or with a generated default name, leaving the
 * designer's default numbers in place. button1_Click checks the name syntax, checks for duplicates
 * only when creating, and checks that each value parses. It closes with OK only when all checks
 * pass. GetZone then copies the text into the caller's Zoneinfo or a new one, so the caller must
 * check for OK first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.AppFx
{
    /// <summary>
    /// Dialog that creates a new zone setting or edits an existing one. The caller reads the result
    /// through GetZone after an OK result.
    /// </summary>
    public class FrmNewZone : Form
    {
        /// <summary>
        /// Names already in use, checked only when creating a new zone.
        /// </summary>
        private List<string> _list;

        /// <summary>
        /// Null while creating; otherwise the zone passed in, which GetZone overwrites in place.
        /// </summary>
        private DRAVEVIO.Robotics.Process.Machining.Zoneinfo _zone;

        /// <summary>
        /// Dispose releases this container only when it is non-null, and InitializeComponent does
        /// not create one.
        /// </summary>
        private IContainer components = null;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private TextBox _zoneName;
        private TextBox m_textTCPpath;
        private TextBox m_textPOrientation;
        private TextBox m_textRAxis;
        private TextBox m_textPExi;
        private TextBox m_textLAxis;
        private TextBox m_textOrientation;
        private Button button1;

        // 构造函数
        public FrmNewZone(List<string> list, DRAVEVIO.Robotics.Process.Machining.Zoneinfo zone)
        {
            // InitializeComponent has to run first because BuildControls and the code below both
            // use the controls it creates. When editing, the values filled in below replace the
            // designer defaults such as "20" and "30".
            this.InitializeComponent();
            this.BuildControls();
            this._list = list;
            this._zone = zone;
            // Editing locks the name, which is why the duplicate check skips edits.
            if(zone != null)
            {
                this._zoneName.Enabled = false;
                // Unlike the speed dialog, no prefix is added or removed here; the name is used
                // exactly as typed.
                this._zoneName.Text = zone.Name;
                // double.ToString here and double.TryParse/double.Parse later both use the current
                // culture, so an unchanged value parses back. For example, 2.5 may show as "2,5"
                // under a comma-decimal culture and still parse.
                this.m_textTCPpath.Text = this._zone.PathTcpPath.ToString();
                this.m_textPOrientation.Text = this._zone.PathOrientation.ToString();
                this.m_textPExi.Text = this._zone.PathExiAxis.ToString();
                this.m_textOrientation.Text = this._zone.Orientation.ToString();
                this.m_textLAxis.Text = this._zone.LinearAxis.ToString();
                this.m_textRAxis.Text = this._zone.RotatingAxis.ToString();
            }
            else
            {
                // Default name built from the list size, e.g. 2 existing names gives "UDZONE2".
                // The duplicate check still applies.
                this._zoneName.Text = "UDZONE" + list.Count.ToString();
            }
        }

        // 插入单词
        private void BuildControls()
        {
            // Only the name caption, the OK button and the title are localized. The six value
            // captions keep their designer text such as "pzone_tcp".
            this.label7.Text = DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_NAME;
            this.button1.Text = DRAVEVIO.Robotics.Process.App.Resources.OK;
            this.Text = DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_TITLE;
        }

        // 返回值
        public DRAVEVIO.Robotics.Process.Machining.Zoneinfo GetZone()
        {
            // Call only after OK. double.Parse throws on text that button1_Click would have
            // rejected.
            if (this._zone == null)
            {
                this._zone = new DRAVEVIO.Robotics.Process.Machining.Zoneinfo();
            }
            // The name is stored exactly as typed, with no trimming or prefix. When editing, the
            // box is disabled, so the original name is written back.
            this._zone.Name = this._zoneName.Text;
            this._zone.PathTcpPath = double.Parse(this.m_textTCPpath.Text);
            this._zone.PathOrientation = double.Parse(this.m_textPOrientation.Text);
            this._zone.PathExiAxis = double.Parse(this.m_textPExi.Text);
            this._zone.Orientation = double.Parse(this.m_textOrientation.Text);
            this._zone.LinearAxis = double.Parse(this.m_textLAxis.Text);
            this._zone.RotatingAxis = double.Parse(this.m_textRAxis.Text);
            return this._zone;
        }

        // 确认生成
        private void button1_Click(object sender, EventArgs e)
        {
            // Any non-empty result from the checker means the name is not a valid identifier.
            if (DRAVEVIO.Robotics.Process.Machining.RASyntaxChecker.Check(DRAVEVIO.Robotics.Process.Machining.InputType.ProgramName, this._zoneName.Text) != string.Empty)
            {
                // The syntax check runs before the duplicate check, so a name that is both invalid
                // and already taken reports the syntax error.
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_NAME_ERROR);
                return;
            }

            // Case-sensitive lookup against the plain name, applied only when creating.
            if (this._zone == null && this._list.Contains(this._zoneName.Text))
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_NAME_SAME);
                return;
            }
            
            // Zone values only need to parse as numbers. Unlike speed, zero and negative values
            // pass, and only the first failing field is reported.
            double num = 0.0;
            // Only the success flag of TryParse decides; num is overwritten by each check and
            // discarded, and GetZone parses the text again. Fields are checked in the same order
            // GetZone assigns them. For example, a valid "20" for pzone_tcp and "abc" for
            // pzone_ori shows the PATHORI error and stops there.
            if (!double.TryParse(this.m_textTCPpath.Text, out num))
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_PATHTCP_ERROR);
                return;
            }
            if (!double.TryParse(this.m_textPOrientation.Text, out num))
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_PATHORI_ERROR);
                return;
            }
            if (!double.TryParse(this.m_textPExi.Text, out num))
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_PATHEXI_ERROR);
                return;
            }
            if (!double.TryParse(this.m_textOrientation.Text, out num))
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_ORI_ERROR);
                return;
            }
            if (!double.TryParse(this.m_textLAxis.Text, out num))
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_LAXIS_ERROR);
                return;
            }
            if (!double.TryParse(this.m_textRAxis.Text, out num))
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_ZONE_RAXIS_ERROR);
                return;
            }
            // Closing with OK is what lets the caller safely call GetZone.
            base.DialogResult = DialogResult.OK;
            // Every failed check returns before this point, so the dialog stays open with the
            // user's input kept. This Close ends ShowDialog with OK.
            base.Close();
        }

        // 释放引用资源
        protected override void Dispose(bool disposing)
        {
            // The designer-created controls are children of the form, so base.Dispose releases
            // them; this branch only covers the optional container.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this._zoneName = new TextBox();
            this.m_textTCPpath = new TextBox();
            this.m_textPOrientation = new TextBox();
            this.m_textRAxis = new TextBox();
            this.m_textPExi = new TextBox();
            this.m_textLAxis = new TextBox();
            this.m_textOrientation = new TextBox();
            this.button1 = new Button();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(32, 54);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(57, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "pzone_tcp";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(32, 83);
            this.label2.Margin = new Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(53, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "pzone_ori";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(32, 115);
            this.label3.Margin = new Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(59, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "pzone_eax";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(32, 178);
            this.label4.Margin = new Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(55, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "zone_leax";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(32, 210);
            this.label5.Margin = new Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(56, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "zone_reax";
            this.label6.AutoSize = true;
            this.label6.Location = new Point(32, 146);
            this.label6.Margin = new Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(47, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "zone_ori";
            this.label7.AutoSize = true;
            this.label7.Location = new Point(32, 28);
            this.label7.Margin = new Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(35, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Name";
            this._zoneName.Location = new Point(152, 25);
            this._zoneName.Margin = new Padding(2);
            this._zoneName.Name = "_zoneName";
            this._zoneName.Size = new Size(162, 20);
            this._zoneName.TabIndex = 7;
            this.m_textTCPpath.Location = new Point(152, 52);
            this.m_textTCPpath.Margin = new Padding(2);
            this.m_textTCPpath.Name = "m_textTCPpath";
            this.m_textTCPpath.Size = new Size(162, 20);
            this.m_textTCPpath.TabIndex = 8;
            this.m_textTCPpath.Text = "20";
            this.m_textPOrientation.Location = new Point(152, 80);
            this.m_textPOrientation.Margin = new Padding(2);
            this.m_textPOrientation.Name = "m_textPOrientation";
            this.m_textPOrientation.Size = new Size(162, 20);
            this.m_textPOrientation.TabIndex = 9;
            this.m_textPOrientation.Text = "30";
            this.m_textRAxis.Location = new Point(152, 208);
            this.m_textRAxis.Margin = new Padding(2);
            this.m_textRAxis.Name = "m_textRAxis";
            this.m_textRAxis.Size = new Size(162, 20);
            this.m_textRAxis.TabIndex = 10;
            this.m_textRAxis.Text = "3";
            this.m_textPExi.Location = new Point(152, 112);
            this.m_textPExi.Margin = new Padding(2);
            this.m_textPExi.Name = "m_textPExi";
            this.m_textPExi.Size = new Size(162, 20);
            this.m_textPExi.TabIndex = 11;
            this.m_textPExi.Text = "30";
            this.m_textLAxis.Location = new Point(152, 176);
            this.m_textLAxis.Margin = new Padding(2);
            this.m_textLAxis.Name = "m_textLAxis";
            this.m_textLAxis.Size = new Size(162, 20);
            this.m_textLAxis.TabIndex = 12;
            this.m_textLAxis.Text = "30";
            this.m_textOrientation.Location = new Point(152, 144);
            this.m_textOrientation.Margin = new Padding(2);
            this.m_textOrientation.Name = "m_textOrientation";
            this.m_textOrientation.Size = new Size(162, 20);
            this.m_textOrientation.TabIndex = 13;
            this.m_textOrientation.Text = "3";
            this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button1.Location = new Point(258, 243);
            this.button1.Margin = new Padding(2);
            this.button1.Name = "button1";
            this.button1.Size = new Size(56, 26);
            this.button1.TabIndex = 14;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(349, 290);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.m_textOrientation);
            base.Controls.Add(this.m_textLAxis);
            base.Controls.Add(this.m_textPExi);
            base.Controls.Add(this.m_textRAxis);
            base.Controls.Add(this.m_textPOrientation);
            base.Controls.Add(this.m_textTCPpath);
            base.Controls.Add(this._zoneName);
            base.Controls.Add(this.label7);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Margin = new Padding(2);
            base.Name = "FrmNewZone";
            this.Text = "Zone";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
