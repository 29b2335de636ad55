/*
 * Static helpers for a robot-simulation add-in. They resolve folder paths, query and edit the
 * active station's components, attachments, IO signals, connections and property bindings, and
 * load library files into it. Most station queries start from GetStation, so with no open station
 * they return an empty list or null. Recursive walkers go down through mechanisms, groups and
 * smart components to reach nested parts. Controller helpers scan for virtual controllers, match
 * one to a station controller by normalized system id, and read RAPID data or signals from it. The
 * rest log through the shared Logger, show file dialogs that refuse empty names, check reach,
 * align parts and convert units.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using DRAVEVIOInternal.GUISupport;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
  /// <summary>
  /// Stateless; every member is static and reads the active project or the file system at call
  /// time, so results change when the open station or working directory changes.
  /// </summary>
  public class SPAHelper
  {
    /// <summary>
    /// Folder-name suffix that AppRootDirectory searches for while climbing from the working
    /// directory.
    /// </summary>
    public const string APP_NAME = "SPA_PP";
    public const double ALMOST_ZERO = 0.00001;
    public const string ROBOT_TYPE_IRB120 = "IRB120";
    public const string ROBOT_TYPE_IRB140 = "IRB140";

    #region Properties

    public static string SPAFolder
    {
      get
      {
        // Fixed absolute path ending in a backslash, so SPAComponentXMLFile can append a file name
        // directly.
        return "C:\\Program Files\\DRAVEVIO Industrial IT\\Robotics IT\\AsiMov\\";
      }
    }

    public static string SPAComponentXMLFile
    {
      get
      {
        return SPAFolder + "XML_SPAComponent.xml";
      }
    }

    public static string CurrentDirectory
    {
      get
      {
        // Reflects the process working directory at the moment of the call, not at startup.
        return Directory.GetCurrentDirectory();
      }
    }

    public static string AppRootDirectory
    {
      get
      {
        string appRootDir = string.Empty;
        appRootDir = Directory.GetCurrentDirectory();
        // Climbs one parent at a time until the path ends with APP_NAME. For example
        // "D:\src\SPA_PP\bin\Debug" becomes "D:\src\SPA_PP\bin", then "D:\src\SPA_PP", and stops
        // there. This is a suffix test, so a folder named "MySPA_PP" also matches. The test is
        // case-sensitive.
        while (!appRootDir.EndsWith(APP_NAME))
        {
          DirectoryInfo parentFolder = Directory.GetParent(appRootDir);
          // GetParent returns null above the drive root, which means no matching folder exists;
          // callers get an empty string rather than an exception.
          if (parentFolder == null)
          {
            return string.Empty;
          }

          appRootDir = parentFolder.FullName;
        }

        return appRootDir;
      }
    }

    public static string AppDataDirectory
    {
      get
      {
        string appDataDir = string.Empty;
        string appRootDir = AppRootDirectory;
        // The Data folder is a sibling of the app root: "D:\src\SPA_PP" gives "D:\src\Data\". An
        // empty root yields an empty result.
        if (appRootDir != string.Empty)
        {
          DirectoryInfo parentFolder = Directory.GetParent(appRootDir);
          appDataDir = parentFolder.FullName + "\\Data\\";
        }

        return appDataDir;
      }
    }

    public static string RSLibPathSc
    {
      get
      {
        // Same value as PPLibFolder: the library directory from AppConfiguration plus
        // "\Components\".
        return AppConfiguration.DRAVEVIOLibraryDirectory + "\\Components\\";
      }
    }

    public static string PPLibFolder
    {
      get
      {
        return AppConfiguration.DRAVEVIOLibraryDirectory + "\\Components\\";
      }
    }

    public static string PPLibFolderSc
    {
      get
      {
        // Appends a second level, giving "<library>\Components\Components\".
        return PPLibFolder + "Components\\";
      }
    }

    #endregion

    #region Helper methods for RSDK.
    /// <summary>
    ///  Get active station
    /// </summary>
    /// <returns> Station</returns>
    public static Station GetStation()
    {
      // Null when no project is open or when the active project is not a Station.
      return Project.ActiveProject as Station;
    }

    /// <summary>
    /// Reads stn.GraphicComponents with no null check, so it needs an active station. It examines
    /// top-level components only; mechanisms nested in groups or smart components are not returned.
    /// </summary>
    public static List<Mechanism> GetMechanisms(MechanismType mechType)
    {
      List<Mechanism> mechList = new List<Mechanism>();
      Station stn = GetStation();
      foreach (GraphicComponent gc in stn.GraphicComponents)
      {
        if (gc is Mechanism)
        {
          Mechanism mech = gc as Mechanism;
          if (mech.MechanismType == mechType)
          {
            mechList.Add(mech);
          }
        }
      }
      return mechList;
    }

    /// <summary>
    /// Get parts
    /// </summary>
    /// <returns>List of parts</returns>
    public static List<Part> GetParts()
    {
      // Top-level parts only, and an active station is required. GetAllPartsFromStation also finds
      // parts nested inside containers.
      List<Part> parts = new List<Part>();
      Station stn = GetStation();
      foreach (GraphicComponent gc in stn.GraphicComponents)
      {
        if (gc is Part)
        {
          Part part = gc as Part;
          parts.Add(part);
        }
      }
      return parts;
    }

    public static RsIrc5Controller GetIrc5Controller(string controllerName)
    {
      Station stn = GetStation();
      if (stn == null) return null;

      // Matches DisplayName exactly and returns the first hit. It returns null when there is no
      // station or no controller has that name.
      for (int i = 0; i < stn.Irc5Controllers.Count; i++)
      {
        if (stn.Irc5Controllers[i].DisplayName == controllerName)
        {
          return stn.Irc5Controllers[i];
        }
      }

      return null;
    }

    /// <summary>
    /// Resolves the controller by display name, then its task by exact name. It returns null if
    /// either lookup fails.
    /// </summary>
    public static RsTask GetRSTaskFromControllerTaskName(string controllerName, string rsTaskName)
    {
      RsIrc5Controller rsIrc5c = GetIrc5Controller(controllerName);

      RsTask rsTask = null;
      if (rsIrc5c != null)
      {
        foreach (RsTask tk in rsIrc5c.Tasks)
        {
          if (tk.Name == rsTaskName)
          {
            rsTask = tk;
            break;
          }
        }
      }

      return rsTask;
    }

    /// <summary>
    /// Repeats the task lookup of GetRSTaskFromControllerTaskName. An unknown controller or task
    /// leaves rsTask null, which GetRsToolDatasFromRsTask turns into an empty list.
    /// </summary>
    public static List<RsToolData> GetRsToolDatasFromControllerTaskName(string controllerName, string rsTaskName)
    {
      List<RsToolData> rsTooldatas = new List<RsToolData>();

      RsIrc5Controller rsIrc5c = GetIrc5Controller(controllerName);

      RsTask rsTask = null;
      if (rsIrc5c != null)
      {
        foreach (RsTask tk in rsIrc5c.Tasks)
        {
          if (tk.Name == rsTaskName)
          {
            rsTask = tk;
            break;
          }
        }
      }

      return GetRsToolDatasFromRsTask(rsTask);
    }

    public static List<RsToolData> GetRsToolDatasFromRsTask(RsTask rsTask)
    {
      List<RsToolData> rsTooldatas = new List<RsToolData>();

      if (rsTask != null)
      {
        // The declarations are filtered by type, and the is check guards the cast so the list
        // holds only RsToolData. A null task gives an empty list.
        RsDataDeclaration[] datas = rsTask.FindDataDeclarationsByType(typeof(RsToolData));
        foreach (RsDataDeclaration data in datas)
        {
          if (data is RsToolData)
          {
            rsTooldatas.Add(data as RsToolData);
          }
        }
      }

      return rsTooldatas;
    }

    /// <summary>
    ///  Get project object from current station
    /// </summary>
    /// <param name="objName">object name</param>
    /// <returns>ProjectObject</returns>
    public static ProjectObject GetProjectObjectFromStation(string objName)
    {
      // Searches every object GetAllObjects returns, not just top-level components, and returns
      // the first exact name match. It calls GetStation() directly, so an active station is
      // required.
      ProjectObject[] proObjList = GetStation().GetAllObjects();

      foreach (ProjectObject proObj in proObjList)
      {
        if (proObj.Name == objName)
        {
          return proObj;
        }
      }
      return null;
    }

    /// <summary>
    /// Get GC
    /// </summary>
    /// <param name="name">object name</param>
    /// <returns>GC</returns>
    public static GraphicComponent GetGCFromStationByName(string name)
    {
      // Top-level components only; the name comparison is exact and case-sensitive.
      Station stn = GetStation();
      if (stn != null)
      {
        foreach (GraphicComponent gc in stn.GraphicComponents)
        {
          if (gc.Name == name)
          {
            return gc;
          }
        }
      }

      return null;
    }

    public static List<GraphicComponentGroup> GetGCGroupsFromStation()
    {
      // Returns direct children of the station that are groups; groups nested inside other
      // containers are not included.
      Station stn = GetStation();
      List<GraphicComponentGroup> groups = new List<GraphicComponentGroup>();
      if (stn != null)
      {
        foreach (GraphicComponent gc in stn.GraphicComponents)
        {
          if (gc is GraphicComponentGroup)
          {
            groups.Add(gc as GraphicComponentGroup);
          }
        }
      }

      return groups;
    }

    public static List<Part> GetPartsFromStation()
    {
      Station stn = GetStation();
      List<Part> partList = new List<Part>();
      if (stn != null)
      {
        foreach (GraphicComponent gc in stn.GraphicComponents)
        {
          if (gc is Part)
          {
            partList.Add(gc as Part);
          }
        }
      }

      return partList;
    }

    /// <summary>
    /// Unlike GetPartsFromStation, this collects parts at any depth by running FindPartsInGC on
    /// each top-level component.
    /// </summary>
    public static List<Part> GetAllPartsFromStation()
    {
      Station stn = GetStation();
      List<Part> partList = new List<Part>();
      if (stn != null)
      {
        foreach (GraphicComponent gc in stn.GraphicComponents)
        {
          // Recursion.
          partList.AddRange(FindPartsInGC(gc).ToArray());
        }
      }

      return partList;
    }

    public static List<Part> FindPartsInGC(GraphicComponent originalGC)
    {
      List<Part> foundParts = new List<Part>();

      // The same list instance is passed through every recursive call so all levels append into
      // one result.
      FindPartsForGC(originalGC, ref foundParts);

      return foundParts;
    }

    public static void FindPartsForGC(GraphicComponent originalGC, ref List<Part> partList)
    {
      // A Part is a leaf: it is added and its own children are not examined. Components that are
      // none of the four handled types contribute nothing.
      if (originalGC is Part)
      {
        Part part = originalGC as Part;
        partList.Add(part);
        return;
      }

      // Each container type is checked with a separate if, and each recursion visits that
      // container's own GraphicComponents collection.
      if (originalGC is Mechanism)
      {
        Mechanism mech = originalGC as Mechanism;

        foreach (GraphicComponent gc in mech.GraphicComponents)
        {
          FindPartsForGC(gc, ref partList);
        }
      }

      if (originalGC is GraphicComponentGroup)
      {
        GraphicComponentGroup gcGroup = originalGC as GraphicComponentGroup;

        foreach (GraphicComponent gc in gcGroup.GraphicComponents)
        {
          FindPartsForGC(gc, ref partList);
        }
      }

      if (originalGC is SmartComponent)
      {
        SmartComponent smc = originalGC as SmartComponent;

        foreach (GraphicComponent gc in smc.GraphicComponents)
        {
          FindPartsForGC(gc, ref partList);
        }
      }

    }

    /// <summary>
    /// Only Part objects get the flag. Mechanisms, groups and smart components keep their own
    /// Detectable value, unlike SetAllGCsDetectable.
    /// </summary>
    public static void SetAllPartsDetectable(bool detectable)
    {
      List<Part> parts = GetAllPartsFromStation();
      foreach (Part part in parts)
      {
        part.Detectable = detectable;
      }
    }

    /// <summary>
    /// Sets the flag on every component at every depth, containers included, by recursing from each
    /// top-level component.
    /// </summary>
    public static void SetAllGCsDetectable(bool detectable)
    {
      Station stn = GetStation();
      if (stn != null)
      {
        foreach (GraphicComponent gc in stn.GraphicComponents)
        {
          // Recursion.
          SetComponentsDetectableInGC(gc, detectable);
        }
      }
    }

    public static void SetComponentsDetectableInGC(GraphicComponent originalGC, bool detectable)
    {
      // Parts are set and returned early. Any other component sets its own flag first and then
      // recurses into its children if it is a mechanism, group or smart component.
      if (originalGC is Part)
      {
        Part part = originalGC as Part;

        part.Detectable = detectable;
        return;
      }

      originalGC.Detectable = detectable;

      if (originalGC is Mechanism)
      {
        Mechanism mech = originalGC as Mechanism;

        foreach (GraphicComponent gc in mech.GraphicComponents)
        {
          SetComponentsDetectableInGC(gc, detectable);
        }
      }

      if (originalGC is GraphicComponentGroup)
      {
        GraphicComponentGroup gcGroup = originalGC as GraphicComponentGroup;

        foreach (GraphicComponent gc in gcGroup.GraphicComponents)
        {
          SetComponentsDetectableInGC(gc, detectable);
        }
      }

      if (originalGC is SmartComponent)
      {
        SmartComponent smc = originalGC as SmartComponent;

        foreach (GraphicComponent gc in smc.GraphicComponents)
        {
          SetComponentsDetectableInGC(gc, detectable);
        }
      }

    }

    public static List<SmartComponent> GetSCsFromStation()
    {
      Station stn = GetStation();
      List<SmartComponent> scList = new List<SmartComponent>();
      if (stn != null)
      {
        foreach (GraphicComponent gc in stn.GraphicComponents)
        {
          if (gc is SmartComponent)
          {
            scList.Add(gc as SmartComponent);
          }
        }
      }

      return scList;
    }

    public static SmartComponent GetSCFromName(string scName)
    {
      // A null or empty name returns null without scanning. Only top-level smart components are
      // searched, and the first exact match wins.
      if (string.IsNullOrEmpty(scName)) return null;

      List<SmartComponent> scList = GetSCsFromStation();
      SmartComponent destSC = null;
      foreach (SmartComponent sc in scList)
      {
        if (sc.Name == scName)
        {
          destSC = sc;
          break;
        }
      }
      return destSC;
    }

    public static List<Mechanism> GetMechsFromStation()
    {
      Station stn = GetStation();
      List<Mechanism> mechList = new List<Mechanism>();
      if (stn != null)
      {
        foreach (GraphicComponent gc in stn.GraphicComponents)
        {
          if (gc is Mechanism)
          {
            mechList.Add(gc as Mechanism);
          }
        }
      }

      return mechList;
    }

    /// <summary>
    /// Same as GetMechanisms but returns an empty list instead of reading a missing station.
    /// </summary>
    public static List<Mechanism> GetMechsFromStation(MechanismType mechType)
    {
      Station stn = GetStation();
      List<Mechanism> mechList = new List<Mechanism>();
      if (stn != null)
      {
        foreach (GraphicComponent gc in stn.GraphicComponents)
        {
          if (gc is Mechanism)
          {
            Mechanism mech = gc as Mechanism;
            if (mech.MechanismType == mechType)
            {
              mechList.Add(mech);
            }
          }
        }
      }

      return mechList;
    }

    /// <summary>
    /// Searches only the direct children of parentSC, and parentSC must not be null. With no active
    /// station the result is empty even if parentSC has mechanisms.
    /// </summary>
    public static List<Mechanism> GetMechsFromSC(SmartComponent parentSC, MechanismType mechType)
    {
      Station stn = GetStation();
      List<Mechanism> mechList = new List<Mechanism>();
      if (stn != null)
      {
        foreach (GraphicComponent gc in parentSC.GraphicComponents)
        {
          if (gc is Mechanism)
          {
            Mechanism mech = gc as Mechanism;
            if (mech.MechanismType == mechType)
            {
              mechList.Add(mech);
            }
          }
        }
      }

      return mechList;
    }


    #endregion

    #region Help methods.

    /// <summary>
    /// Finds the file by listing its folder rather than probing the path. The name comparison uses
    /// ==, so it is case-sensitive: "Tool.RSLIB" does not match a file stored as "Tool.rslib". It
    /// returns false for a null or empty path or a missing folder.
    /// </summary>
    public static bool FileExist(string filePath, out FileInfo destFile)
    {
      destFile = null;
      if (!string.IsNullOrEmpty(filePath))
      {
        string directory = Path.GetDirectoryName(filePath);
        string fileName = Path.GetFileName(filePath);
        DirectoryInfo di = new DirectoryInfo(directory);
        if (!di.Exists)
        {
          return false;
        }

        FileInfo[] files = di.GetFiles();
        foreach (FileInfo destFileInfo in files)
        {
          if (destFileInfo.Name == fileName)
          {
            destFile = destFileInfo;
            return true;
          }
        }
      }

      return false;
    }

    public static void AddGCIntoStn(GraphicComponent gc)
    {
      try
      {
        Station stn = GetStation();
        // Adds only when the component is not already part of a project, so a component already
        // placed somewhere is not added a second time. Exceptions are logged and not rethrown.
        if (stn != null && gc != null && gc.ContainingProject == null)
        {
          stn.GraphicComponents.Add(gc);
        }
      }
      catch (Exception ex)
      {
        SPAHelper.OutputLogDebug(ex);
      }
    }

    public static void RemoveGCFromStn(GraphicComponent gc)
    {
      if (gc == null) return;

      try
      {
        // A component outside any project is left alone. Removal goes through the parent's own
        // collection, so a nested component leaves its container rather than the station root.
        if (gc.ContainingProject != null)
        {
          IHasGraphicComponents hasGCParent = gc.Parent as IHasGraphicComponents;
          if (hasGCParent != null)
          {
            hasGCParent.GraphicComponents.Remove(gc);
          }
          else
          {
            // A parent that cannot hold components, or no parent at all, is logged as an error and
            // the component stays where it is.
            if (gc.Parent != null)
            {
              SPAHelper.OutputLogDebug(String.Format("Remove GC: parent is not IHasGraphicComponents: {0}", gc.Parent.Name), LogMessageSeverity.Error);
            }
            else
            {
              SPAHelper.OutputLogDebug(String.Format("Remove GC: parent is null"), LogMessageSeverity.Error);
            }
          }
        }
      }
      catch (Exception ex)
      {
        SPAHelper.OutputLogDebug(ex);
      }
    }

    public static GraphicComponent LoadLibraryFile(string path, bool addToStation)
    {
      FileInfo destFile = null;
      // A missing file is logged and gives null before any load is attempted.
      if (!FileExist(path, out destFile))
      {
        SPAHelper.OutputLogDebug("Cannot find library file " + path, LogMessageSeverity.Error);
        return null;
      }

      GraphicComponent gc = null;
      try
      {
        string extention = Path.GetExtension(path);
        // Any extension containing "rslib", in any letter case, loads as a component library and
        // takes a copy of its root component. Every other extension goes through Part.Load; for
        // example ".sat" loads as a Part.
        if (extention.ToLower().Contains("rslib"))
        {
          GraphicComponentLibrary gcLib = GraphicComponentLibrary.Load(path, true);
          if (gcLib != null)
          {
            gc = gcLib.RootComponent.CopyInstance();
          }
        }
        else
        {
          gc = DRAVEVIO.Robotics.RobotStudio.Stations.Part.Load(path);
        }

      }
      catch (Exception ex)
      {
        // Load failures are only logged; gc stays null and the method returns null.
        SPAHelper.OutputLogDebug(ex);
      }

      if (gc != null)
      {
        string nameStr = gc.Name;
        // If the loaded component has no name, the file name is used: "C:\lib\Gripper.rslib" gives
        // "Gripper".
        if (string.IsNullOrEmpty(nameStr))
        {
          nameStr = Path.GetFileNameWithoutExtension(path);
        }
        // The name is made unique before the optional add, so the new component never collides
        // with an existing top-level name.
        gc.Name = CreateValidName_GraphicComponent(nameStr);

        if (addToStation)
        {
          AddGCIntoStn(gc);
        }
      }

      return gc;
    }

    public static string CreateValidName_GraphicComponent(string name)
    {
      // A null or empty name becomes "gc", which then goes through the same uniqueness check.
      if (string.IsNullOrEmpty(name))
      {
        name = "gc";
      }

      // Without a station NameIsValid_GraphicComponent always returns false, so the numbered loop
      // below could never end; this early return prevents that.
      if (GetStation() == null)
      {
        return name;
      }
      if (NameIsValid_GraphicComponent(name))
      {
        return name;
      }

      // Appends _1, _2, … until a name is free in the station; for "Box" with "Box" and "Box_1"
      // taken this returns "Box_2". With no active station the name is returned unchanged above.
      for (int i = 1; ; i++)
      {
        string namePlusNumber = name + "_" + i.ToString();
        if (NameIsValid_GraphicComponent(namePlusNumber))
        {
          return namePlusNumber;
        }
      }
    }

    public static bool NameIsValid_GraphicComponent(string name)
    {
      // A name is valid only when a station exists, the name is non-empty and no top-level
      // component already uses it. Names of nested components are not checked.
      Station stn = Project.ActiveProject as Station;
      if (stn == null) return false;
      if (string.IsNullOrEmpty(name)) return false;

      if (stn.GraphicComponents.Contains(name)) return false;

      return true;
    }

    public static void RemoveSpecifiedIOSignal(SmartComponent sc, string ioName)
    {
      if (sc == null) return;
      if (string.IsNullOrEmpty(ioName)) return;

      // Removal is by name; a name that is not present is a no-op.
      if (sc.IOSignals.Contains(ioName))
      {
        sc.IOSignals.Remove(ioName);
      }
    }

    public static void RemoveSpecifiedSignalsBasedOnIOConnection(SmartComponent sc, IOConnection ioc)
    {
      // It does nothing unless both arguments are set and the connection's Parent is null.
      if (sc == null || ioc == null || ioc.Parent != null) return;

      SmartComponent source = ioc.SourceObject as SmartComponent;
      string sourceSignalName;
      // Ends are compared by UniqueId, not by reference. A connection from sc to itself removes
      // both its source and target signals.
      if (source != null && source.UniqueId == sc.UniqueId)
      {
        sourceSignalName = ioc.SourceSignal;
        if (sc.IOSignals.Contains(sourceSignalName))
        {
          sc.IOSignals.Remove(sourceSignalName);
        }
      }

      SmartComponent target = ioc.TargetObject as SmartComponent;
      if (target != null && target.UniqueId == sc.UniqueId)
      {
        string targetSignalName = ioc.TargetSignal;
        if (sc.IOSignals.Contains(targetSignalName))
        {
          sc.IOSignals.Remove(targetSignalName);
        }
      }
    }

    public static void ClearUnusedIOSignals(SmartComponent sc)
    {
      if (sc == null) return;

      int count = sc.IOSignals.Count;
      // Iterates from the last index down so a removal never shifts an element that is still to be
      // visited. With three signals, removing index 2 leaves indices 1 and 0 valid.
      for (int i = count - 1; i >= 0; i--)
      {
        IOSignal ios = sc.IOSignals[i];
        IOConnection[] iocList = ios.GetConnections();
        // A signal counts as unused when GetConnections returns null or an empty array.
        if (iocList == null || iocList.Length == 0)
        {
          sc.IOSignals.Remove(ios.Name);
        }
      }
    }

    public static void ClearUnusedIOSignals(Station stn)
    {
      if (stn == null) return;

      // Same backward sweep over the station's own signals.
      int count = stn.IOSignals.Count;
      for (int i = count - 1; i >= 0; i--)
      {
        IOSignal ios = stn.IOSignals[i];
        IOConnection[] iocList = ios.GetConnections();
        if (iocList == null || iocList.Length == 0)
        {
          stn.IOSignals.Remove(ios.Name);
        }
      }
    }

    public static void ClearUnusedIOConnections(Station stn)
    {
      if (stn == null) return;

      // Walks backward for the same reason as the signal sweeps.
      int count = stn.Connections.Count;
      for (int i = count - 1; i >= 0; i--)
      {
        IOConnection ioc = stn.Connections[i];
        // A connection is dropped when either end fails ObjectIsValidInStation or either signal
        // name is null or empty.
        if (!ObjectIsValidInStation(ioc.SourceObject) ||
            !ObjectIsValidInStation(ioc.TargetObject) ||
            string.IsNullOrEmpty(ioc.SourceSignal) ||
            string.IsNullOrEmpty(ioc.TargetSignal))
        {
          stn.Connections.Remove(ioc);
        }
      }
    }

    public static bool IOConnectionExistedInStation(IOConnection ioc)
    {
      Station stn = GetStation();
      // With no active station it reports true, as if the connection already existed.
      if (stn == null) return true;

      foreach (IOConnection iter in stn.Connections)
      {
        // A duplicate needs all four fields equal: source object, source signal, target object and
        // target signal.
        if (iter.SourceObject.Equals(ioc.SourceObject) &&
            iter.SourceSignal.Equals(ioc.SourceSignal) &&
            iter.TargetObject.Equals(ioc.TargetObject) &&
            iter.TargetSignal.Equals(ioc.TargetSignal))
        {
          return true;
        }
      }

      return false;
    }

    public static void ClearUnusedDPConnections(Station stn)
    {
      if (stn == null) return;

      // Applies the same rule as ClearUnusedIOConnections to property bindings, with property
      // names in place of signal names.
      int count = stn.Bindings.Count;
      for (int i = count - 1; i >= 0; i--)
      {
        PropertyBinding pb = stn.Bindings[i];
        if (!ObjectIsValidInStation(pb.SourceObject) ||
            !ObjectIsValidInStation(pb.TargetObject) ||
            string.IsNullOrEmpty(pb.SourceProperty) ||
            string.IsNullOrEmpty(pb.TargetProperty))
        {
          stn.Bindings.Remove(pb);
        }
      }
    }

    public static bool ObjectIsValidInStation(ProjectObject obj)
    {
      if (obj == null) return false;

      // The station is valid even though it has no parent. Any other object is valid only while
      // its Parent is non-null.
      if (obj is Station) return true;

      if (obj.Parent == null) return false;

      return true;
    }

    public static void RemoveSpecifiedDynamicProperties(SmartComponent sc, string dbName)
    {
      if (sc == null) return;
      if (string.IsNullOrEmpty(dbName)) return;

      // Removal is by property name; a missing name is a no-op.
      if (sc.Properties.Contains(dbName))
      {
        sc.Properties.Remove(dbName);
      }
    }

    public static void RemoveSpecifiedDynamicPropertyBasedOnPropertyBinding(SmartComponent sc, PropertyBinding pb)
    {
      // It mirrors RemoveSpecifiedSignalsBasedOnIOConnection, removing dynamic properties instead
      // of signals, and acts only when pb.Parent is null.
      if (sc == null || pb == null || pb.Parent != null) return;

      SmartComponent source = pb.SourceObject as SmartComponent;
      string sourcePropName;
      if (source != null && source.UniqueId == sc.UniqueId)
      {
        sourcePropName = pb.SourceProperty;
        if (sc.Properties.Contains(sourcePropName))
        {
          sc.Properties.Remove(sourcePropName);
        }
      }

      SmartComponent target = pb.TargetObject as SmartComponent;
      if (target != null && target.UniqueId == sc.UniqueId)
      {
        string targetPropName = pb.TargetProperty;
        if (sc.Properties.Contains(targetPropName))
        {
          sc.Properties.Remove(targetPropName);
        }
      }
    }

    public static void ClearUnusedDynamicalProperties(SmartComponent sc)
    {
      if (sc == null) return;

      // Backward sweep that removes every dynamic property with no bindings.
      int count = sc.Properties.Count;
      for (int i = count - 1; i >= 0; i--)
      {
        DynamicProperty dp = sc.Properties[i];
        PropertyBinding[] pbArray = dp.GetBindings();
        if (pbArray == null || pbArray.Length == 0)
        {
          sc.Properties.Remove(dp.Name);
        }
      }
    }

    public static IOConnection GetIOConnectionBasedOnNames(IOConnectionCollection iocCol, string sourceObjID, string sourceSig, string targetObjID, string targetSig)
    {
      if (iocCol == null) return null;

      foreach (IOConnection ioc in iocCol)
      {
        // The null checks skip incomplete connections before comparing. Objects are matched by
        // UniqueId and signals by exact name, and the first match is returned.
        if (ioc.SourceObject != null &&
            ioc.TargetObject != null &&
            ioc.SourceSignal != null &&
            ioc.TargetSignal != null &&
            ioc.SourceObject.UniqueId == sourceObjID &&
            ioc.SourceSignal == sourceSig &&
            ioc.TargetObject.UniqueId == targetObjID &&
            ioc.TargetSignal == targetSig
            )
        {
          return ioc;
        }
      }

      return null;
    }

    public static PropertyBinding GetPropertyBindingBasedOnNames(PropertyBindingCollection pbCol, string sourceObjID, string sourceProperty, string targetObjID, string targetProperty)
    {
      if (pbCol == null) return null;

      foreach (PropertyBinding pb in pbCol)
      {
        // Same matching rule as GetIOConnectionBasedOnNames, applied to property bindings.
        if (pb.SourceObject != null &&
            pb.TargetObject != null &&
            pb.SourceProperty != null &&
            pb.TargetProperty != null &&
            pb.SourceObject.UniqueId == sourceObjID &&
            pb.SourceProperty == sourceProperty &&
            pb.TargetObject.UniqueId == targetObjID &&
            pb.TargetProperty == targetProperty
            )
        {
          return pb;
        }
      }

      return null;
    }

    /// <summary>
    /// Returns an empty list for a null controller or empty type name. It scans the network on
    /// every call, so each call costs a full discovery.
    /// </summary>
    public static List<VCControllerTaskRapidData> GetVCControllerTaskRapidDataCollectionFromController(RsIrc5Controller irc5Col, string rapidDataType)
    {
      List<VCControllerTaskRapidData> vcContTkRdatas = new List<VCControllerTaskRapidData>();
      if (irc5Col == null) return vcContTkRdatas;

      if (string.IsNullOrEmpty(rapidDataType)) return vcContTkRdatas;

      Controller destController = null;
      try
      {
        if (destController == null)
        {
          Controller testCtrl = null;
          DRAVEVIO.Robotics.Controllers.Discovery.NetworkScanner scanner = new DRAVEVIO.Robotics.Controllers.Discovery.NetworkScanner();    // Scan network to find controller
          ControllerInfo[] iarr = scanner.GetControllers(DRAVEVIO.Robotics.Controllers.Discovery.NetworkScannerSearchCriterias.Virtual);
          string ctrlSysID = irc5Col.SystemId;
          // The braces and letter case are stripped so the id compares equal to the lowercased
          // SystemId.ToString() of each scan result. The first matching controller is used.
          ctrlSysID = ctrlSysID.Trim(new char[] { '{' });
          ctrlSysID = ctrlSysID.Trim(new char[] { '}' });
          ctrlSysID = ctrlSysID.ToLower();
          if (iarr.Length > 0)
          {
            for (int i = 0; i < iarr.Length; i++)
            {
              if (iarr[i].SystemId.ToString().ToLower() == ctrlSysID)
              {
                testCtrl = ControllerFactory.CreateFrom(iarr[i]);
                break;
              }
            }
          }

          if (testCtrl != null)
          {
            DRAVEVIO.Robotics.Controllers.RapidDomain.Task[] tasks = testCtrl.Rapid.GetTasks();
            foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.Task tk in tasks)
            {
              // Collects data from every motion task of the matched controller, not from one named
              // task. Each result records its controller and task.
              if (tk.Motion)
              {
                RapidSymbolSearchProperties propsData = RapidSymbolSearchProperties.CreateDefaultForData(true);
                RapidSymbol[] symbolsData = tk.SearchRapidSymbol(propsData, rapidDataType, string.Empty);
                foreach (RapidSymbol s in symbolsData)
                {
                  // Each symbol has its own try, so one unreadable symbol is skipped without
                  // stopping the rest.
                  try
                  {
                    RapidData rd = tk.GetRapidData(s);
                    if (rd != null)
                    {
                      vcContTkRdatas.Add(new VCControllerTaskRapidData(testCtrl, tk, rd));
                    }
                  }
                  catch
                  {
                  }
                }
              }
            }
          }
        }
      }
      catch
      {
      }

      return vcContTkRdatas;
    }

    /// <summary>
    /// Uses the same scan and id normalization as the method above. It returns null when no virtual
    /// controller matches or when scanning throws, in which case the exception is logged.
    /// </summary>
    public static Controller GetControllerFromIrc5Controller(RsIrc5Controller rsIrc5Controller)
    {
      if (rsIrc5Controller == null) return null;

      Controller destController = null;
      try
      {
        if (destController == null)
        {
          DRAVEVIO.Robotics.Controllers.Discovery.NetworkScanner scanner = new DRAVEVIO.Robotics.Controllers.Discovery.NetworkScanner();    // Scan network to find controller
          DRAVEVIO.Robotics.Controllers.ControllerInfo[] iarr = scanner.GetControllers(DRAVEVIO.Robotics.Controllers.Discovery.NetworkScannerSearchCriterias.Virtual);
          string ctrlSysID = rsIrc5Controller.SystemId;
          ctrlSysID = ctrlSysID.Trim(new char[] { '{' });
          ctrlSysID = ctrlSysID.Trim(new char[] { '}' });
          ctrlSysID = ctrlSysID.ToLower();
          if (iarr.Length > 0)
          {
            for (int i = 0; i < iarr.Length; i++)
            {
              if (iarr[i].SystemId.ToString().ToLower() == ctrlSysID)
              {
                destController = DRAVEVIO.Robotics.Controllers.ControllerFactory.CreateFrom(iarr[i]);
                break;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        SPAHelper.OutputLog(ex);
        return null;
      }

      return destController;
    }

    /// <summary>
    /// An empty list means no controller, no type name or no match. Null means the enumeration
    /// itself threw, so callers must handle both.
    /// </summary>
    public static List<RapidData> GetRapidDataCollectionFromVC(RsIrc5Controller rsIrc5Controller, RsTask rsTask, string rapidDataType)
    {
      List<RapidData> rapidDatas = new List<RapidData>();

      if (rsIrc5Controller == null) return rapidDatas;

      if (string.IsNullOrEmpty(rapidDataType)) return rapidDatas;

      Controller destController = GetControllerFromIrc5Controller(rsIrc5Controller);

      try
      {
        if (destController != null)
        {
          DRAVEVIO.Robotics.Controllers.RapidDomain.Task[] tasks = destController.Rapid.GetTasks();
          foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.Task tk in tasks)
          {
            // Only the controller task whose name equals rsTask.Name and that is a motion task is
            // searched, so rsTask must be non-null once a controller is found.
            if (tk.Name == rsTask.Name && tk.Motion)
            {
              RapidSymbolSearchProperties props = RapidSymbolSearchProperties.CreateDefaultForData(true);

              RapidSymbol[] symbols = tk.SearchRapidSymbol(props, rapidDataType, string.Empty);
              foreach (RapidSymbol s in symbols)
              {
                try
                {
                  RapidData rd = tk.GetRapidData(s);
                  if (rd != null)
                  {
                    rapidDatas.Add(rd);

                  }
                }
                catch (Exception ex)
                {
                  SPAHelper.OutputLogDebug(ex);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        SPAHelper.OutputLog(ex);
        return null;
      }

      return rapidDatas;
    }

    /// <summary>
    /// Returns null when either argument is missing, no controller matches, or the signal lookup
    /// throws.
    /// </summary>
    public static Signal GetSignalFromVC(RsIrc5Controller irc5Controller, string sigName)
    {
      if (irc5Controller == null) return null;
      if (string.IsNullOrEmpty(sigName)) return null;

      Controller destController = null;
      try
      {
        if (destController == null)
        {
          DRAVEVIO.Robotics.Controllers.Discovery.NetworkScanner scanner = new DRAVEVIO.Robotics.Controllers.Discovery.NetworkScanner();    // Scan network to find controller
          ControllerInfo[] iarr = scanner.GetControllers(DRAVEVIO.Robotics.Controllers.Discovery.NetworkScannerSearchCriterias.Virtual);
          string ctrlSysID = irc5Controller.SystemId;
          ctrlSysID = ctrlSysID.Trim(new char[] { '{' });
          ctrlSysID = ctrlSysID.Trim(new char[] { '}' });
          ctrlSysID = ctrlSysID.ToLower();
          if (iarr.Length > 0)
          {
            for (int i = 0; i < iarr.Length; i++)
            {
              if (iarr[i].SystemId.ToString().ToLower() == ctrlSysID)
              {
                destController = ControllerFactory.CreateFrom(iarr[i]);
                break;
              }
            }
          }

          if (destController != null)
          {
            return destController.IOSystem.GetSignal(sigName);
          }
        }
      }
      catch (Exception)
      {
        return null;
      }

      return null;
    }

    public static void OutputLog(Exception ex)
    {
      // Logs ex.ToString(), which includes the stack trace. OutputLogDebug(Exception) logs only
      // ex.Message.
      OutputLog(ex.ToString(), LogMessageSeverity.Error);
    }

    public static void OutputLog(string head, string msg, LogMessageSeverity Severity)
    {
      // The head and the message are joined with a single space.
      Logger.AddMessage(new LogMessage(head + " " + msg, Severity));
    }

    public static void OutputLog(string text, LogMessageSeverity Severity)
    {
      try
      {
        // If logging throws, it tries once more with the exception message appended. A second
        // failure propagates to the caller.
        Logger.AddMessage(new LogMessage(text, Severity));
      }
      catch (Exception ex)
      {
        string exLog = ex.Message;
        Logger.AddMessage(new LogMessage(text + exLog, Severity));
      }
    }

    public static void OutputLogDebug(Exception ex)
    {
      Logger.AddMessage(new LogMessage(ex.Message, LogMessageSeverity.Error));
    }

    public static void OutputLogDebug(string msg)
    {
      Logger.AddMessage(new LogMessage(msg));
    }

    public static void OutputLogDebug(string text, string Severity)
    {
      Logger.AddMessage(new LogMessage(text, Severity));
    }

    public static void OutputLogDebug(string text, LogMessageSeverity Severity)
    {
      Logger.AddMessage(new LogMessage(text, Severity));
    }

    /// <summary>
    /// Start wait cursor
    /// </summary>
    public static void StartWaitCursor()
    {
      // Pair with StopWaitCursor after the long operation finishes.
      Cursor.Current = Cursors.WaitCursor;
    }

    /// <summary>
    /// Stop wait cursor
    /// </summary>
    public static void StopWaitCursor()
    {
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Check whether the folder exist.
    /// </summary>
    public static bool CheckDirectoryExisting(string filePath, bool autoCreate)
    {
      // Checks the folder of filePath, not filePath itself: "C:\out\report.txt" checks "C:\out".
      // When autoCreate is set it also creates any missing parent folders.
      string directory = Path.GetDirectoryName(filePath);
      if (!Directory.Exists(directory))
      {
        if (autoCreate)
        {
          Directory.CreateDirectory(directory);
        }
      }

      // Re-checks after any create, so the result reflects the folder's actual state.
      return Directory.Exists(directory);
    }

    public static string Convert2Metric(double mm)
    {
      // 1500 gives "1.5". ToString uses the current culture, so the decimal separator can be a
      // comma.
      return (mm / 1000.00).ToString();
    }

    // align part with work object's global pose.
    public static void AlignPartWithWobj(Part part, RsWorkObject rsWobj)
    {
      // The checks run in order, and each failure shows a message box and leaves the part where it
      // is.
      if (part == null)
      {
        MessageBox.Show("There is no part selected for align!", "SPA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      if (rsWobj == null)
      {
        MessageBox.Show("There is no workobject selected for align!", "SPA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      if (WobjIsAttachedWithPart(rsWobj, part))
      {
        MessageBox.Show("The selected workobject is attached with the selected part, the part can not be aligned!", "SPA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      // A part that is the parent of a work-object attachment is refused.
      if (ProjectObjectHasWobjAttachment(part))
      {
        MessageBox.Show("The selected part has workobject attached. Please detach it first!", "SPA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      // Global pose of the work object is the user frame's global matrix times the object frame's
      // local matrix; with an identity user frame the part takes exactly the object frame.
      part.Transform.GlobalMatrix = rsWobj.UserFrame.GlobalMatrix.Multiply(rsWobj.ObjectFrame.Matrix);
    }

    // align part with tooldata's global pose.
    public static void AlignPartWithTcp(Part part, RsToolData rsToolData)
    {
      if (part == null)
      {
        MessageBox.Show("There is no part selected for align!", "SPA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      if (rsToolData == null)
      {
        MessageBox.Show("There is no tooldata selected for align!", "SPA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      // It uses the same attachment guard as AlignPartWithWobj. Unlike that method, it does not
      // check whether the tool data is attached to the part.
      if (ProjectObjectHasWobjAttachment(part))
      {
        MessageBox.Show("The selected part has workobject attached. Please detach it first!", "SPA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      // The part's global pose becomes the TCP frame's global pose.
      part.Transform.GlobalMatrix = rsToolData.Frame.GlobalMatrix;
    }

    /// <summary>
    /// Check if the workobject is attached with the part
    /// </summary>
    public static bool WobjIsAttachedWithPart(RsWorkObject selectedWobj, Part selectedPart)
    {
      if (selectedWobj == null) return false;

      if (selectedPart == null) return false;

      Station stn = GetStation();
      if (stn == null) return false;

      // Get a collection of attachment objects from station
      for (int i = 0; i < stn.Attachments.Count; i++)
      {
        Attachment att = stn.Attachments[i];
        // Get the attachment and their parent and child.

        if (att.AttachmentParent is Part && att.AttachmentChild is RsWorkObject)
        {
          Part parentPart = att.AttachmentParent as Part;
          RsWorkObject childWobj = att.AttachmentChild as RsWorkObject;
          if (selectedPart.Equals(parentPart) && selectedWobj.Equals(childWobj))
          {
            return true;
          }
        }
      }

      return false;
    }

    public static bool ProjectObjectIsAttached(ProjectObject proObj)
    {
      if (proObj == null) return false;

      Station stn = GetStation();
      if (stn == null) return false;

      // Get a collection of attachment objects from station
      for (int i = 0; i < stn.Attachments.Count; i++)
      {
        Attachment att = stn.Attachments[i];
        // Get the attachment and their parent and child.

        if (att.AttachmentChild.Equals(proObj))
        {
          return true;
        }
      }

      return false;
    }

    public static bool ProjectObjectHasAttachment(ProjectObject proObj)
    {
      if (proObj == null) return false;

      Station stn = GetStation();
      if (stn == null) return false;

      // Get a collection of attachment objects from station
      for (int i = 0; i < stn.Attachments.Count; i++)
      {
        Attachment att = stn.Attachments[i];
        // Get the attachment and their parent and child.

        if (att.AttachmentParent.Equals(proObj) && att.AttachmentChild != null)
        {
          return true;
        }
      }

      return false;
    }

    public static bool ProjectObjectHasWobjAttachment(ProjectObject proObj)
    {
      if (proObj == null) return false;

      Station stn = GetStation();
      if (stn == null) return false;

      // Get a collection of attachment objects from station
      for (int i = 0; i < stn.Attachments.Count; i++)
      {
        Attachment att = stn.Attachments[i];
        // Get the attachment and their parent and child.

        if (att.AttachmentParent.Equals(proObj) && att.AttachmentChild is RsWorkObject)
        {
          return true;
        }
      }

      return false;
    }

    public static bool CheckRobotReach(Mechanism mech, Matrix4 toolFrame, Matrix4 globalTargetPose)
    {
      bool result = false;
      try
      {
        // Expresses the target in the robot base frame as inverse(base) × globalTarget;
        // InvertRigid treats the base as rotation plus translation.
        Matrix4 baseFrame = mech.Transform.GlobalMatrix;
        Matrix4 targetFrame = baseFrame;
        targetFrame.InvertRigid();
        targetFrame = targetFrame.Multiply(globalTargetPose);

        // Any exception is logged and the method reports false, so a failed check looks the same
        // as an unreachable target.
        result = mech.CanReach(targetFrame, toolFrame);
      }
      catch (Exception ex)
      {
        OutputLogDebug(ex);
      }

      return result;
    }

    public static string SelectSaveDialogTXT(string defaultName)
    {
      // The dialog is modal to the main window. It returns the chosen path, or null when the user
      // cancels.
      SaveFileDialog sfd = new SaveFileDialog();
      sfd.FileName = defaultName;
      sfd.DefaultExt = "txt";
      sfd.Filter = "Text Files(*.txt)|*.txt";
      sfd.FilterIndex = 0;
      // The FileOk handler keeps the dialog open when the name is empty.
      sfd.FileOk += new CancelEventHandler(sfd_FileOk);
      if (sfd.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
      {
        return sfd.FileName;
      }
      return null;
    }

    public static string SelectSaveDialogXML(string defaultName)
    {
      SaveFileDialog sfd = new SaveFileDialog();
      sfd.FileName = defaultName;
      sfd.DefaultExt = "xml";
      sfd.Filter = "XML Files(*.xml)|*.xml";
      sfd.FilterIndex = 0;
      sfd.FileOk += new CancelEventHandler(sfd_FileOk);
      if (sfd.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
      {
        return sfd.FileName;
      }
      return null;
    }

    public static string SelectOpenDialogXML(string defaultName)
    {
      OpenFileDialog ofd = new OpenFileDialog();
      ofd.FileName = defaultName;
      ofd.DefaultExt = "xml";
      ofd.Filter = "XML Files(*.xml)|*.xml";
      ofd.FilterIndex = 0;
      ofd.FileOk += new CancelEventHandler(ofd_FileOk);
      if (ofd.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
      {
        return ofd.FileName;
      }
      return null;
    }

    private static void sfd_FileOk(object sender, CancelEventArgs e)
    {
      SaveFileDialog sfd = sender as SaveFileDialog;
      // Setting e.Cancel to true keeps the dialog open so the user can enter a name.
      if (string.IsNullOrEmpty(sfd.FileName))
      {
        MessageBox.Show("Please specify a file name!");
        e.Cancel = true;
        return;
      }

      e.Cancel = false;
    }

    private static void ofd_FileOk(object sender, CancelEventArgs e)
    {
      OpenFileDialog ofd = sender as OpenFileDialog;
      // Same empty-name guard as sfd_FileOk, for open dialogs.
      if (string.IsNullOrEmpty(ofd.FileName))
      {
        MessageBox.Show("Please specify a file name!");
        e.Cancel = true;
        return;
      }

      e.Cancel = false;
    }

    #endregion
    #region Methods for Tasks.
    public static string[] GetDataNamesByDataType(RsTask tk, string DataTypeName)
    {
      string[] retStr = new string[0];
      try
      {
        // Any exception yields an empty array instead of propagating.
        retStr = global::RobotStudio.API.Internal.ControllerHelper.GetDataNamesByDataType(tk, null, null, DataTypeName, false);
      }
      catch
      {
        ;
      }

      return retStr;
    }

    public static string[] GetDataNamesByDataType(DRAVEVIO.Robotics.Controllers.RapidDomain.Task tk, string DataTypeName)
    {
      RapidSymbolSearchProperties serachProperties = RapidSymbolSearchProperties.CreateDefault();
      // It searches constants, variables and persistents, with InUse false, Recursive true and the
      // Block search method.
      serachProperties.Types = SymbolTypes.Constant | SymbolTypes.Variable | SymbolTypes.Persistent;
      serachProperties.InUse = false;
      serachProperties.Recursive = true;
      serachProperties.SearchMethod = SymbolSearchMethod.Block;

      List<string> symbolNames = new List<string>();
      try
      {
        RapidSymbol[] symbols = tk.SearchRapidSymbol(serachProperties, DataTypeName, string.Empty);
        foreach (RapidSymbol symbol in symbols)
        {
          symbolNames.Add(symbol.Name);
        }

        return symbolNames.ToArray();
      }
      catch
      {
        // If the search throws, the names gathered so far are returned, which is an empty array
        // when SearchRapidSymbol itself failed.
        return symbolNames.ToArray();
      }
    }

    /// <summary>
    /// Double values from VC may be NaN.
    /// </summary>
    public static double[] CleanJointValues(double[] jointValues)
    {
      // Returns a new array and leaves the input unchanged. NaN entries become 0: {1.2, NaN, 0.5}
      // gives {1.2, 0, 0.5}.
      double[] cleanedValues = new double[jointValues.Length];
      for (int i = 0; i < jointValues.Length; i++)
      {
        if (double.IsNaN(jointValues[i]))
        {
          cleanedValues[i] = 0;
        }
        else
        {
          cleanedValues[i] = jointValues[i];
        }
      }

      return cleanedValues;
    }

    public static double ConvertRad2Deg(double rad)
    {
      // π radians gives 180; 0.5 rad gives about 28.65.
      return rad * 180 / System.Math.PI;
    }

    public static double ConvertDeg2Rad(double deg)
    {
      // 90 degrees gives π/2, about 1.5708.
      return deg * System.Math.PI / 180;
    }
    #endregion Methods for task

  }
}
