using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public static partial class StyleHelper
  {
    /// <summary>
    /// The color ramps in the style whose names, tags or categories match the search text (all of them for an
    /// empty text); none for no style. Runs on the worker thread.
    /// </summary>
    public static IList<ColorRampStyleItem> SearchColorRamps(StyleProjectItem styleProjectItem, string searchString)
    {
      if (styleProjectItem == null)
        return new List<ColorRampStyleItem>();
      return SearchItems(styleProjectItem.Path, StyleItemType.ColorRamp, searchString, Utilities.GetColorManagementSettingsFromActiveView(true))
        .Select(item => new ColorRampStyleItem { Name = item.Name, Key = item.ID, StylePath = item.Container, ColorRamp = item.GetObject() as CIMColorRamp }).ToList();
    }
  }
}
