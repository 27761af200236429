/*
 * Tests that the interface selection reads the interface names and the selected interface from the
 * device properties. It also tests that choosing another entry, on the connection setup wizard
 * page or in the grid's type editor, writes SelectedInterface back to the device. TwoInterfaces
 * gives two names with USB selected.
 */
using System.Windows.Forms;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.ME;
using torneTec.PlatformObjects.UITypeEditors;
using Xunit;

public class InterfaceSelectionTests
{
  static GSIPlatform TwoInterfaces()
  {
    return Devices.Platform("InterfaceCount", 2, "InterfaceName_0", "USB", "InterfaceName_1", "Ethernet",
      "SelectedInterface", "USB");
  }

  [Fact]
  public void InterfaceSelection_ListsTheDeviceInterfacesAndShowsTheSelectedOne()
  {
    GSIPlatform platform = TwoInterfaces();
    Assert.Equal(new[] { "USB", "Ethernet" }, platform.InterfaceSelection.AvailableInterfaces);
    Assert.Equal("USB", platform.InterfaceSelectionForPropertyGrid.ToString());

    // The new name is stored before the count is raised to bring it into range. Reading again
    // through the automation interface then lists all three names, so the list follows the device
    // after the first read.
    platform.SetDevicePropertyValue("InterfaceName_2", "Serial");
    platform.SetDevicePropertyValue("InterfaceCount", 3);
    Assert.Equal(new[] { "USB", "Ethernet", "Serial" }, ((PmMeInterfaceSelection)((IPmGSIPlatform)platform).InterfaceSelection).AvailableInterfaces);
  }

  [Fact]
  public void InterfaceSelection_AFailedReadGivesTheReadError()
  {
    Devices.ThrowsCom(Devices.ReadError, () => new GSIPlatform().InterfaceSelection);
    // A count of 1 with no name and no selection behind it fails with the same read error as a
    // platform with no properties at all.
    Devices.ThrowsCom(Devices.ReadError, () => Devices.Platform("InterfaceCount", 1).InterfaceSelectionForPropertyGrid);
  }

  [Fact]
  public void InterfaceSelection_ChoosingOnTheWizardPageSelectsOnTheDevice()
  {
    GSIPlatform platform = TwoInterfaces();
    object[] pages = platform.ProvideWizardPages(WizardPurpose.ConnectionSetup, 0);
    ListBox list = Devices.Find<ListBox>(Assert.IsType<DSMEInterfaceSelectionWizardPage>(pages[0]));
    Assert.Equal("USB", list.SelectedItem);

    list.SelectedIndex = 1;
    Assert.Equal("Ethernet", Devices.Value(platform, "SelectedInterface"));
  }

  [Fact]
  public void InterfaceSelection_ChoosingInTheTypeEditorSelectsOnTheDevice()
  {
    GSIPlatform platform = TwoInterfaces();
    // The fake grid picks the second entry while the editor's list is shown. EditValue must return
    // the same object, and the choice must reach the device.
    GridEditorService grid = new GridEditorService { WhileShown = list => ((ListBox)list).SelectedIndex = 1 };
    object value = platform.InterfaceSelectionForPropertyGrid;
    Assert.Same(value, new DSMEInterfaceSelectionTypeEditor().EditValue(null, grid, value));
    Assert.Equal("Ethernet", Devices.Value(platform, "SelectedInterface"));
  }
}
