using System;
using System.Windows.Forms;

using torneTec.PlatformObjects.Common;

namespace torneTec.PlatformObjects.Controls
{
    /// <summary>
    /// Lists the memory segments with start address, end address and length.
    /// </summary>
    public class MemorySegmentsControl : UserControl
    {
        private ListView m_MemorySegmentsList = new ListView();

        public MemorySegmentsControl()
        {
            m_MemorySegmentsList.View = View.Details;
            m_MemorySegmentsList.Dock = DockStyle.Fill;
            m_MemorySegmentsList.Columns.Add("Start address", 100);
            m_MemorySegmentsList.Columns.Add("End address", 100);
            m_MemorySegmentsList.Columns.Add("Length", 100);
            Controls.Add(m_MemorySegmentsList);
        }

        /// <summary>
        /// Shows the given segments; the end address is the last address of the segment.
        /// </summary>
        public void InitData(PmMemorySegments MemorySegments)
        {
            m_MemorySegmentsList.Items.Clear();
            foreach (PmMemorySegment MemorySegment in MemorySegments.Segments)
            {
                m_MemorySegmentsList.Items.Add(new ListViewItem(new string[] {
                    String.Format("0x{0:X8}", MemorySegment.StartAddress),
                    String.Format("0x{0:X8}", MemorySegment.StartAddress + MemorySegment.Length - 1),
                    MemorySegment.Length.ToString() }));
            }
        }
    }
}
