// Stand-in for the host program: the wizard and platform-event interfaces the host defines for
// its platform objects; not part of the project.
using System;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
  public enum SupportedPages { MeasurementSetupAndCalibrationSetup }

  public enum WizardPurpose { ConnectionSetup, MeasurementSetup, CalibrationSetup }

  [AttributeUsage(AttributeTargets.Class)]
  public class WizardPagesAttribute : Attribute
  {
    public WizardPagesAttribute(SupportedPages Pages) { }
  }

  public interface IPlatformCalibration
  {
  }

  public interface IPlatformMeasurement
  {
  }

  public interface IConnectionEvents
  {
    event EventHandler<EventArgs> PlatformConnected;
    event EventHandler<EventArgs> PlatformDisconnected;
    event EventHandler<EventArgs> PlatformPlugged;
    event EventHandler<EventArgs> PlatformUnplugged;
  }

  public interface ICalibrationEvents
  {
    event EventHandler<EventArgs> PlatformOnlineCalibrationStarted;
    event EventHandler<EventArgs> PlatformOnlineCalibrationStarting;
    event EventHandler<EventArgs> PlatformOnlineCalibrationStartingFailed;
    event EventHandler<EventArgs> PlatformOnlineCalibrationStopped;
  }

  public interface IMeasurementEvents
  {
    event EventHandler<EventArgs> PlatformMeasurementDataLost;
    event EventHandler<EventArgs> PlatformMeasurementStarted;
    event EventHandler<EventArgs> PlatformMeasurementStarting;
    event EventHandler<EventArgs> PlatformMeasurementStartingFailed;
    event EventHandler<EventArgs> PlatformMeasurementStopped;
  }
}
