using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class ColorFactory
  {
    /// <summary>
    /// The color ramp categories of the system styles (the categories their color ramps are filed under), in the
    /// order the style service gives them; none without the style service.
    /// </summary>
    public IReadOnlyList<string> GetColorRampCategories() =>
      SystemColorRamps().Select(item => item.Group).Where(group => !string.IsNullOrEmpty(group)).Distinct().ToList();

    /// <summary>The system styles' color ramp of the name (the name of its style item); null when none has it.</summary>
    public CIMColorRamp GetColorRamp(string colorRampName)
    {
      if (string.IsNullOrEmpty(colorRampName))
        return null;
      return SystemColorRamps().Where(item => item.Name == colorRampName).Select(item => item.GetObject() as CIMColorRamp)
        .FirstOrDefault(ramp => ramp != null);
    }

    private static List<StyleItemInternal> SystemColorRamps() =>
      StyleHelper.SearchItems(null, StyleItemType.ColorRamp, "", null);
  }
}
