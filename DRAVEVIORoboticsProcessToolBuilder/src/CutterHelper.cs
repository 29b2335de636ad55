/*
 * Looks up tool mechanisms, their frames and tool data in the active RobotStudio station. It also
 * builds the names used for cutters, tool data and frames, and reads or writes two string
 * attributes on project objects. Each lookup re-reads Project.ActiveProject or
 * Station.ActiveStation on every call, so no state is kept between calls; most return null or an
 * empty list when no station is open. Cutters and data declarations are paired through the
 * InternalID attribute: AddAttributeGUID stamps a value from GenerateGUID, and
 * SearchTooldataOfCutterInStation later matches declarations on that same value via ReadGuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    internal class CutterHelper
    {

        /// <summary>
        /// Prefix of every generated cutter name, e.g. index 3 gives "Tool3".
        /// </summary>
        private const string CUTTER_BASENAME = "Tool";

        /// <summary>
        /// Key and value pair that AddAttributeCreator writes and IsCreateByToolBuilder checks.
        /// </summary>
        private const string CREATOR_KEY = "Creator";

        private const string CREATOR_VALUE = "CAMConvert";

        /// <summary>
        /// Attribute key holding the identifier that links a cutter to its tool data declaration.
        /// </summary>
        private const string INTERNAL_ID_KEY = "InternalID";


        #region search
        /// <summary>
        /// Returns the first top-level graphic component in the active station whose name matches
        /// exactly (case-sensitive). Returns null when none matches or no station is open; nested
        /// child components are not searched.
        /// </summary>
        public static GraphicComponent SearchGraphicComponentInStation(string name)
        {
            Station station = Project.ActiveProject as Station;
            if (station == null)
            {
                return null;
            }

            foreach (GraphicComponent graphicComponent in station.GraphicComponents)
            {
                if (graphicComponent.Name == name)
                {
                    return graphicComponent;
                }
            }

            return null;
        }

        #endregion
        #region search in Station

        //only mechanism 
        public static List<MountingInfor> SearchToolFrames()
        {
            // Collects one MountingInfor per frame for each top-level tool mechanism; the result
            // is empty, not null, when no station is open.
            List<MountingInfor> result = new List<MountingInfor>();
            Station station = Project.ActiveProject as Station;
            if (station == null)
            {
                return result;
            }

            foreach (GraphicComponent gc in station.GraphicComponents)
            {
                //if mechanism
                if (gc is Mechanism)
                {
                    Mechanism mechanism = gc as Mechanism;
                    if (mechanism.MechanismType == MechanismType.Tool)
                    {
                        foreach (GraphicComponent childgc in mechanism.GraphicComponents)
                        {
                            foreach (Frame frame in childgc.Frames)
                            {
                                MountingInfor mountingInfo = new MountingInfor(mechanism.Name, childgc.Name, frame.Name);
                                result.Add(mountingInfo);
                            }
                            // Stops after the first child component, so only frames of a tool's
                            // first child are reported; a tool with no children contributes
                            // nothing.
                            break;
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Works like SearchToolFrames but walks the station's attachments, so only tools attached
        /// to something are reported. Each entry also carries the tool data named by the tool's
        /// first ToolDataInfo.
        /// </summary>
        public static List<MountingInfor> SearchAttachedtoolFrames()
        {
            List<MountingInfor> result = new List<MountingInfor>();
            Station station = Project.ActiveProject as Station;
            if (station == null)
            {
                return result;
            }
            AttachmentCollection attachments = station.Attachments;
            if (attachments.Count == 0)
            {
                return result;
            }
            foreach (Attachment attachment in attachments)
            {
                if (attachment.AttachmentChild is Mechanism)
                {
                    Mechanism mechanism = attachment.AttachmentChild as Mechanism;
                    //attached tool
                    if (mechanism.MechanismType == MechanismType.Tool)
                    {
                        //add tooldata
                        ToolDataInfo[] toolinfos = mechanism.GetToolDataInfo();
                        GraphicComponent graphicComponent = attachment.AttachmentChild as GraphicComponent;
                        // Iterates ChildInstances rather than GraphicComponents; the break below
                        // limits the scan to the first child instance.
                        for (int i = 0; i < graphicComponent.ChildInstances.Count; i++)
                        {
                            GraphicComponent childgc = graphicComponent.ChildInstances[i];
                            // Uses toolinfos[0] when present; a tool with no tool data info gets null. The
                            // lookup goes through Station.ActiveStation rather than the local
                            // station.
                            RsToolData tooldata = toolinfos.Length > 0 ? GetToolData(Station.ActiveStation.ActiveTask, toolinfos[0].Name) : null;
                            foreach (Frame frame in childgc.Frames)
                            {
                                MountingInfor mountingInfo = new MountingInfor(mechanism.Name, childgc.Name, frame.Name);
                                mountingInfo.ToolData = tooldata;
                                result.Add(mountingInfo);
                            }
                            break;
                        }
                    }
                }
            }
            return result;
        }

        //search attached tool from the whole station
        public static Mechanism GetAttachedToolInStationByName(string toolname)
        {
            // Returns the first attached tool mechanism with an exact name match. Tools present in
            // the station but not attached are not found here; GetToolInStationByName covers
            // those.
            Station station = Project.ActiveProject as Station;
            if (station == null)
            {
                return null;
            }

            AttachmentCollection attachments = station.Attachments;
            if (attachments.Count == 0)
            {
                return null;
            }
            foreach (Attachment attachment in attachments)
            {
                if (attachment.AttachmentChild is Mechanism)
                {
                    Mechanism mechanism = attachment.AttachmentChild as Mechanism;
                    //attached tool
                    if (mechanism.MechanismType == MechanismType.Tool && mechanism.Name == toolname)
                    {
                        return mechanism;
                    }
                }
            }

            return null;
        }



        //search a tool mechanism in the station
        public static Mechanism GetToolInStationByName(string toolname)
        {
            // Searches top-level station components regardless of attachment; a tool nested inside
            // another component is not found.
            Station station = Project.ActiveProject as Station;
            if (station == null)
            {
                return null;
            }

            foreach (GraphicComponent graphicComponent in station.GraphicComponents)
            {
                if (graphicComponent is Mechanism)
                {
                    Mechanism mechanism = graphicComponent as Mechanism;
                    if (mechanism.MechanismType == MechanismType.Tool && mechanism.Name == toolname)
                    {
                        return mechanism;
                    }
                }
            }

            return null;
        }

        public static RsToolData SearchTooldataOfCutterInStation(Cutter cutter)
        {
            // Matches a cutter to a data declaration of the active task by equal InternalID
            // attribute values. The first declaration with the same value wins; if it is not an
            // RsToolData, the as-cast makes the result null instead of continuing the search.
            Station station = Station.ActiveStation;
            if (station != null)
            {
                RsDataDeclarationCollection datas = station.ActiveTask.DataDeclarations;
                string cutterid = CutterHelper.ReadGuid(cutter);
                foreach (RsDataDeclaration item in datas)
                {
                    string itemid = CutterHelper.ReadGuid(item);
                    if (cutterid == itemid)
                    {
                        return item as RsToolData;
                    }

                }
            }
            return null;
        }

        public static RsToolData GetToolData(RsTask task, string toolName)
        { 
            RsToolData result = null;

            var dataList = task.FindDataDeclarationsByType(typeof(RsToolData));

            foreach (var item in dataList)
            {
                RsToolData tooldata = item as RsToolData;
                // string.Equals compares ordinally and case-sensitively; the first tool data with
                // an equal name is returned, or null when none has it.
                if (string.Equals(tooldata.Name, toolName))
                {
                    result = tooldata;
                    break;
                }
            }


            return result;
        }


        #endregion

        #region check

        public static bool IsDataInStation(string tooldataname)
        {

            Station station = Station.ActiveStation;


            // Only the active task of Station.ActiveStation is searched, so a station must be open
            // before calling; true only when a declaration is returned.
            RsDataDeclaration datadeclare = station.ActiveTask.FindDataDeclarationFromModuleScope(tooldataname, "user");
            if (datadeclare != null)
            {
                return true;
            }

            return false;
        }


        #endregion

        #region make

        public static string MakeToolDataNameOfCutter(string cuttername)
        {
            // The tool data name is the cutter name with a "t" prefix, e.g. "Tool3" becomes
            // "tTool3".
            return "t" + cuttername;
        }

        public static string MakeFrameNameOfCutter(string cuttername)
        {
            
            // For example, "Tool3" becomes "frm_Tool3".
            return "frm_" + cuttername;
        }


        public static string MakeCutterName(int index)
        {

            // The index is appended unpadded: 3 gives "Tool3", 12 gives "Tool12".
            return CUTTER_BASENAME + index.ToString();
        }

        public static string MakeCutterName(double diameter, double length, int index)
        {

            //remove decimal
            int inte_dia = (int)diameter;
            int inte_length = (int)length;
            // The casts truncate toward zero, so diameter 12.7, length 50.9 and index 2 give
            // "Tool12_50_2". Index 0 leaves the suffix off, giving "Tool12_50".
            string result = CUTTER_BASENAME + inte_dia.ToString() + "_" + inte_length.ToString();
            if (index != 0)
            {
                result = result + "_" + index.ToString();
            }
            return result;
        }


        #endregion

        #region attrubute


        public static bool IsCreateByToolBuilder(ProjectObject obj)
        {
            // True only when the Creator attribute exists and equals CREATOR_VALUE; objects
            // without the attribute report false.
            string value = "";
            obj.Attributes.TryGetValue(CREATOR_KEY, out value);
            return value == CREATOR_VALUE;
        }


        public static string ReadGuid(DRAVEVIO.Robotics.RobotStudio.ProjectObject obj)
        {
            // Reads back the identifier written by AddAttributeGUID.
            string value = "";
            obj.Attributes.TryGetValue(INTERNAL_ID_KEY, out value);
            return value;
        }

        public static void AddAttributeCreator(DRAVEVIO.Robotics.RobotStudio.ProjectObject obj)
        {
            // Marks the object so that IsCreateByToolBuilder returns true for it.
            obj.Attributes.Add(CREATOR_KEY, CREATOR_VALUE);
        }

        public static void AddAttributeGUID(DRAVEVIO.Robotics.RobotStudio.ProjectObject obj, string guid)
        {
            // Stores the identifier that SearchTooldataOfCutterInStation compares; a cutter and
            // its tool data must receive the same string to match.
            obj.Attributes.Add(INTERNAL_ID_KEY, guid);
        }


        #endregion
        #region generate guid

        public static string GenerateGUID()
        {
            // Default format: 32 hex digits in hyphen-separated groups, new on every call.
            return Guid.NewGuid().ToString();
        }

        #endregion
    }
}
