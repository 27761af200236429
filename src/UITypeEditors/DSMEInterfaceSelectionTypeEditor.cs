/*
 * Lets the property grid pick the interface from a drop-down list. The list holds the interfaces
 * from the last UpdateAvailableInterfaces, which this editor does not call. The choice is written
 * to the device, and the same object is returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using torneTec.PlatformObjects.ME;

namespace torneTec.PlatformObjects.UITypeEditors
{
    /// <summary>
    /// Drops down the available interfaces; the one chosen is selected on the device.
    /// </summary>
    public class DSMEInterfaceSelectionTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService EditorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            PmMeInterfaceSelection InterfaceSelection = value as PmMeInterfaceSelection;
            if (EditorService != null && InterfaceSelection != null)
            {
                // Read once, before the list opens, so the check below compares against the value
                // from before the user chose.
                string SelectedInterface = InterfaceSelection.SelectedInterface;
                using (ListBox InterfaceList = new ListBox())
                {
                    InterfaceList.Items.AddRange(InterfaceSelection.AvailableInterfaces);
                    InterfaceList.SelectedItem = SelectedInterface;
                    // DropDownControl blocks until CloseDropDown; a click on an item ends the
                    // drop-down.
                    InterfaceList.Click += delegate { EditorService.CloseDropDown(); };
                    EditorService.DropDownControl(InterfaceList);
                    // The device is written only when a different interface was chosen; closing
                    // without a change, or with nothing selected, writes nothing.
                    if (InterfaceList.SelectedItem != null && (string)InterfaceList.SelectedItem != SelectedInterface)
                    {
                        InterfaceSelection.SelectedInterface = (string)InterfaceList.SelectedItem;
                    }
                }
            }
            // The setting lives on the device, so the grid keeps the same object.
            return value;
        }
    }
}
