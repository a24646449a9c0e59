/*
 * Defines the layout element for an aviation north arrow as a kind of map surround. The
 * constructor sets its image key and element type and disables changes to aspect ratio and
 * rotation. The overrides give it a fixed frame, place it in the north arrow category, and supply
 * its style from CIMElement with the north arrow style item type.
 */
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System.Threading.Tasks;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts
{
  internal class AviationNorthArrow : MapSurround
  {
    internal AviationNorthArrow(IElementContainer container, Layout layout) : base(container, layout)
    {
      ImagePath = "NorthArrow16";
      ElementType = LayoutElementType.AviationNorthArrow;
      IsAspectRatioDisabled = true;
      IsRotationDisabled = true;
    }

    internal override bool HasFixedFrame
    {
      get
      {
        return true;
      }
    }

    internal override string Category
    {
      get
      {
        return Resources.CategoryNorthArrows;
      }
    }
    /// <summary>
    /// The style comes from passing CIMElement through Util.CloneAsync rather than returning
    /// CIMElement itself.
    /// </summary>
    protected override Task<object> GetStyleAsync()
    {
      return Util.CloneAsync<object>(CIMElement);
    }

    protected override StyleItemType GetStyleType()
    {
      return StyleItemType.NorthArrow;
    }
  }
}
