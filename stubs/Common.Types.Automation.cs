// Stand-in for the host program: the enumerator it hands to automation clients; not part of the
// project.
using System.Collections;

namespace torneTec.Common.Types.Automation
{
  public class GenericEnumeratorWrapper : IEnumerator
  {
    readonly IEnumerator m_Enumerator;

    public GenericEnumeratorWrapper(IEnumerator Enumerator)
    {
      m_Enumerator = Enumerator;
    }

    public object Current
    {
      get { return m_Enumerator.Current; }
    }

    public bool MoveNext()
    {
      return m_Enumerator.MoveNext();
    }

    public void Reset()
    {
      m_Enumerator.Reset();
    }
  }
}
