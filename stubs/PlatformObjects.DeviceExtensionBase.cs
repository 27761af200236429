// Stand-in for the host program and its device: the base class the host gives every platform
// object. The device is played by a dictionary of device properties, and the connection,
// measurement and calibration states change as a device would report them. Not part of the
// project.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Platform.DeviceInterfaceUtilities;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Info;

namespace torneTec.PlatformObjects
{
  public abstract class DeviceExtensionBase : INotifyPropertyChanged
  {
    readonly Dictionary<string, object> m_DeviceProperties = new Dictionary<string, object>();
    readonly Guid m_DeviceGuid;
    readonly int m_SubModuleNumber;
    ConnectionState m_ConnectionState = ConnectionState.Disconnected;
    MeasurementState m_MeasurementState = MeasurementState.Stopped;
    PlatformCalibrationState m_CalibrationState = PlatformCalibrationState.PlatformNotCalibrated;

    protected DeviceExtensionBase()
    {
      m_DeviceGuid = GetDeviceGuid();
      m_SubModuleNumber = GetSubModuleNumber();
    }

    protected abstract Guid GetDeviceGuid();

    protected abstract int GetSubModuleNumber();

    public abstract PlatformType ProvidedPlatformType { get; }

    public event PropertyChangedEventHandler PropertyChanged;

    #region device properties

    public bool GetDevicePropertyValue(string Name, out object Value)
    {
      return m_DeviceProperties.TryGetValue(Name, out Value);
    }

    /// <summary>
    /// Stores the value; a property the device holds keeps its type, so a value of another type
    /// is refused.
    /// </summary>
    public bool SetDevicePropertyValue(string Name, object Value)
    {
      object old;
      if (m_DeviceProperties.TryGetValue(Name, out old) && old != null && Value != null && old.GetType() != Value.GetType())
        return false;
      m_DeviceProperties[Name] = Value;
      return true;
    }

    /// <summary>
    /// A value the host keeps for the platform, read from the device properties under its own name.
    /// </summary>
    T HostValue<T>(string Name, T Default)
    {
      object value;
      if (!GetDevicePropertyValue(Name, out value) || value == null)
        return Default;
      if (typeof(T).IsEnum)
        return (T)Enum.ToObject(typeof(T), value);
      return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
    }

    #endregion

    #region identity and host values

    public string Name
    {
      get { return ProvidedPlatformType.ToString(); }
    }

    public string UniqueName
    {
      get { return string.Format("{0}:{1}", m_DeviceGuid, m_SubModuleNumber); }
    }

    public PlatformType Type
    {
      get { return ProvidedPlatformType; }
    }

    public Capabilities Capabilities
    {
      get
      {
        return (this is IPlatformMeasurement ? Capabilities.Measurement : Capabilities.None)
          | (this is IPlatformCalibration ? Capabilities.Calibration : Capabilities.None);
      }
    }

    public string DisplayName { get { return HostValue("DisplayName", ""); } }
    public bool IsAssignable { get { return HostValue("IsAssignable", false); } }
    public PlugState PlugState { get { return HostValue("PlugState", PlugState.Unplugged); } }
    public PlatformProposedCalibrationState ProposedCalibrationState { get { return HostValue("ProposedCalibrationState", PlatformProposedCalibrationState.NoProposal); } }
    public object VariableDescriptions { get { return HostValue<object>("VariableDescriptions", null); } }
    public object ActiveVariableDescription { get { return HostValue<object>("ActiveVariableDescription", null); } }
    public virtual string TypeInternal { get { return HostValue("TypeInternal", ""); } }
    public virtual string ActiveVariableDescriptionInternal { get { return HostValue("ActiveVariableDescriptionInternal", ""); } }
    public virtual string ECUImageFullPath { get { return HostValue("ECUImageFullPath", ""); } }
    public virtual PageConcept PageConcept { get { return HostValue("PageConcept", PageConcept.NoPageConcept); } }
    public virtual string EPK_A2L { get { return HostValue("EPK_A2L", ""); } }
    public virtual string EPK_ECU { get { return HostValue("EPK_ECU", ""); } }
    public virtual string EPK_Image { get { return HostValue("EPK_Image", ""); } }

    #endregion

    #region states

    public ConnectionState ConnectionState
    {
      get { return m_ConnectionState; }
    }

    public MeasurementState MeasurementState
    {
      get { return m_MeasurementState; }
    }

    public PlatformCalibrationState CalibrationState
    {
      get { return m_CalibrationState; }
    }

    public void Connect()
    {
      m_ConnectionState = ConnectionState.Connected;
      m_CalibrationState = PlatformCalibrationState.psCalibrationStopped;
      (this as IConnectionDeviceEvents)?.OnPlatformConnected();
    }

    public void Disconnect()
    {
      if (CanStopMeasurement())
        StopMeasurement();
      if (CanStopOnlineCalibration())
        StopOnlineCalibration();
      m_ConnectionState = ConnectionState.Disconnected;
      m_CalibrationState = PlatformCalibrationState.PlatformNotCalibrated;
      (this as IConnectionDeviceEvents)?.OnPlatformDisconnected();
    }

    public bool CanStartMeasurement()
    {
      return m_ConnectionState == ConnectionState.Connected && m_MeasurementState == MeasurementState.Stopped;
    }

    public bool CanStopMeasurement()
    {
      return m_MeasurementState == MeasurementState.Started;
    }

    public void StartMeasurement()
    {
      Refuse(CanStartMeasurement(), "The measurement cannot be started.");
      IMeasurementDeviceEvents device = this as IMeasurementDeviceEvents;
      device?.OnPlatformMeasurementStarting();
      m_MeasurementState = MeasurementState.Started;
      device?.OnPlatformMeasurementStarted();
    }

    public void StopMeasurement()
    {
      Refuse(CanStopMeasurement(), "The measurement is not running.");
      m_MeasurementState = MeasurementState.Stopped;
      (this as IMeasurementDeviceEvents)?.OnPlatformMeasurementStopped();
    }

    public bool CanStartOnlineCalibration()
    {
      return m_CalibrationState == PlatformCalibrationState.psCalibrationStopped;
    }

    public bool CanStopOnlineCalibration()
    {
      return m_CalibrationState == PlatformCalibrationState.psCalibrationStarted;
    }

    public void StartOnlineCalibration()
    {
      Refuse(CanStartOnlineCalibration(), "The online calibration cannot be started.");
      ICalibrationDeviceEvents device = this as ICalibrationDeviceEvents;
      device?.OnPlatformOnlineCalibrationStarting();
      m_CalibrationState = PlatformCalibrationState.psCalibrationStarted;
      device?.OnPlatformOnlineCalibrationStarted();
    }

    public void StopOnlineCalibration()
    {
      Refuse(CanStopOnlineCalibration(), "The online calibration is not running.");
      m_CalibrationState = PlatformCalibrationState.psCalibrationStopped;
      (this as ICalibrationDeviceEvents)?.OnPlatformOnlineCalibrationStopped();
    }

    public void CheckCalibrationStateStopped()
    {
      Refuse(!CanStopOnlineCalibration(), "Not possible while the online calibration runs.");
    }

    static void Refuse(bool Allowed, string Message)
    {
      if (!Allowed)
        throw new InvalidOperationException(Message);
    }

    #endregion

    #region host calls

    public virtual object[] ProvideWizardPages(WizardPurpose Purpose, int CommandID)
    {
      return new object[0];
    }

    public virtual int OnSingleDevicePropertyChanged(string DevicePropertyName)
    {
      return 0;
    }

    public virtual int OnMultipleDevicePropertiesChanged(ref string[] DevicePropertyNames)
    {
      return 0;
    }

    protected int FireEvent(EventHandler<EventArgs> Handler)
    {
      Handler?.Invoke(this, EventArgs.Empty);
      return 0;
    }

    protected void Update(object Sender, string PropertyName)
    {
      PropertyChanged?.Invoke(Sender, new PropertyChangedEventArgs(PropertyName));
    }

    #endregion
  }
}
