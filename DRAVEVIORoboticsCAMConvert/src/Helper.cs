/*
 * Gathers static helpers that query and edit the active station: finding components, controllers,
 * tasks, tool and work-object data, I/O signals and property bindings, plus frame math, unit
 * conversion, naming, logging, dialogs and view control. The station queries call GetStation
 * afresh, so their results follow whichever project is active at call time, and most fall back to
 * null or an empty list when no station is open. View helpers go through GetMainGraphicControl,
 * and the reach checks build frames with the matrix helpers before asking the mechanism for
 * inverse kinematics. State kept between calls is limited to static fields: the progress-bar flag,
 * the backed-up cursor and a few public values. StartProgressBar should be paired with
 * StopProgressBar, and CursorBackup with CursorRestore.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIOInternal.GUISupport;
using System.Drawing;
using System.Drawing.Imaging;
using System;
using DRAVEVIO.Robotics.Math;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.RobotStudio.Selection;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using System.Threading;
using System.Globalization;
using System.Windows.Forms.VisualStyles;

namespace DRAVEVIO.Robotics.CAMConvert
{
	/// <summary>
	/// Has no instance state; the public constructor does nothing and every other member is static.
	/// </summary>
	public class Helper
	{
		#region Constructor/Destructor

		public Helper()
		{
		}

		#endregion Constructor/Destructor

		#region Properties

		/// <summary>
		/// Cached quantity handles used by the two display-string converters; the numeric
		/// converters further down read Quantity.Length and Quantity.Angle again on each call.
		/// </summary>
		private static Quantity _lengthQuantity = Quantity.Length;
		private static Quantity _angleQuantity = Quantity.Angle;
		/// <summary>
		/// Caption used as the log category in OutputLog and as the title of every dialog opened
		/// through ShowPPPMessageBox.
		/// </summary>
		private static string _applicationName = "Machining PowerPac - CAMConverter";
		/// <summary>
		/// Set by StartProgressBar and cleared by StopProgressBar, so a second start before a stop
		/// neither restarts the pane nor re-applies the wait cursor.
		/// </summary>
		private static bool _processBarStarted = false;

		/// <summary>
		/// Application Name of Machining PowerPac
		/// </summary>
		public static string ApplicationName
		{
			get { return _applicationName; }
		}

		/// <summary>
		/// Public static fields shared by every caller in the process; no method in this class
		/// reads or writes them.
		/// </summary>
		public static string AssemblyDescription;

		public static Version AssemblyVersion = new Version();

		public static bool ContinueWithCheckReach = true;

		public static int CheckedReachAllTargetCount = 0;

		public static int CheckedReachTargetCount = 0;
		#endregion Properties

		#region Fields

		/// <summary>
		/// Shared slot holding a highlight type, PickBox by default; PickHighlightType reads and
		/// writes the live picker, not this field.
		/// </summary>
		public static SelectionHighlightType OldPickHighLightType = SelectionHighlightType.PickBox;

		#endregion Fields

		#region Method - RS related

		/// <summary>
		/// Get Active Station
		/// </summary>
		/// <returns></returns>
		public static Station GetStation()
		{
			// Returns null when the active project is not a Station, for example with no project
			// open; most callers below test for that before touching station collections.
			return RobotStudio.Project.ActiveProject as Station;

		}

		/// <summary>
		/// Get IRC5 Controller in Active Station
		/// </summary>
		/// <param name="controllerName">Controller Name in the Station</param>
		/// <returns></returns>
		public static RsIrc5Controller GetIrc5Controller(string controllerName)
		{
			// Linear scan in collection order; the first controller whose DisplayName matches
			// exactly (case-sensitive) wins, and null comes back when nothing matches or no
			// station is open.
			Station stn = GetStation();
			if (stn != null)
			{
				for (int i = 0; i < stn.Irc5Controllers.Count; i++)
				{
					RsIrc5Controller con = stn.Irc5Controllers[i] as RsIrc5Controller;
					if (con.DisplayName == controllerName)
					{
						return stn.Irc5Controllers[i] as RsIrc5Controller;
					}
				}
			}
			return null;
		}

		public static RsTask GetRSTaskFromControllerTaskName(string controllerName, string rsTaskName)
		{
			// Two-step lookup: the controller by display name via GetIrc5Controller, then the task
			// whose Name matches exactly; a miss at either step yields null.
			RsIrc5Controller rc5 = GetIrc5Controller(controllerName);
			if (rc5 != null)
			{
				foreach (RsTask rt in rc5.Tasks)
				{
					if (rt.Name == rsTaskName)
					{
						return rt;
					}
				}
			}
			return null;
		}
		public static List<GraphicComponentGroup> GetGCGFromStation()
		{
			// The group, part and mechanism collectors scan only the station's top-level
			// GraphicComponents, so items nested inside groups or smart components are not
			// returned; FindPartsForGC and FindAllChildGcs do the deep walk.
			Station stn = GetStation();
			List<GraphicComponentGroup> gcgs = new List<GraphicComponentGroup>();

			if (stn != null)
			{
				foreach (GraphicComponent comp in stn.GraphicComponents)
				{
					if (comp is GraphicComponentGroup)
					{
						gcgs.Add(comp as GraphicComponentGroup);
					}
				}
			}
			return gcgs;
		}

		public static List<Part> GetPartFromStation()
		{
			Station stn = GetStation();
			List<Part> parts = new List<Part>();

			if (stn != null)
			{
				foreach (GraphicComponent comp in stn.GraphicComponents)
				{
					if (comp is Part)
					{
						parts.Add(comp as Part);
					}
				}
			}
			return parts;
		}

		public static List<Mechanism> GetMechFromStation()
		{
			Station stn = GetStation();
			List<Mechanism> mechs = new List<Mechanism>();

			if (stn != null)
			{
				foreach (GraphicComponent comp in stn.GraphicComponents)
				{
					if (comp is Mechanism)
					{
						mechs.Add(comp as Mechanism);
					}
				}
			}
			return mechs;
		}
		public static List<Mechanism> GetMechFromStation(MechanismType mechType)
		{
			// Same top-level scan, keeping only mechanisms of the given MechanismType; an empty
			// list means no match or no station.
			Station stn = GetStation();
			List<Mechanism> mechs = new List<Mechanism>();

			if (stn != null)
			{
				foreach (GraphicComponent comp in stn.GraphicComponents)
				{
					if (comp is Mechanism)
					{
						Mechanism mech = comp as Mechanism;
						if (mech.MechanismType == mechType)
						{
							mechs.Add(mech);
						}
					}
				}
			}
			return mechs;
		}

		public static SmartComponent GetSCFromStationByUniqueID(string uniqueID)
		{
			// Null or empty IDs return null without scanning; otherwise the top-level smart
			// components are searched for an exact UniqueId match.
			if (!string.IsNullOrEmpty(uniqueID))
			{
				List<SmartComponent> scs = GetSCFromStation();
				foreach (SmartComponent scc in scs)
				{
					if (scc.UniqueId == uniqueID)
					{
						return scc;
					}
				}
			}
			return null;
		}


		public static List<SmartComponent> GetSCFromStation()
		{
			Station stn = GetStation();
			List<SmartComponent> scs = new List<SmartComponent>();
			if (stn != null)
			{
				foreach (GraphicComponent gcc in stn.GraphicComponents)
				{
					if (gcc is SmartComponent)
					{
						scs.Add(gcc as SmartComponent);
					}
				}
			}
			return scs;
		}

		public static GraphicComponent GetGCFromStationByUniqueID(string uniqueID)
		{
			Station stn = GetStation();
			// Top-level search only; the first component with the matching UniqueId ends the loop.
			// GetGCFromStationByName below works the same way on Name, so duplicate names resolve
			// to the earliest one in collection order.
			GraphicComponent desGC = null;
			if (stn != null)
			{
				foreach (GraphicComponent gcc in stn.GraphicComponents)
				{
					if (gcc.UniqueId == uniqueID)
					{
						desGC = gcc;
						break;
					}
				}
			}
			return desGC;
		}

		public static GraphicComponent GetGCFromStationByName(string gcName)
		{
			Station stn = GetStation();
			GraphicComponent desGC = null;
			if (stn != null)
			{
				foreach (GraphicComponent gcc in stn.GraphicComponents)
				{
					if (gcc.Name == gcName)
					{
						desGC = gcc;
						break;
					}
				}
			}
			return desGC;
		}

		public static GraphicComponent GetGcFromList(IHasGraphicComponents list, string uniqueId)
		{
			// Searches only the direct children of the given container; nested components are not
			// examined, and the container must not be null.
			foreach (GraphicComponent gc in list.GraphicComponents)
			{
				if (gc.UniqueId == uniqueId)
				{
					return gc;
				}
			}
			return null;
		}
		/// <summary>
		/// Get GraphicComponents from station, excluding the specified type
		/// </summary>
		/// <returns></returns>
		public static List<GraphicComponent> GetGCExcludingType(string excludingType)
		{
			// Excludes by comparing TypeDisplayName text, so the argument must match the displayed
			// type string exactly; only top-level components are considered.
			Station stn = GetStation();
			List<GraphicComponent> gcs = new List<GraphicComponent>();
			if (stn != null)
			{
				foreach (GraphicComponent gc in stn.GraphicComponents)
				{
					if (gc.TypeDisplayName == excludingType)
					{
						continue;
					}
					gcs.Add(gc);
				}
			}
			return gcs;
		}

		public static List<GraphicComponent> GetAllGCFromStnExcluding(GraphicComponent specifiedGC)
		{
			// Compares with Equals against the given component, so a component that is not at the
			// top level excludes nothing and the whole top level is returned.
			Station stn = GetStation();
			List<GraphicComponent> gcs = new List<GraphicComponent>();
			if (stn != null)
			{
				foreach (GraphicComponent gc in stn.GraphicComponents)
				{
					if (gc.Equals(specifiedGC))
					{
						continue;
					}
					gcs.Add(gc);
				}
			}
			return gcs;
		}

		/// <summary>
		/// remove all currently added temporary graphics
		/// </summary>
		public static void ClearAllTGC()
		{
			// Each graphic is hidden before the collection is emptied; nothing happens when there
			// is no station or the collection is already empty.
			Station stn = RobotStudio.Project.ActiveProject as Station;
			if (stn != null && stn.TemporaryGraphics.Count > 0)
			{
				foreach (TemporaryGraphic tmpGC in stn.TemporaryGraphics)
				{
					tmpGC.Visible = false;
				}

				stn.TemporaryGraphics.RemoveAll();
			}
		}

		public static CommandBarButton GetCommandBarButtonFromRS(string IDinRS)
		{
			// The command-bar getters here are thin wrappers over each control type's FromID
			// lookup and return its result unchanged.
			return CommandBarButton.FromID(IDinRS);
		}

		public static CommandBarComboBox GetCommandBarComboBoxFromRS(string IDinRS)
		{
			return CommandBarComboBox.FromID(IDinRS);
		}
		public static CommandBarPopup GetCommandBarPopupFromRS(string IDinRS)
		{
			return CommandBarPopup.FromID(IDinRS);
		}
		public static CommandBarCustomControl GetCommandBarCustomControlFromRS(string IDinRS)
		{
			return CommandBarCustomControl.FromID(IDinRS);
		}

		public static CommandBarGalleryPopup GetCommandBarGalleryPopupFromRS(string IDinRS)
		{
			return CommandBarGalleryPopup.FromID(IDinRS);
		}

		public static CommandBarButtonGroup GetCommandBarButtonGroupFromRS(string IDinRS)
		{
			return CommandBarButtonGroup.FromID(IDinRS);
		}

		public static string GetGCType(GraphicComponent gc)
		{
			// Checks run in the order Mechanism, group, smart component, Part, so the first
			// matching type decides the label; anything else is reported as "Others".
			string type = "Others";
			if (gc is Mechanism)
			{
				type = "Mechanism";
			}
			else if (gc is GraphicComponentGroup)
			{
				type = "GraphicComponentGroup";
			}
			else if (gc is SmartComponent)
			{
				type = "SmartComponent";
			}
			else if (gc is Part)
			{
				type = "Part";
			}
			return type;
		}

		public static bool ContainingGeometry(GraphicComponent originalGC)
		{
			// True when the recursive walk in FindPartsForGC finds at least one Part under the
			// component, counting the component itself when it is a Part.
			List<Part> parts = FindPartsForGC(originalGC);
			if (parts.Count > 0)
			{
				return true;
			}
			return false;
		}

		public static List<Part> FindPartsForGC(GraphicComponent originalGC)
		{
			// Starts a fresh list and lets the recursive overload fill it.
			List<Part> partList = new List<Part>();
			FindPartsForGC(originalGC, ref partList);
			return partList;
		}

		public static void FindPartsForGC(GraphicComponent originalGC, ref List<Part> partList)
		{
			// for Part
			Part part = originalGC as Part;
			// A Part is a leaf: it is appended and the walk stops there. Mechanisms, groups and
			// smart components are descended depth-first in collection order; any other type adds
			// nothing. The list passed in is appended to, not cleared, so repeated calls with one
			// list accumulate.
			if (part != null)
			{
				partList.Add(part);
				return;
			}
			// for Mechanism
			if (originalGC is Mechanism)
			{
				Mechanism mech = originalGC as Mechanism;
				foreach (GraphicComponent subGC in mech.GraphicComponents)
				{
					FindPartsForGC(subGC, ref partList);
				}
			}
			// for GraphicComponentGroup
			if (originalGC is GraphicComponentGroup)
			{
				GraphicComponentGroup group = originalGC as GraphicComponentGroup;
				foreach (GraphicComponent subGC in group.GraphicComponents)
				{
					FindPartsForGC(subGC, ref partList);
				}
			}
			// for SmartComponent
			if (originalGC is SmartComponent)
			{
				SmartComponent sc = originalGC as SmartComponent;
				foreach (GraphicComponent subGC in sc.GraphicComponents)
				{
					FindPartsForGC(subGC, ref partList);
				}
			}
		}

		/// <summary>
		/// Get Bounding Box of GraphicComponent
		/// </summary>
		/// <param name="originalGC"></param>
		/// <returns></returns>
		public static BoundingBox GetBoundingBoxFromGC(GraphicComponent originalGC)
		{
			// Defaults to the box in global coordinates.
			return GetBoundingBoxFromGC(originalGC, true);
		}
		/// <summary>
		/// Get Bounding Box of GraphicComponent
		/// </summary>
		/// <param name="originalGC"></param>
		/// <returns></returns>
		public static BoundingBox GetBoundingBoxFromGC(GraphicComponent originalGC, bool globalReference)
		{
			return originalGC.GetBoundingBox(globalReference);
		}

		public static BoundingBox MoveBoundingBox(BoundingBox bb, Matrix4 offset)
		{
			// Only the min and max corners are transformed, then sorted per axis so the result
			// keeps min <= max. Example: box (0,0,0)-(1,2,3) moved by a pure translation (5,0,0)
			// gives corners (6,2,3) and (5,0,0), hence box (5,0,0)-(6,2,3).
			Vector3 tran1 = offset.MultiplyPoint(bb.max);

			Vector3 tran2 = offset.MultiplyPoint(bb.min);

			double minX = (tran1.x <= tran2.x) ? tran1.x : tran2.x;

			double minY = (tran1.y <= tran2.y) ? tran1.y : tran2.y;

			double minZ = (tran1.z <= tran2.z) ? tran1.z : tran2.z;

			double maxX = (tran1.x >= tran2.x) ? tran1.x : tran2.x;

			double maxY = (tran1.y >= tran2.y) ? tran1.y : tran2.y;

			double maxZ = (tran1.z >= tran2.z) ? tran1.z : tran2.z;

			return new BoundingBox(new Vector3(minX, minY, minZ), new Vector3(maxX, maxY, maxZ));
		}

		public static void SetGCBelowGround(GraphicComponent originalGC)
		{
			if (originalGC != null)
			{
				// Drops the component so its top sits 2 below the zero plane: height h from the
				// global bounding box gives a translation z of -2 - h, so h = 0.5 puts it at z =
				// -2.5. The whole translation is replaced, so x and y become 0.
				BoundingBox bb = GetBoundingBoxFromGC(originalGC);
				double hight = System.Math.Abs(bb.max.z - bb.min.z);
				originalGC.Transform.Translation = new DRAVEVIO.Robotics.Math.Vector3(0, 0, -2.0 - hight);
			}
		}

		public static void RemoveSpecifiedIOSignal(SmartComponent sc, string ioName)
		{
			// A null component or empty name is ignored; the signal is removed by name only when
			// the collection contains it.
			if (sc == null) return;
			if (string.IsNullOrEmpty(ioName)) return;

			if (sc.IOSignals.Contains(ioName))
			{
				sc.IOSignals.Remove(ioName);
			}
		}

		public static void RemoveSpecifiedSignalsBasedOnIOConnection(SmartComponent sc, IOConnection ioc)
		{
			// Proceeds only when both arguments are present and the connection's Parent is null.
			// The component loses the signal on whichever end of the connection it occupies,
			// matched by UniqueId, and both signals when the connection runs from the component to
			// itself.
			if (sc == null)
			{
				return;
			}
			if (ioc == null)
			{
				return;
			}
			if (ioc.Parent != null)
			{
				return;
			}

			SmartComponent source = ioc.SourceObject as SmartComponent;
			if (source != null && source.UniqueId == sc.UniqueId)
			{
				string signalName = ioc.SourceSignal;
				if (sc.IOSignals.Contains(signalName))
				{
					sc.IOSignals.Remove(signalName);
				}
			}

			SmartComponent target = ioc.TargetObject as SmartComponent;
			if (target != null && target.UniqueId == sc.UniqueId)
			{
				string signalName = ioc.TargetSignal;
				if (sc.IOSignals.Contains(signalName))
				{
					sc.IOSignals.Remove(signalName);
				}
			}
		}

		public static void ClearUnusedIOSignals(SmartComponent sc)
		{
			if (sc == null) return;

			int index, num;

			// Walks from the last index down so that removing a signal does not shift the indices
			// still to be visited. A signal is dropped when GetConnections returns null or an
			// empty array; the station overload below follows the same pattern.
			num = sc.IOSignals.Count;
			for (index = num - 1; index >= 0; index--)
			{
				IOSignal sig = sc.IOSignals[index];
				IOConnection[] iocs = sig.GetConnections();
				if (iocs == null || iocs.Length == 0)
				{
					sc.IOSignals.Remove(sig.Name);
				}
			}
		}
		public static void ClearUnusedIOSignals(Station stn)
		{
			if (stn == null) return;

			int index, num;

			num = stn.IOSignals.Count;
			for (index = num - 1; index >= 0; index--)
			{
				IOSignal sig = stn.IOSignals[index];
				IOConnection[] iocs = sig.GetConnections();
				if (iocs == null || iocs.Length == 0)
				{
					stn.IOSignals.Remove(sig.Name);
				}
			}
		}

		public static void RemoveSpecifiedDynamicProperties(SmartComponent sc, string dbName)
		{
			// A null component or empty property name is ignored; removal happens only when the
			// property exists.
			if (sc == null) return;
			if (string.IsNullOrEmpty(dbName)) return;

			if (sc.Properties.Contains(dbName))
			{
				sc.Properties.Remove(dbName);
			}
		}
		public static void RemoveSpecifiedDynamicPropertyBasedOnPropertyBinding(SmartComponent sc, PropertyBinding pb)
		{
			// Mirrors RemoveSpecifiedSignalsBasedOnIOConnection for property bindings: only a
			// binding with a null Parent is handled, and the property named on each end that
			// belongs to this component is removed.
			if (sc == null)
			{
				return;
			}
			if (pb == null)
			{
				return;
			}
			if (pb.Parent != null)
			{
				return;
			}

			SmartComponent source = pb.SourceObject as SmartComponent;
			if (source != null && source.UniqueId == sc.UniqueId)
			{
				string dpName = pb.SourceProperty;
				if (sc.Properties.Contains(dpName))
				{
					sc.Properties.Remove(dpName);
				}
			}

			SmartComponent target = pb.TargetObject as SmartComponent;
			if (target != null && target.UniqueId == sc.UniqueId)
			{
				string dpName = pb.TargetProperty;
				if (sc.Properties.Contains(dpName))
				{
					sc.Properties.Remove(dpName);
				}
			}
		}

		public static void ClearUnusedDynamicalProperties(SmartComponent sc)
		{
			if (sc == null) return;

			int index, num;

			// Reverse iteration keeps indices stable during removal; a property with no bindings
			// (null or empty array) is removed.
			num = sc.Properties.Count;
			for (index = num - 1; index >= 0; index--)
			{
				DynamicProperty db = sc.Properties[index];
				PropertyBinding[] pbs = db.GetBindings();
				if (pbs == null || pbs.Length == 0)
				{
					sc.Properties.Remove(db.Name);
				}
			}
		}

		public static IOConnection GetIOConnectionBasedOnNames(IOConnectionCollection iocCol, string sourceObjID, string sourceSig, string targetObjID, string targetSig)
		{
			// Returns the first connection whose two end objects match by UniqueId and whose two
			// signal names match exactly; connections with a null end object or signal name are
			// skipped, and a null collection gives null.
			if (iocCol == null)
			{
				return null;
			}

			foreach (IOConnection connection in iocCol)
			{
				if (connection.SourceObject != null && connection.TargetObject != null &&
				   connection.SourceSignal != null && connection.TargetSignal != null &&
				   connection.SourceObject.UniqueId == sourceObjID &&
				   connection.SourceSignal == sourceSig &&
				   connection.TargetObject.UniqueId == targetObjID &&
				   connection.TargetSignal == targetSig)
				{
					return connection;
				}
			}
			return null;
		}
		public static PropertyBinding GetPropertyBindingBasedOnNames(PropertyBindingCollection pbCol, string sourceObjID, string sourceProperty, string targetObjID, string targetProperty)
		{
			// Same matching rule as GetIOConnectionBasedOnNames, applied to property bindings and
			// property names.
			if (pbCol == null)
			{
				return null;
			}

			foreach (PropertyBinding binding in pbCol)
			{
				if (binding.SourceObject != null && binding.TargetObject != null &&
				   binding.SourceProperty != null && binding.TargetProperty != null &&
				   binding.SourceObject.UniqueId == sourceObjID &&
				   binding.SourceProperty == sourceProperty &&
				   binding.TargetObject.UniqueId == targetObjID &&
				   binding.TargetProperty == targetProperty)
				{
					return binding;
				}
			}
			return null;
		}

		public static Mechanism FindMainMechnism(GraphicComponent parentGc)
		{
			// Resolution order: the component itself if it is a Mechanism; for a smart component,
			// its RoleObject if that is a Mechanism, else its first direct child that is a
			// Mechanism. Other component types, and smart components with neither, give null;
			// deeper descendants are not searched.
			if (parentGc == null)
			{
				return null;
			}
			Mechanism mech = parentGc as Mechanism;
			if (mech != null)
			{
				return mech;
			}

			SmartComponent sc = parentGc as SmartComponent;
			if (sc == null)
			{
				return null;
			}
			if (parentGc != null)
			{
				mech = sc.RoleObject as Mechanism;
				if (mech != null)
				{
					return mech;
				}
			}

			foreach (GraphicComponent gc in sc.GraphicComponents)
			{
				mech = gc as Mechanism;
				if (mech != null)
				{
					return mech;
				}
			}

			return mech;
		}

		public static List<GraphicComponent> FindAllChildGcs(GraphicComponent originalGC)
		{
			// Collects the component itself plus each descendant in pre-order, recursing through
			// anything that implements IHasGraphicComponents.
			List<GraphicComponent> partList = new List<GraphicComponent>();
			FindAllChildGcs(originalGC, ref partList);
			return partList;
		}

		public static void FindAllChildGcs(GraphicComponent originalGC, ref List<GraphicComponent> partList)
		{
			GraphicComponent gc = originalGC;
			if (gc != null)
			{
				partList.Add(gc);
			}

			if (originalGC is IHasGraphicComponents)
			{
				IHasGraphicComponents hasGCs = originalGC as IHasGraphicComponents;

				foreach (GraphicComponent subGC in hasGCs.GraphicComponents)
				{
					FindAllChildGcs(subGC, ref partList);
				}
			}
		}

		public static GraphicComponent CreateRefFrame(Matrix4 mPosition, double length, double arrowRadius)
		{
			GraphicComponentGroup refFrame = new GraphicComponentGroup();
			// Arrow tips get twice the shaft radius and 0.3 of the total length, so length 0.1
			// gives a 0.07 shaft and a 0.03 cone. Each arrow is built along local Z and then
			// turned: +90° about Y maps Z onto X for the red arrow, -90° about X maps Z onto +Y
			// for the green one, and the blue arrow keeps Z. The group's matrix is set last, so
			// the three axes follow mPosition.
			double arrowTipR = arrowRadius * 2;
			double arrowTipL = length * 0.3;

			//add x
			GraphicComponent tan = CreateArrow(length, arrowRadius, arrowTipR, arrowTipL);
			tan.Color = Color.Red;
			Matrix4 yMat = tan.Transform.Matrix;
			yMat.Rotate(Vector3.YVector, System.Math.PI / 2);
			tan.Transform.Matrix = yMat;
			refFrame.GraphicComponents.Add(tan);

			//add y
			GraphicComponent nor = CreateArrow(length, arrowRadius, arrowTipR, arrowTipL);
			nor.Color = Color.Green;
			Matrix4 xMat = nor.Transform.Matrix;
			xMat.Rotate(Vector3.XVector, -System.Math.PI / 2);
			nor.Transform.Matrix = xMat;

			refFrame.GraphicComponents.Add(nor);

			//add z
			GraphicComponent binor = CreateArrow(length, arrowRadius, arrowTipR, arrowTipL);
			binor.Color = Color.Blue;

			refFrame.GraphicComponents.Add(binor);


			refFrame.Transform.Matrix = mPosition;
			return refFrame;
		}

		public static GraphicComponent CreateArrow(double length, double arrowRadius, double tipRadious, double tipLength)
		{
			// The shaft cylinder starts at the local origin and runs length - tipLength along Z;
			// the cone is placed at that height so the two meet.
			Part arrow = new Part();

			// arrow body
			Body body = Body.CreateSolidCylinder(Matrix4.Identity, arrowRadius, length - tipLength);
			arrow.Bodies.Add(body);

			// arrow tip

			Matrix4 tipMat = new Matrix4(new Vector3(0, 0, length - tipLength));
			Body tip = Body.CreateSolidCone(tipMat, tipRadious, tipLength);

			arrow.Bodies.Add(tip);

			return arrow;
		}

		public static bool NameIsValid_GraphicComponent(string name)
		{
			// False with no station, a null or empty name, or when the station's top-level
			// collection already holds a component with that name.
			Station stn = RobotStudio.Project.ActiveProject as Station;

			if (stn == null)
			{
				return false;
			}

			if (string.IsNullOrEmpty(name))
			{
				return false;
			}

			if (stn.GraphicComponents.Contains(name))
			{
				return false;
			}
			return true;
		}
		public static string CreateValidName_GraphicComponent(string name)
		{
			// Returns the name unchanged if it is free; otherwise appends _1, _2 and so on until a
			// free name is found. Example: with "Box" and "Box_1" taken, "Box_2" comes back. Empty
			// input becomes "gc", and with no station the name is returned without checking.
			if (string.IsNullOrEmpty(name))
			{
				name = "gc";
			}

			if (GetStation() == null)
			{
				return name;
			}
			if (NameIsValid_GraphicComponent(name))
			{
				return name;
			}

			int index = 1;
			while (true)
			{
				string validName = name + "_" + index.ToString();

				if (NameIsValid_GraphicComponent(validName))
				{
					return validName;
				}

				index++;
			}
		}

		public static bool NameIsValid_RAPID(RsTask task, string name)
		{
			// A non-empty name with a null task counts as valid without further checks. With a
			// task, the name must not clash with a data declaration or path procedure and must
			// pass RsTask.IsValidRapidName.
			if (name != string.Empty && name.Length > 0)
			{
				if (task == null)
				{
					return true;
				}
				else
				{
					if (task.DataDeclarations.Contains(name))
					{
						return false;
					}
					if (task.PathProcedures.Contains(name))
					{
						return false;
					}
					if (!RsTask.IsValidRapidName(name))
					{
						return false;
					}
					return true;
				}
			}
			return false;
		}
		public static string CreateValidName_RAPID(RsTask task, string name)
		{
			// A suffix is appended even when the bare name is free, so "pose" yields "pose_1" at
			// best. If name + "_1" is not a legal RAPID name and a task is given, the base falls
			// back to "rapidData"; with a null task the first candidate is accepted at once.
			if (string.IsNullOrEmpty(name))
			{
				name = "rapidData";
			}

			if (task != null && !RsTask.IsValidRapidName(name + "_1"))
			{
				name = "rapidData";
			}

			int index = 1;
			while (true)
			{
				string validName = name + "_" + index.ToString();

				if (NameIsValid_RAPID(task, validName))
				{
					return validName;
				}
				index++;
			}
		}

		public static bool NameIsValid_Frame(string name)
		{
			Station stn = RobotStudio.Project.ActiveProject as Station;

			// Requires a legal RAPID name and no existing station frame with the same name
			// ignoring case, so "Frame_1" clashes with "frame_1".
			if (name != null && name.Length > 0)
			{
				if (!RsTask.IsValidRapidName(name))
				{
					return false;
				}

				foreach (Frame frame in stn.Frames)
				{
					if (frame.Name.ToLower() == name.ToLower())
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		public static bool NameIsValid(string name)
		{
			Station stn = RobotStudio.Project.ActiveProject as Station;

			// Checks RAPID syntax only; the station is not consulted for clashes.
			if (name != null && name.Length > 0)
			{
				if (!RsTask.IsValidRapidName(name))
				{
					return false;
				}
				return true;
			}
			return false;
		}

		public static string CreateValidName_Frame(string name)
		{
			// Like CreateValidName_RAPID: the result carries a numeric suffix, and the base falls
			// back to "frame" when it is empty or name + "_1" is not a legal RAPID name.
			if (string.IsNullOrEmpty(name))
			{
				name = "frame";
			}

			if (!RsTask.IsValidRapidName(name + "_1"))
			{
				name = "frame";
			}

			int index = 1;
			while (true)
			{
				string validName = name + "_" + index.ToString();

				if (NameIsValid_Frame(validName))
				{
					return validName;
				}
				index++;
			}
		}

		#endregion Method - RS related

		#region Method - Common
		public static void OutputLog(Exception ex)
		{
			// Logs the exception's full ToString text, including the stack trace, at Error
			// severity.
			OutputLog(ex.ToString(), LogMessageSeverity.Error);
		}
		/// <summary>
		/// Output message to RobotStudio Output window without Header
		/// </summary>
		/// <param name="Text"></param>
		/// <param name="Severity"></param>
		public static void OutputLog(string text, LogMessageSeverity Severity)
		{
			try
			{
				// First tries to log under the application caption as category; if that throws,
				// the same text is logged without a category so the message still reaches the
				// output window.
				Logger.AddMessage(new LogMessage(text, ApplicationName, Severity));
			}
			catch(Exception ex1)
			{
				string msg = ex1.Message;
				Logger.AddMessage(new LogMessage(text, Severity));
			}
		}

		/// <summary>
		/// Output message to RobotStudio Output window
		/// </summary>
		/// <param name="Severity"></param>
		/// <param name="Header"></param>
		/// <param name="Text"></param>
		public static void OutputLog(LogMessageSeverity Severity, string Header, string Text)
		{
			// Header and text are joined with a single space and logged without a category.
			Logger.AddMessage(new LogMessage(Header + " " + Text, Severity));
		}
		public static void OutputLogDebug(Exception ex)
		{
			OutputLogDebug(ex.ToString(), LogMessageSeverity.Error);
		}
		public static void OutputLogDebug(string text)
		{
			OutputLogDebug(text, LogMessageSeverity.Information);
		}

		public static void OutputLogDebug(string text, LogMessageSeverity Severity)
		{
		}

		public static void TRACE(string msg)
		{
		}

		public static string PrintVector3(Vector3 vec, string format)
		{
			// Produces "x, y, z" with each component formatted by the given numeric format string.
			return vec.x.ToString(format) +
				   ", " +
				   vec.y.ToString(format) +
				   ", " +
				   vec.z.ToString(format);
		}
		public static string PrintMatrix4(Matrix4 mat, string format)
		{
			// Prints "(translation), (angles)", with the translation multiplied by 1000 and the
			// ZYX Euler angles multiplied by 180 and divided by the constant written in the
			// expression.
			return string.Format("({0}), ({1})",
				PrintVector3(mat.Translation * 1000, format),
				PrintVector3(mat.EulerZYX * 180 / 3.14150000, format));
		}
		#endregion Method - Common

		#region Methods Common MP
		public static string DebugWriteAttributes(string data, string fileName)
		{
			// Empty data returns null. Otherwise the XML is written under a PPPDebug folder in the
			// user stations directory, which is created if needed; the path is returned even when
			// parsing or saving failed and was only logged. Setting XmlResolver to null stops the
			// loader from fetching external resources referenced by the document.
			if (string.IsNullOrEmpty(data))
			{
				return null;
			}

			string destPath = AppConfiguration.UserStationsDirectory + "/PPPDebug/" + fileName;
			CheckDirectoryExisting(destPath, true);
			try
			{
				XmlDocument xdoc = new XmlDocument();
				xdoc.XmlResolver = null;
				xdoc.LoadXml(data);
				xdoc.Save(destPath);
				xdoc = null;
			}
			catch(Exception ex)
			{
				OutputLogDebug(ex);
			}
			return destPath;
		}

		public static void ClearSelectionInStation()
		{
			// The selection is cleared only when a station is open.
			Station stn = GetStation();

			if (stn == null)
			{
				return;
			}

			SelectedObjects.Clear();
		}
		public static void SetSelectionInStation(object selectedObject)
		{
			// Makes the given object the sole selection. When it already is the single selected
			// object the selection is left untouched; a null argument just clears the selection.
			Station stn = GetStation();

			if (stn == null)
			{
				return;
			}

			if (SelectedObjects.SingleSelectedObject == selectedObject)
			{
				return;
			}

			ClearSelectionInStation();

			if (selectedObject == null)
			{
				return;
			}

			SelectedObjects.Add(selectedObject);
		}

		public static void AddSelectionInStation(object selectedObject)
		{
			// Adds to the current selection without clearing it; null objects and a missing
			// station are ignored.
			if (selectedObject == null)
			{
				return;
			}

			Station stn = GetStation();

			if (stn == null)
			{
				return;
			}

			SelectedObjects.Add(selectedObject);
		}

		public static SelectionModes PickSelectionMode
		{
			get
			{
				// Reads and writes go to the main viewing control's picker. With no control or
				// picker the getter reports SelectionModeNone and the setter does nothing; the
				// properties below follow the same pattern with their own fallbacks.
				GraphicControl gc = GetMainGraphicControl();
				if (gc == null)
				{
					return SelectionModes.SelectionModeNone;
				}
				if (gc.Picker == null)
				{
					return SelectionModes.SelectionModeNone;
				}
				return gc.Picker.SelectionMode;
			}
			set
			{
				GraphicControl gc = GetMainGraphicControl();
				if (gc == null)
				{
					return;
				}
				if (gc.Picker == null)
				{
					return;
				}
				gc.Picker.SelectionMode = value;
			}
		}

		public static SelectionHighlightType PickHighlightType
		{
			get
			{
				// Falls back to PickBox when no picker is available.
				GraphicControl gc = GetMainGraphicControl();
				if (gc == null)
				{
					return SelectionHighlightType.PickBox;
				}
				if (gc.Picker == null)
				{
					return SelectionHighlightType.PickBox;
				}
				return gc.Picker.SelectionHighlight;
			}
			set
			{
				GraphicControl gc = GetMainGraphicControl();
				if (gc == null)
				{
					return;
				}
				if (gc.Picker == null)
				{
					return;
				}
				gc.Picker.SelectionHighlight = value;
			}
		}

		public static FreehandMode FreeHandMove
		{
			get
			{
				// Falls back to TranslateOnly when no picker is available.
				GraphicControl gc = GetMainGraphicControl();
				if (gc == null)
				{
					return FreehandMode.TranslateOnly;
				}
				if (gc.Picker == null)
				{
					return FreehandMode.TranslateOnly;
				}
				return gc.Picker.FreehandMode;
			}
			set
			{
				GraphicControl gc = GetMainGraphicControl();
				if (gc == null)
				{
					return;
				}
				if (gc.Picker == null)
				{
					return;
				}
				gc.Picker.FreehandMode = value;
			}
		}
		public static FreehandReference FreeHandReference
		{
			set
			{
				// Write-only; the value is dropped when no picker is available.
				GraphicControl gc = GetMainGraphicControl();
				if (gc == null)
				{
					return;
				}
				if (gc.Picker == null)
				{
					return;
				}
				gc.Picker.FreehandReference = value;
			}
		}

		public static bool IsGCExistInStn(GraphicComponent gc)
		{
			Station stn = GetStation();
			// Uses Contains on the station's top-level collection; a null component or missing
			// station gives false.
			if (stn != null && gc != null && stn.GraphicComponents.Contains(gc))
			{
				return true;
			}
			return false;
		}

		public static void AddGCIntoStn(GraphicComponent gc)
		{
			Station stn = GetStation();
			// Adds only components whose ContainingProject is null, so a component already placed
			// in a project is left where it is.
			if (stn != null && gc != null && gc.ContainingProject == null)
			{
				stn.GraphicComponents.Add(gc);
			}
		}

		public static void RemoveGCFromStn(GraphicComponent gc)
		{
			if (gc == null)
			{
				return;
			}
			try
			{
				// Components outside any project are left alone. Otherwise the component is
				// removed from its parent's collection; a parent that holds no component
				// collection, or no parent at all, is only logged. Exceptions are caught and
				// logged.
				if (gc.ContainingProject != null)
				{
					IHasGraphicComponents parent = gc.Parent as IHasGraphicComponents;
					if (parent != null)
					{
						parent.GraphicComponents.Remove(gc);
					}
					else if (gc.Parent != null)
					{
						OutputLogDebug("Remove GC: parent is not IHasGraphicComponents: " + gc.Parent.Name, LogMessageSeverity.Error);
					}
					else
					{
						OutputLogDebug("Remove GC: parent is null", LogMessageSeverity.Error);
					}
				}
			}
			catch(System.Exception ex)
			{
				OutputLogDebug(ex);
			}
		}

		public static void AddGcIntoParent(GraphicComponent gc, IHasGraphicComponents parent)
		{
			if (gc == null || parent == null)
			{
				return;
			}

			// Nothing happens when the component already belongs to this parent. Otherwise it is
			// detached from its current parent first and then added to the new one.
			if (gc.Parent != null && gc.Parent == parent)
			{
				return;
			}

			try
			{
				RemoveGCFromStn(gc);

				parent.GraphicComponents.Add(gc);
			}
			catch(System.Exception ex)
			{
				OutputLogDebug(ex);
			}
		}

		/// <summary>
		/// Move GC to new parent
		/// </summary>
		/// <param name="gc"></param>
		/// <param name="newParent"></param>
		public static void MoveGCtoNewSC(GraphicComponent gc, IHasGraphicComponents newParent)
		{
			// Detaches from the old parent if present, resets the global placement to identity,
			// then adds to the new parent; neither argument may be null.
			IHasGraphicComponents oldParent = gc.Parent as IHasGraphicComponents;
			if (oldParent != null)
			{
				if (oldParent.GraphicComponents.Contains(gc))
				{
					oldParent.GraphicComponents.Remove(gc);
				}
			}

			gc.Transform.GlobalMatrix = Matrix4.Identity;

			newParent.GraphicComponents.Add(gc);
		}

		public static RsTask GetRsTaskFromStation(string name)
		{
			// Asks each controller's task list for the name in turn and returns the first hit; an
			// open station is required.
			Station stn = GetStation();
			RsTask rt = null;
			foreach (RsIrc5Controller ric in stn.Irc5Controllers)
			{
				ric.Tasks.TryGetTask(name, out rt);
				if (rt != null)
				{
					return rt;
				}
			}
			return null;
		}

		/// <summary>
		/// USe for checking if the GC is in the current station based on name (GC may only have objID)
		/// </summary>
		/// <param name="strName"></param>
		/// <returns></returns>
		public static bool GCNameHasExist(string strName)
		{
			// Name lookup on the station's top-level collection; an open station is required.
			if (GetStation().GraphicComponents.Contains(strName))
			{
				return true;
			}
			else
			{ return false; }
		}

		public static bool MechNameHasExist(string strName)
		{
			Station stn = GetStation();
			if (stn != null)
			{
				// Only top-level mechanisms are checked, and names compare exactly.
				foreach (GraphicComponent gc in stn.GraphicComponents)
				{
					if (gc is Mechanism && gc.Name == strName)
					{
						return true;
					}
				}
			}
			return false;
		}

		public static Part FindAttachedPartForWobj(RsWorkObject rw)
		{
			// Looks for an attachment whose child is this work object and whose parent is a Part,
			// returning that Part or null.
			Station stn = RobotStudio.Project.ActiveProject as Station;
			AttachmentCollection atcs = stn.Attachments;

			foreach (Attachment at in atcs)
			{
				ProjectObject test = at.AttachmentParent;
				if (at.AttachmentParent != null && at.AttachmentChild != null &&
					at.AttachmentChild.Equals(rw) && test is Part)
				{
					return test as Part;
				}
			}
			return null;
		}

		public static Attachment GetAttachmentAsChild(IAttachableChild iAc)
		{
			Station stn = GetStation();
			// Returns the first attachment whose child is the given object by reference;
			// GetAttachmentsAsParent below collects every attachment whose parent is the given
			// object.
			foreach (Attachment att in stn.Attachments)
			{
				if (att.AttachmentChild == iAc)
				{
					return att;
				}
			}
			return null;
		}
		public static List<Attachment> GetAttachmentsAsParent(IAttachableParent iAp)
		{
			List<Attachment> attList = new List<Attachment>();
			Station stn = GetStation();
			foreach (Attachment att in stn.Attachments)
			{
				if (att.AttachmentParent == iAp)
				{
					attList.Add(att);
				}
			}
			return attList;
		}
		/// <summary>
		/// Get main GraphicControl - Viewing Control
		/// </summary>
		/// <returns></returns>
		public static GraphicControl GetMainGraphicControl()
		{
			// The main view is taken to be the first document window whose control is a
			// GraphicControl; null when none is open. ShowMainGraphicControl below uses the same
			// test to activate that window.
			foreach (DRAVEVIO.Robotics.RobotStudio.Environment.Window window in DRAVEVIO.Robotics.RobotStudio.Environment.UIEnvironment.Windows)
			{
				if (window.Control is GraphicControl && window is DocumentWindow)
				{
					return (GraphicControl)window.Control;
				}
			}
			return null;
		}
		public static void ShowMainGraphicControl()
		{
			foreach (DRAVEVIO.Robotics.RobotStudio.Environment.Window window in DRAVEVIO.Robotics.RobotStudio.Environment.UIEnvironment.Windows)
			{
				if (window.Control is GraphicControl && window is DocumentWindow)
				{
					DRAVEVIO.Robotics.RobotStudio.Environment.Window.ActiveWindow = window;
					return;
				}
			}
		}

		/// <summary>
		/// Display the GraphicComponent in the specified GraphicControl
		/// </summary>
		/// <param name="graphicControl"></param>
		/// <param name="gc"></param>
		public static void ShowInGraphicControl(GraphicControl graphicControl, GraphicComponent gc)
		{
			if (graphicControl == null)
			{
				return;
			}
			// The root is set even to null; a non-null component is made visible and excluded from
			// picking.
			graphicControl.RootObject = gc;
			if (gc != null)
			{
				gc.Visible = true;
				gc.PickingEnabled = false;
			}
		}

		public static void ExamineObjectBySize(GraphicControl graphicControl, Vector3 size)
		{
			// Treats size as a box that starts at the origin, so its center is half the size.
			ExamineObjectBySize(graphicControl, size * 0.5, size);
		}
		public static void ExamineObjectBySize(GraphicControl graphicControl, BoundingBox objectBoundingBox)
		{
			ExamineObjectBySize(graphicControl, objectBoundingBox, DRAVEVIO.Robotics.Math.Matrix4.Identity);
		}

		public static void ExamineObjectBySize(GraphicControl graphicControl, BoundingBox objectBoundingBox, Matrix4 objectOrigin)
		{
			// Moves the box by the given origin, then derives center and absolute extents.
			// Example: box (0,0,0)-(2,4,1) with an identity origin gives center (1,2,0.5) and size
			// (2,4,1).
			BoundingBox bb = MoveBoundingBox(objectBoundingBox, objectOrigin);
			Vector3 center = (bb.max + bb.min) / 2;
			Vector3 size = bb.max - bb.min;
			size = new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z));
			ExamineObjectBySize(graphicControl, center, size);
		}
		public static void ExamineObjectBySize(GraphicControl graphicControl, Vector3 center, Vector3 size)
		{
			if (graphicControl != null)
			{
				// A zero-size box is skipped. The view radius is half the largest extent, so size
				// (2,4,1) examines the center with radius 2.
				if (!size.AlmostEquals(new Vector3()))
				{
					graphicControl.ExaminePoint(center, System.Math.Max(System.Math.Max(size.x, size.y), size.z) * 0.5, 0.5f);
				}
			}
		}

		public static void SetViewCenterToGC(GraphicComponent gc)
		{
			try
			{
				// Null components are ignored; the main view zooms on the global bounding box, and
				// any failure is logged instead of thrown.
				if (gc == null)
				{
					return;
				}

				GraphicControl gcontrol = GetMainGraphicControl();

				Helper.ExamineObjectBySize(gcontrol, Helper.GetBoundingBoxFromGC(gc));
			}
			catch(Exception ex)
			{
				OutputLog(ex);
			}
		}

		/// <summary>
		/// Show the form in the middle of RobotStudio window
		/// </summary>
		/// <param name="frmPreview"></param>
		public static void DockFormToGraphicControl(Form frmPreview)
		{
			// Places the form against whichever side of the main view the mouse is nearer,
			// horizontally and vertically. Example: a view spanning screen x 100 to 900 with the
			// mouse at 700 is nearer the right (200 < 600), so the form's right edge aligns to
			// 900. An open main view is required.
			frmPreview.StartPosition = FormStartPosition.Manual;
			DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl gc = GetMainGraphicControl();
			Point leftTop = gc.PointToScreen(new Point(gc.Left, gc.Top));
			Point rightTop = gc.PointToScreen(new Point(gc.Right, gc.Top));
			Point leftBottom = gc.PointToScreen(new Point(gc.Left, gc.Bottom));
			Point rightBottom = gc.PointToScreen(new Point(gc.Right, gc.Bottom));
			Point mousePos = Control.MousePosition;

			// decide left or right dock
			int xPos = leftTop.X;
			if (rightTop.X - mousePos.X < mousePos.X - leftTop.X)
				xPos = rightTop.X - frmPreview.Width;

			// decide top or bottom dock
			int yPos = rightTop.Y - 20; // 20 for title bar height
			// A mouse in the lower half moves the form to the view's bottom edge.
			if (rightBottom.Y - mousePos.Y < mousePos.Y - rightTop.Y)
				yPos = rightBottom.Y;

			frmPreview.Location = new Point(xPos, yPos);
		}
		#endregion Methods Common MP

		#region Methods Advanced
		public static Matrix4 GetWobjGlobalMat(RsWorkObject wobj)
		{
			// A null work object yields identity; otherwise the global matrix of its object frame.
			Matrix4 gMat = Matrix4.Identity;
			if (wobj != null)
			{
				gMat = wobj.ObjectFrame.GlobalMatrix;
			}
			return gMat;
		}

		public static void SetWobjGlobalMat(RsWorkObject wobj, Matrix4 globalMat, bool changeUF)
		{
			// Keeps the relation objectGlobal = userFrameGlobal × objectFrame. With changeUF the
			// object frame stays and the user frame becomes globalMat × objectFrame⁻¹; otherwise
			// the user frame stays and the object frame becomes userFrameGlobal⁻¹ × globalMat.
			// Null work objects are ignored.
			if (wobj != null)
			{
				if (changeUF)
				{
					Matrix4 oMat = wobj.ObjectFrame.Matrix;
					Matrix4 globalUFMat = globalMat.Multiply(oMat.Inverse());

					wobj.UserFrame.GlobalMatrix = globalUFMat;
				}
				else
				{
					Matrix4 uMat = wobj.UserFrame.GlobalMatrix;
					Matrix4 oGlobalMat = uMat.Inverse().Multiply(globalMat);

					wobj.ObjectFrame.Matrix = oGlobalMat;
				}

			}
		}

		/// <summary>
		/// Get the substring with number at the end of original string
		/// </summary>
		/// <param name="strWithNumber"></param>
		/// <returns></returns>
		public static int GetEndIndexFromString(string strWithNumber)
		{
			// Counts trailing digits from the end and parses them. Example: "Target12" gives 12,
			// "Target" gives -1 and "42" gives 42. A digit run too large for int makes int.Parse
			// throw.
			int index = strWithNumber.Length;

			for (int i = strWithNumber.Length - 1; i >= 0; i--)
			{
				if (strWithNumber[i] >= '0' && strWithNumber[i] <= '9')
				{
					index--;
				}
				else
				{
					break;
				}
			}
			if (index < strWithNumber.Length)
			{
				return int.Parse(strWithNumber.Substring(index), CultureInfo.InvariantCulture.NumberFormat);
			}
			return -1;
		}
		#endregion Methods Advanced

		#region Methods - Unit transfer

		public static string ConvertLengthFromSIToDisplayString(double value, int numDecimals)
		{
			// Formats an SI value in the user's active display unit with the given number of
			// decimals.
			return _lengthQuantity.ActiveMeasuringUnit.ConvertFromSIToDisplayString(value, numDecimals);
		}

		public static string ConvertAngleFromSIToDisplayString(double value, int numDecimals)
		{
			return _angleQuantity.ActiveMeasuringUnit.ConvertFromSIToDisplayString(value, numDecimals);
		}

		public static double ConvertLengthFromSI(float l)
		{
			// FromSI turns an SI value into the active display unit and ToSI does the reverse; the
			// vector overloads convert each component the same way.
			return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(l);
		}

		public static double ConvertLengthToSI(float l)
		{
			return Quantity.Length.ActiveMeasuringUnit.ConvertToSI(l);
		}

		public static double ConvertLengthFromSI(double l)
		{
			return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(l);
		}

		public static double ConvertLengthToSI(double l)
		{
			return Quantity.Length.ActiveMeasuringUnit.ConvertToSI(l);
		}

		public static double ConvertAngleFromSI(double a)
		{
			return Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(a);
		}

		public static double ConvertAngleToSI(double a)
		{
			return Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(a);
		}

		public static Vector3 ConvertAngleFromSI(Vector3 v)
		{
			double x = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(v.x);
			double y = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(v.y);
			double z = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(v.z);
			return new Vector3(x, y, z);
		}

		public static Vector3 ConvertAngleToSI(Vector3 v)
		{
			double x = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(v.x);
			double y = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(v.y);
			double z = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(v.z);
			return new Vector3(x, y, z);
		}

		public static Vector3 ConvertLengthFromSI(Vector3 v)
		{
			double x = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(v.x);
			double y = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(v.y);
			double z = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(v.z);
			return new Vector3(x, y, z);
		}

		public static Vector3 ConvertLengthToSI(Vector3 v)
		{
			double x = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(v.x);
			double y = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(v.y);
			double z = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(v.z);
			return new Vector3(x, y, z);
		}

		public static Vector2 ConvertLengthFromSI(Vector2 v)
		{
			double x = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(v.u);
			double y = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(v.v);
			return new Vector2(x, y);
		}

		public static Vector2 ConvertLengthToSI(Vector2 v)
		{
			double x = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(v.u);
			double y = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(v.v);
			return new Vector2(x, y);
		}

		public static Matrix4 ConvertLengthFromSI(Matrix4 m)
		{
			// Only the translation is converted; the rotation part of the matrix is kept as is.
			Matrix4 mat = m;
			mat.Translation = ConvertLengthFromSI(m.Translation);
			return mat;
		}

		public static Matrix4 ConvertLengthToSI(Matrix4 m)
		{
			Matrix4 mat = m;
			mat.Translation = ConvertLengthToSI(m.Translation);
			return mat;
		}

		#endregion Methods - Unit transfer

		#region Methods - ValueConvert with GUI

		public static void SetNumericArrayMinValue(NumericTextBoxArray con, double minValue)
		{
			if (con == null) return;

			// Applies the same minimum to every box in the array; a null array is ignored.
			for (int i = 0; i < con.NumTextBoxes; i++)
			{
				((NumericTextBox)con[i]).MinValue = minValue;
			}
		}

		public static bool ValidateNumericArrayMinValue(NumericTextBoxArray con, double minValue, bool changeColor, bool setMinValue)
		{

			// Checks every box: a value below the minimum makes the result false, is optionally
			// clamped to the minimum, and optionally paints the box red. Boxes at or above the
			// minimum are painted white when changeColor is set, clearing earlier marks.
			bool valid = true;

			for (int i = 0; i < con.NumTextBoxes; i++)
			{
				if (((NumericTextBox)con[i]).Value < minValue)
				{
					valid = false;
					if (setMinValue)
					{
						((NumericTextBox)con[i]).Value = minValue;
					}
					if (changeColor)
						((NumericTextBox)con[i]).BackColor = Color.Red;
				}
				else
				{
					if (changeColor)
						((NumericTextBox)con[i]).BackColor = Color.White;
				}
			}

			return valid;
		}
		public static Vector3 ReadNumericArrayValue(NumericTextBoxArray con)
		{
			// Reads the first three boxes as x, y, z without unit conversion; the array must hold
			// at least three boxes.
			return new Vector3(con[0].Value, con[1].Value, con[2].Value);
		}

		public static void SetNumericArrayValue(NumericTextBoxArray con, Vector3 value)
		{
			con[0].Value = value.x;
			con[1].Value = value.y;
			con[2].Value = value.z;
		}

		public static Vector3 ReadNumericArrayLength(NumericTextBoxArray con, bool convertToSI)
		{
			// With convertToSI the box values are taken to be in the display unit and converted to
			// SI.
			if (convertToSI)
				return ConvertLengthToSI(new Vector3(con[0].Value, con[1].Value, con[2].Value));
			else
				return new Vector3(con[0].Value, con[1].Value, con[2].Value);
		}

		public static Vector2 ReadNumericArrayLengthVec2(NumericTextBoxArray con, bool convertToSI)
		{
			if (convertToSI)
				return ConvertLengthToSI(new Vector2(con[0].Value, con[1].Value));
			else
				return new Vector2(con[0].Value, con[1].Value);
		}

		public static void SetNumericArrayLength(NumericTextBoxArray con, Vector3 value, bool convertFromSI)
		{
			// With convertFromSI the SI value is shown in the display unit; otherwise it is
			// written as is.
			if (convertFromSI)
			{
				con[0].Value = ConvertLengthFromSI(value.x);
				con[1].Value = ConvertLengthFromSI(value.y);
				con[2].Value = ConvertLengthFromSI(value.z);
			}
			else
			{
				con[0].Value = value.x;
				con[1].Value = value.y;
				con[2].Value = value.z;
			}
		}
		public static void SetNumericArrayLength(NumericTextBoxArray con, Vector2 value, bool convertFromSI)
		{
			if (convertFromSI)
			{
				con[0].Value = ConvertLengthFromSI(value.u);
				con[1].Value = ConvertLengthFromSI(value.v);
			}
			else
			{
				con[0].Value = value.u;
				con[1].Value = value.v;
			}
		}

		public static Vector3 ReadNumericArrayAngle(NumericTextBoxArray con, bool convertToSI)
		{
			// With convertToSI the angles are converted from the display unit to SI.
			if (convertToSI)
				return ConvertAngleToSI(new Vector3(con[0].Value, con[1].Value, con[2].Value));
			else
				return new Vector3(con[0].Value, con[1].Value, con[2].Value);
		}

		public static void SetNumericArrayAngle(NumericTextBoxArray con, Vector3 value, bool convertFromSI)
		{
			if (convertFromSI)
			{
				con[0].Value = ConvertAngleFromSI(value.x);
				con[1].Value = ConvertAngleFromSI(value.y);
				con[2].Value = ConvertAngleFromSI(value.z);
			}
			else
			{
				con[0].Value = value.x;
				con[1].Value = value.y;
				con[2].Value = value.z;
			}
		}
		#endregion Methods - ValueConvert with GUI

		#region Methods - Float Related

		/// <summary>
		/// Default tolerance for the double-based overloads; the float overloads default to
		/// 0.000001.
		/// </summary>
		private static double ErrorTolerance = 0.0001;

		public static bool EqualValues(float f1, float f2)
		{
			return EqualValues(f1, f2, 0.000001f);
		}

		public static bool EqualValues(float f1, float f2, float error)
		{
			// Inclusive absolute difference: 1.0 and 1.0001 count as equal at tolerance 0.0001.
			if (System.Math.Abs(f1 - f2) <= error)
			{
				return true;
			}
			return false;
		}

		public static bool EqualValues(double f1, double f2)
		{
			return EqualValues(f1, f2, ErrorTolerance);
		}

		public static bool EqualValues(double f1, double f2, double error)
		{
			if (System.Math.Abs(f1 - f2) <= error)
			{
				return true;
			}
			return false;
		}

		public static bool EqualValues(Quaternion f1, Quaternion f2)
		{
			return EqualValues(f1, f2, ErrorTolerance);
		}

		public static bool EqualValues(Quaternion f1, Quaternion f2, double error)
		{
			// Compares the four components one by one with the same tolerance.
			if (EqualValues(f1.q1, f2.q1, error) &&
				EqualValues(f1.q2, f2.q2, error) &&
				EqualValues(f1.q3, f2.q3, error) &&
				EqualValues(f1.q4, f2.q4, error))
			{
				return true;
			}
			return false;
		}

		public static bool EqualValues(ExternalAxisValues f1, ExternalAxisValues f2)
		{
			// Each of the six external axis values uses the default tolerance.
			if (EqualValues(f1.Eax_a, f2.Eax_a) &&
				EqualValues(f1.Eax_b, f2.Eax_b) &&
				EqualValues(f1.Eax_c, f2.Eax_c) &&
				EqualValues(f1.Eax_d, f2.Eax_d) &&
				EqualValues(f1.Eax_e, f2.Eax_e) &&
				EqualValues(f1.Eax_f, f2.Eax_f))
			{
				return true;
			}
			return false;
		}

		public static bool EqualValues(ConfigurationData f1, ConfigurationData f2)
		{
			// Configuration values must match exactly; no tolerance applies.
			if (f1.Cf1 == f2.Cf1 &&
				f1.Cf4 == f2.Cf4 &&
				f1.Cf6 == f2.Cf6 &&
				f1.Cfx == f2.Cfx)
			{
				return true;
			}
			return false;
		}

		public static bool EqualValues(Vector3 v1, Vector3 v2)
		{
			return EqualValues(v1, v2, ErrorTolerance);
		}

		public static bool EqualValues(Vector3 v1, Vector3 v2, double error)
		{
			if (EqualValues(v1.x, v2.x, error) &&
				EqualValues(v1.y, v2.y, error) &&
				EqualValues(v1.z, v2.z, error))
			{
				return true;
			}
			return false;
		}

		public static bool EqualValues(Matrix4 m1, Matrix4 m2)
		{
			return EqualValues(m1, m2, ErrorTolerance);
		}

		public static bool EqualValues(Matrix4 m1, Matrix4 m2, double error)
		{
			// Equal when the translations and the ZYX Euler angles each agree per component within
			// the tolerance.
			if (EqualValues(m1.Translation, m2.Translation, error) &&
				EqualValues(m1.EulerZYX, m2.EulerZYX, error))
			{
				return true;
			}
			return false;
		}

		public static bool EqualValues(Vector2 v1, Vector2 v2)
		{
			return EqualValues(v1, v2, ErrorTolerance);
		}

		public static bool EqualValues(Vector2 v1, Vector2 v2, double error)
		{
			if (EqualValues(v1.u, v2.u, error) &&
				EqualValues(v1.v, v2.v, error))
			{
				return true;
			}
			return false;
		}

		public static double Round(double v)
		{
			// Truncates toward zero after 14 decimal places: 0.123456789012345678 becomes
			// 0.12345678901234. The scaled value must fit in a long, so v should stay within about
			// ±92233.
			long scale = 100000000000000;
			long scaleTmp = (long)(v * scale);
			double rtnV = scaleTmp;
			return rtnV / scale;
		}

		/// <summary>
		/// Round Radian to [-pi, pi]
		/// </summary>
		/// <param name="rad"></param>
		/// <returns></returns>
		public static double RoundRad(double rad)
		{
			// Works on the magnitude and restores the sign at the end. Subtracting t turns of 2π
			// moves the angle into [2π, 4π), and the loop then subtracts 2π until it is at most π,
			// giving a result in (-π, π]. Example: -4 becomes 4 with t = -1, so 4 + 2π ≈ 10.283,
			// then 4.0, then ≈ -2.283, and the sign flip returns ≈ 2.283.
			int negSig = 1;
			if (rad < 0)
			{
				rad = -rad;
				negSig = -1;
			}
			long t = (long)((rad / 2 / System.Math.PI)) - 1;
			rad = rad - t * 2 * System.Math.PI;
			while (rad > System.Math.PI)
			{
				rad = rad - 2 * System.Math.PI;
			}
			return rad * negSig;
		}

		#endregion Methods - Float Related

		#region Methods - Math

		public static int CurrentMillisecond()
		{
			// Milliseconds within the current hour: at 12:34:56.789 it returns (34×60+56)×1000+789
			// = 2096789. The value wraps to 0 at each hour.
			DateTime beginTime = System.DateTime.Now;
			return ((beginTime.Minute * 60) + System.DateTime.Now.Second) * 1000 + System.DateTime.Now.Millisecond;
		}

		/// <summary>
		/// Update the origin to new, where new Z is in the direction of Z_Vect
		/// </summary>
		/// <param name="mat"></param>
		/// <param name="Z_Vect"></param>
		/// <returns></returns>
		public static Matrix4 RotateZVectorAroundX(Matrix4 mat, Vector3 Z_Vect)
		{
			// Keeps the X axis and turns Y and Z about it so the new Z lies as close as possible
			// to Z_Vect: Y = normal × X, then Z = X × Y, both normalized. Example: identity with
			// Z_Vect (0,1,1) gives Y ≈ (0,0.707,-0.707) and Z ≈ (0,0.707,0.707). The translation
			// is unchanged, and if X is parallel to Z_Vect the matrix comes back as is.
			Vector3 normal = Z_Vect;
			normal.Normalize();
			Vector3 oldXV = new Vector3(mat.x);

			if (oldXV.AlmostEquals(normal) || oldXV.AlmostEquals(-normal))
			{
				return mat;
			}

			// x*z=0
			// normal.cross(x)/||normal.cross(x)|| = y is the new yV (rotation only)
			Vector3 newYV = normal.Cross(oldXV);
			newYV.Normalize();

			// new zV
			normal = oldXV.Cross(newYV);
			normal.Normalize();

			mat.x = new Vector4(oldXV, 0);
			mat.y = new Vector4(newYV, 0);
			mat.z = new Vector4(normal, 0);

			return mat;
		}

		/// <summary>
		/// Update the origin to new, where new X is in the direction of X_Vect
		/// </summary>
		/// <param name="mat"></param>
		/// <param name="X_Vect"></param>
		/// <returns></returns>
		public static Matrix4 RotateXVectorAroundZ(Matrix4 mat, Vector3 X_Vect, out Matrix4 offset)
		{
			// Keeps Z and turns X and Y about it: Y = Z × normal, X = Y × Z. offset is set so that
			// mat × offset equals the result; when Z is parallel to X_Vect the input is returned
			// and offset stays identity.
			offset = Matrix4.Identity;

			Matrix4 origin = mat;

			Vector3 normal = X_Vect;
			normal.Normalize();
			Vector3 oldZV = new Vector3(origin.z);

			if (oldZV.AlmostEquals(normal) || oldZV.AlmostEquals(-normal))
			{
				return origin;
			}

			// z*x=0
			// z.cross(normal)/||z.cross(normal)|| = y is the new yV (rotation only)
			Vector3 newYV = oldZV.Cross(normal);
			newYV.Normalize();

			// new xV
			normal = newYV.Cross(oldZV);
			normal.Normalize();

			origin.z = new Vector4(oldZV, 0);
			origin.y = new Vector4(newYV, 0);
			origin.x = new Vector4(normal, 0);

			offset = mat.Inverse().Multiply(origin);

			return origin;
		}

		/// <summary>
		/// Return a normalized vector, based on the X-Y plane given by the Matrix origin
		/// </summary>
		/// <param name="origin"></param>
		/// <param name="vec"></param>
		/// <returns></returns>
		public static Vector3 VectorProjectionInXyPlane(Matrix4 origin, Vector3 vec)
		{
			// Returns the unit part of vec that lies in the origin's XY plane: y = z × vec is
			// normal to both, and y × z points along vec's in-plane component. When vec is
			// parallel to the origin's Z within the default tolerance, the origin's X axis is
			// returned instead; a zero-length vec is treated as pointing along world Z.
			Vector3 z = new Vector3(origin.z);

			Vector3 vec_normal = Vector3.ZVector;
			if (!EqualValues(vec.Length(), 0))
			{
				vec_normal = vec / vec.Length();
			}

			if (!EqualValues(z, vec_normal) && !EqualValues(z, -vec_normal))
			{
				Vector3 y = z.Cross(vec);
				y.Normalize();
				return (y.Cross(z));
			}
			else
			{
				return new Vector3(origin.x);
			}
		}

		public static DRAVEVIO.Robotics.Math.Vector3 RotateVector3(Vector3 vec, Vector3 rotAxis, double angle)
		{
			// Builds an orthonormal frame whose X is the normalized vec, picking Y and Z from the
			// world axes (with world Y as helper when vec lies along Z), rotates it about rotAxis
			// through the world origin by angle, and returns the new X. The result is a unit
			// vector whatever vec's length.
			Matrix4 origin = Matrix4.Identity;

			// give it a reference
			Vector3 normalVec = vec;
			normalVec.Normalize();

			Vector3 yVec = new Vector3(origin.y);
			Vector3 zVec = new Vector3(origin.z);
			// force invalid yvec into a valid one, when it is parallel with zvec
			if (normalVec.AlmostEquals(zVec) || normalVec.AlmostEquals(-zVec))
			{
				zVec = normalVec.Cross(yVec);
				zVec.Normalize();

				yVec = zVec.Cross(normalVec);
				yVec.Normalize();
			}
			else
			{
				yVec = zVec.Cross(normalVec);
				yVec.Normalize();
				zVec = normalVec.Cross(yVec);
				zVec.Normalize();
			}

			origin.x = new Vector4(normalVec, 0);
			origin.y = new Vector4(yVec, 0);
			origin.z = new Vector4(zVec, 0);

			origin.Rotate(origin.Translation, rotAxis, angle);

			return new Vector3(origin.x);
		}

		/// <summary>
		/// Check if a point is in a specified bounding box. The box should be described in same frame with the point
		/// </summary>
		/// <param name="boxOrigin"></param>
		/// <param name="boxSize"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static bool IsPointInBox(Matrix4 boxOrigin, Vector3 boxSize, Vector3 point)
		{
			// Example: origin at (1,1,0), size (2,2,1) and point (3,1,0.5) give offset (2,0,0.5);
			// x = 2 is not below 2, so the point is outside because the upper bounds are
			// exclusive.
			Vector3 vec = point - boxOrigin.Translation;
			// Both bounds of the translated offset are tested and the box orientation is
			// ignored.
			if (vec.x >= 0 && vec.y >= 0 && vec.z >= 0 &&
				vec.x < boxSize.x && vec.y < boxSize.y && vec.z < boxSize.z)
			{
				return true;
			}
			return false;
		}
		#endregion Methods - Math

		#region Methods - GC

		/// <summary>
		/// Check if the directory path in the full path exists. If not, create
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static bool CheckDirectoryExisting(string filePath, bool autoCreate)
		{
			// Takes a file path and checks its parent directory, optionally creating it; the
			// return value reports whether the directory exists afterwards.
			string directory = Path.GetDirectoryName(filePath);
			if (!Directory.Exists(directory))
			{
				if (autoCreate)
				{
					Directory.CreateDirectory(directory);
				}
			}
			return Directory.Exists(directory);
		}

		public static Body GenerateTriangleFace(Vector3 v1, Vector3 v2, Vector3 v3)
		{
			// Both face helpers pass the corner points in the given order to CreateSurfacePolygon.
			return Body.CreateSurfacePolygon(new List<Vector3>() { v1, v2, v3 }.ToArray());
		}

		public static Body GenerateRectangleFace(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4)
		{
			return Body.CreateSurfacePolygon(new List<Vector3>() { v1, v2, v3, v4 }.ToArray());
		}

		public static GraphicComponent LoadLibraryFile(string path)
		{
			return LoadLibraryFile(path, true);
		}
		public static GraphicComponent LoadLibraryFile(string path, bool addToStation)
		{
			FileInfo file = null;
			// Missing files are logged and give null. An extension containing "rslib" loads as a
			// library and yields a copy of its root component; anything else loads as a Part. Load
			// failures are logged and leave gc null. A loaded component gets a unique name based
			// on its own name or, if that is empty, the file name, and is added to the station
			// when requested.
			if (!FileExist(path, out file))
			{
				OutputLog("Cannot find library file " + path, LogMessageSeverity.Error);
				return null;
			}

			GraphicComponent gc = null;

			try
			{
				string ext = Path.GetExtension(path);

				if (ext.ToLower().Contains("rslib"))
				{
					GraphicComponentLibrary gcl = GraphicComponentLibrary.Load(path, true);
					if (gcl != null)
					{
						gc = gcl.RootComponent.CopyInstance();
					}
				}
				else
				{
					gc = Part.Load(path);
				}
			}
			catch(Exception ex)
			{
				OutputLogDebug(ex);
			}

			string name = gc != null ? gc.Name : null;
			if (string.IsNullOrEmpty(name))
			{
				name = Path.GetFileNameWithoutExtension(path);
			}

			if (gc != null)
			{
				gc.Name = Helper.CreateValidName_GraphicComponent(name);
				if (addToStation)
				{
					Helper.AddGCIntoStn(gc);
				}
			}
			return gc;
		}

		public static void ExportLibraryFile(GraphicComponent gc, string path)
		{
			CheckDirectoryExisting(path, true);
			// The full file path is passed, because CheckDirectoryExisting strips the
			// last path part itself.
			GraphicComponentLibrary gcl = gc.MoveDefinitionToLibrary();

			try
			{
				gcl.SaveAs(path);
				DocumentInfo dcf = DocumentInfo.FromFile(path);
				// The preview image from GetScreenShot is stored in the saved file's document
				// info; a save failure is shown in a dialog.
				dcf.Preview = GetScreenShot(gc);
			}
			catch(Exception ex)
			{
				ShowPPPMessageBox(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

		}

		public static Image GetScreenShot(GraphicComponent gc)
		{
			// Copies the main view's settings into a scratch control first so they can be
			// restored, then shows only the component with floor and UCS aids hidden, fits it,
			// captures the screen, and restores the settings with the station as root. Returns
			// null with no main view.
			GraphicControl gcControl = GetMainGraphicControl();
			if (gcControl == null)
			{
				return null;
			}
			GraphicControl tempC = new GraphicControl();
			GraphicControl.CopySettings(gcControl, tempC);

			gcControl.RootObject = gc;

			bool bACS = gcControl.ShowFloor;
			bool bUF = gcControl.ShowUCSFrame;
			bool bUGrid = gcControl.ShowUCSGrid;
			gcControl.ShowFloor = false;
			gcControl.ShowUCSFrame = false;
			gcControl.ShowUCSGrid = false;

			gcControl.ExamineObject(gc, 0);
			Bitmap screenShot = gcControl.ScreenShot();

			GraphicControl.CopySettings(tempC, gcControl);
			gcControl.RootObject = GetStation();

			return screenShot;
		}

		public static Image GetScreenShot2(GraphicComponent gc)
		{
			// Renders the component in a new, detached control, leaving the main view untouched.
			GraphicControl tempControl = new GraphicControl();
			tempControl.RootObject = gc;
			tempControl.ExamineObject(gc, 0);
			return tempControl.ScreenShot();
		}

		public static bool FileExist(string filePath)
		{
			FileInfo destFile = null;
			return FileExist(filePath, out destFile);
		}

		public static bool FileExist(string filePath, out FileInfo destFile)
		{
			// Matches the file name exactly (case-sensitive) by listing the directory rather than
			// querying the file directly; a null or empty path or a missing folder gives false
			// with destFile null.
			destFile = null;
			if (!String.IsNullOrEmpty(filePath))
			{
				string folder = Path.GetDirectoryName(filePath);
				string name = Path.GetFileName(filePath);
				DirectoryInfo directory = new DirectoryInfo(folder);
				if (!directory.Exists)
				{
					return false;
				}
				FileInfo[] files = directory.GetFiles();
				foreach (FileInfo file in files)
				{
					if (file.Name == name)
					{
						destFile = file;
						return true;
					}
				}
			}
			return false;
		}
		#endregion Methods - GC

		#region Methods - Robotics
		public static Matrix4 GetRobotBaseFrame(RsTask tk)
		{
			// Global matrix of the task's mechanism, used as its base frame.
			return tk.Mechanism.Transform.GlobalMatrix;
		}

		public static bool IsIOConnectionExist(IOConnectionCollection iocCol, IOConnection ioc)
		{
			// A connection matches when both end objects are the same references and both signal
			// names are equal.
			foreach (IOConnection connection in iocCol)
			{
				if (ioc.SourceObject == connection.SourceObject &&
					ioc.TargetObject == connection.TargetObject &&
					ioc.SourceSignal == connection.SourceSignal &&
					ioc.TargetSignal == connection.TargetSignal)
				{
					return true;
				}
			}
			return false;
		}

		public static void TrigSignal(IOSignal signal, int trigValue)
		{
			if (signal == null)
			{
				return;
			}
			// Writes 0, the value, then 0 again, so a pulse is produced even if the signal already
			// held trigValue. Null signals are ignored.
			signal.Value = 0;
			signal.Value = trigValue;
			signal.Value = 0;
		}

		public static void SetSignalValue(IOSignal signal, int sigValue)
		{
			if (signal != null)
			{
				signal.Value = sigValue;
			}
		}
		public static void SetPropertyValue(DynamicProperty dp, string dpValue)
		{
			if (dp != null)
			{
				dp.Value = dpValue;
			}
		}
		#endregion Methods - Robotics

		#region Methods - CmdBar

		public static CommandBarButton GetCmdBarViewExamine()
		{
			// Fixed command IDs looked up on each call; results are not cached.
			return CommandBarButton.FromID("ViewExamine");
		}

		public static CommandBarButton GetCmdBarViewVisible()
		{
			return CommandBarButton.FromID("ViewVisible");
		}
		public static CommandBarButton GetCmdBarEditDelete()
		{
			return CommandBarButton.FromID("EditDelete");
		}
		public static CommandBarButton GetCmdBarEditRename()
		{
			return CommandBarButton.FromID("EditRename");
		}
		public static CommandBarButton GetCmdBarEditCopy()
		{
			return CommandBarButton.FromID("EditCopy");
		}
		public static CommandBarButton GetCmdBarEditCut()
		{
			return CommandBarButton.FromID("EditCut");
		}
		public static CommandBarButton GetCmdBarEditPaste()
		{
			return CommandBarButton.FromID("EditPaste");
		}
		public static CommandBarButton GetCmdBarJumpHome()
		{
			return CommandBarButton.FromID("JumpHome");
		}
		public static CommandBarButton GetCmdBarSetPosition()
		{
			return CommandBarButton.FromID("ToolSetPosition");
		}
		public static CommandBarButton GetCmdBarSimulatePlay()
		{
			return CommandBarButton.FromID("SimulationPlay");
		}
		public static CommandBarButton GetCmdBarSimulateReset()
		{
			return CommandBarButton.FromID("SimulationReset");
		}
		public static CommandBarButton GetCmdBarViewSaveAsLibrary()
		{
			return CommandBarButton.FromID("FileSaveAsLibrary");
		}
		public static CommandBarButton GetCmdBarViewDisconnectLibrary()
		{
			return CommandBarButton.FromID("FileDisconnectLibrary");
		}
		public static CommandBarButton GetCmdBarModifyMechJoint()
		{
			return CommandBarButton.FromID("ToolMechanismJointJog");
		}

		#endregion Methods - CmdBar

		#region Methods -- GUI

		/// <summary>
		/// Write "Not Implemented yet" to MessageBox. This is only used for debugging and not rleased product
		/// </summary>
		public static void ShowUnfinishedMsg(string msg)
		{
			// Builds "Not implemented!", adds the description on a new line when given, and shows
			// it as a warning.
			string strUnfinished = "Not implemented!";
			if (!string.IsNullOrEmpty(msg))
			{
				strUnfinished += "\nDescription: " + msg;
			}

			ShowPPPMessageBox(strUnfinished + " Function not implemented", MessageBoxButtons.OK,
				 MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Confirm if delete target by a message box
		/// </summary>
		public static bool ConfirmDeletion(string objectName)
		{
			// True only when the user answers Yes.
			if (ShowPPPMessageBox("Do you want to delete " + objectName + "?", MessageBoxButtons.YesNo,
				 MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				return true;
			}
			return false;
		}

		public static DialogResult ConfirmClose(string message)
		{
			string strQuestion = message;
			if (string.IsNullOrEmpty(strQuestion))
			{
				// An empty message is replaced by a save-changes question; the result can be Yes,
				// No or Cancel.
				strQuestion = "Do you want to save your changes?";
			}
			return ShowPPPMessageBox(strQuestion, MessageBoxButtons.YesNoCancel);
		}

		#endregion Methods -- GUI

		#region Methods - Tooldata

		public static List<RsToolData> GetTaskToolData(RsTask task)
		{
			Station stn = GetStation();
			List<RsToolData> toolDatas = new List<RsToolData>();

			// Finds declarations of RAPID type "tooldata" in the task and keeps those that are
			// RsToolData objects.
			RsDataDeclaration[] toolDataDeclarations = task.FindDataDeclarationsByType("tooldata");
			foreach (RsDataDeclaration dataDec in toolDataDeclarations)
			{
				if (dataDec is RsToolData)
				{
					toolDatas.Add(dataDec as RsToolData);
				}
			}
			return toolDatas;
		}

		/// <summary>
		/// If a tooldata cannot be find in the specified task, generate a data with name tdName
		/// </summary>
		/// <param name="task"></param>
		/// <param name="tdName"></param>
		/// <returns></returns>
		public static RsToolData GetTaskDefaultToolData(RsTask task, string tdName)
		{
			// A null task gives null; otherwise the named tooldata, or a new one created and added
			// by GenerateTooldata when none is found.
			if (task == null)
			{
				return null;
			}
			RsToolData td = GetTaskToolData(task, tdName);
			if (td != null)
			{
				return td;
			}

			return GenerateTooldata(task, tdName);
		}
		public static RsToolData GetTaskToolData(RsTask task, string tdName)
		{
			// Anything up to the last '/' is stripped, so "a/tool1" is looked up as "tool1"; the
			// comparison ignores case.
			string strName = tdName;
			int index = strName.LastIndexOf('/');
			if (index >= 0)
			{
				strName = tdName.Substring(index + 1);
			}

			List<RsToolData> toolDatas = GetTaskToolData(task);
			foreach (RsToolData td in toolDatas)
			{
				if (td.Name.ToLower() == strName.ToLower())
				{
					return td;
				}
			}

			OutputLogDebug(string.Format("Cannot find tooldata: {0} ({1})", tdName, strName), LogMessageSeverity.Warning);
			return null;
		}

		public static Matrix4 GetTaskToolDataFrame(RsTask task, string tdName)
		{
			// Falls back to identity when no tooldata can be found or created.
			RsToolData td = GetTaskDefaultToolData(task, tdName);
			if (td == null)
			{
				return Matrix4.Identity;
			}
			return td.Frame.Matrix;
		}

		/// <summary>
		/// Attach tool to robot in the specified task
		/// </summary>
		/// <param name="task"></param>
		/// <param name="scTool"></param>
		public static void AttachTool(RsTask task, SmartComponent scTool)
		{
			if (task == null || scTool == null)
			{
				return;
			}

			// Uses the first flange of the task's mechanism; a null task or tool does nothing.
			task.Mechanism.GetFlanges()[0].Attach(scTool, true);
		}
		/// <summary>
		/// Detach tool from robot in the specified task
		/// </summary>
		/// <param name="task"></param>
		/// <param name="scTool"></param>
		public static void DetachTool(RsTask task, SmartComponent scTool)
		{
			if (task == null || scTool == null)
			{
				return;
			}
			// Any exception from the detach is swallowed.
			try
			{
				task.Mechanism.GetFlanges()[0].Detach(scTool);
			}
			catch
			{ }
		}

		/// <summary>
		/// Check if the tooldata exists in the specified task
		/// </summary>
		/// <param name="task"></param>
		/// <param name="tdName"></param>
		/// <returns></returns>
		public static bool TooldataExists(RsTask task, string tdName)
		{
			// Matches on DisplayName exactly, unlike GetTaskToolData, which compares Name ignoring
			// case.
			RsDataDeclaration[] dataDec = task.FindDataDeclarationsByType(typeof(RsToolData));
			foreach (RsDataDeclaration dd in dataDec)
			{
				RsToolData td = dd as RsToolData;
				if (td != null && td.DisplayName == tdName)
				{
					return true;
				}
			}
			return false;
		}
		public static RsToolData GenerateTooldata(RsTask task, string tdName)
		{
			// Defaults: identity frame, robot-held, task storage in module "PmUserModule", and a
			// load of mass 1 with center of gravity (0,0,0.01) and inertia 0.01 per axis. The data
			// is added only if no tooldata of that name exists, but the new object is returned in
			// both cases.
			RsToolData td = new RsToolData();
			td.Name = tdName;
			td.Frame.Matrix = Matrix4.Identity;
			td.RobotHold = true;
			td.StorageType = RapidStorageType.Task;
			td.ModuleName = "PmUserModule";

			RsLoadData ld = new RsLoadData(1, new Vector3(0, 0, 0.01), Quaternion.Identity, new Vector3(0.01, 0.01, 0.01));
			td.LoadData = ld;

			if (td != null && GetTaskToolData(task, tdName) == null)
			{
				task.DataDeclarations.Add(td);
			}
			return td;
		}
		#endregion Methods - Tooldata

		#region Methods - Wobjdata

		public static List<RsWorkObject> GetTaskWobjs(RsTask task)
		{
			List<RsWorkObject> wobjs = new List<RsWorkObject>();
			// Collects every work object declared in the task; WobjExists below matches
			// DisplayName, while GetWobjByName matches Name exactly.
			RsDataDeclaration[] dataDec = task.FindDataDeclarationsByType(typeof(RsWorkObject));
			foreach (RsDataDeclaration dd in dataDec)
			{
				RsWorkObject rw = dd as RsWorkObject;
				if (rw != null)
				{
					wobjs.Add(rw);
				}
			}
			return wobjs;
		}
		public static bool WobjExists(RsTask task, string wobjName)
		{
			RsDataDeclaration[] dataDec = task.FindDataDeclarationsByType(typeof(RsWorkObject));
			foreach (RsDataDeclaration dd in dataDec)
			{
				RsWorkObject td = dd as RsWorkObject;
				if (td != null && td.DisplayName == wobjName)
				{
					return true;
				}
			}
			return false;
		}

		public static RsWorkObject GetWobjByName(RsTask task, string name)
		{
			RsDataDeclaration[] dataDec = task.FindDataDeclarationsByType(typeof(RsWorkObject));
			foreach (RsDataDeclaration dd in dataDec)
			{
				RsWorkObject rw = dd as RsWorkObject;
				if (rw != null && rw.Name == name)
				{
					return rw;
				}
			}
			return null;
		}
		#endregion Methods - Wobjdata

		#region Methods - Kinematic Checking
		public static bool CheckRobotReach(Mechanism mech, Matrix4 toolFrame, Vector3 pos, Vector3 defaultEuler, out Matrix4 reachableTgt)
		{
			// Tries the given Euler orientation first. Failing that, it starts from Euler (π,0,0)
			// at the same position and turns the target about its own Z by π/15 before each check,
			// trying 12°, 24° and so on up to 180°. The first reachable pose is returned;
			// otherwise reachableTgt is identity and the result false.
			Matrix4 wobjTgt = new Matrix4(pos, defaultEuler);
			if (CheckRobotReach(mech, toolFrame, wobjTgt))
			{
				reachableTgt = wobjTgt;
				return true;
			}

			wobjTgt = new Matrix4(pos, new Vector3(System.Math.PI, 0, 0));
			int max = 15;
			double rotZ = System.Math.PI / max;
			for (int i = 0; i < max; i++)
			{
				wobjTgt.Rotate(wobjTgt.Translation, new Vector3(wobjTgt.z), rotZ);
				if (CheckRobotReach(mech, toolFrame, wobjTgt))
				{
					reachableTgt = wobjTgt;
					return true;
				}
			}

			reachableTgt = Matrix4.Identity;
			return false;
		}

		public static bool CheckRobotReach(Mechanism mech, RsToolData tool, RsRobTarget robTgt, RsWorkObject wobj)
		{
			// Wraps the robtarget in a target tied to the work object and runs the IK check on it.
			RsTarget target = new RsTarget(wobj, robTgt);
			return CheckRobotReach(mech, tool, target);
		}
		public static bool CheckRobotReach(Mechanism mech, RsToolData tool, RsTarget tgt)
		{
			double[] jointValues = null;
			return mech.CalculateInverseKinematics(tgt, tool, false, out jointValues);
		}
		public static bool CheckRobotReach(Mechanism mech, Matrix4 toolFrame, Matrix4 globalTargetPose)
		{
			bool reachable = false;

			// Expresses the global target in the mechanism's base frame with the rigid inverse of
			// its global matrix before solving IK; the joint values are discarded.
			Matrix4 baseFrame = mech.Transform.GlobalMatrix;
			Matrix4 baseFrameInvert = baseFrame;
			baseFrameInvert.InvertRigid();
			Matrix4 wobjTargetPose = baseFrameInvert.Multiply(globalTargetPose);
			double[] jointValues;

			int curT = CurrentMillisecond();

			reachable = mech.CalculateInverseKinematics(wobjTargetPose, toolFrame, false, out jointValues);

			int offset = CurrentMillisecond() - curT;

			return reachable;

		}

		public static bool CheckRobotReach(RsTask tk, RsToolData tool, RsWorkObject wobj, Matrix4 globalTargetPose)
		{
			bool reachable = false;
			// A temporary robtarget and target with unique names are added to the task for the IK
			// call and removed afterwards. The robtarget is stored relative to the work object's
			// global object frame.
			RsRobTarget robT = new RsRobTarget();
			robT.Name = tk.GetValidRapidName("tempPalletizingTarget", "_", 1);

			Matrix4 wobjFrameInvert = wobj.ObjectFrame.GlobalMatrix.Inverse();
			Matrix4 wobjTargetPose = wobjFrameInvert.Multiply(globalTargetPose);
			robT.Frame.Matrix = wobjTargetPose;

			tk.DataDeclarations.Add(robT);

			RsTarget target = new RsTarget(wobj, robT);
			target.Name = tk.GetValidRapidName("tempPalletizingRsTarget", "_", 1);
			target.ShowReferenceFrame = true;
			tk.Targets.Add(target);

			double[] jointValues = null;

			reachable = tk.Mechanism.CalculateInverseKinematics(target, tool, false, out jointValues);

			tk.DataDeclarations.Remove(robT);
			tk.Targets.Remove(target);

			return reachable;

		}

		public static bool JumpRobot(RsTask task, RsToolData tool, Matrix4 globalTargetPose)
		{
			return JumpRobot(task, tool, globalTargetPose, true);
		}
		public static bool JumpRobot(RsTask task, RsToolData tool, Matrix4 globalTargetPose, bool includeGraphicUpdate)
		{
			// A missing task or tool returns true without moving anything.
			if (tool == null || task == null)
			{
				return true;
			}
			// The IK result is kept only to compare with the outcome of JumpTo and log a mismatch.
			bool chkReach = CheckRobotReach(task.Mechanism, tool.Frame.Matrix, globalTargetPose);

			RsRobTarget robT = new RsRobTarget();
			robT.Name = task.GetValidRapidName("myTarget", "_", 1);

			// A temporary target in the active work object is placed at the global pose, used for
			// JumpTo, then removed from the task; exceptions count as unreachable and are logged.
			RsTarget target = new RsTarget(task.ActiveWorkObject, robT);

			task.DataDeclarations.Add(robT);
			task.Targets.Add(target);

			target.Transform.GlobalMatrix = globalTargetPose;
			bool reachable = true;
			try
			{
				reachable = target.JumpTo(tool, false);
				if (!reachable)
				{
					OutputLogDebug("Jump To: " + PrintMatrix4(globalTargetPose, "##.##"));
				}
			}
			catch(Exception ex)
			{
				reachable = false;
				OutputLog(ex);
			}

			bool delete = true;

			if (chkReach != reachable)
			{
				OutputLogDebug(string.Format("Check reach result {0} is not the same as JumpTo {1}", chkReach, reachable));
			}
			if (delete)
			{
				task.DataDeclarations.Remove(robT);
				task.Targets.Remove(target);
			}

			if (includeGraphicUpdate)
			{
				// Redraws all views and waits 100 ms when graphics updates are requested.
				GraphicControl.UpdateAll();
				Thread.Sleep(100);
			}

			return reachable;
		}

		public static void JumpHome(RsTask task)
		{
			JumpHome(task, true);
		}

		public static void JumpHome(RsTask task, bool updateController)
		{
			Mechanism mech = task.Mechanism;
			// Moves the mechanism to its home joint values; updateController is passed through to
			// SetJointValues.
			mech.SetJointValues(mech.GetHomePosition(), updateController);
		}

		public static double[] GetRobotJointValues(RsTask task)
		{
			Mechanism mech = task.Mechanism;
			return mech.GetJointValues();
		}

		public static bool SetRobotJointValues(RsTask task, double[] jointValues)
		{
			Mechanism mech = task.Mechanism;
			// Joint values are applied without updating the controller.
			return mech.SetJointValues(jointValues, false);
		}
		#endregion Methods - Kinematic Checking

		#region Methods Cursor related
		public static void SetWaitCursor()
		{
			Cursor.Current = Cursors.WaitCursor;
		}

		public static void SetDefaultCursor()
		{
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Single backup slot: a second CursorBackup overwrites the first, and CursorRestore
		/// reapplies whatever was saved last.
		/// </summary>
		static Cursor m_tempCursor;

		public static void CursorBackup()
		{
			m_tempCursor = Cursor.Current;
		}
		public static void CursorRestore()
		{
			Cursor.Current = m_tempCursor;
		}
		public static void StartProgressBar()
		{
			// Guarded by the flag so nested starts are ignored; the wait cursor is set before the
			// progress pane starts, and StopProgressBar restores the default cursor only after a
			// matching start.
			if (!_processBarStarted)
			{
				SetWaitCursor();
				ThreadedProgressPane.StartProgressBar();
				_processBarStarted = true;
			}
		}

		public static void StopProgressBar()
		{

			if (_processBarStarted)
			{
				ThreadedProgressPane.StopProgressBar();
				_processBarStarted = false;
				SetDefaultCursor();
			}
		}
		public static ToolStripMenuItem AddDeleteMenu(ContextMenuStrip cms, string menuName, EventHandler menuHandler)
		{
			return AddMenu(cms, GetCmdBarEditDelete(), menuName, menuHandler);
		}
		public static ToolStripMenuItem AddCopyMenu(ContextMenuStrip cms, string menuName, EventHandler menuHandler)
		{
			return AddMenu(cms, GetCmdBarEditCopy(), menuName, menuHandler);
		}
		public static ToolStripMenuItem AddMenu(ContextMenuStrip cms, CommandBarButton rsCmd, string menuName, EventHandler menuHandler)
		{
			// An empty menuName falls back to the command's caption, and the command's image is
			// copied when a command is given. The item is appended to the strip and returned so
			// callers can keep it.
			string label = menuName;

			if (string.IsNullOrEmpty(label) && rsCmd != null)
			{
				label = rsCmd.Caption;
			}

			ToolStripMenuItem menu = new ToolStripMenuItem(label, null, menuHandler);
			if (rsCmd != null)
			{
				menu.Image = rsCmd.Image;
			}
			cms.Items.Add(menu);
			return menu;
		}
		#endregion Methods Cursor related

		#region Methods - Signals
		public static void ShowSignalMsg(IOSignal changedSignal, string title)
		{
			string sigName = changedSignal.Name;
			int sigValue = (int)changedSignal.Value;
		}

		public static void ShowDynamicProptertyMsg(DynamicProperty changedDynamicProperty, string title)
		{
			// Logs "title - Properties - <DisplayValue>:<value>", with "null" for a missing value,
			// under the "Palletizing" category.
			string dpName = changedDynamicProperty.DisplayValue;
			object obValue = changedDynamicProperty.Value;

			string strVal = string.Empty;
			if (obValue != null)
			{
				strVal = title + " - Properties - " + dpName + ":" + obValue.ToString();
			}
			else
			{
				strVal = title + " - Properties - " + dpName + ":null";
			}

			Logger.AddMessage(new LogMessage(strVal, "Palletizing"));
		}
		#endregion Methods - Signals

		#region Supper Libry Functions

		public static string LocateCode()
		{
			return string.Empty;
		}

		public static byte[] ConvertImage(Image img)
		{
			if (img == null)
			{
				return null;
			}
			// Encodes the image as BMP into memory. GetBuffer returns the stream's internal array,
			// whose length can exceed the number of bytes written.
			MemoryStream ms = new MemoryStream();

			img.Save(ms, ImageFormat.Bmp);

			return ms.GetBuffer();
		}
		/// <summary>
		/// Return the root path which is used for placing the library, below the user's RobotStudio directory in Palletizing\Library
		/// </summary>
		public static string UserLibFolder
		{
			get
			{
				// The folder is created on access if missing; the other folder properties below do
				// the same for their own paths.
				string strPath = AppConfiguration.UserRobotStudioDirectory + "\\Palletizing\\Library\\";
				if (!Directory.Exists(strPath))
				{
					Directory.CreateDirectory(strPath);
				}
				return strPath;
			}
		}

		public static string UserLibFolderEIO
		{
			get
			{
				string strPath = UserLibFolder + "\\EIO\\";
				if (!Directory.Exists(strPath))
				{
					Directory.CreateDirectory(strPath);
				}
				return strPath;
			}
		}

		public static string UserLibEIO
		{
			get
			{
				// Path of the configuration file inside the EIO folder; reading it creates the
				// folder but not the file.
				return UserLibFolderEIO + "\\EIOPPP.cfg";
			}
		}

		public static string UserLibFolderGripper
		{
			get
			{
				string strPath = AppConfiguration.UserRobotStudioDirectory + "\\Libraries\\Palletizing Grippers";
				if (!Directory.Exists(strPath))
				{
					Directory.CreateDirectory(strPath);
				}
				return strPath;
			}
		}

		public static string UserLibFolderFeeder
		{
			get
			{
				string strPath = AppConfiguration.UserRobotStudioDirectory + "\\Libraries\\Palletizing Feeders";
				if (!Directory.Exists(strPath))
				{
					Directory.CreateDirectory(strPath);
				}
				return strPath;
			}
		}

		public static string UserLibFolderMessage
		{
			get
			{
				string path = UserLibFolder + "\\Messages\\";
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				return path;
			}
		}
		public static List<String> UserLibFilesMessage
		{
			get
			{
				return GetLibFiles(UserLibFolderMessage);
			}
		}

		public static List<string> GetLibFiles(string libFolder)
		{
			// Returns full paths of files ending in ".xml" (case-insensitive) directly in the
			// folder; a missing folder gives an empty list, and listing errors are logged.
			List<string> strlist = new List<string>();
			string strPath1 = libFolder;
			if (!Directory.Exists(strPath1))
			{
				return strlist;
			}
			try
			{
				string[] strings = Directory.GetFiles(strPath1);
				foreach (string fileName in strings)
				{
					if (fileName.ToLower().EndsWith(".xml"))
					{
						strlist.Add(fileName);
					}
				}
			}
			catch(Exception ex)
			{
				OutputLogDebug(ex);
			}
			return strlist;
		}

		public static bool CheckOneSignalExistInVC(Controller con, string signalName)
		{
			// Empty names give false; otherwise true when the controller's I/O system returns a
			// signal for the name.
			if (string.IsNullOrEmpty(signalName))
			{
				return false;
			}

			Signal signal = con.IOSystem.GetSignal(signalName);
			if (signal == null)
			{
				return false;
			}

			return true;
		}
		# region Corresponding functions
		public static Vector3 GetVector3FromPos(Pos p)
		{
			return new Vector3(p.X, p.Y, p.Z);
		}

		public static Quaternion GetQuaternionFromOrien(Orient o)
		{
			return new Quaternion(o.Q1, o.Q2, o.Q3, o.Q4);
		}

		public static Matrix4 GetFrameFromPose(Pose pos)
		{
			// Controller translation values are treated as being in the active display length unit
			// and converted to SI; the quaternion is copied unchanged.
			Vector3 translation = new Vector3(pos.Trans.X, pos.Trans.Y, pos.Trans.Z);
			translation = ConvertLengthToSI(translation);
			Quaternion rotation = new Quaternion(pos.Rot.Q1, pos.Rot.Q2, pos.Rot.Q3, pos.Rot.Q4);

			return new Matrix4(translation, rotation);
		}
		#endregion Corresponding functions
		#region Controller related
		public static void CopyLoadDataFromCtrl(ref RsLoadData ld, LoadData ldInCtrl)
		{
			// The center of gravity goes through the same length conversion; mass, orientation and
			// inertia are copied without conversion.
			ld.Mass = ldInCtrl.Mass;
			ld.Cog = Helper.ConvertLengthToSI(GetVector3FromPos(ldInCtrl.Cog));
			ld.Aom = GetQuaternionFromOrien(ldInCtrl.Aom);

			ld.Inertia = new Vector3(ldInCtrl.Ix, ldInCtrl.Iy, ldInCtrl.Iz);
		}

		public static void CopyWobjDataFromCtrl(ref RsWorkObject wd, WobjData wdInCtrl)
		{
			// Each frame is written only when it differs from the controller value beyond the
			// AlmostEquals tolerance.
			Matrix4 tmpM = GetFrameFromPose(wdInCtrl.Uframe);
			if (!wd.UserFrame.Matrix.AlmostEquals(tmpM))
			{
				wd.UserFrame.Matrix = tmpM;
			}

			tmpM = GetFrameFromPose(wdInCtrl.Oframe);
			if (!wd.ObjectFrame.Matrix.AlmostEquals(tmpM))
			{
				wd.ObjectFrame.Matrix = tmpM;
			}

			wd.RobotHold = wdInCtrl.Robhold;
			wd.UserFrameProgrammed = wdInCtrl.Ufprog;
			wd.UserFrameMechanicalUnit = wdInCtrl.Ufmec;
		}

		public static bool CompareWorkObject(RsWorkObject wd, WobjData wdInCtrl)
		{
			// Frames are compared by translation and Euler angles within 0.001 and the flags
			// exactly; the first difference returns false.
			Matrix4 tmpM = GetFrameFromPose(wdInCtrl.Uframe);
			if (!Helper.EqualValues(wd.UserFrame.Matrix, tmpM, 0.001))
			{
				return false;
			}

			tmpM = GetFrameFromPose(wdInCtrl.Oframe);
			if (!Helper.EqualValues(wd.ObjectFrame.Matrix, tmpM, 0.001))
			{
				return false;
			}

			if (wd.RobotHold != wdInCtrl.Robhold)
			{
				return false;
			}

			if (wd.UserFrameProgrammed != wdInCtrl.Ufprog)
			{
				return false;
			}

			if (wd.UserFrameMechanicalUnit != wdInCtrl.Ufmec)
			{
				return false;
			}

			return true;
		}

		public static bool CompareToolData(RsToolData td, ToolData tdInCtrl)
		{
			// Tool frame within 0.001 first, then the load data via CompareToolLoadData.
			if (!EqualValues(td.Frame.Matrix, GetFrameFromPose(tdInCtrl.Tframe), 0.001))
			{
				return false;
			}

			if (!CompareToolLoadData(td.LoadData, tdInCtrl.Tload))
			{
				return false;
			}

			return true;
		}

		public static bool CompareToolLoadData(RsLoadData ld, LoadData ldInCtrl)
		{
			// Each load field is compared within 0.001, after converting the controller's center
			// of gravity the same way CopyLoadDataFromCtrl does.
			if (!EqualValues(ld.Mass, ldInCtrl.Mass, 0.001))
			{
				return false;
			}

			if (!EqualValues(ld.Cog, Helper.ConvertLengthToSI(GetVector3FromPos(ldInCtrl.Cog)), 0.001))
			{
				return false;
			}

			if (!EqualValues(ld.Aom, GetQuaternionFromOrien(ldInCtrl.Aom), 0.001))
			{
				return false;
			}

			if (!EqualValues(ld.Inertia, new Vector3(ldInCtrl.Ix, ldInCtrl.Iy, ldInCtrl.Iz), 0.001))
			{
				return false;
			}

			return true;
		}
		#endregion Controller related

		#region Message queue function
		public static string ConvertListToString(System.Collections.IEnumerable idList)
		{
			// Joins the items' ToString values as "(a,b,c)", so 1, 2, 3 gives "(1,2,3)". An empty
			// sequence gives null rather than "()".
			string result = "";
			foreach (Object st in idList)
			{
				result += st.ToString() + ",";
			}
			if (string.IsNullOrEmpty(result))
			{
				return null;
			}

			result = "(" + result.Substring(0, result.Length - 1) + ")";

			return result;
		}
		#endregion Message queue function

		#region  MessageBox

		public static void ShowPPPMessageBox(string msg)
		{
			// Dialogs use the application caption as title; a null message shows nothing, and the
			// overloads that return a result report Yes in that case.
			if (msg != null)
			{
				MessageBox.Show(msg, _applicationName);
			}
		}

		public static DialogResult ShowPPPMessageBox(string msg, MessageBoxButtons msgBtn)
		{
			if (msg != null)
			{
				return MessageBox.Show(msg, _applicationName, msgBtn);
			}
			return DialogResult.Yes;
		}
		public static DialogResult ShowPPPMessageBox(string msg, MessageBoxButtons msgBtn, MessageBoxIcon msgIcon)
		{
			if (msg != null)
			{
				return MessageBox.Show(msg, _applicationName, msgBtn, msgIcon);
			}
			return DialogResult.Yes;
		}
		public static DialogResult ShowPPPMessageBox(System.Windows.Forms.IWin32Window owner, string msg, MessageBoxButtons msgBtn, MessageBoxIcon msgIcon)
		{
			if (msg != null)
			{
				return MessageBox.Show(owner, msg, _applicationName, msgBtn, msgIcon);
			}
			return DialogResult.Yes;
		}
		#endregion  MessageBox

		#region RelativePath

		/// <summary>
		/// Get String relativePath from two path strings
		/// </summary>
		/// <param name="strPath1"></param>
		/// <param name="strPath2"></param>
		/// <param name="relativePath"></param>
		/// <returns>
		///		0: successful
		///		1: strPath1 does not exist
		///		2: strPath2 does not exist
		///		3: strPath1 does not belong to strPath2 dir
		/// </returns>
		public static int GetRelativePath(string strPath1, string strPath2, out string relativePath)
		{
			// Walks from strPath1 up through its parents until its full name equals strPath2's,
			// prepending "\name" for each level passed. Example: strPath2 "D\lib" and strPath1
			// "D\lib\x\y" give "\x\y" with code 0, and equal paths give an empty string with 0.
			// Reaching the root without a match returns 3. Full names are compared
			// case-sensitively.
			relativePath = string.Empty;
			DirectoryInfo info1 = new DirectoryInfo(strPath1);
			if (!info1.Exists)
			{
				return 1;
			}
			DirectoryInfo info2 = new DirectoryInfo(strPath2);
			if (!info2.Exists)
			{
				return 2;
			}
			while (!info1.FullName.Equals(info2.FullName))
			{
				string tmpPath = "\\" + info1.Name;
				relativePath = tmpPath + relativePath;
				info1 = info1.Parent;
				if (info1 == null)
				{
					return 3;
				}
			}
			if (info1 == null || info1.FullName.Equals(string.Empty))
			{
				return 3;
			}
			return 0;
		}
		#endregion RelativePath

		#endregion Supper Libry Functions
	}
}
