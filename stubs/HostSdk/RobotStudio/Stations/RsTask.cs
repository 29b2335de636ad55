// Stand-in for the host program's SDK: a RAPID motion task with its robot, data declarations, targets and paths.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsTask : ProjectObject
    {
        // RAPID words the add-in writes itself; a name may not be one of them (any case).
        private static readonly string[] ReservedWords =
        {
            "MODULE", "ENDMODULE", "PROC", "ENDPROC", "PERS", "VAR", "CONST", "GOTO", "FOR", "ENDFOR", "TO", "FROM", "TRUE", "FALSE"
        };

        private RsToolData _activeTool;
        private RsWorkObject _activeWorkObject;

        // Host side (a controller creates its tasks).
        public RsTask(string name)
        {
            Name = name;
            DataDeclarations = new RsDataDeclarationCollection(this);
            Targets = new RsTargetCollection(this);
            PathProcedures = new RsPathProcedureCollection(this);
            InstructionDescriptions = new RsInstructionDescriptionCollection();
            EntryPoint = "main";
            Simulate = true;
        }

        // The task's robot (set by the station loader).
        public Mechanism Mechanism { get; set; }

        public RsDataDeclarationCollection DataDeclarations { get; private set; }

        public RsTargetCollection Targets { get; private set; }

        public RsPathProcedureCollection PathProcedures { get; private set; }

        public RsInstructionDescriptionCollection InstructionDescriptions { get; private set; }

        // Name of the procedure the task starts with when run.
        public string EntryPoint { get; set; }

        // Whether the task takes part in simulation.
        public bool Simulate { get; set; }

        public RsToolData ActiveTool
        {
            get { return _activeTool; }
            set
            {
                _activeTool = value;
                NotifyChanged();
            }
        }

        public RsWorkObject ActiveWorkObject
        {
            get { return _activeWorkObject; }
            set
            {
                _activeWorkObject = value;
                NotifyChanged();
            }
        }

        // RAPID naming: a letter first, then letters, digits or '_', at most 32 characters, no reserved word.
        public static bool IsValidRapidName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 32 || !IsAsciiLetter(name[0]))
            {
                return false;
            }
            foreach (char c in name)
            {
                if (!IsAsciiLetter(c) && !(c >= '0' && c <= '9') && c != '_')
                {
                    return false;
                }
            }
            return Array.IndexOf(ReservedWords, name.ToUpperInvariant()) < 0;
        }

        // baseName + separator + n, with the first n >= startIndex that names nothing in the task.
        public string GetValidRapidName(string baseName, string separator, int startIndex)
        {
            for (int n = startIndex; ; n++)
            {
                string name = baseName + separator + n;
                if (!IsNameUsed(name))
                {
                    return name;
                }
            }
        }

        public RsDataDeclaration[] FindDataDeclarationsByType(Type type)
        {
            List<RsDataDeclaration> found = new List<RsDataDeclaration>();
            foreach (RsDataDeclaration declaration in DataDeclarations)
            {
                if (type.IsInstanceOfType(declaration))
                {
                    found.Add(declaration);
                }
            }
            return found.ToArray();
        }

        // By RAPID data type name: tooldata, wobjdata, loaddata, robtarget (any case).
        public RsDataDeclaration[] FindDataDeclarationsByType(string rapidType)
        {
            List<RsDataDeclaration> found = new List<RsDataDeclaration>();
            foreach (RsDataDeclaration declaration in DataDeclarations)
            {
                if (string.Equals(declaration.RapidType, rapidType, StringComparison.OrdinalIgnoreCase))
                {
                    found.Add(declaration);
                }
            }
            return found.ToArray();
        }

        // The declaration of that name in that module (RAPID names ignore case), or null.
        public RsDataDeclaration FindDataDeclarationFromModuleScope(string name, string moduleName)
        {
            foreach (RsDataDeclaration declaration in DataDeclarations)
            {
                if (string.Equals(declaration.Name, name, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(declaration.ModuleName, moduleName, StringComparison.OrdinalIgnoreCase))
                {
                    return declaration;
                }
            }
            return null;
        }

        // The targets showing the robtarget of that name.
        public RsTarget[] FindTargetsByRobTarget(string robTargetName)
        {
            List<RsTarget> found = new List<RsTarget>();
            foreach (RsTarget target in Targets)
            {
                if (target.RobTarget != null && string.Equals(target.RobTarget.Name, robTargetName, StringComparison.OrdinalIgnoreCase))
                {
                    found.Add(target);
                }
            }
            return found.ToArray();
        }

        // Types of the external axes a..f (logical axes 7..12) of the task's units; Undefined where none.
        public JointType[] GetExternalAxisJointTypes()
        {
            JointType[] types = new JointType[6];
            foreach (RsMechanicalUnit unit in RsIrc5Controller.FindMechanicalUnitsByTask(this))
            {
                JointType[] unitTypes = unit.Mechanism.GetJointTypes();
                int[] axes = unit.GetLogicalAxis();
                for (int i = 0; i < axes.Length && i < unitTypes.Length; i++)
                {
                    if (axes[i] >= 7 && axes[i] <= 12)
                    {
                        types[axes[i] - 7] = unitTypes[i];
                    }
                }
            }
            return types;
        }

        // Sets external axes a..f (logical axes 7..12) on the task's units; 9E9 leaves an axis as it is.
        public void SetExternalAxisJointValues(double[] values)
        {
            foreach (RsMechanicalUnit unit in RsIrc5Controller.FindMechanicalUnitsByTask(this))
            {
                double[] joints = unit.Mechanism.GetJointValues();
                int[] axes = unit.GetLogicalAxis();
                bool changed = false;
                for (int i = 0; i < axes.Length && i < joints.Length; i++)
                {
                    int k = axes[i] - 7;
                    if (k >= 0 && k < values.Length && values[k] < 9e9)
                    {
                        joints[i] = values[k];
                        changed = true;
                    }
                }
                if (changed)
                {
                    unit.Mechanism.SetJointValues(joints, false);
                }
            }
        }

        private bool IsNameUsed(string name)
        {
            foreach (RsDataDeclaration declaration in DataDeclarations)
            {
                if (string.Equals(declaration.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            foreach (RsTarget target in Targets)
            {
                if (string.Equals(target.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return PathProcedures.Contains(name);
        }

        private static bool IsAsciiLetter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }
    }
}
