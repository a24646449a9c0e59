/*
 * Represents a topographic north arrow as a layout map surround element with rotation locked.
 * After Init, the aspect ratio lock and the fixed frame both follow the element's
 * DrawToSpecification flag. It is saved as a north arrow style built from a clone of the CIM
 * element.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts
{
  internal class TopoNorthArrow : MapSurround
  {
    internal TopoNorthArrow(IElementContainer container, Layout layout)
      : base(container, layout)
    {
      ImagePath = "NorthArrow16";
      ElementType = LayoutElementType.TopoNorthArrow;
      // This default holds only until Init replaces it with the element's DrawToSpecification
      // value.
      IsAspectRatioDisabled = true;
      IsRotationDisabled = true;
    }

    internal override bool CanSaveAsStyle => true;
    internal override bool HasFixedFrame => (CIMElement as CIMTopoNorthArrow).DrawToSpecification;
    internal override string Category => Properties.Resources.CategoryNorthArrows;

    protected override async Task<object> GetStyleAsync()
    {
      var na = await Util.CloneAsync(CIMElement) as CIMTopoNorthArrow;
      // For USTopoStandard, Date is cleared on the clone so the saved style carries no date, while
      // other specifications keep theirs. A clone that is not a CIMTopoNorthArrow makes na null,
      // so the style returned is null.
      if (na != null && MapProductSpecType.USTopoStandard == na.ProductSpecification)
        na.Date = null;
      return na;
    }

    protected override StyleItemType GetStyleType() => StyleItemType.NorthArrow;

    internal override void Init(CIMElement cimElement)
    {
      // The base initialization runs first so that the flag set below is not overwritten by it.
      base.Init(cimElement);
      var na = cimElement as CIMTopoNorthArrow;
      // The flag is only recomputed when the element is a CIMTopoNorthArrow.
      if (na != null)
        IsAspectRatioDisabled = na.DrawToSpecification;
    }
  }
}
