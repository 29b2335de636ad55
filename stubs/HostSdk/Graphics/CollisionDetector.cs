// Stand-in for the host program's SDK: collision check of a set on the parts' bounding boxes in world coordinates.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public static class CollisionDetector
    {
        // Every pair (one of ObjectsA, one of ObjectsB) whose boxes overlap or lie within NearMissDistance.
        public static CollisionResult[] CheckCollisions(CollisionSet set)
        {
            List<CollisionResult> results = new List<CollisionResult>();
            if (set == null || !set.Active)
            {
                return results.ToArray();
            }
            foreach (GraphicComponent a in set.ObjectsA)
            {
                BoundingBox boxA;
                if (!TryGetBox(a, out boxA))
                {
                    continue;
                }
                foreach (GraphicComponent b in set.ObjectsB)
                {
                    BoundingBox boxB;
                    if (a == b || !TryGetBox(b, out boxB))
                    {
                        continue;
                    }
                    double gap = Gap(boxA, boxB);
                    if (gap <= set.NearMissDistance)
                    {
                        results.Add(new CollisionResult(a, b, gap));
                    }
                }
            }
            return results.ToArray();
        }

        // The world box of a part, or of all parts held by a component and its children.
        private static bool TryGetBox(GraphicComponent gc, out BoundingBox box)
        {
            bool any = false;
            box = new BoundingBox();
            Part part = gc as Part;
            if (part != null && part.Detectable)
            {
                any = part.TryGetBox(true, out box);
            }
            foreach (GraphicComponent child in gc.ChildInstances)
            {
                BoundingBox b;
                if (TryGetBox(child, out b))
                {
                    box = any ? Part.Union(box, b) : b;
                    any = true;
                }
            }
            return any;
        }

        // Distance between two boxes, 0 when they touch or overlap.
        private static double Gap(BoundingBox a, BoundingBox b)
        {
            double sum = 0;
            for (int i = 0; i < 3; i++)
            {
                double d = System.Math.Max(0, System.Math.Max(a.min[i] - b.max[i], b.min[i] - a.max[i]));
                sum += d * d;
            }
            return System.Math.Sqrt(sum);
        }
    }
}
