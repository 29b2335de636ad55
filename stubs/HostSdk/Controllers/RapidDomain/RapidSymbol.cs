// Stand-in for the host program's SDK: a RAPID data symbol found by a symbol search.
using DRAVEVIO.Robotics.Controllers.ProgramModel;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public class RapidSymbol
    {
        internal RapidSymbol(ModuleSource.Declaration declaration)
        {
            Declaration = declaration;
        }

        internal ModuleSource.Declaration Declaration { get; private set; }

        public string Name
        {
            get { return Declaration.Name; }
        }
    }
}
