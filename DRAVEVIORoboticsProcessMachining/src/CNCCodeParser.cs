using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using DRAVEVIO.Robotics.Math;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Diagnostics;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;


namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// The base class of any CNC parser.
    /// DO NOT change process bar progress.
    /// 0 - 88% progress is to be used by the derived class
    /// 88 - 94% progress is here!  Converting CL to Motion.
    /// </summary>
    public abstract class CNCCodeParser
    {
        #region Global factor
        public const int ERROR_PERCENTAGE = 3;              //3% progress for error check after done
        public const int WARNING_PERCENTAGE = 3;            //3% progress for warning check after error check
        public const int FILE_READ_PERCENTAGE = 88;          //88% progress for file reading, warning check and creating list of CL Target
        public const int TARGET_INFO_CONVERT_PERCENTAGE = 6;//6% progress for posing CLTarget to Motion Target
        //total is 100%

        protected float _defaultFeedRate;

        public ShowLineTextHandler CurrentShowLineTextHandler;
        public AddErrorTextHandler CurrentAddErrorTextHandler;
        public AddWarningTextHandler CurrentAddWarningTextHandler;

        #endregion

        #region Important Property to be implemented by the user derived from this class
        /// <summary>
        /// Method to parse the CNC file which will translate into list of CLTarget.
        /// The user is responsible to open the file and parse it.
        /// </summary>
        /// <param name="filename">File to be parsed</param>
        /// <returns>List of CLTarget as the output</returns>
        public abstract List<CLBaseInfo> Parse(string filename);
        #endregion

        #region Important property fixed in this class. Accessible by users which derived from this class

        /// <summary>
        /// Background worker thread for updating process bar
        /// </summary>
        public BackgroundWorker BWorker { get; set; }

        /// <summary>
        /// Set Sub coord system
        /// </summary>
        /// <param name="index"> 0~5</param>
        /// <param name="offset"> 3 elements</param>
        /// <returns></returns>
        public bool SetSubCoordSys(int index, double[] offset)
        {
            // Valid slots are 0 to 5; the list must already hold that many entries or the indexer
            // throws.
            if (index < 0 || index > 5
                || offset == null || offset.Length < 3)
            {
                return false;
            }
            _listSubCoordSys[index]
                = new double[] { offset[0], offset[1], offset[2] };
            return true;
        }


        /// <summary>
        /// Return the list that has been used
        /// </summary>
        public List<int> ListUsedSubCoordIndex
        {
            get
            {
                return _listUsedSubCoordIndex;
            }
            set
            {
                // Assignment resets the list to hold only index 0, then adds the given indices
                // without duplicates, so 0 is always present.
                InitUsedSubCoordIndexList();
                if (value == null)
                {
                    return;
                }
                foreach (int nNo in value)
                {
                    if (!_listUsedSubCoordIndex.Contains(nNo))
                    {
                        _listUsedSubCoordIndex.Add(nNo);
                    }
                }
            }
        }

        /// <summary>
        /// Reset the list
        /// </summary>
        public void InitUsedSubCoordIndexList()
        {
            _listUsedSubCoordIndex.Clear();
            _listUsedSubCoordIndex.Add(0);
        }
        #endregion

        #region Methods used by the class itself
        /// <summary>
        /// Display error text and indicate the index of the text error
        /// </summary>
        /// <param name="line">Text error</param>
        /// <param name="indexRange">Index of text error</param>
        protected void ShowLineText(string line, IndexRangeCollection indexRange)
        {
            if (CurrentShowLineTextHandler != null)
            {
                CurrentShowLineTextHandler(line, indexRange);
            }
        }

        /// <summary>
        /// Add error text and indicate the related line
        /// </summary>
        /// <param name="lineNo">Related line for the error to be displayed. Normally this error will never be found in line 0, so the logic must make sure this happen.</param>
        /// <param name="errorStrings">List of error description to be displayed</param>
        protected void AddErrorText(int lineNo, List<string> errorStrings)
        {
            if (CurrentAddErrorTextHandler != null)
            {
                CurrentAddErrorTextHandler(lineNo, errorStrings);
            }
        }

        /// <summary>
        /// Add warning text and related line from CNC Code
        /// </summary>
        /// <param name="lineNo">Related line for the warning to be displayed. Normally this warning will never be found in line 0, so the logic must make sure this happen.</param>
        /// <param name="warningStrings">List of warning description to be displayed</param>
        protected void AddWarningText(int lineNo, List<string> warningStrings)
        {
            if (CurrentAddWarningTextHandler != null)
            {
                CurrentAddWarningTextHandler(lineNo, warningStrings);
            }
        }
        #endregion

        #region Support function
        /// <summary>
        /// Arcs need a preceding point for their start, so an arc can't be first. Attributes must
        /// not sit on an arc, because they are applied while the arc is being built.
        /// </summary>
        protected void CheckLeadingCircularMove(CLBaseInfo cl, int clIndex, int lineNo)
        {
            if (cl.Type != CL_MoveType.Circular)
                return;

            if (clIndex == 0)
            {
                AddErrorText(lineNo, new List<string>{"Don't start program with circular motion"});
            }
            if (cl.pathAttrs != null && cl.pathAttrs.Count > 0)
            {
                AddErrorText(lineNo, new List<string>{"Don't use tool change instruction or other program change instruction before cirular motion"});
            }
        }

        public virtual void UpdateCNCRuleLibrary(String strPath, String strFileName, bool bCreateNew)
        {
        }

        private void HandleCircleBaseInfoAttrs(PathGroupInterface pathInfo, CLBaseInfo cirCLInfo)
        {
            if (cirCLInfo.pathAttrs != null && cirCLInfo.pathAttrs.Count > 0)
            {
                pathInfo.ChangeProgramGroupAndOperation(cirCLInfo.pathAttrs);
                // Attributes are cleared after use so they are not applied again later in the
                // loop.
                cirCLInfo.pathAttrs.Clear();
            }
        }

        private bool NeedChangeProgramGroup(CLBaseInfo baseInfo)
        {
            bool bResult = false;
            if (baseInfo.pathAttrs != null)
            {
                foreach (PathAttribute attr in baseInfo.pathAttrs)
                {
                    if (attr.NeedChangeProgramGroup)
                    {
                        bResult = true;
                        break;
                    }
                }
            }
            return bResult;
        }
     
        /// <summary>
        /// Each entry looks ahead at the next one: an arc is built from the current point and the
        /// next arc entry, otherwise a line toward the next point is built. Progress runs from 88
        /// to 94 percent.
        /// </summary>
        protected bool ConvertTarget(List<CLBaseInfo> listCutterInfo, string fileName, PathGroupInterface pathInfo)
        {
            pathInfo.SetFileName(fileName);
            if (listCutterInfo.Count == 0)
            {
                return false;
            }

            Matrix4 move = Matrix4.Identity;
            Matrix4 prev = Matrix4.Identity;
            Vector3 vecX = Vector3.XVector;
            int nCount = listCutterInfo.Count;
            // Never reached, because an empty list has already returned above.
            if (nCount == 0)
            {
                ReportProgress(94);
            }
            for (int i = 0; i < nCount; i++)
            {
                CLBaseInfo cutter = listCutterInfo[i];
                //handle attribute
                if (cutter.pathAttrs != null && cutter.pathAttrs.Count > 0)
                {
                    pathInfo.ChangeProgramGroupAndOperation(cutter.pathAttrs);
                }

                if (i == nCount - 1)
                {
                    // ok, the last one
                    CLBaseInfo endInfo = listCutterInfo[i];
                    // The last point has no next point to aim at, so the previous X direction
                    // keeps the tool orientation.
                    prev = MathHelper.GetMatrix(endInfo.Direction, vecX, endInfo.Position, ref move);
                    TargetInfo targetInfo = new TargetInfo(prev, true, CalcMotionType(endInfo.Type), endInfo.Feed);
                    targetInfo.AddUDEs(endInfo.UDElist);
                    targetInfo.AddUDEAtts(endInfo.UDEAttList);
                    pathInfo.AddTargetInfo(targetInfo);

                    pathInfo.CheckTheLastProgramGroup();
                    break;
                }

                // The arc entry ends the arc that starts at the current point; the current point's
                // target becomes the arc's start.
                if (listCutterInfo[i + 1].Type == CL_MoveType.Circular)
                {
                    // here is a circle
                    CLCircleInfo circleInfo = listCutterInfo[i + 1] as CLCircleInfo;
                    Vector3 posStart = listCutterInfo[i].Position;
                    Vector3 posEnd = circleInfo.Position;
                    if (posStart.AlmostEquals(posEnd))
                    {
                        // Start equal to end is only a full circle with IJK; without IJK the arc
                        // is skipped.
                        if (!circleInfo.IsIJKFlag)
                        {
                            // ignore this situation if this is not a IJK type argument
                            continue;
                        }

                        // start = end for IJK
                        // build a full round, 360 degree
                        Vector3 posCenter = posStart + circleInfo.IJKOffset;
                        // The point opposite the start, at start + 2*IJK, splits the full circle
                        // into two half-circles.
                        Vector3 posRadius = posStart + (2 * circleInfo.IJKOffset);
                        Vector3 vecDir = (listCutterInfo[i].Direction + circleInfo.Direction) * 0.5;
                        List<Matrix4> listTarget = null;
                        double dRefAngle = 0;

                        //get Postition4 from the first two poses
                        listTarget = MathHelper.GetArcInfo(
                            listCutterInfo[i].Position, listCutterInfo[i].Direction,
                            posRadius, vecDir, posCenter,
                            circleInfo.IsClockwise, ref circleInfo.RefNormal, ref move, out dRefAngle);
                        // Only the first call adds the start, via and end; the second call adds
                        // only its via, then leaves its end in move for the next segment.
                        TargetInfo pose = new TargetInfo(listTarget[0], true,
                            CalcMotionType(listCutterInfo[i].Type), listCutterInfo[i].Feed);
                        pose.AddUDEs(circleInfo.UDElist); pose.AddUDEAtts(circleInfo.UDEAttList);
                        pathInfo.AddTargetInfo(pose);
                        HandleCircleBaseInfoAttrs(pathInfo, circleInfo);
                        pose = new TargetInfo(listTarget[1], true, e_MotionType.CircularVia, circleInfo.Feed); pose.AddUDEs(circleInfo.UDElist);
                        pose.AddUDEAtts(circleInfo.UDEAttList); pathInfo.AddTargetInfo(pose);
                        pose = new TargetInfo(listTarget[2], true, e_MotionType.Circular, circleInfo.Feed);
                        pose.AddUDEs(circleInfo.UDElist); pose.AddUDEAtts(circleInfo.UDEAttList);
                        pathInfo.AddTargetInfo(pose);
                        //get Postition4&5
                        listTarget.Clear();
                        listTarget = MathHelper.GetArcInfo(
                            posRadius, vecDir,
                            circleInfo.Position, circleInfo.Direction, posCenter,
                            circleInfo.IsClockwise, ref circleInfo.RefNormal, ref pose.Mat, out dRefAngle);
                        pose = new TargetInfo(listTarget[1], true, e_MotionType.CircularVia, circleInfo.Feed); 
                        pose.AddUDEs(circleInfo.UDElist);
                        pose.AddUDEAtts(circleInfo.UDEAttList); 
                        pathInfo.AddTargetInfo(pose);
                        
                        move = listTarget[2];
                        Vector3 vecEndAxis = listTarget[2].GetAxisVector(Axis.X); //the X Axis value for the next calculation
                        // The next segment orients X from the arc's end frame so the orientation
                        // carries on.
                        vecX = vecEndAxis;
                    }
                    else
                    {
                        // normal C
                        Vector3 posCenter = Vector3.ZeroVector;
                        if (circleInfo.IsIJKFlag)
                        {
                            // Center is posStart + offsetIJK
                            // Great, just build the circle directly
                            posCenter = posStart + circleInfo.IJKOffset;
                        }
                        else
                        {
                            // Math out the center
                            bool bRet = MathHelper.GetCenterPoint(
                                posStart, posEnd, circleInfo.RefNormal, circleInfo.Radius, circleInfo.IsClockwise,
                                out posCenter);
                            if (!bRet)
                                continue;   //fail to get the circle, cancel it
                        }
                        Matrix4 matEnd;
                        double dRefAngle = 0;
                        //Include the 2 possible of Math.PI rotation
                        List<Matrix4> listArc1 = MathHelper.GetArcInfo(
                            posStart, listCutterInfo[i].Direction, posEnd, circleInfo.Direction, posCenter,
                            circleInfo.IsClockwise, ref circleInfo.RefNormal, ref move, out dRefAngle);
                        // Arcs of pi or more are split at the first result's via point. Example: a
                        // 270 degree arc becomes two arcs of about 135 degrees.
                        if (dRefAngle < System.Math.PI)
                        {   //The angle is less than Math.PI, not necessary to modify it
                            TargetInfo pose = new TargetInfo(listArc1[0], true,
                                                      CalcMotionType(listCutterInfo[i].Type), listCutterInfo[i].Feed);
                            pose.AddUDEs(circleInfo.UDElist); pose.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(pose);
                            HandleCircleBaseInfoAttrs(pathInfo, circleInfo);
                            pose = new TargetInfo(listArc1[1], true, e_MotionType.CircularVia,
                                                      circleInfo.Feed);
                            pose.AddUDEs(circleInfo.UDElist); pose.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(pose);
                            move = listArc1[2];
                            vecX = listArc1[2].GetAxisVector(Axis.X); //the X Axis value for the next calculation
                        }
                        else
                        {   //The angle is greater than Math.PI, split it into two smaller angles
                            matEnd = listArc1[1];
                            listArc1.Clear();
                            listArc1 = MathHelper.GetArcInfo(
                                listCutterInfo[i].Position, listCutterInfo[i].Direction,
                                matEnd.Translation, matEnd.GetAxisVector(Axis.Z), posCenter,
                                circleInfo.IsClockwise, ref circleInfo.RefNormal, ref move, out dRefAngle);
                            TargetInfo pose = new TargetInfo(listArc1[0], true, CalcMotionType(listCutterInfo[i].Type),
                                                  listCutterInfo[i].Feed);
                            pose.AddUDEs(circleInfo.UDElist); pose.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(pose);
                            HandleCircleBaseInfoAttrs(pathInfo, circleInfo);
                            pose = new TargetInfo(listArc1[1], true, e_MotionType.CircularVia, circleInfo.Feed);
                            pose.AddUDEs(circleInfo.UDElist); pose.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(pose);
                            pose = new TargetInfo(listArc1[2], true, e_MotionType.Circular, circleInfo.Feed);
                            pose.AddUDEs(circleInfo.UDElist); pose.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(pose);
                            listArc1.Clear();
                            listArc1 = MathHelper.GetArcInfo(
                                matEnd.Translation, matEnd.GetAxisVector(Axis.Z), circleInfo.Position,
                                circleInfo.Direction, posCenter,
                                circleInfo.IsClockwise, ref circleInfo.RefNormal, ref pose.Mat, out dRefAngle);
                            pose = new TargetInfo(listArc1[1], true, e_MotionType.CircularVia, circleInfo.Feed);
                            pose.AddUDEs(circleInfo.UDElist); pose.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(pose);
                            move = listArc1[2];
                            vecX = listArc1[2].GetAxisVector(Axis.X); //the X Axis value for the next calculation
                        }
                    }
                }
                else
                {
                    // this is a line
                    int idxNext = i + 1;
                    Vector3 direction = listCutterInfo[idxNext].Position - listCutterInfo[i].Position;
                    // Repeated points are dropped unless the next entry must change program group,
                    // so that change still gets a target.
                    if (direction.AlmostEquals(Vector3.ZeroVector) && !NeedChangeProgramGroup(listCutterInfo[idxNext]))
                    {
                        continue;
                    }

                    // A zero vector still reaches here when a group change is needed; it keeps
                    // the previous X direction instead of being normalized.
                    if (direction.AlmostEquals(Vector3.ZeroVector))
                        direction = vecX;
                    else
                        direction.Normalize();

                    // Wow.. the most simple part
                    prev = MathHelper.GetMatrix(listCutterInfo[i].Direction, direction, listCutterInfo[i].Position, ref move);
                    TargetInfo targetInfo = new TargetInfo(prev, true, CalcMotionType(listCutterInfo[i].Type), listCutterInfo[i].Feed);
                    targetInfo.AddUDEs(listCutterInfo[i].UDElist);
                    targetInfo.AddUDEAtts(listCutterInfo[i].UDEAttList);
                    pathInfo.AddTargetInfo(targetInfo);
                    move = prev;
                    vecX = direction;
                }

                // Example: i = 50 of nCount = 100 gives 50/100*6 + 88 = 91 percent.
                double dPercentage = ((double)i / (double)nCount * TARGET_INFO_CONVERT_PERCENTAGE)
                                                + (double)(FILE_READ_PERCENTAGE);
                ReportProgress((int)dPercentage);
            }//End for
            return true;
        }

        e_MotionType CalcMotionType(CL_MoveType type)
        {
            // Any move type not listed maps to Joint.
            e_MotionType typeMotion = e_MotionType.Joint;
            switch (type)
            {
                case CL_MoveType.Joint:
                    typeMotion = e_MotionType.Joint;
                    break;
                case CL_MoveType.Linear:
                    typeMotion = e_MotionType.Linear;
                    break;
                case CL_MoveType.Circular:
                    typeMotion = e_MotionType.Circular;
                    break;
            }
            return typeMotion;
        }

        public virtual bool ParseSingleFile(string strFileName, PathGroupInterface pathInfo)
        {
            bool result = false;

            try
            {
                // en-US culture makes decimal points parse the same on every system locale.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                List<CLBaseInfo> listCutterInfo = Parse(strFileName);
                foreach (CLBaseInfo baseinfo in listCutterInfo)
                {
                    // Only the leading zero-feed entries get the default feed; the loop stops at
                    // the first nonzero feed.
                    if (baseinfo.Feed != 0)
                        break;
                    baseinfo.Feed = _defaultFeedRate;
                }

                ConvertTarget(listCutterInfo, strFileName, pathInfo);
                result = true;
            }
            catch
            {
            }
            // Returns true even when ConvertTarget returned false for an empty list.
            return result;

        }

        protected void ReportProgress(int percentProgress)
        {
            if (BWorker != null)
            {
                BWorker.ReportProgress(percentProgress);
            }
        }
        #endregion

        #region Members
        protected List<double[]> _listSubCoordSys = new List<double[]>();
        protected List<int> _listUsedSubCoordIndex = new List<int>();
        #endregion
    }
}
