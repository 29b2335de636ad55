/*
 * Upgrades CAM conversion data from 2021.1 to 2021.2 by walking every robot instruction node under
 * RgData.PathCollectionList. A node with an empty UniqueId gets a new Guid, which is copied to the
 * node at the same program, operation and node position in Programlist. Every node ends up with
 * non-null Pre_Events, Post_Events and Zoneinfo.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.CAMConvert;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class Updater_2021_1_to_2021_2 : Updater
    {
        public Updater_2021_1_to_2021_2() : base("2021.1", "2021.2") { }
        public override bool Update()
        {
            RobotGroup robot = CAMConvertMainDatas.Instance.RobotGroupRoot;
            List<ProgramGroup> progs = robot.Programlist;
            List<DRAVEVIO.Robotics.Process.Machining.ProgramGroupData> lprog = robot.RgData.PathCollectionList;
            foreach (var prog in lprog)
            {
                List<DRAVEVIO.Robotics.Process.Machining.OperationData> lope = prog.OperationDataList;
                foreach (var op in lope)
                {
                    List<DRAVEVIO.Robotics.Process.Machining.RobotInstructionNode> lnode = op.RobotPath;
                    foreach (var node in lnode)
                    {
                        if(node.UniqueId == Guid.Empty)
                        {
                            node.UniqueId = Guid.NewGuid();

                            #region For Each Operation updates the corresponding Uniqueguid
                            // Positions come from IndexOf, which returns the first equal element.
                            // The next line assumes Programlist mirrors PathCollectionList index
                            // for index: the third node of operation 1 in program 0 maps to
                            // progs[0].Operationlist[1].theOperationData.RobotPath[2].
                            int progindex = lprog.IndexOf(prog);
                            int opindex = prog.OperationDataList.IndexOf(op);
                            int nodeindex = op.RobotPath.IndexOf(node);

                            DRAVEVIO.Robotics.Process.Machining.RobotInstructionNode node2 = progs[progindex].Operationlist[opindex].theOperationData.RobotPath[nodeindex];
                            // Both branches leave node2 holding node's new id, so an id already on
                            // node2 is overwritten.
                            if (node2.UniqueId == System.Guid.Empty)
                            {
                                node2.UniqueId = node.UniqueId;
                            }
                            else
                            {
                                if (node2.UniqueId != node.UniqueId)
                                {                                        
                                    node2.UniqueId = node.UniqueId;
                                }
                            }

                            #endregion
                        }

                        // These defaults are filled on every node, whether or not its id was
                        // regenerated, and existing values are kept.
                        if(node.Pre_Events == null)
                        {
                            node.Pre_Events = new List<Process.Machining.PathEvent>();
                        }
                        if (node.Post_Events == null)
                        {
                            node.Post_Events = new List<Process.Machining.PathEvent>();
                        }
                        if (node.Zoneinfo == null)
                        {
                            node.Zoneinfo =  new Process.Machining.Zoneinfo();
                        }

                        
                    }
                }
            }
            // The result is always true; a position missing from Programlist throws rather than
            // returning false.
            return true;
        }
    }
}
