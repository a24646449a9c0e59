using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  public static partial class embeddings
  {
    /// <summary>
    /// The English text of a tool's embedding: the parts of the tool that are not translated, its call name and its
    /// name, with its summary where the user interface is in English.
    /// </summary>
    internal static string make_source_en(in IGPItemInfo item)
    {
      var t = item as ToolInfo;
      var path = t.getExecutePathShort(true);
      var title = t.toolName;
      var desc = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en" ? t.description() : null;
      return EmbeddingsHelper.make_source(in path, in title, desc, null);
    }
  }
}
