/*
 * Declares shared contracts: delegates carrying an accept flag, a NodeStatus, or an angle with its
 * axis index, a three-value page enum, and interfaces for refreshing a tree and saving content
 * into CCOptions.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using System.IO.Compression;
using DRAVEVIO.Robotics.CAMConvert.TestFramework;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public interface IPostTree
	{
		void UpdateTree();
	}
	public delegate void PostHandler(bool acceptSetting);
	/// <summary>
	/// Because ToBeCalculated and None share one value, handlers cannot tell these two states
	/// apart.
	/// </summary>
	public delegate void UpdateHandle(NodeStatus sta);

	/// <summary>
	/// e_PageType
	/// PageImport::Import Page
	/// PageCampara::Callibration Page
	/// PageCheck::Check Page
	/// </summary>
	public enum e_PageType
	{
		PageImport,
		PageCampara,
		PageCheck,
	}

   public delegate void ExtAxisAngleChanged(double angle,int index);
   public delegate void AcceptImport();
}

namespace DRAVEVIO.Robotics.CAMConvert.Options
{
	public interface IUCContentOption
	{
		void Save(CCOptions options);
	}
}
