// Stand-in for the host program's SDK: options of RAPID module loading and symbol search.
using System;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public enum RapidLoadMode
    {
        Add,
        Replace
    }

    [Flags]
    public enum SymbolTypes
    {
        Constant = 1,
        Variable = 2,
        Persistent = 4
    }

    /// Where a search starts; the task's block is the only scope a virtual task has.
    public enum SymbolSearchMethod
    {
        Block
    }
}
