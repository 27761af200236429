/*
 * These tests check that the GSI platform's settings objects keep their values in named device
 * properties, and that the automation view (IPmGSIPlatform) and the grid-facing objects share
 * those values. Each test builds a platform with the Devices helper from name/value pairs, writes
 * through one side and checks the stored value with Devices.Value. Further tests cover
 * PropertyChanged notifications, the online-calibration lock, the AppDomain ConfigurationAllowed
 * switch and the common error texts for failed device access.
 */
using System;
using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.ME;
using Xunit;

public class SettingsTests
{
  [Fact]
  public void Checksum_UsesEnableCRCAndRaisesGridUpdatesForAutomationWritesOnly()
  {
    GSIPlatform platform = Devices.Platform("EnableCRC", 5);
    PmGSIChecksumCalculation checksum = platform.GSISettings.ChecksumCalculation;
    IPmMeChecksumCalculation automation = ((IPmGSIPlatform)platform).GSISettings.ChecksumCalculation;
    List<string> updates = new List<string>();
    checksum.PropertyChanged += (s, e) => updates.Add(e.PropertyName);
    platform.Connect();

    Assert.True(automation.UseChecksumCalculation);
    // A write through the grid-facing object stores 0 on the device but raises no PropertyChanged;
    // only the automation write below adds one entry to the list.
    checksum.UseChecksumCalculation = false;
    Assert.Equal(0, Devices.Value(platform, "EnableCRC"));
    Assert.Empty(updates);
    automation.UseChecksumCalculation = true;
    Assert.Equal(1, Devices.Value(platform, "EnableCRC"));
    Assert.Equal(new[] { "UseChecksumCalculation" }, updates);

    // Once online calibration has started, the automation write throws and the device keeps its 1.
    platform.StartOnlineCalibration();
    Assert.Throws<InvalidOperationException>(() => automation.UseChecksumCalculation = false);
    Assert.Equal(1, Devices.Value(platform, "EnableCRC"));
  }

  [Fact]
  public void GeneralSettings_LimitCalibrationAccessUsesItsDevicePropertyAndUpdatesTheGrid()
  {
    // Both properties start at 0, and LimitCalibrationAccess writes only
    // LimitCalibrationAccessToMemorySegments.
    GSIPlatform platform = Devices.Platform("LimitCalibrationAccessToMemorySegments", 0,
      "RegardHardwareMemorySegmentsOnCalibrationAccess", 0);
    IPmGSIGeneralSettings automation = ((IPmGSIPlatform)platform).GeneralSettings;
    List<string> updates = new List<string>();
    platform.GeneralSettings.PropertyChanged += (s, e) => updates.Add(e.PropertyName);

    Assert.False(automation.LimitCalibrationAccess);
    platform.GeneralSettings.LimitCalibrationAccess = true;
    Assert.Equal(1, Devices.Value(platform, "LimitCalibrationAccessToMemorySegments"));
    Assert.True(automation.LimitCalibrationAccess);
    Assert.Equal(new[] { "LimitCalibrationAccess" }, updates);

    bool regard;
    Assert.True(platform.GeneralSettings.WriteRegardHardwareMemoryInformation(true));
    Assert.Equal(1, Devices.Value(platform, "RegardHardwareMemorySegmentsOnCalibrationAccess"));
    Assert.True(platform.GeneralSettings.ReadRegardHardwareMemoryInformation(out regard) && regard);
    Assert.Equal(1, Devices.Value(platform, "LimitCalibrationAccessToMemorySegments"));
  }

  [Fact]
  public void GeneralSettings_InheritedSettingsPassThroughTheAutomationInterface()
  {
    // A platform built without Devices and never connected; values set on either side are still
    // seen on the other.
    GSIPlatform platform = new GSIPlatform();
    IPmGSIGeneralSettings automation = ((IPmGSIPlatform)platform).GeneralSettings;
    automation.InitialPage = InitialPageType.ReferencePage;
    automation.CrossRead = true;
    automation.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.UseReferencePage;
    Assert.Equal(InitialPageType.ReferencePage, platform.GeneralSettings.InitialPage);
    Assert.True(platform.GeneralSettings.CrossRead);
    Assert.Equal(OnlineCalibrationBehavior.UseReferencePage, platform.GeneralSettings.StartOnlineCalibrationBehavior);
    platform.GeneralSettings.AutomaticReconnectBehavior = AutomaticReconnectBehavior.On;
    Assert.Equal(AutomaticReconnectBehavior.On, automation.AutomaticReconnectBehavior);

    Assert.True(automation.SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior.UseWorkingPage));
    // The behaviour value 7, cast from an integer, is reported as not supported.
    Assert.False(automation.SupportsResumeOnlineCalibrationBehavior((OnlineCalibrationBehavior)7));
  }

  /// <summary>
  /// Each row names a device property and an automation write that sets it to true, which the
  /// theory expects to store 1.
  /// </summary>
  public static TheoryData<string, Action<IPmGSIPlatform>> AutomationWrites = new TheoryData<string, Action<IPmGSIPlatform>>
  {
    { "EnableCRC", p => p.GSISettings.ChecksumCalculation.UseChecksumCalculation = true },
    { "LimitCalibrationAccessToMemorySegments", p => p.GeneralSettings.LimitCalibrationAccess = true },
    { "GSIOverlayManagement", p => p.OverlayManagement.UseOverlayManagement = true },
  };

  [Theory]
  [MemberData(nameof(AutomationWrites))]
  public void ConfigurationAllowed_FalseWithAReasonRefusesAutomationWrites(string DeviceProperty, Action<IPmGSIPlatform> Write)
  {
    GSIPlatform platform = Devices.Platform(DeviceProperty, 0, "GSIOverlayCount", 1);
    platform.Connect();
    try
    {
      // The switch is an object array of {allowed, reason}; false with a reason makes automation
      // writes throw with that reason as the message and leaves the device at 0.
      AppDomain.CurrentDomain.SetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed", new object[] { false, "configuration locked" });
      Assert.Equal("configuration locked", Assert.Throws<InvalidOperationException>(() => Write(platform)).Message);
      Assert.Equal(0, Devices.Value(platform, DeviceProperty));

      // False with a null reason does not block the write, so the value reaches the device.
      AppDomain.CurrentDomain.SetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed", new object[] { false, null });
      Write(platform);
      Assert.Equal(1, Devices.Value(platform, DeviceProperty));
    }
    finally
    {
      // Clearing the switch in finally keeps it from reaching later tests in the same AppDomain.
      AppDomain.CurrentDomain.SetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed", null);
    }
  }

  /// <summary>
  /// Each row gives a device property, a read of its setting and a write of a new value.
  /// </summary>
  public static TheoryData<string, Func<GSIPlatform, object>, Action<GSIPlatform>> DeviceBackedSettings = new TheoryData<string, Func<GSIPlatform, object>, Action<GSIPlatform>>
  {
    { "EnableCRC", p => p.GSISettings.ChecksumCalculation.UseChecksumCalculation, p => p.GSISettings.ChecksumCalculation.UseChecksumCalculation = true },
    { "LimitCalibrationAccessToMemorySegments", p => p.GeneralSettings.LimitCalibrationAccess, p => p.GeneralSettings.LimitCalibrationAccess = true },
    { "GSIOverlayManagement", p => p.OverlayManagement.UseOverlayManagement, p => p.OverlayManagement.UseOverlayManagement = true },
    { "SelectedInterface", p => p.InterfaceSelection.SelectedInterface, p => p.InterfaceSelection.SelectedInterface = "USB" },
  };

  [Theory]
  [MemberData(nameof(DeviceBackedSettings))]
  public void DeviceBackedSettings_FailedReadsAndWritesGiveTheCommonTexts(string DeviceProperty, Func<GSIPlatform, object> Read, Action<GSIPlatform> Write)
  {
    // The row's own property is not seeded here, so the read is expected to fail with
    // Devices.ReadError.
    GSIPlatform platform = Devices.Platform("GSIOverlayCount", 1, "InterfaceCount", 0);
    platform.Connect();
    Devices.ThrowsCom(Devices.ReadError, () => Read(platform));

    // the device refuses a value of another type than the one it holds
    platform.SetDevicePropertyValue(DeviceProperty, 2.5);
    // The write is wrapped to return null because ThrowsCom takes a value-returning delegate like
    // the read above.
    Devices.ThrowsCom(Devices.WriteError, () => { Write(platform); return null; });
  }
}
