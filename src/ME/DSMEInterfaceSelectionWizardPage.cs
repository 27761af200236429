/*
 * Shows the interfaces the device reports in a list that fills the page. The constructor reads
 * them again and marks the one the device reports as selected; a later choice is written back to
 * the device, and a failed read or write throws COMException.
 */
using System;
using System.Windows.Forms;

namespace torneTec.PlatformObjects.ME
{
    /// <summary>
    /// Connection setup page: lists the available interfaces with the selected one marked;
    /// choosing another one selects it on the device.
    /// </summary>
    public class DSMEInterfaceSelectionWizardPage : UserControl
    {
        private PmMeInterfaceSelection m_InterfaceSelection;
        private ListBox m_InterfaceList = new ListBox();

        public DSMEInterfaceSelectionWizardPage(PmMeInterfaceSelection InterfaceSelection)
        {
            m_InterfaceSelection = InterfaceSelection;
            m_InterfaceSelection.UpdateAvailableInterfaces();
            m_InterfaceList.Dock = DockStyle.Fill;
            m_InterfaceList.Items.AddRange(m_InterfaceSelection.AvailableInterfaces);
            m_InterfaceList.SelectedItem = m_InterfaceSelection.SelectedInterface;
            // The handler is attached only after the initial selection, so marking the current
            // interface does not write it back to the device.
            m_InterfaceList.SelectedIndexChanged += OnInterfaceChosen;
            Controls.Add(m_InterfaceList);
        }

        private void OnInterfaceChosen(object sender, EventArgs e)
        {
            if (m_InterfaceList.SelectedItem != null)
            {
                m_InterfaceSelection.SelectedInterface = (string)m_InterfaceList.SelectedItem;
            }
        }
    }
}
