/*
 * Replaces, in place, each circular move that Kin.CheckMoveCircle reports as CircleUncertain with
 * two linear moves, checking every arc from the end point of the move before it.
 */
using DRAVEVIO.Robotics.Process.Motion;
using System;
using System.Collections.Generic;
    

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class MotionOptimize
    {
        /// <summary>
        /// Returns how many arcs were replaced; an empty list gives 0, and the first node is never
        /// checked because nothing precedes it.
        /// </summary>
        public static int CorrectCircleUncertain(List<RobotInstructionNode> robotPath)
        {
            int correctNum = 0;
            if (robotPath.Count < 1)
            {
                return correctNum;
            }

            int index;
            RobotTarget lastCircleEndTarget;
            // A circular move ends at Target2, any other at Target1.
            lastCircleEndTarget = robotPath[0].MotionType == MoveType.Circular ? robotPath[0].Target2 : robotPath[0].Target1;

            for (index = 1; index < robotPath.Count; ++index)
            {
                RobotInstructionNode robotPathNode;
                robotPathNode = robotPath[index];
                if (robotPathNode.MotionType == MoveType.Circular)
                {
                    if (Kin.CheckMoveCircle(lastCircleEndTarget.Mat, robotPathNode.Target1.Mat, robotPathNode.Target2.Mat) == MotionErrorType.CircleUncertain)
                    {
                        correctNum++;
                        // Example: [Linear A, Circular via B to C] flagged uncertain becomes
                        // [Linear A, Linear B, Linear C] at the same speed, and the count goes up
                        // by 1.
                        robotPath[index] = new RobotInstructionNode(MoveType.Linear, robotPathNode.Target1, robotPathNode.Speed);
                        //insert after index
                        robotPath.Insert(index + 1, new RobotInstructionNode(MoveType.Linear, robotPathNode.Target2, robotPathNode.Speed));
                        // Skips the node just inserted so it is not checked as a move of its own.
                        index++;
                    }

                    lastCircleEndTarget = robotPathNode.Target2;
                }
                else
                {
                    lastCircleEndTarget = robotPathNode.Target1;
                }
            }

            return correctNum;
        }
    }
}
