/*
 * Reacts to each property change on Settings by copying the changed value into the shared
 * HIWizardData, awaiting OnRemoveAllImagesAsync when the raster type switches to or from Tiled
 * Imagery Layer or the prepared-collection toggle changes, and caching raster type properties by
 * type name. After any notification it recomputes the column visibility, the primary column label,
 * IsValid and IsDirty.
 */
using System;
using System.ComponentModel;
using System.Windows;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Microsoft.VisualBasic.FileIO;
using System.IO;
using System.Windows.Threading;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using System.Security.Principal;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal partial class HostedImageryAddDataViewModel : HostedImageryProviderBase, ArcGIS.Desktop.Internal.DesktopService._IRasterDatasetInfoCallback
  {
    /// <summary>
    /// Because this is async void, any exception not caught inside would escape the event handler,
    /// so the whole body sits in a try block.
    /// </summary>
    private async void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        switch (e.PropertyName)
        {
          case "SelectedRasterType":
            if (!string.IsNullOrWhiteSpace(Settings.SelectedRasterType))
            {
              // HIWizardData still holds the previous type here, so images are removed both when
              // moving into Tiled Imagery Layer and when leaving it.
              if (Settings.SelectedRasterType == "Tiled Imagery Layer"
                || HIWizardData.SelectedRasterType == "Tiled Imagery Layer")
              {
                await OnRemoveAllImagesAsync();
              }
              else if (!string.IsNullOrEmpty(HIWizardData.SourceDataFilesToUpload))
                ShowNotification(MessageType.Information,
                                 HostedImageryResources.RTChangedCheckAddedDataMsg);

              if (!_rasterTypePropsMap.ContainsKey(Settings.SelectedRasterType))
              {
                // The current props are kept when their name already matches the selection;
                // otherwise new props are created asynchronously.
                if (_rasterTypeProps.RasterTypeName != Settings.SelectedRasterType)
                  _rasterTypeProps = await HostedImageryUtils.CreateRasterTypePropsAsync(Settings.SelectedRasterType);
                // The cache key is the props' own RasterTypeName, not the Settings string.
                _rasterTypePropsMap[_rasterTypeProps.RasterTypeName] = _rasterTypeProps;
              }
              else
                _rasterTypeProps = _rasterTypePropsMap[Settings.SelectedRasterType];
              HIWizardData.SelectedRasterTypeProperties = _rasterTypeProps;

              // This is assigned last so the check above compares against the previously selected
              // type.
              HIWizardData.SelectedRasterType = Settings.SelectedRasterType;
            };
            break;
          case "SourceDataFilesToUpload":
            HIWizardData.SourceDataFilesToUpload = Settings.SourceDataFilesToUpload;
            break;
          case "IsPreparedDynamicImageCollection":
            await OnRemoveAllImagesAsync();

            break;
          case "PreparedDynamicImageCollection":
            HIWizardData.PreparedDynamicImageCollection = Settings.PreparedDynamicImageCollection;
            break;
        };

        // Panel index 1 is treated as the files view.
        Settings.IsInFilesViewMode = Settings.SelectedPanelIndex == 1;
        Settings.ShowFileSizeColumn = !Settings.IsCreatingFromExistingTILs;
        Settings.ShowFileCountColumn = !Settings.IsCreatingFromExistingTILs && !Settings.IsInFilesViewMode;

        // With existing TILs the label is Layer; otherwise, in the files view it is File, and in
        // any other view it is Dataset.
        Settings.CollectionViewPrimaryColumnName =
          (Settings.IsCreatingFromExistingTILs)
              ? HostedImageryResources.Layer
              : (Settings.IsInFilesViewMode)
                  ? HostedImageryResources.File
                  : HostedImageryResources.Dataset;

        // Valid only when not busy and either upload files are set, or a prepared collection is
        // both chosen and named.
        IsValid = !Settings.IsBusy
          && (!string.IsNullOrEmpty(HIWizardData.SourceDataFilesToUpload)
              || (Settings.IsPreparedDynamicImageCollection
                  && !string.IsNullOrEmpty(HIWizardData.PreparedDynamicImageCollection)));
        IsDirty = true;
      }
      catch (Exception ex)
      {
        // Failures are passed to the shared handler with this class and method name.
        DataSourcesRasterUtils.ProcessException("HostedImageryAddDataViewModel", "OnSettingsChanged", ex, "");
      }
    }
  }
}
