/*
 * Exposes a platform's general settings both to a property grid and, through COM, to automation
 * clients. Two boolean settings live on the device as integer properties, and the Read/Write
 * helpers read and write them through m_Platform. The other settings come from GeneralSettingsBase
 * and are only re-declared as browsable. The explicit IPmGSIGeneralSettings members form the
 * automation path. Each one first hands the call to m_STAInvoker when it reports InvokeRequired,
 * and otherwise runs the class-level member inside an AutomationFlag scope. Every interface setter
 * also checks a ConfigurationAllowed slot in the current AppDomain, which can veto the write.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using torneTec.Common.Automation;
using torneTec.Common.Tools;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common.Resources;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;


namespace torneTec.PlatformObjects.ME
{
    /// <summary>
    /// Because ComDefaultInterface names IPmGSIGeneralSettings, COM clients bind by default to the
    /// explicit interface members further down. Those members carry the thread hand-off and the
    /// configuration check.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmGSIGeneralSettings))]
    public class PmGSIGeneralSettings : GeneralSettingsBase, IPmGSIGeneralSettings
    {
        /// <summary>
        /// These are the device property names passed to m_Platform.GetDevicePropertyValue and
        /// SetDevicePropertyValue. Both settings are stored as int: 0 means false, and true is
        /// written as 1.
        /// </summary>
        private const string DEV_PROP_LIMIT_CALIBRATION_ACCESS = "LimitCalibrationAccessToMemorySegments";
        private const string DEV_PROP_REGARD_HW_MEMORY_INFO = "RegardHardwareMemorySegmentsOnCalibrationAccess";

        /// <summary>
        /// This is the same object given to the base constructor. It is kept here because the
        /// Read/Write helpers call its device-property accessors.
        /// </summary>
        private DeviceExtensionBase m_Platform;

        /// <summary>
        /// One invoker per settings object. Every explicit interface member asks it whether the
        /// call has to be passed to it before any setting is touched.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();


        /// <summary>
        /// 	<para>
        /// 		Creates a settings object.
        /// 	</para>
        /// </summary>
        /// <param name="Platform">
        /// 	<para>
        /// 		Platform object that holds the settings object.
        /// 	</para>
        /// </param>
        /// <remarks>
        /// 	<para>
        /// 		This method creates a new <see cref="PmGSIGeneralSettings"/> object and stores a reference to the <paramref name="Platform"/> object.
        /// 	</para>
        /// </remarks>
        public PmGSIGeneralSettings(DeviceExtensionBase Platform) : base(Platform)
        {
            m_Platform = Platform;
        }

        /// <summary>
        /// Success and value are reported separately. The return value is whatever
        /// GetDevicePropertyValue returns, and the out value only means something when that return
        /// is true.
        /// </summary>
        public bool ReadLimitCalibrationAccess(out bool LimitCalibrationAccessState)
        {
            object DevicePropValue = null;
            bool retVal = false;

            // Assigned before the call so the out parameter holds false if the read fails.
            LimitCalibrationAccessState = false;

            retVal = m_Platform.GetDevicePropertyValue(DEV_PROP_LIMIT_CALIBRATION_ACCESS, out DevicePropValue);

            if (retVal)
            {
                // The result is unboxed as int, so a boxed value of another type raises
                // InvalidCastException and a null value raises NullReferenceException. Zero reads
                // as false and any other int, for example 2, reads as true.
                LimitCalibrationAccessState = ((int)DevicePropValue == 0) ? false : true;
            }

            return retVal;
        }

        /// <summary>
        /// Same scheme as ReadLimitCalibrationAccess, applied to the hardware-memory-segment
        /// property. The out value defaults to false and is set only on a successful read.
        /// </summary>
        public bool ReadRegardHardwareMemoryInformation(out bool RegardHwMemoryInfoState)
        {
            object DevicePropValue = null;
            bool retVal = false;

            RegardHwMemoryInfoState = false;

            retVal = m_Platform.GetDevicePropertyValue(DEV_PROP_REGARD_HW_MEMORY_INFO, out DevicePropValue);

            if (retVal)
            {
                // Zero maps to false and every other int maps to true. The same unboxing limits
                // apply as for the calibration-access read.
                RegardHwMemoryInfoState = ((int)DevicePropValue == 0) ? false : true;
            }

            return retVal;
        }

        /// <summary>
        /// Converts the flag to the integer form the read side expects, so true becomes a boxed 1.
        /// The platform's success flag is returned without throwing, so the caller decides how to
        /// handle a failure.
        /// </summary>
        public bool WriteLimitCalibrationAccess(bool LimitCalibrationAccessState)
        {
            object DevicePropValue = null;
            bool retVal = false;

            DevicePropValue = (LimitCalibrationAccessState) ? 1 : 0;
            retVal = m_Platform.SetDevicePropertyValue(DEV_PROP_LIMIT_CALIBRATION_ACCESS, DevicePropValue);

            return retVal;
        }

        /// <summary>
        /// Mirror of WriteLimitCalibrationAccess for the hardware-memory-segment property; false is
        /// written as 0 and true as 1.
        /// </summary>
        public bool WriteRegardHardwareMemoryInformation(bool RegardHwMemoryInfoState)
        {
            object DevicePropValue = null;
            bool retVal = false;

            DevicePropValue = (RegardHwMemoryInfoState) ? 1 : 0;
            retVal = m_Platform.SetDevicePropertyValue(DEV_PROP_REGARD_HW_MEMORY_INFO, DevicePropValue);

            return retVal;
        }


        #region IPmGSIGeneralSettings Members

        /// <summary>
        /// The overrides in this region only forward to GeneralSettingsBase. The Browsable(true)
        /// attribute on each one makes the inherited setting appear in the property grid for this
        /// class.
        /// </summary>
        [Browsable(true)]
        public override AutomaticReconnectBehavior AutomaticReconnectBehavior
        {
            get
            {
                return base.AutomaticReconnectBehavior;
            }
            set
            {
                base.AutomaticReconnectBehavior = value;
            }
        }

        [Browsable(true)]
        public override bool ConfirmAutomaticPageSwitch
        {
            get
            {
                return base.ConfirmAutomaticPageSwitch;
            }
            set
            {
                base.ConfirmAutomaticPageSwitch = value;
            }
        }

        [Browsable(true)]
        public override bool CrossRead
        {
            get
            {
                return base.CrossRead;
            }
            set
            {
                base.CrossRead = value;
            }
        }

        [Browsable(true)]
        public override bool DisplayStatusInformation
        {
            get
            {
                return base.DisplayStatusInformation;
            }
            set
            {
                base.DisplayStatusInformation = value;
            }
        }

        [Browsable(true)]
        public override InitialPageType InitialPage
        {
            get
            {
                return base.InitialPage;
            }
            set
            {
                base.InitialPage = value;
            }
        }

        /// <summary>
        /// This and StartOnlineCalibrationBehavior share the OnlineCalibrationBehavior type, but
        /// each forwards to its own base property.
        /// </summary>
        [Browsable(true)]
        public override OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior
        {
            get
            {
                return base.ResumeOnlineCalibrationBehavior;
            }
            set
            {
                base.ResumeOnlineCalibrationBehavior = value;
            }
        }

        [Browsable(true)]
        public override OnlineCalibrationBehavior StartOnlineCalibrationBehavior
        {
            get
            {
                return base.StartOnlineCalibrationBehavior;
            }
            set
            {
                base.StartOnlineCalibrationBehavior = value;
            }
        }

        [Browsable(true)]
        public override bool VerifyPageConsistency
        {
            get
            {
                return base.VerifyPageConsistency;
            }
            set
            {
                base.VerifyPageConsistency = value;
            }
        }

        /// <summary>
        /// Unlike the forwarded settings, this value is not held in the object. Every get and set
        /// goes to the device through ReadLimitCalibrationAccess and WriteLimitCalibrationAccess.
        /// </summary>
        [LocalizableDescription("IDS_DESCRIPTION_Property_LimitCalibrationAccess", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
        [HelpID(0x0300900E)]
        [LocalizableCategory("IDS_CATEGORY_GENERAL_SETTINGS", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", -10000)]
        [SortOrder(-10910)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_LimitCalibrationAccess", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
        public bool LimitCalibrationAccess
        {
            get
            {
                bool retVal = false;
                bool devPropValue = false;

                retVal = ReadLimitCalibrationAccess(out devPropValue);
                // A failed read becomes a COMException with a localized message. That way callers
                // never receive the helper's default false as if it were the device value.
                if (!(retVal)) throw new System.Runtime.InteropServices.COMException(CommonResources.IDS_EXCEPT_PROP_READ_ERROR);

                return devPropValue;
            }
            set
            {
                bool retVal = false;
                retVal = WriteLimitCalibrationAccess(value);
                // The throw comes before the grid refresh, so UpdateGridProperty runs only after
                // the device has accepted the new value.
                if (!(retVal)) throw new System.Runtime.InteropServices.COMException(CommonResources.IDS_EXCEPT_PROP_WRITE_ERROR);
                base.UpdateGridProperty("LimitCalibrationAccess");
            }
        }

        #region IPmGSIGeneralSettings Members

        /// <seealso cref="IPmGSIGeneralSettings.LimitCalibrationAccess"/>
        bool IPmGSIGeneralSettings.LimitCalibrationAccess
        {
            get
            {
                // When the invoker says the call must move, a delegate that re-enters this same
                // interface getter goes to m_STAInvoker.Call, and its result is returned
                // unchanged. The direct branch below runs when InvokeRequired is false.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> threadDelegate = new STAInvoker.STACallWrapper<bool>(() => ((IPmGSIGeneralSettings)this).LimitCalibrationAccess);
                    return m_STAInvoker.Call<bool>(threadDelegate);
                }

                // The AutomationFlag is disposed when the block ends, including when the
                // class-level getter throws its COMException.
                using (new AutomationFlag(true))
                {
                    return this.LimitCalibrationAccess;
                }
            }
            set
            {
                // Setters hand off the same way: value is passed to the delegate, then the method
                // returns at once so the write is not done a second time on this thread.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> threadDelegate = new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmGSIGeneralSettings)this).LimitCalibrationAccess = v);
                    m_STAInvoker.Call<bool>(threadDelegate, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    // A veto needs an object[] of exactly two elements whose first element is the
                    // bool false; the second element is then used as the exception message. For
                    // example, { false, "busy" } throws InvalidOperationException("busy"). By
                    // contrast, { false, null }, { true, "x" }, a three-element array or no data
                    // at all let the write go ahead.
                    object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (result != null && result.Length == 2 && result[0] is bool && !((bool)result[0]))
                    {
                        string reason = result[1] as string;
                        if (reason != null)
                            throw new InvalidOperationException(reason);
                    }
                    // Reached only after the check passes. This goes through the class-level
                    // property, which writes to the device and can still throw COMException if the
                    // platform refuses.
                    this.LimitCalibrationAccess = value;
                }
            }
        }

        /// <seealso cref="IPmGSIGeneralSettings.ConfirmAutomaticPageSwitch"/>
        bool IPmGSIGeneralSettings.ConfirmAutomaticPageSwitch
        {
            get
            {
                // Same hand-off-then-run pattern as LimitCalibrationAccess, but the class-level
                // member here is the inherited setting re-declared above, not a device property.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> threadDelegate = new STAInvoker.STACallWrapper<bool>(() => ((IPmGSIGeneralSettings)this).ConfirmAutomaticPageSwitch);
                    return m_STAInvoker.Call<bool>(threadDelegate);
                }

                using (new AutomationFlag(true))
                {
                    return this.ConfirmAutomaticPageSwitch;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // The lambda assigns through the interface again, so the hand-off path also
                    // passes through the veto check below.
                    STAInvoker.STACallWrapperVoid<bool> threadDelegate = new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmGSIGeneralSettings)this).ConfirmAutomaticPageSwitch = v);
                    m_STAInvoker.Call<bool>(threadDelegate, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    // This veto check is repeated word for word in every explicit setter of this
                    // region. Changing the slot name or its layout means changing all of them.
                    object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (result != null && result.Length == 2 && result[0] is bool && !((bool)result[0]))
                    {
                        string reason = result[1] as string;
                        if (reason != null)
                            throw new InvalidOperationException(reason);
                    }
                    this.ConfirmAutomaticPageSwitch = value;
                }
            }
        }

        /// <seealso cref="IPmGSIGeneralSettings.VerifyPageConsistency"/>
        bool IPmGSIGeneralSettings.VerifyPageConsistency
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Getters make no ConfigurationAllowed check; reads are never vetoed.
                    STAInvoker.STACallWrapper<bool> threadDelegate = new STAInvoker.STACallWrapper<bool>(() => ((IPmGSIGeneralSettings)this).VerifyPageConsistency);
                    return m_STAInvoker.Call<bool>(threadDelegate);
                }

                using (new AutomationFlag(true))
                {
                    return this.VerifyPageConsistency;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> threadDelegate = new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmGSIGeneralSettings)this).VerifyPageConsistency = v);
                    m_STAInvoker.Call<bool>(threadDelegate, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (result != null && result.Length == 2 && result[0] is bool && !((bool)result[0]))
                    {
                        string reason = result[1] as string;
                        if (reason != null)
                            throw new InvalidOperationException(reason);
                    }
                    // The inherited setter is called only after the veto check, inside the
                    // AutomationFlag scope.
                    this.VerifyPageConsistency = value;
                }
            }
        }

        /// <seealso cref="IPmGSIGeneralSettings.InitialPage"/>
        InitialPageType IPmGSIGeneralSettings.InitialPage
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // The generic arguments follow the property type, so the handed-off call
                    // returns InitialPageType rather than bool.
                    STAInvoker.STACallWrapper<InitialPageType> threadDelegate = new STAInvoker.STACallWrapper<InitialPageType>(() => ((IPmGSIGeneralSettings)this).InitialPage);
                    return m_STAInvoker.Call<InitialPageType>(threadDelegate);
                }

                using (new AutomationFlag(true))
                {
                    return this.InitialPage;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Here the void wrapper and Call are typed with InitialPageType so the enum
                    // value reaches the re-entered setter unchanged.
                    STAInvoker.STACallWrapperVoid<InitialPageType> threadDelegate = new STAInvoker.STACallWrapperVoid<InitialPageType>(v => ((IPmGSIGeneralSettings)this).InitialPage = v);
                    m_STAInvoker.Call<InitialPageType>(threadDelegate, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (result != null && result.Length == 2 && result[0] is bool && !((bool)result[0]))
                    {
                        string reason = result[1] as string;
                        if (reason != null)
                            throw new InvalidOperationException(reason);
                    }
                    this.InitialPage = value;
                }
            }
        }

        /// <seealso cref="IPmGSIGeneralSettings.CrossRead"/>
        bool IPmGSIGeneralSettings.CrossRead
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Same pattern for CrossRead: a bool value, handed off when required, then
                    // read from the base class.
                    STAInvoker.STACallWrapper<bool> threadDelegate = new STAInvoker.STACallWrapper<bool>(() => ((IPmGSIGeneralSettings)this).CrossRead);
                    return m_STAInvoker.Call<bool>(threadDelegate);
                }

                using (new AutomationFlag(true))
                {
                    return this.CrossRead;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> threadDelegate = new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmGSIGeneralSettings)this).CrossRead = v);
                    m_STAInvoker.Call<bool>(threadDelegate, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    // The veto applies to CrossRead writes in the same way; the old value stays in
                    // place when InvalidOperationException is thrown.
                    object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (result != null && result.Length == 2 && result[0] is bool && !((bool)result[0]))
                    {
                        string reason = result[1] as string;
                        if (reason != null)
                            throw new InvalidOperationException(reason);
                    }
                    this.CrossRead = value;
                }
            }
        }

        /// <seealso cref="IPmGSIGeneralSettings.StartOnlineCalibrationBehavior"/>
        OnlineCalibrationBehavior IPmGSIGeneralSettings.StartOnlineCalibrationBehavior
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Typed with OnlineCalibrationBehavior so the enum result crosses the hand-off
                    // without conversion.
                    STAInvoker.STACallWrapper<OnlineCalibrationBehavior> threadDelegate = new STAInvoker.STACallWrapper<OnlineCalibrationBehavior>(() => ((IPmGSIGeneralSettings)this).StartOnlineCalibrationBehavior);
                    return m_STAInvoker.Call<OnlineCalibrationBehavior>(threadDelegate);
                }

                using (new AutomationFlag(true))
                {
                    return this.StartOnlineCalibrationBehavior;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<OnlineCalibrationBehavior> threadDelegate = new STAInvoker.STACallWrapperVoid<OnlineCalibrationBehavior>(v => ((IPmGSIGeneralSettings)this).StartOnlineCalibrationBehavior = v);
                    m_STAInvoker.Call<OnlineCalibrationBehavior>(threadDelegate, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    // A start-behavior write is vetoed under the same rule. The value is not
                    // checked against SupportsStartOnlineCalibrationBehavior here; it goes
                    // straight to the inherited setter.
                    object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (result != null && result.Length == 2 && result[0] is bool && !((bool)result[0]))
                    {
                        string reason = result[1] as string;
                        if (reason != null)
                            throw new InvalidOperationException(reason);
                    }
                    this.StartOnlineCalibrationBehavior = value;
                }
            }
        }

        /// <seealso cref="IPmGSIGeneralSettings.ResumeOnlineCalibrationBehavior"/>
        OnlineCalibrationBehavior IPmGSIGeneralSettings.ResumeOnlineCalibrationBehavior
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Mirrors the start-behavior getter but reads ResumeOnlineCalibrationBehavior.
                    STAInvoker.STACallWrapper<OnlineCalibrationBehavior> threadDelegate = new STAInvoker.STACallWrapper<OnlineCalibrationBehavior>(() => ((IPmGSIGeneralSettings)this).ResumeOnlineCalibrationBehavior);
                    return m_STAInvoker.Call<OnlineCalibrationBehavior>(threadDelegate);
                }

                using (new AutomationFlag(true))
                {
                    return this.ResumeOnlineCalibrationBehavior;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<OnlineCalibrationBehavior> threadDelegate = new STAInvoker.STACallWrapperVoid<OnlineCalibrationBehavior>(v => ((IPmGSIGeneralSettings)this).ResumeOnlineCalibrationBehavior = v);
                    m_STAInvoker.Call<OnlineCalibrationBehavior>(threadDelegate, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    // As with the start behavior, the value is not checked against
                    // SupportsResumeOnlineCalibrationBehavior before it is passed to the inherited
                    // setter.
                    object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (result != null && result.Length == 2 && result[0] is bool && !((bool)result[0]))
                    {
                        string reason = result[1] as string;
                        if (reason != null)
                            throw new InvalidOperationException(reason);
                    }
                    this.ResumeOnlineCalibrationBehavior = value;
                }
            }
        }

        /// <seealso cref="IPmGSIGeneralSettings.AutomaticReconnectBehavior"/>
        AutomaticReconnectBehavior IPmGSIGeneralSettings.AutomaticReconnectBehavior
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // AutomaticReconnectBehavior uses its own enum type in the wrapper and in
                    // Call, following the same pattern as the other enum settings.
                    STAInvoker.STACallWrapper<AutomaticReconnectBehavior> threadDelegate = new STAInvoker.STACallWrapper<AutomaticReconnectBehavior>(() => ((IPmGSIGeneralSettings)this).AutomaticReconnectBehavior);
                    return m_STAInvoker.Call<AutomaticReconnectBehavior>(threadDelegate);
                }

                using (new AutomationFlag(true))
                {
                    return this.AutomaticReconnectBehavior;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<AutomaticReconnectBehavior> threadDelegate = new STAInvoker.STACallWrapperVoid<AutomaticReconnectBehavior>(v => ((IPmGSIGeneralSettings)this).AutomaticReconnectBehavior = v);
                    m_STAInvoker.Call<AutomaticReconnectBehavior>(threadDelegate, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    // Same two-element veto rule. A missing or differently shaped slot does not
                    // block the write.
                    object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (result != null && result.Length == 2 && result[0] is bool && !((bool)result[0]))
                    {
                        string reason = result[1] as string;
                        if (reason != null)
                            throw new InvalidOperationException(reason);
                    }
                    this.AutomaticReconnectBehavior = value;
                }
            }
        }

        /// <seealso cref="IPmGSIGeneralSettings.DisplayStatusInformation"/>
        bool IPmGSIGeneralSettings.DisplayStatusInformation
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Last property of the interface, handled the same way as the other bool
                    // settings.
                    STAInvoker.STACallWrapper<bool> threadDelegate = new STAInvoker.STACallWrapper<bool>(() => ((IPmGSIGeneralSettings)this).DisplayStatusInformation);
                    return m_STAInvoker.Call<bool>(threadDelegate);
                }

                using (new AutomationFlag(true))
                {
                    return this.DisplayStatusInformation;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> threadDelegate = new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmGSIGeneralSettings)this).DisplayStatusInformation = v);
                    m_STAInvoker.Call<bool>(threadDelegate, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    // The veto check runs before DisplayStatusInformation changes, so a vetoed
                    // call leaves the inherited value as it was.
                    object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (result != null && result.Length == 2 && result[0] is bool && !((bool)result[0]))
                    {
                        string reason = result[1] as string;
                        if (reason != null)
                            throw new InvalidOperationException(reason);
                    }
                    this.DisplayStatusInformation = value;
                }
            }
        }


        // Method wrappers

        /// <seealso cref="IPmGSIGeneralSettings.SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior)"/>
        bool IPmGSIGeneralSettings.SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior)
        {
            // The delegate is built from the interface method group rather than a lambda, and Call
            // forwards the behavior argument to it. Only property setters check
            // ConfigurationAllowed, so this query has no veto path.
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, OnlineCalibrationBehavior> threadDelegate = new STAInvoker.STACallWrapper<bool, OnlineCalibrationBehavior>(((IPmGSIGeneralSettings)this).SupportsStartOnlineCalibrationBehavior);
                return m_STAInvoker.Call<bool, OnlineCalibrationBehavior>(threadDelegate, behavior);
            }

            using (new AutomationFlag(true))
            {
                // The answer comes straight from GeneralSettingsBase, because this class adds no
                // rule of its own for start behaviors.
                return base.SupportsStartOnlineCalibrationBehavior(behavior);
            }
        }

        /// <seealso cref="IPmGSIGeneralSettings.SupportsResumeOnlineCalibrationBehavior(OnlineCalibrationBehavior)"/>
        bool IPmGSIGeneralSettings.SupportsResumeOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior)
        {
            // Same hand-off as SupportsStartOnlineCalibrationBehavior, forwarding the behavior
            // argument through a typed two-parameter wrapper.
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, OnlineCalibrationBehavior> threadDelegate = new STAInvoker.STACallWrapper<bool, OnlineCalibrationBehavior>(((IPmGSIGeneralSettings)this).SupportsResumeOnlineCalibrationBehavior);
                return m_STAInvoker.Call<bool, OnlineCalibrationBehavior>(threadDelegate, behavior);
            }
            using (new AutomationFlag(true))
            {
                // Answered by the base class inside the AutomationFlag scope. The flag is disposed
                // on return or if the base call throws.
                return base.SupportsResumeOnlineCalibrationBehavior(behavior);
            }
        }

        #endregion

        #endregion
    }
}
