// Stand-in for the host program: its helpers that run automation calls on the thread that owns a
// platform object and mark them as automated. Not part of the project.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace torneTec.Common.Automation
{
  /// <summary>
  /// Sends calls to the thread, and its synchronization context, that created the invoker.
  /// </summary>
  public class STAInvoker
  {
    public delegate T STACallWrapper<T>();
    public delegate TResult STACallWrapper<TResult, TArg>(TArg Arg);
    public delegate void STACallWrapperVoid();
    public delegate void STACallWrapperVoid<T>(T Arg);

    readonly Thread m_Thread = Thread.CurrentThread;
    readonly SynchronizationContext m_Context = SynchronizationContext.Current;

    public bool InvokeRequired
    {
      get { return m_Context != null && Thread.CurrentThread != m_Thread; }
    }

    public T Call<T>(STACallWrapper<T> Call)
    {
      T result = default(T);
      Send(() => result = Call());
      return result;
    }

    public TResult Call<TResult, TArg>(STACallWrapper<TResult, TArg> Call, TArg Arg)
    {
      TResult result = default(TResult);
      Send(() => result = Call(Arg));
      return result;
    }

    public void Call(STACallWrapperVoid Call)
    {
      Send(() => Call());
    }

    public void Call<T>(STACallWrapperVoid<T> Call, T Arg)
    {
      Send(() => Call(Arg));
    }

    void Send(Action Action)
    {
      Exception error = null;
      m_Context.Send(state =>
      {
        try { Action(); }
        catch (Exception e) { error = e; }
      }, null);
      if (error != null)
        ExceptionDispatchInfo.Capture(error).Throw();
    }
  }

  /// <summary>
  /// Marks the calls made inside its scope on this thread as automation calls.
  /// </summary>
  public sealed class AutomationFlag : IDisposable
  {
    [ThreadStatic]
    static bool s_IsAutomated;
    readonly bool m_Previous;

    public AutomationFlag(bool IsAutomated)
    {
      m_Previous = s_IsAutomated;
      s_IsAutomated = IsAutomated;
    }

    public static bool IsAutomated
    {
      get { return s_IsAutomated; }
    }

    public void Dispose()
    {
      s_IsAutomated = m_Previous;
    }
  }
}
