// Stand-in for the host program's SDK: a placement relative to a parent frame; GlobalMatrix follows the parent chain.
using System;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Transform
    {
        private readonly Func<Matrix4> _parentGlobal;
        private readonly Action _changed;
        private readonly Transform _shared;
        private Matrix4 _local = Matrix4.Identity;

        // parentGlobal gives the parent's global matrix (null: the station's world frame).
        internal Transform(Func<Matrix4> parentGlobal, Action changed)
        {
            _parentGlobal = parentGlobal;
            _changed = changed;
        }

        // A view of another transform's local matrix placed under a different parent; changed
        // (may be null) runs after a change made through the view.
        internal Transform(Func<Matrix4> parentGlobal, Transform shared, Action changed)
        {
            _parentGlobal = parentGlobal;
            _shared = shared;
            _changed = changed;
        }

        // Local matrix, relative to the parent.
        public Matrix4 Matrix
        {
            get { return _shared != null ? _shared.Matrix : _local; }
            set
            {
                if (_shared != null)
                {
                    _shared.Matrix = value;
                    _changed?.Invoke();
                    return;
                }
                _local = value;
                if (_changed != null)
                {
                    _changed();
                }
            }
        }

        public Matrix4 GlobalMatrix
        {
            get { return ParentGlobal * Matrix; }
            set { Matrix = ParentGlobal.Inverse() * value; }
        }

        public Vector3 Translation
        {
            get { return Matrix.Translation; }
            set
            {
                Matrix4 m = Matrix;
                m.Translation = value;
                Matrix = m;
            }
        }

        public double X
        {
            get { return Matrix.Translation.x; }
            set { Translation = new Vector3(value, Y, Z); }
        }

        public double Y
        {
            get { return Matrix.Translation.y; }
            set { Translation = new Vector3(X, value, Z); }
        }

        public double Z
        {
            get { return Matrix.Translation.z; }
            set { Translation = new Vector3(X, Y, value); }
        }

        // Euler angles ZYX in radians, as Matrix4.EulerZYX.
        public double RX
        {
            get { return Matrix.EulerZYX.x; }
            set { SetEuler(value, RY, RZ); }
        }

        public double RY
        {
            get { return Matrix.EulerZYX.y; }
            set { SetEuler(RX, value, RZ); }
        }

        public double RZ
        {
            get { return Matrix.EulerZYX.z; }
            set { SetEuler(RX, RY, value); }
        }

        private Matrix4 ParentGlobal
        {
            get { return _parentGlobal != null ? _parentGlobal() : Matrix4.Identity; }
        }

        private void SetEuler(double rx, double ry, double rz)
        {
            Matrix = new Matrix4(Matrix.Translation, new Vector3(rx, ry, rz));
        }
    }
}
