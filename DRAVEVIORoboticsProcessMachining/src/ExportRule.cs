/*
 * Holds a named, versioned list of export rules. Each rule ties a behavior string to instruction
 * lists, and each instruction carries parameter lists. Copying and cloning go down this whole
 * tree, so a copy shares no rule, instruction or parameter objects with its source. Lookups
 * compare behavior strings exactly and return the first match.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class ExportRuleLibrary : ICloneable
    {
        /// <summary>
        /// Instruction library name
        /// </summary>
        public string _name;
        public double _version;
        public List<ExportRule> _rules = new List<ExportRule>();
        string _strControllerDir = "C:\\test";

        /// <summary>
        /// Read file to initialize data
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="strFile"></param>
        private void loadLibrary(string strPath, string strFile)
        {
            // The rules read by the builder are cloned, so this library shares no rule objects
            // with the builder's result.
            ExportRuleLibrary var = ExportRuleLibraryBuilder.BuildInitLibrary(strPath, strFile);
            _name = var._name;
            _version = var._version;
            foreach (ExportRule rule in var._rules)
            {
                // Loaded rules are added after any rules that are already in the list.
                _rules.Add(rule.Clone() as ExportRule);
            }
        }
        /// <summary>
        /// Constructor:Assign Zero, do not initialize values
        /// </summary>
        public ExportRuleLibrary()
        {
        }

        /// <summary>
        /// For instantiation, StrControllerDir is a is the controller dir
        /// </summary>
        public ExportRuleLibrary(string strControllerDir)
        {
            _strControllerDir = strControllerDir;
        }

        /// <summary>
        /// Constructor:Copy constructors
        /// </summary>
        /// <param name="oldLibrary"></param>
        public ExportRuleLibrary(ExportRuleLibrary oldLibrary, string NewName)
        {
            // Only the empty string keeps the old name. A null NewName fails this test, so the
            // copy gets a null name.
            if (NewName == string.Empty)
            {
                _name = oldLibrary._name;
            }
            else
            {
                _name = NewName;
            }
            // The copy constructor leaves _strControllerDir at its field initializer rather than
            // taking the source's value.
            _version = oldLibrary._version;
            foreach (ExportRule rule in oldLibrary._rules)
            {
                _rules.Add(rule.Clone() as ExportRule);
            }
        }
        /// <summary>
        /// Constructor,Initialize the repository, reads the specified file
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="strFileName"></param>
        public ExportRuleLibrary(string strPath, string strFileName)
        {
            // Any exception while loading is swallowed. A failure inside the builder leaves a null
            // name, version 0 and no rules.
            try
            {
                loadLibrary(strPath, strFileName);
            }
            catch { }
        }

        /// <summary>
        /// Copy renames the new library, while Clone passes an empty name and so keeps the source
        /// name.
        /// </summary>
        public ExportRuleLibrary Copy(string NewName)
        {
            ExportRuleLibrary var = new ExportRuleLibrary(this, NewName);
            return var;
        }
        #region ICloneable Members
        public object Clone()
        {
            return new ExportRuleLibrary(this, string.Empty);
        }

        #endregion

        /// <summary>
        /// Search export rule according to behavior
        /// </summary>
        /// <param name="Behavior"></param>
        /// <returns></returns>
        public ExportRule SearchRules(e_CNCBehavior Behavior)
        {
            if (_rules.Count > 0)
            {
                // Clockwise and counter-clockwise arcs share one rule: CW_ARC is folded to ARC and
                // looked up under the key "ARC".
                if(Behavior == e_CNCBehavior.CCW_ARC || Behavior == e_CNCBehavior.CW_ARC)
                {
                    Behavior = e_CNCBehavior.ARC;
                }
                string keyName = Behavior.ToString();
                foreach (ExportRule rule in _rules)
                {
                    // string.Equals is ordinal and case-sensitive, and when several rules share a
                    // behavior only the first is ever returned.
                    if (string.Equals(keyName, rule._behavior))
                        return rule;
                }
            }
            return null;
        }

        /// <summary>
        /// The raw string is matched without the arc folding that SearchRules does.
        /// </summary>
        public ExportRule SearchUDERules(string Behavior)
        {
            if (_rules.Count > 0)
            {
                foreach (ExportRule rule in _rules)
                {
                    if (string.Equals(Behavior, rule._behavior))
                        return rule;
                }
            }
             return null;
        }

        /// <summary>
        /// how many match the behavior
        /// </summary>
        /// <param name="Behavior"></param>
        /// <returns></returns>
        public int GetInstructionNum(e_CNCBehavior Behavior)
        {
            // Returns 0 both when no rule matches and when the rule has no instruction list.
            ExportRule rule = SearchRules(Behavior);
            if (rule != null && rule._instructions != null)
                return rule._instructions.Count;
            return 0;
        }

        public bool GetReloadFlag()
        {
            ExportRule rule = SearchRules(e_CNCBehavior.EXPORTTYPE);
            // Reload is on only when the EXPORTTYPE rule's name is exactly "Reload", with case
            // counted.
            if (rule != null && rule._name == "Reload")
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
    }


    [Serializable]
    public class ExportRule : ICloneable
    {
        /// <summary>
        /// default constructor
        /// </summary>
        private ExportRule()
        {
        }
        /// <summary>
        /// behavior
        /// </summary>
        /// <param name="behavior">behavior</param>
        /// <param name="name">name</param>
        public ExportRule(string behavior, string name)
        {
            _behavior = behavior;
            _name = name;
        }
        /// <summary>
        /// copy construct
        /// </summary>
        /// <param name="oldRule">the old SaveRule</param>
        /// <param name="behavior">the new behavior</param>
        public ExportRule(ExportRule oldRule, string behavior)
        {
            // Only the empty string keeps the old behavior. A null behavior reaches ToString and
            // throws NullReferenceException.
            if (behavior == string.Empty)
            {
                _behavior = oldRule._behavior;
            }
            else
            {
                _behavior = behavior.ToString();
            }
            _name = oldRule._name;
            // Both instruction lists are deep-copied, so the source rule's lists must not be null.
            foreach (ExportInstruction inst in oldRule._instructions)
            {
                _instructions.Add(inst.Clone() as ExportInstruction);
            }
            foreach (ExportInstruction inst in oldRule._UDEinstructions)
            {
                _UDEinstructions.Add(inst.Clone() as ExportInstruction);
            }
        }
        #region ICloneable Members
        public object Clone()
        {
            return new ExportRule(this, string.Empty);
        }
        #endregion
        /// <summary>
        /// the behavior of rule
        /// </summary>
        public string _behavior;
        /// <summary>
        /// the name of rule
        /// </summary>
        public string _name;
        /// <summary>
        /// the result instruction of rule
        /// </summary>
        public List<ExportInstruction> _instructions = new List<ExportInstruction>();

        public List<ExportInstruction> _UDEinstructions = new List<ExportInstruction>();

    }
    [Serializable]
    public class ExportInstruction : ICloneable
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        private ExportInstruction()
        {
        }
        public ExportInstruction(string name, string Instruction)
        {
            _name = name;
            _Instruction = Instruction;
        }
        public ExportInstruction(ExportInstruction oldRule, string name)
        {
            // Unlike the rule's copy constructor, null is treated the same as empty here and keeps
            // the old name.
            if (string.IsNullOrEmpty(name))
            {
                _name = oldRule._name;
            }
            else
            {
                _name = name.ToString();
            }
            _Instruction = oldRule._Instruction;
            foreach (InstructionPara para in oldRule._paras)
            {
                _paras.Add(para.Clone() as InstructionPara);
            }
            foreach (InstructionPara para in oldRule._udeparas)
            {
                _udeparas.Add(para.Clone() as InstructionPara);
            }
        }
        #region ICloneable Members
        /// <summary>
        /// Passing its own name takes the explicit-name branch with the same value, so the copy's
        /// name is unchanged.
        /// </summary>
        public object Clone()
        {
            return new ExportInstruction(this, _name);
        }
        #endregion
        /// <summary>
        /// Name
        /// </summary>
        public string _name;
        /// <summary>
        /// Instruction
        /// </summary>
        public string _Instruction;
        /// <summary>
        /// all kinds of parameters，％P expression
        /// </summary>
        public List<InstructionPara> _paras = new List<InstructionPara>();
        public List<InstructionPara> _udeparas = new List<InstructionPara>();
        /// <summary>
        /// Get the specified title path parameters
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public InstructionPara SearchParas(e_CNCBehavior Name)
        {
            // Only _paras is searched; parameters in _udeparas are never returned here.
            if (_paras.Count > 0)
            {
                string keyName = Name.ToString();
                foreach (InstructionPara para in _paras)
                {
                    if (string.Equals(keyName, para._behavior))
                        return para;
                }
            }
            return null;
        }
    }
    [Serializable]
    public class InstructionPara : ICloneable
    {
        /// <summary>
        /// default constructor
        /// </summary>
        private InstructionPara()
        {
        }
        /// <summary>
        /// High-speed parameters table
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="behavior"></param>
        /// <param name="paraStr"></param>
        public InstructionPara(string keyword, string behavior, string paraStr)
        {
            _keyWord = keyword;
            _behavior = behavior;
            _paraStr = paraStr;
        }
        #region ICloneable Members
        public object Clone()
        {
            // Strings are immutable, so copying the three references gives an independent
            // parameter.
            return new InstructionPara(_keyWord, _behavior, _paraStr);
        }
        #endregion
        /// <summary>
        /// command
        /// </summary>
        public string _keyWord;
        /// <summary>
        /// behavior
        /// </summary>
        public string _behavior;
        /// <summary>
        /// string para
        /// </summary>
        public string _paraStr;
    }
}
