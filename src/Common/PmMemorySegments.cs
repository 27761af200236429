using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common.Resources;

namespace torneTec.PlatformObjects.Common
{
    /// <summary>
    /// One memory segment of the measurement and calibration memory.
    /// </summary>
    public class PmMemorySegment
    {
        public PmMemorySegment(int StartAddress, int Length)
        {
            this.StartAddress = StartAddress;
            this.Length = Length;
        }

        public int StartAddress { get; private set; }

        public int Length { get; private set; }
    }

    /// <summary>
    /// The memory segments of the measurement and calibration memory, as the device reports them.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmMemorySegments))]
    public class PmMemorySegments : IPmMemorySegments
    {
        //----- Device properties -----

        private const string DEV_PROP_MEMORY_SEGMENT_COUNT = "MemorySegmentCount";
        private const string DEV_PROP_MEMORY_SEGMENT_START_ADDRESS_PREFIX = "MemorySegmentStartAddress_";
        private const string DEV_PROP_MEMORY_SEGMENT_LENGTH_PREFIX = "MemorySegmentLength_";

        private DeviceExtensionBase m_Platform;
        private List<PmMemorySegment> m_MemorySegments = new List<PmMemorySegment>();

        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="Platform">The platform to handle.</param>
        public PmMemorySegments(DeviceExtensionBase Platform)
        {
            m_Platform = Platform;
        }

        /// <summary>
        /// The segments read by the last update.
        /// </summary>
        [Browsable(false)]
        public IList<PmMemorySegment> Segments
        {
            get { return m_MemorySegments.AsReadOnly(); }
        }

        /// <summary>
        /// Reads the segments from the device. The device property names carry a zero-based index
        /// suffix; a failed read throws and keeps the segments read before.
        /// </summary>
        public void UpdateMemorySegmentsCollection()
        {
            List<PmMemorySegment> MemorySegments = new List<PmMemorySegment>();
            int MemorySegmentCount = ReadDeviceProperty(DEV_PROP_MEMORY_SEGMENT_COUNT);
            for (int MemorySegmentIndex = 0; MemorySegmentIndex < MemorySegmentCount; ++MemorySegmentIndex)
            {
                MemorySegments.Add(new PmMemorySegment(
                    ReadDeviceProperty(DEV_PROP_MEMORY_SEGMENT_START_ADDRESS_PREFIX + MemorySegmentIndex),
                    ReadDeviceProperty(DEV_PROP_MEMORY_SEGMENT_LENGTH_PREFIX + MemorySegmentIndex)));
            }
            m_MemorySegments = MemorySegments;
        }

        private int ReadDeviceProperty(string DevicePropName)
        {
            object DevicePropValue = null;
            if (!m_Platform.GetDevicePropertyValue(DevicePropName, out DevicePropValue))
            {
                throw new COMException(CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
            }
            return (int)DevicePropValue;
        }
    }
}
