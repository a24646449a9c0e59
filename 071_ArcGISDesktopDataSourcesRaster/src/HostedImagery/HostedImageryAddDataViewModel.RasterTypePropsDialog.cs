/*
 * Builds a dynamic object of flags from the raster type properties and the wizard's choices, then
 * opens the raster type property sheet with both objects. Before the sheet opens, application
 * states are activated according to those flags. If the sheet returns true, the wizard data raises
 * a property-changed notification. The finally block deactivates all four states on every exit
 * path, whether the sheet was accepted, cancelled or an exception occurred.
 */
using System;
using System.Linq;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework;

using ArcGIS.Desktop.DataSourcesRaster.HostedImagery;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

using Task = System.Threading.Tasks.Task;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal partial class HostedImageryAddDataViewModel : HostedImageryProviderBase, _IRasterDatasetInfoCallback
  {
    #region Internal Functions
    #region IRasterDatasetInfoCallback Members
    private void OnShowRasterTypeProps()
    {
      try
      {
        // Format rasterType properties into object that can be used in PropertySheet data binding.
        dynamic ppUnkCustomItem = new ObservableDynamicObject();

        ppUnkCustomItem.SourceType = _rasterTypeProps.SourceType;
        ppUnkCustomItem.ProductType = _rasterTypeProps.ProductType;
        ppUnkCustomItem.IsNITF = HostedImageryUtils.IsNITF(_rasterTypeProps);
        // The product kinds are made mutually exclusive in order: NITF wins, then satellite, then
        // scientific. For example, NITF true forces IsSAT and IsSCI to false, so at most one of
        // the three is true.
        ppUnkCustomItem.IsSAT = ppUnkCustomItem.IsNITF ? false : HostedImageryUtils.IsSatellite(_rasterTypeProps);
        ppUnkCustomItem.IsSCI = (ppUnkCustomItem.IsSAT || ppUnkCustomItem.IsNITF) ? false : HostedImageryUtils.IsScientific(_rasterTypeProps);

        ppUnkCustomItem.InputIsSingleImage = (HIWizardData.ImageryLayerInputType == esriWebImageryLayerInputType.OneImage);
        ppUnkCustomItem.IsCreatingTIL = HIWizardData.CreateTiledImageryLayer;
        ppUnkCustomItem.IsCreatingDIL = HIWizardData.CreateDynamicImageryLayer;
        ppUnkCustomItem.IsCreatingBothLayerTypes = ppUnkCustomItem.IsCreatingTIL && ppUnkCustomItem.IsCreatingDIL;
        ppUnkCustomItem.IsMosaickingIntoOneItem = !ppUnkCustomItem.InputIsSingleImage &&
                                                   HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.MosaickedItem;
        ppUnkCustomItem.IsCreatingIndividualItems = !ppUnkCustomItem.InputIsSingleImage &&
                                                     HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.IndividualItems;
        // A dynamic image collection is flagged only when the dynamic layer is the sole layer
        // type. With both tiled and dynamic layers requested, IsCreatingBothLayerTypes is true and
        // this flag stays false.
        ppUnkCustomItem.IsCreatingDynImgColl = !ppUnkCustomItem.InputIsSingleImage && !ppUnkCustomItem.IsCreatingBothLayerTypes &&
                                                ppUnkCustomItem.IsCreatingDIL &&
                                                HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.DynamicImageCollectionItem;
        // Only scientific data gets a sample path: the first dataset's path, or an empty string if
        // the collection is empty or the path is null.
        ppUnkCustomItem.SampleDatasetForVFVars = ppUnkCustomItem.IsSCI ? (_datasetCollection.FirstOrDefault()?.DatasetPath?.Value ?? string.Empty) : string.Empty;

        // Multi-image input in any mode other than individual items activates the
        // processing-parameters state.
        if (!ppUnkCustomItem.InputIsSingleImage && !ppUnkCustomItem.IsCreatingIndividualItems)
        {
          FrameworkApplication.State.Activate("esri_datasourcesraster_hostedImageryRTHasProcessingParamsState");
        }

        if (!ppUnkCustomItem.InputIsSingleImage && (ppUnkCustomItem.IsMosaickingIntoOneItem || ppUnkCustomItem.IsCreatingDynImgColl))
        {
          FrameworkApplication.State.Activate("esri_datasourcesraster_hostedImageryRTCanDefineSpatialRefState");
        }

        // The auxiliary-info state is activated only when the data is neither satellite nor
        // scientific, which includes NITF.
        if (!ppUnkCustomItem.IsSAT && !ppUnkCustomItem.IsSCI)
        {
          FrameworkApplication.State.Activate("esri_datasourcesraster_hostedImageryRTCanSetAuxInfoState");
        }

        // The metadata state is activated on every call.
        FrameworkApplication.State.Activate("esri_datasourcesraster_hostedImageryRTCanDefineMetadataState");

        // A null dialog result is treated like cancel. Returning here skips the notification, but
        // the finally block still runs.
        if (!(PropertySheet.ShowDialog("esri_datasourcesraster_hostedImageryRTPropertySheet",
          HostedImageryResources.RasterTypePropertySheetTitle, string.Empty, new object[] { _rasterTypeProps, ppUnkCustomItem }) ?? false))
        {
          return;
        }

        HIWizardData.NotifyPropertyChanged();
      }
      catch (Exception ex)
      {
        // The exception is passed to the shared handler with the class and method names and is not
        // rethrown.
        DataSourcesRasterUtils.ProcessException(nameof(HostedImageryAddDataViewModel), nameof(OnShowRasterTypeProps), ex);
      }
      finally
      {
        // All four states are deactivated unconditionally, including any that were never
        // activated. This keeps one opening's states from carrying into the next.
        FrameworkApplication.State.Deactivate("esri_datasourcesraster_hostedImageryRTHasProcessingParamsState");
        FrameworkApplication.State.Deactivate("esri_datasourcesraster_hostedImageryRTCanDefineSpatialRefState");
        FrameworkApplication.State.Deactivate("esri_datasourcesraster_hostedImageryRTCanSetAuxInfoState");
        FrameworkApplication.State.Deactivate("esri_datasourcesraster_hostedImageryRTCanDefineMetadataState");
      }
    }
    #endregion

    #endregion
  }
}
