// Stand-in for the host program's SDK: one pair found by the collision check.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class CollisionResult
    {
        internal CollisionResult(GraphicComponent objectA, GraphicComponent objectB, double distance)
        {
            ObjectA = objectA;
            ObjectB = objectB;
            Distance = distance;
        }

        public GraphicComponent ObjectA { get; private set; }

        public GraphicComponent ObjectB { get; private set; }

        // 0 when the objects overlap, else the gap between them (a near miss).
        public double Distance { get; private set; }

        public bool IsNearMiss
        {
            get { return Distance > 0; }
        }
    }
}
