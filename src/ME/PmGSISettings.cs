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
    /// The properties of the platform branch node <code>GSISettings</code>.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmGSISettings))]
#pragma warning disable 0618 // suppress never used warnings, because it is used as automation object
    public class PmGSISettings : IPmGSISettings
#pragma warning restore 0618
    {
        /// <summary>
        /// Object for invoking the function calls in an STA.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        private DeviceExtensionBase m_Platform;
        private PmGSIChecksumCalculation m_ChecksumCalculation;

        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="Platform">The platform to handle.</param>
        public PmGSISettings(DeviceExtensionBase Platform)
        {
            // The platform is passed on to the checksum object, so both read and write the same
            // device.
            m_Platform = Platform;
            // init GSI checksum calculation object
            m_ChecksumCalculation = new PmGSIChecksumCalculation(m_Platform);
        }

        //----------------------------
        //----- XGrid properties -----
        //----------------------------
        #region XGridProperties

        /// <summary>
        /// The GSI checksum calculation settings.
        /// </summary>
        [SortOrder(-1)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_GSIChecksumCalculation", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_Property_GSIChecksumCalculation", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
        [HelpIDAttribute(50434048)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PmGSIChecksumCalculation ChecksumCalculation
        {
            // The property has no setter, so the grid expands this one instance in place and
            // cannot replace it.
            get { return m_ChecksumCalculation; }
        }
        #endregion

        //------------------------
        //----- IPmGSISettings -----
        //------------------------
        #region IPmGSISettings Members

        //----- GSI checksum calculation object -----

        IPmMeChecksumCalculation IPmGSISettings.ChecksumCalculation
        {
            get
            {
                // check whether the call must be redirected to the STA
                if (m_STAInvoker.InvokeRequired)
                {
                    // Runs the same explicit interface getter again on the STA thread, where
                    // InvokeRequired is false and the else branch does the work.
                    STAInvoker.STACallWrapper<IPmMeChecksumCalculation> DelegateRWI =
                      new STAInvoker.STACallWrapper<IPmMeChecksumCalculation>(() => ((IPmGSISettings)this).ChecksumCalculation);

                    // Blocks until the STA thread has produced the value, so the caller gets the
                    // same object the property grid uses.
                    return m_STAInvoker.Call(DelegateRWI);
                }
                else
                {
                    // The flag marks the read as an automation call for as long as the using block
                    // runs; disposing it ends that scope even if the getter throws.
                    using (new AutomationFlag(true))
                    {
                        // Returns the one checksum object made in the constructor; the getter does
                        // not create a new one per call.
                        return ChecksumCalculation;
                    }
                }
            }
        }
        #endregion
    }
}
