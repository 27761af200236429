using System;
using System.Runtime.InteropServices;

using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common.Resources;

namespace torneTec.PlatformObjects.ME
{
    /// <summary>
    /// The interfaces through which the device can be reached, and the one selected.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmMeInterfaceSelection))]
    public class PmMeInterfaceSelection : IPmMeInterfaceSelection
    {
        //----- Device properties -----

        private const string DEV_PROP_INTERFACE_COUNT = "InterfaceCount";
        private const string DEV_PROP_INTERFACE_NAME_PREFIX = "InterfaceName_";
        private const string DEV_PROP_SELECTED_INTERFACE = "SelectedInterface";

        private DeviceExtensionBase m_Platform;
        private string[] m_AvailableInterfaces = new string[0];

        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="Platform">The platform to handle.</param>
        public PmMeInterfaceSelection(DeviceExtensionBase Platform)
        {
            m_Platform = Platform;
        }

        /// <summary>
        /// Reads the available interfaces from the device; the device property names carry a
        /// zero-based index suffix. A failed read throws and keeps the interfaces read before.
        /// </summary>
        public void UpdateAvailableInterfaces()
        {
            string[] AvailableInterfaces = new string[(int)ReadDeviceProperty(DEV_PROP_INTERFACE_COUNT)];
            for (int InterfaceIndex = 0; InterfaceIndex < AvailableInterfaces.Length; ++InterfaceIndex)
            {
                AvailableInterfaces[InterfaceIndex] = (string)ReadDeviceProperty(DEV_PROP_INTERFACE_NAME_PREFIX + InterfaceIndex);
            }
            m_AvailableInterfaces = AvailableInterfaces;
        }

        /// <summary>
        /// The interfaces read by the last update.
        /// </summary>
        public string[] AvailableInterfaces
        {
            get { return m_AvailableInterfaces; }
        }

        /// <summary>
        /// The selected interface, read from and written to the device.
        /// </summary>
        public string SelectedInterface
        {
            get
            {
                return (string)ReadDeviceProperty(DEV_PROP_SELECTED_INTERFACE);
            }
            set
            {
                if (!m_Platform.SetDevicePropertyValue(DEV_PROP_SELECTED_INTERFACE, value))
                {
                    throw new COMException(CommonResources.IDS_EXCEPT_PROP_WRITE_ERROR);
                }
            }
        }

        /// <summary>
        /// The property grid shows the selected interface.
        /// </summary>
        public override string ToString()
        {
            return SelectedInterface;
        }

        private object ReadDeviceProperty(string DevicePropName)
        {
            object DevicePropValue = null;
            if (!m_Platform.GetDevicePropertyValue(DevicePropName, out DevicePropValue))
            {
                throw new COMException(CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
            }
            return DevicePropValue;
        }
    }
}
