// Stand-in for the host program's SDK (host-internal name): state of the station's link to its virtual controller.
namespace RobotStudio.API.Internal
{
    public enum ApiControllerConnectionState
    {
        Unavailable,
        Available
    }
}
