// Stand-in for the host program: the callbacks through which the device reports state changes to
// a platform object; not part of the project.
namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
  public interface IConnectionDeviceEvents
  {
    int OnPlatformConnected();
    int OnPlatformDisconnected();
    int OnPlatformPlugged();
    int OnPlatformUnplugged();
  }

  public interface ICalibrationDeviceEvents
  {
    int OnPlatformOnlineCalibrationStarted();
    int OnPlatformOnlineCalibrationStarting();
    int OnPlatformOnlineCalibrationStartingFailed();
    int OnPlatformOnlineCalibrationStopped();
  }

  public interface IMeasurementDeviceEvents
  {
    int OnPlatformMeasurementDataLost();
    int OnPlatformMeasurementStarted();
    int OnPlatformMeasurementStarting();
    int OnPlatformMeasurementStartingFailed();
    int OnPlatformMeasurementStopped();
  }
}
