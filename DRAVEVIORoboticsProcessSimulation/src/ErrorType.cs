/*
 * Error codes as distinct powers of two, so several can be OR-combined in one int; LineEnds and
 * Allok reuse NotReady and None.
 */
namespace DRAVEVIO.Robotics.Process.Simulation
{
	public enum ErrorType
	{
		None = 0x0,
		InterCollision = 0x1,
		Collision = 0x2,
		InterOther = 0x4,
		InterLargeJointChange = 0x8,
		InterWristFlip = 0x10,
		InterSingularity = 0x20,
		Other = 0x40,
		LargeJointChange = 0x80,
		WristFlip = 0x100,
		Singularity = 0x200,
		InterOutOfRange = 0x400,
		InterOutsideReach = 0x800,
		OutOfRange = 0x1000,
		OutsideReach = 0x2000,
		NotReady = 0x4000,
		LineEnds = NotReady,
		Allok = None
	}
}
