using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// A map surround that shows the scale of its map frame as a bar or line, or as two bars in two
  /// units (a dual scale bar). It accepts scale bar style items.
  /// </summary>
  public sealed class ScaleBar : MapSurround
  {
    internal ScaleBar(IElementContainer parent, Layout layout, bool isDualScaleBar = false) : base(parent, layout)
    {
      IsDualScaleBar = isDualScaleBar;
    }

    public override bool CanApplyStyle(StyleItem styleItem) => styleItem?.ItemType == StyleItemType.ScaleBar;

    internal bool IsDualScaleBar { get; }

    internal CIMDualScaleBar CIMDualScaleBar => CIMElement as CIMDualScaleBar;

    /// <summary>The upper bar of a dual scale bar, or the scale bar itself.</summary>
    internal CIMScaleBar UpperScaleBar => CIMDualScaleBar?.UpperScaleBar ?? CIMElement as CIMScaleBar;

    /// <summary>The lower bar of a dual scale bar, or null.</summary>
    internal CIMScaleBar LowerScaleBar => CIMDualScaleBar?.LowerScaleBar;

    /// <summary>Whether the (upper) bar is drawn as a line rather than filled divisions.</summary>
    internal bool IsScaleLine => UpperScaleBar is CIMScaleLine;

    /// <summary>The kind of scale bar (line, alternating, hollow, dual...) is the engine's to tell.</summary>
    internal override void Init(CIMElement cimElement)
    {
      base.Init(cimElement);
      ElementType = LayoutsModule.ElementService.GetElementType(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current),
        (_host as Layout)?.URI, Name);
    }

    internal override string Category => Resources.CategoryScaleBars;

    internal override bool CanSaveAsStyle => true;

    protected override Task<object> GetStyleAsync() =>
      ArcGIS.Desktop.Internal.Models.Utilities.Util.CloneAsync<object>(CIMElement);

    protected override StyleItemType GetStyleType() => StyleItemType.ScaleBar;

    /// <summary>Whether the elements hold both scale bars and dual scale bars.</summary>
    internal static bool IsBothScaleBarAndDualScaleBarSelected(Element[] elements)
    {
      var scaleBars = elements?.OfType<ScaleBar>().ToList();
      if (scaleBars == null || scaleBars.Count == 0)
        return false;
      return scaleBars.Any(s => s.IsDualScaleBar) && scaleBars.Any(s => !s.IsDualScaleBar);
    }
  }
}
