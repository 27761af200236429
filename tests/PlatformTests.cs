/*
 * Tests the platform object itself: which wizard pages it offers and the ECU state shown as a
 * coloured LED. It also tests how device property notifications become PropertyChanged and
 * ListChanged under the grid's names, that each automation call and device callback fires its
 * event, and that every Localizable attribute in the assembly finds its resource text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.Controls;
using torneTec.PlatformObjects.ME;
using torneTec.Visualization.PropertyGrid;
using Xunit;

public class PlatformTests
{
  [Fact]
  public void WizardPages_SelectionFirstForConnectionSetup_SegmentsFor41028_HostPagesOtherwise()
  {
    // Empty device values that let both pages be built.
    GSIPlatform platform = Devices.Platform("InterfaceCount", 0, "SelectedInterface", "", "MemorySegmentCount", 0);
    Assert.IsType<DSMEInterfaceSelectionWizardPage>(Assert.Single(platform.ProvideWizardPages(WizardPurpose.ConnectionSetup, 0)));
    Assert.IsType<MemorySegmentsControl>(Assert.Single(platform.ProvideWizardPages(WizardPurpose.CalibrationSetup, 41028)));
    // The segments page appears only for calibration setup with command id 41028. Another id, or
    // another purpose with the same id, gives no page.
    Assert.Empty(platform.ProvideWizardPages(WizardPurpose.CalibrationSetup, 41029));
    Assert.Empty(platform.ProvideWizardPages(WizardPurpose.MeasurementSetup, 41028));
  }

  [Theory]
  [InlineData(GSIState.gsRunOff, "Gray")]
  [InlineData(GSIState.gsConnected, "Green")]
  [InlineData(GSIState.Undefined, "Red")]
  public void ECUState_IsReadFromTheDeviceAndShownAsLed(GSIState State, string Colour)
  {
    GSIPlatform platform = Devices.Platform("ECUState", (int)State);
    Assert.Equal(State, ((IPmGSIPlatform)platform).ECUState);
    GSIStateLED led = platform.ECUStateForPropertyGrid;
    Assert.Equal(Color.FromName(Colour), led.GetColor(0));
    Assert.Equal(State.ToString(), led.GetString(0));
  }

  [Fact]
  public void ECUState_AFailedReadGivesTheReadError()
  {
    Devices.ThrowsCom(Devices.ReadError, () => new GSIPlatform().ECUStateForPropertyGrid);
  }

  [Fact]
  public void DeviceNotifications_ReachTheGridUnderTheirGridNames()
  {
    GSIPlatform platform = Devices.Platform("ECUState", 1, "GSIOverlayManagement", 1, "GSIOverlayCount", 1,
      "GSIOverlayElementNrLength_0", 4, "GSIOverlayElementNrAssigened_0", 0);
    List<string> updates = new List<string>();
    platform.PropertyChanged += (s, e) => updates.Add(e.PropertyName);
    platform.OverlayManagement.PropertyChanged += (s, e) => updates.Add("overlay " + e.PropertyName);
    PmGSIOverlayElements elements = platform.OverlayManagement.OverlayElements;
    elements.ListChanged += (s, e) => updates.Add("list of " + elements.Count);

    // A change to a property the grid does not show raises nothing and still returns 0.
    Assert.Equal(0, platform.OnSingleDevicePropertyChanged("EnableCRC"));
    Assert.Empty(updates);

    // The second element's properties are stored before the count rises to 2, since the list is
    // re-read when it is notified.
    platform.SetDevicePropertyValue("GSIOverlayElementNrLength_1", 8);
    platform.SetDevicePropertyValue("GSIOverlayElementNrAssigened_1", 0);
    platform.SetDevicePropertyValue("GSIOverlayCount", 2);
    string[] names = { "ECUState", "Unknown", "GSIOverlayManagement", "GSIOverlayCount" };
    Assert.Equal(0, platform.OnMultipleDevicePropertiesChanged(ref names));
    // ECUState reaches the platform as ECUStateForPropertyGrid, GSIOverlayManagement reaches the
    // overlay object as UseOverlayManagement, and GSIOverlayCount raises ListChanged after the
    // list has grown to 2. Unknown raises nothing.
    Assert.Equal(new[] { "ECUStateForPropertyGrid", "overlay UseOverlayManagement", "list of 2" }, updates);

    platform.SetDevicePropertyValue("GSIOverlayCount", 3);
    // With a count of 3 and no properties for index 2, the re-read fails, and the COMException
    // comes out of the notification call itself.
    Assert.Throws<System.Runtime.InteropServices.COMException>(() => platform.OnSingleDevicePropertyChanged("GSIOverlayCount"));
  }

  [Fact]
  public void PlatformEvents_FireForTheAutomationCalls()
  {
    GSIPlatform platform = new GSIPlatform();
    IPmGSIPlatform automation = platform;
    List<string> fired = new List<string>();
    foreach (EventInfo platformEvent in typeof(GSIPlatform).GetEvents())
    {
      string name = platformEvent.Name;
      if (platformEvent.EventHandlerType == typeof(EventHandler<EventArgs>))
        platformEvent.AddEventHandler(platform, new EventHandler<EventArgs>((s, e) => { Assert.Same(platform, s); fired.Add(name.Substring(8)); }));
    }

    automation.Connect();
    automation.StartMeasurement();
    automation.StopMeasurement();
    automation.StartOnlineCalibration();
    automation.StopOnlineCalibration();
    automation.Disconnect();
    // Starting is fired before Started. Disconnect fires only Disconnected, because neither
    // measurement nor calibration is running by then.
    Assert.Equal(new[] { "Connected", "MeasurementStarting", "MeasurementStarted", "MeasurementStopped",
      "OnlineCalibrationStarting", "OnlineCalibrationStarted", "OnlineCalibrationStopped", "Disconnected" }, fired);

    // The callbacks the device calls on its own each fire their own event.
    foreach (Type callbacks in new[] { typeof(IConnectionDeviceEvents), typeof(ICalibrationDeviceEvents), typeof(IMeasurementDeviceEvents) })
      foreach (MethodInfo callback in callbacks.GetMethods())
      {
        fired.Clear();
        Assert.Equal(0, callback.Invoke(platform, null));
        // Each callback takes no arguments and returns 0. Substring(10) drops the first ten
        // characters of its name, so OnPlatformConnected must fire the event recorded as
        // Connected.
        Assert.Equal(new[] { callback.Name.Substring(10) }, fired);
      }
  }

  [Fact]
  public void GridTexts_EveryLocalizableAttributeFindsItsKeyInItsResource()
  {
    List<string> missing = new List<string>();
    int found = 0;
    foreach (Type type in typeof(GSIPlatform).Assembly.GetTypes())
      foreach (MemberInfo member in type.GetProperties().Cast<MemberInfo>().Concat(new[] { type }))
        foreach (object attribute in member.GetCustomAttributes(false).Where(a => a is LocalizableDisplayNameAttribute || a is LocalizableDescriptionAttribute || a is LocalizableCategoryAttribute))
        {
          // The text is read through the base attribute classes. A key missing from its resource
          // gives null, except for a category, which falls back to the key itself, so text
          // starting with IDS_ counts as a key shown in place of its text.
          string text = attribute is DisplayNameAttribute ? ((DisplayNameAttribute)attribute).DisplayName
            : attribute is DescriptionAttribute ? ((DescriptionAttribute)attribute).Description : ((CategoryAttribute)attribute).Category;
          found++;
          if (text == null || text.StartsWith("IDS_"))
            missing.Add(type.Name + "." + member.Name + " " + attribute.GetType().Name);
        }
    // Requiring at least 36 attributes keeps the test from passing when the search finds none.
    Assert.True(found >= 36);
    Assert.Empty(missing);
  }
}
