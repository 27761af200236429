// Stand-in for the host program: the general settings every platform object inherits from the
// host; not part of the project.
using System;
using System.ComponentModel;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;

namespace torneTec.Common.Tools
{
  public class GeneralSettingsBase : INotifyPropertyChanged
  {
    AutomaticReconnectBehavior m_AutomaticReconnectBehavior;
    bool m_ConfirmAutomaticPageSwitch;
    bool m_CrossRead;
    bool m_DisplayStatusInformation;
    InitialPageType m_InitialPage;
    OnlineCalibrationBehavior m_ResumeOnlineCalibrationBehavior;
    OnlineCalibrationBehavior m_StartOnlineCalibrationBehavior;
    bool m_VerifyPageConsistency;

    public GeneralSettingsBase(DeviceExtensionBase Platform)
    {
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public virtual AutomaticReconnectBehavior AutomaticReconnectBehavior
    {
      get { return m_AutomaticReconnectBehavior; }
      set { m_AutomaticReconnectBehavior = value; }
    }

    public virtual bool ConfirmAutomaticPageSwitch
    {
      get { return m_ConfirmAutomaticPageSwitch; }
      set { m_ConfirmAutomaticPageSwitch = value; }
    }

    public virtual bool CrossRead
    {
      get { return m_CrossRead; }
      set { m_CrossRead = value; }
    }

    public virtual bool DisplayStatusInformation
    {
      get { return m_DisplayStatusInformation; }
      set { m_DisplayStatusInformation = value; }
    }

    public virtual InitialPageType InitialPage
    {
      get { return m_InitialPage; }
      set { m_InitialPage = value; }
    }

    public virtual OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior
    {
      get { return m_ResumeOnlineCalibrationBehavior; }
      set { m_ResumeOnlineCalibrationBehavior = value; }
    }

    public virtual OnlineCalibrationBehavior StartOnlineCalibrationBehavior
    {
      get { return m_StartOnlineCalibrationBehavior; }
      set { m_StartOnlineCalibrationBehavior = value; }
    }

    public virtual bool VerifyPageConsistency
    {
      get { return m_VerifyPageConsistency; }
      set { m_VerifyPageConsistency = value; }
    }

    public bool SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior Behavior)
    {
      return Enum.IsDefined(typeof(OnlineCalibrationBehavior), Behavior);
    }

    public bool SupportsResumeOnlineCalibrationBehavior(OnlineCalibrationBehavior Behavior)
    {
      return Enum.IsDefined(typeof(OnlineCalibrationBehavior), Behavior);
    }

    protected void UpdateGridProperty(string PropertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
    }
  }
}
