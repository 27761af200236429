// The host's part, and no more: creates GSIPlatform as the host does, stores the device file's
// properties as its device, and drives every job through the platform's own code, printing each
// result or the message of the exception it raised.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.Common;
using torneTec.PlatformObjects.ME;

namespace GSIHost
{
  static class Program
  {
    [STAThread]
    static int Main(string[] args)
    {
      // Without a device file the run stops with exit code 2 before any platform object is
      // created; "--wizard" is looked for anywhere in args.
      if (args.Length < 1)
      {
        Console.Error.WriteLine("usage: GSIHost.exe DEVICE_FILE [--wizard]");
        return 2;
      }
      GSIPlatform platform = new GSIPlatform();
      IPmGSIPlatform automation = platform;
      List<string> names = new List<string>();
      // Each line keeps only the text before the first '#'. Lines with no '=' are skipped. Name
      // and value are trimmed, and the value goes through ParseValue. For example,
      // "MemorySegmentCount = 2 # two" stores the int 2 under "MemorySegmentCount". A name given
      // twice is set twice and listed twice in names.
      foreach (string line in File.ReadAllLines(args[0]))
      {
        string text = line.Split('#')[0];
        int equals = text.IndexOf('=');
        if (equals < 0)
          continue;
        string name = text.Substring(0, equals).Trim();
        platform.SetDevicePropertyValue(name, ParseValue(text.Substring(equals + 1).Trim()));
        names.Add(name);
      }

      // Only events of type EventHandler<EventArgs> are wired here. eventName is copied per event
      // so that each handler prints its own name; PropertyChanged has another handler type and is
      // wired below.
      foreach (EventInfo platformEvent in typeof(GSIPlatform).GetEvents())
      {
        string eventName = platformEvent.Name;
        if (platformEvent.EventHandlerType == typeof(EventHandler<EventArgs>))
          platformEvent.AddEventHandler(platform, new EventHandler<EventArgs>((s, e) => Console.WriteLine("  event: " + eventName)));
      }
      // One handler serves all four sources; the sender's type name tells the lines apart.
      PropertyChangedEventHandler gridUpdate = (s, e) => Console.WriteLine("  grid: {0}.{1} changed", s.GetType().Name, e.PropertyName);
      platform.PropertyChanged += gridUpdate;
      platform.OverlayManagement.PropertyChanged += gridUpdate;
      platform.GSISettings.ChecksumCalculation.PropertyChanged += gridUpdate;
      platform.GeneralSettings.PropertyChanged += gridUpdate;

      // Every job runs through Step, so an exception is printed and the run goes on with the next
      // job.
      Step("identity", () => Console.WriteLine("  type {0}, name {1}, unique name {2}", automation.Type, automation.Name, automation.UniqueName));
      Step("ECU state", () =>
      {
        GSIStateLED led = platform.ECUStateForPropertyGrid;
        Console.WriteLine("  {0}, LED {1} \"{2}\"", automation.ECUState, led.GetColor(0).Name, led.GetString(0));
      });
      Step("interface selection", () =>
      {
        PmMeInterfaceSelection selection = platform.InterfaceSelectionForPropertyGrid;
        // string.Format calls selection.ToString(), which reads SelectedInterface from the device;
        // a missing property makes this step print a COMException.
        Console.WriteLine("  available: {0}; selected: {1}", string.Join(", ", selection.AvailableInterfaces), selection);
      });
      Step("memory segments", () =>
      {
        foreach (PmMemorySegment segment in platform.MemorySegments.Segments)
          Console.WriteLine("  0x{0:X8} to 0x{1:X8}, {2} bytes", segment.StartAddress, segment.StartAddress + segment.Length - 1, segment.Length);
      });
      Step("overlay management", () =>
      {
        PmGSIOverlayElements elements = platform.OverlayManagement.OverlayElements;
        // The ListChanged handler is attached before the toggle below, so a list change caused by
        // it is printed.
        elements.ListChanged += (s, e) => Console.WriteLine("  grid: overlay element list changed");
        foreach (PmGSIOverlayElement element in elements)
          Console.WriteLine("  {0}: start \"{1}\", end \"{2}\", size \"{3}\", LED {4}", element.Name, element.StartAddressForPropertyGrid,
            element.EndAddressForPropertyGrid, element.SizeForPropertyGrid, element.AssignedForPropertyGrid.GetColor(0).Name);
        IPmGSIOverlayManagement overlay = automation.OverlayManagement;
        Console.WriteLine("  use overlay management: {0}", overlay.UseOverlayManagement);
        overlay.UseOverlayManagement = !overlay.UseOverlayManagement;
        Console.WriteLine("  toggled: {0}", overlay.UseOverlayManagement);
      });
      // Read outside any Step, so an exception here ends Main. The interface is kept because the
      // calibration step at 104 writes it again.
      IPmMeChecksumCalculation checksum = automation.GSISettings.ChecksumCalculation;
      Step("checksum", () =>
      {
        Console.WriteLine("  algorithm {0}, in use: {1}", platform.GSISettings.ChecksumCalculation.ChecksumAlgorithm, checksum.UseChecksumCalculation);
        checksum.UseChecksumCalculation = !checksum.UseChecksumCalculation;
        Console.WriteLine("  toggled, in use: {0}", checksum.UseChecksumCalculation);
      });
      IPmGSIGeneralSettings settings = automation.GeneralSettings;
      Step("general settings", () =>
      {
        Console.WriteLine("  limit calibration access: {0}", settings.LimitCalibrationAccess);
        settings.LimitCalibrationAccess = !settings.LimitCalibrationAccess;
        Console.WriteLine("  toggled: {0}", settings.LimitCalibrationAccess);
      });

      // The jobs run in this order, and each prints the three states afterwards, also when the job
      // threw.
      StateStep("connect", automation, automation.Connect);
      StateStep("start measurement", automation, automation.StartMeasurement);
      StateStep("stop measurement", automation, automation.StopMeasurement);
      StateStep("start online calibration", automation, automation.StartOnlineCalibration);
      // Toggles checksum use while online calibration is running, to show whether the platform
      // accepts or rejects the write in that state.
      StateStep("checksum write during online calibration", automation, () => checksum.UseChecksumCalculation = !checksum.UseChecksumCalculation);
      StateStep("stop online calibration", automation, automation.StopOnlineCalibration);
      StateStep("disconnect", automation, automation.Disconnect);

      Step("device notification of " + names.Count + " properties", () =>
      {
        // A copy of the names is passed by ref, so the list itself is not exposed to the call.
        string[] changed = names.ToArray();
        platform.OnMultipleDevicePropertiesChanged(ref changed);
      });

      // Application.Run in ShowWizardPages blocks until the form is closed; the exit code is 0
      // whether or not any step failed.
      if (Array.IndexOf(args, "--wizard") >= 0)
        ShowWizardPages(platform);
      return 0;
    }

    /// <summary>
    /// A "0x" prefix, in any case, is read as hex. Convert.ToInt32 with base 16 gives "0xFFFFFFFF"
    /// as -1, and malformed hex throws uncaught from the file loop. Otherwise an invariant-culture
    /// integer with an optional sign is parsed, so "-5" gives -5, while "3.5" or "1,000" stay
    /// strings.
    /// </summary>
    static object ParseValue(string Text)
    {
      int number;
      if (Text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
        return Convert.ToInt32(Text.Substring(2), 16);
      if (int.TryParse(Text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
        return number;
      return Text;
    }

    /// <summary>
    /// Prints the title, then runs the job; any exception is caught and printed as its type name
    /// and message.
    /// </summary>
    static void Step(string Title, Action Job)
    {
      Console.WriteLine(Title + ":");
      try
      {
        Job();
      }
      catch (Exception e)
      {
        Console.WriteLine("  {0}: {1}", e.GetType().Name, e.Message);
      }
    }

    /// <summary>
    /// The states are read outside Step's try, so an exception while reading them ends the run.
    /// </summary>
    static void StateStep(string Title, IPmGSIPlatform Platform, Action Job)
    {
      Step(Title, Job);
      Console.WriteLine("  states: {0}, measurement {1}, calibration {2}", Platform.ConnectionState, Platform.MeasurementState, Platform.CalibrationState);
    }

    static void ShowWizardPages(GSIPlatform Platform)
    {
      TabControl tabs = new TabControl { Dock = DockStyle.Fill };
      // Connection pages come first, then calibration pages; each page is cast to Control in the
      // loop, and anything else throws InvalidCastException, which is not caught.
      List<object> pages = new List<object>(Platform.ProvideWizardPages(WizardPurpose.ConnectionSetup, 0));
      pages.AddRange(Platform.ProvideWizardPages(WizardPurpose.CalibrationSetup, 41028));
      foreach (Control page in pages)
      {
        TabPage tab = new TabPage(page.GetType().Name);
        page.Dock = DockStyle.Fill;
        tab.Controls.Add(page);
        tabs.TabPages.Add(tab);
      }
      TabPage gridTab = new TabPage("PropertyGrid");
      // The last tab shows the platform itself in a PropertyGrid.
      gridTab.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = Platform });
      tabs.TabPages.Add(gridTab);
      Form form = new Form { Text = "GSI platform wizard pages", Width = 600, Height = 500 };
      form.Controls.Add(tabs);
      Application.Run(form);
    }
  }
}
