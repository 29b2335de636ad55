/*
 * Maps a target matrix given relative to wobj0 into the active work object's frame.
 * Mat2ActWobjFactory.Create picks one of two translators. The plain one changes frames directly.
 * The positioner one is used when there is a first external axis, the user frame is not programmed
 * and a rotary-table interpolater is given; it first undoes the table rotation through
 * ReverseInterpolate. Both translators keep matrices built in their constructors, plus a robot
 * base frame that starts as identity. SetRobotBaseFrame must be called before Translate for that
 * base frame to have any effect.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class Mat2ActWobjFactory
    {
        /// <summary>
        /// Returns null when wobj is null. Otherwise exAxisList must be non-null with at least one
        /// element, because index 0 is read. If any of the three positioner conditions fails, the
        /// plain translator is returned.
        /// </summary>
        public static ITranslateWobj02ActWobj Create(RsWorkObject wobj, RsMechanicalUnit[] exAxisList, RotaryTableInterpolater interpolater)
        {
            if (wobj == null)
            {
                return null;
            }

            if (exAxisList[0] != null && !wobj.UserFrameProgrammed && interpolater!=null)
            {
                return new TranslateWobj02ActWobjPositionerNonProgramed(wobj, exAxisList[0], interpolater);
            }
            else
            {
                return new TranslateWobj02ActWobj(wobj);
            }
        }
    }

    public class TranslateWobj02ActWobj : ITranslateWobj02ActWobj
    {
        private Matrix4 _robBaseFrame = Matrix4.Identity;
        private Matrix4 _oframe = Matrix4.Identity;

        /// <summary>
        /// A null work object leaves _oframe as identity. A NaN object frame is kept as it is,
        /// without MatM2MM.
        /// </summary>
        public TranslateWobj02ActWobj(RsWorkObject rsActWobj)
        {
            if (rsActWobj != null)
            {
                _oframe = rsActWobj.ObjectFrame.GlobalMatrix;
                if (!_oframe.IsNaN)
                {
                    TargetInfoHelper.MatM2MM(ref _oframe);
                }
            }
        }

        public void Translate(Matrix4 matInWobj0, ref Matrix4 matInActWobj, double dExAxisValue)
        {
            // dExAxisValue is ignored here. The target is premultiplied by the robot base frame
            // and then expressed in the object frame.
            matInActWobj = TargetInfoHelper.Transform2ActiveWobj(_robBaseFrame * matInWobj0, _oframe);
        }

        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            // The matrix is stored as given, not inverted, and then passed through MatM2MM in
            // place.
            _robBaseFrame = MatRobotBaseFrame;
            TargetInfoHelper.MatM2MM(ref _robBaseFrame);
        }
    }

    public class TranslateWobj02ActWobjPositionerNonProgramed : ITranslateWobj02ActWobj
    {
        RotaryTableInterpolater _interpolater;
        private Matrix4 _robBaseFrame = Matrix4.Identity;
        private Matrix4 _baseframe = Matrix4.Identity;
        private Matrix4 _ofMatrix = Matrix4.Identity;

        /// <summary>
        /// Takes the object frame's local Matrix rather than its GlobalMatrix. With rsExAxis null,
        /// every field keeps its default and _interpolater stays null.
        /// </summary>
        public TranslateWobj02ActWobjPositionerNonProgramed(RsWorkObject rsActWobj, RsMechanicalUnit rsExAxis, RotaryTableInterpolater interpolater)
        {
            if (rsExAxis != null)
            {
                _baseframe = rsExAxis.BaseFrame.GlobalMatrix;
                if (!_baseframe.IsNaN)
                {
                    TargetInfoHelper.MatM2MM(ref _baseframe);
                }
                _ofMatrix = rsActWobj.ObjectFrame.Matrix;
                if (!_baseframe.IsNaN)
                {
                    TargetInfoHelper.MatM2MM(ref _ofMatrix);
                }
                _interpolater = interpolater;
            }
        }

        public TranslateWobj02ActWobjPositionerNonProgramed(Matrix4 matWobjOFrame, Matrix4 matExAxisBaseFrame, RotaryTableInterpolater interpolater)
        {
            // Identity and NaN matrices skip MatM2MM; all other matrices are converted.
            _baseframe = matExAxisBaseFrame;
            if (!_baseframe.IsNaN && !_baseframe.IsIdentity())
            {
                TargetInfoHelper.MatM2MM(ref _baseframe);
            }
            _ofMatrix = matWobjOFrame;
            if (!_ofMatrix.IsNaN && !_ofMatrix.IsIdentity())
            {
                TargetInfoHelper.MatM2MM(ref _ofMatrix);
            }
            _interpolater = interpolater;
        }

        /// <summary>
        /// The base-frame-adjusted target is reverse-interpolated at dExAxisValue and then
        /// expressed in the object frame. When ReverseInterpolate returns false, matInActiveWobj
        /// keeps the value the caller passed in.
        /// </summary>
        public void Translate(Matrix4 matInWobj0, ref Matrix4 matInActiveWobj, double dExAxisValue)
        {
            Matrix4 matResInWobj = Matrix4.Identity;
            //o_interp * wMatInuser_robtarget = wMatInuser_target
            //we have only wMatInuser_target for inverse interpolation
            if (_interpolater.ReverseInterpolate(_robBaseFrame * matInWobj0, ref matResInWobj, dExAxisValue))
            {
                matInActiveWobj = TargetInfoHelper.Transform2ActiveWobj(matResInWobj, _ofMatrix);
            }
        }


        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            _robBaseFrame = MatRobotBaseFrame;
            TargetInfoHelper.MatM2MM(ref _robBaseFrame);
        }
    }
}
