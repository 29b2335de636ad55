/*
 * Moves target matrices from their origin frame into wobj0. This is done either by a plain frame
 * change or through a rotary-table interpolation that also yields the table angle. Both classes
 * keep frames converted in place by MatM2MM, store the inverse of the robot base frame given to
 * SetRobotBaseFrame, and leave Prepare empty. The positioner class also writes the computed angle
 * into the target's ExAxisValues at the table's axis index.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;


namespace DRAVEVIO.Robotics.Process.Machining
{
    //Normal wobj
    public class TranslateOriginMat2Wobj0NoExAxis : ITranslateOriginMat2Wobj0
    {
        /// <summary>
        /// Stays identity until SetRobotBaseFrame runs; until then, Translate yields the
        /// world-frame matrix unchanged.
        /// </summary>
        private Matrix4 _robBaseFrameInverse = Matrix4.Identity;
        private Matrix4 _actWobjFrameInWorld = Matrix4.Identity;

        public TranslateOriginMat2Wobj0NoExAxis(RsWorkObject rsActWobj)
        {
            if (rsActWobj != null)
            {
                _actWobjFrameInWorld = rsActWobj.ObjectFrame.GlobalMatrix;
                if (!_actWobjFrameInWorld.IsNaN)
                {
                    TargetInfoHelper.MatM2MM(ref _actWobjFrameInWorld);
                }
            }
        }

        public void Prepare(List<TargetInfo> targets)
        {
        }

        public void Translate(TargetInfo target, int targetIndex)
        {
            // Expresses target.Mat in world coordinates through the object frame, then
            // premultiplies it by the inverted robot base frame.
            target.MatInWobj0 = _robBaseFrameInverse * TargetInfoHelper.Transform2World(target.Mat, _actWobjFrameInWorld);
        }

        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            // The inversion happens before MatM2MM, so the conversion acts on the inverse.
            _robBaseFrameInverse = MatRobotBaseFrame.Inverse();
            TargetInfoHelper.MatM2MM(ref _robBaseFrameInverse);
        }

    }

    public class TranslateOriginMat2Wobj0PositionerNonProgramed : ITranslateOriginMat2Wobj0
    {
        RotaryTableInterpolater _interpolater;
        double _interplatedAngle;
        /// <summary>
        /// Stays null when the matrix constructor is used, and Translate then returns the raw
        /// interpolated angle. When set, this one instance serves every Translate call on the
        /// object, so any state it keeps follows the order in which targets are translated.
        /// </summary>
        AngleContinuityInOperation _angleHelper = null;
        /// <summary>
        /// Stays 0 when the matrix constructor is used.
        /// </summary>
        int _rotaryIndex = 0;

        private Matrix4 _robBaseFrame = Matrix4.Identity;
        private Matrix4 _oframe = Matrix4.Identity;
        private Matrix4 _baseframe = Matrix4.Identity;

        public TranslateOriginMat2Wobj0PositionerNonProgramed(RsWorkObject rsActWobj, RsMechanicalUnit rsExAxis, double interplationAngle, ExAxisInterpolater interpolater)
        {
            if (rsExAxis != null)
            {
                // Uses the object frame's local Matrix, not its GlobalMatrix.
                _oframe = rsActWobj.ObjectFrame.Matrix; //O NOT PROGRAMED
                if (!_oframe.IsNaN)
                {
                    TargetInfoHelper.MatM2MM(ref _oframe);
                }
                _baseframe = rsExAxis.BaseFrame.GlobalMatrix;
                if (!_baseframe.IsNaN)
                {
                    TargetInfoHelper.MatM2MM(ref _baseframe);
                }
                // The as-cast leaves _interpolater null for an interpolater of any other type.
                _interpolater = interpolater as RotaryTableInterpolater;
                _interplatedAngle = interplationAngle;
                _angleHelper = new AngleContinuityInOperation(0);
                _rotaryIndex = rsExAxis.GetLogicalAxis()[0]-7 ;
            }
        }

        public TranslateOriginMat2Wobj0PositionerNonProgramed(Matrix4 matWobjOFrame, Matrix4 matExAxisBaseFrame, double interplationAngle, RotaryTableInterpolater interpolater)
        {
            _oframe = matWobjOFrame;
            if (!_oframe.IsNaN && !_oframe.IsIdentity())
            {
                TargetInfoHelper.MatM2MM(ref _oframe);
            }
            _baseframe = matExAxisBaseFrame;
            if (!_baseframe.IsNaN && !_baseframe.IsIdentity())
            {
                TargetInfoHelper.MatM2MM(ref _baseframe);
            }
            _interpolater = interpolater;
            _interplatedAngle = interplationAngle;
        }

        public void Prepare(List<TargetInfo> targets)
        {
        }

        /// <summary>
        /// The origin matrix is premultiplied by the object frame and then interpolated at
        /// _interplatedAngle. When Interpolate returns false, both ref outputs keep their incoming
        /// values. On success, the result is premultiplied by _robBaseFrame, which holds the
        /// inverted base frame.
        /// </summary>
        public void Translate(Matrix4 originMat, ref Matrix4 matInWobj0, ref double dExAxisValue)
        {
            Matrix4 matInPCSensor = Matrix4.Identity;
            double angle = 0;
            if (_interpolater.Interpolate(_interplatedAngle, _oframe * originMat, ref matInPCSensor, ref angle))
            {
                if (_angleHelper != null)
                {
                    dExAxisValue = _angleHelper.AdjustAngle(angle);
                }
                else
                {
                    dExAxisValue = angle;
                }
                matInWobj0 = matInPCSensor;
                matInWobj0 = _robBaseFrame * matInWobj0;
            }
        }

        public void Translate(TargetInfo target, int targetIndex)
        {
            // angle starts at 0, so a failed interpolation writes 0 into ExAxisValues while
            // MatInWobj0 keeps its previous value.
            double angle=0;
            Translate(target.Mat, ref target.MatInWobj0, ref angle);
            target.ExAxisValues[_rotaryIndex] = angle;
        }

        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            // Stored inverted, as in the no-axis class, and converted only after the inversion.
            _robBaseFrame = MatRobotBaseFrame.Inverse();
            TargetInfoHelper.MatM2MM(ref _robBaseFrame);
        }
    }
}
