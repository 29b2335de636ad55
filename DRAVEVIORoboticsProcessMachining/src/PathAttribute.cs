namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// A change found in the CNC file that splits the tool path: type 1 tool change (param = tool
    /// number), 2 zero shift (param = G54..G59), 3 3+2 plane; these start a new program group.
    /// A rapid move starts a new operation instead (param = operation name).
    /// </summary>
    public class PathAttribute
    {
        public const int kToolChange = 1;
        public const int kZeroShift = 2;
        public const int kPlane3_2 = 3;
        public const int kRapidMove = 4;

        public int type;
        public string param;

        public PathAttribute(int type, string param)
        {
            this.type = type;
            this.param = param;
        }

        public bool NeedChangeOperation
        {
            get { return type == kRapidMove; }
        }

        public bool NeedChangeProgramGroup
        {
            get { return type == kToolChange || type == kZeroShift || type == kPlane3_2; }
        }

        public static PathAttribute toolChange(int toolNumber)
        {
            return new PathAttribute(kToolChange, toolNumber.ToString());
        }

        /// <summary>
        /// subCoord 0..5 selects G54..G59.
        /// </summary>
        public static PathAttribute planeChange(int subCoord)
        {
            return new PathAttribute(kZeroShift, "G" + (54 + subCoord).ToString());
        }

        public static PathAttribute planeChange3_2()
        {
            return new PathAttribute(kPlane3_2, string.Empty);
        }

        /// <summary>
        /// Each rapid (G0) approach begins an operation named after it.
        /// </summary>
        public static PathAttribute rapidMove()
        {
            return new PathAttribute(kRapidMove, "G0");
        }
    }
}
