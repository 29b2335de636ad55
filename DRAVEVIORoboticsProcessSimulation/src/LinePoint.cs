/*
 * Holds from and to ints plus an error code starting at -1.
 */
namespace DRAVEVIO.Robotics.Process.Simulation
{
	public class LinePoint
	{
		public int from;
		public int to;
		public int error;

		public LinePoint()
		{
			error = -1;
		}
	}
}
