/*
 * Tests that memory segments are read from MemorySegmentCount and the indexed start and length
 * properties on every read. They are shown with start, end and length on the calibration setup
 * page and in the type editor's dialog.
 */
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.Controls;
using torneTec.PlatformObjects.UITypeEditors;
using Xunit;

public class MemorySegmentsTests
{
  static GSIPlatform TwoSegments()
  {
    return Devices.Platform("MemorySegmentCount", 2,
      "MemorySegmentStartAddress_0", 0x1000, "MemorySegmentLength_0", 0x100,
      "MemorySegmentStartAddress_1", 0x2000, "MemorySegmentLength_1", 16);
  }

  /// <summary>
  /// End is start plus length minus one, shown as eight hex digits: 0x1000 + 0x100 - 1 gives
  /// 0x000010FF. Length is shown in decimal, so 0x100 appears as 256.
  /// </summary>
  static readonly string[][] TwoSegmentRows = {
    new[] { "0x00001000", "0x000010FF", "256" },
    new[] { "0x00002000", "0x0000200F", "16" } };

  [Fact]
  public void MemorySegments_FollowTheDeviceOnEveryRead()
  {
    GSIPlatform platform = TwoSegments();
    Assert.Equal(new[] { 0x1000, 0x2000 }, platform.MemorySegments.Segments.Select(s => s.StartAddress));
    Assert.Equal(new[] { 0x100, 16 }, platform.MemorySegments.Segments.Select(s => s.Length));

    // The values for index 2 are stored before the count rises to 3. Lowering the count to 1
    // afterwards leaves only the first segment.
    platform.SetDevicePropertyValue("MemorySegmentStartAddress_2", 0x3000);
    platform.SetDevicePropertyValue("MemorySegmentLength_2", 8);
    platform.SetDevicePropertyValue("MemorySegmentCount", 3);
    Assert.Equal(3, platform.MemorySegments.Segments.Count);

    platform.SetDevicePropertyValue("MemorySegmentCount", 1);
    Assert.Equal(0x1000, Assert.Single(platform.MemorySegments.Segments).StartAddress);
  }

  [Fact]
  public void MemorySegments_AFailedReadGivesTheReadError()
  {
    Devices.ThrowsCom(Devices.ReadError, () => new GSIPlatform().MemorySegments);
    // A count of 1 with no start or length for index 0 fails with the read error, just as an empty
    // device does.
    Devices.ThrowsCom(Devices.ReadError, () => Devices.Platform("MemorySegmentCount", 1).MemorySegments);
  }

  [Fact]
  public void MemorySegments_CalibrationSetupPageAndTypeEditorShowStartEndAndLength()
  {
    GSIPlatform platform = TwoSegments();
    MemorySegmentsControl page = Assert.IsType<MemorySegmentsControl>(
      Assert.Single(platform.ProvideWizardPages(WizardPurpose.CalibrationSetup, 41028)));
    Assert.Equal(TwoSegmentRows, Devices.Rows(page));

    string[][] shown = null;
    // The dialog's rows are captured while it is shown, because the editor's dialog is only
    // reachable through the fake grid.
    GridEditorService grid = new GridEditorService { WhileShown = dialog => shown = Devices.Rows(dialog) };
    object value = platform.MemorySegments;
    Assert.Same(value, new MemorySegmentsTypeEditor().EditValue(null, grid, value));
    Assert.Equal(TwoSegmentRows, shown);
  }
}
