// Stand-in for the host program's SDK: a controller user.
namespace DRAVEVIO.Robotics.Controllers
{
    public class UserInfo
    {
        public static readonly UserInfo DefaultUser = new UserInfo("Default User");

        private UserInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
