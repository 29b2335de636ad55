/*
 * Lets the user review and change the tool contact height of the robot instruction nodes selected
 * in a target list, with a line graph of stored heights (green) and adjusted heights (red, dashed)
 * plus a slider for the selected point. ReloadData copies heights and key-node flags from the
 * selection into parallel working arrays, and the graph pulls its lines and axes back through the
 * data-source callbacks. Moving the slider either sets every value or, in smooth mode, makes that
 * node a key and linearly interpolates between key nodes; each change recomputes and previews the
 * path through PathEdit. Apply passes the values to OnApply and writes the key flags back to the
 * nodes. PathEdit must be assigned before Nodes or ReloadData are used, because the Nodes setter
 * writes PreviewMatrices on it.
 */
using DRAVEVIO.Robotics.Process.Machining;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio.Environment;

using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
	public class UCSetToolContact: UserControl, IToolWindowCtrl, IGraphicViewDataSource
	{
		/// <summary>
		/// Set by BeforeShowToolWindow; while null, ReloadData leaves the caption alone and Close
		/// does nothing.
		/// </summary>
		private ToolWindow _toolWindow;

		/// <summary>
		/// Source of the selection read by ReloadData, so it must be set before that call.
		/// </summary>
		public UCTargetListView TargetListView { get; set; }

		/// <summary>
		/// Invoked after the window is hidden and removed from UIEnvironment.Windows.
		/// </summary>
		public Action ViewDidClose { get; set; }


		public PathEdit PathEdit
		{
			get
			{
				return _pathEdit;
			}
			set
			{
				_pathEdit = value;
				// The limit is scaled by 1000 to match the mm unit the graph reports for its Y
				// axis, and the slider's inner and outer limits both span 0 to that value.
				SetSliderRange(0, _pathEdit.ToolHLimit * 1000);
				var v = _pathEdit.ToolHLimit * 1000;
				// Picks Y ticks from the scaled limit, e.g. a limit of 0.04 gives v = 40 and ticks
				// 0 to 50 by 10; above 100 the previous or default _yAxis stays.
				if (v <= 20) _yAxis = "0, 5, 10, 20, 25";
				else if (v <= 50) _yAxis = "0, 10, 20, 30, 40, 50";
				else if (v <= 100) _yAxis = "0, 20, 40, 60, 80, 100";
			}
		}     

		/// <summary>
		/// 构建UCSetToolContact类的实例
		/// </summary>
		public UCSetToolContact()
		{
			// Semi-transparent black overlay that DisableEdit shows together with _infoLabel to
			// cover the editing area and display a message.
			_maskPanel = new TransparentPanel();
			_maskPanel.Dock = DockStyle.Fill;
			_maskPanel.BackColor = Color.Black;
			_maskPanel.Alpha = 60;
			this.Controls.Add(_maskPanel);
			_maskPanel.Visible = false;

			_infoLabel = new Label();
			_infoLabel.Dock = DockStyle.Fill;
			_infoLabel.BackColor = Color.Transparent;
			this.Controls.Add(_infoLabel);
			_infoLabel.Visible = false;

			// 
			// 初始化各控件
			// 
			InitializeComponent();

			// 
			// 初始化UI
			// 
			Init();
		}

		/// <summary>
		/// 初始化
		/// </summary>
		private void Init()
		{
			// 
			// 初始化图形视图对象
			// 
			_graphicView.dataSource = this;
			// Selecting a point in the graph loads its value into the slider and moves the tool to
			// that node.
			_graphicView.SelectedIndexChanged = GraphicViewSelectedIndexChanged;
			_graphicView.ReloadData();

			//
			// 固定轴选择
			//
			_fixedAxisCombo.SelectedIndex = 0;

			//
			// 初始化按钮文本
			//
			_dynamicPreviewButton.Text = Resources.DynamicPreview;
			label3.Text = Resources.MenuSmoothToolContactHeight;
			label4.Text = Resources.SelectedTargets;
			label1.Text = Resources.FixedAxis;
			_applyButton.Text = Resources.Apply;
			_closeButton.Text = Resources.Close;
		}

		/// <summary>
		/// 禁用编辑区
		/// </summary>
		/// <param name="msg">提示信息</param>
		private void DisableEdit(string msg)
		{
			// Shows the overlay and message, blocking the editing area until EnableEdit hides
			// them.
			_maskPanel.Visible = true;
			_infoLabel.Visible = true;
			_infoLabel.Text = msg;
		}

		/// <summary>
		/// 启用编辑区
		/// </summary>
		private void EnableEdit()
		{
			_maskPanel.Visible = false;
			_infoLabel.Visible = false;
		}

		/// <summary>
		/// 获取或设置是否平滑TCP高度
		/// </summary>
		public bool SmoothMode
		{
			// Read by ReloadData, the slider handler and the graph callbacks, so it should be set
			// before ReloadData.
			get;
			set;
		}

		/// <summary>
		/// 获取或设置标题信息
		/// </summary>
		public string Caption
		{
			// Prefix for the tool window title; ReloadData appends the node name, "Multiple" or
			// "None Selection".
			get;
			set;
		}

		/// <summary>
		/// 获取或设置应用动作
		/// </summary>
		public Action<List<RobotInstructionNode>, double[], bool> OnApply{ get; set; }

		/// <summary>
		/// 获取或设置机器人命令结点列表
		/// </summary>
		public List<RobotInstructionNode> Nodes
		{
			get
			{
				return _nodes;
			}
			set
			{
				// Builds one preview matrix per target, node by node, so a node's first matrix
				// sits at the count of targets in the nodes before it; an empty or null list
				// clears the preview.
				_nodes = value;

				if (_nodes != null && _nodes.Count > 0)
				{
					var mats = new List<DRAVEVIO.Robotics.Math.Matrix4>();

					foreach (var node in _nodes) foreach (var target in node.Targets) mats.Add(target.MatInActiveWobj);

					this.PathEdit.PreviewMatrices = mats;
				}
				else this.PathEdit.PreviewMatrices = null;
			}
		}

		public void ReloadData()
		{
			// Zero lines hide the graph until one of the enabled branches below sets one line.
			_lineCount = 0;

			//
			// 联系的TCP被开始索引与结束索引分隔
			//
			Nodes = TargetListView.GetSelectedInstructionsContinuous();

			int n = Nodes.Count;
			_values = new double[n];
			_keyNodeFlags = new bool[n];
			// The three arrays run parallel to Nodes; _indexes is simply 0..n-1 and serves as the
			// X position of each node.
			_indexes = new int[n];

			for (int i = 0; i < Nodes.Count; i++)
			{
				var node = Nodes[i];  
				_values[i] = node.ToolContactHeight;
				_keyNodeFlags[i] = node.KeyNode;
				_indexes[i] = i;
			}

			if (SmoothMode)
			{
				// Smoothing needs at least three continuous nodes so there is an interior point
				// between the two ends.
				if (n <= 2) DisableEdit("Please select more than 2 robot instruction nodes!");
				else if (!TargetListView.IsSelectedRowsContinuous()) DisableEdit("Please ensure the selected rows are continuous!");
				else
				{
					EnableEdit();

					_lineCount = 1;
					_graphicView.ReloadData();

					//
					// 从第1个关键点开始编辑
					//
					_graphicView.SelectedIndex = 1;
				}
			}
			else
			{
				if (n == 0) DisableEdit("Please select robot instruction nodes!");
				else
				{
					EnableEdit();

					_lineCount = 1;
					_graphicView.ReloadData();

					if (n == 1)
					{
						// With a single node the graph draws a two-point flat line, so the index
						// is locked at 0.
						_graphicView.CanChangeIndex = false;
						_graphicView.SelectedIndex = 0;
					}
					else
					{
						_graphicView.CanChangeIndex = true;
						_graphicView.SelectedIndex = 1;
					}
				}
			}
			//
			// 更新Windows的标题内容
			//
			if (_toolWindow != null)
			{
				if (n == 1) _toolWindow.Caption = string.Format("{0}: {1}", Caption, _nodes[0].Name);
				else if (n > 1) _toolWindow.Caption = string.Format("{0}: {1}", Caption, "Multiple");
				else _toolWindow.Caption = string.Format("{0}: {1}", Caption, "None Selection");
			}
		}

		/// <summary>
		/// 设置滑动条的值的范围
		/// </summary>
		/// <param name="min">最小的数值</param>
		/// <param name="max">最大的数值</param>
		private void SetSliderRange(double min, double max)
		{
			_slider.InnerMinLimit = min;
			_slider.InnerMaxLimit = max;
			_slider.OuterMinLimit = min;
			_slider.OuterMaxLimit = max;
		}

		private void _applyButton_Click(object sender, EventArgs e)
		{
			// The third argument is true when "Tool Axis" is chosen; the key flags are written
			// back to the nodes only after OnApply runs, and the graph drops back to one line.
			if(OnApply != null) OnApply(Nodes, _values, _fixedAxisCombo.SelectedIndex == 0);

			for (int i = 0; i < _keyNodeFlags.Length; ++i)
				Nodes[i].KeyNode = _keyNodeFlags[i];

			_lineCount = 1;
			_graphicView.ReloadData();
		}

		private void _closeButton_Click(object sender, EventArgs e)
		{
			// Hiding leads to AfterHideToolWindow, which removes the window and raises
			// ViewDidClose.
			if (_toolWindow != null) ToolWindowManager.Hide(_toolWindow);
		}

		void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
		{
			_toolWindow = tw;
		}

		void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
		{
			//
			// 清除当前的ToolWindow
			//
			UIEnvironment.Windows.Remove(tw);

			if (ViewDidClose != null) ViewDidClose();
		}

		/// <summary>
		/// TCP高度线性平滑
		/// </summary>
		/// <param name="nodes"></param>
		/// <param name="startIndex"></param>
		/// <param name="endIndex"></param>
		private void SmoothValues(List<RobotInstructionNode> nodes, int startIndex, int endIndex)
		{
			double startValue = _values[startIndex];
			double endValue = _values[endIndex];
			// Callers always pass endIndex greater than startIndex, so the step is never a
			// division by zero; e.g. values 2 at index 0 and 10 at index 4 give d = 2 and fill 4,
			// 6, 8, leaving both ends unchanged.
			double d = (endValue - startValue)/ (endIndex - startIndex);

			//
			// 更新中间结点的数值
			//
			for (int j = startIndex + 1; j < endIndex; j++)
			{
				_values[j] = startValue + (j - startIndex) * d;
			}
		}

		/// <summary>
		/// 拖动滑动的滑块后产生的事件
		/// </summary>
		/// <param name="sender">滑动条(Slider)对象</param>
		/// <param name="e">事件参数</param>
		private void _slider_ValueChanged(object sender, EventArgs e)
		{
			var index = _graphicView.SelectedIndex;
			if (index >= 0)
			{
				// Skips rewriting values when the slider was only being synced to a newly selected
				// point, but the preview below still runs.
				if (!_modifiedByGraphicView)
				{
					var value = _slider.Value;
					if (SmoothMode)
					{
						_values[index] = value;
						_keyNodeFlags[index] = true;

						//
						// TCP平滑
						//
						var start = 0;

						// Node 0 always acts as the first anchor; each later key node closes a
						// segment from the previous anchor, e.g. five nodes with a key only at 2
						// give segments 0-2 and 2-4.
						for (int i = 1; i < Nodes.Count; i++)
						{
							//
							// 应用线性平滑的逻辑
							//
							if (_keyNodeFlags[i])
							{
								SmoothValues(Nodes, start, i);
								start = i;
							}
						}

						// The tail from the last key to the final node interpolates toward that
						// node's current value, which itself is not changed here.
						if (Nodes.Count - 1 - start > 0) SmoothValues(Nodes, start, Nodes.Count - 1);

					}
					else for (int i = 0; i < _values.Length; i++) _values[i] = value;

					//
					// 从Slider更新曲线的值
					//
					_lineCount = 2;
					_graphicView.ReloadData();
				}

				//
				// 预览动作
				//
				PathEdit.CalcBasedOnHValues(Nodes, _values, _fixedAxisCombo.SelectedIndex == 0);
				// The preview has one matrix per target; the node's first one follows the targets
				// of the nodes before it.
				PathEdit.Preview(PathEdit.PreviewMatrices, PathEdit.GetRobotTargets(Nodes.GetRange(0, index)).Count);
			}
		}

		/// <summary>
		/// 获取曲线对象的单位，包括X轴与Y轴
		/// </summary>
		/// <param name="graphView">曲线视图对象</param>
		/// <param name="xUnit">X轴的单位缩写</param>
		/// <param name="yUnit">Y轴的单位缩写</param>
		public void AxisUnits(LineGraphView graphView, out string xUnit, out string yUnit)
		{
			// X is labelled by point index and Y in millimetres.
			xUnit = "point";
			yUnit = "mm";
		}

		/// <summary>
		/// 获取X轴和Y轴的刻度信息
		/// </summary>
		/// <param name="graphView">曲线视图对象</param>
		/// <param name="xAxis">X轴的所有刻度信息</param>
		/// <param name="yAxis">Y轴的所有刻度信息</param>
		public void AxisInfo(LineGraphView graphView, out string xAxis, out string yAxis)
		{
			// Default ticks before ReloadData has built any arrays.
			if (_indexes == null) xAxis = "0,1,2,3,4";
			else if (!SmoothMode && _indexes.Length == 1)
			{
				// Two ticks matching the two-point flat line LineInfo draws for a single node.
				xAxis = string.Format("{0},{1}", _indexes[0], _indexes[0] + 1);
			}
			else
			{
				float max = Nodes.Count;

				int base10 = 1;
				// Divides the node count by 10 at least once until it drops below 10, counting
				// divisions; e.g. 37 gives 3.7 with base10 1, so step is 4 * 10 = 40 and ticks
				// 0,10,20,30,40, while 5 gives step 10 and ticks 0,5,10.
				for (; ; ++base10)
				{
					max /= 10;
					if (max < 10) break;
				}

				int step = (int)System.Math.Ceiling(max) * (int)System.Math.Pow(10, base10);

				if (step % 4 == 0) xAxis = string.Format("0,{0},{1},{2},{3}", step / 4, step / 2, step * 3 / 4, step);
				else xAxis = string.Format("0,{0},{1}", step / 2, step);
			}

			// Set by the PathEdit setter from the tool height limit.
			yAxis = _yAxis;
		}

		/// <summary>
		/// 获取曲线的数量
		/// </summary>
		/// <param name="graphView">曲线视图对象</param>
		/// <returns>曲线数量</returns>
		public int NumberOfLines(LineGraphView graphView)
		{
			// 0 hides every line, 1 shows the stored heights, 2 adds the adjusted heights.
			return _lineCount;
		}

		/// <summary>
		/// 获取曲线对象的信息
		/// </summary>
		/// <param name="graphView">曲线视图对象</param>
		/// <param name="line">曲线序号</param>
		/// <param name="desc">曲线的名称</param>
		/// <param name="pen">曲线的画笔</param>
		/// <param name="xNames">X轴的所有节点名称</param>
		/// <param name="xValues">X轴的所有节点数值</param>
		/// <param name="yValues">Y轴的所有节点数值</param>
		/// <param name="keyNodeFlags">赋予曲线节点是否为关键节点</param>
		public void LineInfo(LineGraphView graphView, int line, out string desc, out Pen pen, out string[] xNames, out double[] xValues, out double[] yValues, out bool[] keyNodeFlags)
		{
			if (Nodes != null && Nodes.Count > 0)
			{
				int n = Nodes.Count;

				pen = null;

				desc = string.Empty;

				// A single value is drawn as a flat segment at X index and index + 1 so it is
				// visible as a line.
				if (!SmoothMode && n == 1)
				{
					xNames = new string[] { Nodes[0].Name, "" };
					xValues = new double[] { _indexes[0], _indexes[0] + 1 };
					yValues = new double[2];
					keyNodeFlags = new bool[2];

					if (line == 0)
					{
						pen = new Pen(Color.Green);

						var node = Nodes[0];
						for (int i = 0; i < xValues.Length; i++) yValues[i] = node.ToolContactHeight;

						desc = "Current contact height";
					}
					else if (line == 1)
					{
						pen = new Pen(Color.Red);
						pen.DashPattern = new float[] { 4, 2 };
						for (int i = 0; i < yValues.Length; i++) yValues[i] = _values[0];

						desc = "Adjusted contant height";
					}
				}
				else
				{
					xNames = new string[n];
					xValues = new double[n];
					yValues = new double[n];
					// The same array instance is handed over, so later flag changes show without a
					// new assignment.
					keyNodeFlags = _keyNodeFlags;

					for (int i = 0; i < n; i++)
					{
						xNames[i] = Nodes[i].Name;
						xValues[i] = _indexes[i];
					}

					if (line == 0)
					{
						pen = new Pen(Color.Green);

						for (int i = 0; i < yValues.Length; i++)
						{
							var node = Nodes[i];
							yValues[i] = node.ToolContactHeight;
						}

						desc = "Current contact height";
					}
					else if (line == 1)
					{
						pen = new Pen(Color.Red);
						pen.DashPattern = new float[] { 4, 2 };
						for (int i = 0; i < yValues.Length; i++) yValues[i] = _values[i];

						desc = "Adjusted contact height";
					}
				}
			}
			else
			{
				desc = string.Empty;

				pen = null;

				xNames = null;
				xValues = null;
				yValues = null;
				keyNodeFlags = null;
			}
		}

		/// <summary>
		/// 改变选择的下标后引发的事件
		/// </summary>
		private void GraphicViewSelectedIndexChanged()
		{
			var index = _graphicView.SelectedIndex;
			if (index >= 0)
			{
				// Guards the slider write below so that, if it raises ValueChanged, the handler
				// does not overwrite any values.
				_modifiedByGraphicView = true;

				if (_values != null && _values.Length > 0)
				{
					if (!SmoothMode && Nodes.Count == 1) _slider.Value = _values[0];
					else _slider.Value = _values[index];
				}

				_modifiedByGraphicView = false;

				// Moves the tool to the first preview matrix of the selected node, located by
				// counting the targets of the nodes before it.
				if (_pathEdit.PreviewMatrices != null)
					_pathEdit.MoveToolPart(_pathEdit.PreviewMatrices[PathEdit.GetRobotTargets(Nodes.GetRange(0, index)).Count]);
			}
		}
		
		/// <summary>
		/// 动态预览
		/// </summary>
		/// <param name="sender">触发的对象</param>
		/// <param name="e">事件参数</param>
		private void _dynamicPreviewButton_Click(object sender, EventArgs e)
		{
			// Plays through every preview matrix built from the selected nodes.
			_pathEdit.DynamicPreview(_pathEdit.PreviewMatrices);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// 初始化匹配控件
		/// </summary>
		private void InitializeComponent()
		{
			this._applyButton = new System.Windows.Forms.Button();
			this._closeButton = new System.Windows.Forms.Button();
			this._slider = new DRAVEVIO.Robotics.Process.UIControls.SliderEx();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this._graphicView = new DRAVEVIO.Robotics.Process.PathEdit.LineGraphView();
			this._dynamicPreviewButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this._fixedAxisCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();

			//
			//  _applyButton
			//
			this._applyButton.Location = new System.Drawing.Point(172, 380);
			this._applyButton.Name = "_applyButton";
			this._applyButton.Size = new System.Drawing.Size(75, 23);
			this._applyButton.TabIndex = 10;
			this._applyButton.Text = "Apply";
			this._applyButton.UseVisualStyleBackColor = true;
			this._applyButton.Click += new System.EventHandler(this._applyButton_Click);

			//
			//  _closeButton
			//
			this._closeButton.Location = new System.Drawing.Point(253, 380);
			this._closeButton.Name = "_closeButton";
			this._closeButton.Size = new System.Drawing.Size(75, 23);
			this._closeButton.TabIndex = 9;
			this._closeButton.Text = "Close";
			this._closeButton.UseVisualStyleBackColor = true;
			this._closeButton.Click += new System.EventHandler(this._closeButton_Click);

			//
			//  _slider
			//
			this._slider.AllowEdit = true;
			this._slider.BackColor = System.Drawing.Color.Transparent;
			this._slider.FineTune = false;
			this._slider.FineTuneDelta = 1D;
			this._slider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this._slider.InnerMaxLimit = 100D;
			this._slider.InnerMinLimit = 0D;
			this._slider.IsExtAxis = false;
			this._slider.LargeDelta = 10D;
			this._slider.Location = new System.Drawing.Point(8, 306);
			this._slider.Name = "_slider";
			this._slider.OuterMaxLimit = 100D;
			this._slider.OuterMinLimit = 0D;
			this._slider.RubberBandMode = false;
			this._slider.ShowButtons = true;
			this._slider.ShowLimits = true;
			this._slider.ShowSliderValue = true;
			this._slider.Size = new System.Drawing.Size(319, 18);
			this._slider.SmallDelta = 1D;
			this._slider.TabIndex = 1;
			this._slider.Text = "sliderEx1";
			this._slider.Value = 0D;
			this._slider.ValueChanged += new System.EventHandler(this._slider_ValueChanged);

			//
			//  label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(5, 62);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(87, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "Selected targets:";

			//
			//  label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 288);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Target contact height:";

			//
			//  _graphicView
			//
			this._graphicView.CanChangeIndex = true;
			this._graphicView.dataSource = null;
			this._graphicView.Location = new System.Drawing.Point(9, 78);
			this._graphicView.Name = "_graphicView";
			this._graphicView.SelectedIndex = -1;
			this._graphicView.SelectedIndexChanged = null;
			this._graphicView.Size = new System.Drawing.Size(319, 207);
			this._graphicView.TabIndex = 11;
			// 
			// _dynamicPreviewButton
			// 
			this._dynamicPreviewButton.Location = new System.Drawing.Point(9, 340);
			this._dynamicPreviewButton.Name = "_dynamicPreviewButton";
			this._dynamicPreviewButton.Size = new System.Drawing.Size(319, 23);
			this._dynamicPreviewButton.TabIndex = 12;
			this._dynamicPreviewButton.Text = "Dynamic Preview";
			this._dynamicPreviewButton.UseVisualStyleBackColor = true;
			this._dynamicPreviewButton.Click += new System.EventHandler(this._dynamicPreviewButton_Click);

			//
			//  label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 13);
			this.label1.TabIndex = 14;
			this.label1.Text = "Fixed Axis: ";

			//
			//  _fixedAxisCombo
			//
			this._fixedAxisCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._fixedAxisCombo.FormattingEnabled = true;
			this._fixedAxisCombo.Items.AddRange(new object[] {
            "Tool Axis",
            "Normal Axis"});
			this._fixedAxisCombo.Location = new System.Drawing.Point(93, 20);
			this._fixedAxisCombo.Name = "_fixedAxisCombo";
			this._fixedAxisCombo.Size = new System.Drawing.Size(234, 21);
			this._fixedAxisCombo.TabIndex = 15;

			//
			//  UCSetToolContact
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._fixedAxisCombo);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._dynamicPreviewButton);
			this.Controls.Add(this._graphicView);
			this.Controls.Add(this._slider);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this._applyButton);
			this.Controls.Add(this._closeButton);
			this.Name = "UCSetToolContact";
			this.Size = new System.Drawing.Size(336, 412);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private List<RobotInstructionNode> _nodes;
		private TransparentPanel _maskPanel;
		private Label _infoLabel;
		private PathEdit _pathEdit;
		/// <summary>
		/// Y ticks used until the PathEdit setter picks a set, and kept when the scaled limit
		/// exceeds 100.
		/// </summary>
		private string _yAxis = "0, 100, 200, 300, 400";

		// 临时存放TCP高度的数值
		private double[] _values;

		// 临时存放关键节点的属性
		private bool[] _keyNodeFlags;

		// 临时存放下标的数值
		private int[] _indexes;

		// 控制绘制的曲线数量
		private int _lineCount;

		// 界面和图形的事件调用链太深了, 需要区分发起者, 这个标记控制是否有图形引发修改
		private bool _modifiedByGraphicView;

		private IContainer components;
		private Button _applyButton;
		private Button _closeButton;
		private Label label3;
		private Label label4;
		private SliderEx _slider;
		private LineGraphView _graphicView;
		private Button _dynamicPreviewButton;
		private Label label1;
		private ComboBox _fixedAxisCombo;
	}
}
