/*
 * Turns robot path data into RAPID module files (.mod) on disk, either as one main module that
 * holds every instruction or as a main module plus one or more sub modules per operation. Each
 * public generation call first runs Init, which resets the shared per-run state: the unique work
 * object, tool data, process parameter and speed lists, the event-module copy list, the exported
 * and target file lists, and the running current-speed name in exportUserLocalAtts. The call then
 * scans every operation to fill those unique lists and turns each operation into instruction lines
 * with pvPrepareRapidProgram. The Save methods write those lines, taking declarations from the
 * shared lists and section text from the loaded rule library. The split mode and the per-file
 * limit come from the export settings, and every returned entry is a module name without folder or
 * extension.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
	/// <summary>
	/// Fields marked NonSerialized hold per-run results that Init rebuilds, so they are not
	/// persisted with the settings.
	/// </summary>
	[Serializable]
	public class RapidGenerator
	{
		/// <summary>
		/// Prefix for generated speed names; PrepareSpeedList appends the first unused counter,
		/// giving vNC1, vNC2 and so on.
		/// </summary>
		public const string kSpeedPrefix = "vNC";
		/// <summary>
		/// Name given to the zone built by CreateCustomizedZone.
		/// </summary>
		public const String kCustomizedZoneName = "customized_zone";
		/// <summary>
		/// Persistent export settings; GenerateRapid reads and writes these directly, while
		/// GenerateVCRapid works on a clone.
		/// </summary>
		public ExportSettings _ExportSettings = new ExportSettings();

		[NonSerialized, XmlIgnore]
		private List<string> _listExportFiles;
		/// <summary>
		/// Module names written by the last generation call; Init clears this list rather than
		/// replacing it, and both generation methods return this same instance.
		/// </summary>
		public List<String> ListExportFiles
		{
			get
			{
				return _listExportFiles;
			}

		}
		/// <summary>
		/// Event names whose .mod files the main-module writers copy next to the main module;
		/// pvPrepareRapidProgram adds each name once.
		/// </summary>
		[NonSerialized, XmlIgnore]
		private List<string> _listCopyFiles;
		/// <summary>
		/// Names of the per-sub-module target definition files, which split mode appends after all
		/// other entries in the export list.
		/// </summary>
		[NonSerialized]
		private List<string> _listTtargetFiles;

		/// <summary>
		/// Rule library loaded by Init from the template file; it supplies the section text and
		/// section line counts used by every writer.
		/// </summary>
		[NonSerialized, XmlIgnore]
		private ExportRuleLibrary _ruleLibrary;

		private string _templateFileName;
		
		private String _templateDir;
		
		private List<Zoneinfo> _zoneList;
		
		private StationSetting _stationSetting;
		
		[NonSerialized, XmlIgnore]
		private List<Speedinfo> _speedList;
		
		/// <summary>
		/// Filled by AddWorkObject, which skips wobj0 and names already present.
		/// </summary>
		[NonSerialized, XmlIgnore]
		private List<WorkObjectInfo> _wobjInfoList; // all the unique workobjs across all programs.
		
		[NonSerialized, XmlIgnore]
		private List<MachToolDataInfo> _toolInfoList;  // all the unique tooldata across all programs.
		
		/// <summary>
		/// Running state shared while writing: current speed name, first and last operation flags,
		/// split count and the current sub module and routine names. BuildKeyWords reads it, so it
		/// must be updated before each file is written.
		/// </summary>
		[NonSerialized, XmlIgnore]
		private ExportUserLocalAtts exportUserLocalAtts = new ExportUserLocalAtts();

		/// <summary>
		/// Unique (behaviour, value) pairs taken from the instructions' UDE attributes and written
		/// as process parameter declarations.
		/// </summary>
		[NonSerialized, XmlIgnore]
		private List<ProcessParameter> _processParameterList;

		/// <summary>
		/// Defaults to splitting by line count (MaxType 0) with a limit of 2000 lines per file.
		/// </summary>
		public RapidGenerator()
		{
			_ExportSettings.exportUserDefinedAtts.Max = 2000;
			_ExportSettings.exportUserDefinedAtts.MaxType = 0;
		}
		
		public string TemplateDir {
			get {
				return _templateDir;
			}
			// Setting the folder creates it if absent and scans its *.xml files for a usable rule
			// library.
			set {
				_templateDir = value;
				string templateDir = this.TemplateDir;
				if (!Directory.Exists(templateDir))
				{
					Directory.CreateDirectory(templateDir);
				}
				
				string[] list = Directory.GetFiles(templateDir, "*.xml");
				foreach(string item in list)
				{
					if (ExportRuleLibraryBuilder.CheckExportLibrary(item))
					{
						// Only the file name is kept, and the first XML
						// file in the folder that passes the library check becomes the template.
						// If none passes, the template name is left unchanged.
						this.TemplateFileName = Path.GetFileName(item);
						return;
					}
				}
				
			}
		}
		
		public string BaseDir
		{
			get;
			set;
		}

		public string TemplateFileName
		{
			get
			{
				// A null name falls back to the default library file name, which is then cached in
				// the field.
				if (_templateFileName == null)
				{
					_templateFileName = "Default_Export_Rules_Library.xml";
				}
				return _templateFileName;
			}
			set
			{
				_templateFileName = value;
			}
		}

		[XmlIgnore]
		public string EventSystemPath { get; set; }
		
		[XmlIgnore]
		public string EventUserPath { get; set; }
		
		[XmlIgnore]
		public string TemplateFullPath {
			// Path.Combine throws if TemplateDir is still null when this is read.
			get {
				return Path.Combine(this.TemplateDir, this.TemplateFileName);
			}
		}
		
		public List<Zoneinfo> ZoneList {
			get {
				// Created on first read so callers can add to it without a null check.
				if (_zoneList == null)
				{
					_zoneList = new List<Zoneinfo>();
				}
				return _zoneList;
			}
			set {
				_zoneList = value;
			}
		}

		private Zoneinfo CreateCustomizedZone()
		{
			// Builds a zone with fixed path, orientation and axis sizes under the name
			// kCustomizedZoneName.
			return new Zoneinfo() { Name = kCustomizedZoneName, PathTcpPath = 1.0, PathOrientation = 15.0, PathExiAxis = 15.0, Orientation = 1.5, LinearAxis = 15.0, RotatingAxis = 1.5 };
		}

		public void AddCustomizedZone()
		{
			// Appends a new zone on every call; no check is made for an existing zone of the same
			// name.
			ZoneList.Add(CreateCustomizedZone());
		}

		/// <summary>
		/// Every character other than ASCII letters, digits and underscore becomes an underscore,
		/// e.g. "part-1.cnc" gives module Main_part_1_cnc, sub module Sub_part_1_cnc and sub
		/// routine SubPath_part_1_cnc.
		/// </summary>
		public void SetCNCFileName(string filename)
		{
			string charFilter = filename;
			for(int i = 0; i < charFilter.Length; i++)
			{
				if (!(charFilter[i] >= '0' && charFilter[i] <= '9') &&
				    !(charFilter[i] >= 'a' && charFilter[i] <= 'z') &&
				    !(charFilter[i] >= 'A' && charFilter[i] <= 'Z') &&
				    charFilter[i] != '_')
				{
					// Replace swaps every occurrence of the offending character at once and keeps
					// the length unchanged, so index i stays valid for the rest of the loop.
					charFilter = charFilter.Replace(charFilter[i], '_');
				}
			}
			_ExportSettings.exportUserDefinedAtts.ModuleName = "Main_" + charFilter;
			
			_ExportSettings.exportUserDefinedAtts.RoutineName = "Main";
			_ExportSettings.exportUserDefinedAtts.SubModuleName = "Sub_" + charFilter;
			_ExportSettings.exportUserDefinedAtts.SubRoutineName = "SubPath_" + charFilter;
		}

		private ProcessParameterLibrary LoadProcessParameters()
		{
			// The file is read again on every call, so each main module write reloads it.
			string fileName = Path.Combine(TemplateDir, "ProcessParameters.xml");
			return ProcessParameterLibrary.Load(fileName);
		}

		// init all members.
		private void Init(ExportSettings exportSetting, StationSetting stationSetting, List<Speedinfo> speedList)
		{
			// Creates <_fileFord>\<ModuleName>, the folder that files go into whenever a writer is
			// called with bActiveSubPath true.
			string curDir = Path.Combine(exportSetting.exportBaseAtts._fileFord, exportSetting.exportUserDefinedAtts.ModuleName);
			if (!Directory.Exists(curDir))
			{
				Directory.CreateDirectory(curDir);
			}	
			
			// Kept for pvPrepareRapidProgram, which falls back to the station work object when an
			// operation has none.
			_stationSetting = stationSetting;

			// process robot.
				exportSetting.exportBaseAtts.RobotName = stationSetting.Robot.Name;
				// Only populated slots of ExAxisList are kept, each paired with the index at the
				// same position, so the name and index lists stay aligned; main modules activate
				// these axes in this order and deactivate them in reverse.
				exportSetting.exportBaseAtts.AxisNameList = new List<string>();
				exportSetting.exportBaseAtts.AxisIndexList = new List<int>();
				for(int i = 0; i < stationSetting.ExAxisList.Length; i++)
				{
					RsMechanicalUnit axis = stationSetting.ExAxisList[i];
					if (axis != null)
					{
						exportSetting.exportBaseAtts.AxisNameList.Add(axis.Name);
						exportSetting.exportBaseAtts.AxisIndexList.Add(stationSetting.ExAxisIndexList[i]);
					}
				}
			
			// process wobj&tooling
				// new _wobjInfoList
				_wobjInfoList = new List<WorkObjectInfo>();
				// new _toolInfoList
				_toolInfoList = new List<MachToolDataInfo>();
				
				
				// The station's own work object and base tooling enter the fresh lists first,
				// ahead of any found in the operations.
				AddWorkObject(stationSetting, stationSetting.WorkObject);
				AddToolData(stationSetting.BaseTooling);
			if (exportUserLocalAtts == null) {
				exportUserLocalAtts = new ExportUserLocalAtts();
			}
			
			// load rule library
			string fileName = TemplateFileName;
			// When the library fails to load, the rule counts and ExportTarget keep their previous
			// values; otherwise the library's reload flag overwrites ExportTarget, so the library
			// decides whether target files are written.
			_ruleLibrary = ExportRuleLibraryBuilder.BuildInitLibrary(TemplateDir, fileName);
			if (_ruleLibrary != null)
			{
				ExportSettingsHelper.UpdateValues(exportSetting.exportRuleLibraryAtts, _ruleLibrary);
				exportSetting.exportUserDefinedAtts.ExportTarget = _ruleLibrary.GetReloadFlag();
			}

			// process speed
			_speedList = speedList;
			// Clearing and then testing means each run always starts with the default speed name
			// from the base settings as the current speed.
			exportUserLocalAtts._strCurSpeed = string.Empty;
			if(exportUserLocalAtts._strCurSpeed == string.Empty)
			{
				exportUserLocalAtts._strCurSpeed = exportSetting.exportBaseAtts._strdefaultSpeed;   
			}
			// Cleared rather than replaced, so a reference taken earlier from ListExportFiles sees
			// the new run's results.
			if (_listExportFiles == null)
			{
				_listExportFiles = new List<string>();
			} else {
				_listExportFiles.Clear();
			}
			if (_listCopyFiles == null)
			{
				_listCopyFiles = new List<string>();
			} else {
				_listCopyFiles.Clear();
			}
			if (_listTtargetFiles == null)
			{
				_listTtargetFiles = new List<string>();
			} else {
				_listTtargetFiles.Clear();
			}
			
			_processParameterList = new List<ProcessParameter>();
		}
		
		// generate specific rapids in setting directory.
		public List<string> GenerateRapid(StationSetting stationSetting, RobotGroupData group, List<Speedinfo> speedList)
		{
			Init(_ExportSettings, stationSetting, speedList);
			
			// Computed before the operation scan; in size mode this writes and deletes a sample
			// test.mod and runs the first operation through pvPrepareRapidProgram.
			_ExportSettings.exportUserDefinedAtts.MaxLineCountInSubFile = CalcMaxLineNumInSubFile(_ExportSettings, group);
			
			// build additional info
			foreach(ProgramGroupData program in group.PathCollectionList)
			{
				// Every distinct work object, tool and process parameter across all programs is
				// collected before any file is written, because the main module declares them
				// ahead of the instructions.
				foreach(OperationData op in program.OperationDataList)
				{
					if (op.WorkObject != null)
					{
						AddWorkObject(stationSetting, op.WorkObject);
					}
					if (op.ToolData != null)
					{
						AddToolData(op.ToolData);
					}
					
					AddProcessParameters(op.RobotPath);
				}
				if (program.ToolData != null)
				{
					AddToolData(program.ToolData);
				}
			}

			// Adds the user speed and, unless it is forced, a generated entry for each distinct
			// speed on the group path.
			pvPrepareRapidSpeed(group.RobotPath, _ExportSettings);
			
			// -- main flow
			// generate rapids for operations.
			if (!_ExportSettings.exportUserDefinedAtts.Split)
			{
				List<string> _listInstructionText = new List<string>();

				// Dic maps a running line index across all operations to that line's target
				// definitions; index ends as the total number of registered lines.
				Dictionary<int, List<string>>  Dic = new Dictionary<int, List<string>>();
				var index = 0;
				
				// prepare all content needed in routine
				group.PathCollectionList.ForEach(program => 
				                                 {
				                                 	Dictionary<int, List<string>> instotargetDic = new Dictionary<int, List<string>>();
				                                 	int lineNumber = 0;
				                                 	
				                                 	program.OperationDataList.ForEach(op => { // Lambda expression list all RAPID instruction to be pass in and append to the list.
				                                 	                                  	_listInstructionText.AddRange(pvPrepareRapidProgram(program, op, _ExportSettings, out instotargetDic, out lineNumber));
				                                 	
				                                 	for(int i = 0; i < lineNumber; i++)
				                                 	{
				                                 		// Each operation's local keys 0..lineNumber-1 are
				                                 		// renumbered into Dic so later operations continue
				                                 		// after earlier ones, e.g. operations with 5 and 3
				                                 		// registered lines fill keys 0 to 7.
				                                 		Dic.Add(index, instotargetDic[i]);
				                                 		index++;
				                                 	}});
				                                 });
				
				// Every instruction goes into the single main module, written into the ModuleName
				// folder together with the copied event modules.
				_listExportFiles.AddRange(SaveMainRapidFileWithPaths(_listInstructionText, _ExportSettings, true));
				
				if(_ExportSettings.exportUserDefinedAtts.ExportTarget) {
					// The separate target module receives the definitions in Dic in key order.
					_listExportFiles.AddRange(pvSaveTargetProgramToFile(Dic, index, _ExportSettings, true, _ExportSettings.exportUserDefinedAtts.TargetFileName));
				}
			} else {
				// prepare the home routine
				List<string> homeInstruction = new List<string>();
				List<string> homeTargetDeclare = new List<string>();
				
				// prepare all content needed in routine
				for(int i = 0; i < group.PathCollectionList.Count; i++)
				{
					ProgramGroupData program = group.PathCollectionList[i];
					string pStr = program.ProgName;
					// Program names are expected as a word, a space and an integer, e.g. "Program
					// 3" gives 3; a second token that is not an integer makes the whole call
					// return null, leaving any sub files already written on disk.
					pStr = pStr.Split(' ')[1];
					int p = 0;
					if (!int.TryParse(pStr, out  p))
						return null;
					for(int k = 0; k < program.OperationDataList.Count; k++)
					{
						// The flags mark only the first operation of the first program and the
						// last operation of the last program; BuildKeyWords reads them for the
						// files written next.
						exportUserLocalAtts.FirstOperation = (i == 0) && (0 == k);
						exportUserLocalAtts.EndOperation = (group.PathCollectionList.Count - 1 == i && (program.OperationDataList.Count - 1 == k));
						OperationData op = program.OperationDataList[k];
						string oStr = op.OperationName;
						oStr = oStr.Split(' ')[1];
						int o = 0;
						if (!int.TryParse(oStr, out  o))
							return null;
						// E.g. program 3, operation 12 gives Group_003_012_, to which
						// pvSaveSubProgramToFile appends a three-digit chunk number.
						string operationModuleName = "Group_" + p.ToString("000")+"_"+o.ToString("000") + "_";
						Dictionary<int, List<string>> instotargetDic;
						int lineNumber;
						List<string> InstructionText = pvPrepareRapidProgram(program, op, _ExportSettings, out instotargetDic, out lineNumber);
						
						// save a sub file.
						// 为了便于操作，将工艺头和工艺尾提出来，放到Main file.
						if (InstructionText != null && InstructionText.Count > 0)
						{
							// A first or last line containing HP is moved out: the line goes to
							// homeTargetDeclare and the first target definition registered for it
							// goes to homeInstruction. Lines are blanked rather than removed so
							// every instruction keeps its index, which pvSaveSubProgramToFile uses
							// to look up target definitions.
							string protHead = InstructionText[0];
							// 如果首行第一条是工艺头配置语句，则提取出来。
							if (protHead.Contains("HP"))
							{
								homeTargetDeclare.Add(protHead);
								if (instotargetDic[0] != null)
								{
									homeInstruction.Add(instotargetDic[0][0]);
									instotargetDic[0][0] = string.Empty;
								}
								InstructionText[0] = string.Empty;
							}
							
							string protEnd = InstructionText[InstructionText.Count-1];
							// 如果最后一条是工艺尾配置语句，则提取出来。
							if (protEnd.Contains("HP"))
							{
								homeTargetDeclare.Add(protEnd);
								if (instotargetDic[instotargetDic.Count-1] != null)
								{
									homeInstruction.Add(instotargetDic[instotargetDic.Count-1][0]);
									instotargetDic[instotargetDic.Count-1][0] = string.Empty;
								}
								InstructionText[InstructionText.Count-1] = string.Empty;
							}

						}
						_listExportFiles.AddRange(pvSaveSubProgramToFile(operationModuleName, InstructionText, instotargetDic, _ExportSettings, true));
					}
				}
				
				// Counts every sub module written for all operations;
				// SaveMainRapidFileWithoutPaths sets the same value before building its keywords.
				exportUserLocalAtts._SplitNum = _listExportFiles.Count;
				// The main module goes to the front of the list. Because the arguments are passed
				// in this order, inside SaveMainRapidFileWithoutPaths the extracted HP lines
				// arrive as homeInstruction and their target definitions as homeTargetDeclare.
				_listExportFiles.InsertRange(0, SaveMainRapidFileWithoutPaths(homeTargetDeclare, homeInstruction, _ExportSettings, true));
				// Target definition files come last, after the main module, the sub modules and
				// the copied event modules.
				_listExportFiles.AddRange(_listTtargetFiles);
			}
			
			return _listExportFiles;
		}
		
		public List<string> GenerateVCRapid(StationSetting stationSetting, ProgramGroupData program, List<Speedinfo> speedList,string filePath,string mname,string rname)
		{
			// The clone takes the output folder change and the VC simulation values, so the
			// persistent settings stay as they were.
			ExportSettings settings = ExportSettingsHelper.Clone(this._ExportSettings);
			settings.exportBaseAtts._fileFord = filePath;
			Init(settings, stationSetting, speedList);
			List<string> homeInstruction = new List<string>();
			List<string> homeTargetDeclare = new List<string>();

			foreach(OperationData op in program.OperationDataList)
			{
				if (op.WorkObject != null)
				{
					AddWorkObject(stationSetting, op.WorkObject);
				}
				if (op.ToolData != null)
				{
					AddToolData(op.ToolData);
				}
				
				AddProcessParameters(op.RobotPath);
			}
			if (program.ToolData != null)
			{
				AddToolData(program.ToolData);
			}

			pvPrepareRapidSpeed(program.RobotPath, settings);

			ExportSettingsHelper.updateValuesforVCSimulation(settings.exportUserDefinedAtts,mname,rname);
			// Each backslash in the folder path is doubled, e.g. C:\out becomes C:\\out.
			settings.exportUserDefinedAtts.FileFord = filePath.Replace("\\","\\\\");
			// No group is passed; the group argument is read only when MaxType is not 0.
			settings.exportUserDefinedAtts.MaxLineCountInSubFile = CalcMaxLineNumInSubFile(settings, null);

			// generate the RAPID instruction of the operations.
			for(int i = 0; i < program.OperationDataList.Count; i++)
			{
				OperationData op = program.OperationDataList[i];
				// There is a single program here, so the first and last flags depend only on the
				// operation index.
				exportUserLocalAtts.FirstOperation = (0 == i);
				exportUserLocalAtts.EndOperation = (program.OperationDataList.Count - 1 == i);
				// Only the operation index names the module here, e.g. the third operation gives
				// Group_002_.
				string operationModuleName = "Group_" + i.ToString("000") + "_";
				Dictionary<int, List<string>> instotargetDic;
				int lineNumber;
				List<string> InstructionText = pvPrepareRapidProgram(program, op, settings, out instotargetDic, out lineNumber);
				
				// save a sub file.
				// 为了便于操作，将工艺头和工艺尾提出来，放到Main file.
				if (InstructionText != null && InstructionText.Count > 0)
				{
					string protHead = InstructionText[0];
					// 如果首行第一条是工艺头配置语句，则提取出来。
					if (protHead.Contains("HP"))
					{
						homeTargetDeclare.Add(protHead);
						InstructionText[0] = string.Empty;
						if (instotargetDic[0] != null)
						{
							homeInstruction.Add(instotargetDic[0][0]);
							instotargetDic[0][0] = string.Empty;
						}
					}
					
					string protEnd = InstructionText[InstructionText.Count-1];
					// 如果最后一条是工艺尾配置语句，则提取出来。
					if (protEnd.Contains("HP"))
					{
						homeTargetDeclare.Add(protEnd);
						InstructionText[InstructionText.Count-1] = string.Empty;
						if (instotargetDic[instotargetDic.Count-1] != null)
						{
							homeInstruction.Add(instotargetDic[instotargetDic.Count-1][0]);
							instotargetDic[instotargetDic.Count-1][0] = string.Empty;
						}
					}
				}
				
				// false writes the sub files straight into filePath rather than a ModuleName sub
				// folder.
				_listExportFiles.AddRange(pvSaveSubProgramToFile(operationModuleName, InstructionText, instotargetDic, settings, false));
			}

			// save the main file as rapid file.
			_listExportFiles.InsertRange(0, SaveMainRapidFileWithoutPaths(homeTargetDeclare, homeInstruction, settings, false));
			_listExportFiles.AddRange(_listTtargetFiles);
			return _listExportFiles;
		}
		
		// pre-process tooling and work object
		private void AddToolData(RsToolData tool)
		{
			// tool0 is skipped and a name already listed is not added again, so the first tool
			// seen with a given name is the one declared.
			if ((tool.Name != "tool0") && (!_toolInfoList.Exists(item => item.Name == tool.Name)))
			{
				MachToolDataInfo toolData = ExportHelper.TransRStoTool(tool);
				_toolInfoList.Add(toolData);
			}
		}
		
		private void AddWorkObject(StationSetting stationSetting, RsWorkObject wobj)
		{
			// wobj0 is skipped and duplicates are matched by name only, so the first work object
			// seen with a given name is kept.
			if ((wobj.Name != "wobj0") && (!_wobjInfoList.Exists(item => item.Name == wobj.Name)))
			{
				WorkObjectInfo wobjInfo = new WorkObjectInfo();
				wobjInfo.Name = wobj.Name;
				wobjInfo.RobotHold = wobj.RobotHold;
				wobjInfo.UserFrameProgrammed = wobj.UserFrameProgrammed;
				// When the station has a rotary table, every collected work object names it as its
				// mechanical unit.
				if(null != stationSetting.RotaryTable)
				{
					wobjInfo.MechanicalUnit = stationSetting.RotaryTable.Name;
				}
				else
				{
					wobjInfo.MechanicalUnit = string.Empty;
				}
				// Frame positions are multiplied by 1000, e.g. an X of 0.25 becomes 250.
				wobjInfo.UserFramePos = new Vector3(wobj.UserFrame.X * 1000, wobj.UserFrame.Y * 1000, wobj.UserFrame.Z * 1000);
				wobjInfo.UserFrameRotate = new Quaternion(wobj.UserFrame.RX, wobj.UserFrame.RY, wobj.UserFrame.RZ);
				wobjInfo.ObjectFramePos = new Vector3(wobj.ObjectFrame.X * 1000, wobj.ObjectFrame.Y * 1000, wobj.ObjectFrame.Z * 1000);
				wobjInfo.ObjectFrameRotate = new Quaternion(wobj.ObjectFrame.RX, wobj.ObjectFrame.RY, wobj.ObjectFrame.RZ);
				_wobjInfoList.Add(wobjInfo);
			}
		}
		
		private void AddProcessParameters(List<RobotInstructionNode> robotPath)
		{
			foreach (var robotInstruction in robotPath)
			{
				foreach (var attr in robotInstruction.UDEAttList)
				{
					// A parameter is added only if no entry already has the same behaviour and
					// value.
					if (!_processParameterList.Exists(item => item.Type == attr._UDEbehavior && item.Name == attr._value))
					{
						_processParameterList.Add(new ProcessParameter(attr._UDEbehavior, attr._value, null));
					}
				}
			}
		}
		// according the value, update the speed list.
		private void pvPrepareRapidSpeed(List<RobotInstructionNode> path, ExportSettings settings)
		{
			// child path speed
			if (null != settings.exportUserDefinedAtts.Speed)
			{
				// The user-defined speed is added on every call, with no duplicate check.
				_speedList.Add(settings.exportUserDefinedAtts.Speed);
			}
				
			// When the user speed is not forced, every distinct path speed gets a generated speed
			// entry.
			if (!settings.exportUserDefinedAtts.UseSpeed)
			{
				// adapt path speed.
				path.ForEach(item =>
				             {
				             	PrepareSpeedList(item.Speed);
				             });
			}
		}

		/// <summary>
		/// 根据eventname搜索对应的mod文件路径
		/// </summary>
		/// <param name="eventName"></param>
		/// <returns></returns>
		public string GetEventFile(string eventName)
		{
			// The system folder is checked before the user folder; e.g. event Clean is looked up
			// as <EventSystemPath>\Clean.mod, then <EventUserPath>\Clean.mod, and null means
			// neither exists.
			string baseDir = EventSystemPath+"\\"+eventName+".mod";
			if(!File.Exists(baseDir))
			{
				baseDir = EventUserPath+ "\\"+eventName+".mod";
				if(!File.Exists(baseDir))
				{
					baseDir = null;
				}
			}
			return baseDir;
		}

		// generate rapid instruction from the tool_path data.
		// 在这个函数中将UDEAtts附加在指令上最后输出，作为工艺参数。
		// 还将动态加载mod文件
		// 存储所有设置相关的句柄，用于保存target文件时构建 robtarget
		private List<string> pvPrepareRapidProgram(ProgramGroupData pgData, OperationData operationData, ExportSettings settings, out Dictionary<int, List<string>> instotarget , out int lineNumber)
		{
			List<string> _listInstructionText = new List<string>();

			// instotarget maps the index of each registered output line to its target definitions:
			// only the first line of a move instruction carries a list and every other key maps to
			// null. lineNumber ends as the number of keys.
			instotarget = new Dictionary<int, List<string>>();
			lineNumber = 0;
			//新增工艺头
			if (settings.exportUserDefinedAtts.ForceControl)
			{
				List<string> list = ExportHelper.CreateForceOprStartLines(_ruleLibrary);
				_listInstructionText.AddRange(list);
				
				foreach (var item in list) {
					// Each force-control start line is registered with no target.
					instotarget.Add(lineNumber, null);
					lineNumber++;	
				}
			}
			
			// 此处需要考虑动态加载指令的顺序，因为有的命令需要之后才能生成
			// 但是，由于是实时生成的，因此无法在最开始生成。
			// 但是由于目前中间代码的格式是程序组 -> 工件 -> 工具 -> 路径，而且不同级别的对象有不同的动态工艺属性
			// 因此目前可以统一放在路径最开始
			// 动态生成mod
			if(!string.IsNullOrEmpty(operationData.StartEventName)&& !string.IsNullOrEmpty(this.GetEventFile(operationData.StartEventName)))
			{
				// These lines load the event module, call its p_<name> procedure by late binding
				// and unload it; e.g. event Clean calls p_Clean.
				_listInstructionText.Add("Load\\Dynamic, FilePath\\File:=\"" + operationData.StartEventName +".mod\";");
				_listInstructionText.Add("%\"p_"+ operationData.StartEventName + "\"%;");
				_listInstructionText.Add("UnLoad FilePath\\File:=\"" + operationData.StartEventName + ".mod\";");

				instotarget.Add(lineNumber, null);
				lineNumber++;	
				instotarget.Add(lineNumber, null);
				lineNumber++;	
				instotarget.Add(lineNumber, null);
				lineNumber++;
				// Recorded once so the main-module writer copies the event file next to the
				// generated module.
				if (!this._listCopyFiles.Contains(operationData.StartEventName))
				{
					this._listCopyFiles.Add(operationData.StartEventName);
				}
			}

			// now consider tooling and object and don't consider speed.
			string curWobj = null;
			// The work object falls back from the operation to the station and finally to wobj0.
			if (operationData.WorkObject != null)
			{
				curWobj = operationData.WorkObject.Name;
			}
			else if (_stationSetting.WorkObject != null)
			{
				curWobj = _stationSetting.WorkObject.Name;
			}
			else
			{
				curWobj = "wobj0";
			}
			
			string curTooling = null;
			// The tool falls back to the program's tool, which must then be set.
			if (operationData.ToolData != null)
			{
				curTooling = operationData.ToolData.Name;
			}
			else
			{
				curTooling = pgData.ToolData.Name;
			}

			List<string> nonMoveList;
			MoveInstAtts moveAtts;
			List<string> moveList;
			List<string> targetList;
			// create each line.
			foreach(RobotInstructionNode item in operationData.RobotPath)
			{
				// Speed is modal: a named SpeedInfo sets it, otherwise the numeric speed is looked
				// up, and if neither gives a name the previous instruction's speed carries over.
				if (item.SpeedInfo != null)
				{
					exportUserLocalAtts._strCurSpeed = item.SpeedInfo.Name;
				}
				else
				{
					UpdateCurSpeed(item.Speed);
				}

				// non move instruction
				nonMoveList = BuildRapidInstruction.CreateNonMoveInstructionLines(item, this._ruleLibrary);
				
				_listInstructionText.AddRange(nonMoveList);
				foreach (var ele in nonMoveList) {
					instotarget.Add(lineNumber, null);
					lineNumber++;
				}
				
				// move instruction.
				moveAtts = new MoveInstAtts(exportUserLocalAtts._strCurSpeed,settings.exportUserDefinedAtts.Zone,curTooling,curWobj );
				
				try
				{
					moveList = BuildRapidInstruction.CreateMoveInstuctionLines(item, this._ruleLibrary, operationData, moveAtts);
			
					_listInstructionText.AddRange(moveList);
					
					// Move lines are registered only when targets are exported; otherwise the keys
					// and lineNumber cover only the non-move lines.
					if (settings.exportUserDefinedAtts.ExportTarget)
					{
						targetList = BuildRapidInstruction.CreateTargetDefLines(item, this._ruleLibrary, operationData);
						for(int i = 0; i < moveList.Count; i++) {
							if (i == 0)
								instotarget.Add(lineNumber, targetList);
							else
								instotarget.Add(lineNumber, null);
							lineNumber++;
						}
					}
				}
				finally
				{
					// Disposed in finally so the attributes are released even if building the
					// lines throws.
					moveAtts.Dispose();
				}
			}
			//新增工艺尾
			if (!string.IsNullOrEmpty(operationData.EndEventName) && null != this.GetEventFile(operationData.EndEventName))
			{
				_listInstructionText.Add("Load\\Dynamic, FilePath\\File:=\"" + operationData.EndEventName +".mod\";");
				_listInstructionText.Add("%\"p_"+ operationData.EndEventName + "\"%;");
				_listInstructionText.Add("UnLoad FilePath\\File:=\"" + operationData.EndEventName + ".mod\";");

				instotarget.Add(lineNumber, null);
				lineNumber++;	
				instotarget.Add(lineNumber, null);
				lineNumber++;	
				instotarget.Add(lineNumber, null);
				lineNumber++;
				if (!this._listCopyFiles.Contains(operationData.EndEventName))
				{
					this._listCopyFiles.Add(operationData.EndEventName);
				}
			}
			
			// Force-control closing lines come last, after the end event.
			if (settings.exportUserDefinedAtts.ForceControl)
			{
				List<string> list = ExportHelper.CreateForceOprEndLines(_ruleLibrary);
				_listInstructionText.AddRange(list);
				
				foreach (var item in list) {
					instotarget.Add(lineNumber, null);
					lineNumber++;	
				}
			}

			return _listInstructionText;
		}
		
		// 根据传入的速度值，查询是否已经存在该速度对应的speed object.
		// 如果不存在，生成一个新的speed object，放入到list中。
		private void PrepareSpeedList( double speedVal)
		{
			// Speeds below 0.001 count as zero and get no speed entry.
			if(speedVal < 0.001)
			{
				// ignore these speed value.
				return;
			}
			// find if the list contains the speed with reference speed value.
			IEnumerable<Speedinfo> temp = _speedList.Where(item => Globals.AlmostEquals(item.TCP, speedVal));
			if (temp.Count() == 0)
			{
				// is does not contains the speed with reference, create a new speed.
				string name = string.Empty;
				// E.g. with vNC1 and vNC2 taken, a new speed of 150 becomes vNC3.
				int count = 1;
				while (true)
				{
					name = kSpeedPrefix + count.ToString();
					if (!_speedList.Exists(item => (item.Name == name)))
					{
						break;
					}
					count++;
				}
				Speedinfo speed = new Speedinfo(name, speedVal, 500);
				this._speedList.Add(speed);
				// A new speed becomes the current one only if no current speed is set; since Init
				// sets the default, this happens only when the default name is empty.
				if((exportUserLocalAtts._strCurSpeed) == string.Empty)
				{
					exportUserLocalAtts._strCurSpeed = speed.Name; 
				}
			}
		}
		
		private void UpdateCurSpeed(double speedVal)
		{
			if(speedVal < 0.001)
			{
				// ignore these speed value.
				return;
			}
			try
			{
				// First throws when no entry matches; the catch then keeps the previous current
				// speed.
				Speedinfo curSpeedInfo =  _speedList.First(item => Globals.AlmostEquals(item.TCP, speedVal));
				exportUserLocalAtts._strCurSpeed = curSpeedInfo.Name;
			}
			catch(Exception)
			{
				
				// ignore
			}
		}

		//计算主程序与子程序总的行数限制
		private int CalcMaxLineNumInSubFile(ExportSettings settings, RobotGroupData robotGroup)
		{
			// Total lines taken by the rule library's fixed file and routine sections, subtracted
			// from the per-file limit.
			int ruleLineNum = settings.exportRuleLibraryAtts._FileHead_Num +
			                  settings.exportRuleLibraryAtts._ProHead_Num +
			                  settings.exportRuleLibraryAtts._ProCodeHead_Num +
			                  settings.exportRuleLibraryAtts._ProCodeEnd_Num +
			                  settings.exportRuleLibraryAtts._ProEnd_Num +
			                  settings.exportRuleLibraryAtts._FileEnd_Num;
			if (settings.exportUserDefinedAtts.MaxType == 0)
			{
				// E.g. with Max 2000 and 40 rule lines, each sub file may hold 1960 instruction
				// lines.
				return settings.exportUserDefinedAtts.Max - ruleLineNum;
			} else {
				Dictionary<int, List<string>> instotargetDic;
				int lineNumber;
				// Samples the first operation of the first program; running it also updates the
				// current speed and may add event names to the copy list.
				List<string> InstructionText = pvPrepareRapidProgram(robotGroup.PathCollectionList[0], robotGroup.PathCollectionList[0].OperationDataList[0], settings,out instotargetDic, out lineNumber);
				if (InstructionText.Count > 1000)
					InstructionText = InstructionText.Take(1000).ToList();
				// The sample is written to test.mod in the output folder and deleted once its byte
				// size is known.
				string testFile = System.IO.Path.GetFullPath(Path.Combine(settings.exportBaseAtts._fileFord, "test.mod"));	
				StreamWriter sw = new StreamWriter(testFile);
				InstructionText.ForEach(item =>
				                           {
				                           	sw.WriteLine(item);
				                           });
				sw.Close();
				System.IO.FileInfo finfo = new System.IO.FileInfo(testFile);
				double byteLength = (int)finfo.Length;
				finfo.Delete();
				// Lines per KB of output, e.g. 1000 lines in 40960 bytes gives 25; with Max 20 KB
				// and 40 rule lines the result is 20 * 25 - 40 = 460.
				double proportion = 1024 * InstructionText.Count / byteLength;
				return (int)(settings.exportUserDefinedAtts.Max * proportion - ruleLineNum);
				
			}
		}
		
		// create the main file for subfiled
		private List<string> SaveMainRapidFileWithPaths(List<string> _listInstructionText, ExportSettings settings, bool bActiveSubPath)
		{
			List<string> retList = new List<string>();
			// With bActiveSubPath true the files go into the ModuleName sub folder created by
			// Init.
			string curDir = bActiveSubPath?settings.exportUserDefinedAtts.ModuleName:"";
			string curFile = System.IO.Path.GetFullPath(Path.Combine(settings.exportBaseAtts._fileFord, curDir, settings.exportUserDefinedAtts.ModuleName + ".mod"));	
			// The module name comes first in the returned list, followed by the copied event
			// names.
			retList.Insert(0, settings.exportUserDefinedAtts.ModuleName);
			
			StreamWriter sw = new StreamWriter(curFile);
			
			try
			{
				// If no keywords are built, nothing is written and an empty module file is left.
				Dictionary<string, string> keywords = WriteRapidFiles.BuildKeyWords(settings, exportUserLocalAtts);
				if (keywords.Count > 0)
				{
					 
					WriteRapidFiles.Write_MainFileHead(sw,  this._ruleLibrary, keywords);
					
					WriteRapidFiles.Write_Wobj(sw, _wobjInfoList, settings);

					WriteRapidFiles.Write_Tool(sw, _toolInfoList, settings);

					WriteRapidFiles.Write_SpeedValue(sw, _speedList, settings);
					
					WriteRapidFiles.Write_Zone(sw, settings);
					
					WriteRapidFiles.Write_ProcessParameters(sw, _processParameterList, LoadProcessParameters(), settings);
					
					// The file path definition is written only when event modules are loaded or
					// target files are exported.
					if (this._listCopyFiles.Count != 0 || settings.exportUserDefinedAtts.ExportTarget) {
						WriteRapidFiles.Write_FilepathDef(sw, settings);
					}
					
					if (settings.exportUserDefinedAtts.ForceControl)
					{
						WriteRapidFiles.Write_ForceLoadData(sw, this._ruleLibrary, keywords);
						WriteRapidFiles.Write_ForceBoolDeclare(sw, this._ruleLibrary, keywords);
						WriteRapidFiles.Write_ForceProcBeforeMainProc(sw, this._ruleLibrary, keywords);
					}
					
					WriteRapidFiles.Write_MainProHead(sw, this._ruleLibrary, keywords);
		
					// add all activations
					for(int i = 0; i < settings.exportBaseAtts.AxisNameList.Count; i++)
					{
						WriteRapidFiles.Write_AxisAct(sw, this._ruleLibrary, settings.exportBaseAtts.AxisNameList[i]);
					}
					
					WriteRapidFiles.Write_ProCodeHead(sw, this._ruleLibrary, keywords);
					if (settings.exportUserDefinedAtts.ExportTarget) {
						WriteRapidFiles.Write_LoadTargetDef(sw, settings, settings.exportUserDefinedAtts.TargetFileName);
					}

					_listInstructionText.ForEach(item =>
					                             {
					                             	// Each instruction is written with the base line
					                             	// indent.
					                             	sw.WriteLine(settings.exportBaseAtts.strLineSpace + item);
					                             });

					if (settings.exportUserDefinedAtts.ExportTarget) {
						WriteRapidFiles.Write_UnloadTargetDef(sw, settings, settings.exportUserDefinedAtts.TargetFileName);
					}
					// Axes are deactivated in reverse order of activation.
					for (int i = settings.exportBaseAtts.AxisNameList.Count-1;i >= 0 ; i--) {
						WriteRapidFiles.Write_AxisDeact(sw,this._ruleLibrary, settings.exportBaseAtts.AxisNameList[i]);
					}
					WriteRapidFiles.Write_ProCodeEnd(sw,this._ruleLibrary, keywords);

					WriteRapidFiles.Write_ProEnd(sw,  this._ruleLibrary, keywords);

					WriteRapidFiles.Write_FileEnd(sw,this._ruleLibrary, keywords);
					
					
				}
			}
			catch
			{
			}
			finally
			{
				sw.Close();
			}
			
			for(int i = 0; i < _listCopyFiles.Count; i++)
			{
				string baseDir = GetEventFile(_listCopyFiles[i]);
				if (baseDir != null)
				{
					// Each event module found is copied into the module's folder, overwriting any
					// existing copy.
					File.Copy(baseDir, System.IO.Path.GetFullPath(Path.Combine(settings.exportBaseAtts._fileFord, curDir, _listCopyFiles[i] + ".mod")),true);
				}
			}
			retList.AddRange(this._listCopyFiles);
			return retList;
		}
		
		// create the main file for non subfile approach.
		// the homeInstruction is for forcing activate main file.
		// the homeTargetDeclare is for target declaration.
		private List<string> SaveMainRapidFileWithoutPaths(List<string> homeInstruction, List<string> homeTargetDeclare, ExportSettings settings, bool bActiveSubPath)
		{
			string curDir = bActiveSubPath?settings.exportUserDefinedAtts.ModuleName:"";
			
			string curFile = System.IO.Path.GetFullPath(Path.Combine(settings.exportBaseAtts._fileFord, curDir, settings.exportUserDefinedAtts.ModuleName + ".mod"));	
			// Counts the sub modules listed so far, since the main module is only inserted into
			// the list after this returns.
			exportUserLocalAtts._SplitNum = this.ListExportFiles.Count();
			StreamWriter sw = new StreamWriter(curFile);
			try
			{
				Dictionary<string, string> keywords = WriteRapidFiles.BuildKeyWords(settings, exportUserLocalAtts);
				if (keywords.Count > 0)
				{
					WriteRapidFiles.Write_MainFileHead(sw,  this._ruleLibrary, keywords);
					
					WriteRapidFiles.Write_Wobj(sw, _wobjInfoList, settings);

					WriteRapidFiles.Write_Tool(sw, _toolInfoList, settings);

					WriteRapidFiles.Write_SpeedValue(sw, _speedList, settings);
					
					WriteRapidFiles.Write_Zone(sw, settings);

					// Each entry is written on its own line with two spaces of indent among the
					// declarations.
					foreach (var targetDecl in homeTargetDeclare) {
						sw.Write("  " + targetDecl);
						sw.Write(Environment.NewLine);
					}
					WriteRapidFiles.Write_ProcessParameters(sw, _processParameterList, LoadProcessParameters(), settings);
					
					// The main module lists the sub module names collected so far in
					// ListExportFiles.
					WriteRapidFiles.Write_SubFileNameArray(sw, this.ListExportFiles, settings);

					WriteRapidFiles.Write_SplitMainFileHead(sw,  this._ruleLibrary, keywords);
		
					if (settings.exportUserDefinedAtts.ForceControl)
					{
						WriteRapidFiles.Write_ForceLoadData(sw, this._ruleLibrary, keywords);
						WriteRapidFiles.Write_ForceBoolDeclare(sw, this._ruleLibrary, keywords);
						WriteRapidFiles.Write_ForceProcBeforeMainProc(sw, this._ruleLibrary, keywords);
					}
					
					WriteRapidFiles.Write_MainProHead(sw, this._ruleLibrary, keywords);
					// add all activations
					for(int i = 0; i < settings.exportBaseAtts.AxisNameList.Count; i++)
					{
						WriteRapidFiles.Write_AxisAct(sw, this._ruleLibrary, settings.exportBaseAtts.AxisNameList[i]);
					}

					WriteRapidFiles.Write_ProCodeHead(sw, this._ruleLibrary, keywords);
					
					// write home instruction first.

					if(homeInstruction.Count != 0)
					{
						sw.Write("  " + homeInstruction[0]);
						sw.Write(Environment.NewLine);
					}
					
					// The rule library's split body writes the calls into the sub modules.
					WriteRapidFiles.Write_SplitMainProBody(sw, this._ruleLibrary, keywords);
					
					for (int i = settings.exportBaseAtts.AxisNameList.Count-1;i >= 0 ; i--) {
						WriteRapidFiles.Write_AxisDeact(sw,this._ruleLibrary, settings.exportBaseAtts.AxisNameList[i]);
					}

					// write home instruction last.
					if(homeInstruction.Count != 0)
					{
						
						sw.Write("  " + homeInstruction[1]);
						sw.Write(Environment.NewLine);
					}
					
					WriteRapidFiles.Write_ProCodeEnd(sw,this._ruleLibrary, keywords);

					WriteRapidFiles.Write_ProEnd(sw,  this._ruleLibrary, keywords);

					WriteRapidFiles.Write_FileEnd(sw,this._ruleLibrary, keywords);
				}
			}
			catch(Exception e)
			{
				// Unlike the other writers, a failure here is logged before the stream is closed.
				Logger.AddMessage(e.Message);
			}
			finally
			{
				sw.Close();
			}
			
			List<string> retList = new List<string>();
			retList.Add(settings.exportUserDefinedAtts.ModuleName);
			// Event modules are copied the same way as for the single main module.
			for(int i = 0; i < _listCopyFiles.Count; i++)
			{
				string baseDir = GetEventFile(_listCopyFiles[i]);
				if (baseDir != null)
				{
					File.Copy(baseDir, System.IO.Path.GetFullPath(Path.Combine(settings.exportBaseAtts._fileFord, curDir, _listCopyFiles[i] + ".mod")),true);
				}
			}
			retList.AddRange(this._listCopyFiles);
			return retList;
		}
		//分割若按行数则每个行数指令集分割为一个list，若按文件大小则将每个文件分割为指定文件大小大小的list  返回放置分割后的指令集的字典和编号
		private Dictionary<int, List<string>> SplitInstructionListByLineCount(List<string> listInstructionText, int MaxLineCount)
		{
			Dictionary<int, List<string>> listInstructionTextGroupList = new Dictionary<int, List<string>>();
			
			// -1 means no limit: everything goes into one chunk.
			if (MaxLineCount == -1) {
				MaxLineCount = listInstructionText.Count;
			}
			
			int index = 0;
			int startLine = 0;
			int lineNum = MaxLineCount;
			
			do
			{
				// E.g. 2500 lines with a limit of 1000 give chunks of 1000, 1000 and 500; an empty
				// list yields one empty chunk.
				lineNum = ((startLine + MaxLineCount) < listInstructionText.Count) ? MaxLineCount : listInstructionText.Count - startLine;
				listInstructionTextGroupList.Add(index, listInstructionText.GetRange(startLine, lineNum));
				index ++;
				startLine += lineNum;
			}
			while(startLine < listInstructionText.Count);
			
			return listInstructionTextGroupList;
		}
		//分割若按行数则每个行数指令集分割为一个list，若按文件大小则将每个文件分割为指定文件大小大小的list  返回放置分割后的指令集的字典和编号
		private Dictionary<int, List<string>> SplitInstructionListByFileSize(List<string> listInstructionText, ExportSettings settings)
		{
			int MaxKbLength = settings.exportUserDefinedAtts.Max;
			Dictionary<int, List<string>> listInstructionTextGroupList = new Dictionary<int, List<string>>();
			// Limits below 10 KB are replaced by 20 KB.
			if (MaxKbLength < 10) {
				MaxKbLength = 20;
			}
			int index = 0;
			int startLine = 0;
			int lineNum = 0;
			int charLength = 0;
			
			// One KB is held back, e.g. 20 KB gives a threshold of 19456 characters, counted
			// without indentation or line breaks.
			int max = MaxKbLength * 1024 - 1024;
			for (int i = 0; i < listInstructionText.Count; i++)
			{
				charLength += listInstructionText[i].Length;
				
				// A chunk closes on the line that reaches the threshold or on the last line; an
				// empty list yields no chunks at all.
				if (charLength >= max || i == listInstructionText.Count - 1)
				{
					lineNum = i - startLine + 1;
					listInstructionTextGroupList.Add(index, listInstructionText.GetRange(startLine, lineNum));
					startLine += lineNum;
					index++;
					charLength = 0;
				}
			}
			return listInstructionTextGroupList;
		}
		
		//保存target定义指令集
		private List<string> pvSaveTargetProgramToFile(Dictionary<int, List<string>> targetDefText, int dicnumber, ExportSettings settings, bool bActiveSubPath, string filename)
		{
			List<string> retList = new List<string>();
			
			//分割后Target定义指令集不为空，否则不生成target定义文件
			if(targetDefText.Count == 0)
			{
				return retList;
			}
			
			//生成target定义子程序的文件名
			string curDir = bActiveSubPath ? settings.exportUserDefinedAtts.ModuleName : String.Empty;
			string curFile = System.IO.Path.GetFullPath(Path.Combine(settings.exportBaseAtts._fileFord, curDir, filename + ".mod"));

			
			StreamWriter sw = new StreamWriter(curFile);
			try
			{
				Dictionary<string, string> keywords = WriteRapidFiles.BuildKeyWords(settings, exportUserLocalAtts);
				
				if(keywords.Count > 0)
				{
					//进行命名格式化
					sw.WriteLine("MODULE " + settings.exportUserDefinedAtts.TargetModuleName);

					// Keys 0..dicnumber-1 are read in order, so definitions appear in the same
					// order as their instructions; null entries are skipped.
					for (int i = 0 ; i < dicnumber ; i ++)
					{
						List<string> item = targetDefText[i];
						if (item != null) {
							item.ForEach(d => {
							             	sw.WriteLine(settings.exportBaseAtts.strLineSpace + d);});
						}
					}

					sw.WriteLine("ENDMODULE");
				}
			}
			catch
			{
				
			}
			finally
			{
				sw.Close();
			}
			
			// The name is returned even if writing failed, because the file already exists on
			// disk.
			retList.Add(filename);
			
			return retList;
		}
		// save sub program into file.
	private List<string> pvSaveSubProgramToFile(string subModuleName, List<string> listInstructionText, Dictionary<int, List<string>> targets, ExportSettings settings, bool bActiveSubPath)
		{
			List<string> retList = new List<string>();
			Dictionary<int, List<string>> listInstructionTextGroupList;
			if (settings.exportUserDefinedAtts.MaxType == 0)
			{
				listInstructionTextGroupList = SplitInstructionListByLineCount(listInstructionText, settings.exportUserDefinedAtts.MaxLineCountInSubFile);
			} else {
				listInstructionTextGroupList = SplitInstructionListByFileSize(listInstructionText, settings);
			}
			// Set before building keywords so every sub file of this call sees the chunk count.
			this.exportUserLocalAtts._SplitNum = listInstructionTextGroupList.Count;
			
			int index = 0;
			for (int i = 0; i < listInstructionTextGroupList.Count; i++)
			{
				// build name for a sub module and sub routine.
				string curSubModuleName = subModuleName + i.ToString("000");
				this.exportUserLocalAtts.CurrentSubModuleName = curSubModuleName;
				this.exportUserLocalAtts.CurrentSubRoutineName = curSubModuleName.Replace("Group", "Path"); 

				string curDir = bActiveSubPath?settings.exportUserDefinedAtts.ModuleName:"";
				string curFile = System.IO.Path.GetFullPath(Path.Combine(settings.exportBaseAtts._fileFord, curDir, curSubModuleName + ".mod"));	
				
				//定义target定义文件
				string curTargetFile = System.IO.Path.GetFullPath(Path.Combine(settings.exportBaseAtts._fileFord, curDir, settings.exportUserDefinedAtts.TargetFileName + curSubModuleName + ".mod"));

				// write data into a file.
				StreamWriter sw = new StreamWriter(curFile);
				
				//new StreamWrite in which writes target define function

				StreamWriter swtarget = null;
				if (settings.exportUserDefinedAtts.ExportTarget) {
					// Each sub module has its own target file named TargetFileName plus the sub
					// module name; the name is recorded before anything is written to it.
					this._listTtargetFiles.Add(settings.exportUserDefinedAtts.TargetFileName + curSubModuleName);
					swtarget = new StreamWriter(curTargetFile);
				}
				
				try
				{
					Dictionary<string, string> keywords = WriteRapidFiles.BuildKeyWords(settings, exportUserLocalAtts);
					if(keywords.Count > 0)
					{
						WriteRapidFiles.Write_SubFileHead(sw, this._ruleLibrary, keywords);
						WriteRapidFiles.Write_SubProHead(sw, this._ruleLibrary, keywords);
						
						//write to target defin file ,formatting the name
						if(swtarget != null)
						{
							swtarget.WriteLine("MODULE " + settings.exportUserDefinedAtts.TargetModuleName + curSubModuleName);
						}
						
						//add path instructions and target define sentences to the new files with match number.
						List<string> item = listInstructionTextGroupList[i];

						// index runs across all chunks, so the n-th instruction line of the
						// operation always finds its definitions under key n in targets.
						item.ForEach(d => { 
								sw.WriteLine(settings.exportBaseAtts.strLineSpace + d);
								if(swtarget != null)
								{
									List<string> targetDecl = targets[index];
									if (targetDecl != null) {
										targetDecl.ForEach(s => {swtarget.WriteLine(settings.exportBaseAtts.strLineSpace + s);});
									}
									index ++;
								}
							});  
						if(swtarget != null)
						{
							swtarget.WriteLine("ENDMODULE");
						}
						
						WriteRapidFiles.Write_ProEnd(sw, this._ruleLibrary, keywords);

						WriteRapidFiles.Write_FileEnd(sw, this._ruleLibrary, keywords);
						// Only sub modules whose contents were actually written are returned.
						retList.Add(curSubModuleName);
					}
				}
				catch
				{
					
				}
				finally
				{
					sw.Close();
					if(swtarget != null)
					{
						swtarget.Close();
					}
				}
			}
			
			return retList;
		}
	}
}
