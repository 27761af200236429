/*
 * Exposes a device's CRC checksum switch as a property that a property grid and a COM automation
 * client can read and write, stored in the platform's "EnableCRC" device property as the integer 1
 * or 0. The public property goes through ReadEnableCRC and WriteEnableCRC, which delegate to the
 * DeviceExtensionBase given to the constructor, and turns a false result from them into a
 * COMException. The explicit IPmMeChecksumCalculation implementation hands calls to an STAInvoker
 * when it reports InvokeRequired, otherwise sets the automation flag for the call, so only
 * automated writes raise PropertyChanged.
 */
using System;
using System.ComponentModel;

using System.Runtime.InteropServices;

using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common.Resources;
using torneTec.PlatformObjects.ME.Resources;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.PlatformObjects.ME
{
  /// <summary>
  /// PmGSIChecksumCalculation class for XGRID devices providing platform management interfaces.
  /// </summary>
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [ComVisible(true)]
  [ComDefaultInterfaceAttribute(typeof(IPmMeChecksumCalculation))]
  public class PmGSIChecksumCalculation : IPmMeChecksumCalculation, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Device property holding the CRC switch; it is read back as an int where 0 means off and
        /// any other value means on.
        /// </summary>
        const string DEV_PROP_ENABLE_CRC = "EnableCRC";

    /// <summary>
    /// Every member except ChecksumAlgorithm dereferences this platform, so the constructor
    /// argument must not be null.
    /// </summary>
    private DeviceExtensionBase m_Platform;

    /// <summary>
    /// PmGSIChecksumCalculation Constructor.
    /// </summary>
    /// <param name="Platform">The platform instance.</param>
    public PmGSIChecksumCalculation(DeviceExtensionBase Platform)
    {
      m_Platform = Platform;
    }

    /// <summary>
    /// Returns the current calibration state of the device.
    /// </summary>
    [Browsable(false)]
    public PlatformCalibrationState CalibrationState
    {
      get
      {
        return m_Platform.CalibrationState;
      }
    }

    /// <summary>
    /// Indicates whether the checksum check is activated or deactivated.
    /// </summary>
    [LocalizableDescription("IDS_DESCRIPTION_Property_UseChecksumCalculation", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    [SortOrder(-1)]
    [HelpIDAttribute(50434051)]
    [DependencyInvokeBinding("CalibrationState", PlatformCalibrationState.psCalibrationStopped)]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_UseChecksumCalculation", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    public bool UseChecksumCalculation
    {
      get 
      {
                bool CRCState = false;
                bool res = ReadEnableCRC(out CRCState);

                if (!res)
                {
                    // A failed read becomes an exception rather than a default false, so callers
                    // cannot mistake a read failure for a disabled checksum.
                    throw new COMException(CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                }

                return CRCState;
      }
      set 
      {
        // Runs before the device write, so a failing calibration-state check stops the change
        // before the hardware value is touched.
        m_Platform.CheckCalibrationStateStopped();
                bool res = WriteEnableCRC(value);
                if (!res)
                {
                  throw new COMException(CommonResources.IDS_EXCEPT_PROP_WRITE_ERROR);
                }
                // Set by the explicit interface setter, so automated writes notify listeners while
                // direct writes, such as from the property grid, do not raise PropertyChanged
                // here.
                if (torneTec.Common.Automation.AutomationFlag.IsAutomated)
                {
                    UpdateXGridProperty("UseChecksumCalculation");
                }
            }
    }

    /// <summary>
    /// Returns the name of the checksum algorithm used to calculate the checksum.
    /// </summary>
    [LocalizableDescription("IDS_DESCRIPTION_Property_ChecksumAlgorithm", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    [SortOrder(-2)]
    [HelpIDAttribute(50434050)]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_ChecksumAlgorithm", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    public string ChecksumAlgorithm
    {
      get 
      {
        // Fixed text; the device is not queried for its algorithm.
        return "CRC_32";
      }
    }


    /// <summary>
    /// Returns the platform's success flag; CRCState stays false when the read fails, and on
    /// success any nonzero value, such as 2, maps to true.
    /// </summary>
    public Boolean ReadEnableCRC(out Boolean CRCState)
    {
      object DevicePropValue = null;
      Boolean ret = false;
      CRCState = false;

            ret = m_Platform.GetDevicePropertyValue(DEV_PROP_ENABLE_CRC, out DevicePropValue);
            if (ret)
            {
                CRCState = ((int)DevicePropValue == 0) ? false : true;
            }

      return ret;
    }

    public Boolean WriteEnableCRC(Boolean CRCState)
    {
      object DevicePropValue = null;
      Boolean ret = false;

      // Boxed as int 1 or 0, the same form the read path casts back.
      DevicePropValue = CRCState ? 1 : 0;

            ret = m_Platform.SetDevicePropertyValue(DEV_PROP_ENABLE_CRC, DevicePropValue);

      return ret;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Does nothing when no handler is attached.
    /// </summary>
    public void UpdateXGridProperty(string InterfacePropertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(InterfacePropertyName));
    }

    bool IPmMeChecksumCalculation.UseChecksumCalculation
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          // The name string must match the compiled name of this explicit accessor,
          // namespace-qualified interface name plus get_ prefix; renaming the interface or its
          // namespace makes CreateDelegate fail at runtime.
          torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> wrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmMeChecksumCalculation.get_UseChecksumCalculation");
          return m_STAInvoker.Call(wrapper);
        }
        else
        {
          // The using block clears the automation flag again on return or exception.
          using (new torneTec.Common.Automation.AutomationFlag(true))
          { return this.UseChecksumCalculation; }
        }               
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool> wrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.PlatformManagement.Automation.IPmMeChecksumCalculation.set_UseChecksumCalculation");
          m_STAInvoker.Call(wrapper, value);
        }

        else
        {
          using (new torneTec.Common.Automation.AutomationFlag(true))
          {
            // Automation writes can be vetoed through an AppDomain slot holding { false, message
            // }, which throws InvalidOperationException with that message; any other shape, a true
            // first element, or a non-string message lets the write proceed.
            object[] AutomationAllowed = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
            if ((AutomationAllowed != null) && AutomationAllowed.Length == 2 && AutomationAllowed[0] is bool && ((bool)AutomationAllowed[0]) == false)
            {
              string exceptionMessage = AutomationAllowed[1] as string;
              if (exceptionMessage != null)
              { throw new InvalidOperationException(exceptionMessage); }
            }
            this.UseChecksumCalculation = value;
          }
        }
      }
    }

    private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
   
  }
}
