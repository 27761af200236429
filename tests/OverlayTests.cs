/*
 * Tests the overlay management built from GSIOverlayManagement, GSIOverlayCount and the indexed
 * element properties: the on/off switch, the element list with its Item lookup, and the strings
 * and LED shown for each element. TwoElements gives an assigned element of 0x100 bytes at 0x1000
 * and an unassigned one of 0x20 bytes with no start address. Enumerated walks a list with foreach,
 * so the list's enumerator is checked rather than Item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.ME;
using torneTec.Visualization.PropertyGrid;
using Xunit;

public class OverlayTests
{
  static GSIPlatform TwoElements()
  {
    return Devices.Platform("GSIOverlayManagement", 0, "GSIOverlayCount", 2,
      "GSIOverlayElementNrLength_0", 0x100, "GSIOverlayElementNrAssigened_0", 1, "GSIOverlayElementNrStartAddress_0", 0x1000,
      "GSIOverlayElementNrLength_1", 0x20, "GSIOverlayElementNrAssigened_1", 0);
  }

  static List<PmGSIOverlayElement> Enumerated(PmGSIOverlayElements Elements)
  {
    List<PmGSIOverlayElement> enumerated = new List<PmGSIOverlayElement>();
    foreach (PmGSIOverlayElement element in Elements)
      enumerated.Add(element);
    return enumerated;
  }

  [Fact]
  public void OverlayManagement_IsOffAndInactiveWithoutElements()
  {
    // Without elements the switch reads false even though the device holds 1. Setting it fails
    // with the inactive message and leaves the device value at 1.
    GSIPlatform platform = Devices.Platform("GSIOverlayManagement", 1, "GSIOverlayCount", 0);
    Assert.False(((IPmGSIPlatform)platform).OverlayManagement.UseOverlayManagement);
    Devices.ThrowsCom(Devices.MeText("IDS_EXCEPT_OverlayManagementInactive"), () => platform.OverlayManagement.UseOverlayManagement = true);
    Assert.Equal(1, Devices.Value(platform, "GSIOverlayManagement"));
  }

  [Fact]
  public void OverlayManagement_WithElementsUsesGSIOverlayManagementAndUpdatesTheGridForAutomation()
  {
    GSIPlatform platform = TwoElements();
    IPmGSIOverlayManagement automation = ((IPmGSIPlatform)platform).OverlayManagement;
    List<string> updates = new List<string>();
    // Only the overlay object's own PropertyChanged is recorded here.
    platform.OverlayManagement.PropertyChanged += (s, e) => updates.Add(e.PropertyName);

    Assert.False(automation.UseOverlayManagement);
    platform.OverlayManagement.UseOverlayManagement = true;
    Assert.Equal(1, Devices.Value(platform, "GSIOverlayManagement"));
    Assert.True(automation.UseOverlayManagement);
    // A set through the grid object raises nothing. The later set through the automation interface
    // raises UseOverlayManagement, so the grid learns of a script's change.
    Assert.Empty(updates);
    automation.UseOverlayManagement = false;
    Assert.Equal(0, Devices.Value(platform, "GSIOverlayManagement"));
    Assert.Equal(new[] { "UseOverlayManagement" }, updates);
  }

  [Fact]
  public void OverlayElements_AreReReadInPlaceAndFollowTheDeviceCount()
  {
    GSIPlatform platform = TwoElements();
    string prefix = Devices.MeText("IDS_OverlayManagement_OverlayElement_Name_Prefix");
    PmGSIOverlayElements elements = platform.OverlayManagement.OverlayElements;
    Assert.Equal(new[] { prefix + " 1", prefix + " 2" }, Enumerated(elements).Select(e => e.Name));
    // This element object is kept to show below that the list is re-read in place rather than
    // rebuilt.
    PmGSIOverlayElement first = elements.Item(0);

    platform.SetDevicePropertyValue("GSIOverlayElementNrLength_0", 0x80);
    platform.SetDevicePropertyValue("GSIOverlayCount", 1);
    // After the count drops to 1, the same element object comes back, and its size reflects the
    // new length 0x80.
    Assert.Same(first, Assert.Single(Enumerated(platform.OverlayManagement.OverlayElements)));
    Assert.Equal(0x80, first.Size);

    platform.SetDevicePropertyValue("GSIOverlayCount", 3);
    // A count of 3 with no properties for index 2 makes reading the whole list fail.
    Devices.ThrowsCom(Devices.ReadError, () => platform.OverlayManagement.OverlayElements);
  }

  [Fact]
  public void OverlayElements_ItemTakesNumbersAndNumericStringsAndRefusesOthers()
  {
    PmGSIOverlayElements elements = TwoElements().OverlayManagement.OverlayElements;
    IPmGSIOverlayElements automation = elements;
    IPropertyGridBaseList grid = elements;
    PmGSIOverlayElement second = elements.Item(1);
    // Item accepts a short, a numeric string and an int for the same index. Index 2, past the
    // count of 2, and index -1 give ArgumentException, as does an object that is not a number.
    Assert.Same(second, automation.Item((short)1));
    Assert.Same(second, automation.Item("1"));
    Assert.Same(second, grid.Item(1));
    Assert.Throws<ArgumentException>(() => elements.Item(2));
    Assert.Throws<ArgumentException>(() => elements.Item(-1));
    Assert.Throws<ArgumentException>(() => elements.Item(new object()));

    Assert.Equal(2, automation.Count);
    Assert.Equal(2, grid.Count);
    Assert.Equal(typeof(PmGSIOverlayElement), grid.ListItemType);
    Assert.Equal(new[] { elements.Item(0), second }, Enumerated(elements));
  }

  [Fact]
  public void OverlayElement_GridStringsAndLedFollowTheAssignment()
  {
    PmGSIOverlayElements elements = TwoElements().OverlayManagement.OverlayElements;
    PmGSIOverlayElement assigned = elements.Item(0);
    // The end address is 0x1000 + 0x100 - 1 = 0x10FF. The size is shown in decimal, then in hex in
    // brackets, then the unit text.
    Assert.Equal("0x00001000", assigned.StartAddressForPropertyGrid);
    Assert.Equal("0x000010FF", assigned.EndAddressForPropertyGrid);
    Assert.Equal("256 (0x100) " + Devices.MeText("IDS_OverlayManagement_OverlayElement_Size_Unit"), assigned.SizeForPropertyGrid);
    Assert.Equal(0x10FF, ((IPmGSIOverlayElement)assigned).EndAddress);
    Assert.Equal(Color.Green, assigned.AssignedForPropertyGrid.GetColor(0));

    PmGSIOverlayElement unassigned = elements.Item(1);
    // For an unassigned element the grid strings are empty, while the automation addresses throw
    // the not-available COMException. The LED turns gray instead of green.
    Assert.Equal("", unassigned.StartAddressForPropertyGrid);
    Assert.Equal("", unassigned.EndAddressForPropertyGrid);
    string notAvailable = Devices.CommonText("IDS_EXCEPTION_PROPERTY_NOT_AVAILABLE");
    Devices.ThrowsCom(notAvailable, () => ((IPmGSIOverlayElement)unassigned).StartAddress);
    Devices.ThrowsCom(notAvailable, () => unassigned.EndAddress);
    Assert.Equal(Color.Gray, unassigned.AssignedForPropertyGrid.GetColor(0));
  }
}
