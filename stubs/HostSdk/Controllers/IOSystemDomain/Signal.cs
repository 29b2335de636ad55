// Stand-in for the host program's SDK: one controller I/O signal; its value is kept.
namespace DRAVEVIO.Robotics.Controllers.IOSystemDomain
{
    public class Signal
    {
        public string Name { get; internal set; }

        public float Value { get; set; }
    }
}
