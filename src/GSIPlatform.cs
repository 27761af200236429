/*
 * Exposes a GSI device to a property grid, setup wizards and COM automation clients on top of
 * DeviceExtensionBase. The constructor builds the embedded objects for settings, memory segments,
 * interface selection and overlay management, each given this instance as owner, and the grid and
 * automation properties hand those same instances out. Device property change callbacks are
 * translated from device property names to grid property names and routed either to the overlay
 * management object or to the base Update. Every explicit IPmGSIPlatform member goes through
 * InvokeOnSTA, which re-dispatches to the owning thread through STAInvoker when required and
 * otherwise runs the body under an AutomationFlag. Connection, calibration and measurement
 * callbacks raise matching .NET events through base FireEvent.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;

using torneTec.PlatformObjects.Common;
using torneTec.PlatformObjects.ME;
using torneTec.PlatformObjects.UITypeEditors;
using IPlatformManagement = torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using torneTec.PlatformManagement.Info;
using torneTec.Platform.DeviceInterfaceUtilities;
using torneTec.Common.Automation;

namespace torneTec.PlatformObjects
{
  /// <summary>
  /// IPmGSIPlatform is the default COM interface, so its explicit members below are what automation
  /// clients reach first, while AutoDispatch also exposes the public class members.
  /// </summary>
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [ComVisible(true)]
  [ComDefaultInterface(typeof(IPmGSIPlatform))]
  [IPlatformManagement.WizardPages(SupportedPages.MeasurementSetupAndCalibrationSetup)]
  public class GSIPlatform : DeviceExtensionBase, IPmGSIPlatform, IPlatformCalibration, IPlatformMeasurement,
    IConnectionEvents,
    ICalibrationEvents,
    IMeasurementEvents,
    IConnectionDeviceEvents,
    ICalibrationDeviceEvents,
    IMeasurementDeviceEvents

  {
    #region private/protected members

    /// <summary>
    /// Each NAMESPACE and ASSEMBLY pair gives the resource base name and assembly that the
    /// Localizable attributes below use to look up category, display name and description strings.
    /// </summary>
    public const string RESOURCES_NAMESPACE = "torneTec.PlatformObjects.ME.Resources.MeResources";
    public const string RESOURCES_ASSEMBLY = "torneTec.PlatformBase";
    public const string COMMON_RESOURCES_NAMESPACE = "torneTec.PlatformObjects.Common.Resources.CommonResources";
    public const string COMMON_RESOURCES_ASSEMBLY = "torneTec.PlatformBase";
    public const string GENERAL_SETTINGS_RESOURCES_NAMESPACE = "torneTec.PlatformObjects.Common.Resources.CommonResources";
    public const string GENERAL_SETTINGS_RESOURCES_ASSEMBLY = "torneTec.PlatformBase";

    /// <summary>
    /// Created once in the constructor and never replaced; the MemorySegments getter refreshes its
    /// collection before handing it out.
    /// </summary>
    PmMemorySegments m_MemorySegments;

    /// <summary>
    /// gsi settings device properties
    /// </summary>
    const string DEV_PROP_HARDWARE_STATE = "ECUState";
    /// <summary>
    /// embedded settings
    /// </summary>
    PmGSISettings m_GSISettings;
    /// <summary>
    /// embedded settings
    /// </summary>
    PmGSIGeneralSettings m_GeneralSettings;
    /// <summary>
    /// Embedded settings
    /// </summary>
    PmMeInterfaceSelection m_InterfaceSelection;
    /// <summary>
    /// Embedded settings for overlayManagement
    /// </summary>
    PmGSIOverlayManagement m_OverlayManagement;
    /// <summary>
    /// dispatches automation calls to the owning thread
    /// </summary>
    STAInvoker m_STAInvoker = new STAInvoker();

    #region helpers

    /// <summary>
    /// The same instance is returned each time, but its list of available interfaces is refreshed
    /// first, so both InterfaceSelection properties always report the current interfaces.
    /// </summary>
    PmMeInterfaceSelection GetInterfaceSelection()
    {
      m_InterfaceSelection.UpdateAvailableInterfaces();
      return m_InterfaceSelection;
    }

    #endregion
    #endregion

    #region constructor

    /// <summary>
    /// Each embedded object receives this platform as owner. If the base constructor calls
    /// GetDeviceGuid and GetSubModuleNumber, as their comments state, those overrides run before
    /// these fields are set, so they must not use them.
    /// </summary>
    public GSIPlatform()
    {
      m_MemorySegments = new PmMemorySegments(this);
      m_GSISettings = new PmGSISettings(this);
      m_GeneralSettings = new PmGSIGeneralSettings(this);
      m_InterfaceSelection = new PmMeInterfaceSelection(this);
      m_OverlayManagement = new PmGSIOverlayManagement(this);
    }

    #endregion

    #region Common/virtual members

    #region for the device

    /// <summary>
    /// is called in the constructor of the base class
    /// </summary>
    protected override Guid GetDeviceGuid()
    {

      // A fixed GUID; a new Guid is built on each call, but the value is always the same, so the
      // device identity stays stable.
      return new Guid("8CBA31D7-C7DD-4A58-AF81-CBCD129092C7");
    }

    public override PlatformType ProvidedPlatformType
    {
      get { return PlatformType.GSIPlatform; }
    }

    /// <summary>
    /// called in the constructor of the base class
    /// </summary>
    protected override int GetSubModuleNumber()
    {
      // Constant sub-module number reported to the base class; it does not depend on any state of
      // this instance.
      return 100;
    }
    /// <summary>
    /// generate the object dependent wizard pages
    /// </summary>
    public override object[] ProvideWizardPages(WizardPurpose Purpose, int CommandID)
    {
      object[] ret = null;
      // ConnectionSetup and one calibration command get device-specific pages; every other purpose
      // gets exactly the base pages.
      switch (Purpose)
      {
        case WizardPurpose.ConnectionSetup:
          {
            ret = base.ProvideWizardPages(Purpose, CommandID);

            // add the device specific pages
            object[] devSpecificPages = new object[ret.Length + 1];
            // The interface selection page is put first and the base pages are shifted back by
            // one. For example, two base pages give a three-element array: [0] is the selection
            // page, [1] is ret[0] and [2] is ret[1].
            ME.DSMEInterfaceSelectionWizardPage devSpecificPage =
              new torneTec.PlatformObjects.ME.DSMEInterfaceSelectionWizardPage(m_InterfaceSelection);

            devSpecificPages[0] = devSpecificPage;
            for (int j = 1; j < devSpecificPages.Length; j++)
            {
              devSpecificPages[j] = ret[j - 1];
            }
            return devSpecificPages;
          }
        case WizardPurpose.CalibrationSetup:
          // Purpose is already CalibrationSetup here, so only CommandID decides. Command 41028
          // gets a single memory segments control, filled through the MemorySegments property so
          // the collection is refreshed first; any other command falls back to the base pages.
          if (WizardPurpose.CalibrationSetup == Purpose && 41028 == CommandID)
          {
            Controls.MemorySegmentsControl memorySegmentsControl = new Controls.MemorySegmentsControl();
            memorySegmentsControl.InitData(MemorySegments);
            ret = new object[] { memorySegmentsControl };
          }
          else
          {
            ret = base.ProvideWizardPages(Purpose, CommandID);
          }
          break;
        default:
          ret = base.ProvideWizardPages(Purpose, CommandID);
          break;
      }

      return ret;
    }

    #endregion

    #region Hardware state

    /// <summary>
    /// Returns false and leaves HardwareState at Undefined when the device property can't be read.
    /// Otherwise the boxed value is unboxed to GSIState, which throws InvalidCastException if the
    /// box holds a type other than GSIState or its underlying type.
    /// </summary>
    public bool ReadHardwareState(out GSIState HardwareState)
    {
      object oVal = null;
      bool bRet = false;

      // initialize the value
      HardwareState = GSIState.Undefined;

      // Read the device property
      bRet = GetDevicePropertyValue(DEV_PROP_HARDWARE_STATE, out oVal);
      if (bRet)
      {
        // value could be read, set the return value
        HardwareState = (GSIState)oVal;
      }

      return bRet;
    }

    #endregion
    #region Properties acessed from frame work

    /// <summary>
    /// Updates an XGrid property
    /// </summary>
    public void UpdateXGridProperty(string InterfacePropertyName)
    {
      // The two overlay property names are refreshed by the overlay management object; every other
      // name goes to the base Update with this platform as source.
      switch (InterfacePropertyName)
      {
        case "UseOverlayManagement" :
        case "OverlayElements":
          m_OverlayManagement.UpdateXGridProperty(InterfacePropertyName);
          break;
        default:
          // call default method
          base.Update(this, InterfacePropertyName);
          break;
      }
    }

    /// <summary>
    /// Maps the occured Device Property name to the correspondent Interface Object Property anme, which is used in the Property Grid
    /// </summary>
    /// <param name="DevicePropertyName">Name of device property occured in a call back call</param>
    /// <returns>Interface Object Name</returns>
    public string DevicePropertyNameToInterfacePropertyName(string DevicePropertyName)
    {
      // An unmapped device property gives an empty string, which both change callbacks treat as
      // "nothing to refresh". For example, "GSIOverlayCount" maps to "OverlayElements", which
      // UpdateXGridProperty routes to the overlay management object.
      string ret = "";
      switch (DevicePropertyName)
      {
        case DEV_PROP_HARDWARE_STATE:
          ret = "ECUStateForPropertyGrid";
          break;
        case "GSIOverlayManagement":
          ret = "UseOverlayManagement";
          break;
        case "GSIOverlayCount":
          ret = "OverlayElements";
          break;
        default:
          ret = "";
          break;
      }
      return ret;
    }

    /// <summary>
    /// Is called when a device property from device occurs
    /// </summary>
    /// <param name="DevicePropertyName">Name of the changed device property</param>
    public override int OnSingleDevicePropertyChanged(string DevicePropertyName)
    {
      // Trace: "ECUState" maps to "ECUStateForPropertyGrid", which is not an overlay name, so
      // base.Update refreshes the LED row. The return value is always 0.
      string propName = DevicePropertyNameToInterfacePropertyName(DevicePropertyName);
      if ("" != propName)
      {
        UpdateXGridProperty(propName);
      }
      return 0;
    }

    /// <summary>
    /// Is called when a group of device properties from device occurs.
    /// </summary>
    /// <param name="DevicePropertyNames">Array with names of the changed device properties</param>
    public override int OnMultipleDevicePropertiesChanged(ref string[] DevicePropertyNames)
    {
      // Each name is mapped on its own and unmapped names are skipped, so a name listed twice is
      // refreshed twice. The array is only read, never changed. An empty array does nothing and
      // still returns 0.
      foreach (string DevicePropertyName in DevicePropertyNames)
      {
        string propName = DevicePropertyNameToInterfacePropertyName(DevicePropertyName);
        if ("" != propName)
        {
          UpdateXGridProperty(propName);
        }
      }
      return 0;
    }

    #endregion
    #endregion

    #region PropertyGrid Properties

    #region METypedIN5ExtBase Overrides

    /// <summary>
    /// This override and the ones below return the base value unchanged; they exist only to carry
    /// Browsable(true), which makes the inherited properties visible in the grid.
    /// </summary>
    [Browsable(true)]
    public override string TypeInternal
    {
      get
      {
        return base.TypeInternal;
      }
    }

    [Browsable(true)]
    public override string ActiveVariableDescriptionInternal
    {
      get
      {
        return base.ActiveVariableDescriptionInternal;
      }
    }

    [Browsable(true)]
    public override string ECUImageFullPath
    {
      get
      {
        return base.ECUImageFullPath;
      }
    }

    [Browsable(true)]
    public override PageConcept PageConcept
    {
      get
      {
        return base.PageConcept;
      }
    }

    [Browsable(true)]
    public override string EPK_A2L
    {
      get
      {
        return base.EPK_A2L;
      }
    }

    [Browsable(true)]
    public override string EPK_ECU
    {
      get
      {
        return base.EPK_ECU;
      }
    }

    [Browsable(true)]
    public override string EPK_Image
    {
      get
      {
        return base.EPK_Image;
      }
    }

    #endregion

    /// <summary>
    /// Hidden from the grid, where ECUStateForPropertyGrid shows it instead. Unlike
    /// ReadHardwareState, a failed read throws a COMException carrying a resource message rather
    /// than returning Undefined.
    /// </summary>
    [Browsable(false)]
    public GSIState ECUState
    {
      get
      {
        GSIState HardwareState = GSIState.Undefined;
        bool bRet = false;

        bRet = ReadHardwareState(out HardwareState);
        if (!bRet)
        {
          throw new COMException(Common.Resources.CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
        }

        return HardwareState;
      }
    }


    /// <summary>
    /// this property is a proxy for the ECUState property, shown as LED in the property grid
    /// </summary>
    [LocalizableCategory("IDS_CATEGORY_COMMON", COMMON_RESOURCES_NAMESPACE, COMMON_RESOURCES_ASSEMBLY, 99000)]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_ECUState", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY)]
    [LocalizableDescription("IDS_DESCRIPTION_Property_ECUState", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY)]
    [HelpID(50368524)]
    [OwnerDrawCell(typeof(OwnerDrawLedCell))]
    [SortOrder(99150)]
    public torneTec.PlatformObjects.ME.GSIStateLED ECUStateForPropertyGrid
    {
      get
      {
        // A new LED wrapper is built on each read from the current state, so a failed hardware
        // read surfaces here as the COMException from ECUState.
        return new torneTec.PlatformObjects.ME.GSIStateLED(ECUState);
      }
    }

    /// <summary>
    /// Returns memory segments of the measurement and calibration mem
    /// </summary>
    [HelpID(50434049)]
    [SortOrder(99100)]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_MemorySegments", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY)]
    [LocalizableDescription("IDS_DESCRIPTION_Property_MemorySegments", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY)]
    [Editor(typeof(MemorySegmentsTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [DependencyInvokeBinding("CalibrationState", PlatformCalibrationState.PlatformNotCalibrated)]
    [Browsable(true)]
    [LocalizableCategory("IDS_CATEGORY_COMMON", COMMON_RESOURCES_NAMESPACE, COMMON_RESOURCES_ASSEMBLY, 99000)]
    public PmMemorySegments MemorySegments
    {
      get
      {
        // Refreshing before the return means the grid, the calibration wizard page and automation
        // callers all see the current segments through the same instance.
        m_MemorySegments.UpdateMemorySegmentsCollection();
        return m_MemorySegments;
      }
    }
    #region Categories

    [TypeConverter(typeof(ExpandableObjectConverter))]
    [LocalizableCategory("IDS_CATEGORY_GSISettings", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY, -3)]
    public PmGSISettings GSISettings
    {
      get
      {
        // The same instance that was created in the constructor; ExpandableObjectConverter shows
        // its members as a sub-tree in the grid.
        return m_GSISettings;
      }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    [LocalizableCategory("IDS_CATEGORY_GENERAL_SETTINGS", GENERAL_SETTINGS_RESOURCES_NAMESPACE, GENERAL_SETTINGS_RESOURCES_ASSEMBLY, -10000)]
    public PmGSIGeneralSettings GeneralSettings
    {
      get
      {
        // Sorting value -10000 in the category attribute places this category apart from the GSI
        // categories, which use -3 to -1.
        return m_GeneralSettings;
      }
    }

    #endregion

    #region Properties for MeasurementSetup and Connection Setup
      
    /// <summary>
    /// Hidden twin of InterfaceSelectionForPropertyGrid; both return the same refreshed instance,
    /// but only the grid variant carries the editor, category and help attributes.
    /// </summary>
    [Browsable(false)]
    public PmMeInterfaceSelection InterfaceSelection
    {
      get
      {
        return GetInterfaceSelection();
      }
    }

    [DependencyInvokeBinding("ConnectionState", ConnectionState.Disconnected)]
    [LocalizableCategory("IDS_CATEGORY_GSIInterfaceSelection", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY, -1)]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_GSIInterfaceSelection", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY)]
    [LocalizableDescription("IDS_DESCRIPTION_Property_GSIInterfaceSelection", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY)]
    [HelpID(50368516)]
    [Editor(typeof(DSMEInterfaceSelectionTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public PmMeInterfaceSelection InterfaceSelectionForPropertyGrid
    {
      get
      {
        // Going through GetInterfaceSelection refreshes the available interfaces each time the
        // grid reads the value.
        return GetInterfaceSelection();
      }
    }
    #endregion

    #region Properties for General measurement and calibration setup
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_OverlayManagement", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY)]
    [LocalizableDescription("IDS_DESCRIPTION_Property_OverlayManagement", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY)]
    [HelpID(50368525)]
    [LocalizableCategory("IDS_CATEGORY_OverlayManagement", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY, -2)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public PmGSIOverlayManagement OverlayManagement
    {
      get
      {
        // The constructor's instance; UpdateXGridProperty forwards the overlay property names to
        // it when their device properties change.
        return m_OverlayManagement;
      }
    }

    #endregion
    #endregion

    #region IPlatformConnection_Events interface Members

    #region API
    /// <summary>
    /// Raised by the On* connection callbacks below through base.FireEvent.
    /// </summary>
    public event EventHandler<EventArgs> PlatformConnected;
    public event EventHandler<EventArgs> PlatformDisconnected;
    public event EventHandler<EventArgs> PlatformPlugged;
    public event EventHandler<EventArgs> PlatformUnplugged;
    #endregion

    /// <summary>
    /// Each callback returns whatever base.FireEvent returns for its event, so the caller receives
    /// the base class's result code.
    /// </summary>
    public int OnPlatformConnected()
    {
      return base.FireEvent(PlatformConnected);
    }

    public int OnPlatformDisconnected()
    {
      return base.FireEvent(PlatformDisconnected);
    }

    public int OnPlatformPlugged()
    {
      return base.FireEvent(PlatformPlugged);
    }

    public int OnPlatformUnplugged()
    {
      return base.FireEvent(PlatformUnplugged);
    }
    #endregion

    #region IPlatformCalibration_Events interface Member
    #region API
    /// <summary>
    /// Calibration events, raised one-to-one by the On* calibration callbacks below.
    /// </summary>
    public event EventHandler<EventArgs> PlatformOnlineCalibrationStarted;
    public event EventHandler<EventArgs> PlatformOnlineCalibrationStarting;
    public event EventHandler<EventArgs> PlatformOnlineCalibrationStartingFailed;
    public event EventHandler<EventArgs> PlatformOnlineCalibrationStopped;
    #endregion

    /// <summary>
    /// Started, Starting, StartingFailed and Stopped each raise only their own event; this class
    /// does not check any order between them.
    /// </summary>
    public int OnPlatformOnlineCalibrationStarted()
    {
      return base.FireEvent(PlatformOnlineCalibrationStarted);
    }

    public int OnPlatformOnlineCalibrationStarting()
    {
      return base.FireEvent(PlatformOnlineCalibrationStarting);
    }

    public int OnPlatformOnlineCalibrationStartingFailed()
    {
      return base.FireEvent(PlatformOnlineCalibrationStartingFailed);
    }

    public int OnPlatformOnlineCalibrationStopped()
    {
      return base.FireEvent(PlatformOnlineCalibrationStopped);
    }
    #endregion
    #region IPlatformMeasurement_Events interface Member
    #region API
    /// <summary>
    /// Measurement events, raised one-to-one by the On* measurement callbacks below.
    /// </summary>
    public event EventHandler<EventArgs> PlatformMeasurementDataLost;
    public event EventHandler<EventArgs> PlatformMeasurementStarted;
    public event EventHandler<EventArgs> PlatformMeasurementStarting;
    public event EventHandler<EventArgs> PlatformMeasurementStartingFailed;
    public event EventHandler<EventArgs> PlatformMeasurementStopped;

    #endregion

    /// <summary>
    /// Like the other callbacks, this only raises the event and returns the result of
    /// base.FireEvent.
    /// </summary>
    public int OnPlatformMeasurementDataLost()
    {
      return base.FireEvent(PlatformMeasurementDataLost);
    }

    public int OnPlatformMeasurementStarted()
    {
      return base.FireEvent(PlatformMeasurementStarted);
    }

    public int OnPlatformMeasurementStarting()
    {
      return base.FireEvent(PlatformMeasurementStarting);
    }

    public int OnPlatformMeasurementStartingFailed()
    {
      return base.FireEvent(PlatformMeasurementStartingFailed);
    }

    public int OnPlatformMeasurementStopped()
    {
      return base.FireEvent(PlatformMeasurementStopped);
    }

    #endregion

    #region IPmGSIPlatform Members

    /// <summary>
    /// Runs an automation call on the owning thread; otherwise executes it with the automation flag set
    /// </summary>
    /// <param name="MethodName">name of the explicit interface method that is re-invoked on the owning thread</param>
    /// <param name="Call">the actual implementation</param>
    T InvokeOnSTA<T>(string MethodName, Func<T> Call)
    {
      // When the caller is not on the owning thread, a delegate is bound to this instance by the
      // explicit member's metadata name, for example the interface's full name followed by
      // ".get_ECUState". STAInvoker runs that delegate on the owning thread, where the member
      // calls InvokeOnSTA again and runs its body once InvokeRequired is false. MethodName must
      // match both that name and the delegate signature exactly, or CreateDelegate fails. Call
      // itself is not used on this path.
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<T> wrapper = (STAInvoker.STACallWrapper<T>)Delegate.CreateDelegate(
          typeof(STAInvoker.STACallWrapper<T>), this, typeof(IPmGSIPlatform).FullName + "." + MethodName);
        return m_STAInvoker.Call<T>(wrapper);
      }
      T ret;
      // The flag object is disposed when Call ends, even if Call throws, so it covers exactly the
      // duration of the call.
      using (new AutomationFlag(true))
      {
        ret = Call();
      }
      return ret;
    }

    /// <summary>
    /// Runs an automation call without result on the owning thread; otherwise executes it with the automation flag set
    /// </summary>
    /// <param name="MethodName">name of the explicit interface method that is re-invoked on the owning thread</param>
    /// <param name="Call">the actual implementation</param>
    void InvokeOnSTA(string MethodName, Action Call)
    {
      // Same dispatch as the generic overload, but for members with no result, using
      // STACallWrapperVoid.
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapperVoid wrapper = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(
          typeof(STAInvoker.STACallWrapperVoid), this, typeof(IPmGSIPlatform).FullName + "." + MethodName);
        m_STAInvoker.Call(wrapper);
        return;
      }
      using (new AutomationFlag(true))
      {
        Call();
      }
    }

    IPmMeInterfaceSelection IPmGSIPlatform.InterfaceSelection
    {
      get
      {
        // Each explicit member passes its own accessor name ("get_" plus the property name) so a
        // re-dispatch resolves back to the same member. This one goes through the class property,
        // which refreshes the available interfaces.
        return InvokeOnSTA<IPmMeInterfaceSelection>("get_InterfaceSelection", () => InterfaceSelection);
      }
    }

    IPmGSIOverlayManagement IPmGSIPlatform.OverlayManagement
    {
      get
      {
        // Returns the constructor's overlay management instance, typed as its automation
        // interface.
        return InvokeOnSTA<IPmGSIOverlayManagement>("get_OverlayManagement", () => OverlayManagement);
      }
    }

    IPmGSIGeneralSettings IPmGSIPlatform.GeneralSettings
    {
      get
      {
        return InvokeOnSTA<IPmGSIGeneralSettings>("get_GeneralSettings", () => GeneralSettings);
      }
    }

    IPmGSISettings IPmGSIPlatform.GSISettings
    {
      get
      {
        // Returns the embedded GSI settings instance, which does not change after construction.
        return InvokeOnSTA<IPmGSISettings>("get_GSISettings", () => GSISettings);
      }
    }

    string IPmGSIPlatform.ECUImageFullPath
    {
      get
      {
        // Goes through the Browsable override, which returns the base value.
        return InvokeOnSTA<string>("get_ECUImageFullPath", () => ECUImageFullPath);
      }
    }

    string IPmGSIPlatform.Name
    {
      get
      {
        // Some members read base members directly and others read this class's properties; the
        // result is the same only where this class adds no override.
        return InvokeOnSTA<string>("get_Name", () => base.Name);
      }
    }

    string IPmGSIPlatform.DisplayName
    {
      get
      {
        return InvokeOnSTA<string>("get_DisplayName", () => DisplayName);
      }
    }

    string IPmGSIPlatform.UniqueName
    {
      get
      {
        return InvokeOnSTA<string>("get_UniqueName", () => UniqueName);
      }
    }

    bool IPmGSIPlatform.IsAssignable
    {
      get
      {
        // Reads the base value directly; this class adds no logic of its own here.
        return InvokeOnSTA<bool>("get_IsAssignable", () => base.IsAssignable);
      }
    }

    ConnectionState IPmGSIPlatform.ConnectionState
    {
      get
      {
        // Read from the base class on the owning thread; connection changes reach this class
        // through the connection callbacks above.
        return InvokeOnSTA<ConnectionState>("get_ConnectionState", () => base.ConnectionState);
      }
    }

    Capabilities IPmGSIPlatform.Capabilities
    {
      get
      {
        return InvokeOnSTA<Capabilities>("get_Capabilities", () => base.Capabilities);
      }
    }

    PlatformType IPmGSIPlatform.Type
    {
      get
      {
        return InvokeOnSTA<PlatformType>("get_Type", () => base.Type);
      }
    }

    PlatformCalibrationState IPmGSIPlatform.CalibrationState
    {
      get
      {
        // Reads CalibrationState as seen from this class, which the memory segments property is
        // bound to through DependencyInvokeBinding.
        return InvokeOnSTA<PlatformCalibrationState>("get_CalibrationState", () => CalibrationState);
      }
    }

    PlatformProposedCalibrationState IPmGSIPlatform.ProposedCalibrationState
    {
      get
      {
        return InvokeOnSTA<PlatformProposedCalibrationState>("get_ProposedCalibrationState", () => base.ProposedCalibrationState);
      }
    }

    PlugState IPmGSIPlatform.PlugState
    {
      get
      {
        // Plug changes reach this class through OnPlatformPlugged and OnPlatformUnplugged.
        return InvokeOnSTA<PlugState>("get_PlugState", () => base.PlugState);
      }
    }

    MeasurementState IPmGSIPlatform.MeasurementState
    {
      get
      {
        return InvokeOnSTA<MeasurementState>("get_MeasurementState", () => base.MeasurementState);
      }
    }

    IPmMemorySegments IPmGSIPlatform.MemorySegments
    {
      get
      {
        // Uses the class property, so the segments collection is refreshed before it is returned
        // to the automation client.
        return InvokeOnSTA<IPmMemorySegments>("get_MemorySegments", () => MemorySegments);
      }
    }

    GSIState IPmGSIPlatform.ECUState
    {
      get
      {
        // Can throw the COMException from ECUState when the hardware state can't be read, and the
        // exception then reaches the automation caller.
        return InvokeOnSTA<GSIState>("get_ECUState", () => ECUState);
      }
    }

    string IPmGSIPlatform.EPK_ECU
    {
      get
      {
        // Goes through the Browsable override, which returns the base value.
        return InvokeOnSTA<string>("get_EPK_ECU", () => EPK_ECU);
      }
    }

    PageConcept IPmGSIPlatform.PageConcept
    {
      get
      {
        return InvokeOnSTA<PageConcept>("get_PageConcept", () => PageConcept);
      }
    }

    string IPmGSIPlatform.EPK_Image
    {
      get
      {
        return InvokeOnSTA<string>("get_EPK_Image", () => EPK_Image);
      }
    }

    string IPmGSIPlatform.EPK_A2L
    {
      get
      {
        return InvokeOnSTA<string>("get_EPK_A2L", () => EPK_A2L);
      }
    }

    object IPmGSIPlatform.VariableDescriptions
    {
      get
      {
        // Returned as object, so the client sees whatever type the inherited VariableDescriptions
        // property holds.
        return InvokeOnSTA<object>("get_VariableDescriptions", () => VariableDescriptions);
      }
    }

    object IPmGSIPlatform.ActiveVariableDescription
    {
      get
      {
        return InvokeOnSTA<object>("get_ActiveVariableDescription", () => ActiveVariableDescription);
      }
    }

    bool IPmGSIPlatform.CanStartOnlineCalibration()
    {
      // The Can* queries forward to the base checks and report their result unchanged.
      return InvokeOnSTA<bool>("CanStartOnlineCalibration", () => base.CanStartOnlineCalibration());
    }

    bool IPmGSIPlatform.CanStopOnlineCalibration()
    {
      return InvokeOnSTA<bool>("CanStopOnlineCalibration", () => base.CanStopOnlineCalibration());
    }

    void IPmGSIPlatform.StartOnlineCalibration()
    {
      // The start and stop members return nothing; any failure reaches the caller as an exception
      // from the base call, and progress is reported through the calibration events above.
      InvokeOnSTA("StartOnlineCalibration", () => base.StartOnlineCalibration());
    }

    void IPmGSIPlatform.StopOnlineCalibration()
    {
      InvokeOnSTA("StopOnlineCalibration", () => base.StopOnlineCalibration());
    }

    bool IPmGSIPlatform.CanStartMeasurement()
    {
      // Measurement queries follow the same pattern as the calibration ones.
      return InvokeOnSTA<bool>("CanStartMeasurement", () => base.CanStartMeasurement());
    }

    bool IPmGSIPlatform.CanStopMeasurement()
    {
      return InvokeOnSTA<bool>("CanStopMeasurement", () => base.CanStopMeasurement());
    }

    void IPmGSIPlatform.StartMeasurement()
    {
      // Progress and failure of a measurement start are reported through the measurement events
      // above.
      InvokeOnSTA("StartMeasurement", () => base.StartMeasurement());
    }

    void IPmGSIPlatform.StopMeasurement()
    {
      InvokeOnSTA("StopMeasurement", () => base.StopMeasurement());
    }

    void IPmGSIPlatform.Connect()
    {
      // Connect and Disconnect forward to the base on the owning thread; the connection events
      // above report the outcome.
      InvokeOnSTA("Connect", () => base.Connect());
    }

    void IPmGSIPlatform.Disconnect()
    {
      InvokeOnSTA("Disconnect", () => base.Disconnect());
    }

    #endregion
  }
}
