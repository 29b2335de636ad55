// Stand-in for the host program's SDK: the controller's configuration domain (nothing in the add-in reads it).
namespace DRAVEVIO.Robotics.Controllers.ConfigurationDomain
{
    public class ConfigurationDatabase
    {
    }
}
