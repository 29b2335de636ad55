/*
 * Validates and runs the export of converted robot paths to RAPID module files, and opens the
 * template and export settings dialogs. Export checks its preconditions in order: open station,
 * imported paths, template file, generator settings, converted robot paths and per-program
 * conversion state. It then points the generator's output folder at the controller's HOME
 * directory, checks names through CheckDuplicateName and existing .mod files through CheckFolder,
 * and calls Generate. All state is read from and written to the shared singletons
 * CAMConvertMainDatas, UIItems and UICAMConverterSettings.
 */
using DRAVEVIO.Robotics.AppFx;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
	internal class ExportEntity
	{
		private static void AddToNameTypeList(List<NameType> nameList, string name, string type)
		{
			nameList.Add(new NameType(name, type));
		}
		/// <summary>
		/// Collects each name the generated code declares, paired with its kind, and hands the list
		/// to RASyntaxChecker.CheckDuplicateName. The list holds the fixed group and path prefixes,
		/// the work object, each tool data name, the main module and routine names, ten fixed speed
		/// data names, the user speed list and the zone list. Export treats an empty returned
		/// string as no clash and any other text as the message to show.
		/// </summary>
		public static string CheckDuplicateName(bool vcMode)
		{
			List<NameType> list = new List<NameType>();
			List<ToolMapping> toolMappingList = CAMConvertMainDatas.Instance.ToolSetup.ToolMappingList;
			PathConvertSettings convertSettings = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings();
			ExportEntity.AddToNameTypeList(list, "Group_", "Group");
			ExportEntity.AddToNameTypeList(list, "Path_", "Path");
			ExportEntity.AddToNameTypeList(list, convertSettings._robotConfigSettings.WorkObject.Name, "Work Object");
			using (List<ToolMapping>.Enumerator enumerator = toolMappingList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ToolMapping current = enumerator.Current;
					NameType item = new NameType
					{
						Name = current.ToolDataName,
						Type = "Tool Data"
					};
					list.Add(item);
				}
			}
			NameType moduleEntry = new NameType
			{
				Name = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName,
				Type = "Main Module Name"
			};
			list.Add(moduleEntry);
			NameType routineEntry = new NameType
			{
				Name = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.RoutineName,
				Type = "Main Routine Name"
			};
			list.Add(routineEntry);
			ExportEntity.AddToNameTypeList(list, "vCN1", "Speed Data");
			ExportEntity.AddToNameTypeList(list, "vCN2", "Speed Data");
			ExportEntity.AddToNameTypeList(list, "vCN3", "Speed Data");
			ExportEntity.AddToNameTypeList(list, "vCN4", "Speed Data");
			ExportEntity.AddToNameTypeList(list, "vCN5", "Speed Data");
			ExportEntity.AddToNameTypeList(list, "vCN6", "Speed Data");
			ExportEntity.AddToNameTypeList(list, "vCN7", "Speed Data");
			ExportEntity.AddToNameTypeList(list, "vCN8", "Speed Data");
			ExportEntity.AddToNameTypeList(list, "vCN9", "Speed Data");
			ExportEntity.AddToNameTypeList(list, "vCN10", "Speed Data");
			using (List<Speedinfo>.Enumerator speedEnumerator = UICAMConverterSettings.Instance.Options.SpeedList.GetEnumerator())
			{
				while (speedEnumerator.MoveNext())
				{
					Speedinfo speed = speedEnumerator.Current;
					ExportEntity.AddToNameTypeList(list, speed.Name, "Speed Data");
				}
			}
			using (List<Zoneinfo>.Enumerator zoneEnumerator = UIItems.Instance.Generator.ZoneList.GetEnumerator())
			{
				while (zoneEnumerator.MoveNext())
				{
					Zoneinfo zone = zoneEnumerator.Current;
					ExportEntity.AddToNameTypeList(list, zone.Name, "Zone Data");
				}
			}
			return RASyntaxChecker.CheckDuplicateName(list);
		}
		public static void ShowTemplateFrm(RapidGenerator generator)
		{
			if (!StationEntity.CheckStation())
			{
				MessageBox.Show(Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST);
				return;
			}
			FrmExportTemplate frmExportTemplate = new FrmExportTemplate(generator);
			frmExportTemplate.ShowDialog();
		}
		public static void ShowSettingFrm(RapidGenerator generator)
		{
			if (!StationEntity.CheckStation())
			{
				MessageBox.Show(Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST);
				return;
			}
			// Settings need imported paths, so a null or empty path collection list stops here
			// with a warning.
			if (CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList == null || CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList.Count == 0)
			{
				MessageBox.Show(Resources.TXT_WARNING_NO_IMPORT);
				return;
			}
			FrmExportSettings frmExportSettings = new FrmExportSettings(generator)
			{
				StationSetting = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings,
				ToolNames = (from item in CAMConvertMainDatas.Instance.ToolSetup.ToolMappingList
				select item.ToolDataName).ToList<string>()
			};
			// Only an OK result marks the export configuration node as complete and refreshes the
			// VC simulation data; cancelling leaves both untouched.
			if (frmExportSettings.ShowDialog() == DialogResult.OK)
			{
				CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.Status = NodeStatus.Right;
				CAMConvertMainDatas.Instance.RobotGroupRoot.UpdateVCSimData(null);
			}
		}
		/// <summary>
		/// Creates the folder when it is missing, so a new folder gives true; any .mod file already
		/// there gives false, which Export uses to ask for confirmation through FrmCheckFolder.
		/// </summary>
		public static bool CheckFolder(string path)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			string[] files = Directory.GetFiles(path, "*.mod");
			return files.Length <= 0;
		}
		/// <summary>
		/// Each failed precondition shows its warning and returns that same text; every later exit,
		/// whether cancelled by the user, stopped by a name clash or completed, returns null.
		/// </summary>
		public static string Export(PathConvertSettings settings)
		{
			string text = string.Empty;
			RapidGenerator generator = UIItems.Instance.Generator;
			if (!StationEntity.CheckStation())
			{
				text = Resources.TXT_WARNING_PLEASE_OPEN_STATION_FIRST;
				MessageBox.Show(text);
				return text;
			}
			if (CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList == null || CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList.Count == 0)
			{
				text = Resources.TXT_WARNING_NO_IMPORT;
				MessageBox.Show(text);
				return text;
			}
			if (string.IsNullOrWhiteSpace(generator.TemplateFileName))
			{
				text = Resources.TXT_WARNING_EXPORT_TEMPLATE_ERROR;
				MessageBox.Show(text);
				return text;
			}
			string settingsError = ExportSettingHelper.CheckSettings(generator);
			if (settingsError != null)
			{
				MessageBox.Show(settingsError);
				return settingsError;
			}
			if (CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.RobotPath.Count == 0)
			{
				text = Resources.TXT_WARNING_EXPORT_CONVERT_ERROR;
				MessageBox.Show(text);
				return text;
			}
			// A program is listed as not ready when any of its operations has not been converted
			// or it includes an expired operation; each such program name goes on its own line.
			bool allReady = true;
			string notReadyMessage = Resources.TXT_WARNING_EXPORT_SOME_OPERATION_NOT_READY + '\n';
			foreach (ProgramGroup program in CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist)
			{
				bool allConverted = true;
				foreach (Operation operation in program.Operationlist)
				{
					if (!operation.HasConvert())
					{
						allConverted = false;
						break;
					}
				}
				if (!allConverted || program.IsExpiredOperationIncluded())
				{
					notReadyMessage = notReadyMessage + "\n" + program.Name;
					allReady = false;
				}
			}
			// Answering Yes to the not-ready list ends the export with null; No, or having no
			// unready programs, lets it continue.
			if (!allReady && MessageBox.Show(notReadyMessage, Resources.Export, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				return null;
			}
			StationSetting robotConfigSettings = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings;
			RsIrc5Controller controller = robotConfigSettings.Robot.Task.Parent as RsIrc5Controller;
			// The output root is the controller system's HOME folder, and the module gets a
			// subfolder named after the module name, e.g. module name "MainMod" gives
			// SystemPath/HOME/MainMod.
			UIItems.Instance.Generator._ExportSettings.exportBaseAtts._fileFord = Path.GetFullPath(Path.Combine(controller.SystemPath, "HOME"));
			string moduleDir = Path.Combine(UIItems.Instance.Generator._ExportSettings.exportBaseAtts._fileFord, UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName);
			// The folder check runs before the duplicate check, so the module folder is created
			// even when a name clash then aborts the export.
			bool noModFiles = ExportEntity.CheckFolder(moduleDir);
			string duplicateMessage = ExportEntity.CheckDuplicateName(false);
			if (duplicateMessage != string.Empty)
			{
				MessageBox.Show(duplicateMessage);
				return null;
			}
			if (!noModFiles)
			{
				FrmCheckFolder frmCheckFolder = new FrmCheckFolder();
				// With .mod files already present, generation runs only if the FrmCheckFolder
				// dialog returns Yes.
				if (frmCheckFolder.ShowDialog() == DialogResult.Yes)
				{
					ExportEntity.Generate(moduleDir);
				}
			}
			else
			{
				ExportEntity.Generate(moduleDir);
			}
			return null;
		}
		/// <summary>
		/// Builds the RAPID code from the station settings, robot group data and custom speed list,
		/// then shows the text from ExportHelper.ExportResult with the export folder in a result
		/// dialog.
		/// </summary>
		private static void Generate(string exportDir)
		{
			StationSetting robotConfigSettings = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings;
			UIItems.Instance.Generator.GenerateRapid(robotConfigSettings, CAMConvertMainDatas.Instance.RobotGroupRoot.RgData, UICAMConverterSettings.Instance.Options.CustomSpeedList);
			string text = ExportHelper.ExportResult(UIItems.Instance.Generator);
			FrmExportResult frmExportResult = new FrmExportResult(text, exportDir);
			frmExportResult.ShowDialog();
		}
	}
}
