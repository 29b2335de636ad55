/*
 * Counts the whole 360-degree turns in an angle in degrees, truncating toward zero: 725 gives 2
 * and -370 gives -1.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class AngleCalcHelper
    {
        public static int CalcTurnNum(double angle)
        {
            return (int)(angle / 360.0);//degree
        }
    }
}
