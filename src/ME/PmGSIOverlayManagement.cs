using System;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformObjects.ME
{
    /// <summary>
    /// The properties of the platform branch node <code>OverlayManagement</code>.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmGSIOverlayManagement))]
#pragma warning disable 0618    // suppress never used warnings, because it is used as automation object
    public class PmGSIOverlayManagement : IPmGSIOverlayManagement, INotifyPropertyChanged
#pragma warning restore 0618
    {
        //----- Device properties -----

        internal const string DEV_PROP_OVERLAY_MANAGEMENT = "GSIOverlayManagement";
        internal const string DEV_PROP_OVERLAY_ELEMENTS_COUNT = "GSIOverlayCount";

        private const string DEV_PROP_OVERLAY_ELEMENT_SIZE_PREFIX = "GSIOverlayElementNrLength_";
        private const string DEV_PROP_OVERLAY_ELEMENT_ASSIGNED_PREFIX = "GSIOverlayElementNrAssigened_";
        private const string DEV_PROP_OVERLAY_ELEMENT_START_ADDRESS_PREFIX = "GSIOverlayElementNrStartAddress_";

        /// <summary>
        /// Object for invoking the function calls in an STA.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        private DeviceExtensionBase m_Platform;
        private PmGSIOverlayElements m_OverlayElements;

        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="Platform">The platform to handle.</param>
        public PmGSIOverlayManagement(DeviceExtensionBase Platform)
        {
            m_Platform = Platform;
            // init overlay element collection
            m_OverlayElements = new PmGSIOverlayElements();
        }

        //--------------------------------
        //----- XGrid public methods -----
        //--------------------------------
        #region XGridPublicMethods

        /// <summary>
        /// Returns the platform of the node.
        /// </summary>
        /// <returns>The platform of the node.</returns>
        public DeviceExtensionBase GetPlatform()
        {
            return m_Platform;
        }

        //-------------------------------
        //----- Device communcation -----
        //-------------------------------

        /// <summary>
        /// This method reads the overlay management state from the device.
        /// </summary>
        /// <param name="OverlayManagementState">The state of the overlay management (true:activated, false:deactivated).</param>
        /// <returns>
        /// true: the operation was successful.
        /// false: the operation was not successful.
        /// </returns>
        public bool ReadOverlayManagement(out bool OverlayManagementState)
        {
            object DevicePropValue = null;
            bool IsSuccess = false;
            OverlayManagementState = false;

            IsSuccess = m_Platform.GetDevicePropertyValue(DEV_PROP_OVERLAY_MANAGEMENT, out DevicePropValue);
            if (IsSuccess)
            {
                // Any nonzero device value counts as activated. The cast assumes the device
                // returns a boxed int and throws InvalidCastException otherwise.
                OverlayManagementState = ((int)DevicePropValue == 0) ? false : true;
            }
            return IsSuccess;
        }

        /// <summary>
        /// This method writes the overlay management state to the device.
        /// </summary>
        /// <param name="OverlayManagementState">The state of the overlay management (true:activated, false:deactivated).</param>
        /// <returns>
        /// true: the operation was successful.
        /// false: the operation was not successful.
        /// </returns>
        public bool WriteOverlayManagement(bool OverlayManagementState)
        {
            object DevicePropValue = null;
            bool IsSuccess = false;

            // The device stores the switch as an int, so true is written as 1 and false as 0.
            DevicePropValue = (OverlayManagementState) ? 1 : 0;
            IsSuccess = m_Platform.SetDevicePropertyValue(DEV_PROP_OVERLAY_MANAGEMENT, DevicePropValue);
            return IsSuccess;
        }

        /// <summary>
        /// This method reads the number of overlay elements from the device.
        /// </summary>
        /// <param name="OverlayElementsNumber">The number of overlay elements.</param>
        /// <returns>
        /// true: the operation was successful.
        /// false: the operation was not successful.
        /// </returns>
        public bool ReadOverlayElementsCount(out int OverlayElementsNumber)
        {
            object DevicePropValue = null;
            bool IsSuccess = true;
            OverlayElementsNumber = 0;

            IsSuccess = m_Platform.GetDevicePropertyValue(DEV_PROP_OVERLAY_ELEMENTS_COUNT, out DevicePropValue);
            if (IsSuccess)
            {
                // Set only on success. On failure the out value stays 0, which callers read as "no
                // elements defined".
                OverlayElementsNumber = (int)DevicePropValue;
            }
            return IsSuccess;
        }

        /// <summary>
        /// This method reads the overlay element properties from the device.
        /// </summary>
        public bool ReadOverlayElements(ref PmGSIOverlayElements OverlayElementCollection)
        {
            // local variables
            string DevicePropName = "";
            object DevicePropValue = null;
            bool IsSuccess = true;
            int OverlayElementsCount = 0;
            int OverlayElementSize = 0;
            bool OverlayElementAssigned = false;
            int OverlayElementStartAddress = 0;

            //This method can be called multiple times, therefore delete surplus elements of the current collection first
            IsSuccess = this.ReadOverlayElementsCount(out OverlayElementsCount);
            if (IsSuccess)
            {
                // The collection is reused across calls. Elements at and after the new count are
                // removed first, so a shrinking device list leaves no stale entries. For example,
                // 5 cached and 3 reported keeps elements 0 to 2.
                OverlayElementCollection.DeleteOverlayElementsFrom(OverlayElementsCount);
                // The device property names carry a zero-based index suffix, so element 0 reads
                // "GSIOverlayElementNrLength_0" and so on.
                for (int OverlayElementIndex = 0; OverlayElementIndex < OverlayElementsCount; ++OverlayElementIndex)
                {
                    // read overlay element size
                    DevicePropName = string.Format("{0}{1}", DEV_PROP_OVERLAY_ELEMENT_SIZE_PREFIX, OverlayElementIndex);
                    IsSuccess = m_Platform.GetDevicePropertyValue(DevicePropName, out DevicePropValue);
                    // On the first failed read the loop stops. Elements already updated keep their
                    // new values, later ones keep their old values, and false is returned.
                    if (false == IsSuccess)
                        break;
                    OverlayElementSize = (int)DevicePropValue;

                    // read overlay element state
                    DevicePropName = string.Format("{0}{1}", DEV_PROP_OVERLAY_ELEMENT_ASSIGNED_PREFIX, OverlayElementIndex);
                    IsSuccess = m_Platform.GetDevicePropertyValue(DevicePropName, out DevicePropValue);
                    if (false == IsSuccess)
                        break;
                    OverlayElementAssigned = ((int)DevicePropValue == 0) ? false : true;

                    // read start address, if overlay element is in use
                    if (OverlayElementAssigned)
                    {
                        DevicePropName = string.Format("{0}{1}", DEV_PROP_OVERLAY_ELEMENT_START_ADDRESS_PREFIX, OverlayElementIndex);
                        IsSuccess = m_Platform.GetDevicePropertyValue(DevicePropName, out DevicePropValue);
                        if (false == IsSuccess)
                            break;
                        OverlayElementStartAddress = (int)DevicePropValue;
                    }
                    else
                    {
                        OverlayElementStartAddress = 0;
                    }

                    // Existing elements are updated in place, so objects the grid or automation
                    // clients already hold stay valid. Missing indexes get a new element.
                    PmGSIOverlayElement OverlayElement = OverlayElementCollection.GetOverlayElement(OverlayElementIndex);
                    if (OverlayElement != null)
                    {
                        // update OverlayElementCollection object
                        OverlayElement.SetSize(OverlayElementSize);
                        OverlayElement.SetAssigned(OverlayElementAssigned);
                        OverlayElement.SetStartAddress(OverlayElementStartAddress);
                    }
                    else
                    {
                        // Display names are one-based while property indexes are zero-based, so
                        // index 0 becomes "<prefix> 1".
                        string OverlayElementName = string.Format("{0} {1}", Resources.MeResources.IDS_OverlayManagement_OverlayElement_Name_Prefix, OverlayElementIndex + 1);
                        OverlayElementCollection.AddOverlayElement(new PmGSIOverlayElement(OverlayElementName, OverlayElementSize, OverlayElementAssigned, OverlayElementStartAddress));
                    }
                }
            }
            return IsSuccess;
        }

        /// <summary>
        /// This method updates an XGrid object with properties of the real hardware.
        /// </summary>
        /// <param name="InterfacePropertyName">The name of the interface property of the XGrid, which shall be updated with device properties.</param>
        public void UpdateXGridProperty(string InterfacePropertyName)
        {
            bool IsSuccess;
            switch (InterfacePropertyName)
            {
                // This case re-reads the elements from the device instead of raising
                // PropertyChanged, and then refreshes the grid list.
                case "OverlayElements":
                    IsSuccess = this.ReadOverlayElements(ref m_OverlayElements);
                    if (IsSuccess)
                    {
                        m_OverlayElements.UpdateXGridList();
                    }
                    else
                    {
                        throw new COMException(Common.Resources.CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                    }
                    break;
                default:
                    // Every other name raises PropertyChanged unchanged, so the name must match a
                    // public property for bound views to refresh.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(InterfacePropertyName));
                    }
                    break;
            }
        }
        #endregion

        //---------------------------------
        //----- XGrid public elements -----
        //---------------------------------
        #region XGridPublicElements

        /// <summary>
        /// This property returns a value to determine, if there are overlay elements defined.
        /// </summary>
        /// <value>
        /// true: there are elements defined.
        /// false: there are no elements defined.
        /// </value>
        [Browsable(false)]
        public bool OverlayElementsDefined
        {
            get
            {
                int OverlayElementsCount = 0;
                bool IsSuccess = ReadOverlayElementsCount(out OverlayElementsCount);
                if (false == IsSuccess)
                {
                    // Read error
                    throw new COMException(Common.Resources.CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                }
                // A count of zero or a negative count both mean no elements are defined.
                if (OverlayElementsCount <= 0)
                {
                    // no elements defined
                    return false;
                }
                return true;
            }
        }
        #endregion

        //----------------------------
        //----- XGrid properties -----
        //----------------------------
        #region XGridProperties

        /// <summary>
        /// The overlay management switch state.
        /// </summary>
        [DependencyInvokeBinding("OverlayElementsDefined", true)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_OverlayManagement", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_Property_OverlayManagement", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
        [HelpIDAttribute(50368522)]
        [SortOrder(-1)]
        public bool UseOverlayManagement
        {
            // The switch is reported on only when elements exist and the device state also reads
            // as on. With no elements it is false and the state is not read at all.
            get
            {
                /* Weird as this may look, read back state is required, because at power on is no FPGA bit-file loaded and state must remain false! */
                bool OverlayManagementState = OverlayElementsDefined;
                if (OverlayManagementState)
                {
                    bool IsSuccess = ReadOverlayManagement(out OverlayManagementState);
                    if (false == IsSuccess)
                    {
                        // Read error
                        throw new COMException(Common.Resources.CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                    }
                }
                return OverlayManagementState;
            }
            set
            {
                // Writing is rejected when no elements are defined. This applies to the grid and
                // to automation alike.
                if (OverlayElementsDefined)
                {
                    bool IsSuccess = WriteOverlayManagement(value);
                    if (false == IsSuccess)
                    {
                        // Write error
                        throw new COMException(Common.Resources.CommonResources.IDS_EXCEPT_PROP_WRITE_ERROR);
                    }
                    // A grid edit already refreshes the grid. Only automation writes need to raise
                    // the change event.
                    if (AutomationFlag.IsAutomated)
                    {
                        // raise event only if call via automation interface
                        UpdateXGridProperty(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4));
                    }
                }
                else
                {
                    // overlay is inactive, if no elements are defined
                    throw new COMException(Resources.MeResources.IDS_EXCEPT_OverlayManagementInactive);
                }
            }
        }

        /// <summary>
        /// This property contains all overlay elements.
        /// </summary>
        [DependencyInvokeBinding("UseOverlayManagement", true)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_OverlayElements", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_Property_OverlayElements", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
        [HelpIDAttribute(50368523)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SortOrder(-2)]
        public PmGSIOverlayElements OverlayElements
        {
            get
            {
                // Every get re-reads the device into the cached collection, so the value returned
                // reflects the current hardware. A failed read throws rather than returning
                // partial data.
                bool IsSuccess = this.ReadOverlayElements(ref m_OverlayElements);
                if (!IsSuccess)
                {
                    // Read error
                    throw new COMException(Common.Resources.CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                }
                return m_OverlayElements;
            }
        }
        #endregion

        //---------------------------------
        //----- IPmGSIOverlayManagement -----
        //---------------------------------
        #region IPmGSIOverlayManagement Members

        //----- Automation property UseOverlayManagement -----

        bool IPmGSIOverlayManagement.UseOverlayManagement
        {
            get
            {
                // check whether the call must be redirected to the STA
                if (m_STAInvoker.InvokeRequired)
                {
                    // Re-enters the explicit getter on the STA thread, where the else branch runs
                    // the real property.
                    STAInvoker.STACallWrapper<bool> DelegateRWI =
                      new STAInvoker.STACallWrapper<bool>(() => ((IPmGSIOverlayManagement)this).UseOverlayManagement);
                    return m_STAInvoker.Call(DelegateRWI);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return UseOverlayManagement;
                    }
                }
            }
            set
            {
                // check whether the call must be redirected to the STA
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> DelegateRWI =
                      new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmGSIOverlayManagement)this).UseOverlayManagement = v);
                    // Passes the value through the STA call and then blocks until the write has
                    // finished on that thread.
                    m_STAInvoker.Call(DelegateRWI, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // check if the automation is allowed
                        /* Normaly this is not necessary, because the GetDBCacheProperties() and GetXGridViewProperties() functions
                           are protected with the interface XGridFullAccess. But if this functions are called by another automation interface
                           then it must be checked to protect the online platform from destruction.
                         */
                        object[] AutomationAllowed = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                        // When the slot is missing, or has a different shape, the write goes ahead
                        // unchecked.
                        if (AutomationAllowed != null)
                        {
                            // The write is blocked only when the flag is false and a message
                            // string is present. A false flag with no text does not block it.
                            if ((AutomationAllowed.Length == 2) && (AutomationAllowed[0] is bool) && (false == (bool)AutomationAllowed[0]))
                            {
                                string AutomationExceptionText = AutomationAllowed[1] as string;
                                if (null != AutomationExceptionText)
                                    throw new InvalidOperationException(AutomationExceptionText);
                            }
                        }
                        // This runs inside the automation flag, so the setter raises
                        // PropertyChanged for this write.
                        UseOverlayManagement = value;
                    }
                }
            }
        }

        //----- Automation property OverlayElements -----

        IPmGSIOverlayElements IPmGSIOverlayManagement.OverlayElements
        {
            get
            {
                // check whether the call must be redirected to the STA
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmGSIOverlayElements> DelegateRWI =
                      new STAInvoker.STACallWrapper<IPmGSIOverlayElements>(() => ((IPmGSIOverlayManagement)this).OverlayElements);
                    return m_STAInvoker.Call(DelegateRWI);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return OverlayElements;
                    }
                }
            }
        }
        #endregion

        //--------------------------------
        //----- Implemented events -------
        //--------------------------------
        #region Events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
