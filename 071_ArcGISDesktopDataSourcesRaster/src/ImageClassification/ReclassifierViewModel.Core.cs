using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The image classification wizard's reclassifier page: edits of the classified raster, one entry
  /// of the edits log each (its Geometry, IsSelected, HiliteOverlay), shown on the classified
  /// raster's preview layer; its output goes into the wizard's output location or web item.
  /// </summary>
  internal partial class ReclassifierViewModel
  {
    private readonly ObservableCollection<object> _editsLog = new ObservableCollection<object>();

    /// <summary>The layer whose raster function the reclassification edits (the classified raster's layer).</summary>
    private Layer _previewLayer;

    public ReclassifierViewModel(IContentsProviderHost host)
      : base(host, nameof(ReclassifierViewModel), ImageClassificationResources.OutputClassifiedLocation)
    {
      dynamic settings = new ObservableDynamicObject();
      settings.EditsLog = _editsLog;
      settings.OutputLocation = null;
      settings.OutputWebItemID = null;
      settings.OutputServiceURL = null;
      Settings = settings;
      IsValid = true;
    }

    /// <summary>
    /// The page applies once the wizard has a classified raster; it edits that raster's layer and
    /// writes into the wizard's output location.
    /// </summary>
    public override void OnWizardDataChanged()
    {
      var data = ICWizardData;
      Applies = !string.IsNullOrEmpty(data?.ClassifiedRasterLayer);
      if (!Applies)
        return;
      _previewLayer = RFxEditorUtils.GetLayer<Layer>(data.ClassifiedRasterLayer);
      Settings.OutputLocation = data.GetFileInfoInOutputLocation("Reclassified", "tif", false);
    }

    private static CIMSymbolReference GetPolygonHighlightSymbol() => EventingSketchTool.GetPolygonHighlightSymbol();

    /// <summary>Makes the output web item (its ID and image service URL are filled in); the output location names it when it has no title.</summary>
    private static Task<bool> CreateWebOutputItemAsync(dynamic outputWebItemInfo, string outputLocation)
    {
      if (outputWebItemInfo is ObservableDynamicObject item && !item.HasDynamicMember("ItemTitle") && !string.IsNullOrEmpty(outputLocation))
        outputWebItemInfo.ItemTitle = Path.GetFileNameWithoutExtension(outputLocation);
      return DataSourcesRasterModule.CreateRasterAnalysisOutputServiceItemAsync(outputWebItemInfo);
    }

    /// <summary>Zooms the active view to the edit's geometry (a row of the edits log).</summary>
    internal Task ZoomToEditsLogItemAsync(object editsLogItem) =>
      editsLogItem == null ? Task.CompletedTask : OverlayGraphicWrapper.NavigateToAsync(((dynamic)editsLogItem).Geometry as ArcGIS.Core.Geometry.Geometry);
  }
}
