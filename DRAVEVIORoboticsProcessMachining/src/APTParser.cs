using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// This class parses the part programs in MAPT format and generate the CLInfo for the 
    /// simulation
    /// </summary> 
    public class APTParser : CNCCodeParser
    {
        /// <summary>
        /// Default feed rate unit (mm/min)
        /// </summary>
        private const string DefaultFeedUnit = "MMPM";
        private static readonly string[] Modifiers = new string[] {
            "RAPID","END-OF-PATH" };

        private static readonly string[] Keywords = new string[] {
            "TOOL PATH","LOAD","LOADTL",
            "GOTO","CIRCLE","FEDRAT","SPINDL","MSYS"};


        private static readonly string[] SpindleDirections = new string[] {
            "CLW","CCLW" };

        private static readonly string[] FeedUnits = new string[] {
            "MMPM"};

        /// <summary>
        /// Valid modifier  
        /// </summary>
        private static readonly Regex ModifierRegex = CreateModifiersRegex();

        /// <summary>
        /// Valid keyword 
        /// </summary>
        private static readonly Regex KeywordRegex = CreateKeywordsRegex();

        /// <summary>
        /// base regexs used in the APTParser 
        /// </summary>
        private static readonly Regex FirstWordRegex = new Regex(@"^\s*([\d\w]+)\/?.*\s*$",
            RegexOptions.Compiled);

        private static readonly Regex DecimalRegex = new Regex(@"([\d\.]+)",
            RegexOptions.Compiled);

        private static readonly Regex IntegerRegex = new Regex(@"(\d+)",
            RegexOptions.Compiled);

        private static readonly Regex ParamsRegex = new Regex(@"(?<key>\w*)(?<value>[\+\-, \.0-9]*)",
            RegexOptions.Compiled);
        /// <summary>
        /// Flag for rapid move
        /// </summary>
        private bool _rapid;

        /// <summary>
        /// Feed rate unit
        /// </summary>
        private string _feedUnit = DefaultFeedUnit;

        /// <summary>
        /// Feed rate 
        /// </summary>
        private float _feedrate;

        /// <summary>
        /// Flag for whether there is any Spindle command or not
        /// </summary>
        private bool _isSetSpindle;

        /// <summary>
        /// Spindle value
        /// </summary>
        private double _spindle;

        /// <summary>
        /// Circle center or normal position
        /// </summary>
        private Vector3 _position = Vector3.ZeroVector;

        /// <summary>
        /// circle normal direction
        /// </summary>
        private Vector3 _direction = Vector3.ZeroVector;

        /// <summary>
        /// Flag for circle 
        /// </summary>
        private bool _circleWaitingForGoto = false;

        /// <summary>
        /// Cache existing CL 
        /// </summary>
        private List<CLBaseInfo> _listCL = new List<CLBaseInfo>();

        /// <summary>
        /// Current coordinate system
        /// </summary>
        private double[] _subCoordnates;

        /// <summary>
        /// Flag for new path
        /// </summary>
        private bool _newPath = false;

        /// <summary>
        /// New tool number
        /// </summary>
        private int _newToolNumber = 0;


        /// <summary>
        /// Create an instance of the APTParser class.
        /// </summary>
        public APTParser()
        {
            // Parse calls Init again, so each file starts from the same modal state.
            Init();
        }

        /// <summary>
        /// Initializes the instance before starts parsing.
        /// </summary>
        private void Init()
        {
            _rapid = false;

            _feedrate = 0;

            _isSetSpindle = false;

            _spindle = 0;

            _newPath = false;

            _newToolNumber = 0;

            _subCoordnates = new double[9];

            for (int i = 0; i < _subCoordnates.Length; i++)
            {
                _subCoordnates[i] = 0;
            }
        }

        /// <summary>
        /// Parses one line of a part programs in MAPT format
        /// </summary>
        /// <param name="lineNo">the current line no </param>
        /// <param name="line">the line text</param>
        /// <param name="cl">the output CLInfo </param>
        /// <returns>true if successfuly, otherwise false</returns>
        public bool ParseLine(int lineNo, string line, out CLBaseInfo cl)
        {
            bool result = false;
            cl = null;
            try
            {
                Match match = ModifierRegex.Match(line);
                if (match.Success)
                {
                    // modifier up
                    String modifier = match.Groups[1].Captures[0].Value;
                    // A modifier line has no slash or parameters. It never produces a record, so
                    // cl stays null.
                    ProcessStatement(modifier, null);
                    result = true;
                }
                else
                {
                    match = KeywordRegex.Match(line);
                    if (match.Success)
                    {
                        String keyword = match.Groups[1].Captures[0].Value;
                        String param = match.Groups[2].Captures[0].Value;
                        cl = ProcessStatement(keyword, param);

                        result = true;
                    }
                    else
                    {
                        // For the alphanumeric checking, we only get the words in the beginning
                        // this is not perfect way but would be OK for most of the cases
                        match = FirstWordRegex.Match(line);
                        // Only the leading word is reported, so a line with text but an unknown
                        // word produces a warning and no record.
                        if (match.Success)
                        {
                            // add a message for unknown key word
                            AddWarningText(lineNo,
                                new List<String> { match.Groups[1].Captures[0].Value });
                        }
                    }
                    // Any non-modifier line, recognised or not, clears the RAPID flag, so RAPID
                    // affects only the next line that is parsed.
                    _rapid = false;
                }
            }
            catch (Exception ex)
            {
                // A failed line drops any pending circle, so the next GOTO becomes an ordinary
                // move instead of completing a circle.
                if (_circleWaitingForGoto)
                {
                    _circleWaitingForGoto = false;
                }

                // Any exception from parsing a line is reported against that line and returns
                // false. Parsing then goes on with the next line.
                AddErrorText(lineNo, new List<String> { ex.Message });

            }

            return result;
        }

        /// <summary>
        /// Starts the parsing process
        /// </summary>
        /// <param name="filename">the source file name</param>
        /// <returns>if successful, the list of CL</returns>
        /// <exception cref="System.IO.FileNotFoundException">Can't open specified file</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurs.</exception>
        public override List<CLBaseInfo> Parse(String filename)
        {
            Init();
            // open the input stream of the part program

            string[] srcLines = File.ReadAllLines(filename);
            //Get the $$ command of the user define key word
            Regex keyBeginRegex = new Regex(@"\s*(\${2})", RegexOptions.Compiled);
            //end: "END"
            Regex keyEndRegex = new Regex(@"^\s*END\s*$", RegexOptions.Compiled);
            // A new list per call means ListCL refers to the records of the latest Parse only.
            _listCL = new List<CLBaseInfo>();
            int index = 0;

            if (srcLines.Count() == 0)
            {
                // An empty file never enters the loop, so the final value of 88 is reported here
                // directly.
                ReportProgress(FILE_READ_PERCENTAGE);
            }

            for (int i = 0; i < srcLines.Count(); i++)
            {
                // The reported line number is one-based, while i stays zero-based for the srcLines
                // index and the progress value.
                index++;
                string line = srcLines[i];
                // A line containing "$$" is echoed as not converted and is never parsed, whatever
                // else it contains.
                if (keyBeginRegex.IsMatch(line))
                {
                    ShowLineText(index, line, false);
                    continue;
                }
                else if (keyEndRegex.IsMatch(line))
                {
                    // A line holding only END stops the read, so later lines are neither shown nor
                    // parsed.
                    ShowLineText(index, line, false);
                    break;
                }

                CLBaseInfo cl = null;
                if (ParseLine(index, line, out cl))
                {
                    if (cl != null)
                    {
                        CheckLeadingCircularMove(cl, i, index);
                        _listCL.Add(cl);
                    }
                    ShowLineText(index, line, true);
                }
                else
                {
                    ShowLineText(index, line, false);
                }

                // Progress is scaled to 88 for the whole file. For example, with 50 lines,
                // finishing line 25 reports (25 / 50) * 88 = 44.
                double val = ((double)(i + 1) / (double)srcLines.Count()) * FILE_READ_PERCENTAGE;

                ReportProgress((int)val);
            }

            return _listCL;
        }

        /// <summary>
        /// Gets the list of CL 
        /// </summary>
        public List<CLBaseInfo> ListCL
        {
            get
            {
                return _listCL;
            }
        }

        #region private Helper api Methods
        /// <summary>
        /// Shows the decoded text -- for debug
        /// </summary>
        protected void ShowLineText(int lineNo, String line, bool converted)
        {
            if (CurrentShowLineTextHandler != null)
            {
                string input2Show = String.Format("Line{0,-5}{1}",
                    lineNo.ToString(),
                    line);
                if (converted)
                {
                    IndexRangeCollection indexCol = new IndexRangeCollection();
                    // The prefix "Line" plus a five-wide number is nine characters, so the range
                    // from 9 marks only the source text. For example, "Line12   GOTO/..."
                    // highlights from the G.
                    indexCol.Add(new IndexRangeData(9, input2Show.Length - 1));
                    CurrentShowLineTextHandler(input2Show, indexCol);
                }
                else
                {
                    CurrentShowLineTextHandler(input2Show, null);
                }

            }
        }
        /// <summary>
        /// Create the modifier regex
        /// </summary>
        /// <returns></returns>
        private static Regex CreateModifiersRegex()
        {
            // The modifier must be the whole line, apart from surrounding whitespace.
            string modifierString = string.Join("|", Modifiers);
            return new Regex(
                String.Format(@"^\s*({0})\s*$", modifierString),
                RegexOptions.Compiled);
        }
        /// <summary>
        /// Create the keyword regex
        /// </summary>
        /// <returns></returns>
        private static Regex CreateKeywordsRegex()
        {
            // Group 1 is the keyword and group 2 is everything after the slash. Keywords that
            // contain a space, such as "TOOL PATH", must match exactly.
            const string KeywordStart =
              @"^\s*({0})\s*\/\s*(.*)\s*$";
            string keywordString = string.Join("|", Keywords);
            return new Regex(
                String.Format(KeywordStart, keywordString),
                RegexOptions.Compiled);
        }

        /// <summary>
        /// Try to fit the multiple circles into one
        /// </summary>
        /// <param name="listCL">the existing CL</param>
        private void TryFitCircle(List<CLBaseInfo> listCL)
        {
            bool segmentFound = false;
            int lastIndex = 0;
            try
            {
                // This walks back over consecutive circle records that share the last circle's
                // centre, normal and radius. It stops when the predecessor of one of them starts
                // where the last circle ends, which means the arcs form a full closed run.
                if (listCL.Last().Type == CL_MoveType.Circular)
                {
                    CLCircleInfo lastCircle = listCL.Last() as CLCircleInfo;
                    Vector3 expectedCenter = listCL[listCL.Count - 2].Position + lastCircle.IJKOffset;
                    lastIndex = listCL.Count - 2;
                    // The loop never examines index 0, because each step reads the record at
                    // lastIndex - 1.
                    for (; lastIndex > 0; lastIndex--)
                    {
                        if (listCL[lastIndex].Type != CL_MoveType.Circular)
                        {
                            break;
                        }
                        CLCircleInfo item = listCL[lastIndex] as CLCircleInfo;
                        // check for the IJK offset
                        if (listCL[lastIndex - 1].Position + item.IJKOffset != expectedCenter)
                        {
                            break;
                        }
                        // check for the Normal 
                        if (item.RefNormal != lastCircle.RefNormal)
                        {
                            break;
                        }
                        if (item.Radius != lastCircle.Radius)
                        {
                            break;
                        }

                        if (listCL[lastIndex - 1].Position == lastCircle.Position)
                        {
                            // found 
                            segmentFound = true;
                            break;
                        }
                    }
                    if (segmentFound)
                    {
                        // This removes the merged arcs from lastIndex through Count - 2. For
                        // example, with 6 records and lastIndex 2, records 2, 3 and 4 go and
                        // records 0, 1 and 5 remain.
                        listCL.RemoveRange(lastIndex, listCL.Count - 2 - lastIndex + 1);
                        // The offset is recomputed against the new predecessor, so the centre
                        // stays the same absolute point.
                        lastCircle.IJKOffset = expectedCenter - listCL[listCL.Count - 2].Position;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure here, such as fewer than two records, leaves the list exactly as it
                // was.
                return;
            }
        }

        /// <summary>
        /// Parse doble string 
        /// </summary>
        /// <param name="doubleString">"-80.643127./320.598281.-804.335693"</param>
        /// <returns></returns>
        private Double ParseDouble(string doubleString)
        {
            Double d = 0;
            // When the whole text does not parse, only the leading run of digits, signs, dots and
            // spaces is parsed.
            if (!Double.TryParse(doubleString, NumberStyles.Float | NumberStyles.AllowThousands,
                CultureInfo.InvariantCulture, out d))
            {
                int index = 0;
                for (int i = 0; i < doubleString.Length; i++)
                {
                    char c = doubleString[i];
                    switch (c)
                    {
                        case '+':
                            continue;
                        case '-':
                            continue;
                        case '.':
                            continue;
                        case ' ':
                            continue;
                    }

                    if (c < '0' || c > '9')
                    {
                        index = i;
                        break;
                    }
                }
                // If every character is in that set, index stays 0. In that case the parse here
                // throws, and ParseLine reports the line as an error.
                d = Double.Parse(doubleString.Substring(0, index), CultureInfo.InvariantCulture);
            }
            return d;
        }

        /// <summary>
        /// Process the keyword statement
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private CLBaseInfo ProcessStatement(String keyword, String param)
        {
            CLBaseInfo cl = null;
            // split the paramter
            string[] srcParams = null;
            switch (keyword)
            {
                case "RAPID":
                    {
                        _rapid = true;
                        break;
                    }
                case "TOOL PATH":
                    {
                        // new path will add a rampup move
                        _newPath = true;
                        break;
                    }
                case "LOAD":
                    {
                        if (param.Contains("TOOL"))
                        {
                            Match match = IntegerRegex.Match(param);
                            if (match.Success)
                            {
                                _newToolNumber = int.Parse(match.Groups[1].Captures[0].Value);
                            }
                        }
                        break;
                    }
                case "LOADTL":
                    {
                        Match match = IntegerRegex.Match(param);
                        if (match.Success)
                        {
                            _newToolNumber = int.Parse(match.Groups[1].Value);
                        }
                        break;
                    }
                case "GOTO":
                    {
                        srcParams = param.Split(new char[] { ',' });
                        if (srcParams.Length >= 3)
                        {
                            // With only three fields the direction keeps its value from the
                            // previous GOTO or from the zero vector.
                            _position.x = ParseDouble(srcParams[0]);
                            _position.y = ParseDouble(srcParams[1]);
                            _position.z = ParseDouble(srcParams[2]);
                        }
                        if (srcParams.Length == 6)
                        {
                            _direction.x = ParseDouble(srcParams[3]);
                            _direction.y = ParseDouble(srcParams[4]);
                            _direction.z = ParseDouble(srcParams[5]);
                        }

                        // A GOTO right after CIRCLE supplies that circle's end point and normal
                        // instead of a new record. In that case cl stays null and no feed or tool
                        // attribute is added.
                        if (_circleWaitingForGoto)
                        {
                            CLCircleInfo circleCL = _listCL.Last() as CLCircleInfo;
                            circleCL.Position = _position;
                            circleCL.Direction = _direction;
                            // The end point must be set before fitting, because the fit compares
                            // it with earlier positions.
                            TryFitCircle(_listCL);
                        }
                        else
                        {
                            cl = new CLBaseInfo();
                            cl.Position = _position;
                            cl.Direction = _direction;
                            cl.Type = _rapid ? CL_MoveType.Joint : CL_MoveType.Linear;
                        }
                        break;
                    }
                case "CIRCLE":
                    {
                        CLCircleInfo circleCL = new CLCircleInfo();
                        Vector3 circleNormal = new Vector3();

                        srcParams = param.Split(new char[] { ',' });
                        if (srcParams.Length >= 7)
                        {
                            _position.x = ParseDouble(srcParams[0]);
                            _position.y = ParseDouble(srcParams[1]);
                            _position.z = ParseDouble(srcParams[2]);
                            circleNormal.x = ParseDouble(srcParams[3]);
                            circleNormal.y = ParseDouble(srcParams[4]);
                            circleNormal.z = ParseDouble(srcParams[5]);
                        }
                        // This is read even when there are fewer than seven fields. The resulting
                        // exception is reported as a line error.
                        circleCL.Radius = ParseDouble(srcParams[6]);
                        circleCL.IsIJKFlag = true;
                        // The offset is the centre relative to the previous record's position. For
                        // example, centre (10,0,0) and previous (0,0,0) give (10,0,0). A circle
                        // with no previous record throws.
                        circleCL.IJKOffset = _position - _listCL.Last().Position;

                        _circleWaitingForGoto = true;
                        // The tool moves counter-clockwise about the circle's axis (right-hand
                        // rule), so the direction comes from the axis given on the line.
                        circleCL.IsClockwise = false;
                        circleCL.RefNormal = circleNormal;

                        cl = circleCL;
                        break;
                    }
                case "FEDRAT":
                    {
                        // Only the first run of digits and dots is used, so a sign in front of it
                        // is ignored.
                        Match match = DecimalRegex.Match(param);
                        if (match.Success)
                        {
                            double value = Double.Parse(match.Groups[1].Captures[0].Value);
                            String unit = null;

                            // The unit lookup is case-insensitive. If no known unit appears, the
                            // previous unit stays in force.
                            param = param.ToUpper();
                            foreach (String item in FeedUnits)
                            {
                                if (param.Contains(item))
                                {
                                    unit = item;
                                    break;
                                }
                            }

                            SetFeedRate(unit, value);
                        }
                        break;
                    }

                case "SPINDL":
                    {
                        srcParams = param.Split(new char[] { ',' });
                        // Both orders are accepted: unit, speed, direction, or direction, speed,
                        // unit. The speed must always be the middle field.
                        if (srcParams.Length == 3)
                        {
                            if (IsSpindleDirection(srcParams[2]))
                            {
                                // first pattern
                                SetSpindle(srcParams[0], Double.Parse(srcParams[1]), srcParams[2]);
                            }
                            else if (IsSpindleDirection(srcParams[0]))
                            {
                                // second pattern
                                SetSpindle(srcParams[2], Double.Parse(srcParams[1]), srcParams[0]);
                            }
                        }
                        break;
                    }
                case "MSYS":
                    {
                        srcParams = param.Split(new char[] { ',' });
                        // Lines with fewer than nine fields leave the coordinate system unchanged,
                        // and only the first nine fields are copied.
                        if (srcParams.Length >= 9)
                        {
                            for (int i = 0; i < System.Math.Min(_subCoordnates.Length, srcParams.Length); i++)
                            {
                                _subCoordnates[i] = Double.Parse(srcParams[i]);
                            }
                        }
                        break;
                    }
                default:
                    break;
            }

            // Any statement other than CIRCLE, including RAPID, cancels a pending circle. The next
            // GOTO is then an ordinary move.
            if (!keyword.Equals("CIRCLE"))
            {
                _circleWaitingForGoto = false;
            }

            if (cl != null)
            {
                // feed should be OK
                cl.Feed = _feedrate;
                // tool change should before risk zone 
                if (_newToolNumber >= 0)
                {
                    cl.AddPathAttr(PathAttribute.toolChange(_newToolNumber));
                    // reset new tool number
                    _newToolNumber = -1;
                }
                if (_newPath)
                {
                    // After TOOL PATH, the first record of the new path is marked as a rapid move.
                    cl.AddPathAttr(PathAttribute.rapidMove());
                    _newPath = false;
                }
            }
            return cl;
        }

        /// <summary>
        /// Sets the feed rate
        /// </summary>
        /// <param name="unit">Feed rate unit</param>
        /// <param name="value">Feed rate value</param>
        private void SetFeedRate(String unit, double value)
        {
            // A FEDRAT without a recognised unit keeps the unit from earlier lines.
            if (!String.IsNullOrEmpty(unit))
            {
                _feedUnit = unit;
            }
            // for now, we can only support mm per minute unit
            // if got mm per minute unit, change it to mm per second
            if (_feedUnit.Equals(DefaultFeedUnit))
            {
                // Feed is stored in mm per second. For example, 1200 MMPM gives 20.
                _feedrate = (float)value / 60;
                // The first feed rate set becomes the default, and later FEDRAT lines do not
                // change it.
                if (_defaultFeedRate == 0f)
                {
                    _defaultFeedRate = _feedrate;
                }
            }
        }

        /// <summary>
        /// Sets the Spindle values
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="value"></param>
        /// <param name="dir"></param>
        private void SetSpindle(String unit, double value, String dir)
        {
            _isSetSpindle = true;
            unit = unit.Trim().ToUpper();
            dir = dir.Trim().ToUpper();
            // Only RPM updates the speed. Any other unit still marks the spindle as set.
            if (unit.Equals("RPM"))
            {
                _spindle = value;
            }
        }
        /// <summary>
        /// Check for valid spindle direction
        /// </summary>
        /// <param name="str">the input string</param>
        /// <returns>true if a valid direction</returns>
        private bool IsSpindleDirection(String str)
        {
            bool result = false;
            str = str.Trim().ToUpper();
            foreach(var item in SpindleDirections)
            {
                if (str.Equals(item))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        #endregion
    }
}
