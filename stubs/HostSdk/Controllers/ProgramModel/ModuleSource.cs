// Stand-in for the host program's SDK: the text of a RAPID module read into its name, routines and data declarations.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.Controllers.ProgramModel
{
    public class ModuleSource
    {
        private static readonly Regex ModuleLine = new Regex(@"^MODULE\s+(\w+)\s*(?:\(([^)]*)\))?", RegexOptions.IgnoreCase);
        private static readonly Regex RoutineLine = new Regex(@"^(?:LOCAL\s+)?(?:PROC|TRAP|FUNC\s+\w+)\s+(\w+)", RegexOptions.IgnoreCase);
        private static readonly Regex RoutineEnd = new Regex(@"^END(?:PROC|TRAP|FUNC)\b", RegexOptions.IgnoreCase);
        private static readonly Regex DeclarationStart = new Regex(@"^(?:(?:LOCAL|TASK)\s+)?(?:CONST|VAR|PERS)\s", RegexOptions.IgnoreCase);
        private static readonly Regex DeclarationText = new Regex(
            @"^(?:(?:LOCAL|TASK)\s+)?(CONST|VAR|PERS)\s+(\w+)\s+(\w+)\s*(?:\{[^}]*\})?\s*(?::=\s*(.*))?;$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public class Declaration
        {
            public string Storage { get; internal set; }

            public string TypeName { get; internal set; }

            public string Name { get; internal set; }

            public string Value { get; set; }

            public bool InRoutine { get; internal set; }
        }

        /// Reads a module file; throws when it holds no MODULE line.
        public ModuleSource(string text)
        {
            var code = new StringBuilder();
            var pending = new StringBuilder();
            bool inRoutine = false;
            foreach (string rawLine in text.Split('\n'))
            {
                string line = StripComment(rawLine).Trim();
                code.AppendLine(line);
                if (pending.Length > 0)
                {
                    pending.Append(' ').Append(line);
                    CloseDeclaration(pending, inRoutine);
                    continue;
                }
                Match match;
                if (Name == null && (match = ModuleLine.Match(line)).Success)
                {
                    Name = match.Groups[1].Value;
                    IsSystemModule = match.Groups[2].Value.IndexOf("SYSMODULE", StringComparison.OrdinalIgnoreCase) >= 0;
                }
                else if ((match = RoutineLine.Match(line)).Success)
                {
                    Routines.Add(match.Groups[1].Value);
                    inRoutine = true;
                }
                else if (RoutineEnd.IsMatch(line))
                {
                    inRoutine = false;
                }
                else if (DeclarationStart.IsMatch(line))
                {
                    pending.Append(line);
                    CloseDeclaration(pending, inRoutine);
                }
            }
            if (Name == null)
            {
                throw new FormatException("The file holds no MODULE line.");
            }
            Code = code.ToString();
        }

        public string Name { get; private set; }

        public bool IsSystemModule { get; private set; }

        /// The module's text without comments.
        public string Code { get; private set; }

        public List<string> Routines { get; } = new List<string>();

        public List<Declaration> Declarations { get; } = new List<Declaration>();

        private void CloseDeclaration(StringBuilder pending, bool inRoutine)
        {
            string text = pending.ToString();
            int end = StatementEnd(text);
            if (end < 0)
            {
                return;
            }
            pending.Clear();
            text = text.Substring(0, end + 1);
            Match match = DeclarationText.Match(text);
            if (match.Success)
            {
                Declarations.Add(new Declaration
                {
                    Storage = match.Groups[1].Value.ToUpperInvariant(),
                    TypeName = match.Groups[2].Value,
                    Name = match.Groups[3].Value,
                    Value = match.Groups[4].Success ? match.Groups[4].Value.Trim() : string.Empty,
                    InRoutine = inRoutine
                });
            }
        }

        private static int StatementEnd(string text)
        {
            bool inString = false;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '"')
                {
                    inString = !inString;
                }
                else if (text[i] == ';' && !inString)
                {
                    return i;
                }
            }
            return -1;
        }

        private static string StripComment(string line)
        {
            bool inString = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                {
                    inString = !inString;
                }
                else if (line[i] == '!' && !inString)
                {
                    return line.Substring(0, i);
                }
            }
            return line;
        }
    }
}
