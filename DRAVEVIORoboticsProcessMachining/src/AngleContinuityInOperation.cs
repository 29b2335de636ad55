/*
 * Unwraps a stream of rotary-axis angles so that crossing between the fourth and first 90-degree
 * quadrants adds or removes a turn instead of jumping by about 360 degrees. The constructor seeds
 * the quadrant and turn count from a starting angle. Each AdjustAngle call then offsets the
 * incoming angle by the current turn count and stores its quadrant for the next call, so calls
 * must follow path order.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public class AngleContinuityInOperation
    {
        private int _oldQuadrant = -1;//上一个旋转轴角度所在的象限，这个类作为算法的最小单位，每个工序都要传入一个实例
        private double _oldExAngle;
        private int _oldNumOfTurn;
        private int GetAngleQuadrant(double angle)
        {
            int integerAngle = (int)angle;
            integerAngle %= 360;

            int quadarnt = integerAngle / 90 + 1;
            return quadarnt;
        }
        public AngleContinuityInOperation(double oldExAngle)
        {
            _oldExAngle = oldExAngle;
            _oldQuadrant=GetAngleQuadrant(_oldExAngle - 360 * System.Math.Floor(_oldExAngle / 360));
            _oldNumOfTurn = ((int)System.Math.Floor(_oldExAngle / 360));
        }
        public double AdjustAngle(double dExAngle)
        {
            // Angles from 360 up to just under 361 truncate to 360 and are moved down by a turn,
            // so they fall in quadrant 1 instead of 5.
            if ((int)dExAngle == 360)
            {
                dExAngle -= 360;
            }
            int quardrant = GetAngleQuadrant(dExAngle);
            if (_oldQuadrant != -1)////是否为第一个点
            {
                // Example: the previous angle was 350 (quadrant 4) with 0 turns, and 10 arrives;
                // the turn count becomes 1 and the result is 370.
                if (4 == _oldQuadrant && 1 == quardrant)
                {
                    _oldNumOfTurn++;
                    dExAngle += _oldNumOfTurn * 360;
                }
                else if (1 == _oldQuadrant && 4 == quardrant)
                {
                    _oldNumOfTurn--;
                    dExAngle += _oldNumOfTurn * 360;
                }
                else
                {
                    dExAngle += _oldNumOfTurn * 360;
                }
            }
            _oldQuadrant = quardrant;
            _oldExAngle = dExAngle;
            return dExAngle;
        }

    }
}
