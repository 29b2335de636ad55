/*
 * A dialog for creating or editing a speed record that holds a name and four positive numbers:
 * TCP, Ori, Leax and Reax. The constructor either loads an existing Speedinfo into the text boxes
 * or suggests a new name. The OK handler checks the name's syntax and uniqueness and checks each
 * number, then closes with DialogResult.OK. The caller should call GetSpeed only after that
 * result, because GetSpeed parses without checking. The name is shown without the prefix held in
 * m_labvNC, and the prefix is added back before the name is checked or stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.AppFx
{
    public class FrmNewSpeed : Form
    {
        /// <summary>
        /// Existing full names, used only to reject duplicates when creating a new record.
        /// </summary>
        private List<string> _list;

        /// <summary>
        /// Null means create mode; otherwise GetSpeed writes the edited values back into this same
        /// object.
        /// </summary>
        private DRAVEVIO.Robotics.Process.Machining.Speedinfo _speed;

        private IContainer components = null;

        private Label label1;

        private TextBox m_textName;

        private Label label2;

        private TextBox m_textTCP;

        private Button button1;

        private TextBox m_textOri;

        private Label label3;

        private TextBox m_textLeax;

        private Label label4;

        private TextBox m_textReax;

        private Label label5;

        private Label m_labvNC;

        private Button btn_Cancel;

        // 构造函数
        public FrmNewSpeed(List<string> list, DRAVEVIO.Robotics.Process.Machining.Speedinfo speed)
        {
            this.InitializeComponent();
            this.BuildControls();
            this._list = list;
            this._speed = speed;
            if(speed != null)
            {
                this.m_textName.Enabled = false;
                // Editing keeps the name fixed, so only the part after the prefix is shown.
                // Replace removes every occurrence of the prefix text, not just a leading one.
                this.m_textName.Text = this._speed.Name.ToString().Replace(m_labvNC.Text,"");
                this.m_textTCP.Text = this._speed.TCP.ToString();
                this.m_textOri.Text = this._speed.Ori.ToString();
                this.m_textLeax.Text = this._speed.Leax.ToString();
                this.m_textReax.Text = this._speed.Reax.ToString();
            }
            else
            {
                // With three existing entries this suggests "UDSPEED3". That name can still
                // collide, and button1_Click catches it.
                this.m_textName.Text = "UDSPEED" + list.Count.ToString();
            }

        }

        // 插入单词
        private void BuildControls()
        {
            this.label1.Text = DRAVEVIO.Robotics.Process.App.Resources.EXPORT_SPEED_NAME;
            this.button1.Text = DRAVEVIO.Robotics.Process.App.Resources.OK;
            this.Text = DRAVEVIO.Robotics.Process.App.Resources.EXPORT_SPEED_TITLE;
            this.btn_Cancel.Text = DRAVEVIO.Robotics.Process.App.Resources.Cancel;
        }

        // 返回一个速度信息类
        public DRAVEVIO.Robotics.Process.Machining.Speedinfo GetSpeed()
        {
            if (this._speed == null)
            {
                this._speed = new DRAVEVIO.Robotics.Process.Machining.Speedinfo();
            }
            // double.Parse throws on bad text, so this is only reliable after button1_Click has
            // accepted the values.
            this._speed.Name = m_labvNC.Text + this.m_textName.Text;
            this._speed.TCP = double.Parse(this.m_textTCP.Text);
            this._speed.Ori = double.Parse(this.m_textOri.Text);
            this._speed.Leax = double.Parse(this.m_textLeax.Text);
            this._speed.Reax = double.Parse(this.m_textReax.Text);
            return this._speed;
        }

        // 确认按钮
        private void button1_Click(object sender, EventArgs e)
        {
            // A non-empty string from Check means the full prefixed name is invalid.
            if (DRAVEVIO.Robotics.Process.Machining.RASyntaxChecker.Check(DRAVEVIO.Robotics.Process.Machining.InputType.ProgramName, m_labvNC.Text + m_textName.Text) != string.Empty)
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_SPEED_NAME_ERROR);
                return;
            }
            // Duplicates are checked only in create mode, since edit mode cannot change the name.
            if (this._speed == null && this._list.Contains(m_labvNC.Text + this.m_textName.Text))
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_SPEED_NAME_SAME);
                return;
            }
            double num = 0.0;
            // TryParse plus CompareTo rejects non-numeric text, zero and negatives. NaN is
            // rejected too, because its CompareTo(0.0) is negative.
            if (!double.TryParse(this.m_textTCP.Text, out num) || num.CompareTo(0.0) <= 0)
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_SPEED_TCP_ERROR);
                return;
            }
            if (!double.TryParse(this.m_textOri.Text, out num) || num.CompareTo(0.0) <= 0)
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_SPEED_ORI_ERROR);
                return;
            }
            if (!double.TryParse(this.m_textLeax.Text, out num) || num.CompareTo(0.0) <= 0)
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_SPEED_LEAX_ERROR);
                return;
            }
            if (!double.TryParse(this.m_textReax.Text, out num) || num.CompareTo(0.0) <= 0)
            {
                MessageBox.Show(DRAVEVIO.Robotics.Process.App.Resources.EXPORT_SPEED_REAX_ERROR);
                return;
            }
            // Closing with OK tells the caller it is safe to call GetSpeed.
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        // 释放引用资源
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose, not during
            // finalization.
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
            this.m_textName = new TextBox();
            this.label2 = new Label();
            this.m_textTCP = new TextBox();
            this.button1 = new Button();
            this.m_textOri = new TextBox();
            this.label3 = new Label();
            this.m_textLeax = new TextBox();
            this.label4 = new Label();
            this.m_textReax = new TextBox();
            this.label5 = new Label();
            this.m_labvNC = new Label();
            this.btn_Cancel = new Button();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(45, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            this.m_textName.Location = new Point(114, 6);
            this.m_textName.Name = "m_textName";
            this.m_textName.Size = new Size(179, 22);
            this.m_textName.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 54);
            this.label2.Name = "label2";
            this.label2.Size = new Size(42, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "v_tcp";
            this.m_textTCP.Location = new Point(76, 51);
            this.m_textTCP.Name = "m_textTCP";
            this.m_textTCP.Size = new Size(217, 22);
            this.m_textTCP.TabIndex = 3;
            this.m_textTCP.Text = "20";
            this.button1.Location = new Point(136, 233);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 27);
            this.button1.TabIndex = 4;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.m_textOri.Location = new Point(76, 97);
            this.m_textOri.Name = "m_textOri";
            this.m_textOri.Size = new Size(217, 22);
            this.m_textOri.TabIndex = 6;
            this.m_textOri.Text = "500";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 100);
            this.label3.Name = "label3";
            this.label3.Size = new Size(39, 17);
            this.label3.TabIndex = 5;
            this.label3.Text = "v_ori";
            this.m_textLeax.Location = new Point(76, 144);
            this.m_textLeax.Name = "m_textLeax";
            this.m_textLeax.Size = new Size(217, 22);
            this.m_textLeax.TabIndex = 8;
            this.m_textLeax.Text = "5000";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 147);
            this.label4.Name = "label4";
            this.label4.Size = new Size(48, 17);
            this.label4.TabIndex = 7;
            this.label4.Text = "v_leax";
            this.m_textReax.Location = new Point(76, 189);
            this.m_textReax.Name = "m_textReax";
            this.m_textReax.Size = new Size(217, 22);
            this.m_textReax.TabIndex = 10;
            this.m_textReax.Text = "1000";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(12, 192);
            this.label5.Name = "label5";
            this.label5.Size = new Size(50, 17);
            this.label5.TabIndex = 9;
            this.label5.Text = "v_reax";
            this.m_labvNC.AutoSize = true;
            this.m_labvNC.Location = new Point(73, 9);
            this.m_labvNC.Name = "m_labvNC";
            this.m_labvNC.Size = new Size(42, 17);
            this.m_labvNC.TabIndex = 11;
            this.m_labvNC.Text = "vNC_";
            this.btn_Cancel.Location = new Point(218, 233);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(75, 27);
            this.btn_Cancel.TabIndex = 12;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            base.AutoScaleDimensions = new SizeF(8f, 16f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = btn_Cancel;
            base.ClientSize = new Size(309, 270);
            base.Controls.Add(this.btn_Cancel);
            base.Controls.Add(this.m_labvNC);
            base.Controls.Add(this.m_textReax);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.m_textLeax);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.m_textOri);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.m_textTCP);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.m_textName);
            base.Controls.Add(this.label1);
            base.Name = "FrmNewSpeed";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "Speed";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
