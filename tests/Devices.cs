using System;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using torneTec.PlatformObjects;
using Xunit;

// Windows Forms under Mono, and the host's AppDomain data, want one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a GSIPlatform as the host does and gives it its device properties.
/// </summary>
static class Devices
{
  public static GSIPlatform Platform(params object[] NamesAndValues)
  {
    GSIPlatform platform = new GSIPlatform();
    for (int i = 0; i < NamesAndValues.Length; i += 2)
      platform.SetDevicePropertyValue((string)NamesAndValues[i], NamesAndValues[i + 1]);
    return platform;
  }

  public static object Value(GSIPlatform Platform, string Name)
  {
    object value;
    Platform.GetDevicePropertyValue(Name, out value);
    return value;
  }

  public static string CommonText(string Key)
  {
    return new ResourceManager(GSIPlatform.COMMON_RESOURCES_NAMESPACE, typeof(GSIPlatform).Assembly).GetString(Key);
  }

  public static string MeText(string Key)
  {
    return new ResourceManager(GSIPlatform.RESOURCES_NAMESPACE, typeof(GSIPlatform).Assembly).GetString(Key);
  }

  public static readonly string ReadError = CommonText("IDS_EXCEPT_PROP_READ_ERROR");
  public static readonly string WriteError = CommonText("IDS_EXCEPT_PROP_WRITE_ERROR");

  public static void ThrowsCom(string Message, Func<object> Call)
  {
    Assert.Equal(Message, Assert.Throws<COMException>(() => Call()).Message);
  }

  public static T Find<T>(Control Parent) where T : Control
  {
    return Parent as T ?? Parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
  }

  public static string[][] Rows(Control Parent)
  {
    return Find<ListView>(Parent).Items.Cast<ListViewItem>()
      .Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
  }
}

/// <summary>
/// The host's property grid as a type editor sees it: shows the editor's control and lets the
/// test act on it while it is shown.
/// </summary>
class GridEditorService : IWindowsFormsEditorService, IServiceProvider
{
  public Action<Control> WhileShown = c => { };

  public object GetService(Type ServiceType)
  {
    return ServiceType == typeof(IWindowsFormsEditorService) ? this : null;
  }

  public void CloseDropDown()
  {
  }

  public void DropDownControl(Control Control)
  {
    WhileShown(Control);
  }

  public DialogResult ShowDialog(Form Dialog)
  {
    WhileShown(Dialog);
    return DialogResult.OK;
  }
}
