// Stand-in for the host program: the types of the host's property grid that a platform object
// uses. The cell classes are empty: drawing is the host's renderer. Not part of the project.
using System;
using System.Drawing;

namespace torneTec.Visualization.PropertyGrid
{
  public class LocalizableDisplayNameAttribute : Attribute
  {
    public LocalizableDisplayNameAttribute(string ResourceKey, string ResourceNamespace, string ResourceAssembly) { }
  }

  public class LocalizableDescriptionAttribute : Attribute
  {
    public LocalizableDescriptionAttribute(string ResourceKey, string ResourceNamespace, string ResourceAssembly) { }
  }

  public class LocalizableCategoryAttribute : Attribute
  {
    public LocalizableCategoryAttribute(string ResourceKey, string ResourceNamespace, string ResourceAssembly, int SortOrder) { }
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
