/*
 * Edits the start points of a geometry group's feature curves on copies, previews them in the 3D
 * view, and writes the result back only on OK. The constructor clones every curve into
 * _localCurves and lists them. The slider and list selection drive the previews, and the split
 * button runs ModifyStartPoint on the selected copies while collecting added and deleted wire
 * faces. OK swaps in the copies, moves added wire bodies into the geometry container, removes
 * deleted ones and hides the window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Drawing;
using DRAVEVIO.Robotics.MachiningPlus;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.MachiningPlusLocal
{
	public partial class UCEditFeatureCurve : UserControl, IToolWindowCtrl
	{
		private GeometryGroup _targetGeom;
		/// <summary>
		/// Working copies in list-view order, so row i of m_lvWires maps to _localCurves[i]; the
		/// group's own curves are untouched until OK.
		/// </summary>
		private List<FeatureCurve> _localCurves = new List<FeatureCurve>();

		/// <summary>
		/// Filled through ModifyStartPoint across every split; only m_btnOK_Click applies them to
		/// the container.
		/// </summary>
		private List<WireFace> _deletedWireFace = new List<WireFace>();
		private List<WireFace> _addedWireFace = new List<WireFace>();

		/// <summary>
		/// Blue spheres mark the slider position on selected curves, green spheres the current
		/// start of all curves, and the third preview shows the selected curves' edges and start
		/// arrows.
		/// </summary>
		private GeometryPreview _adjustStartPointPreview = new GeometryPreview();
		private GeometryPreview _currentStartPointPreview = new GeometryPreview();
		private GeometryPreview _selectedCurvePreview = new GeometryPreview();

		public UCEditFeatureCurve(GeometryGroup gg)
		{
			InitializeComponent();

			_targetGeom = gg;
			foreach (FeatureCurve curve in gg.Entity.GeomCurves)
			{
				// Empty names are replaced on the group's own curve before cloning, so both source
				// and copy carry the default name.
				if (curve.Name == string.Empty)
				{
					curve.Name = "FeatureCurve";
				}

				_localCurves.Add(curve.Clone());
			}

			_updateListView();

			m_btnSplit.Image = ResManager.GetImage("_18_Edit Geometry Curve_28×28");
			groupBox1.Text = Resources.BTN_MODIFY_START_POINT;
			m_lbSplitNote.Text = Resources.TXT_MODIFY_START_POINT_NOTE;
			m_btnCancel.Text = Resources.Cancel;
			m_btnOK.Text = Resources.OK;

			toolTip1.SetToolTip(m_btnSplit, Resources.BTN_MODIFY_START_POINT);

			_updatePercentLabelLocation();
			_previewAdjustedStartPoint(0, _currentStartPointPreview, Color.Green);
		}

		private void _updateListView()
		{
			m_lvWires.BeginUpdate();
			
			m_lvWires.Items.Clear();

			for (int i = 0; i < _localCurves.Count; i++)
			{
				FeatureCurve curve = _localCurves[i];
				ListViewItem item = new ListViewItem(i.ToString());
				item.SubItems.Add(curve.Name);
				m_lvWires.Items.Add(item);
			}

			m_lvWires.EndUpdate();
		}

		private void _previewSelectedCurve()
		{
			_selectedCurvePreview.Clear();
			_selectedCurvePreview.DrawFeatureCurves(_targetGeom);

			List<Body> bodies = new List<Body>();
			List<Wire> wires = new List<Wire>();
			List<Edge> edges = new List<Edge>();

			// A selected curve may have several wire faces; all their wires and edges are drawn
			// together.
			foreach (int index in m_lvWires.SelectedIndices)
			{
				foreach (WireFace wf in _localCurves[index].WireFaces)
				{
					bodies.Add(wf.Wire.Body);
					wires.Add(wf.Wire);
					edges.AddRange(wf.Wire.GetEdges());
				}
			}

			_selectedCurvePreview.DrawArrowOnStart(wires.ToArray(), Color.Green);
			_selectedCurvePreview.DrawEdgePreview(edges.ToArray(), Color.Red);
		}

		private void _previewAdjustedStartPoint(double per, GeometryPreview _prev, Color col)
		{
			_prev.Clear();
			_prev.DrawSphereOnStart(_localCurves.ToArray(), per, col);
		}

		private void _previewSelectedStartPoint(double per, GeometryPreview _prev, Color col)
		{
			_prev.Clear();
			List<FeatureCurve> lst = new List<FeatureCurve>();
			foreach (int i in m_lvWires.SelectedIndices)
			{
				lst.Add(_localCurves[i]);
			}

			_prev.DrawSphereOnStart(lst.ToArray(), per, col);
		}

		private void _updatePercentLabelLocation()
		{
			// With the designer's slider at x 3 and width 217, xFrom is 9 and xTo is 180, so Value
			// 500 gives 9 + 171 / 1000 * 500 = 94.5, truncated to 94.
			int xFrom = 6 + m_tbStartPoint.Location.X;
			int xTo = m_tbStartPoint.Location.X + m_tbStartPoint.Width - 40;
			// This places the label from the slider ratio between xFrom and xTo, e.g. Value 500 of
			// Maximum 1000 gives half way. The text for 500 is "50.0%".
			int x = (int)((decimal)xFrom + ((decimal)xTo - (decimal)xFrom) / m_tbStartPoint.Maximum * m_tbStartPoint.Value);
			m_lbPercent.Location = new System.Drawing.Point(x, m_lbPercent.Location.Y);
			m_lbPercent.Text = $"{(((decimal)m_tbStartPoint.Value) / m_tbStartPoint.Maximum):P1}";
		}

		void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
		{
			// Runs after both OK and Cancel, since both hide the window; it undoes the disable
			// done in Click_LocalFeature.
			_adjustStartPointPreview.Dispose();
			_currentStartPointPreview.Dispose();
			_selectedCurvePreview.Dispose();

			UIHelper.EnableRibbonAndTree(true);
			UIEnvironment.Windows.Remove(tw);
		}

		void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
		{

		}

		private void m_tbStartPoint_ValueChanged(object sender, EventArgs e)
		{
			// Slider value 250 maps to 0.25 of the way along each selected curve.
			_previewSelectedStartPoint(m_tbStartPoint.Value / 1000.0, _adjustStartPointPreview, Color.Blue);
			_updatePercentLabelLocation();
		}

		private void m_btnSplit_Click(object sender, EventArgs e)
		{
			List<FeatureCurve> curves = _getSelectedFeatureCurve();
			if (curves.Count == 0)
			{
				return;
			}

			List<string> successList = new List<string>();
			List<string> failedList = new List<string>();
			foreach (FeatureCurve curve in curves)
			{
				// Both lists are passed by reference and shared across all curves and clicks, so
				// faces from earlier splits stay recorded until OK.
				if (curve.ModifyStartPoint(_getPercent(), ref _deletedWireFace, ref _addedWireFace))
				{
					successList.Add(curve.Name);
				}
				else
				{
					failedList.Add(curve.Name);
				}
			}

			if (failedList.Count != 0)
			{
				RALogger.Info("Failed to Modify start point of " + string.Join(", ", failedList));
			}

			// Resetting the slider raises ValueChanged only if it was not already 0; the green
			// preview is then redrawn for every curve.
			m_tbStartPoint.Value = 0;
			_previewAdjustedStartPoint(0, _currentStartPointPreview, Color.Green);
		}

		private List<FeatureCurve> _getSelectedFeatureCurve()
		{
			List<FeatureCurve> lst = new List<FeatureCurve>();
			foreach (int i in m_lvWires.SelectedIndices)
			{
				lst.Add(_localCurves[i]);
			}

			return lst;
		}

		private double _getPercent()
		{
			return m_tbStartPoint.Value / 1000.0;
		}

		private void m_btnOK_Click(object sender, EventArgs e)
		{
			_targetGeom.Entity.GeomCurves = _localCurves.ToArray();

			// modify wire
			Part container = _targetGeom.GetGeomContainer();
			foreach (WireFace wf in _addedWireFace)
			{
				// Each added body's global matrix is premultiplied by the inverse of the
				// container's global matrix before the body joins the container.
				Matrix4 containerTrans = container.Transform.GlobalMatrix;
				wf.Wire.Body.Transform.GlobalMatrix = containerTrans.Inverse().Multiply(wf.Wire.Body.Transform.GlobalMatrix);
				container.Bodies.Add(wf.Wire.Body);
			}



			foreach (WireFace wf in _deletedWireFace)
			{
				// Iterating backwards keeps indices valid while matching bodies are removed.
				for (int i = container.Bodies.Count - 1; i >= 0; i--)
				{
					Body body = container.Bodies[i];
					if (body == wf.Wire.Body)
					{
						container.Bodies.Remove(body);
					}
				}
			}


			_targetGeom.SetChildrenStatus(CAMStatus.Unsynchronized);

			ONT.Instance.UpdateStatus();

			ToolWindowManager.Hide(RibbonMenu.BTN_SPECIFY_CURVES_START);
		}

		/// <summary>
		/// Cancel leaves the copies and collected wire faces unused; nothing is written back to the
		/// geometry group here.
		/// </summary>
		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			ToolWindowManager.Hide(RibbonMenu.BTN_SPECIFY_CURVES_START);
		}

		private void UCEditFeatureCurve_SizeChanged(object sender, EventArgs e)
		{
			_updatePercentLabelLocation();
		}

		private void m_lvWires_SelectedIndexChanged(object sender, EventArgs e)
		{
			_previewSelectedCurve();
			_previewSelectedStartPoint(m_tbStartPoint.Value / 1000.0, _adjustStartPointPreview, Color.Blue);
		}
	}
}
