using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal static partial class DataSourcesRasterUtils
  {
    /// <summary>
    /// Puts an extent picker into the parameters (ExtentPicker): the layer chosen in it gives the parameters' Extent.
    /// </summary>
    public static void AddExtentPicker(ObservableDynamicObject parameters)
    {
      if (!parameters.HasDynamicMember("Extent"))
        parameters["Extent"] = null;
      parameters["ExtentPicker"] = new LayerListViewModel((o, uri) => parameters["Extent"] = uri, null, null);
    }

    /// <summary>
    /// Shows the extent in the parameters' extent picker: the active map's layer of that URI when it has one, else the
    /// extent's text.
    /// </summary>
    public static async Task SetExtentAsync(ObservableDynamicObject parameters, string extent)
    {
      if (parameters["ExtentPicker"] is not LayerListViewModel picker || string.IsNullOrEmpty(extent))
        return;
      await picker.InitializeAsync();
      var layer = picker.Layers.FirstOrDefault(l => l.URI == extent);
      if (layer != null)
        picker.SelectedItem = layer;
      else
        picker.TextInput = extent;
    }
  }
}
