/*
 * Defines the north arrow, a map surround element on a layout. The constructor fixes its icon and
 * element type and turns off aspect-ratio and rotation changes. Style support accepts only
 * north-arrow style items, reports the north-arrow style type, and builds the style from the
 * element's CIM definition.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Layouts
{
  public sealed class NorthArrow : MapSurround
  {
    public override bool CanApplyStyle(StyleItem styleItem)
    {
      // A null style item returns false instead of throwing.
      if (styleItem == null)
        return false;
      return styleItem.ItemType == StyleItemType.NorthArrow;
    }

    internal NorthArrow(IElementContainer container, Layout layout)
      : base(container, layout)
    {
      this.ImagePath = "NorthArrow16";
      this.ElementType = ServiceContracts.LayoutElementType.MarkerNorthArrow;
      this.IsAspectRatioDisabled = true;
      this.IsRotationDisabled = true;
    }

    internal override string Category { get { return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.CategoryNorthArrows; } }

    internal override bool CanSaveAsStyle { get { return true; } }

    protected override Task<object> GetStyleAsync()
    {
      return ArcGIS.Desktop.Internal.Models.Utilities.Util.CloneAsync<object>(CIMElement);
    }

    /// <summary>
    /// Gives the same style type that CanApplyStyle accepts.
    /// </summary>
    protected override StyleItemType GetStyleType()
    {
      return StyleItemType.NorthArrow;
    }
  }
}
