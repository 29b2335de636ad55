/*
 * Searches for a reachable, and optionally collision-free, orientation for each robot target by
 * rotating copies of the targets about their own Z axis and, for colliding targets, also about X.
 * Optimize walks the copies in order, solving each against the previously accepted target and
 * rebuilding the solver whenever the operation index changes. Rotation angles are tried outward
 * from zero in alternating positive and negative steps, within the configured degree ranges.
 * UpdateTargets must run after Optimize on the same list, because it copies results back by index
 * from clonedTargets. The collision detector is bound to the active station when the optimizer is
 * constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TargetOptimizer
    {
        /// <summary>
        /// Supplies the per-operation convert settings, looked up by each target's OperationIndex.
        /// </summary>
        ProgramGroup _programGroup;
        /// <summary>
        /// Working copies produced by Optimize; the caller's list is only changed later by
        /// UpdateTargets.
        /// </summary>
        public List<RobotTarget> clonedTargets{ get; set; }
        public bool CollisionCheck { get; set; }

        /// <summary>
        /// The Z and X steps and limits are in degrees; they are converted to radians only when a
        /// rotation is applied.
        /// </summary>
        public double ZStep { get; set; }
        public double ZAxisMinAngle { get; set; }
        public double ZAxisMaxAngle { get; set; }

        public double XStep { get; set; }
        public double XAxisMinAngle  { get; set; }
        public double XAxisMaxAngle  { get; set; }

        /// <summary>
        /// Called with the current target index every tenth target during Optimize.
        /// </summary>
        public Action<int> ReportProgress;

        /// <summary>
        /// Polled once per target, so cancelling stops Optimize before the next target and leaves
        /// the later copies as plain clones.
        /// </summary>
        public bool Cancelled{ get; set; }

        RobotCollisionDetector _collisionDetector;

        public TargetOptimizer(ProgramGroup pg)
        {
            _programGroup = pg;
            _collisionDetector = CreateCollistionDetector();
        }

        RobotTarget CloneTarget(RobotTarget t)
        {
            // TargetInfoIndex is copied by hand so that the clone can still be matched to its
            // source target.
            var target = t.Clone();
            target.TargetInfoIndex = t.TargetInfoIndex;
            return target;
        }
        List<RobotTarget> CloneTargets(List<RobotTarget> targets)
        {
            var newList = new List<RobotTarget>();
            foreach (var t in targets){
                newList.Add(CloneTarget(t));
            }
            return newList;
        }

        public bool CheckCollision(RobotTarget target)
        {
            // Returns the detector's result for the target's joint and external axis values;
            // callers treat true as a collision.
            return _collisionDetector.JumpWithCheck(target.DoubleJoints(), target.ExAxisValues);
        }

        bool CalculateSolution(TargetConfiguration robotPathTool, RobotTarget cur, RobotTarget prev, RobotTarget next)
        {
            var isPossible = false;

            // The current target is solved from the previous one; only if that passes is the next
            // target solved from the current one, and a null next skips that check.
            var error = robotPathTool.CalculateSolution(cur, prev);
            if (error == MotionErrorType.None){
                if (next != null) error = robotPathTool.CalculateSolution(next, cur);
                if (error == MotionErrorType.None){
                    isPossible = true;
                }
            }
            return isPossible;
        }

        bool TryRotateAroundX(TargetConfiguration robotPathTool, RobotTarget target, RobotTarget prevTarget, RobotTarget nextTarget)
        {
            var TargetIsPossible = false;
            var rotatedAngle = 0.0;//度

            // The loop bound is the larger magnitude of the two limits, so an asymmetric range
            // such as -10..30 still reaches 30, while the sign checks inside skip the side that is
            // out of range.
            double maxAngle = System.Math.Max(System.Math.Abs(XAxisMinAngle), System.Math.Abs(XAxisMaxAngle));

            for (double i = XStep; i <= maxAngle; i += XStep)
            {
                if (i <= XAxisMaxAngle)
                {
                    // Each call finds a full Z search for this X angle, so any Z rotation it
                    // leaves behind on success is kept together with the X rotation.
                    RotateMatrixLocal(ref target.MatInWobj0, Axis.X, (-rotatedAngle + i) * System.Math.PI / 180);
                    rotatedAngle = i;

                    if (TryRotateAroundZ(robotPathTool, target, prevTarget, nextTarget))
                    {
                        TargetIsPossible = true;
                        break;
                    }
                }
                if (-i >= XAxisMinAngle)
                {
                    RotateMatrixLocal(ref target.MatInWobj0, Axis.X, (-rotatedAngle - i) * System.Math.PI / 180);
                    rotatedAngle = -i;

                    if (TryRotateAroundZ(robotPathTool, target, prevTarget, nextTarget))
                    {
                        TargetIsPossible = true;
                        break;
                    }
                }
            }        

            return TargetIsPossible;
        }
        bool TryRotateAroundZ(TargetConfiguration robotPathTool, RobotTarget target, RobotTarget prevTarget, RobotTarget nextTarget)
        {
            // Tracks the absolute Z angle currently applied, so each step rotates only by the
            // difference from the last one.
            var rotatedAngle = 0.0;//度
            var TargetIsPossible = false;
            //先求解另外两个TARGET
            var isSolved = CalculateSolution(robotPathTool, target, prevTarget, nextTarget);
            if (isSolved){
                // The collision test runs only when checking is on, a detector exists and the
                // first joint is above -9E08; otherwise a solved target is accepted as is.
                if (CollisionCheck && _collisionDetector != null && target.Joints[0] > -9E08){
                    if (!_collisionDetector.JumpWithCheck(target.DoubleJoints(), target.ExAxisValues))
                        TargetIsPossible = true;
                }
                else
                    TargetIsPossible = true;
            }
            // The unrotated orientation is tried first, so a target that already works keeps its
            // original orientation.
            if (TargetIsPossible) return true;//一次求解就可以了。无需再旋转。

            double maxAngle = System.Math.Max(System.Math.Abs(ZAxisMinAngle), System.Math.Abs(ZAxisMaxAngle));

            for (double i = ZStep; i <= maxAngle; i += ZStep)
            {
                if (i <= ZAxisMaxAngle)
                {
                    // With ZStep 5 the applied deltas are +5, -10, +15, -20, giving absolute
                    // angles 5, -5, 10, -10 relative to the start.
                    RotateMatrixLocal(ref target.MatInWobj0, Axis.Z, (-rotatedAngle + i) * System.Math.PI / 180);
                    rotatedAngle = i;

                    if (CalculateSolution(robotPathTool, target, prevTarget, nextTarget))
                    {
                        if (CollisionCheck && _collisionDetector != null && target.Joints[0] > -9E08)
                        {
                            if (!_collisionDetector.JumpWithCheck(target.DoubleJoints(), target.ExAxisValues))
                            {
                                TargetIsPossible = true;
                                break;
                            }
                        }
                        else
                        {
                            TargetIsPossible = true;
                            break;
                        }
                    }
                }
                if (-i >= ZAxisMinAngle)
                {
                    RotateMatrixLocal(ref target.MatInWobj0, Axis.Z, (-rotatedAngle - i) * System.Math.PI / 180);
                    rotatedAngle = -i;

                    if (CalculateSolution(robotPathTool, target, prevTarget, nextTarget))
                    {
                        if (CollisionCheck && _collisionDetector != null && target.Joints[0] > -9E08)
                        {
                            if (!_collisionDetector.JumpWithCheck(target.DoubleJoints(), target.ExAxisValues))
                            {
                                TargetIsPossible = true;
                                break;
                            }
                        }
                        else
                        {
                            TargetIsPossible = true;
                            break;
                        }
                    }
                }
            }
            // On failure the last applied angle is undone, so the orientation returns to where the
            // search started.
            if (!TargetIsPossible)
                RotateMatrixLocal(ref target.MatInWobj0, Axis.Z, (-rotatedAngle) * System.Math.PI / 180);

            return TargetIsPossible;
        }

        /// <summary>
        /// 在START 和 END之间加上一个插补目标并验证可达性，通过递归实现算法，距离较近的可能通过1次求解成功，距离较远的可能会需要2次求解。
        /// 理论上讲，递归可以让距离无穷远的两点线性插补通过不断地细分求解出来。但这种可能性太小SingularityError
        /// 所以，原来两点问题如果能通过分而治之的方式相加起来，那么迭代可以帮我们分迭。
        /// 但遗憾的是，大部分的算法没有那么聪明，只要一步走不通，就会导致结果异常。
        /// 
        /// 增加了插补之后找到了一个可行的解，那么递归停止并返回，否则继续展开递归操作。
        /// 理论上所，这个方法不能保证收敛终止。这需要有整个编程经验的人来调教参数。
        /// 集合里面存放的T0,T1,T2,............TN 即需要求解的目标序列.
        /// </summary>
        /// <param name="robotPathTool"></param>
        /// <param name="tmpList"></param>
        /// <returns></returns>
        bool TryInterpolatelinear(TargetConfiguration robotPathTool, List<RobotTarget> tmpList)
        {
            // Only the first three entries are used: t0 and t1 are the segment to split, and t2 is
            // the following target used when re-solving t1.
            var t0 = tmpList[0];
            var t1 = tmpList[1];
            var t2 = tmpList[2];

            var isPossibleFound = false;

            var mat0 = t0.MatInWobj0;
            var mat1 = t1.MatInWobj0;
            
            var dis = mat1.Translation.Distance(mat0.Translation);
            // A step of half the distance makes index 1 of the interpolater the midpoint between
            // t0 and t1.
            var interpolater = new Interpolater(mat0, mat1, dis / 2.0, 0);

            var inter_mt = interpolater[1];
            var inter_target = t1.Clone();
            inter_target.MatInWobj0 = inter_mt;

            // The midpoint becomes the new entry at index 1, so the list reads t0, mid, t1, t2,
            // and so on.
            tmpList.Insert(1, inter_target);
            
            //此目标无法求解
            if (!CalculateSolution(robotPathTool, inter_target, t0, t1) && inter_target.ErrorType == MotionErrorType.Singularity){
                var tmpList1 = new List<RobotTarget>();
                tmpList1.Add(t0);
                tmpList1.Add(inter_target);
                tmpList1.Add(t1);

                TryInterpolatelinear(robotPathTool, tmpList1);
                tmpList.Remove(t0);
                tmpList.Remove(inter_target);
                tmpList.Remove(t1);
                tmpList.InsertRange(0, tmpList1);
            }
            // A singularity at t1 when coming from the midpoint splits the mid..t1..t2 half, and
            // the expanded sequence is appended at the end.
            if (!CalculateSolution(robotPathTool, t1, inter_target, t2) && t1.ErrorType == MotionErrorType.Singularity){
                var tmpList1 = new List<RobotTarget>();
                tmpList1.Add(inter_target);
                tmpList1.Add(t1);
                tmpList1.Add(t2);

                TryInterpolatelinear(robotPathTool, tmpList1);
                tmpList.Remove(inter_target);
                tmpList.Remove(t1);
                tmpList.Remove(t2);
                tmpList.AddRange(tmpList1);
            }

            // The flag is never set, so this returns false; the outcome is visible only in the
            // list contents and the targets' ErrorType.
            return isPossibleFound;
        }

        // 圆弧插补验证方法(拟合思路也行)
        // 此方法与直线方法的区别在于插补点要大于等于3，目测3个点的拟合效果过于粗糙，如果两点不行，那么为什么3点一定行？
        bool TryInterpolateCircular(TargetConfiguration robotPathTool, RobotTarget t0, RobotTarget t1, RobotTarget t2, RobotTarget nextTarget)
        { 
            bool bFound = false;

            var mat0 = t0.MatInWobj0;
            var mat1 = t1.MatInWobj0;
            var mat2 = t2.MatInWobj0;

            Vector3 arc_center;
            double arc_radius;
            double arc_angle;

            Interpolater.GetArcInfo(mat0, mat1, mat2, out arc_center, out arc_radius, out arc_angle);
            // The arc length is the radius times the swept angle, and a third of it is used as the
            // spacing between interpolated poses.
            var len = arc_angle * arc_radius;           

            var numOfPoint = 3;
            var interpolater = new Interpolater(mat0, mat1, len / numOfPoint, 0);      

            var inter_targets = new List<RobotTarget>();
            inter_targets.Add(t0);
            // The interpolater's first and last poses are skipped, because t0 and t2 themselves
            // bound the list.
            for (int i = 1; i < interpolater.Count - 1; i++) {
                var itmp = t1.Clone();
                itmp.MatInWobj0 = interpolater[i];
                inter_targets.Add(itmp);
            }
            inter_targets.Add(t2);
            inter_targets.Add(nextTarget);

            // The list holds Count minus 2 interpolated poses plus t0, t2 and nextTarget, that is
            // Count plus 1 entries, so i plus 1 stays in range.
            for (int i = 1; i < interpolater.Count; i++){
                var error = CalculateSolution(robotPathTool, inter_targets[i], inter_targets[i - 1], inter_targets[i + 1]);
                // The loop stops at the first pose that solves together with its neighbours.
                if (error){
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }

        public void Optimize(List<RobotTarget> targets, RobotTarget leadingTarget, RobotTarget followingTarget)
        {
            clonedTargets = CloneTargets(targets);
            if (targets == null || targets.Count == 0) return;

            TargetConfiguration robotPathTool = null;
            PathConvertSettings convSettings = null;
            int operIndex = -1;
            
            // The leading target anchors the first solve; after each step the accepted copy
            // becomes the previous target.
            var prevTargetCloned = leadingTarget;
            for (int i = 0; i < clonedTargets.Count; i++)
            {
                // Pumps the Windows message queue, so the UI stays responsive and can set
                // Cancelled during a long run.
                Application.DoEvents();

                if (Cancelled) return;
                if (i % 10 == 0 && ReportProgress != null) ReportProgress(i);

                var target = clonedTargets[i];
                
                // Only the last target is given a next target, the following target; all earlier
                // targets are checked without a look-ahead.
                var nextTargetCloned = i < clonedTargets.Count- 1 ? null : followingTarget;

                // Solver state is rebuilt only when the operation index changes, so consecutive
                // targets of one operation share one TargetConfiguration.
                if (operIndex != target.OperationIndex) {
                    operIndex = target.OperationIndex;
                    robotPathTool = new TargetConfiguration();
                    convSettings = _programGroup.Operationlist[operIndex].GetConvertSettings();
                    robotPathTool.PrepareCalculation(convSettings);
                }
                if (TryRotateAroundZ(robotPathTool, target, prevTargetCloned, nextTargetCloned))
                {
                    target.ErrorType = MotionErrorType.None;
                    // The active work object pose is re-derived from the rotated base pose, using
                    // the current operation's settings.
                    target.UpdateMatInActiveWobj(target.MatInWobj0, convSettings);
                    if (CollisionCheck && _collisionDetector != null && target.Joints[0] > -9E08)
                    {
                        target.Collision = false;
                    }
                }
                else
                {
                    // The original pose is restored before re-solving, so ErrorType reflects the
                    // unrotated target.
                    target.MatInWobj0 = targets[i].MatInWobj0;
                    target.ErrorType = robotPathTool.CalculateSolution(target, prevTargetCloned);
                    if (CollisionCheck && _collisionDetector != null && target.Collision)
                    {
                        //仅标记此目标Collision 否则整个程序将无法生成。
                        if (TryRotateAroundX(robotPathTool, target, prevTargetCloned, nextTargetCloned))
                        {
                            target.ErrorType = MotionErrorType.None;
                            target.UpdateMatInActiveWobj(target.MatInWobj0, convSettings);
                            if (target.Joints[0] > -9E08)
                            {
                                target.Collision = false;
                            }
                        }
                        else
                        {
                            // When no rotation helps, the copy is replaced by a fresh clone of the
                            // original, discarding any leftover X rotation.
                            target = CloneTarget(targets[i]);//首选方案，保持目标不动。
                            clonedTargets[i] = target;
                            target.ErrorType = robotPathTool.CalculateSolution(target, prevTargetCloned);
                        }                        
                    }
                }   
                // This reads back from the list because the target may have been replaced above.
                prevTargetCloned = clonedTargets[i];
            }
        }        

        public void UpdateTargets(List<RobotTarget> targets)
        {
            if (targets == null || targets.Count == 0) return;
            for (int i = 0; i < targets.Count; i++)
            {
                // Index i must exist in clonedTargets, so the list passed here should match the
                // one given to Optimize.
                var cloned = clonedTargets[i];
                var user = targets[i];
                user.ErrorType = cloned.ErrorType;
                user.MatInWobj0 = cloned.MatInWobj0;
                user.MatInActiveWobj = cloned.MatInActiveWobj;
                user.Collision = cloned.Collision;
                // Six joint values and four configuration values are copied element by element
                // into the caller's existing arrays.
                for (int j = 0; j < 6; j++) user.Joints[j] = cloned.Joints[j];
                for (int j = 0; j < 4; j++) user.Config[j] = cloned.Config[j];
            }
        }

        RobotCollisionDetector CreateCollistionDetector()
        {
            // The detector uses the active task's mechanism and the external axes from the shared
            // robot configuration.
            Mechanism robot = Station.ActiveStation.ActiveTask.Mechanism;
            var exAxis = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.ExAxisList;

            CollisionSet collisionSet0 = null;
            var CollisionSetName = "CollisionSet";
            // A collision set named CollisionSet is reused if the station already has one;
            // otherwise one is created and added to the station.
            foreach (CollisionSet collisionSet2 in Station.ActiveStation.CollisionSets)
            {
                if (collisionSet2.Name == CollisionSetName)
                {
                    collisionSet0 = collisionSet2;
                    break;
                }
            }
            if (collisionSet0 == null)
            {
                collisionSet0 = new CollisionSet();
                collisionSet0.Name = CollisionSetName;
                Station.ActiveStation.CollisionSets.Add(collisionSet0);
            }
            return new RobotCollisionDetector(robot, exAxis, collisionSet0);
        }

        public static void RotateMatrixLocal(ref Matrix4 mat, Axis axis, double angle)
        {
            // The rotation axis passes through the matrix's own origin along its own local axis,
            // so the position stays fixed and only the orientation turns; the angle is in radians.
            mat.Rotate(mat.Translation, mat.GetAxisVector(axis), angle);
        }
    }
}
