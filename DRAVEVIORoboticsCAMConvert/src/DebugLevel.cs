/*
 * DebugLevel lists eleven message categories, and DebugRegion has two values, General and Rule.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public  enum DebugLevel
	{
		Exception,
		Assertion,
		XMLHandle,
		FileCopy,
		CmdParse,
		RapidGet,
		CutCommandParse,
		SingleCmdOper,
		General,
		FunctionCheck,
		Debug,
	}

	public enum DebugRegion
	{
		General,
		Rule,
	}
}
