/*
 * Shows the outcome of parsing a CNC file. UpdateControl clears the previous results and attaches
 * AddLineText, UpdateErrorText and UpdateWarningText to the shared parser. It then starts a
 * background worker that parses the file named in the settings into a fresh RobotGroupData, and
 * holds a modal progress dialog open while it runs. On completion the collected lines, warning and
 * error maps and target count fill the Overview, Warning and Error tabs, the tool path is drawn as
 * a point cloud, and a timer closes the dialog. The detail pane shows a window of the file around
 * one entry of lineNums4ErrWar, which the arrow buttons step through.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.AppFx;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Environment;
namespace DRAVEVIO.Robotics.CAMConvert
{
    public delegate void HideImportDialogHandler(bool hide);
    public partial class UCCNCCheck : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Caps how many line numbers one warning message lists in the Warning tab; the rest are
        /// summarised as a count. Error lines are not capped.
        /// </summary>
        private const int DISPLAY_LINE_INDEX_COUNT_MAX = 200;
        /// <summary>
        /// One line as the parser delivered it: its text and the character ranges to draw in the
        /// key colour. Null or empty ranges draw the whole line in the normal colour and do not
        /// count as converted.
        /// </summary>
        private struct ColorCNCFile
        {
            public string _line;
            public IndexRangeCollection _highLightRange;
            public ColorCNCFile(string line, IndexRangeCollection hightLightRange)
            {
                _line = line;
                _highLightRange = hightLightRange;
            }
        }
        /// <summary>
        /// BuildControls overwrites the designer's fixed captions, so it must run after
        /// InitializeComponent. The worker's three handlers are attached only here, so every
        /// UpdateControl reuses the same worker.
        /// </summary>
        public UCCNCCheck()
        {
            InitializeComponent();
            BuildControls();//Handles translations and specific changes in language

            m_richTBGcode.ReadOnly = true;
            m_richtextOverview.ReadOnly = true;
            m_richtextWarning.ReadOnly = true;
            m_richtextError.ReadOnly = true;

            // Created once and reused by every run: a form shown with ShowDialog is hidden rather
            // than disposed when closed, so it can be shown again.
            _progressBar = new FrmProgressBar(DRAVEVIO.Robotics.Process.App.Resources.PROGRESSBAR_TITLE_IMPORT);
            _bWorker = new BackgroundWorker();
            _bWorker.WorkerSupportsCancellation = true;
            _bWorker.WorkerReportsProgress = true;
            _bWorker.DoWork += new DoWorkEventHandler(bWorker_DoWork);
            _bWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bWorker_RunWorkerCompleted);
            _bWorker.ProgressChanged += new ProgressChangedEventHandler(bWorker_ProgressChanged);
        }

        #region GUI events

        /// <summary>
        /// Sets the percent of the progress bar
        /// </summary>
        /// <param name="per">An integer between 0-100 representing the percent of the progress bar to complete</param>
        private void _setProgressbar(int per)
        {
            // Called from the worker's ProgressChanged during parsing and from ShowDetailedResult,
            // which moves the bar from 94 to 100 itself.
            _progressBar.SetBar(per);
        }

        /// <summary>
        /// Toggles progress bar on/off
        /// </summary>
        /// <param name="vis">true = on ; false = off</param>
        private void _setProgressbarVis(bool vis)
        {
            if (vis)
            {
                // _updateImportDialogVis is invoked directly, so UpdateImportDialogVis needs a
                // subscriber before UpdateControl runs. It receives false before the progress dialog
                // opens and true after it closes.
                _updateImportDialogVis(false);


                // ShowDialog blocks until CloseProcessBar closes the dialog, so this call returns
                // only after RunWorkerCompleted and the first timer tick. Worker events still run
                // during the wait because the modal loop keeps pumping messages.
                _progressBar.ShowDialog(this);
            }
            else
            {
                _progressBar.Close();
                _updateImportDialogVis(true);
            }
        }




        #endregion

        #region private function
        /// <summary>
        /// Build control text. Handles the translations and specific changes in language
        /// </summary>
        void BuildControls()
        {
            groupBox1.Text = DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_RESULT;
            groupBox2.Text = DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_DETAILED;
            tabPage1.Text = DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_OVERVIEW;
            tabPage2.Text = DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_WARNING;
            tabPage3.Text = DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_ERROR;
        }
        /// <summary>
        /// Maps each warning message to the line numbers it was reported on, in report order. A
        /// line appears twice if it is reported twice.
        /// </summary>
        Dictionary<string, List<int>> warningList = new Dictionary<string, List<int>>();
        /// <summary>
        /// Same layout as warningList, for errors; a non-empty map makes CloseProcessBar go on to
        /// show the error message box.
        /// </summary>
        Dictionary<string, List<int>> errorList = new Dictionary<string, List<int>>();
        /// <summary>
        /// One entry per line passed to AddLineText, in order, so entry i holds the line that
        /// lineNums4ErrWar numbers i+1.
        /// </summary>
        List<ColorCNCFile> colorList = new List<ColorCNCFile>();
        /// <summary>
        /// Parser callback, also used by DoWork's catch block. It files the line number under every
        /// message, so the Error tab can list all lines per message. An empty message list adds
        /// nothing.
        /// </summary>
        private void UpdateErrorText(int index,List<string> errorMessages)
        {
            foreach (string message in errorMessages)
            {                   
                if (errorList.ContainsKey(message))
                {                     
                    errorList[message].Add(index);
                }
                else
                {           
                    List<int> temp = new List<int>();
                    temp.Add(index);              
                    errorList.Add(message, temp);
                }
            }
        }
        /// <summary>
        /// Same grouping as UpdateErrorText, but into warningList.
        /// </summary>
        private void UpdateWarningText(int index,List<string> warningMessages)
        {
            foreach (string message in warningMessages)
            {
                if (warningList.ContainsKey(message))
                {                   
                    warningList[message].Add(index);
                }
                else
                {                   
                    List<int> temp = new List<int>();
                    temp.Add(index);                
                    warningList.Add(message, temp);
                }
            }
        }

        /// <summary>
        /// Line numbers the detail pane steps through with _currentIndex. On the Warning and Error
        /// tabs these are the current message's lines; on the Overview tab they are anchor
        /// positions into colorList.
        /// </summary>
        List<int> lineNums4ErrWar = new List<int>();
        /// <summary>
        /// Half of this (3) is taken on each side of the current line, so the pane shows up to
        /// seven lines.
        /// </summary>
        int _MaxLineNumInDetailedShow = 6;
        private void ShowLineText()
        {
            int startIndex = 0;
            int endIndex = _MaxLineNumInDetailedShow - 1;
            if (lineNums4ErrWar.Count > 0)
            {
                if (_currentIndex < 0)
                {
                    _currentIndex = 0;
                }
                if (_currentIndex >= lineNums4ErrWar.Count)
                {
                    _currentIndex = lineNums4ErrWar.Count - 1;
                }
                startIndex = lineNums4ErrWar[_currentIndex] - _MaxLineNumInDetailedShow / 2;
                endIndex = lineNums4ErrWar[_currentIndex] + _MaxLineNumInDetailedShow / 2;
                if (startIndex < 0)
                {
                    startIndex = 0;
                }
                if (endIndex >= colorList.Count)
                {
                    endIndex = colorList.Count - 1;
                }
                m_richTBGcode.Clear();
                // The Overview tab keeps each line's parsed key ranges. The other tabs drop them
                // and colour only the current line, which is entry line-1 because stored numbers
                // count from 1.
                if (tabControl1.SelectedTab == tabPage1)
                {
                    for (int i = startIndex; i <= endIndex; i++)
                    {
                        ShowLineText(colorList[i]._line, colorList[i]._highLightRange);
                    }
                }
                else
                {
                    for (int i = startIndex; i <= endIndex; i++)
                    {
                        if (i != lineNums4ErrWar[_currentIndex] - 1)
                        {
                            ShowLineText(colorList[i]._line, null);
                        }
                        else
                        {
                            // A single range from 0 to the line's last index makes ShowLineText
                            // draw the entire line in the key colour.
                            IndexRangeData theData = new IndexRangeData(0, colorList[i]._line.Length - 1);
                            IndexRangeCollection indexCol = new IndexRangeCollection();
                            indexCol.Add(theData);
                            ShowLineText(colorList[i]._line, indexCol);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Count of AddLineText calls since UpdateControl. It equals colorList.Count and is
        /// reported as lines read.
        /// </summary>
        private int lineNum = 0;
        /// <summary>
        /// Lines that arrived with at least one key range, reported as converted.
        /// </summary>
        private int convertedNum = 0;
        /// <summary>
        /// Parser callback for each line read. It only stores the line; drawing happens later in
        /// ShowLineText().
        /// </summary>
        private void AddLineText(string line, IndexRangeCollection indexRange)
        {
            lineNum++;
            ColorCNCFile temp = new ColorCNCFile(line, indexRange);
            colorList.Add(temp);
            if (indexRange != null && indexRange.Count > 0)
            {
                convertedNum++;
            }
        }
        /// <summary>
        /// Appends one line to the detail pane, setting SelectionColor before each AppendText so
        /// each piece keeps its colour. Ranges are taken in list order: text before, between and
        /// after them is normal colour, and each range's IndexLength characters from StartIndex are
        /// key colour. The next piece resumes at EndIndex + 1, so a range ending at 6 leaves the
        /// following normal text starting at character 7.
        /// </summary>
        private void ShowLineText(string line, IndexRangeCollection indexRange)
        {
            if (indexRange == null || indexRange.Count == 0)
            {
                m_richTBGcode.SelectionColor = UICAMConverterSettings.Instance.ColorNormal;
                m_richTBGcode.AppendText(line);
                m_richTBGcode.AppendText("\n");
            }
            else
            {
                int startIndex = indexRange[0].StartIndex;
                if (startIndex > 0)
                {
                    m_richTBGcode.SelectionColor = UICAMConverterSettings.Instance.ColorNormal;
                    m_richTBGcode.AppendText(line.Substring(0, startIndex));
                }
                for (int i = 0; i < indexRange.Count; i++)
                {
                    // Normal-coloured gap between the previous range and this one; skipped when
                    // the ranges touch.
                    if (indexRange[i].StartIndex > startIndex)
                    {
                        m_richTBGcode.SelectionColor = UICAMConverterSettings.Instance.ColorNormal;
                        m_richTBGcode.AppendText(line.Substring(startIndex, indexRange[i].StartIndex-startIndex));
                    }
                    m_richTBGcode.SelectionColor = UICAMConverterSettings.Instance.Colorkey;
                    m_richTBGcode.AppendText(line.Substring(indexRange[i].StartIndex, indexRange[i].IndexLength));
                    startIndex = indexRange[i].EndIndex + 1;
                }
                if (startIndex < line.Length)
                {
                    m_richTBGcode.SelectionColor = UICAMConverterSettings.Instance.ColorNormal;
                    m_richTBGcode.AppendText(line.Substring(startIndex, line.Length - startIndex));
                }
                m_richTBGcode.AppendText("\n");
            }
        }
        /// <summary>
        /// Fills the three tabs from the maps and counters and moves the progress bar from 94 to
        /// 100: warnings cover 94–97, errors 97–100. Called only from RunWorkerCompleted, after
        /// _parsedInstructionNum is set.
        /// </summary>
        private void ShowDetailedResult()
        {
            string parsingTime = DateTime.Now.ToString();
            int amountOfWarnings = 0;
            int amountOfErrors = 0;
            string warningUnsupportHead = DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_UNSUPPORTED;
            string str_LineContent = DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_LINE;
            int allWarningNum = 0;
            foreach (KeyValuePair<string, List<int>> warningData in warningList)
            {
                allWarningNum += warningData.Value.Count;
            }
            // With no warnings the loop below never runs, so the bar jumps straight to 97.
            if (allWarningNum == 0)
            {
                _setProgressbar(97);
            }
            foreach (KeyValuePair<string, List<int>> warningData in warningList)
            {
                // The message key sits between the first '(' and ')' of its line.
                // m_richtextWarning_DoubleClick reads it back from there, so this format and that
                // lookup must change together.
                string warningContent = warningUnsupportHead+" (" + warningData.Key + ")";
                if (warningData.Value.Count == 1)
                {
                    warningContent += " " + str_LineContent + ":" + warningData.Value[0] + "\n";
                }
                else
                {
                    List<int> lineIndexDisPlay = warningData.Value;
                    string tailMessage = "\n";
                    // With 250 line numbers, the first 200 are listed followed by " (50 more)".
                    if (warningData.Value.Count > DISPLAY_LINE_INDEX_COUNT_MAX)
                    {
                        lineIndexDisPlay = warningData.Value.GetRange(0, DISPLAY_LINE_INDEX_COUNT_MAX);
                        int moreThan200 = warningData.Value.Count - DISPLAY_LINE_INDEX_COUNT_MAX;
                        tailMessage = " (" + moreThan200 + " more)\n";
                    }
                    warningContent += " " + str_LineContent + ":" + string.Join(", ", lineIndexDisPlay) + tailMessage;
                }
                m_richtextWarning.AppendText(warningContent);
                amountOfWarnings += warningData.Value.Count;
                // Each message advances the bar by its share of all warnings. With 10 in total,
                // after a message with 4 lines the bar reads 4/10*3+94 = 95.2, shown as 95.
                double percentage = (amountOfWarnings * 1.0 / allWarningNum) * (97 - 94) + 94;
                _setProgressbar((int)percentage);
            }

            CAMConvertLogger.WriteToLog(this.m_richtextOverview.Text, DebugLevel.General);

            {
                int allErrorNum = 0;
                foreach (KeyValuePair<string, List<int>> warningData in errorList)
                {
                    allErrorNum += warningData.Value.Count;
                }
                if (allErrorNum == 0)
                {
                    _setProgressbar(100);
                }
                foreach (KeyValuePair<string, List<int>> errorData in errorList)
                {
                    string errorContent = DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_FAIL + " (" + errorData.Key + ")";                 
                    // Every line number is listed, and the bar advances per line across 97–100.
                    foreach(int line in errorData.Value)
                    {
                        errorContent += " "+DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_LINE+" "+line.ToString();
                        amountOfErrors++;
                        double percentage = (amountOfErrors * 1.0 / allErrorNum) * (100 - 97) + 97;
                        _setProgressbar((int)percentage);
                        
                    }                    
                    
                    m_richtextError.AppendText(errorContent);
                    m_richtextError.AppendText("\n");
                    
                }
                CAMConvertLogger.WriteToLog(this.m_richtextOverview.Text, DebugLevel.General);
                // The Overview tab gets, in order: the time, the file path, then the counts of
                // lines read, converted lines, generated targets, warnings and errors.
                m_richtextOverview.AppendText(parsingTime);
                m_richtextOverview.AppendText("\n");
                m_richtextOverview.AppendText(UICAMConverterSettings.Instance.FilePathName);
                m_richtextOverview.AppendText("\n");
                m_richtextOverview.AppendText(lineNum.ToString() + " lines are read.\n");
                m_richtextOverview.AppendText(convertedNum.ToString() + " " + DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_SUCCESSFULLY + ".\n");
                m_richtextOverview.AppendText(_parsedInstructionNum.ToString() + " targets are generated.\n");
                m_richtextOverview.AppendText(amountOfWarnings.ToString() + " warnings!\n");
                m_richtextOverview.AppendText(amountOfErrors.ToString() + " errors!");
                CAMConvertLogger.WriteToLog(this.m_richtextOverview.Text, DebugLevel.General);                
                // This Windows Forms timer ticks on the UI thread, and only after
                // RunWorkerCompleted returns. The point-cloud drawing and tab setup that follow
                // therefore finish before the progress dialog closes.
                Timer timer1 = new Timer();
                timer1.Interval = 200;                
                timer1.Tick += new EventHandler(CloseProcessBar);
                timer1.Start();
            }            
        }
        /// <summary>
        /// First tick after parsing: closes the progress dialog, which lets ShowDialog in
        /// UpdateControl return and raises UpdateImportDialogVis(true). With errors the timer keeps
        /// running and its next tick, 200 ms later, goes to ShowErrorMessage; otherwise it stops
        /// here.
        /// </summary>
        private void CloseProcessBar(Object obj, EventArgs args)
        {
            var timer = obj as Timer;
            _setProgressbarVis(false);
            if (this.errorList.Count>0)
            {
                // Removing a fresh delegate instance works because delegates compare equal by
                // target and method.
                timer.Tick -= new EventHandler(CloseProcessBar);
                timer.Tick += new EventHandler(ShowErrorMessage);                             
            }
            else
            {
                timer.Stop();
            }
        }
        /// <summary>
        /// Stops the timer before the blocking message box, so no further tick arrives while the
        /// box is open.
        /// </summary>
        private void ShowErrorMessage(Object obj, EventArgs args)
        {
            var timer = obj as Timer;
            timer.Stop();
            MessageBox.Show("Error! Please check the error result.");
        }
        /// <summary>
        /// Entry point for a fresh check: clears navigation and all four text boxes, then parses
        /// again. UpdateControl clears only the data collections, so calling it alone appends new
        /// results to the old text.
        /// </summary>
        public void InitPageCheck()
        {
            _currentIndex = 0;
            lineNums4ErrWar.Clear();
            m_richTBGcode.Clear();
            m_richtextError.Clear();
            m_richtextOverview.Clear();
            m_richtextWarning.Clear();
            this.UpdateControl();
        }

        /// <summary>
        /// Returns the RobotGroupData made by the last UpdateControl and handed to the parser; null
        /// before the first run.
        /// </summary>
        public RobotGroupData GetImportDate()
        {
            return subPathInfo;
        }

        #region BackgroundWorker

        /// <summary>
        /// The event to run background works.
        /// </summary>
        /// <param name="sender">the sender of the event.</param>
        /// <param name="e">the event's arguements.</param>
        private void bWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            if (sender is BackgroundWorker)
                worker = sender as BackgroundWorker;
            if (worker == null)
                return;
            // Any exception from the parser is logged and listed as an error. Completion still
            // runs and shows whatever lines, warnings and targets were collected before it.
            try
            {
                // The parser receives the running worker before parsing starts.
                CAMConvertHandlers.Instance.Parser.BWorker = worker;
                // ParseSingleFile catches its own exceptions and returns false for them.
                if (!CAMConvertHandlers.Instance.Parser.ParseSingleFile(UICAMConverterSettings.Instance.FilePathName, subPathInfo))
                    throw new Exception("Parsing failed.");
            }
            catch (Exception ex)
            {
                CAMConvertLogger.WriteToLog("Parsing failed: " + ex.ToString(), DebugLevel.General);
                // Files the exception under lineNum. That is the count of lines delivered so far,
                // which is also the 1-based number of the last one. This runs on the worker
                // thread.
                UpdateErrorText(lineNum, new List<string> { ex.Message });
            }
        }

        /// <summary>
        /// The event to change the status for the progress stage.
        /// </summary>
        /// <param name="sender">the sender of the event.</param>
        /// <param name="e">the event's arguments.</param>
        private void bWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread with whatever percentage the parser reported through the
            // worker.
            _setProgressbar(e.ProgressPercentage);
        }

        /// <summary>
        /// Message key currently shown in the detail pane. UpdateCurrentIndex also starts from this
        /// key when crossing to the next or previous message.
        /// </summary>
        private string _strCurrentWarningError = string.Empty;

        /// <summary>
        /// Run when the work process is finished.
        /// </summary>
        /// <param name="sender">the sender of the event.</param>
        /// <param name="e">the event's arguments.</param>
        private void bWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = null;
            if (sender is BackgroundWorker)
                worker = sender as BackgroundWorker;
            if (worker == null)
                return;
            worker = null;//this is synchronous, so this operation should be run after background worker ( _bWorker) completed

            // Must be set before ShowDetailedResult, which prints it as the number of generated
            // targets.
            _parsedInstructionNum = subPathInfo.ToolPath.Count;
            CAMConvertLogger.WriteToLog("Parsing finished.", DebugLevel.General);

            foreach (ProgramGroupData pathData in subPathInfo.PathCollectionList)
            {
                // Each path group gets the tool data looked up by its cutter tag.
                pathData.ToolData = CAMConvertMainDatas.Instance.ToolSetup.GetToolData(pathData.CutterTag);
            }

            ShowDetailedResult();//Show log here
            if (subPathInfo != null)
            {
                CAMConvertLogger.WriteToLog("Start show the point cloud.", DebugLevel.General);
                List<TargetInfo> toolFramePoints = subPathInfo.ToolPath;
                if (toolFramePoints.Count > 0)
                {
                    // Previews are cleared and redrawn only when the tool path holds at least one
                    // target; an empty result leaves earlier previews in place.
                    MainClass.Browser.ClearPreviews();
                    GraphicDraw.Instance.UpdataList(toolFramePoints);
                    GraphicDraw.Instance.DrawPointCloud(toolFramePoints);
                }
                CAMConvertLogger.WriteToLog("Drawing the point could finished", DebugLevel.General);
                // Selecting a tab that is already selected raises no SelectedIndexChanged, so the
                // explicit call below makes sure the pane is filled either way.
                tabControl1.SelectedTab = tabPage1;
                updateDetailedWindows4newtabPage();
            }          
            // Detaches the line callback so later parser use does not add to colorList; the error
            // and warning callbacks stay attached.
            CAMConvertHandlers.Instance.Parser.CurrentShowLineTextHandler = null;
        }
        #endregion

        #region Check dialog's content
        /// <summary>
        /// Starts a parse. The callbacks must be attached and subPathInfo replaced before
        /// RunWorkerAsync, because the worker uses both. RunWorkerAsync returns at once, and
        /// _setProgressbarVis(true) then blocks in ShowDialog until the completion timer closes it.
        /// Swapping these two calls would block before the parse starts.
        /// </summary>
        public void UpdateControl()
        {
            lineNum = 0;
            convertedNum = 0;
            warningList.Clear();
            errorList.Clear();
            colorList.Clear();
            CAMConvertHandlers.Instance.Parser.CurrentShowLineTextHandler = new ShowLineTextHandler(AddLineText);
            CAMConvertHandlers.Instance.Parser.CurrentAddErrorTextHandler = new AddErrorTextHandler(UpdateErrorText);
            CAMConvertHandlers.Instance.Parser.CurrentAddWarningTextHandler = new AddWarningTextHandler(UpdateWarningText);

            CAMConvertLogger.WriteToLog("Start Parse CNC file " + UICAMConverterSettings.Instance.FilePathName, DebugLevel.General);
            // A new RobotGroupData per run, built from the ExFlags and ExAngle arrays of the
            // target config settings.
            subPathInfo = new RobotGroupData(CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._targetConfigSettings.ExFlags.ToArray(),
                CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._targetConfigSettings.ExAngle.ToArray());
            _bWorker.RunWorkerAsync();
            _setProgressbarVis(true);
        }
        /// <summary>
        /// Custom accessors keep subscribers in _updateImportDialogVis, which _setProgressbarVis
        /// invokes directly.
        /// </summary>
        public event HideImportDialogHandler UpdateImportDialogVis
        {
            add { _updateImportDialogVis += value; }
            remove { _updateImportDialogVis -= value; }
        }
        #endregion
        private void m_richtextWarning_DoubleClick(object sender, EventArgs e)
        {

            MouseEventArgs me = e as MouseEventArgs;
            if (me != null)
            {
                int CharIndex = m_richtextWarning.GetCharIndexFromPosition(new Point(me.X, me.Y));
                int rindex = m_richtextWarning.GetLineFromCharIndex(CharIndex);
                string str = m_richtextWarning.Lines[rindex];
                int firstIndex = str.IndexOf('(');
                int lastIndex = str.IndexOf(')');
                if (firstIndex < lastIndex && firstIndex >= 0 && firstIndex < str.Length)
                {
                    this._strCurrentWarningError = str.Substring(firstIndex + 1, lastIndex - firstIndex - 1);
                    this.lineNums4ErrWar.Clear();
                    if (warningList.ContainsKey(this._strCurrentWarningError))
                    {
                        lineNums4ErrWar.AddRange(warningList[_strCurrentWarningError]);
                    }
                    _currentIndex = 0;
                    ShowLineText();
                }
            }
        }
        /// <summary>
        /// The Warning and Error titles name the current message key; the Overview title is the
        /// localised default.
        /// </summary>
        private void updateDetailedWindowTitle()
        {
            if (this.tabControl1.SelectedTab == tabPage2)
                this.groupBox2.Text = "Warning - " + _strCurrentWarningError;
            else if (this.tabControl1.SelectedTab == tabPage3)
                this.groupBox2.Text = "Error - " + _strCurrentWarningError;
            else
                this.groupBox2.Text = DRAVEVIO.Robotics.Process.App.Resources.IMPORT_CHECK_DETAILED;
        }
        /// <summary>
        /// Moves _currentIndex one step. Past the last line it wraps to 0 and loads the next key in
        /// currentList if one exists; at the last key it restarts the same key. Before the first
        /// line it stays at 0 and loads the previous key from that key's first line. If the current
        /// key is absent, IndexOf gives -1, so Down moves to the first key and Up does nothing.
        /// </summary>
        private void UpdateCurrentIndex(bool isDown)
        {
            if (isDown)
            {
                _currentIndex++;
                if (_currentIndex >= lineNums4ErrWar.Count)
                {
                    _currentIndex = 0;
                    int index = currentList.Keys.ToList().IndexOf(_strCurrentWarningError);
                    index++;
                    if (index < currentList.Keys.Count)
                    {
                        _strCurrentWarningError = currentList.Keys.ElementAt(index);
                        lineNums4ErrWar.Clear();
                        if (currentList.ContainsKey(_strCurrentWarningError))
                        {
                            lineNums4ErrWar.AddRange(currentList[_strCurrentWarningError]);
                        }
                    }

                }
            }
            else
            {
                _currentIndex--;
                if (_currentIndex < 0)
                {
                    _currentIndex = 0;
                    int index = currentList.Keys.ToList().IndexOf(_strCurrentWarningError);
                    index--;
                    if (index >= 0)
                    {
                        _strCurrentWarningError = currentList.Keys.ElementAt(index);
                        lineNums4ErrWar.Clear();
                        if (currentList.ContainsKey(_strCurrentWarningError))
                        {
                            lineNums4ErrWar.AddRange(currentList[_strCurrentWarningError]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The index and key change first, then the pane and title are redrawn for the new key.
        /// </summary>
        private void bnt_DetailedDown_Click(object sender, EventArgs e)
        {
            UpdateCurrentIndex(true);
            ShowLineText();
            updateDetailedWindowTitle();
        }

        private void Bnt_DetailedUP_Click(object sender, EventArgs e)
        {
            UpdateCurrentIndex(false);
            ShowLineText();
            updateDetailedWindowTitle();
        }

        /// <summary>
        /// Resets the detail pane for the selected tab: picks the lists the arrows move through,
        /// points at the first entry and redraws.
        /// </summary>
        private void updateDetailedWindows4newtabPage()
        {
            m_richTBGcode.Clear();
            if (tabControl1.SelectedTab == tabPage1)
            {
                currentList = warningList;
                lineNums4ErrWar.Clear();
                // Anchors at 3, 9, 15 and so on up to colorList.Count, each centring a seven-line
                // window, plus the last index. For 20 lines the anchors are 3, 9, 15 and then 19.
                for (int i = _MaxLineNumInDetailedShow / 2; i <= colorList.Count; i += _MaxLineNumInDetailedShow)
                {
                    lineNums4ErrWar.Add(i);
                }
                // Fewer than three lines give no anchor, so the last index alone is used. With no
                // lines that index is -1, and ShowLineText then draws nothing.
                if (lineNums4ErrWar.Count == 0)
                {
                    lineNums4ErrWar.Add(colorList.Count - 1);
                }
                else if (lineNums4ErrWar[lineNums4ErrWar.Count - 1] != colorList.Count - 1)
                {
                    lineNums4ErrWar.Add(colorList.Count - 1);
                }
            }
            else if (tabControl1.SelectedTab == tabPage2)
            {
                currentList = warningList;
                lineNums4ErrWar.Clear();
                if (warningList.Count > 0)
                {
                    // The tab opens on its first message key, with its lines in report order.
                    _strCurrentWarningError = warningList.Keys.ElementAt(0);
                    lineNums4ErrWar.AddRange(warningList[_strCurrentWarningError]);
                }
                else
                {
                    _strCurrentWarningError = string.Empty;
                }

            }
            else
            {
                currentList = errorList;
                lineNums4ErrWar.Clear();
                if (errorList.Count > 0)
                {
                    _strCurrentWarningError = errorList.Keys.ElementAt(0);
                    lineNums4ErrWar.AddRange(errorList[_strCurrentWarningError]);
                }
                else
                {
                    _strCurrentWarningError = string.Empty;
                }
            }
            updateDetailedWindowTitle();
            _currentIndex = 0;
            ShowLineText();
        }
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateDetailedWindows4newtabPage();
        }

        /// <summary>
        /// Same key extraction as the warning double-click, but the key is looked up in
        /// warningList. It proceeds only when the event args carry a mouse position.
        /// </summary>
        private void m_richtextError_TextChanged(object sender, EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;
            if (me != null)
            {
                int CharIndex = m_richtextError.GetCharIndexFromPosition(new Point(me.X, me.Y));
                int rindex = m_richtextError.GetLineFromCharIndex(CharIndex);
                string str = m_richtextError.Lines[rindex];
                int firstIndex = str.IndexOf('(');
                int lastIndex = str.IndexOf(')');
                if (firstIndex < lastIndex && firstIndex >= 0 && firstIndex < str.Length)
                {
                    string currentError = str.Substring(firstIndex + 1, lastIndex - firstIndex - 1);
                    this.lineNums4ErrWar.Clear();
                    this.lineNums4ErrWar.AddRange(warningList[currentError]);
                    _currentIndex = 0;
                    ShowLineText();
                }
            }
        }

        #endregion

        #region private fields
        private HideImportDialogHandler _updateImportDialogVis;

        private FrmProgressBar _progressBar;
        /// <summary>
        /// The map whose keys the arrow buttons cross: warningList for the Overview and Warning
        /// tabs, errorList for the Error tab. Set only in updateDetailedWindows4newtabPage.
        /// </summary>
        private Dictionary<string, List<int>> currentList;
        /// <summary>
        /// Position in lineNums4ErrWar of the line centred in the detail pane.
        /// </summary>
        private int _currentIndex = 0;
        /// <summary>
        /// Target count from the last parse, set on completion.
        /// </summary>
        private int _parsedInstructionNum = 0;
        #endregion

        #region background Worker
        /// <summary>
        /// Single worker, reused by every UpdateControl.
        /// </summary>
        private BackgroundWorker _bWorker;
        #endregion
        #region Variable definitions

        /// <summary>
        /// Result of the current run: replaced in UpdateControl, passed to the parser on the worker
        /// thread, and read on completion.
        /// </summary>
        private RobotGroupData subPathInfo = null;
        #endregion
    }
}


namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class UCCNCCheck
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here; base.Dispose takes care of
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.bnt_DetailedDown = new System.Windows.Forms.Button();
            this.Bnt_DetailedUP = new System.Windows.Forms.Button();
            this.m_richTBGcode = new System.Windows.Forms.RichTextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.m_richtextOverview = new System.Windows.Forms.RichTextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.m_richtextWarning = new System.Windows.Forms.RichTextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.m_richtextError = new System.Windows.Forms.RichTextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.tabControl1);
            this.groupBox1.Location = new System.Drawing.Point(2, 2);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(434, 280);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Result";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.bnt_DetailedDown);
            this.groupBox2.Controls.Add(this.Bnt_DetailedUP);
            this.groupBox2.Controls.Add(this.m_richTBGcode);
            this.groupBox2.Location = new System.Drawing.Point(8, 153);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(422, 124);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Detailed";
            // 
            // bnt_DetailedDown
            // 
            this.bnt_DetailedDown.Image = global::DRAVEVIO.Robotics.CAMConvert.Resources.ppImages.ArrowDown;
            this.bnt_DetailedDown.Location = new System.Drawing.Point(379, 63);
            this.bnt_DetailedDown.Margin = new System.Windows.Forms.Padding(2);
            this.bnt_DetailedDown.Name = "bnt_DetailedDown";
            this.bnt_DetailedDown.Size = new System.Drawing.Size(35, 22);
            this.bnt_DetailedDown.TabIndex = 2;
            this.bnt_DetailedDown.UseVisualStyleBackColor = true;
            this.bnt_DetailedDown.Click += new System.EventHandler(this.bnt_DetailedDown_Click);
            // 
            // Bnt_DetailedUP
            // 
            this.Bnt_DetailedUP.Image = global::DRAVEVIO.Robotics.CAMConvert.Resources.ppImages.ArrowUp;
            this.Bnt_DetailedUP.Location = new System.Drawing.Point(379, 28);
            this.Bnt_DetailedUP.Margin = new System.Windows.Forms.Padding(2);
            this.Bnt_DetailedUP.Name = "Bnt_DetailedUP";
            this.Bnt_DetailedUP.Size = new System.Drawing.Size(35, 22);
            this.Bnt_DetailedUP.TabIndex = 1;
            this.Bnt_DetailedUP.UseVisualStyleBackColor = true;
            this.Bnt_DetailedUP.Click += new System.EventHandler(this.Bnt_DetailedUP_Click);
            // 
            // m_richTBGcode
            // 
            this.m_richTBGcode.Location = new System.Drawing.Point(4, 17);
            this.m_richTBGcode.Margin = new System.Windows.Forms.Padding(2);
            this.m_richTBGcode.Name = "m_richTBGcode";
            this.m_richTBGcode.Size = new System.Drawing.Size(362, 104);
            this.m_richTBGcode.TabIndex = 0;
            this.m_richTBGcode.Text = "";
            this.m_richTBGcode.WordWrap = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(4, 17);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(424, 131);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.m_richtextOverview);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage1.Size = new System.Drawing.Size(416, 105);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Overview";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // m_richtextOverview
            // 
            this.m_richtextOverview.Location = new System.Drawing.Point(4, 5);
            this.m_richtextOverview.Margin = new System.Windows.Forms.Padding(2);
            this.m_richtextOverview.Name = "m_richtextOverview";
            this.m_richtextOverview.Size = new System.Drawing.Size(410, 98);
            this.m_richtextOverview.TabIndex = 0;
            this.m_richtextOverview.Text = "";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.m_richtextWarning);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage2.Size = new System.Drawing.Size(416, 105);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Warning";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // m_richtextWarning
            // 
            this.m_richtextWarning.Location = new System.Drawing.Point(4, 5);
            this.m_richtextWarning.Margin = new System.Windows.Forms.Padding(2);
            this.m_richtextWarning.Name = "m_richtextWarning";
            this.m_richtextWarning.Size = new System.Drawing.Size(410, 98);
            this.m_richtextWarning.TabIndex = 0;
            this.m_richtextWarning.Text = "";
            this.m_richtextWarning.WordWrap = false;
            this.m_richtextWarning.DoubleClick += new System.EventHandler(this.m_richtextWarning_DoubleClick);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.m_richtextError);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage3.Size = new System.Drawing.Size(416, 105);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Error";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // m_richtextError
            // 
            this.m_richtextError.Location = new System.Drawing.Point(4, 5);
            this.m_richtextError.Margin = new System.Windows.Forms.Padding(2);
            this.m_richtextError.Name = "m_richtextError";
            this.m_richtextError.Size = new System.Drawing.Size(410, 98);
            this.m_richtextError.TabIndex = 0;
            this.m_richtextError.Text = "";
            this.m_richtextError.WordWrap = false;
            this.m_richtextError.TextChanged += new System.EventHandler(this.m_richtextError_TextChanged);
            // 
            // UCCNCCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UCCNCCheck";
            this.Size = new System.Drawing.Size(438, 283);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Detail pane written piece by piece by ShowLineText. Word wrap is off, so each file line
        /// stays on one row.
        /// </summary>
        private System.Windows.Forms.RichTextBox m_richTBGcode;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        /// <summary>
        /// Summary text built at the end of ShowDetailedResult.
        /// </summary>
        private System.Windows.Forms.RichTextBox m_richtextOverview;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// Its double-click selects a warning key for the detail pane.
        /// </summary>
        private System.Windows.Forms.RichTextBox m_richtextWarning;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.RichTextBox m_richtextError;
        /// <summary>
        /// The down and up arrows step through lineNums4ErrWar and across message keys.
        /// </summary>
        private System.Windows.Forms.Button bnt_DetailedDown;
        private System.Windows.Forms.Button Bnt_DetailedUP;
    }
}
