using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>The coordinate system the images' GPS positions are given in.</summary>
  internal enum enumGPSSrs
  {
    WGS84 = 3740,
    Defined = 3741
  }

  internal partial class DroneImageCollectionViewModel
  {
    /// <summary>How long the image list file waits for further changes before it is written (ms).</summary>
    private const int ImgCollFileSaveDelay = 300;

    private CancellationTokenSource _imgCollFileSaveCts;

    // The GPS update's state, read by UpdateDroneImageGPSInfo while it runs.
    private enumGPSSrs gpsSRS;
    private INativePropertySet perImageParamsNPs;
    private ObservableNativePSWrapper gpsParams;
    private ObservableNativePSWrapper perImageParams;
    private bool showOrientation;

    /// <summary>Runs the save once no other save has been asked for within the delay.</summary>
    private Func<Action, Task> _imgCollFileSaveDebouncer => async save =>
    {
      _imgCollFileSaveCts?.Cancel();
      var cts = _imgCollFileSaveCts = new CancellationTokenSource();
      try
      {
        await Task.Delay(ImgCollFileSaveDelay, cts.Token);
      }
      catch (TaskCanceledException)
      {
        return;
      }
      save();
    };

    private void ResetImageCollectionInfo()
    {
      _hasImages = false;
      _nEXIFMissingGPSRefImages = 0;
      Settings.GPSFromEXIF = false;
      Settings.GPSImported = false;
      Settings.GPSRefUpdated = false;
      Settings.ShowOrientation = false;
      Settings.Status = string.Empty;
    }

    /// <summary>The coordinate system of the images' GPS positions: the imported one, else the default.</summary>
    private SpatialReference GetGPSSR()
    {
      return OrthoUtils.GetValue<SpatialReference>(_orientationParameters, "GPSSRS") ?? _defaultGPSSpatialRef;
    }

    /// <summary>Warns when going from the GPS coordinate system to the workspace's needs a transformation.</summary>
    private async Task NotifyIfTransformationNeededAsync(SpatialReference gpsSR, SpatialReference workspaceSR)
    {
      if (gpsSR == null || workspaceSR == null)
        return;
      bool needed = await QueuedTask.Run(() => DataSourcesRasterModule.RasterPropertiesService.IsTransformationNeeded(gpsSR.Wkt, workspaceSR.Wkt));
      if (needed)
        _parent?.ShowNotification(MessageType.Warning, RasterResources.NeedsSRTransformsWarningMsgDrone);
    }

    /// <summary>
    /// Where no workspace coordinate system is chosen yet, takes the UTM zone (WGS84) of the
    /// selected images' mean position.
    /// </summary>
    private async Task TrySetSpatialRefFromCollectionAsync()
    {
      if (Settings.CurrentSR is SpatialReference)
        return;
      double[][] positions;
      lock (_imageCollectionSyncLock)
      {
        positions = _imageCollection.Where(i => i.IsSelected && i.IsValidGeoTags).Select(i => new[] { (double)i.Longitude, (double)i.Latitude }).ToArray();
      }
      if (positions.Length == 0)
        return;

      double lon = positions.Average(p => p[0]), lat = positions.Average(p => p[1]);
      int zone = Math.Clamp((int)Math.Floor((lon + 180) / 6) + 1, 1, 60);
      var sr = await QueuedTask.Run(() => SpatialReferenceBuilder.CreateSpatialReference((lat >= 0 ? 32600 : 32700) + zone));
      Settings.CurrentSR = sr;
      Settings.SpatialReferenceWKT = sr.Wkt;
    }

    /// <summary>Shows the images' GPS coordinate system on the page.</summary>
    private void SyncCurrentImageSpatialRefDisplay()
    {
      Settings.ImageSpatialRefPropInfo.PropertyValue = GetGPSSR()?.Name;
    }

    /// <summary>
    /// Takes the images' GPS positions from the imported per-image parameters into the
    /// collection's items, in the GPS coordinate system the import names.
    /// </summary>
    private void UpdatePerImageParamsAsync(ObservableNativePSWrapper perImageGPSParams, dynamic settings)
    {
      try
      {
        gpsParams = OrthoUtils.MakeObservable(_orientationParameters, ONPSWSyncMode.Implicit);
        perImageParams = perImageGPSParams;
        perImageParamsNPs = gpsParams["PerImageParams"] as INativePropertySet;
        var gpsSR = gpsParams.HasDynamicMember("GPSSRS") ? gpsParams["GPSSRS"] as SpatialReference : null;
        gpsSRS = gpsSR == null || gpsSR.Wkid == 4326 ? enumGPSSrs.WGS84 : enumGPSSrs.Defined;
        showOrientation = false;

        UpdateDroneImageGPSInfo();
        settings.ShowOrientation = showOrientation;
      }
      finally
      {
        gpsParams?.Dispose();
        gpsParams = null;
        perImageParams = null;
        perImageParamsNPs = null;
      }
    }

    /// <summary>
    /// After the GPS reference is edited: the import's parameters take its coordinate system and
    /// altitude reference, the page shows it and warns when a transformation is needed.
    /// </summary>
    private async Task UpdateGPSRefInfoAsync()
    {
      try
      {
        Settings.GPSRefUpdated = true;
        if (_orientationParameters != null && _altRefParameters != null)
        {
          _orientationParameters.SetValue("GPSSRS", _altRefParameters.GetValue("GPSSRS"));
          _orientationParameters.SetValue("GPSAltRef", _altRefParameters.GetValue("GPSAltRef"));
        }
        SyncCurrentImageSpatialRefDisplay();
        await NotifyIfTransformationNeededAsync(OrthoUtils.GetValue<SpatialReference>(_altRefParameters, "GPSSRS"), Settings.CurrentSR as SpatialReference);
      }
      catch (Exception ex)
      {
        OrthoUtils.ProcessException(nameof(DroneImageCollectionViewModel), nameof(UpdateGPSRefInfoAsync), ex);
      }
      finally
      {
        _parent?.Host?.CloseCurrentSubProvider();
      }
    }
  }
}
