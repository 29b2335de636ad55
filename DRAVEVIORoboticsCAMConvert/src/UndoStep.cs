/*
 * Wraps the project's undo context so that a batch of edits forms one undo step, with a wait
 * cursor shown until the step ends.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.CAMConvert
{
	internal class UndoStep
	{
		private static UndoContext UndoContext { get { return Project.UndoContext; } }
		private static void UndoStepStart(string Name, bool AppendIfPossible)
		{
			Cursor.Current = Cursors.WaitCursor;
			// When appending is asked for and undo history exists, the edits join the step named
			// first by GetUndoNames.
			if (AppendIfPossible && UndoContext.NumUndoSteps > 0)
			{
				string[] UndoNames = UndoContext.GetUndoNames();
				UndoContext.AppendToUndoStep(UndoNames[0]);
			}
			else if (UndoContext.IsInUndoStep)
			{
				UndoContext.CurrentUndoStepName = Name;
				UndoContext.AppendToUndoStep(Name);
			}
			else
			{
				UndoContext.BeginUndoStep(Name);
			}
		}
		private static void UndoStepEnd(bool ClearUndoBuffer)
		{
			Cursor.Current = Cursors.Default;
			if (ClearUndoBuffer)
			{
				UndoContext.CancelUndoStep((CancelUndoStepType)0);
			}
			UndoContext.EndUndoStep();
		}
	}
}
