using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// A style item read from a style through the style service: the engine's item that it was read
/// from, which saving writes back.
/// </summary>
public partial class StyleItemInternal
{
  /// <summary>The item as the style service gave it, with its name, key, category and style.</summary>
  internal StyleItemInternal(IStyleItemInterop interop) : this(interop.GetType(), interop.GetXml())
  {
    Interop = interop;
    Name = interop.GetName();
    ID = Key = interop.GetKey();
    Group = interop.GetCategory();
    Container = StylePath = interop.GetStylePath();
  }

  /// <summary>The engine's item it was read from; none for an item made in code.</summary>
  internal IStyleItemInterop Interop { get; }

  /// <summary>The kind of the style the item comes from; Invalid for an item made in code.</summary>
  public StyleType StyleType => Interop?.GetStyleType() ?? StyleType.Invalid;

  /// <summary>Writes the item's name, key, category and content to the engine's item.</summary>
  public void UpdateInterop()
  {
    if (Interop == null)
      return;
    Interop.SetName(Name);
    Interop.SetKey(Key ?? string.Empty);
    Interop.SetCategory(Group);
    Interop.SetType(ItemType);
    if (ItemXml != null)
      Interop.SetXml(ItemXml);
  }
}
