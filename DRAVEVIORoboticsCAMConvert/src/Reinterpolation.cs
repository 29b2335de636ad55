/*
 * Thins a list of robot instruction nodes by dropping linear moves whose positions lie close to a
 * straight line between kept neighbours, and appends each dropped node to a caller-supplied list.
 * Both filters walk the list with a start index and a candidate index. SkipNodes steps over runs
 * of Joint moves, which are always kept, and the point-to-line helpers measure deviation. The
 * orientation flag decides whether a node may be dropped only when its Euler angles match the
 * current start node's.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class Reinterpolation
    {
        public const double MaxError = 2.0;
        /// <summary>
        /// Tolerance used by filterSameLine for how far a node may sit from the line and still be
        /// dropped.
        /// </summary>
        public const double MinGap = 0.01;
        private bool _orientationNeedEqual = false;//it must be false for NC sample
        public Reinterpolation(bool orientationNeedEqual)
        {
            _orientationNeedEqual = orientationNeedEqual;
        }

        public bool OrientationNeedEqual
        {
            get { return _orientationNeedEqual; }
            set { _orientationNeedEqual = value; }
        }

        /// <summary>
        /// removedNodes is appended to, not cleared.
        /// </summary>
        public List<RobotInstructionNode> filterSameLine(List<RobotInstructionNode> nodeList, ref List<RobotInstructionNode> removedNodes)
        {
            return filterInDinstance(nodeList, MinGap,ref removedNodes);
        }

        /// <summary>
        /// Adds Joint moves from offset onward to collector, stopping at the first non-Joint node
        /// or at index Count-2, and also adds that stopping node. newOffset returns its index,
        /// which becomes the next line start, so at least one node always follows it.
        /// </summary>
        private void SkipNodes(List<RobotInstructionNode> nodeList, int offset, ref List<RobotInstructionNode> collector, out int newOffset)
        {
            int indexNew = 0;
            indexNew = offset;
            for (; indexNew < nodeList.Count - 2; indexNew++)
            {
                if (nodeList[indexNew].MotionType != MoveType.Joint)
                    break;
                collector.Add(nodeList[indexNew]);
            }
            collector.Add(nodeList[indexNew]);
            newOffset = indexNew;
        }

        public List<RobotInstructionNode> filterInDinstance(List<RobotInstructionNode> nodeList, double distance,ref List<RobotInstructionNode> removedNodes)
        {
            List<RobotInstructionNode> filteredNodeList = new List<RobotInstructionNode>();

            int startPtIndex, midPtIndex;
            // Fewer than three nodes leave no middle point to test, so the list is copied
            // unchanged.
            if (nodeList.Count < 3)
            {
                foreach (RobotInstructionNode rtNode in nodeList)
                {
                    filteredNodeList.Add(rtNode);
                }
            }
            else
            {
                SkipNodes(nodeList, 0, ref filteredNodeList, out startPtIndex);

                midPtIndex = startPtIndex + 1;

                Vector3 oldEulerRotation = nodeList[startPtIndex].Target1.MatInActiveWobj.EulerXYZ;

                // If nodes start..mid+1 still fit one line, mid is dropped and the line grows by
                // one node; otherwise mid is kept and starts a new line. Example with distance
                // 0.01: positions (0,0,0), (1,0.005,0), (2,0,0) give a middle deviation of 0.005,
                // so the middle node is removed.
                while (midPtIndex + 1 < nodeList.Count)
                {
                    // Both the candidate and the next node must be non-Joint moves; with the
                    // orientation flag set, both must also have Euler angles equal (by ==) to the
                    // start node's.
                    if (nodeList[midPtIndex].MotionType != MoveType.Joint && nodeList[midPtIndex + 1].MotionType != MoveType.Joint
                        && ((!_orientationNeedEqual) || (_orientationNeedEqual && nodeList[midPtIndex].Target1.MatInActiveWobj.EulerXYZ == oldEulerRotation
                                              && nodeList[midPtIndex + 1].Target1.MatInActiveWobj.EulerXYZ == oldEulerRotation))
                        )
                    {
                        if (IsStraightLineLike(nodeList, startPtIndex, midPtIndex + 1, distance))
                        {
                            removedNodes.Add(nodeList[midPtIndex]);
                            midPtIndex++;
                            continue;
                        }
                    }

                    // Reached when mid is kept: mid and any following Joint moves are added, and
                    // the last of them starts the next line.
                    SkipNodes(nodeList, midPtIndex, ref filteredNodeList, out startPtIndex);

                    midPtIndex = startPtIndex + 1;
                    oldEulerRotation = nodeList[startPtIndex].Target1.MatInActiveWobj.EulerXYZ;
                }
                //add the last node
                filteredNodeList.Add(nodeList[midPtIndex]);

            }
            return filteredNodeList;
        }

        /// <summary>
        /// Drops at most one node between kept nodes: after a removal the next node is kept and
        /// starts a new line, so five collinear linear nodes 0..4 end as 0, 2, 4.
        /// </summary>
        public List<RobotInstructionNode> filterTravel(List<RobotInstructionNode> nodeList, double distance, double travelLength, ref List<RobotInstructionNode> removedNodes)
        {
            List<RobotInstructionNode> filteredNodeList = new List<RobotInstructionNode>();

            int startPtIndex, midPtIndex;
            if (nodeList.Count < 3)
            {
                foreach (RobotInstructionNode rtNode in nodeList)
                {
                    filteredNodeList.Add(rtNode);
                }
            }
            else
            {
                SkipNodes(nodeList, 0, ref filteredNodeList, out startPtIndex);

                midPtIndex = startPtIndex + 1;

                Vector3 oldEulerRotation = nodeList[startPtIndex].Target1.MatInActiveWobj.EulerXYZ;

                while (midPtIndex + 1 < nodeList.Count)
                {
                    if (nodeList[midPtIndex].MotionType != MoveType.Joint && nodeList[midPtIndex + 1].MotionType != MoveType.Joint
                        && ((!_orientationNeedEqual) || (_orientationNeedEqual && nodeList[midPtIndex].Target1.MatInActiveWobj.EulerXYZ == oldEulerRotation
                                              && nodeList[midPtIndex + 1].Target1.MatInActiveWobj.EulerXYZ == oldEulerRotation))
                        )
                    {
                        if (IsStraightLineLike(nodeList, startPtIndex, midPtIndex + 1, distance, travelLength))
                        {
                            removedNodes.Add(nodeList[midPtIndex]);
                            midPtIndex++;
                            // Without this break, SkipNodes would start at the last index and the
                            // final add would read past the end of the list.
                            if (midPtIndex + 1 >= nodeList.Count)
                            {
                                break;
                            }
                        }
                    }

                    SkipNodes(nodeList, midPtIndex, ref filteredNodeList, out startPtIndex);

                    midPtIndex = startPtIndex + 1;
                    oldEulerRotation = nodeList[startPtIndex].Target1.MatInActiveWobj.EulerXYZ;
                }
                //add the last node
                filteredNodeList.Add(nodeList[midPtIndex]);
            }
            return filteredNodeList;
        }
        /// <summary>
        /// if path[start], path[mid1]..path[end] form a straight line or quasi stright line whose max-dist less than parameter distance,return true
        /// </summary>
        /// <param name="start"></param>
        /// <param name="path"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private bool IsStraightLineLike(List<RobotInstructionNode> path, int start, int end, double distance)
        {
            if (start + 1 == end)
                return true;

            Vector3 start_pt;
            Vector3 end_pt;
            Vector3 mid_pt;
            start_pt = GetPosition(path[start].Target1);
            end_pt = GetPosition(path[end].Target1);
            // Every intermediate node must lie within distance of the line; the first that exceeds
            // it fails the test.
            for (int i = start + 1; i < end; i++)
            {
                mid_pt = GetPosition(path[i].Target1);
                double mid_dist = DistandceOfPtToLine(mid_pt, start_pt, end_pt);
                if (mid_dist > distance)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// only for three consecutive nodes path[start], path[start+1], path[end]: return true if path[start+1] is within distance of the line,
        /// or if path[start] and path[end] are at least travelLength apart
        /// </summary>
        /// <param name="path"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private bool IsStraightLineLike(List<RobotInstructionNode> path, int start, int end, double distance, double travelLength)
        {
            if (start + 2 != end)
                return false;

            Vector3 start_pt;
            Vector3 end_pt;
            Vector3 mid_pt;
            start_pt = GetPosition(path[start].Target1);
            end_pt = GetPosition(path[end].Target1);
            mid_pt = GetPosition(path[start + 1].Target1);
            double mid_dist = DistandceOfPtToLine(mid_pt, start_pt, end_pt);
            // The middle node is kept only when it deviates by more than distance and its
            // neighbours are closer than travelLength; with travelLength 5 and neighbours 10 apart
            // it is dropped whatever its deviation.
            if (mid_dist > distance && DistanceOfPoints(start_pt, end_pt) < travelLength)
                return false;
            return true;
        }
        /// <summary>
        /// Measures to the infinite line through p0 and p1 as |(p1-p0)×(pt-p0)|/|p1-p0|, so points
        /// past either end count against the extended line. Example: pt (1,1,0), p0 at the origin,
        /// p1 (2,0,0) give |(0,0,2)|/2 = 1. If p0 equals p1, the distance from pt to p0 is returned
        /// instead.
        /// </summary>
        public static double DistandceOfPtToLine(Vector3 pt, Vector3 p0, Vector3 p1)
        {
            Vector3 vec = p1 - p0;
            Vector3 s = pt - p0;
            double len = vec.Length();
            if (len == 0)
                return s.Length();
            return vec.Cross(s).Length() / len;
        }
        public static double DistanceOfPoints(Vector3 p0, Vector3 p1)
        {
            return (p1 - p0).Length();
        }
        /// <summary>
        /// Positions come from the Wobj0 frame, while the orientation test in the filters reads
        /// MatInActiveWobj.
        /// </summary>
        private Vector3 GetPosition(RobotTarget rt)
        {
            return new Vector3(rt.MatInWobj0.Translation.x, rt.MatInWobj0.Translation.y, rt.MatInWobj0.Translation.z);
        }
    }
}
