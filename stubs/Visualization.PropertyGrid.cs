// Stand-in for the host program: the types of the host's property grid that a platform object
// uses. The Localizable attributes give the text of their key from the resource and assembly they
// name, as the host's grid reads it. The cell classes are empty: drawing is the host's renderer.
// Not part of the project.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace torneTec.Visualization.PropertyGrid
{
  internal static class LocalizableText
  {
    internal static string Get(string ResourceKey, string ResourceNamespace, string ResourceAssembly)
    {
      return new ResourceManager(ResourceNamespace, Assembly.Load(ResourceAssembly)).GetString(ResourceKey);
    }
  }

  public class LocalizableDisplayNameAttribute : DisplayNameAttribute
  {
    public LocalizableDisplayNameAttribute(string ResourceKey, string ResourceNamespace, string ResourceAssembly)
      : base(LocalizableText.Get(ResourceKey, ResourceNamespace, ResourceAssembly)) { }
  }

  public class LocalizableDescriptionAttribute : DescriptionAttribute
  {
    public LocalizableDescriptionAttribute(string ResourceKey, string ResourceNamespace, string ResourceAssembly)
      : base(LocalizableText.Get(ResourceKey, ResourceNamespace, ResourceAssembly)) { }
  }

  // A key that the resource lacks shows as itself, as a plain category does.
  public class LocalizableCategoryAttribute : CategoryAttribute
  {
    public LocalizableCategoryAttribute(string ResourceKey, string ResourceNamespace, string ResourceAssembly, int SortOrder)
      : base(LocalizableText.Get(ResourceKey, ResourceNamespace, ResourceAssembly) ?? ResourceKey) { }
  }

  public class OwnerDrawCellAttribute : Attribute
  {
    public OwnerDrawCellAttribute(Type CellType) { }
  }

  public class OwnerDrawLedCell
  {
  }

  public class OwnerDrawGlyphLedCell
  {
  }

  public enum CellAlignment { TopMiddle, MiddleLeft }

  public enum ImageTextRelation { ImageAboveText, BeforeText }

  public interface ILedDisplay
  {
    int Count { get; }
    CellAlignment CellAlignment { get; }
    ImageTextRelation ImageTextRelation { get; }
    Color GetColor(int index);
    string GetString(int index);
  }

  public interface IPropertyGridBaseList
  {
    int Count { get; }
    object Item(int Index);
    Type ListItemType { get; }
  }

  public interface INotifyListChanged
  {
    event EventHandler ListChanged;
  }
}
