/*
 * Opens a modal dialog from the property grid that lists the memory segments through
 * MemorySegmentsControl; nothing is edited and the same object is returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using torneTec.PlatformObjects.Common;
using torneTec.PlatformObjects.Controls;

namespace torneTec.PlatformObjects.UITypeEditors
{
    /// <summary>
    /// Shows the memory segments in a dialog; the segments come from the device and are not edited.
    /// </summary>
    public class MemorySegmentsTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService EditorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            PmMemorySegments MemorySegments = value as PmMemorySegments;
            if (EditorService != null && MemorySegments != null)
            {
                using (Form Dialog = new Form())
                {
                    MemorySegmentsControl MemorySegmentsControl = new MemorySegmentsControl();
                    MemorySegmentsControl.Dock = DockStyle.Fill;
                    // Shows the segments from the last UpdateMemorySegmentsCollection; they are
                    // not read again from the device here.
                    MemorySegmentsControl.InitData(MemorySegments);
                    Dialog.Text = "Memory segments";
                    Dialog.Controls.Add(MemorySegmentsControl);
                    // ShowDialog blocks until the dialog closes; the using block then disposes the
                    // form with its control.
                    EditorService.ShowDialog(Dialog);
                }
            }
            return value;
        }
    }
}
