/*
 * Recomputes the altitudes of the images selected in the image-centers layer and pushes them into
 * the current drone project. AdjustAsync is the entry point: it gathers the selected
 * ProjectImageInfo objects and hands them to an altitude delegate, such as one of the four
 * GetAdjustedAltitudesFrom methods. It then records which images changed, saves image information,
 * resets processing and queues coordinate-system and image-center updates before invoking the
 * completion callback. Each altitude method anchors the flight at a ground height and writes
 * AdjustedAltitude directly on the image objects it receives. AdjustAsync and
 * GetSelectedImagesAsync check the constructor's token for cancellation, while the altitude
 * methods check the token passed to them.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace ArcGIS.Desktop.Drone2Map.ImageAltitude.Model
{
  /// <summary>
  /// Holds the user's altitude settings for one adjustment run; all four properties are fixed at
  /// construction and only readable afterwards.
  /// </summary>
  internal class AltitudeAdjuster
  {
    /// <summary>
    /// Height above the ground anchor added to every image; null counts as 0 in the altitude
    /// formulas and, together with UseMetadata, allows relative metadata heights.
    /// </summary>
    public double? FlightAltitudeInMeters { get; private set; }
    public double? TakeoffElevationInMeters { get; private set; }
    public bool UseMetadata { get; private set; }
    /// <summary>
    /// Token checked by AdjustAsync and GetSelectedImagesAsync; the altitude methods instead check
    /// the token argument they are given.
    /// </summary>
    public CancellationToken CancellationToken { get; private set; }

    public AltitudeAdjuster(double? flightAltitudeInMeters, double? takeoffElevationInMeters, bool useMetadata, CancellationToken token)
    {
      FlightAltitudeInMeters = flightAltitudeInMeters;
      TakeoffElevationInMeters = takeoffElevationInMeters;
      UseMetadata = useMetadata;
      CancellationToken = token;
    }

    /// <summary>
    /// GetAdjustedAltitudes chooses the altitude source; AdjustmentCompletedCallback receives
    /// either that delegate's response or a failure response built here.
    /// </summary>
    internal async Task AdjustAsync(string source, Func<string, List<ProjectImageInfo>, SpatialReference, bool, CancellationToken, Task<AdjustImageAltitudeResponse>> GetAdjustedAltitudes,
      Func<AdjustImageAltitudeResponse, bool> AdjustmentCompletedCallback, CancellationToken token)
    {
      // Must run off the UI thread; the method does nothing unless the current project is a
      // MapSupportDroneProject.
      Drone2MapModule.EnsureWorkerThread();

      var currentProject = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
      if (currentProject is MapSupportDroneProject msdp)
      {
        var updatedImages = new List<ProjectImageInfo>();

        // Apply Calculated Altitudes
        try
        {
          // Selection is read from the image-centers layer and may be partial if reading was
          // cancelled or failed.
          var prjImgs = await this.GetSelectedImagesAsync();

          // Only the first selected image's RelativeAltitude decides whether every image uses
          // relative metadata heights. An empty selection counts as having no relative heights.
          var adjustment = await GetAdjustedAltitudes(source, prjImgs, msdp.SourceImageSpatialReference, (UseMetadata && FlightAltitudeInMeters == null && prjImgs.FirstOrDefault()?.RelativeAltitude != null), token);

          // Update the project images with the new altitudes
          if (adjustment != null)
          {
            // Only images whose new altitude differs from their original Altitude go into
            // updatedImages, which later drives the image-center layer update.
            foreach (var prjImg in prjImgs)
            {
              // Stopping here leaves later images unchanged, and the output update below is then
              // skipped as well.
              if (CancellationToken.IsCancellationRequested)
                break;
              // Responses are matched back to project images by exact Path; images missing from
              // AdjustedImages are left as they are.
              var check = adjustment.AdjustedImages.FirstOrDefault(x => x.Path == prjImg.Path);
              if (check != null && check.AdjustedAltitude != prjImg.Altitude)
              {
                prjImg.AdjustedAltitude = check.AdjustedAltitude;
                updatedImages.Add(prjImg);
              }
            }
          }

          // If cancellation wasn't requested
          if (CancellationToken.IsCancellationRequested == false)
          {

            // Get the Output layers
            var imageCenterPO = msdp.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ImageCenters) as ImageCentersOutput;
            // At least one of the image-centers or flight-lines outputs must exist for the results
            // to be saved and the project regenerated.
            var flightLinesPO = msdp.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.FlightLines) as FlightLinesOutput;
            if (imageCenterPO != null || flightLinesPO != null)
            {
              // Save the image information
              msdp.SaveImageInformation();

              // Reset project to trigger a re-generation of the project
              var omDP = msdp as IOMDroneProject;
              if (omDP != null)
              {
                // Resets processing back to the mosaic dataset stage so products built from the
                // old altitudes are regenerated.
                await omDP.ResetProjectToProcessingStateAsync(ProcessingResetState.MosaicDataset, true, false);
              }

              // The queued work is not awaited at this call site, and exceptions raised inside it
              // are not caught by the surrounding try block.
              Drone2MapModule.NonAwaitCall(() =>
              {
                return QueuedTask.Run(async () =>
                {
                  // Adjust the coordinate system VCS in case it is the Ellipsoid by mistake
                  var OCS = msdp.ProjectSpatialReference;
                  var theCS_XML = OCS?.ToXml();
                  // A fix is applied when the project coordinate system has no vertical system or
                  // the native service reports its vertical system as spheroidal.
                  if (OCS != null && (OCS.HasVcs == false || Drone2MapModule.Instance.D2MService.Drone2MapNativeService.SpatialReferenceVCSIsSpheroidal(theCS_XML)))
                  {
                    try
                    {
                      SpatialReference newCoordSys = null;
                      
                      // The WKT is preferred so that a custom horizontal definition is kept, and
                      // WKID is the fallback; either way the vertical id is 5773.
                      if (string.IsNullOrWhiteSpace(OCS.Wkt) == false)
                      {
                        newCoordSys = SpatialReferenceBuilder.CreateSpatialReference(OCS.Wkt, 5773);
                      }
                      else
                      {
                        newCoordSys = SpatialReferenceBuilder.CreateSpatialReference(OCS.Wkid, 5773);
                      }
                      await msdp.SetProjectCoordinateSystemAsync(newCoordSys, true);
                    }
                    catch (Exception ooo)
                    {
                      // A failure is only logged, so the source-image fix and image-center update
                      // below still run.
                      Drone2MapLogger.Error(ooo, "AltitudeAdjuster", "AdjustAsync");
                    }

                  }

                  // Adjust the source image coordinate system VCS in case it is the Ellipsoid by mistake
                  var SOCS = msdp.SourceImageSpatialReference;
                  var theSOCS_XML = SOCS?.ToXml();
                  // The source-image reference gets the same test and rebuild; only when it needs
                  // no fix are flight lines and image centers recreated explicitly here.
                  if (SOCS != null && (SOCS.HasVcs == false || Drone2MapModule.Instance.D2MService.Drone2MapNativeService.SpatialReferenceVCSIsSpheroidal(theSOCS_XML)))
                  {
                    try
                    {
                      SpatialReference sourceCoordSys = null;

                      if (string.IsNullOrWhiteSpace(SOCS.Wkt) == false)
                      {
                        sourceCoordSys = SpatialReferenceBuilder.CreateSpatialReference(SOCS.Wkt, 5773);
                      }
                      else
                      {
                        sourceCoordSys = SpatialReferenceBuilder.CreateSpatialReference(SOCS.Wkid, 5773);
                      }
                      await msdp.SetSourceImageCoordinateSystemAsync(sourceCoordSys, true);

                    }
                    catch (Exception ooo)
                    {
                      Drone2MapLogger.Error(ooo, "AltitudeAdjuster", "AdjustAsync");
                    }

                  }
                  else
                    await msdp.RecreateFlightLinesAndImageCentersAsync();

                  // The image-center update runs only when that output exists, so a project with
                  // flight lines alone gets no per-image layer update.
                  if (imageCenterPO != null)
                  {
                    // Update Image Center Altitude
                    // Will also update the lines layer
                    await imageCenterPO.UpdateImagesAsync(msdp, updatedImages, false);
                  }
                  // Saves the project last, after every coordinate-system and layer change made
                  // above.
                  await Drone2MapModule.Instance.SaveProjectEditsAsync();
                }, TaskCreationOptions.None);
              }, "AdjustAsync");
            }
            else
            {
              Drone2MapLogger.Error("Error adjusting image altitudes. Image Center and Flight Line ProjectOutputs are null", "AdjustImageAltitudesViewModel", "AdjustAsync");
              // When neither output exists, the callback is invoked once, with this failure
              // response. adjustment may be null at this point.
              AdjustmentCompletedCallback?.Invoke(new AdjustImageAltitudeResponse(null, adjustment.AdjustedImages, false));
              return;
            }
          }
          // Reached both after cancellation, which skips saving, and after scheduling the queued
          // update; the delegate's response is passed on unchanged, including null.
          AdjustmentCompletedCallback?.Invoke(adjustment);
        }
        catch (Exception ex)
        {
          // Any exception thrown before this point, in selection, the delegate or project saving,
          // is reported to the caller as a response with no image lists.
          Drone2MapLogger.Error(ex, "AdjustImageAltitudesViewModel", "AdjustAsync");
          AdjustmentCompletedCallback?.Invoke(new AdjustImageAltitudeResponse(null, null, false));
        }
      }
    }

    /// <summary>
    /// Gets the ground height at the first image from all of the project's map elevation sources;
    /// the url argument is not read.
    /// </summary>
    internal async Task<AdjustImageAltitudeResponse> GetAdjustedAltitudesFromDefaultElevationSourceAsync(string url, List<ProjectImageInfo> prjImgs, SpatialReference sr, bool useRelativeAltFromMetadata, CancellationToken token)
    {
      var adjustedImages = new List<ProjectImageInfo>();
      // Starts with every image unadjusted and moves each one across as it is handled, so on
      // success the unadjusted list ends empty.
      var unadjustedImages = prjImgs.ToList();
      var firstPrjImg = prjImgs.FirstOrDefault();
      // An empty image list, or a project that is not a MapSupportDroneProject, skips all of this
      // and returns a normal response in which nothing is adjusted.
      if (firstPrjImg != null)
      {
        // Minimum WGS 84 ellipsoid height
        var minGroundHeight = 0.0;
        var currentProject = Drone2MapModule.Instance.D2MService.CurrentD2MProject as MapSupportDroneProject;
        if (currentProject != null)
        {
          // Given the Altitude adjust everything
          var point = MapPointBuilder.CreateMapPoint((firstPrjImg.Longitude!.Value), firstPrjImg.Latitude!.Value, firstPrjImg.Altitude!.Value, sr);
          // The first image's Longitude, Latitude and Altitude must have values, or the
          // null-forgiving .Value throws.
          var newPoint = await ElevationService.Instance.PopulateZAsync(currentProject, point, ElevationService.AllMapSources) as MapPoint;
          if (newPoint != null)
          {
            // Minimum WGS 84 ellipsoid height
            minGroundHeight = newPoint.Z;
            // Every image is placed relative to the first one, so the altitude differences
            // recorded between images are kept.
            var oldAlt = firstPrjImg.Altitude;
            foreach (var prjImg in prjImgs)
            {
              var altError = (prjImg.Altitude - oldAlt);
              var deltaZ = FlightAltitudeInMeters.GetValueOrDefault() + altError;
              // Example: ground Z 300, FlightAltitude 50, first image Altitude 120, this image 125
              // gives deltaZ 55 and 355; in relative mode a RelativeAltitude of 48 gives 348. A
              // null Altitude or RelativeAltitude makes the result null.
              var ptZ = useRelativeAltFromMetadata == false ? minGroundHeight + deltaZ : minGroundHeight + prjImg.RelativeAltitude;
              prjImg.AdjustedAltitude = ptZ;
              adjustedImages.Add(prjImg);
              unadjustedImages.Remove(prjImg);
            }
          }
          else
          {
            // A missing ground point returns no lists and sets the last flag, which differs from
            // the cancellation response, whose fourth flag is set.
            return new AdjustImageAltitudeResponse(null, null, false, false, true);
          }
        }
      }
      // Cancellation is checked only after the loop, so a cancelled response still carries the
      // fully adjusted lists.
      if (token.IsCancellationRequested)
      {
        return new AdjustImageAltitudeResponse(adjustedImages, unadjustedImages, false, true, false);
      }
      return new AdjustImageAltitudeResponse(adjustedImages, unadjustedImages);
    }

    /// <summary>
    /// Same placement as the default-source method, but the ground height comes from the elevation
    /// source at url, queried on the worker queue.
    /// </summary>
    internal async Task<AdjustImageAltitudeResponse> GetAdjustedAltitudesFromServiceAsync(string url, List<ProjectImageInfo> prjImgs, SpatialReference sr, bool useRelativeAltFromMetadata, CancellationToken token)
    {
      var result = await QueuedTask.Run(() =>
      {
        var adjustedImages = new List<ProjectImageInfo>();
        var unadjustedImages = prjImgs.ToList();
        var firstPrjImg = prjImgs.FirstOrDefault();
        if (firstPrjImg != null)
        {
          // Minimum WGS 84 ellipsoid height
          var minGroundHeight = 0.0;

          // Minimum Source image spatial reference ellipsoid height
          // Given the Altitude adjust everything
          var point = MapPointBuilder.CreateMapPoint((firstPrjImg.Longitude!.Value), firstPrjImg.Latitude!.Value, firstPrjImg.Altitude!.Value, sr);
          // A point without Z is treated as a failed lookup, just like a null result.
          if (ElevationService.Instance.PopulateZFromElevationSource(url, point) is MapPoint newPoint && newPoint.HasZ)
          {

            // Minimum WGS 84 ellipsoid height
            minGroundHeight = newPoint.Z;

            var oldAlt = firstPrjImg.Altitude;
            foreach (var prjImg in prjImgs)
            {
              var altError = (prjImg.Altitude - oldAlt);
              var deltaZ = FlightAltitudeInMeters.GetValueOrDefault() + altError;
              var ptZ = useRelativeAltFromMetadata == false ? minGroundHeight + deltaZ : minGroundHeight + prjImg.RelativeAltitude;
              prjImg.AdjustedAltitude = ptZ;
              adjustedImages.Add(prjImg);
              unadjustedImages.Remove(prjImg);
            }
          }
          else
          {
            return new AdjustImageAltitudeResponse(null, null, false, false, true);
          }
        }
        if (token.IsCancellationRequested)
        {
          return new AdjustImageAltitudeResponse(adjustedImages, unadjustedImages, false, true, false);
        }
        return new AdjustImageAltitudeResponse(adjustedImages, unadjustedImages);
      });

      return result;
    }

    /// <summary>
    /// Same placement again, with ground height from a local elevation file; the formula and the
    /// response flags match the service method.
    /// </summary>
    internal async Task<AdjustImageAltitudeResponse> GetAdjustedAltitudesFromDEMAsync(string file, List<ProjectImageInfo> prjImgs, SpatialReference sr, bool useRelativeAltFromMetadata, CancellationToken token)
    {
      var result = await QueuedTask.Run(() =>
      {
        var adjustedImages = new List<ProjectImageInfo>();
        var unadjustedImages = prjImgs.ToList();
        var firstPrjImg = prjImgs.FirstOrDefault();
        if (firstPrjImg != null)
        {
          // The first image's raw Altitude is the reference value that every other image's
          // difference is measured from.
          var flightAltInMeters = firstPrjImg.Altitude;
          // Minimum WGS 84 ellipsoid height
          var minGroundHeight = 0.0;

          // Minimum Source image spatial reference ellipsoid height
          var point = MapPointBuilder.CreateMapPoint(firstPrjImg.Longitude!.Value, firstPrjImg.Latitude!.Value, firstPrjImg.Altitude!.Value, sr);
          // For Local Files LAS, LAZ, you can only get a Source image spatial reference ellipsoid height
          if (ElevationService.Instance.PopulateZFromElevationSource(file, point) is MapPoint newPoint && newPoint.HasZ)
          {
            minGroundHeight = newPoint.Z;
            foreach (var prjImg in prjImgs)
            {
              var altError = (prjImg.Altitude - flightAltInMeters);
              var deltaZ = FlightAltitudeInMeters.GetValueOrDefault() + altError;
              var ptZ = useRelativeAltFromMetadata == false ? minGroundHeight + deltaZ : minGroundHeight + prjImg.RelativeAltitude;
              prjImg.AdjustedAltitude = ptZ;
              adjustedImages.Add(prjImg);
              unadjustedImages.Remove(prjImg);
            }
          }
          else
          {
            // A missing or Z-less ground point returns the failure response with no lists.
            return new AdjustImageAltitudeResponse(null, null, false, false, true);
          }
        }
        if (token.IsCancellationRequested)
        {
          // Uses the four-argument form; the failure flag is left at its default.
          return new AdjustImageAltitudeResponse(adjustedImages, unadjustedImages, false, true);
        }
        return new AdjustImageAltitudeResponse(adjustedImages, unadjustedImages);
      });
      return result;
    }

    /// <summary>
    /// Uses no lookup: every image is placed at TakeoffElevation plus FlightAltitude, with null
    /// settings counted as 0; url and sr are not read.
    /// </summary>
    internal async Task<AdjustImageAltitudeResponse> GetAdjustedAltitudesFromConstantElevationAsync(string url, List<ProjectImageInfo> prjImgs, SpatialReference sr, bool useRelativeAltFromMetadata, CancellationToken token)
    {
      var result = await QueuedTask.Run(() =>
      {
        var adjustmentResponse = new AdjustImageAltitudeResponse(null, null);
        var adjustedImages = new List<ProjectImageInfo>();
        var unadjustedImages = prjImgs.ToList();
        foreach (var prjImg in prjImgs)
        {
          // Example: takeoff 200 and flight 80 give 280 for every image, which flattens any
          // altitude differences between them.
          double? ptZ = TakeoffElevationInMeters.GetValueOrDefault() + FlightAltitudeInMeters.GetValueOrDefault();
          if (useRelativeAltFromMetadata)
          {
            // In relative mode the flight altitude is ignored, so 200 plus a RelativeAltitude of
            // 75 gives 275; a null RelativeAltitude makes the result null.
            ptZ = TakeoffElevationInMeters.GetValueOrDefault() + prjImg.RelativeAltitude;
          }
          prjImg.AdjustedAltitude = ptZ;
          adjustedImages.Add(prjImg);
          unadjustedImages.Remove(prjImg);
        }
        // As in the other methods, cancellation only changes the response flags after every image
        // has been adjusted.
        if (token.IsCancellationRequested)
        {
          return new AdjustImageAltitudeResponse(adjustedImages, unadjustedImages, false, true);
        }
        return new AdjustImageAltitudeResponse(adjustedImages, unadjustedImages); ;
      });
      return result;
    }

    private async Task<IReadOnlyList<long>> GetSelectedObjectIDsAsync()
    {
      // The first 2D map is taken, or the first scene when no 2D map exists. If no map exists at
      // all, currentMap is null and the image-centers map layer is used.
      var currentMap = Drone2MapModule.MappingInternal.Maps.FirstOrDefault(m => m.IsScene == false) ?? Drone2MapModule.MappingInternal.Maps.FirstOrDefault();

      var currentProject = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
      if (currentProject is MapSupportDroneProject msdp)
      {
        Layer? imageCentFtLayer = null;
        // A 2D map or no map at all uses the image-centers map layer, and a scene uses the scene
        // layer.
        if (currentMap == null || currentMap.IsScene == false)
        {
          imageCentFtLayer = await msdp.GetImageCentersMapLayerAsync();
        }
        else
        {
          imageCentFtLayer = await msdp.GetImageCentersSceneLayerAsync();
        }
        // A missing layer, or one that is not a BasicFeatureLayer, yields null instead of an empty
        // list.
        var imageCenterLayer = imageCentFtLayer as BasicFeatureLayer;
        if (imageCenterLayer != null)
        {
          return await QueuedTask.Run(() =>
          {
            var selection = imageCenterLayer?.GetSelection();
            // A null selection also yields null, so callers must handle null as well as an empty
            // ID list.
            if (selection == null)
              return null;
            return selection.GetObjectIDs();

          });
        }
      }

      return null;
    }

    /// <summary>
    /// Returns the project images matching the selected image-center features, in cursor order; it
    /// never returns null, but the list may be empty or partial.
    /// </summary>
    private async Task<List<ProjectImageInfo>> GetSelectedImagesAsync()
    {
      var prjImages = new List<ProjectImageInfo>();
      var currentProject = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
      if (currentProject is MapSupportDroneProject msdp)
      {

        await QueuedTask.Run(async () =>
        {
          try
          {
            // objs may be null; the query filter is built with it regardless.
            var objs = await GetSelectedObjectIDsAsync();

            var qry = new QueryFilter
            {
              ObjectIDs = objs
            };

            // With no image-centers output, the path falls back to an empty string, which is then
            // passed to the feature-class lookup.
            var file = msdp.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ImageCenters)?.OutputPath ?? string.Empty;

            using (var featCls = DatasetUtils.Instance.GetFeatureClass(file, true))
            {
              // A feature class that cannot be opened returns the empty list, not an error.
              if (featCls == null)
              {
                return;
              }

              using (var rowCursor = featCls.Search(qry, false))
              {
                while (rowCursor.MoveNext())
                {
                  // Cancelling stops reading rows, so the images found so far are still returned.
                  if (CancellationToken.IsCancellationRequested)
                    break;

                  using (var row = rowCursor.Current)
                  {
                    // The row's "File" attribute holds the image path, matched case-insensitively
                    // against each ProjectImages Path.
                    var imagePath = row["File"] as string;

                    // If no project image matches, the row is skipped.
                    var prjImg = msdp.ProjectImages.FirstOrDefault(i => i.Path.Equals(imagePath, StringComparison.InvariantCultureIgnoreCase));
                    if (prjImg != null)
                      prjImages.Add(prjImg);
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            // Errors are logged and swallowed; the caller receives whatever images were collected
            // before the failure.
            Drone2MapLogger.Error(ex, "AdjustImageAltitudesViewModel", "GetSelectedImagesAsync");
          }
        }, TaskCreationOptions.None);
      }
      return prjImages;
    }
  }
}
