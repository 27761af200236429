// Stand-in for the host program: the plug state of a device as the host reports it; not part of
// the project.
namespace torneTec.Platform.DeviceInterfaceUtilities
{
  public enum PlugState { Unplugged, Plugged }
}
