using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    public static Layer FindLayer(string lyrSrcPath, esriOrthoWksItemType wksItemType, string subType = "")
    {
      // Layers and data connections can only be read on the worker thread, so any other caller
      // gets null rather than an exception.
      if (!QueuedTask.OnWorker)
        return null;
      //If unattended session, see if dataset path contains the key (backslash, double slash or single slash)
      if (ArcGIS.Desktop.DataSourcesRaster.OrthoMapping.OrthoMapper.IsUnAttendedSession)
      {
        // Three keys because the path may arrive with single backslashes, doubled backslashes or
        // forward slashes; each form is flattened to underscores to match the connection string.
        string k1 = lyrSrcPath.Replace("\\", "_");
        string k2 = lyrSrcPath.Replace("\\\\", "_");
        string k3 = lyrSrcPath.Replace("/", "_");
        var mapLayers = DataSourcesRasterModule.MappingInternal.ActiveMapView?.Map?.Layers?.ToList();
        if (mapLayers == null)
          return Task.FromResult<ArcGIS.Desktop.Mapping.Layer>(null).Result;

        foreach (var lyr in mapLayers)
        {
          CIMStandardDataConnection dbCon = lyr.GetDataConnection() as CIMStandardDataConnection;
          if (dbCon == null)
            continue;
          if (dbCon.WorkspaceFactory != WorkspaceFactory.Unknown)
            continue;
          if (dbCon.DatasetType != esriDatasetType.esriDTRasterDataset)
            continue;
          var dbConnectionString = dbCon.WorkspaceConnectionString;
          if (dbConnectionString.Contains(k1) || dbConnectionString.Contains(k2) || dbConnectionString.Contains(k3))
            return lyr;
        }
        return null;
      }

      var layers = DataSourcesRasterModule.MappingInternal.ActiveMapView?.Map?.Layers?.ToList();
      if (layers == null)
        return Task.FromResult<ArcGIS.Desktop.Mapping.Layer>(null).Result;

      foreach (var lyr in layers)
      {
        CIMStandardDataConnection dbCon = lyr.GetDataConnection() as CIMStandardDataConnection;
        if (dbCon == null)
          continue;
        if (dbCon.WorkspaceFactory != WorkspaceFactory.File)
          continue;
        // Skips the first 9 characters of the connection string before joining the remainder with
        // the dataset name, so the match depends on that fixed-length prefix; the comparison
        // ignores case.
        var cmp = string.Compare(Path.Combine(dbCon.WorkspaceConnectionString.Substring(9).Trim(), dbCon.Dataset), lyrSrcPath, true) == 0;
        if (!cmp)
          continue;

        // Any mosaic layer whose source path matches is returned whatever item type was requested.
        if (cmp && lyr is MosaicLayer)
        {
          return lyr;
        }
        else if ((lyr is FeatureLayer) && wksItemType == esriOrthoWksItemType.SolutionPoints)
        {
          return lyr;
        }
        else if ((lyr is FeatureLayer) && wksItemType == esriOrthoWksItemType.OverlapPolygons)
        {
          return lyr;
        }
        else if ((lyr is FeatureLayer) && wksItemType == esriOrthoWksItemType.ControlPoints)
        {
          // Control point layers share one dataset, so the definition query tells them apart: Type
          // = 1 for tie points, 2 for GCPs, 3 for check points. A layer with no definition filter
          // never matches.
          var definFilter = MappingHelpers.GetDefinitionFilter(lyr);
          if (definFilter != null)
          {
            if (
                (subType == "TIE_POINTS" && definFilter.DefinitionExpression.Contains("Type = 1", StringComparison.OrdinalIgnoreCase)) ||
                (subType == "GCPS" && definFilter.DefinitionExpression.Contains("Type = 2", StringComparison.OrdinalIgnoreCase)) ||
                (subType == "CHECK_POINTS" && definFilter.DefinitionExpression.Contains("Type = 3", StringComparison.OrdinalIgnoreCase))
                )
              return lyr;
          }
        }
      }
      return null;
    }

    public static string GetWksPath(string mapPath) => GetWksProjectItem(mapPath)?.Path;
    public static Item GetWksProjectItem(string path, bool mapPath = true)
    {
      // Null becomes an empty string, which only matches items whose compared value is also empty.
      path = (path ?? string.Empty).ToLower();
      IProjectItemContainer[] containers = new IProjectItemContainer[]
      {
        OrthoMapper.OMWorkspacesContainer,
        OrthoMapper.RMWorkspacesContainer
      };

      //get current map item
      foreach (var container in containers)
      {
        if (container is OrthoMappingProjectItemContainer projContainer)
        {
          // SingleOrDefault throws if two items in one container share the same path, so workspace
          // paths must be unique per container (compared lowercased).
          var item = projContainer.Where(i =>
          {
            if (mapPath)
              return i.Data?.ToLower() == path;
            else
              return i.Path?.ToLower() == path;
          }).SingleOrDefault();
          if (item != null)
            return item;
        }
      }
      return null;
    }

    public async static Task<bool> UpdatePortalProjectItemAsync(this IOrthoWorkspaceInfoInterop xObj)
    {
      var parameters = new Dictionary<string, object>();
      IDictionary<string, object> ToJSONObject()
      {
        string rtnJSONString = xObj.ToJSONString(ToJSONString(parameters));
        if (rtnJSONString == null)
          return null;
        return rtnJSONString.ToJSONObject();
      }

      // If ToJSONObject returns null, the null-conditional yields a null task and awaiting it
      // throws NullReferenceException.
      var dict = await ToJSONObject()?.UpdatePortalUserItemAsync();
      return dict?.ToString() != null;
    }

    internal static Task<Tuple<string, string>> AddPortalProjectItemAsync(string name, string type, string folderId, string portal = "")
    {
      try
      {
        if (string.IsNullOrEmpty(type))
          type = "Ortho Mapping Project";
        return PortalUtils.AddPortalUserItemAsync(new Dictionary<string, string>()
      {
        {"title", name},
        {"text", $"{{\"projectVersion\": {0}}}"},
        {"type", type}
      }, folderId, portal);
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException("OrthoUtils", "AddPortalProjectItemAsync", ex, "");
      }
      // Reached only when building the request throws; callers get a null tuple, not an exception.
      return Task.FromResult<Tuple<string, string>>(null);
    }

    internal async static Task<bool> CreateWksFromPortalProjectItemAsync(OnlineItemInternal item, bool rm)
    {
      #region portal access
      var compItem = await PortalUtils.GetPortalItemAsync(item.ID);
      if (compItem == null)
        return false;

      var resources = await PortalUtils.GetPortalItemResourcesAsync(item.ID);
      if (resources == null || resources.Length == 0)
        return false;

      // Only the first resource of the portal item is read; the others are ignored.
      var resource = resources[0];
      var resPath = resource["resource"] as string;
      string resourceData = await PortalUtils.GetPortalItemResourceAsync(item.ID, resPath);

      var resJSON = resourceData.ToJSONObject();
      // The mission JSON must have all four keys or no workspace is created.
      if (resJSON?.ContainsKey("oid") != true || resJSON?.ContainsKey("items") != true || resJSON?.ContainsKey("sourceData") != true || resJSON?.ContainsKey("spatialReference") != true)
        return false;

      var srObj = resJSON["spatialReference"] as IDictionary<string, object>;
      if (srObj == null)
        return false;

      var spatialRefWkt = await QueuedTask.Run(() =>
      {
        SpatialReference sr = null;
        var srJSON = ToJSONString(srObj);
        if (!string.IsNullOrEmpty(srJSON))
          sr = SpatialReferenceBuilder.FromJson(srJSON);
        // Fallback when the full spatial reference JSON gives nothing usable; the cast assumes
        // wkid was parsed as an int.
        if (sr == null && srObj.ContainsKey("wkid"))
          sr = SpatialReferenceBuilder.CreateSpatialReference((int)srObj["wkid"]);
        return sr?.Wkt;
      });

      if (string.IsNullOrEmpty(spatialRefWkt))
        return false;

      var itemsObj = resJSON["items"] as IDictionary<string, object>;
      if (itemsObj?.ContainsKey("imageCollection") != true)
        return false;

      var imgCollItem = itemsObj["imageCollection"] as IDictionary<string, object>;
      if (imgCollItem?.ContainsKey("url") != true)
        return false;
      var imgCollItemURL = imgCollItem["url"] as string;
      var iiv = await ItemInfoHelper.GetItemInfoValueAsync(imgCollItemURL);
      if (iiv == null)
        return false;
      // A missing guid is filled from the collection's itemId, and the type is forced so the
      // collection is treated as a hosted image service.
      var _iiv = (ItemInfoValue)iiv;
      if (string.IsNullOrEmpty(_iiv.guid))
        _iiv.guid = imgCollItem["itemId"] as string;
      _iiv.typeID = "portal_url_imageservice_hosted";

      //save image sensor geometries to csv
      var _filePath = string.Empty;
      var sourceObj = resJSON["sourceData"] as IDictionary<string, object>;
      if (sourceObj != null && sourceObj.ContainsKey("gps"))
      {
        if (sourceObj["gps"] is IList<object> gps)
        {
          // The dot in the random name is replaced so the temp file has a single .csv extension,
          // e.g. "ab12cd34___xyz.csv".
          _filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName().Replace(".", "___") + ".csv");
          using var file = File.CreateText(_filePath);
          // Seven columns are declared; camera and file are left empty. Each row ends with three
          // commas, giving eight fields against this seven-column header.
          file.WriteLine("image,lat,lon,alt,date,camera,file");
          foreach (var gPP in gps)
          {
            if (gPP is IDictionary<string, object> centerGPS)
            {
              // Coordinates missing from an entry are written as 0. The portal key is "long" but
              // the column is "lon". Invariant culture keeps the decimal point from clashing with
              // the comma delimiter.
              centerGPS.TryGetMemberValue<double>("lat", out double lat);
              centerGPS.TryGetMemberValue<double>("long", out double lon);
              centerGPS.TryGetMemberValue<double>("alt", out double alt);
              // Indexing "name" and "acq" directly throws KeyNotFoundException if an entry lacks
              // them.
              // A name holding a comma, quote or line break is quoted as a CSV field.
              var imageName = centerGPS["name"]?.ToString() ?? string.Empty;
              if (imageName.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                imageName = "\"" + imageName.Replace("\"", "\"\"") + "\"";
              file.WriteLine($"{imageName},{lat.ToString(CultureInfo.InvariantCulture)},{lon.ToString(CultureInfo.InvariantCulture)},{alt.ToString(CultureInfo.InvariantCulture)},{centerGPS["acq"]},,,");
            }
          }
        }
      }

      #endregion portal access

      #region Workspace Params
      // Time stamp to the ten-thousandth of a second, e.g. 2403151230451234 for a given moment,
      // used as the portal workspace UID.
      var uid = DateTime.Now.ToString("yyMMddHHmmssffff");
      var DefaultsJSON = new Dictionary<string, string>()
      {
        {"OMWksPortalWksUID", uid },
        { "OMWksPortalUsername", item.Owner },
        { "OMWksPortalFolderID", item.FolderID },
        { "OMWksPortalFolderName", "" },
        {"Description", "" },
        {"Tags", "" },
        {"SharingInfoJSON", "" },
        //from ortho project
        { "OMWksPortalProjectID", item.ID },
      }.ToJSONString();

      var missionID = resJSON["oid"];
      // The workspace name joins the portal item name and mission oid, e.g. "Site_fm42".
      var name = $"{item.Name}_fm{missionID}";
      var parameters = new CreateOrthoWksParams()
      {
        ProjectID = Project.Current.GetID(),
        Name = name,
        Description = string.Empty,
        IsRealityMapping = rm,
        WksType = esriOrthoWksType.Drone,
        Basemap = Basemap.ImageryHybrid,
        SpatialReference = spatialRefWkt,
        CameraInfosJSON = string.Empty,
        SDEConnectionFile = string.Empty,
        AllowAdjustmentReset = false,
        ManageUsingSDE = false,
        DefaultReferenceDEM = string.Empty,
        ImageCollectionInfoFile = _filePath,
        ImportAndUsePreparedData = false,
        PreparedImageCollection = imgCollItemURL,
        PreparedImageCollectionIIV = _iiv,
        PreparedCollectionIsAdjusted = false,
        PreparedControlPoints = string.Empty,
        PreparedSolutionPoints = string.Empty,
        PreparedSolutionTable = string.Empty,
        PreparedSolutionDSM = string.Empty,
        PreparedFiducialPoints = string.Empty,
        PreparedFiducialTemplates = string.Empty,
        IsRemoteProcessing = true,
        HostPortalURL = item.PortalUri.AbsoluteUri,
        PortalProjectMissionJSON = resourceData,
        PortalItemDefaultsJSON = DefaultsJSON,
        GeoTransformations = null,
        RasterTypeName = string.Empty
      };
      #endregion Workspace Params

      if (rm)
      {
        // Reality mapping drone scenarios use 60% forward and 30% side overlap.
        parameters.ScenarioType = "DRONE";
        parameters.ForwardOverlap = 60;
        parameters.SidewardOverlap = 30;
      }

      var newProj = await DataSourcesRasterModule.OrthoMapper.CreateWorkspaceAsync(parameters);
      return (newProj != null);
    }

    private static async Task<Geometry> ToSurfaceZAwareGeometryAsync(this Map map, Geometry geometry, int timeout)
    {
      try
      {
        // Returns the geometry unchanged whenever a globe scene view is open.
        if (DesktopService.GlobeSceneView != null)
          return geometry;
        if (map == null || geometry == null)
          return geometry;

        using CancellationTokenSource cancellationToken = new(timeout);
        var filterBySurface = await map.GetZsFromSurfaceAsync(geometry,
          surface: map.GetGroundElevationSurfaceLayer(),
          missingZHandler: SurfaceZsMissingHandler.Default,
          cancelTokenSource: cancellationToken.Token);
        // Surface Zs are applied only when the query reports Ok; otherwise the input geometry is
        // kept.
        if (filterBySurface != null && filterBySurface.Status == SurfaceZsResultStatus.Ok)
          geometry = filterBySurface.Geometry;
      }
      catch (Exception ex)
      {
        ProcessException("OrthoUtils", "ToSurfaceZAwareGeometryAsync", ex);
      }
      return geometry;
    }
  }
}
