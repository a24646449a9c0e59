using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD
{
  /// <summary>What the configuration page's move to the next page needs: the processing extent, the debug previews and the workflow map.</summary>
  internal partial class ConfigurationViewModel
  {
    /// <summary>
    /// The processing extent as the engine takes it (an extent's JSON, a layer's URI text or a
    /// catalog item's data connection; empty for none), and whether its features clip the image.
    /// </summary>
    private async Task<(string, bool)> GetProcessingExtentInfoAsync()
    {
      var settings = Settings as ObservableDynamicObject;
      object extent = settings?.HasDynamicMember("ProcessingExtent") == true ? Settings.ProcessingExtent : null;
      string processingExtent = string.Empty;
      if (extent is Envelope envelope)
        processingExtent = envelope.ToJson();
      else if (extent is LayerURI layerUri)
        processingExtent = layerUri;
      else if (extent is ESRI.ArcGIS.ItemIndex.ItemInfoValue item && !string.IsNullOrWhiteSpace(item.catalogPath))
        processingExtent = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(item);
      bool useFeatures = settings?.HasDynamicMember("CanUseIndividualFeatures") == true && settings.HasDynamicMember("UseIndividualFeatures")
        && Settings.CanUseIndividualFeatures && Settings.UseIndividualFeatures;
      return (processingExtent, useFeatures);
    }

    /// <summary>The intermediate images are added to the map as preview layers only while a debugger is attached.</summary>
    private static bool IsDebugEnabled() => Debugger.IsAttached;

    /// <summary>A preview layer's name: the input image's name and the step, e.g. "scene1 - Preprocessing".</summary>
    private string MakePreviewLayerName(string step) => $"{TDWizardData?.InputImageName} - {step}";

    /// <summary>The map the detection's layers go to; the wizard's data keeps it.</summary>
    private void SetWorkflowMapURI(string mapURI)
    {
      if (TDWizardData is TargetDetectionWizardData data)
        data.WorkflowMapURI = mapURI;
    }
  }
}
