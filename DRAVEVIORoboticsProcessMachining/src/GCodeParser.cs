using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq.Expressions;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Parser class which is used for parse the input G code file 
    /// </summary>
    public class GCodeParser : CNCCodeParser
    {
        /// <summary>
        /// Regular expression for check if the line is a comment or not.
        /// </summary>
        private Regex _commentRegex = new Regex(@"^\s*[%;(]", RegexOptions.Compiled);

       
        /// <summary>
        /// Regular expression for extracting the G code from line.
        /// </summary>
        private Regex _gcodeRegex = new Regex(@"(?<key>[a-zA-Z])(?<value>[\+-]?(?:\d*\.\d*|\d+))(?=[^\.\d]|$)", RegexOptions.Compiled);
        /// <summary>
        /// Library for use.
        /// </summary>
        private GcodeRuleLibrary _ruleLibrary;
        /// <summary>
        /// IndexRangeCollection
        /// </summary>
        private IndexRangeCollection _curIndexRangeCollection;
        /// <summary>
        /// IndexRangeColler for every line
        /// </summary>
        private Dictionary<int, IndexRangeCollection> _LineIndexRange;
        /// <summary>
        /// Get _LineIndexRange
        /// </summary>
        public Dictionary<int, IndexRangeCollection> LineIndexRange
        {
            get
            {
                return _LineIndexRange;
            }
        }
        
        /// <summary>
        /// Defines gcode properties of the current Gcode file being post processed
        /// </summary>
        private GcodeDigest _digest = new GcodeDigest();

        /// <summary>
        /// Initializes a new instance of the GCodeParser class. 
        /// </summary>
        public GCodeParser()
        {
            // The constructor fills six offset slots, one per Coord1..Coord6 behavior, so an index
            // from Coord1 up to Coord6 can be used directly. Slot 0 starts out as used.
            _listSubCoordSys.Clear();
            _listSubCoordSys.Add(new double[3]);
            _listSubCoordSys.Add(new double[3]);
            _listSubCoordSys.Add(new double[3]);
            _listSubCoordSys.Add(new double[3]);
            _listSubCoordSys.Add(new double[3]);
            _listSubCoordSys.Add(new double[3]);
            _listUsedSubCoordIndex.Add(0);
        }

        /// <summary>
        /// Defines the Tool Height Compensation map. When it addresses to null, it suppresses the Tool Height Compensation.
        /// </summary>
        public static List<ToolHeightCompItem> ToolHeightCompList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the tool height compensation according to the index.
        /// When no element of ToolHeightCompList matches the inputted index, 0 is returned.
        /// </summary>
        /// <param name="number">Index to search among the existing ToolHeightCompList. </param>
        /// <returns></returns>
        public static double GetToolHeightCompByNumber(int number)
        {
            // When the list is null, compensation is switched off and every lookup gives 0.
            if (ToolHeightCompList != null)
            {
                ToolHeightCompItem item = ToolHeightCompList.Find(delegate(ToolHeightCompItem param) { return param.Number == number; });
                if (item == null)
                    return 0.0;

                return item.Value;
            }
            else
                return 0.0;
        }
        
        /// <summary>
        /// Update the Cnc rule libray.
        /// </summary>
        /// <param name="strPath">The path of rule library  stored on the disk.</param>
        /// <param name="strFileName">The file name rule library stored on the disk.</param>
        /// <param name="bCreateNew">If true,create a new rule library for default parameter.</param>
        public override void UpdateCNCRuleLibrary(string strPath, string strFileName, bool bCreateNew)
        {
            // If loading or building fails, the library is set to null so the parser never keeps a
            // half-loaded library. The exception is then thrown again.
            try
            {
                if (bCreateNew)
                {
                    _ruleLibrary = GcodeRuleLibraryBuilder.BuildInitLibrary(strPath, strFileName);
                }
                else
                {
                    _ruleLibrary = new GcodeRuleLibrary(strPath, strFileName);
                }
            }
            catch (Exception ee)
            {
                _ruleLibrary = null;
                throw ee;
            }
        }

        /// <summary>
        /// Allow logic to pre-process the NC code.  
        /// Each solution should override this function to get the necessary data from the input NC file
        /// </summary>
        /// <param name="filename">The file name to be processed</param>
        /// <returns>The Digest object</returns>
        public GcodeDigest PreProcess(string filename)
        {
            // A fresh digest is made for each file so that TCP mode, axes and work offsets from
            // the previous file do not carry over.
            _digest = new GcodeDigest(); // Renew the _digest before process a new gcode file!

            try
            {
                System.IO.StreamReader rdr;
                // A missing file gives an empty digest, not an exception.
                if (!System.IO.File.Exists(filename))
                    return _digest;   // Doing nothing if application attemted to preprocess a nonexisting file  

                rdr = new System.IO.StreamReader(filename);

                // A library without TCP-mode or axis-name rule skips those checks. No Coord rules
                // at all throws inside the try; the empty catch then returns what was gathered.
                GcodeRule ruleTCPMode = _ruleLibrary.GetTCPModeRule();
                GcodeRule ruleKin5DName = _ruleLibrary.GetKin5AxisNameRule();
                List<GcodeRule> coordRules = _ruleLibrary.GetSubCoordRules();
                List<string> listSubCoordParameterIndex = new List<string>();

                foreach (GcodeRule item in coordRules)
                {
                    listSubCoordParameterIndex.Add(Convert.ToString(item._keynumber));
                }
                
                Regex RegexTCPMode = null;
                if (ruleTCPMode != null)
                    RegexTCPMode = new Regex(string.Format(@"{0}{1}", ruleTCPMode._keyWord, ruleTCPMode._keynumber).Replace(".", @"\."), RegexOptions.Compiled);
                
                Regex RegexKin5DName = ruleKin5DName == null ? null : new Regex(string.Format(@"\s+([{0}][\+-]?\d*\.?\d+)", ruleKin5DName._keyWord), RegexOptions.Compiled);
                // The pattern matches the first Coord rule's keyword followed by any one of the
                // Coord rule numbers. All Coord rules are assumed to use the same keyword letter.
                Regex RegexCoorRuleIndex = new Regex(string.Format(@"{0}({1})", coordRules[0]._keyWord, string.Join(@"|", listSubCoordParameterIndex.ToArray())), RegexOptions.Compiled);

                string strLine;
                MatchCollection matches;
                char cParameter;
                char cAxis;
                decimal dValue;

                while (!rdr.EndOfStream)
                {
                    strLine = rdr.ReadLine();
                    if (_commentRegex.IsMatch(strLine))
                        continue;
                    strLine = strLine.Split(';', '(')[0];

                    // TCP mode is latched: after one matching line, the rest of the file is no
                    // longer tested for it.
                    if (!_digest.TcpMode)
                    {
                        if (RegexTCPMode != null)
                        {
                            if (RegexTCPMode.IsMatch(strLine))
                            {
                                _digest.TcpMode = true;
                            }
                        }
                    }

                    // At most two rotary axis letters are collected. Together with X, Y and Z this
                    // gives five axes. After sorting, the order is alphabetical, for example B
                    // before C.
                    if (RegexKin5DName != null && _digest.AxisList.Count < 2) //Wants to limit to 5 Axis
                    {
                        matches = RegexKin5DName.Matches(strLine);
                        foreach (Match match in matches)
                        {
                            cParameter = match.Groups[1].Captures[0].Value[0];

                            if (!_digest.AxisList.Contains(cParameter))
                            {
                                _digest.AxisList.Add(cParameter);
                                if (_digest.AxisList.Count >= 2)
                                    break;
                            }
                        }
                    }

                    matches = RegexCoorRuleIndex.Matches(strLine);
                    foreach (Match match in matches)
                    {
                        // The captured number is compared as a decimal, so 54 and 54.0 both match
                        // a rule number of 54.
                        dValue = decimal.Parse(match.Groups[1].Captures[0].Value);
                        foreach (GcodeRule item in coordRules)
                        {
                            if (item._keynumber == dValue)
                            {
                                // The offset index is counted from SubCoord0, so SubCoord0 maps to 0 and
                                // SubCoord5 maps to 5. This uses the same slots as the constructor
                                // fills.
                                int index = (int)item._behavior - (int)e_CNCBehavior.SubCoord0;
                                if (!_digest.SubCoords.Contains(index))
                                    _digest.SubCoords.Add(index);
                                break;
                            }
                        }
                    }
                }
                _digest.AxisList.Sort();
            }
            catch (Exception)
            {
            }

            return _digest;
        }

        /// <summary>
        /// Parsers the Gcode file and creates a list of CLBaseInfo elements
        /// </summary>
        /// <param name="strFileName">The file name to be processed</param>
        /// <returns>List of code</returns>
        public override List<CLBaseInfo> Parse(string strFileName /*The file of unprocessed gcode*/)
        {
            string[] infile = System.IO.File.ReadAllLines(strFileName);
            int lineNo = 0;

            _LineIndexRange = new Dictionary<int, IndexRangeCollection>();
            List<CLBaseInfo> baseInfo = new List<CLBaseInfo>();
            // Rotary axis handling is switched on only if PreProcess found at least one axis.
            // Calling Parse without PreProcess leaves it off.
            GCStateData schVar = new GCStateData(_listSubCoordSys, _digest.AxisList.Count > 0);
            try
            {
                if (infile.Count() == 0)
                {
                    // An empty file jumps straight to 88 percent. Parsing uses 0 to 88 percent of
                    // the progress range.
                    ReportProgress(FILE_READ_PERCENTAGE);
                }
                for (int i = 0; i < infile.Count(); i++)
                {
                    lineNo++;
                    string infileLine = infile[i];
                    if (infileLine.Length == 0)
                    {
                        ShowLineText(infileLine, null);
                    }
                    else
                    {
                        _curIndexRangeCollection = new IndexRangeCollection();
                        // User-defined events belong to one line only, so they are cleared before
                        // each line.
                        schVar.UDElist.Clear();
                        ParseLine(lineNo, infileLine, ref schVar);

                        if (_curIndexRangeCollection.Count > 0)
                        {
                            _LineIndexRange.Add(lineNo, _curIndexRangeCollection);
                        }
                        ShowLineText(infileLine, _curIndexRangeCollection);

                        // Non-modal words are reset after each line, but only once the line's
                        // state has been built.
                        schVar.UpdateNoModalState();
                        if (!schVar.SkipFlag)
                        {
                            CLBaseInfo info = schVar.Execute();
                            if (info != null)
                            {
                                //Set the default speed of machine to be the first found much with prog
                                if (info.Feed != 0 && _defaultFeedRate == 0)
                                    _defaultFeedRate = info.Feed;

                                CheckLeadingCircularMove(info, i, lineNo);
                                baseInfo.Add(info);
                            }

                            // Progress is scaled to 88 percent. For example, line 50 of 100
                            // reports 44.
                            double progress = (double)(i + 1) / (double)infile.Count() * FILE_READ_PERCENTAGE + 0.0;
                            ReportProgress((int)progress);
                        }

                    }
                }               
            }
            catch (Exception exception)
            {
                // Any exception stops parsing and is reported against the current line. The moves
                // collected so far are still returned.
                AddErrorText(lineNo, new List<string>() { exception.Message });
            }

            return baseInfo;
        }

        /// <summary>
        /// Search the keyword in line.And put the found keyword in keywordList.
        /// </summary>
        /// <param name="line">current line</param>
        /// <param name="keywordList">keywordlist found in current line</param>
        /// <returns>The number of keywords found in current line.</returns>
        public int ExtructKeyWordFromLine(string line, out CCArrayList<StructKeyword> keywordList)
        {
            keywordList = new CCArrayList<StructKeyword>();
            StringBuilder inLine = new StringBuilder(line);

            // Each match is one address letter followed by a number, for example X-12.5 or G1. A
            // bare letter or a lone dot can give an empty or unparsable value.
            MatchCollection matches = _gcodeRegex.Matches(line);
            foreach (Match match in matches)
            {
                StructKeyword oneKeytmp = new StructKeyword();
                oneKeytmp.Key = Char.Parse(match.Groups[1].Captures[0].Value);
                Group g = match.Groups["value"];
                if (g != null && g.Captures[0].Value.Length > 0)
                {
                    oneKeytmp.Decimal = decimal.Parse(g.Captures[0].Value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    // UInt16.MaxValue marks a word that has no numeric value. The report code
                    // below checks for this mark.
                    oneKeytmp.Decimal = UInt16.MaxValue;
                }
                oneKeytmp.StartIndex = match.Index;
                oneKeytmp.LastIndex = match.Index + match.Length - 1;
                keywordList.Add(oneKeytmp);
            }

            return keywordList.Count;
        }

        /// <summary>
        /// Each line recognition loop structure.
        /// </summary>
        /// <param name="lineNo">Line number.</param>
        /// <param name="line">current line.</param>
        /// <param name="gcMach">Gcode machining parameter table.</param>
        private void ParseLine(int lineNo, string line, ref GCStateData gcMach)
        {
            bool recognizedFlag = true;

            //The following fuction of geting the next block set up.
            gcMach.PrepareNext();

            //Check if it is comment line.
            if (_commentRegex.IsMatch(line))
            {
                return;
            }

            //A trailing comment gives no keywords.
            line = line.Split(';', '(')[0];

            //Get all the keywords from current line.
            CCArrayList<StructKeyword> keywordList;           
            if (ExtructKeyWordFromLine(line, out keywordList)<= 0)
            {
                return;
            }

            //Get all G code parameter corresponding rules from current line.
            List<int> errorList = new List<int>();

            //Remove N command parameter.
            for (int i = 0; i < keywordList.Count; i++)
            {
                // Only the first N word, the block number, is removed before rules are matched.
                if (keywordList[i].Key == 'N')
                {
                    keywordList.RemoveAt(i);
                    break;
                }
            }

            int ruleIndex = -1;
            RuleStatus curStatus;
            GcodeRule curRule;
            IndexRangeCollection curIndexRangeCollection;
            // searchNextRule is called with the index after the previous match. It returns -1 when
            // no further rule applies, and that ends the loop.
            while (ruleIndex < _ruleLibrary._rules.Count)
            {
                curStatus = RuleStatus.None;
                ruleIndex++;
                ruleIndex = GcodeRuleLibraryToolkit.searchNextRule(keywordList, _ruleLibrary, ruleIndex, out curStatus);
                if (ruleIndex == -1) break;
                curRule = _ruleLibrary._rules[ruleIndex];
                // An attribute-only match, with no keyword, applies only to the active modal
                // motion. With no motion mode set, a motion rule is skipped. With a linear or arc
                // mode set, only the rule for that same mode applies.
                if ((curStatus == RuleStatus.Attribute) && (curRule._acceptType == e_acceptType.KeyWordOrAtts))
                {
                    if ((gcMach.GetMotionMode == NC_MoveType.None) && ((curRule._behavior == e_CNCBehavior.RAPID) || (curRule._behavior == e_CNCBehavior.LINEAR) || (curRule._behavior == e_CNCBehavior.CW_ARC) || (curRule._behavior == e_CNCBehavior.CCW_ARC)))
                    {
                        continue;
                    }
                    if (((gcMach.GetMotionMode == NC_MoveType.Linear) && (curRule._behavior != e_CNCBehavior.LINEAR)) || 
                        ((gcMach.GetMotionMode == NC_MoveType.CCW_Arc) && (curRule._behavior != e_CNCBehavior.CCW_ARC)) || 
                        ((gcMach.GetMotionMode == NC_MoveType.CW_Arc) && (curRule._behavior != e_CNCBehavior.CW_ARC)))
                    {
                        continue;
                    }
                }

                // The flag is cleared as soon as any rule is tried, even if applying it fails. So
                // it is still true only when no rule matched at all.
                recognizedFlag = false;
                curIndexRangeCollection = new IndexRangeCollection();
                if (GcodeRuleLibraryToolkit.ApplyRule(ref keywordList, _ruleLibrary._rules[ruleIndex], ref gcMach, ref curIndexRangeCollection, ref errorList) == true)
                {
                    e_CNCBehavior curBehaving = _ruleLibrary._rules[ruleIndex]._behavior;
                    if ((curBehaving >= e_CNCBehavior.SubCoord0) && (curBehaving <= e_CNCBehavior.SubCoord5))
                    {
                        UpdateSubCoordIndexList((int)curBehaving - (int)e_CNCBehavior.SubCoord0);
                    }

                    for (int i = 0; i < curIndexRangeCollection.Count(); i++)
                    {
                        _curIndexRangeCollection.Add(curIndexRangeCollection[i]);
                    }
                }
            }

            //Report the progress of each line.
            if (recognizedFlag == true)
            {
                List<string> infoList = new List<string>();
                long keyCodeNo = 0;

                //Post waning message
                string firstWarningStr = string.Empty;
                for (int i = 0; i < keywordList.Count; i++)
                {
                    // keyCodeNo is added up but never read.
                    keyCodeNo += keywordList[i].Key;
                    if (keywordList[i].Decimal == UInt16.MaxValue)
                    {
                        firstWarningStr += keywordList[i].Key + " ";
                        continue;
                    }

                    switch (keywordList[i].Key)
                    {
                        case 'A':
                        case 'B':
                        case 'C':

                        case 'I':
                        case 'J':
                        case 'K':

                        case 'X':
                        case 'Y':
                        case 'Z':
                            firstWarningStr += keywordList[i].Key + " ";
                            break;

                        default:
                            firstWarningStr += keywordList[i].Key + keywordList[i].Decimal.ToString() + " ";
                            break;
                    }

                }
                infoList.Add(firstWarningStr);

                AddWarningText(lineNo, infoList);
            }
            else
            {
                //Report the list which is not recongnized
                if (errorList.Count() > 0)
                {
                    List<string> errorInfoList = new List<string>();

                    // Entries in errorList are indexes into keywordList, which ApplyRule may have
                    // changed.
                    foreach (int index in errorList)
                    {
                        errorInfoList.Add(keywordList[index].Key.ToString() + keywordList[index].Decimal.ToString());
                    }
                    AddErrorText(lineNo, errorInfoList);
                }

                //Post the keyword which is not used for program execution 
                if (keywordList.Count > 0)
                {
                    List<string> infoList = new List<string>();

                    for (int i = 0; i < keywordList.Count; i++)
                    {
                        if (keywordList[i].Decimal == UInt16.MaxValue)
                        {
                            infoList.Add(keywordList[i].Key.ToString());
                            continue;
                        }

                        string strWarning = keywordList[i].Key.ToString() + keywordList[i].Decimal.ToString();

                        infoList.Add(strWarning);
                    }

                    AddWarningText(lineNo, infoList);
                }
            }
        }

        /// <summary>
        /// Update the index list of subcoordinate.
        /// </summary>
        /// <param name="index">the index of subcoordinate.</param>
        private void UpdateSubCoordIndexList(int index)
        {
            // The used-index list is kept unique and in ascending order.
            if (!_listUsedSubCoordIndex.Contains(index))
            {
                _listUsedSubCoordIndex.Add(index);
                _listUsedSubCoordIndex.Sort();
            }
        }
    }
}
