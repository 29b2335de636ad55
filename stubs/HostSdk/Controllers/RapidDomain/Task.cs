// Stand-in for the host program's SDK: a RAPID task holding the modules loaded from files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Controllers.ProgramModel;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public class Task
    {
        private readonly List<Module> modules = new List<Module>();

        internal Task(string name)
        {
            Name = name;
            Enabled = true;
            Motion = true;
        }

        public string Name { get; private set; }

        /// The station's tasks are the tasks of its robots, so each one is a motion task.
        public bool Motion { get; private set; }

        public bool Enabled { get; set; }

        public Module[] GetModules()
        {
            return modules.ToArray();
        }

        /// Reads the module file; the module is known by the name on its MODULE line.
        public void LoadModuleFromFile(string path, RapidLoadMode mode)
        {
            var module = new Module(new ModuleSource(File.ReadAllText(path)));
            int index = modules.FindIndex(m => string.Equals(m.Name, module.Name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                modules.Add(module);
            }
            else if (mode == RapidLoadMode.Replace)
            {
                modules[index] = module;
            }
            else
            {
                throw new InvalidOperationException("Module " + module.Name + " is already loaded in task " + Name + ".");
            }
        }

        /// Unloads the program: every module that is not a system module.
        public void DeleteProgram()
        {
            modules.RemoveAll(m => !m.Source.IsSystemModule);
        }

        /// Data declarations whose type is dataType (any name when name is empty) matching the search properties.
        public RapidSymbol[] SearchRapidSymbol(RapidSymbolSearchProperties properties, string dataType, string name)
        {
            var found = new List<RapidSymbol>();
            foreach (Module module in modules)
            {
                foreach (ModuleSource.Declaration declaration in module.Source.Declarations)
                {
                    if ((declaration.InRoutine && !properties.Recursive)
                        || (properties.Types & StorageType(declaration.Storage)) == 0
                        || !string.Equals(declaration.TypeName, dataType, StringComparison.OrdinalIgnoreCase)
                        || (!string.IsNullOrEmpty(name) && !string.Equals(declaration.Name, name, StringComparison.OrdinalIgnoreCase))
                        || (properties.InUse && !IsInUse(declaration.Name)))
                    {
                        continue;
                    }
                    found.Add(new RapidSymbol(declaration));
                }
            }
            return found.ToArray();
        }

        public RapidData GetRapidData(RapidSymbol symbol)
        {
            return new RapidData(symbol.Declaration);
        }

        private static SymbolTypes StorageType(string storage)
        {
            switch (storage)
            {
                case "CONST":
                    return SymbolTypes.Constant;
                case "VAR":
                    return SymbolTypes.Variable;
                default:
                    return SymbolTypes.Persistent;
            }
        }

        /// In use: named somewhere in the task's modules besides its own declaration.
        private bool IsInUse(string symbolName)
        {
            var word = new Regex(@"\b" + Regex.Escape(symbolName) + @"\b", RegexOptions.IgnoreCase);
            return modules.Sum(m => word.Matches(m.Source.Code).Count) > 1;
        }
    }
}
