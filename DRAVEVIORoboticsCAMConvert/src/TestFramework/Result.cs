/*
 * Holds three test outcomes, with Unknown first so it is the enum's default value.
 */
namespace DRAVEVIO.Robotics.CAMConvert.TestFramework {
	public enum Result { Unknown, Passed, Failed };
}
