/*
 * Shows a titled slider for jogging one external axis within a given range. UpdateControls sets
 * the title and gives the slider's inner and outer limits the same minimum and maximum. SetAngle
 * and GetAngle write and read the slider value directly. Each slider change is forwarded twice:
 * through ValueChanged, which is backed by a hand-kept delegate field, and through JogChanged,
 * which a designer-wired handler raises. Both pass on the slider as sender. The label and slider
 * are placed by hand whenever the control's size changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms; 

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// UC with a slider to jog an external axis.
    /// </summary>
    public class UCJointJog : UserControl
    {
        /// <summary>
        /// Backing delegate for ValueChanged. Delegate.Combine and Remove accept null, so the first
        /// add stores the handler and removing the last one leaves null again.
        /// </summary>
        private EventHandler m_ValueChangedDelegate;
        public event EventHandler ValueChanged
        {
            add
            {
                m_ValueChangedDelegate = (EventHandler)System.Delegate.Combine(m_ValueChangedDelegate, value);
            }
            remove
            {
                m_ValueChangedDelegate = (EventHandler)System.Delegate.Remove(m_ValueChangedDelegate, value);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="UCJointJog"/> class.
        /// </summary>
        public UCJointJog()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Runs the manual layout after InitializeComponent has created the label and slider it
            // positions.
            this.SizeChanged += new System.EventHandler(this.UCJointJog_SizeChanged);
            // Reads the delegate on each slider change, so handlers added to ValueChanged after
            // construction are also invoked.
            sliderEx1.ValueChanged += (s, args) =>
            {
                EventHandler handler = m_ValueChangedDelegate;
                if (handler != null)
                    handler(s, args);
            };
        }

        /// <summary>
        /// UpdateControls
        /// </summary>
        public void
        UpdateControls(double limitMin, double limitMax, string title)
        {
            _labWobj.Text = title;
            // Inner and outer limits both receive limitMin and limitMax, replacing the -100 to 100
            // defaults set in InitializeComponent.
            sliderEx1.InnerMinLimit = limitMin;
            sliderEx1.OuterMinLimit = limitMin;
            sliderEx1.InnerMaxLimit = limitMax;
            sliderEx1.OuterMaxLimit = limitMax;
        }
        private void UCJointJog_SizeChanged(object sender, System.EventArgs e)
        {
            // The 10-pixel radius trims 20 pixels from the width. For example, at the designer
            // width of 635 the label becomes 615 by 14 at the top. The slider is placed at y = 15
            // with width 615 / 3 = 205 and height 16.
            int radius = 10;
            int width = this.Width - 2 * radius;
            _labWobj.Bounds = new System.Drawing.Rectangle(0, 0, width, 14);
            int top = _labWobj.Bottom + 1;
            this.sliderEx1.Bounds =
                new System.Drawing.Rectangle(0, top, width / 3, 16);
            base.OnResize(e);
        }
        /// <summary>
        /// Sets the slider value.
        /// </summary>
        /// <param name="angle"></param>
        public void SetAngle(double angle)
        {
            this.sliderEx1.Value = angle;
        }
        /// <summary>
        /// Gets the slider value.
        /// </summary>
        public double GetAngle()
        {
            return this.sliderEx1.Value;
        }

        /// <summary>
        /// Wired to the slider in InitializeComponent. The handler is copied to a local so it
        /// cannot become null between the check and the call.
        /// </summary>
        private void sliderEx1_ValueChanged(object sender, System.EventArgs e)
        {
            EventHandler handler = JogChanged;
            if (handler != null)
                handler(sender, e);
        }
        /// <summary>
        /// Occurs when the slider value changes.
        /// </summary>
        public event EventHandler JogChanged;
        #region variables
        System.Windows.Forms.Label _labWobj;
        DRAVEVIO.Robotics.Process.UIControls.SliderEx sliderEx1;
        #endregion
        #region WindowsFormGenerated
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// components is never assigned in this class, so only the base disposal has effect here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this._labWobj = new System.Windows.Forms.Label();
            this.sliderEx1 = new DRAVEVIO.Robotics.Process.UIControls.SliderEx();
            this.SuspendLayout();
            // 
            // _labWobj
            // 
            this._labWobj.AutoSize = true;
            this._labWobj.Dock = System.Windows.Forms.DockStyle.Top;
            this._labWobj.Location = new System.Drawing.Point(0, 0);
            this._labWobj.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labWobj.Name = "_labWobj";
            this._labWobj.Size = new System.Drawing.Size(66, 17);
            this._labWobj.TabIndex = 10;
            this._labWobj.Text = "Ext-Axis -";
            // 
            // sliderEx1
            // 
            this.sliderEx1.AllowEdit = true;
            this.sliderEx1.BackColor = System.Drawing.Color.Transparent;
            this.sliderEx1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sliderEx1.FineTune = false;
            this.sliderEx1.FineTuneDelta = 1D;
            this.sliderEx1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.sliderEx1.InnerMaxLimit = 100D;
            this.sliderEx1.InnerMinLimit = -100D;
            this.sliderEx1.IsExtAxis = true;
            this.sliderEx1.LargeDelta = 10D;
            this.sliderEx1.Location = new System.Drawing.Point(0, 23);
            this.sliderEx1.Name = "sliderEx1";
            this.sliderEx1.OuterMaxLimit = 100D;
            this.sliderEx1.OuterMinLimit = -100D;
            this.sliderEx1.RubberBandMode = false;
            this.sliderEx1.ShowButtons = true;
            this.sliderEx1.ShowLimits = true;
            this.sliderEx1.ShowSliderValue = true;
            this.sliderEx1.Size = new System.Drawing.Size(635, 18);
            this.sliderEx1.SmallDelta = 1D;
            this.sliderEx1.TabIndex = 1;
            this.sliderEx1.Text = "sliderEx1";
            this.sliderEx1.Value = 0D;
            this.sliderEx1.ValueChanged += new System.EventHandler(this.sliderEx1_ValueChanged);
            // 
            // UCJointJog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.sliderEx1);
            this.Controls.Add(this._labWobj);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UCJointJog";
            this.Size = new System.Drawing.Size(635, 41);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
		#endregion
    }
}
