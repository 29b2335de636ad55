/*
 * Draws a multi-line chart from an IGraphicViewDataSource and lets the user pick an x value on it.
 * ReloadData asks the source for axis ticks, units and each line's values, turns the values into
 * pixel points, and renders the axis, gridlines, lines, key-node circles and legend once into a
 * cached bitmap. OnPaint copies that bitmap and then draws the dashed reference line, the x label
 * and the axis texts on top. A left click or drag sets SelectedX, which moves the reference line
 * and fills one GraphicInfoView per line with an interpolated y. A right click on a key node turns
 * on the context menu, whose item clears that node's flag and reloads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace DRAVEVIO.Robotics.AppFx
{
    /// <summary>
    /// Holds one plotted line: its raw values, their pixel positions, the per-point key-node flags,
    /// a legend text and the pen. Only the values are set here; ReloadData assigns Points,
    /// KeyNodeFlags, Desc and Pen afterwards.
    /// </summary>
    public class GraphicLine
    {
        public double[] XValues { get; set; }
        public double[] YValues { get; set; }
        public PointF[] Points { get; set; }
        public bool[] KeyNodeFlags { get; set; }
        public string Desc { get; set; }
        public Pen Pen { get; set; }

        public GraphicLine(double[] xValues, double[] yValues)
        {
            XValues = xValues;
            YValues = yValues;
        }

        /// <summary>
        /// Reads KeyNodeFlags directly, so the flags must already be assigned and the index must be
        /// within their length.
        /// </summary>
        public bool IsKeyPoint(int index)
        {
            return KeyNodeFlags[index];
        }
    }

    public partial class GraphicView : UserControl
    {
        #region def
        /// <summary>
        /// The plot's left edge is kMarginLeft + kXMarginLeft = 29 px. The space between them holds
        /// the right-aligned y-axis labels.
        /// </summary>
        private const int kMarginLeft = 15;
        private const int kMarginRight = 15;
        /// <summary>
        /// Together with kMarginBottom, this sets the plot height to Height - 75. DrawAxisDesc
        /// repeats the values 35 and 40 literally, so the two must be changed together.
        /// </summary>
        private const int kMarginTop = 35;
        private const int kMarginBottom = 40;
        private const int kXMarginLeft = 14;

        /// <summary>
        /// Top y of the reference line, of the first info view and of the y-unit caption.
        /// </summary>
        private const int kContentMarginTop = 5;
        /// <summary>
        /// Radius of the key-node circles. It matches the 8×8 hit box that OnMouseDown tests for
        /// right clicks.
        /// </summary>
        private const int kRadius = 4;

        private const int kPointViewWidth = 10;
        private const int kPointViewHeight = 12;

        private const int kInfoViewWidth = 200;
        private const int kInfoViewHeight = 15;

        /// <summary>
        /// Gap between the x axis and the tick labels or selected-x label below it.
        /// </summary>
        private const int kDescMarginToXAxis = 3;

        private int _numberOfLines = 0;
        /// <summary>
        /// _lines, _linePens and _infoViews are filled together in ReloadData, so index i refers to
        /// the same line in all three. Lines with no data are kept as null entries.
        /// </summary>
        private List<GraphicLine> _lines;
        private List<Pen> _linePens;

        private int _xSteps;
        private int _ySteps;
        /// <summary>
        /// Pixels per one unit of x, and per one unit of y, inside the plot area.
        /// </summary>
        private float _xPointsPerSpan;
        private float _yPointsPerSpan;
        private Color _refLineColor;
        private IGraphicViewDataSource _dataSource;

        private string[] _xAxis;
        private string[] _yAxis;
        private string[] _yAxisLiteral;
        private int _xBase;
        private int _xMax;
        private int _yBase;
        private Color _xValuesColor;
        private Color _yValuesColor;

        private string _xUnit;
        private string _yUnit;

        /// <summary>
        /// Pixel x of the dashed reference line. It changes only when SelectedX is given a value in
        /// range.
        /// </summary>
        private float _refLineX;

        /// <summary>
        /// Pixel origin (left, top) and size of the plot area, computed in ReloadData from the
        /// control size and the margins.
        /// </summary>
        private float _axisX;
        private float _axisY;
        private float _axisWidth;
        private float _axisHeight;

        private int _selectedX;

        private bool _mouseDown;

        private List<GraphicInfoView> _infoViews;

        #endregion

        public GraphicView()
        {
            InitializeComponent();

            Init();
        }

        #region Public
        /// <summary>
        /// Must be set before ReloadData is called, because ReloadData queries it with no null
        /// check.
        /// </summary>
        public IGraphicViewDataSource dataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
            }
        }

        /// <summary>
        /// Called on every assignment to SelectedX, including out-of-range values and repeats of
        /// the current value.
        /// </summary>
        public Action SelectedIndexChanged { get; set; }
        /// <summary>
        /// Gates only mouse selection. SelectX and the SelectedX setter still work while it is
        /// false.
        /// </summary>
        public bool CanChangeIndex { get; set; }

        private int _infoViewWidth = 70;
        /// <summary>
        /// Distance from the right end of the axis back to the left edge of the info views. It is
        /// applied on ReloadData and whenever an in-range selection updates the views.
        /// </summary>
        public int InfoViewWidth
        {
            get
            {
                return _infoViewWidth;
            }

            set
            {
                _infoViewWidth = value;
            }
        }

        /// <summary>
        /// Read only inside ReloadData, so changing it has no visible effect until the bitmap is
        /// rebuilt.
        /// </summary>
        public bool DisplayCircle { get; set; }

        public int SelectedX
        {
            get
            {
                return _selectedX;
            }

            // An out-of-range value hides the x label but leaves _refLineX at its old position.
            // The setter never repaints, so callers must invalidate the control themselves.
            set
            {
                _selectedX = value;
                if (_selectedX < _xBase || _selectedX > _xMax)
                {
                    _xLabel.Visible = false;
                }
                else
                {
                    _xLabel.Visible = true;

                    // Example: with _axisX 29, _xBase 0 and 11.33 px per unit, selecting 15 puts
                    // the line at 29 + 15 × 11.33 ≈ 199.
                    _refLineX = (_axisX) + ((_selectedX - _xBase) * _xPointsPerSpan);

                    string format = "{0}";
                    _xLabel.Text = string.Format(format, _selectedX);
                }

                if (SelectedIndexChanged != null)
                {
                    SelectedIndexChanged();
                }

                UpdateInfoViews();
            }
        }

        /// <summary>
        /// Select a int value for x
        /// </summary>
        /// <param name="x">int value that need to be selected.</param>
        public void SelectX(int x)
        {
            SelectedX = x;
            // Invalidate is needed here because the SelectedX setter only moves _refLineX and the
            // label; it does not trigger a redraw.
            Invalidate();
        }

        #endregion

        #region Private
        /// <summary>
        /// Called after InitializeComponent, because it hides and repositions _xLabel, which the
        /// designer code creates.
        /// </summary>
        private void Init()
        {
            _xValuesColor = Color.FromArgb(32, 32, 32);
            _yValuesColor = Color.FromArgb(32, 32, 32);

            _lines = new List<GraphicLine>();
            _linePens = new List<Pen>();

            _xUnit = "";
            _yUnit = "";

            _refLineX = 0;
            _refLineColor = Color.Black;

            _xLabel.Visible = false;
            // Places the label just under the x axis. OnPaint later recomputes this position so
            // the label stays centered on the reference line.
            _xLabel.Location = new Point(_xLabel.Location.X, this.Height - kMarginBottom + 3);

            _infoViews = new List<GraphicInfoView>();

            this.KeyPress += new KeyPressEventHandler(GraphicView_KeyPress);

            DoubleBuffered = true;

            _selectedX = -181;

            CanChangeIndex = true;
        }

        private void GraphicView_KeyPress(object sender, KeyPressEventArgs e)
        {
        }


        /// <summary>
        /// Runs only for an in-range selection. For each line, it finds the first segment whose x
        /// values enclose the selection and interpolates y linearly on it. A line with no data
        /// shows "NULL". If no segment encloses the selection, that line's view keeps its previous
        /// text.
        /// </summary>
        private void UpdateInfoViews()
        {
            if (_selectedX >= _xBase && _selectedX <= _xMax)
            {
                for (int i = 0; i < _lines.Count; ++i)
                {
                    GraphicLine line = _lines[i];
                    GraphicInfoView view = _infoViews[i];
                    if (line != null)
                    {
                        // Points has the length of the shorter value array, so the search never
                        // reads past either array.
                        for (int j = 0; j < line.Points.Length - 1; ++j)
                        {
                            if (_selectedX >= line.XValues[j] && _selectedX <= line.XValues[j + 1])
                            {
                                // Example: XValues 10 and 20 with YValues 0.5 and 0.7, and
                                // selection 15, give 0.5 + 5 × 0.2 / 10 = 0.6.
                                double dY = line.YValues[j] + (_selectedX - line.XValues[j]) * (line.YValues[j + 1] - line.YValues[j]) / (line.XValues[j + 1] - line.XValues[j]);

                                // The value is shown times 100, rounded to two decimals and
                                // formatted in the current culture; 0.123456 becomes "12.35"
                                // followed by the y unit.
                                view.LabelString = string.Format("{0}{1}", System.Math.Round(dY * 100, 2).ToString(), _yUnit);

                                break;
                            }
                        }
                    }
                    else
                    {
                        view.LabelString = "NULL";
                    }
                }

                foreach (GraphicInfoView view in _infoViews)
                {
                    // Keeps every view right-aligned to the axis end, in case InfoViewWidth
                    // changed since ReloadData.
                    view.Location = new Point((int)(_axisX + _axisWidth - InfoViewWidth), view.Location.Y);
                }
            }
        }

        /// <summary>
        /// Draws the x-axis baseline and one dashed gridline per y step above it. The top gridline
        /// falls on kMarginTop.
        /// </summary>
        private void DrawAxis(Graphics g)
        {
            Color penColor = Color.Gray;
            Pen pen = new Pen(penColor);
            g.DrawLine(pen,
                        _axisX, this.Height - kMarginBottom,
                        _axisX + _axisWidth, this.Height - kMarginBottom);
            Pen dashPen = new Pen(Color.FromArgb(187, 221, 221, 221));
            dashPen.DashPattern = new float[] { 4, 2 };

            for (int i = 1; i <= _ySteps; ++i)
            {
                // All operands are int, so the division truncates. Height 275 with 3 steps gives a
                // 200 px plot and step offsets of 66, 133 and 200.
                float y = this.Height - kMarginBottom - i * (this.Height - kMarginTop - kMarginBottom) / _ySteps;

                g.DrawLine(dashPen,
                           _axisX, y,
                           this.Width - kMarginRight, y);
            }
        }

        /// <summary>
        /// Draws the tick texts, centered under the x axis and right-aligned left of the plot, plus
        /// each unit caption when it is non-empty. It runs on every paint rather than being baked
        /// into the bitmap.
        /// </summary>
        private void DrawAxisDesc(Graphics g)
        {
            float drawY = this.Height;
            Font drawFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
            Font titleFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);

            float x = 0;
            float y = drawY - 40 + kDescMarginToXAxis;

            if (_xSteps > 0)
            {
                Brush drawBrush = new SolidBrush(_xValuesColor);

                for (int k = 0; k <= _xSteps; ++k)
                {
                    // Ticks are spaced evenly across the axis width by position in the list,
                    // regardless of the numeric tick values.
                    x = _axisX + (k * _axisWidth) / _xSteps;

                    string str = _xAxis[k].ToString();
                    SizeF strSize = g.MeasureString(str, drawFont);
                    g.DrawString(str, drawFont, drawBrush,
                        new RectangleF(x - strSize.Width / 2, y, strSize.Width, strSize.Height));
                }

                if (!string.IsNullOrEmpty(_xUnit))
                {
                    var strSize = g.MeasureString(_xUnit, titleFont);
                    x = _axisX + _axisWidth;
                    // The x-unit caption sits right-aligned at the axis end, 5 px above the axis
                    // line.
                    y = drawY - 40 - strSize.Height - 5;

                    g.DrawString(_xUnit, titleFont, drawBrush,
                        new RectangleF(x - strSize.Width, y, strSize.Width, strSize.Height));
                }
            }

            if (_ySteps > 0)
            {
                Brush drawBrush = new SolidBrush(_yValuesColor);
                // Y labels end at x 24 (kXMarginLeft + 10) and are vertically centered on their
                // gridlines.
                x = kXMarginLeft + 10;
                for (int i = 0; i <= _ySteps; ++i)
                {
                    // _yAxisLiteral is indexed up to _ySteps, which comes from _yAxis, so a
                    // literal list needs at least as many entries as the tick list.
                    SizeF strSize = g.MeasureString(_yAxisLiteral[i], drawFont);
                    y = (drawY - 40 - i * (drawY - 35 - 40) / _ySteps) - strSize.Height / 2;
                    g.DrawString(_yAxisLiteral[i], drawFont, drawBrush,
                        new RectangleF(x - strSize.Width, y, strSize.Width, strSize.Height));
                }


                if (!string.IsNullOrEmpty(_yUnit))
                {
                    SizeF strSize = g.MeasureString(_yUnit, titleFont);
                    g.DrawString(_yUnit, titleFont, drawBrush,
                        new RectangleF(x - strSize.Width, kContentMarginTop, strSize.Width, strSize.Height));
                }
            }
        }

        /// <summary>
        /// Vertical dashed line from the top content margin down to the x axis, at the selected x.
        /// </summary>
        private void DrawRefLine(Graphics g)
        {
            Pen pen = new Pen(_refLineColor);
            pen.DashPattern = new float[] { 4, 2 };
            g.DrawLine(pen,
                _refLineX, kContentMarginTop,
                _refLineX, this.Height - 40);
        }
        #endregion

        #region Override
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            // _image stays null until the first ReloadData, so before that only the axis texts are
            // painted.
            if (_image != null)
            {
                g.DrawImage(_image, 0, 0);
            }

            if (_numberOfLines > 0)
            {
                DrawRefLine(g);
            }

            if (_xLabel.Visible)
            {
                // Centers the label under the reference line. For example, a reference line at 199
                // and a 20 px label put the label's left edge at 189.
                var size = g.MeasureString(_xLabel.Text, _xLabel.Font);
                float labelW = size.Width + 2;

                _xLabel.Location = new Point((int)(_refLineX - labelW / 2),
                    this.Height - kMarginBottom + kDescMarginToXAxis);
                _xLabel.Size = new Size((int)labelW, _xLabel.Height);
            }

            DrawAxisDesc(g);
        }

        /// <summary>
        /// Converts a pixel x to the nearest x value. A positive _xPointsPerSpan means ReloadData
        /// has run on a non-empty range.
        /// </summary>
        private void DetermineSelectedIndex(float x)
        {
            if (_xPointsPerSpan > 0)
            {
                if (CanChangeIndex)
                {
                    // Math.Round rounds halves to even. With _axisX 29 and 11.33 px per unit, a
                    // click at x 199 gives 170 / 11.33 ≈ 15, so 15 is selected.
                    int index = _xBase + (int)System.Math.Round((x - _axisX) / _xPointsPerSpan);
                    // The upper bound is exclusive, so the mouse cannot select _xMax itself,
                    // although SelectX can.
                    if (index >= _xBase && index < _xMax)
                    {
                        SelectedX = index;
                    }
                }
            }
        }

        /// <summary>
        /// _mouseDown is set for any button, so a drag continues selecting until OnMouseUp clears
        /// it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            _mouseDown = true;

            if (e.Button == MouseButtons.Left)
            {
                DetermineSelectedIndex(e.X);
                Invalidate();
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Cleared first so that a right click away from every key node opens no menu. It
                // is set again only on a hit.
                ContextMenuStrip = null;

                // break leaves only the point loop. Lower-index lines are checked later and can
                // overwrite the choice, so the lowest-index line with a hit wins.
                for (int i = _lines.Count - 1; i >= 0; --i)
                {
                    GraphicLine line = _lines[i];
                    if (line != null)
                    {
                        for (int j = 0; j < line.Points.Length; ++j)
                        {
                            PointF point = line.Points[j];
                            if (line.KeyNodeFlags[j])
                            {
                                // Hit box of ±4 px around the point, the same size as the drawn
                                // circle.
                                RectangleF rect = new RectangleF(line.Points[j].X - 4, line.Points[j].Y - 4, 8, 8);
                                if (rect.Contains(e.Location))
                                {
                                    _selectedLine = line;
                                    _selectedPoint = j;
                                    ContextMenuStrip = _contextMenuStrip;
                                    break;
                                }
                            }
                        }


                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only moves that follow a press inside this control, while lines exist, change the
            // selection.
            if (_numberOfLines > 0 && _mouseDown)
            {
                if (e.Button == MouseButtons.Left)
                {
                    DetermineSelectedIndex(e.X);
                    Invalidate();
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _mouseDown = false;
        }

        #endregion

        private Bitmap _image;
        /// <summary>
        /// Rebuilds all chart state from the data source in a fixed order: units, line count, axis
        /// ticks, then each line's data. It then redraws the cached bitmap and refreshes the info
        /// views.
        /// </summary>
        public void ReloadData()
        {
            #region calculate axis infomation
            if (_image == null)
            {
                // Created only once, at the control's size on the first call. Later calls reuse it
                // even if the control has since been resized.
                _image = new Bitmap(this.Width, this.Height);
            }

            float width = this.Width;
            float height = this.Height;

            _dataSource.AxisUnits(this, out _xUnit, out _yUnit);
            _numberOfLines = _dataSource.NumberOfLines(this);

            string strXAxis, strXAxisLiteral, strYAxis, strYAxisLiteral;
            _dataSource.AxisInfo(this, out strXAxis, out strXAxisLiteral, out strYAxis, out strYAxisLiteral);
            // Ticks arrive as comma-separated text. "0,10,20,30" gives 3 x steps, _xBase 0 and
            // _xMax 30. The x ticks and the first y tick must parse as integers.
            _xAxis = strXAxis.Split(',');
            _xSteps = _xAxis.Length - 1;
            _yAxis = strYAxis.Split(',');
            // When no literal list is given, the y tick strings themselves are used as labels.
            _yAxisLiteral = strYAxisLiteral == null ? _yAxis : strYAxisLiteral.Split(',');
            _ySteps = _yAxis.Length - 1;

            _xBase = int.Parse(_xAxis[0]);
            _xMax = int.Parse(_xAxis.Last());
            _yBase = int.Parse(_yAxis[0]);
            
            _axisX = kMarginLeft + kXMarginLeft;
            _axisY = kMarginTop;
            // Example: a control 384 wide gives a 340 px axis starting at x 29 and ending at Width
            // - 15.
            _axisWidth = width - kMarginLeft - kMarginRight - kXMarginLeft;
            _axisHeight = height - kMarginTop - kMarginBottom;

            // 340 px over the range 0 to 30 gives about 11.33 px per x unit. Equal end ticks make
            // this an infinite float rather than an exception.
            _xPointsPerSpan = _axisWidth / (_xMax - _xBase);
            // The last y tick is parsed with US number format, so "1.0" reads the same in any
            // culture. A 200 px plot over the range 0 to 1 gives 200 px per unit.
            _yPointsPerSpan = _axisHeight / (float.Parse(_yAxis.Last(), new CultureInfo("en-US").NumberFormat) - _yBase);

            #endregion

            #region Load lines

            _lines.Clear();
            _linePens.Clear();

            // The previous info views are detached before new ones are made, so the number of
            // views always equals the current line count.
            foreach (GraphicInfoView view in _infoViews)
            {
                this.Controls.Remove(view);
            }

            _infoViews.Clear();
            for (int i = 0; i < _numberOfLines; ++i)
            {
                string desc = null;
                Pen pen;
                double[] xValues = null;
                double[] yValues = null;
                bool[] keyNodeIndexes = null;

                _dataSource.LineInfo(this, i, out desc, out pen, out xValues, out yValues, out keyNodeIndexes);

                GraphicLine line = null;
                // The line stays null when either array is null. A null line is still added
                // so indexes stay aligned, and pen must still be non-null for the info view.
                if (xValues != null && yValues != null)
                {
                    // Extra entries in the longer array stay in XValues or YValues but get no
                    // pixel point.
                    int numOfPoints = System.Math.Min(xValues.Length, yValues.Length);

                    line = new GraphicLine(xValues, yValues);
                    PointF[] points = new PointF[numOfPoints];
                    for (int j = 0; j < numOfPoints; ++j)
                    {
                        // Screen y grows downward, so y is measured up from the plot's bottom. x
                        // 15 and y 0.6 map to (199, 35 + 200 - 120 = 115).
                        points[j] = new PointF(
                            _axisX + (float)(xValues[j] - _xBase) * _xPointsPerSpan,
                            _axisY + _axisHeight - (float)(yValues[j] - _yBase) * _yPointsPerSpan
                            );
                    }
                    line.Points = points;
                    // The flags must cover at least every point, because the circle and hit-test
                    // loops index them by point position.
                    line.KeyNodeFlags = keyNodeIndexes;
                    line.Pen = pen;
                    line.Desc = desc;

                }
                _lines.Add(line);

                _linePens.Add(pen);

                // Views stack down from the top margin, one control height apart, at the axis's
                // right end.
                GraphicInfoView view = new GraphicInfoView(pen.Color);
                view.Location = new Point((int)(_axisX + _axisWidth - InfoViewWidth), kContentMarginTop + view.Height * i);
                view.LabelString = "NULL";
                this.Controls.Add(view);
                _infoViews.Add(view);
            }

            Graphics g = Graphics.FromImage(_image);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Brush markersBrush = Brushes.Gray;

            // Fills the whole bitmap white so that nothing from the previous render remains.
            g.FillRectangle(Brushes.White, this.ClientRectangle);
            DrawAxis(g);
            if (_xAxis != null && _xAxis.Length > 0)
            {
                for (int i = 0; i < _numberOfLines; ++i)
                {
                    GraphicLine line = _lines[i];
                    if (line != null)
                    {
                        // DrawLines needs at least two points.
                        g.DrawLines(_linePens[i], line.Points);

                        if (DisplayCircle)
                        {
                            for (int j = 0; j < line.Points.Length; ++j)
                            {
                                if (line.KeyNodeFlags[j])
                                {
                                    g.DrawArc(_linePens[i], line.Points[j].X - kRadius, line.Points[j].Y - kRadius, kRadius * 2, kRadius * 2, 0, 360);
                                }
                            }
                        }
                    }
                }
            }

            if (_numberOfLines > 0)
            {
                Font drawFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
                // Legend swatch size and gap. Each legend item is swatch + gap + widest
                // description + 5 px wide.
                int pointViewWidth = 8;
                int pointViewHeight = 4;
                int marginNameToPoint = 2;

                int maxDescLength = 0;
                foreach (GraphicLine line in _lines)
                {
                    if (line == null)
                        continue;
                    SizeF length = g.MeasureString(line.Desc, drawFont);
                    if (length.Width > maxDescLength)
                    {
                        maxDescLength = (int)length.Width;
                    }
                }

                int descItemWidth = pointViewWidth + marginNameToPoint + maxDescLength + 5;

                // Centers all items horizontally, clamping at 0 when too wide. For example, Width
                // 384, 2 lines and a 50 px description give (384 - 130) / 2 = 127.
                int posX = (this.Width - descItemWidth * _numberOfLines) / 2;
                if (posX < 0)
                {
                    posX = 0;
                }

                // The legend row sits 18 px above the bottom edge, with each swatch 5 px lower
                // than its text.
                int posY = this.Height - kPointViewHeight - 6;

                foreach (GraphicLine line in _lines)
                {
                    if (line == null)
                        continue;
                    g.FillRectangle(new SolidBrush(line.Pen.Color),
                        posX, posY + 5,
                        pointViewWidth, pointViewHeight);
                    g.DrawString(line.Desc, drawFont, Brushes.Black,
                        posX + pointViewWidth + marginNameToPoint, posY);

                    posX += descItemWidth;
                }
            }
            // Refreshes the readouts for the current selection against the new data before the
            // repaint.
            UpdateInfoViews();
            if (_numberOfLines > 0)
                _selectedLine = _lines[0];
            this.Invalidate();
            #endregion
        }

        private void GraphicView_MouseDown(object sender, MouseEventArgs e)
        {
            Console.WriteLine("Mouse Down");
        }

        GraphicLine _selectedLine;
        int _selectedPoint;

        /// <summary>
        /// Clears the key flag of the node found by the last right click, then rebuilds the chart.
        /// ReloadData asks the data source for the flags again, so the removal persists only if
        /// LineInfo hands back the same array this line holds.
        /// </summary>
        private void deleteKeyNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _selectedLine.KeyNodeFlags[_selectedPoint] = false;
            ReloadData();
        }
    }
}
