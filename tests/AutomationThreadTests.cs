/*
 * Checks that automation calls made from a worker thread run on the thread that owns the platform
 * and give the same results as calls made on that thread. RunAsScript starts an owning thread that
 * runs queued actions under its own SynchronizationContext, builds the platform there through
 * OnUiThread, then runs the script as a thread-pool task and blocks until it ends.
 * CompareEveryMember calls each non-void interface method from both threads and compares, then
 * flips each writable property from the worker and reads it back on the owning thread. The owning
 * thread must be stopped with Quit and then joined, even when the script fails, or its loop keeps
 * waiting for messages.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using Xunit;

/// <summary>
/// The platform lives on the host's UI thread; a script calls it from a worker thread. Mono keeps
/// one Windows Forms context a process, bound to the first thread that made a control, so the
/// owning thread here runs a message loop of its own.
/// </summary>
public class AutomationThreadTests
{
  /// <summary>
  /// Only Send is overridden: it queues the call and blocks the caller until the loop thread has
  /// run it. Post keeps the base behaviour, which hands the call to the thread pool instead.
  /// </summary>
  sealed class OwningThread : SynchronizationContext
  {
    readonly BlockingCollection<Action> m_Messages = new BlockingCollection<Action>();

    public override void Send(SendOrPostCallback Call, object State)
    {
      using (ManualResetEventSlim done = new ManualResetEventSlim())
      {
        // done is set only after Call returns. If Call throws, Send would wait forever, which is
        // why OnUiThread catches every exception inside the callback it sends.
        m_Messages.Add(() => { Call(State); done.Set(); });
        done.Wait();
      }
    }

    public void Run()
    {
      // With this set, SynchronizationContext.Current on the loop thread is this object, so code
      // there that captures the current context sends back into the same loop.
      SetSynchronizationContext(this);
      // GetConsumingEnumerable blocks while the queue is empty and ends only after Quit has called
      // CompleteAdding and the queue has drained; then Run returns and Join can finish.
      foreach (Action message in m_Messages.GetConsumingEnumerable())
        message();
    }

    public void Quit()
    {
      // After this, Add throws InvalidOperationException, so Send must not be called once Quit has
      // run.
      m_Messages.CompleteAdding();
    }
  }

  OwningThread m_Owner = new OwningThread();
  Thread m_UiThread;

  /// <summary>
  /// Runs Call on the owning thread and waits for it. An exception there is caught, carried back
  /// and rethrown here through ExceptionDispatchInfo, which keeps its stack trace, so Assert.Throws
  /// in a script sees the same exception type as a direct call would raise.
  /// </summary>
  object OnUiThread(Func<object> Call)
  {
    object result = null;
    Exception failure = null;
    m_Owner.Send(state => { try { result = Call(); } catch (Exception e) { failure = e; } }, null);
    if (failure != null)
      ExceptionDispatchInfo.Capture(failure).Throw();
    return result;
  }

  void RunAsScript(Action<GSIPlatform> Script)
  {
    m_UiThread = new Thread(m_Owner.Run);
    m_UiThread.Start();
    // The platform is created on the owning thread, so that thread is the one it was built on. The
    // device properties set up one interface, one assigned overlay element at 0x400 and no memory
    // segments for the members compared below.
    GSIPlatform platform = (GSIPlatform)OnUiThread(() => Devices.Platform("ECUState", 2, "EnableCRC", 1,
      "LimitCalibrationAccessToMemorySegments", 0, "GSIOverlayManagement", 1, "GSIOverlayCount", 1,
      "GSIOverlayElementNrLength_0", 16, "GSIOverlayElementNrAssigened_0", 1, "GSIOverlayElementNrStartAddress_0", 0x400,
      "MemorySegmentCount", 0, "InterfaceCount", 1, "InterfaceName_0", "USB", "EPK_ECU", "ecu", "DisplayName", "bench"));
    try
    {
      // Task.Run puts the script on a thread-pool thread, never the owning one. GetResult blocks
      // until the script ends and rethrows its exception itself rather than wrapped in an
      // AggregateException.
      Task.Run(() => Script(platform)).GetAwaiter().GetResult();
    }
    finally
    {
      m_Owner.Quit();
      m_UiThread.Join();
    }
  }

  /// <summary>
  /// Calls every member of an automation interface from this worker and on the UI thread, and
  /// compares; each setter writes another value from the worker, which the UI thread then reads.
  /// </summary>
  void CompareEveryMember(object Target, Type Interface)
  {
    foreach (MethodInfo method in Interface.GetMethods().Where(m => m.ReturnType != typeof(void)))
    {
      // Each object parameter gets the boxed int 0 and any other parameter gets UseReferencePage.
      // For example, an Item method taking an object receives 0 and so returns the first element.
      object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(object) ? (object)0 : OnlineCalibrationBehavior.UseReferencePage).ToArray();
      // The owning thread's result is taken first and is the reference. The same call made
      // directly from the worker must match it.
      object expected = OnUiThread(() => method.Invoke(Target, args));
      object actual = method.Invoke(Target, args);
      // Two enumerator objects are not equal even when they yield the same items, so both are
      // drained into lists and the lists are compared; each enumerator is consumed here.
      if (expected is IEnumerator)
        Assert.Equal(Items((IEnumerator)expected), Items((IEnumerator)actual));
      else
        Assert.Equal(expected, actual);
    }
    foreach (PropertyInfo property in Interface.GetProperties().Where(p => p.CanWrite))
    {
      object value = property.GetValue(Target);
      // Every writable property must be bool or an enum, because anything else throws in
      // Enum.ToObject. A bool is negated, and an enum value of 0 becomes 1 while 1 becomes 0.
      object other = value is bool ? !(bool)value : Enum.ToObject(value.GetType(), 1 - Convert.ToInt32(value));
      property.SetValue(Target, other);
      // The value written from the worker has to be what the owning thread reads back.
      Assert.Equal(other, OnUiThread(() => property.GetValue(Target)));
    }
  }

  static List<object> Items(IEnumerator Enumerator)
  {
    List<object> items = new List<object>();
    while (Enumerator.MoveNext())
      items.Add(Enumerator.Current);
    return items;
  }

  [Fact]
  public void AutomationFromAWorkerThread_RunsOnTheOwningThreadAndReturnsTheSame()
  {
    RunAsScript(platform =>
    {
      IPmGSIPlatform automation = platform;
      CompareEveryMember(automation, typeof(IPmGSIPlatform));
      CompareEveryMember(automation.GSISettings, typeof(IPmGSISettings));
      CompareEveryMember(automation.GSISettings.ChecksumCalculation, typeof(IPmMeChecksumCalculation));
      CompareEveryMember(automation.GeneralSettings, typeof(IPmGSIGeneralSettings));
      CompareEveryMember(automation.OverlayManagement, typeof(IPmGSIOverlayManagement));
      CompareEveryMember(automation.OverlayManagement.OverlayElements, typeof(IPmGSIOverlayElements));
      CompareEveryMember(automation.OverlayManagement.OverlayElements.Item(0), typeof(IPmGSIOverlayElement));

      List<Thread> eventThreads = new List<Thread>();
      platform.PlatformConnected += (s, e) => eventThreads.Add(Thread.CurrentThread);
      platform.PlatformMeasurementStarted += (s, e) => eventThreads.Add(Thread.CurrentThread);
      platform.PlatformOnlineCalibrationStarted += (s, e) => eventThreads.Add(Thread.CurrentThread);
      automation.Connect();
      automation.StartMeasurement();
      automation.StopMeasurement();
      automation.StartOnlineCalibration();
      // While the online calibration runs, setting the checksum flag must fail with the message of
      // CheckCalibrationStateStopped, carried from the owning thread by the rethrow in OnUiThread.
      Assert.Equal("Not possible while the online calibration runs.",
        Assert.Throws<InvalidOperationException>(() => automation.GSISettings.ChecksumCalculation.UseChecksumCalculation = true).Message);
      automation.StopOnlineCalibration();
      automation.Disconnect();
      // Exactly three events are handled here, and each must have been raised on the owning thread
      // although every call came from the worker.
      Assert.Equal(new[] { m_UiThread, m_UiThread, m_UiThread }, eventThreads);
      Assert.Equal(ConnectionState.Disconnected, automation.ConnectionState);
    });
  }
}
