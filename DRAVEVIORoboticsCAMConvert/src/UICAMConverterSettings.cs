/*
 * Keeps the CAM converter's user-facing settings in one serializable object reached through the
 * static Instance: display colours, a list of XYZ offset triples, a current step number, the
 * option set, template locations and the name of the file being converted. Several getters fill in
 * values on demand. Options creates a CCOptions the first time it is read, GCodeTemplateFileName
 * falls back to the default rules file, and the template paths are rebuilt from the application
 * directory on each read. Setting FilePathName also updates FileNameWithoutExt, so the two stay in
 * step.
 */
using System.Collections.Generic;
namespace DRAVEVIO.Robotics.CAMConvert
{
    using System;
    using System.Drawing.Design;
    using DRAVEVIO.Robotics.Process;
    using DRAVEVIO.Robotics.Process.App;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using System.IO;
    using DRAVEVIO.Robotics.Math;
    using System.Drawing;
    using DRAVEVIO.Robotics.Process.UIControls;

    [Serializable]
    public class UICAMConverterSettings
    {
        public const string DefaultGCodeTemplateFileName = "ISO_GCode_Rules_Library.xml";
         private CCOptions _options;

        private Color _colorNormal = Color.Black;
        private Color _colorKey = Color.Blue;
        private List<double[]> _listOffset = new List<double[]>();
        private int _curStep;
        private string _templatePath;
        private string _GCodeTemplateFileName;
        private string _filePathName = string.Empty;
        private string _fileNameWithoutExt = string.Empty;

        private UICAMConverterSettings() { }

        private static UICAMConverterSettings instance = new UICAMConverterSettings();
        /// <summary>
        /// The getter never returns null: if no options exist yet, or null was assigned, the next
        /// read creates and stores a fresh CCOptions.
        /// </summary>
        public CCOptions Options
        {
            get 
            {
                if (_options == null)
                {
                    _options = new CCOptions();
                }

                return _options;
            }

            set { _options = value; }
        }
         public Color ColorNormal { get { return _colorNormal; } set { _colorNormal = value; } }

         public Color Colorkey
         {
             get { return _colorKey; }
             set { _colorKey = value; }
         }

         public List<double[]> ListOffset
         {
            get { return _listOffset; }
            // The setter keeps the same list object and copies the caller's elements into it, so
            // code holding the old list reference sees the new contents. The double arrays
            // themselves are shared with the caller, not copied.
            set { _listOffset.Clear(); _listOffset.AddRange(value); }
         }

         public int CurStep
         {
             get
             {
                 return _curStep;
             }
             set
             {
                 _curStep = value;
             }
         }

     

         public string ImportTemplatePath
         {
             get
             {
                 return Path.Combine(TemplatePath, Resources.TXT_IMPORT_TEMPLATE);
             }
         }
        
             
         public string TemplatePath 
         { 
           get 
           {
                return Path.Combine(MainClass.AppDir, Resources.TXT_TEMPLATEPATH);
           }

            set { _templatePath = value; } 
         }

         public string GCodeTemplateFileName
         {
             get
             {
                 // A null or empty name is replaced by DefaultGCodeTemplateFileName and stored, so
                 // later reads return the default without checking again.
                 if (string.IsNullOrEmpty(_GCodeTemplateFileName))
                 {
                     _GCodeTemplateFileName = DefaultGCodeTemplateFileName;
                 }
                 return _GCodeTemplateFileName;
             }
             set { _GCodeTemplateFileName = value; }
         }

         public string FilePathName
         {
             get
             {
                 return _filePathName;
             }
             set
             {
                 _filePathName = value;
                 // For example, assigning "jobs/part.nc" sets FileNameWithoutExt to "part".
                 FileNameWithoutExt = Path.GetFileNameWithoutExtension(_filePathName);
             }
         }
         public string FileNameWithoutExt
         {
             get
             {
                 return _fileNameWithoutExt;
             }
             set
             {
                 _fileNameWithoutExt = value;
             }
         }
         public static UICAMConverterSettings Instance
         {
             get
             {
                 return instance;
             }
             set
             {
                 // Lets a whole settings object be swapped in. Any reference taken from Instance
                 // before the swap still points at the old object.
                 instance = value;
             }
         }

         /// <summary>
         /// Appends six zeroed three-element offsets without clearing the list first, so a second
         /// call leaves twelve entries.
         /// </summary>
         public void InitOffsetList()
         {
             _listOffset.Add(new double[] { 0, 0, 0});
             _listOffset.Add(new double[] { 0, 0, 0 });
             _listOffset.Add(new double[] { 0, 0, 0 });
             _listOffset.Add(new double[] { 0, 0, 0 });
             _listOffset.Add(new double[] { 0, 0, 0 });
             _listOffset.Add(new double[] { 0, 0, 0 });
         }
    }
   
      
}
