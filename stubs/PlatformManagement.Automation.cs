// Stand-in for the host program: the automation interfaces and enums that the host publishes to
// scripts. Only the members the platform object implements or names; not part of the project.
using System.Collections;
using torneTec.Platform.DeviceInterfaceUtilities;
using torneTec.PlatformManagement.Info;

namespace torneTec.PlatformManagement.Automation
{
  public enum GSIState { Undefined, gsRunOff, gsConnected }

  public enum ConnectionState { Disconnected, Connected }

  public enum PlatformCalibrationState { PlatformNotCalibrated, psCalibrationStopped, psCalibrationStarted }

  public enum PlatformProposedCalibrationState { NoProposal, ProposeOnlineCalibration }

  public enum MeasurementState { Stopped, Started }

  public enum PageConcept { NoPageConcept, WorkingAndReferencePage }

  public enum AutomaticReconnectBehavior { Off, On }

  public enum InitialPageType { WorkingPage, ReferencePage }

  public enum OnlineCalibrationBehavior { UseWorkingPage, UseReferencePage }

  public interface IPmGSIPlatform
  {
    IPmMeInterfaceSelection InterfaceSelection { get; }
    IPmGSIOverlayManagement OverlayManagement { get; }
    IPmGSIGeneralSettings GeneralSettings { get; }
    IPmGSISettings GSISettings { get; }
    string ECUImageFullPath { get; }
    string Name { get; }
    string DisplayName { get; }
    string UniqueName { get; }
    bool IsAssignable { get; }
    ConnectionState ConnectionState { get; }
    Capabilities Capabilities { get; }
    PlatformType Type { get; }
    PlatformCalibrationState CalibrationState { get; }
    PlatformProposedCalibrationState ProposedCalibrationState { get; }
    PlugState PlugState { get; }
    MeasurementState MeasurementState { get; }
    IPmMemorySegments MemorySegments { get; }
    GSIState ECUState { get; }
    string EPK_ECU { get; }
    PageConcept PageConcept { get; }
    string EPK_Image { get; }
    string EPK_A2L { get; }
    object VariableDescriptions { get; }
    object ActiveVariableDescription { get; }
    bool CanStartOnlineCalibration();
    bool CanStopOnlineCalibration();
    void StartOnlineCalibration();
    void StopOnlineCalibration();
    bool CanStartMeasurement();
    bool CanStopMeasurement();
    void StartMeasurement();
    void StopMeasurement();
    void Connect();
    void Disconnect();
  }

  public interface IPmGSISettings
  {
    IPmMeChecksumCalculation ChecksumCalculation { get; }
  }

  public interface IPmMeChecksumCalculation
  {
    bool UseChecksumCalculation { get; set; }
  }

  public interface IPmGSIGeneralSettings
  {
    bool LimitCalibrationAccess { get; set; }
    bool ConfirmAutomaticPageSwitch { get; set; }
    bool VerifyPageConsistency { get; set; }
    InitialPageType InitialPage { get; set; }
    bool CrossRead { get; set; }
    OnlineCalibrationBehavior StartOnlineCalibrationBehavior { get; set; }
    OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior { get; set; }
    AutomaticReconnectBehavior AutomaticReconnectBehavior { get; set; }
    bool DisplayStatusInformation { get; set; }
    bool SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior);
    bool SupportsResumeOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior);
  }

  public interface IPmGSIOverlayManagement
  {
    bool UseOverlayManagement { get; set; }
    IPmGSIOverlayElements OverlayElements { get; }
  }

  public interface IPmGSIOverlayElements
  {
    int Count { get; }
    IEnumerator GetEnumerator();
    IPmGSIOverlayElement Item(object Index);
  }

  public interface IPmGSIOverlayElement
  {
    string Name { get; }
    bool Assigned { get; }
    int Size { get; }
    int StartAddress { get; }
    int EndAddress { get; }
  }

  public interface IPmMeInterfaceSelection
  {
  }

  public interface IPmMemorySegments
  {
  }
}
