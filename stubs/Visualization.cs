// Stand-in for the host program: the attributes the host's property grid reads from a platform
// object; the grid itself is the host's and is not rebuilt. Not part of the project.
using System;

namespace torneTec.Visualization
{
  public class HelpIDAttribute : Attribute
  {
    public HelpIDAttribute(int HelpID) { }
  }

  public class SortOrderAttribute : Attribute
  {
    public SortOrderAttribute(int SortOrder) { }
  }

  public class DependencyInvokeBindingAttribute : Attribute
  {
    public DependencyInvokeBindingAttribute(string PropertyName, object Value) { }
  }
}
