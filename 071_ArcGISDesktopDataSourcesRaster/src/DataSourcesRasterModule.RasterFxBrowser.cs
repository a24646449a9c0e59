using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>
    /// The raster function template browser (the module's IInternalArcGISRasterModule form). The template
    /// argument editor passes a fourth flag that no file names; the browser lists templates only either way.
    /// </summary>
    internal static Task<string[]> InternalShowRasterFxBrowserAsync(string title, bool multiselect, bool createTempCopy, bool templatesOnly) =>
      ((IInternalArcGISRasterModule)Current).ShowRasterFxBrowserAsync(title, multiselect, createTempCopy);
  }
}
