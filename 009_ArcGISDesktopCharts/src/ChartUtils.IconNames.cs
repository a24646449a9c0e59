using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  internal static partial class ChartUtils
  {
    /// <summary>The object id field that the profile chart plots its points along.</summary>
    internal const string STR_OID_FLD = "OBJECTID";

    private static readonly Dictionary<string, string> _iconNames = new Dictionary<string, string>
    {
      ["column"] = "Bar_Chart16", ["bar"] = "Bar_Chart16", ["pie"] = "PieChart16", ["histogram"] = "Histogram16",
      ["scatter"] = "Scatterplot16", ["scatterMatrix"] = "ScatterplotMatrix16", ["line"] = "Line_Chart16",
      ["profileGraph"] = "3DAnalystInterpolateProfileGraphCreate16", ["boxPlot"] = "Box_Chart16",
      ["probabilityPlot"] = "QQPlot_Chart16", ["dataClock"] = "DataClock16", ["spectralProfile"] = "SpectralChart16",
      ["temporalProfile"] = "TemporalChart16", ["calendarHeatChart"] = "CalendarHeatChart_icon16",
      ["matrixHeatChart"] = "CalendarHeatChart_icon16", ["combo"] = "ComboChart16",
    };

    /// <summary>The 16 pixel icon resource of a series type name; an unknown type gets the generic chart icon.</summary>
    internal static string GetIconName(string seriesType) =>
      seriesType != null && _iconNames.TryGetValue(seriesType, out var name) ? name : "Generic_Chart16";

    /// <summary>The icon of a chart by its first series' type.</summary>
    internal static string GetIconName(string[] seriesTypes) => GetIconName(seriesTypes?.FirstOrDefault());

    /// <summary>The coded values of the field's domain as text, code to name; null when the field has no coded value domain.</summary>
    internal static Task<Dictionary<string, string>> GetCVDPairsAsync(MapMember mapMember, string fieldName) => QueuedTask.Run(() =>
    {
      var field = (mapMember as IDisplayTable)?.GetTable()?.GetDefinition().GetFields().FirstOrDefault(f => f.Name == fieldName);
      if (field?.GetDomain() is not CodedValueDomain domain)
        return null;
      return domain.GetCodedValuePairs().ToDictionary(p => p.Key?.ToString() ?? "", p => p.Value);
    });
  }
}
