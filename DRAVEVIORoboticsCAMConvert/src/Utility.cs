/*
 * Provides a static logger and a set of clickable overlay buttons drawn on the open document's
 * graphics view. CAMConvertLogger filters each message by region and level, stamps it with the
 * local time and appends it to a log file, or writes it to the console when file output is off.
 * GraphicButtonMonitor finds the document's GraphicControl, stacks bitmaps on it as buttons and
 * reports clicks by id. GraphicButtonAcceptDenyMonitor uses it for an accept and a cancel button
 * and turns their clicks into a true or false Accept event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static DRAVEVIO.Robotics.CAMConvert.Resources;
using System.IO;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class CAMConvertLogger
    {
        /// <summary>
        /// A relative name, like the default, is resolved against the process's current directory
        /// each time the file is opened.
        /// </summary>
        public static string LogFileName
        {
            set { _strLogFileName = value; }
            get { return _strLogFileName; }
        }

        /// <summary>
        /// Both filters must pass: the region check runs first, then the level check in the
        /// two-argument overload, so only DebugRegion.General messages at one of the four enabled
        /// levels are written.
        /// </summary>
        public static void WriteToLog(string text, DebugLevel level, DebugRegion region)
        {
            if (_bDebugRegionOn(region)) WriteToLog(text, level);
        }

        private static void WriteToLog(string text)
        {
            if (_DEBUG)
            {
                DateTime dtnow = DateTime.Now;

                // The stamp carries four fractional-second digits and is followed by a colon, a
                // space and the text.
                string strOutputStr = dtnow.ToString("yyyy/MM/dd HH:mm:ss.ffff") + ": " + text;

                if (_bFile)
                {
                    try
                    {
                        FileInfo fi = new FileInfo(_strLogFileName);
                        // Size cap: once the file exceeds 1,000,000 bytes it is deleted before the
                        // append, so the log restarts with this message instead of being trimmed.
                        if (fi.Exists && (fi.Length > 1000000))
                        {
                            fi.Delete();
                        }
                        // FileMode.Append creates the file when it is missing and writes at its
                        // end; each entry is followed by an empty line.
                        FileStream fs = new FileStream(_strLogFileName, FileMode.Append);
                        StreamWriter sw = new StreamWriter(fs);
                        sw.WriteLine(strOutputStr);
                        sw.WriteLine();
                        sw.Close();
                        fs.Close();
                    }
                    catch (Exception)
                    {
                        // ignore exceptions while trying to log...
                    }
                }
                else
                {
                    Console.WriteLine(strOutputStr);
                }
            }
        }

        public static void WriteToLog(string text, DebugLevel dl)
        {
            if (_bDebugOn(dl))
            {
                WriteToLog(text);
            }
        }

        public static void ClearLog()
        {
            if (File.Exists(_strLogFileName))
            {
                File.Delete(_strLogFileName);
            }
        }

        /// <summary>
        /// Returns true for Exception, Assertion, General and Debug; any other level is dropped.
        /// </summary>
        private static bool _bDebugOn(DebugLevel dl)
        {
            switch (dl)
            {
                case DebugLevel.Exception:
                case DebugLevel.Assertion:
                case DebugLevel.General:
                case DebugLevel.Debug:
                    return true;
                default:
                    return false;
            }
        }

        private static bool _bDebugRegionOn(DebugRegion region)
        {
            switch (region)
            {
                case DebugRegion.General:
                    return true;
                default:
                    return false;
            }
        }
        private static bool _DEBUG = true;
        private static bool _bFile = true;

        private static string _strLogFileName = "CAMConvertPP.log";
    }

    public class GraphicButtonAcceptDenyMonitor
    {
        private const string ID_ButtonAccept = "AcceptLayout";
        private const string ID_ButtonCancel = "CancelLayout";

        public delegate void OnGraphicButtonAccept(bool bAccept);
        public event OnGraphicButtonAccept Accept;

        GraphicButtonMonitor _graphicButtonMonitor;

        public GraphicButtonAcceptDenyMonitor()
        {
            _graphicButtonMonitor = new GraphicButtonMonitor();
            _graphicButtonMonitor.Add(ID_ButtonAccept, ppImages.layoutmode_accept_80); 
            _graphicButtonMonitor.Add(ID_ButtonCancel, ppImages.layoutmode_cancel_80); 
            _graphicButtonMonitor.Clicked += new GraphicButtonMonitor.OnClicked(_graphicButtonMonitor_Clicked);
        }

        /// <summary>
        /// Ids other than the two registered ones raise nothing, and with no Accept subscriber no
        /// click is reported.
        /// </summary>
        void _graphicButtonMonitor_Clicked(string id)
        {
            if (Accept != null)
            {
                if( id == ID_ButtonAccept ) 
                {
                    Accept(true);
                }

                if (id == ID_ButtonCancel)
                {
                    Accept(false);
                }
            }
        }        
    }

    internal class GraphicButtonData
    {
        public string Id;
        public System.Drawing.Point Location;
        public System.Drawing.Bitmap Bmp;

        /// <summary>
        /// Hit-test area for mouse clicks; it takes the bitmap's size, so Bmp must be set before
        /// this is read.
        /// </summary>
        public System.Drawing.Rectangle Client
        {
            get
            {
                return new System.Drawing.Rectangle(Location, Bmp.Size);
            }
        }

        public GraphicButtonData(string id, System.Drawing.Bitmap bmp)
        {
            Id = id;
            Bmp = bmp;
        }

        public GraphicButtonData(string id, System.Drawing.Point pt, System.Drawing.Bitmap bmp)
        {
            Id = id;
            Location = pt;
            Bmp = bmp;
        }
    }

    public class GraphicButtonMonitor
    {
        public delegate void OnClicked(string id);
        public event OnClicked Clicked;

        List<GraphicButton> _listButton;
        List<GraphicButtonData> _listData;

        /// <summary>
        /// start() subscribes to the graphics control at once, so a document window holding a
        /// GraphicControl must already be open; SearchDocumentGraphicContorl returns null
        /// otherwise, and start does not check for that.
        /// </summary>
        public GraphicButtonMonitor()
        {
            _listButton = new List<GraphicButton>();
            _listData = new List<GraphicButtonData>();
            start();
        }

        public void Add(string id, System.Drawing.Bitmap bmp)
        {
            GraphicButtonData gbd = new GraphicButtonData(id, bmp);

            // Buttons stack downwards: the first sits at (20, 100) and each next one 20 pixels
            // below the previous bitmap, so after a 60-pixel-high first bitmap the second lands at
            // (20, 180).
            if (_listData.Count == 0)
            {
                gbd.Location = new System.Drawing.Point(20, 100);
            }
            else
            {
                GraphicButtonData bdPre = _listData[_listData.Count - 1];
                gbd.Location = new System.Drawing.Point(bdPre.Location.X, bdPre.Location.Y + bdPre.Client.Height + 20);
            }

            GraphicControl gc = SearchDocumentGraphicContorl();
            // The button is added to the control and tracked in the two parallel lists, which
            // stop() uses to remove it again.
            GraphicButton gb = gc.Buttons.Add(id, gbd.Location.X, gbd.Location.Y, bmp);
            _listData.Add(gbd);
            _listButton.Add(gb);
        }

        private void start()
        {
            GraphicControl gc = SearchDocumentGraphicContorl();
            gc.MouseClick += new System.Windows.Forms.MouseEventHandler(gc_MouseClick);
            gc.GraphicButtonClicked += new Action<GraphicButton>(gc_GraphicButtonClicked);
            gc.SizeChanged += new EventHandler(gc_SizeChanged);
        }

        private void stop()
        {
            GraphicControl gc = SearchDocumentGraphicContorl();
            if (gc != null)
            {
                for (int ind = 0; ind < _listButton.Count; ind++)
                {
                    gc.Buttons.Remove(_listButton[ind]);
                }
                _listButton.Clear();
                _listData.Clear();
                // Removing a newly created delegate works because delegates compare equal when
                // they wrap the same method on the same instance.
                gc.MouseClick -= new System.Windows.Forms.MouseEventHandler(gc_MouseClick);
                gc.GraphicButtonClicked -= new Action<GraphicButton>(gc_GraphicButtonClicked);
                gc.SizeChanged -= new EventHandler(gc_SizeChanged);
            }
        }

        /// <summary>
        /// Reports the id first and then tears everything down, so subscribers run while the
        /// buttons still exist; no further clicks are seen afterwards.
        /// </summary>
        private void ClickUserGraphicButton(string id)
        {
            if (Clicked != null)
            {
                Clicked(id);
            }

            stop();
        }

        /// <summary>
        /// Unlike the mouse hit-test path, a click reported by the control itself raises Clicked
        /// without calling stop(), so the buttons stay on screen.
        /// </summary>
        void gc_GraphicButtonClicked(GraphicButton obj)
        {
            if (Clicked != null)
            {
                Clicked(obj.Id);
            }
        }

        void gc_SizeChanged(object sender, EventArgs e)
        {
        }

        void gc_MouseClick(object sender, MouseEventArgs e)
        {
            for (int ind = 0; ind < _listData.Count; ind++)
            {
                GraphicButtonData bd = _listData[ind];
                // ClickUserGraphicButton calls stop(), which clears _listData, so the loop ends
                // after the first button hit.
                if (bd.Client.Contains(e.Location))
                {
                    ClickUserGraphicButton(bd.Id);
                }
            }
        }

        /// <summary>
        /// Scans UIEnvironment.Windows in order and returns the GraphicControl of the first
        /// document window that has one, or null when none does.
        /// </summary>
        private GraphicControl SearchDocumentGraphicContorl()
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window is DocumentWindow)
                {
                    if (window.Control is GraphicControl)
                    {
                        return window.Control as GraphicControl;
                    }
                }
            }
            return null;
        }
    }
}
