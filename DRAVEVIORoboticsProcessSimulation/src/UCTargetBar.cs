/*
 * Paints three status strips (target, interpolation, collision) for a list of edit points, each
 * strip being a bitmap held by a PictureBox. The constructor creates the bitmaps and the Graphics
 * that draw on them; Init stores the points, builds per-pixel buckets when there are more points
 * than pixels, and paints every point. Each point's error flags go through getcurlineerror, which
 * keeps only the flags that matter for one strip, and then through GetPenForLine, which picks a
 * colour. DrawError paints the same x-range on all three strips. NotifyRedraw invalidates the
 * boxes so the new bitmap content is shown.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public partial class UCTargetBar : UserControl
    {
        /// <summary>
        /// Line index of the target strip; the interpolation and collision strips use the literals
        /// 2 and 3 in getcurlineerror and DrawError.
        /// </summary>
        const int _barindex = 1;

        /// <summary>
        /// Drawing surfaces over the strip bitmaps, created once in the constructor and reused for
        /// every later draw.
        /// </summary>
        Graphics _targetGraphics;
        Graphics _interpolationGraphics;
        Graphics _collisionGraphics;
        /// <summary>
        /// Created in InitGraphicsLine, so they exist only after Init has run.
        /// </summary>
        Pen pGreen;
        Pen pRed;
        Pen pGray;
        Pen pYellow;
        Pen pBlue;

        List<EditPoint> _points;
        /// <summary>
        /// Point count taken at Init; assigning Points later changes neither this count nor _line,
        /// so call Init again after replacing the list.
        /// </summary>
        int _pointcount;
        /// <summary>
        /// Per-pixel buckets of point indices, built only when there are more points than pixel
        /// columns.
        /// </summary>
        List<LinePoint> _line;

        private enum ToolTipType
        {
            TARGET_LINE_TOOLTIP,
            INTERPOLATION_LINE_TOOLTIP,
            COLLISION_LINE_TOOLTIP
        }

        public UCTargetBar()
        {
            InitializeComponent();

            m_lblTarget.Text = DRAVEVIO.Robotics.Process.App.Resources.TargetStatus;
		    m_lblInterpolate.Text = DRAVEVIO.Robotics.Process.App.Resources.Interpolation;
		    m_lblCollision.Text = DRAVEVIO.Robotics.Process.App.Resources.Collision;

            // Bitmaps are sized from the control sizes at construction, and all drawing
            // coordinates assume this width.
            _targetLine.Image = new Bitmap(_targetLine.Width, _targetLine.Height);
            _interpolationLine.Image = new Bitmap(_interpolationLine.Width, _interpolationLine.Height);
            _collisionLine.Image = new Bitmap(_collisionLine.Width, _collisionLine.Height);

            _targetGraphics = Graphics.FromImage(_targetLine.Image);
            _interpolationGraphics = Graphics.FromImage(_interpolationLine.Image);
            _collisionGraphics = Graphics.FromImage(_collisionLine.Image);

            m_toolTip.SetToolTip(_interpolationLine, GetToolTipText(ToolTipType.INTERPOLATION_LINE_TOOLTIP));
            m_toolTip.SetToolTip(_targetLine, GetToolTipText(ToolTipType.TARGET_LINE_TOOLTIP));
            m_toolTip.SetToolTip(_collisionLine, GetToolTipText(ToolTipType.COLLISION_LINE_TOOLTIP));
        }
        /// <summary>
        /// The default label shares the collision case, so any unlisted value gets the collision
        /// text.
        /// </summary>
        string GetToolTipText(ToolTipType type)
        {
            string ret = string.Empty;
            switch (type)
            {
                case ToolTipType.TARGET_LINE_TOOLTIP:
                    ret += "Red: Sigularity/Out of Reach/Out of Range robot target.\n";
                    ret += "Yellow: Tentative robot target.\n";
                    ret += "Green: OK.\n";
                    break;
                case ToolTipType.INTERPOLATION_LINE_TOOLTIP:
                    ret += "Red: Sigularity/Out of Reach/Out of Range robot target.\n";
                    ret += "Yellow: Tentative interpolation target.\n";
                    ret += "Grey: Not ready.\n";
                    ret += "Green: OK.\n";
                    break;
                default:
                case ToolTipType.COLLISION_LINE_TOOLTIP:
                    ret += "Blue: Collision robot target.\n";
                    ret += "Grey: Not ready.\n";
                    ret += "Green: OK.\n";
                    break;
            }
            return ret;
        }

        public List<EditPoint> Points
        {
            get { return _points; }
            set { _points = value; }
        }

        /// <summary>
        /// Buckets are built only when width + 1 &lt; count, which is exactly when DrawLine takes
        /// its bucketed branch.
        /// </summary>
        public void Init(List<EditPoint> points)
        {
            _points = points;
            _pointcount = points.Count;
            if (_targetLine.Width + 1 < _pointcount)
            {
                InitLinePoints();
            }
            InitGraphicsLine();
        }

        void InitGraphicsLine()
        {
            // A pen twice the strip height, drawn along y = 0, spreads h above and h below the
            // line, so the visible half fills the whole bitmap height.
            var h = _targetLine.Height*2;            
            pGreen = new Pen(Color.Green, h);            
            pGray = new Pen(Color.LightGray, h);
            pRed = new Pen(Color.Red, h);
            pYellow = new Pen(Color.Yellow, h);
            pBlue = new Pen(Color.Blue, h);
            // Gray is painted over the full width first, so any column that DrawLine does not
            // reach still shows as not ready.
            _targetGraphics.DrawLine(pGray, Point.Empty, new Point(_targetLine.Image.Width, 0));
            _interpolationGraphics.DrawLine(pGray, Point.Empty, new Point(_interpolationLine.Image.Width, 0));
            _collisionGraphics.DrawLine(pGray, Point.Empty, new Point(_collisionLine.Image.Width, 0));
            for (var i = 0; i < _points.Count; i++)
                DrawLine(i);

            NotifyRedraw();
        }


        /// <summary>
        /// Clears the flags that belong to other strips. On the target strip, a point whose only
        /// remaining flag is NotReady counts as OK. On the interpolation and collision strips, a
        /// point with nothing left that is not ready becomes NotReady, which maps to gray.
        /// </summary>
        ErrorType getcurlineerror(bool isready, ErrorType type, int lineIndex)
        {
            ErrorType ret = type;
            switch(lineIndex)
            {
                case _barindex:
                    ret &= (~ErrorType.Collision);
                    ret &= (~ErrorType.InterCollision);
                    ret &= (~ErrorType.InterLargeJointChange);
                    ret &= (~ErrorType.InterWristFlip);
                    ret &= (~ErrorType.InterSingularity);
                    ret &= (~ErrorType.InterOutOfRange);
                    ret &= (~ErrorType.InterOutsideReach);
                    ret &= (~ErrorType.InterOther);
                    if (ret == ErrorType.NotReady)
                    {
                        ret = ErrorType.None;
                    }
                    break;
                case 2:
                    ret &= (~ErrorType.Collision);			
                    ret &= (~ErrorType.InterCollision);
                    ret &= (~ErrorType.LargeJointChange);
                    ret &= (~ErrorType.WristFlip);
                    ret &= (~ErrorType.Other);
                    if (ret == 0 && !isready)
                    {
                        ret = ErrorType.NotReady;
                    }
                    break;
                case 3:
                    ret &= (~ErrorType.InterLargeJointChange);
                    ret &= (~ErrorType.InterWristFlip);
                    ret &= (~ErrorType.InterSingularity);
                    ret &= (~ErrorType.InterOutOfRange);
                    ret &= (~ErrorType.InterOutsideReach);
                    ret &= (~ErrorType.InterOther);
                    ret &= (~ErrorType.LargeJointChange);
                    ret &= (~ErrorType.WristFlip);
                    ret &= (~ErrorType.Other);				
                    if (ret == 0 && !isready)
                    {
                        ret = ErrorType.NotReady;
                    }
                    break;
            }
            return ret;
        }
        /// <summary>
        /// The flag reduced for this strip is passed through SimulationGlobal.GetPriorityType and
        /// the single type it returns picks the pen; an unlisted type keeps gray.
        /// </summary>
        public Pen GetPenForLine(bool isready, ErrorType type, int lineIndex)
        {
            var pen = pGray;
            var _type = getcurlineerror(isready, type, lineIndex);

            switch (SimulationGlobal.GetPriorityType(_type))
            {
                case ErrorType.NotReady:
                    pen = pGray;
                    break;
                case ErrorType.None:
                    pen = pGreen;
                    break;
                case ErrorType.Other:
                case ErrorType.LargeJointChange:
                case ErrorType.WristFlip:
                    pen = pYellow;
                    break;
                case ErrorType.OutsideReach:
                case ErrorType.OutOfRange:
                case ErrorType.Singularity:
                    pen = pRed;
                    break;
                case ErrorType.Collision:
                    pen = pBlue;
                    break;
                case ErrorType.InterOther:
                case ErrorType.InterLargeJointChange:
                case ErrorType.InterWristFlip:
                    pen = pYellow;
                    break;
                case ErrorType.InterSingularity:
                case ErrorType.InterOutOfRange:
                case ErrorType.InterOutsideReach:
                    pen = pRed;
                    break;
                case ErrorType.InterCollision:
                    pen = pBlue;
                    break;
                default:
                    break;
            }
            return pen;
        }

        /// <summary>
        /// Each strip gets its own pen for the same segment, so one point can show red on the
        /// target strip and green on the collision strip.
        /// </summary>
        void DrawError(bool isready, ErrorType errorType, Point p1, Point p2)
        {
            _targetGraphics.DrawLine(GetPenForLine(isready, errorType, _barindex), p1, p2);
            _interpolationGraphics.DrawLine(GetPenForLine(isready, errorType, 2), p1, p2);
            _collisionGraphics.DrawLine(GetPenForLine(isready, errorType, 3), p1, p2);
        }

        public void NotifyRedraw()
        {
            _targetLine.Invalidate();
            _interpolationLine.Invalidate();
            _collisionLine.Invalidate();
        }
        /// <summary>
        /// Paints one point's segment on all three strips but does not invalidate them; call
        /// NotifyRedraw afterwards.
        /// </summary>
        public void DrawLine(int curindex)
        {
            if (_targetLine.Width >= _pointcount - 1)
            {
                // With a single point the segment covers the whole width, and this branch also
                // avoids dividing by zero in the step below.
                if (_pointcount == 1)
                {
                    DrawError(_points[curindex].IsReady, _points[curindex].mError, new Point(0, 0), new Point(_targetLine.Width, 0));
                    return;
                }
                // The segment is centred on curindex * step and is one step wide. Example: width
                // 766 and 3 points give step 383, so point 1 spans 191 to 574 and point 0 spans
                // -191 to 191, clipped at the left edge.
                var step = (float)_targetLine.Width / (_pointcount - 1);
                DrawError(_points[curindex].IsReady, _points[curindex].mError, new Point((int)(curindex * step - step / 2), 0), new Point((int)(curindex * step + step / 2), 0));
            }
            else
            {
                try
                {
                    // Here step is the number of points per pixel column. Example: 1534 points
                    // over width 766 give step 2, so point 5 maps to column 2, whose bucket holds
                    // points 4 and 5.
                    var step = (float)_pointcount / (_targetLine.Width + 1);
                    var ret = ErrorType.None;
                    var index = (int)(curindex / step);
                    // ORs the errors of every point in the column, so one bad point colours the
                    // whole pixel.
                    for (int i = _line[index].from; i <= _line[index].to; i++)
                    {
                        ret |= _points[i].mError;
                    }
                    // LineEnds flags are cleared unless the combined value is exactly NotReady.
                    if (ret != ErrorType.NotReady)
                    {
                        ret &= ~ErrorType.LineEnds;
                    }
                    _line[index].error = (int)ret;
                    // A one-pixel segment at the column, using the ready state of the point being
                    // drawn rather than of the whole bucket.
                    DrawError(_points[curindex].IsReady, ret, new Point(index, 0), new Point(index + 1, 0));
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Splits the points into runs that share a pixel column and records each run's first and
        /// last index in from and to.
        /// </summary>
        public void InitLinePoints()
        {
            var step = (float)_pointcount / (_targetLine.Width + 1);
            if (_line == null)
            {
                _line = new List<LinePoint>();
            }
            else
            {
                _line.Clear();
            }
            for (int i = 0; i < _pointcount; i++)
            {
                // Same mapping as in DrawLine, so a bucket index always matches the column
                // DrawLine computes.
                var index = (int)(i / step);
                // Adds buckets up to the current index, so a column that no point maps to still
                // gets an entry.
                while (index >= _line.Count)
                {
                    _line.Add(new LinePoint());
                }
                // A point opens a bucket when it is the first point or the previous point fell in
                // a lower column.
                if (i == 0 || (int)((i - 1) / step) < index)
                {
                    _line[index].from = i;
                }

                // A point closes a bucket when it is the last point or the next point falls in a
                // higher column.
                if (i + 1 == _points.Count || (int)((i + 1) / step) > index)
                {
                    _line[index].to = i;
                }
            }
        }

        
    }
}
