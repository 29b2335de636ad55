// Stand-in for the host program's SDK (host-internal name): look-ups of a station task's RAPID data.
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace RobotStudio.API.Internal
{
    public static class ControllerHelper
    {
        // Names of the task's data of RAPID type dataType (any case), in declaration order: only in
        // moduleName when given, only those procedureName's instructions name when given, and only
        // those some path procedure's instruction names when inUse.
        public static string[] GetDataNamesByDataType(RsTask task, string moduleName, string procedureName, string dataType, bool inUse)
        {
            List<string> names = new List<string>();
            foreach (RsDataDeclaration declaration in task.FindDataDeclarationsByType(dataType))
            {
                if ((moduleName != null && !string.Equals(declaration.ModuleName, moduleName, StringComparison.OrdinalIgnoreCase))
                    || (procedureName != null && !IsNamed(task, procedureName, declaration.Name))
                    || (inUse && !IsNamed(task, null, declaration.Name)))
                {
                    continue;
                }
                names.Add(declaration.Name);
            }
            return names.ToArray();
        }

        // Whether an instruction argument of the procedure (null: of any procedure) names the data.
        private static bool IsNamed(RsTask task, string procedureName, string dataName)
        {
            foreach (RsPathProcedure procedure in task.PathProcedures)
            {
                if (procedureName != null && !string.Equals(procedure.Name, procedureName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                foreach (RsInstruction instruction in procedure.Instructions)
                {
                    foreach (RsInstructionArgument argument in instruction.InstructionArguments)
                    {
                        if (string.Equals(argument.Value, dataName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
