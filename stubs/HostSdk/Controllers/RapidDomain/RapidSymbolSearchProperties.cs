// Stand-in for the host program's SDK: what a RAPID symbol search looks for.
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public class RapidSymbolSearchProperties
    {
        public SymbolTypes Types { get; set; }

        /// Only symbols named somewhere besides their declaration.
        public bool InUse { get; set; }

        /// Also data declared inside routines.
        public bool Recursive { get; set; }

        public SymbolSearchMethod SearchMethod { get; set; }

        public static RapidSymbolSearchProperties CreateDefault()
        {
            return new RapidSymbolSearchProperties
            {
                Types = SymbolTypes.Constant | SymbolTypes.Variable | SymbolTypes.Persistent,
                InUse = true,
                Recursive = false,
                SearchMethod = SymbolSearchMethod.Block
            };
        }

        public static RapidSymbolSearchProperties CreateDefaultForData(bool inUse)
        {
            RapidSymbolSearchProperties properties = CreateDefault();
            properties.InUse = inUse;
            properties.Recursive = true;
            return properties;
        }
    }
}
