namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// The geometry data of a geometry group: its feature curves.
    /// </summary>
    public class GeometryEntity
    {
        private FeatureCurve[] _geomCurves = new FeatureCurve[0];

        public FeatureCurve[] GeomCurves
        {
            get { return _geomCurves; }
            set { _geomCurves = value ?? new FeatureCurve[0]; }
        }
    }
}
