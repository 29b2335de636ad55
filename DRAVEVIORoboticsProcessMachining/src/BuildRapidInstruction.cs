/*
 * Turns robot instruction nodes into lines of controller program text. It looks up export rules in
 * a rule library and fills in each rule's instruction templates. Non-move lines come from the
 * node's UDE list, and move lines come from a rule picked by motion type and process phase. Target
 * definition lines come from a rule picked by whether the move is absolute-joint. Templates are
 * filled by plain string replacement of each parameter placeholder, with values formatted by
 * WriteRapidFiles or read by ExportHelper. Every method returns a new list, and when no rule is
 * found the result is empty rather than an error.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
	using DRAVEVIO.Robotics.Process.Machining;
	using System;
	using System.Collections.Generic;

	public static class BuildRapidInstruction
	{
		/// <summary>
		/// For each UDE on the node, finds the rule registered for its behavior and emits one line
		/// per instruction in that rule. UDEs with no rule are skipped, and a null or empty UDE
		/// list gives an empty list. Output order follows the UDE list first, then each rule's
		/// instruction order.
		/// </summary>
		public static List<string> CreateNonMoveInstructionLines(this RobotInstructionNode inst, ExportRuleLibrary _ruleLibrary)
		{
			List<string> instructionTextList = new List<string>();
			if (inst.UDElist != null && inst.UDElist.Count != 0)
			{
				foreach (UDE ude in inst.UDElist)
				{
					ExportRule expRule = _ruleLibrary.SearchUDERules(ude._UDEbehavior);
					if (expRule != null)
					{
						foreach (ExportInstruction ins in expRule._UDEinstructions)
						{
							string insText = ins._Instruction;
							foreach (InstructionPara para in ins._udeparas)
							{
								// Replace substitutes every occurrence, and placeholders are
								// applied in list order. So if a placeholder is a substring of a
								// later one, or a value contains a later placeholder, the later
								// replacement matches different text.
								insText = insText.Replace(para._paraStr, ExportHelper.getValue(ude, para._behavior));
							}
							instructionTextList.Add(insText);
						}
					}
				}
			}
			return instructionTextList;
		}

		public static List<string> CreateMoveInstuctionLines(this RobotInstructionNode node, ExportRuleLibrary _ruleLibrary, OperationData operationData, MoveInstAtts moveInstAtts)
		{
			List<string> instructionTextList = new List<string>();
			ExportRule exportRule = null;
			// Tries the most specific rule first, the one for this motion type and process phase.
			// If the library has none, it falls back to the generic rule for the motion type. For
			// example, a Linear node in DepartVia uses DEPARTVIALINEAR if defined, otherwise
			// LINEAR.
			switch (node.MotionType)
			{
				case MoveType.Joint:
					if (node.ProcessType == ProcessType.ProcStart)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSSTARTRAPID);
					}
					else if (node.ProcessType == ProcessType.ProcVia)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSVIARAPID);
					}
					else if (node.ProcessType == ProcessType.ProcEnd)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSENDRAPID);
					}
					else if (node.ProcessType == ProcessType.ApproachStart)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROSTARTRAPID);
					}
					else if (node.ProcessType == ProcessType.ApproachVia)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROVIARAPID);
					}
					else if (node.ProcessType == ProcessType.ApproachEnd)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROENDRAPID);
					}
					else if (node.ProcessType == ProcessType.DepartStart)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTSTARTRAPID);
					}
					else if (node.ProcessType == ProcessType.DepartVia)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTVIARAPID);
					}
					else if (node.ProcessType == ProcessType.DepartEnd)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTENDRAPID);
					}

					if (exportRule == null)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.RAPID);
					}
					break;
				case MoveType.AbsJoint:
					// exportRule is still null here, so AbsJoint always uses ABSJ whatever the
					// process phase.
					if (exportRule == null)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.ABSJ);
					}
					break;
				case MoveType.Linear:
					if (node.ProcessType == ProcessType.ProcStart)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSSTARTLINEAR);
					}
					else if (node.ProcessType == ProcessType.ProcVia)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSVIALINEAR);
					}
					else if (node.ProcessType == ProcessType.ProcEnd)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSENDLINEAR);
					}
					else if (node.ProcessType == ProcessType.ApproachStart)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROSTARTLINEAR);
					}
					else if (node.ProcessType == ProcessType.ApproachVia)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROVIALINEAR);
					}
					else if (node.ProcessType == ProcessType.ApproachEnd)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROENDLINEAR);
					}
					else if (node.ProcessType == ProcessType.DepartStart)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTSTARTLINEAR);
					}
					else if (node.ProcessType == ProcessType.DepartVia)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTVIALINEAR);
					}
					else if (node.ProcessType == ProcessType.DepartEnd)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTENDLINEAR);
					}
					if (exportRule == null)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.LINEAR);
					}
					break;
				case MoveType.Circular:
					if (node.ProcessType == ProcessType.ProcStart)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSSTARTARC);
					}
					else if (node.ProcessType == ProcessType.ProcVia)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSVIAARC);
					}
					else if (node.ProcessType == ProcessType.ProcEnd)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSENDARC);
					}
					else if (node.ProcessType == ProcessType.ApproachStart)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROSTARTARC);
					}
					else if (node.ProcessType == ProcessType.ApproachVia)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROVIAARC);
					}
					else if (node.ProcessType == ProcessType.ApproachEnd)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROENDARC);
					}
					else if (node.ProcessType == ProcessType.DepartStart)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTSTARTARC);
					}
					else if (node.ProcessType == ProcessType.DepartVia)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTVIAARC);
					}
					else if (node.ProcessType == ProcessType.DepartEnd)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTENDARC);
					}
					if (exportRule == null)
					{
						exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.ARC);
					}
					break;
			}
			// Any other motion type, or a missing generic rule, leaves exportRule null and the
			// result empty.
			if (exportRule != null)
			{
				// One output line per instruction in the rule, in the rule's order.
				exportRule._instructions.ForEach(delegate (ExportInstruction Instruction)
				{
					instructionTextList.Add(node.CreateMoveInstrucionLine(_ruleLibrary, operationData, moveInstAtts, Instruction));
				});
			}
			return instructionTextList;
		}

		/// <summary>
		/// Fills motion placeholders first, each formatted from the node by
		/// WriteRapidFiles.FormatMovecode with the given attributes. UDE placeholders are filled
		/// second, from the node's UDE attribute list. Because the two passes run in this order,
		/// text inserted by the first pass can be matched by the second.
		/// </summary>
		private static string CreateMoveInstrucionLine(this RobotInstructionNode node, ExportRuleLibrary _ruleLibrary, OperationData operationData, MoveInstAtts settings, ExportInstruction Instruction)
		{
			string insText = Instruction._Instruction;
			foreach (InstructionPara para in Instruction._paras)
			{
				insText = insText.Replace(para._paraStr, WriteRapidFiles.FormatMovecode(node, para._paraStr, settings));
			}
			foreach (InstructionPara para in Instruction._udeparas)
			{
				insText = insText.Replace(para._paraStr, ExportHelper.getValue(node.UDEAttList, para._behavior));
			}
			return insText;
		}

		/// <summary>
		/// Uses ABSJTARGETDEF for absolute-joint nodes and TARGETDEF otherwise. It emits one line
		/// per rule instruction for each target, so n targets and a rule of k instructions give n*k
		/// lines grouped by target. With no rule the list stays empty.
		/// </summary>
		public static List<string> CreateTargetDefLines(this RobotInstructionNode inst, ExportRuleLibrary _ruleLibrary, OperationData operationData)
		{
			List<string> targetDefList = new List<string>();
			ExportRule exportRule = null;
			if (inst.MotionType == MoveType.AbsJoint)
			{
				exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.ABSJTARGETDEF);
			}
			else
			{
				exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.TARGETDEF);
			}
			foreach (RobotTarget target in inst.Targets)
			{
				if (exportRule != null)
				{
					exportRule._instructions.ForEach(delegate (ExportInstruction Instruction)
					{
						targetDefList.Add(target.CreateTargetDefLine(_ruleLibrary, Instruction, operationData.ExportName));
					});
				}
			}
			return targetDefList;
		}

		/// <summary>
		/// Picks the format per placeholder from the target's own instruction: joint values for
		/// AbsJoint, a target definition otherwise. The operation's export name is passed to both
		/// formatters.
		/// </summary>
		private static string CreateTargetDefLine(this RobotTarget target, ExportRuleLibrary _ruleLibrary, ExportInstruction Instruction, string operationName)
		{
			string insText = Instruction._Instruction;
			foreach (InstructionPara para in Instruction._paras)
			{
				// Reads the motion type from target.Instruction, not from the node passed to
				// CreateTargetDefLines, so the two could differ.
				if (target.Instruction.MotionType == MoveType.AbsJoint)
				{
					insText = insText.Replace(para._paraStr, WriteRapidFiles.FormateTargetIntoJoints(target, para._paraStr, operationName));
				}
				else
				{
					insText = insText.Replace(para._paraStr, WriteRapidFiles.FormateTargetDefcode(target, para._paraStr, operationName, 1));
				}
			}
			return insText;
		}
	}
}
