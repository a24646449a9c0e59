using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ObservableDynamicObject = ArcGIS.Desktop.Internal.DataSourcesRaster.Utils.ObservableDynamicObject;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>The ortho helpers that turn a workspace's settings into the values its processing steps take.</summary>
  internal static partial class OrthoUtils
  {
    /// <summary>
    /// The workspace's own parallel processing factor (an empty one leaves the environment out), else the default.
    /// </summary>
    public static string GetParallelProcessingFactor(IOrthoWorkspaceInfoInterop wksInfo, string defaultValue)
    {
      object factor = wksInfo?.GetProperty(esriOrthoWksProperty.ParallelProcessingFactor);
      return factor == null ? defaultValue : Convert.ToString(factor, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The product's cell size as a tool takes it: "Cellsize" itself, or, with "UseCellsizeFactor", that many
    /// times the source resolution (gsd); "#" (the tool's default) where there is no usable size.
    /// </summary>
    public static string GetCellsizeAsGPValueString(INativePropertySet nps, double gsd)
    {
      double cellsize = GetValue(nps, "Cellsize", double.NaN);
      if (GetValue(nps, "UseCellsizeFactor", false))
        cellsize *= gsd;
      if (double.IsNaN(cellsize) || double.IsInfinity(cellsize) || cellsize <= 0)
        return "#";
      return cellsize.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Moves the key's value, when it is a T, from one property set to the other (replacing the value there);
    /// the key leaves the source set in any case.
    /// </summary>
    public static void MoveProperty<T>(INativePropertySet from, INativePropertySet to, string key)
    {
      if (from == null || !from.ContainsKey(key))
        return;
      if (to != null && from.GetValue(key) is T value)
      {
        if (to.ContainsKey(key))
          to.SetValue(key, value);
        else
          to.AddKeyValue(key, value);
      }
      from.RemoveKey(key);
    }

    /// <summary>The title of a workspace's portal item: the workspace's name, with the product after it where there is one.</summary>
    public static string GetRecommendedPortalWksItemTitle(string wksName, string product) =>
      string.IsNullOrEmpty(product) ? wksName : $"{wksName}_{product}";

    /// <summary>
    /// A shapefile path in a new folder under the workspace's temp folder (given back in tempFolder, for
    /// DeleteTempFolder once the step has run); without genTempAlways the temp folder itself is used and
    /// tempFolder stays empty.
    /// </summary>
    public static string GetTempShapeFilePath(IOrthoWorkspaceInfoInterop wksInfo, bool genTempAlways, out string tempFolder)
    {
      tempFolder = string.Empty;
      string folder = wksInfo.GetFolderPath(esriOrthoWksFolderType.Temp);
      if (string.IsNullOrEmpty(folder))
        return null;
      if (genTempAlways)
      {
        folder = Path.Combine(folder, "tmp" + Guid.NewGuid().ToString("N"));
        tempFolder = folder;
      }
      Directory.CreateDirectory(folder);
      return Path.Combine(folder, "TempShapeFile.shp");
    }
  
    /// <summary>
    /// The workspace's portal item defaults (its portal workspace id, user, folder, project item, description,
    /// tags and sharing) as a dynamic object whose Tags are a list, as the output service items take them;
    /// null when the workspace has none.
    /// </summary>
    public static dynamic GetPortalItemDefaults(IOrthoWorkspaceInfoInterop wksInfo)
    {
      var values = FromJSONString<object>(wksInfo?.GetPortalItemDefaultsJSON());
      if (values == null)
        return null;
      var defaults = new ObservableDynamicObject();
      foreach (var value in values)
        defaults[value.Key] = Convert.ToString(value.Value, CultureInfo.InvariantCulture) ?? string.Empty;
      string tags = values.TryGetValue("Tags", out var tagsValue) ? Convert.ToString(tagsValue, CultureInfo.InvariantCulture) : null;
      defaults["Tags"] = new ObservableCollection<string>((tags ?? string.Empty).Split(',').Select(t => t.Trim()).Where(t => t.Length > 0));
      return defaults;
    }

    /// <summary>
    /// The name of a workspace's item on the portal: the workspace's portal id (OMWksPortalWksUID), with the
    /// product after it for a product's service; empty without defaults.
    /// </summary>
    public static string GetRecommendedPortalWksItemName(dynamic portalItemDefaults, string product)
    {
      var defaults = portalItemDefaults as ObservableDynamicObject;
      if (defaults == null || !defaults.HasDynamicMember("OMWksPortalWksUID"))
        return string.Empty;
      string uid = Convert.ToString(defaults["OMWksPortalWksUID"], CultureInfo.InvariantCulture);
      return string.IsNullOrEmpty(product) ? uid : $"{uid}_{product}";
    }
  
    /// <summary>
    /// Gives the raster type's properties a "CurrentParameters" set (a new, empty one) where they have none,
    /// so the loader options can be written into it.
    /// </summary>
    public static async Task EnsureRasterTypeParametersExistAsync(INativePropertySet rasterTypeProps)
    {
      if (rasterTypeProps == null || rasterTypeProps.GetValue("CurrentParameters") is INativePropertySet)
        return;
      var currentParameters = await DataSourcesRasterModule.CreatePropertySetAsync();
      if (rasterTypeProps.ContainsKey("CurrentParameters"))
        rasterTypeProps.SetValue("CurrentParameters", currentParameters);
      else
        rasterTypeProps.AddKeyValue("CurrentParameters", currentParameters);
    }

    /// <summary>The adjustment's image location accuracy (HIGH, MEDIUM, LOW), MEDIUM where the parameters give none.</summary>
    public static string GetLocationAccuracyValue(INativePropertySet nps) => GetValue(nps, "LocationAccuracy", "MEDIUM");

    /// <summary>
    /// The DTM's ground classification options: for a remote task a JSON object, for a tool the values
    /// separated by spaces ("CONSERVATIVE false").
    /// </summary>
    public static string GetClassifyGroundOptsAsStr(INativePropertySet genDEMParams, bool forTask)
    {
      string method = GetValue(genDEMParams, "ClassifyGroundMethod", "CONSERVATIVE");
      bool reuseGround = GetValue(genDEMParams, "ReuseGround", false);
      if (forTask)
        return ToJSONString(new System.Collections.Generic.Dictionary<string, object>() { { "method", method }, { "reuseGround", reuseGround } });
      return string.Format(CultureInfo.InvariantCulture, "{0} {1}", method, reuseGround ? "true" : "false");
    }

    /// <summary>
    /// A reality mapping product's folder in the workspace's results folder (named as the reconstruction
    /// names its products, e.g. "DSM", "Point_Cloud"), or the file name in it where one is given.
    /// </summary>
    public static string GetRMProductPathWithinResultsFolder(IOrthoWorkspaceInfoInterop wksInfo, esriOrthoWksItemType itemType, string fileName)
    {
      string folder = itemType switch
      {
        esriOrthoWksItemType.ProductDSM => "DSM",
        esriOrthoWksItemType.ProductDTM => "DTM",
        esriOrthoWksItemType.ProductDSMOrthomosaic => "True_Ortho",
        esriOrthoWksItemType.ProductDSMMesh => "DSM_Mesh",
        esriOrthoWksItemType.ProductMesh => "Mesh",
        esriOrthoWksItemType.ProductGaussianSplats => "Gaussian_Splats",
        esriOrthoWksItemType.ProductPointCloud => "Point_Cloud",
        _ => string.Empty
      };
      string path = Path.Combine(GetRMResultsFolderPath(wksInfo) ?? string.Empty, folder);
      return string.IsNullOrEmpty(fileName) ? path : Path.Combine(path, fileName);
    }
  }
}
