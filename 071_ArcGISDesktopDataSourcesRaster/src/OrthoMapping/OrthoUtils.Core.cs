using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>The ortho helpers' JSON forms, workspace references and number formats.</summary>
  internal static partial class OrthoUtils
  {
    // Keys of the lidar data references file (see WriteLidarDataRefsInfoFile).
    private const string c_propName_LidarPointCloudPaths = "LidarPointCloudPaths";
    private const string c_propName_LidarTrajectoryPaths = "LidarTrajectoryPaths";

    public static string ToJSONString(this object value) => PortalUtils.ToJSONString(value);

    /// <summary>The observable record over the property set, kept in step with it as the mode says.</summary>
    public static ArcGIS.Desktop.Internal.DataSourcesRaster.Utils.ObservableNativePSWrapper MakeObservable(INativePropertySet propertySet, ArcGIS.Desktop.Internal.DataSourcesRaster.Utils.ONPSWSyncMode syncMode) =>
      ArcGIS.Desktop.Internal.DataSourcesRaster.Utils.ObservableNativePSWrapperExtensions.MakeObservable(propertySet, syncMode);

    /// <summary>The JSON object's members, or null when the text is no JSON object.</summary>
    public static IDictionary<string, T> FromJSONString<T>(string json)
    {
      try
      {
        return JsonConvert.DeserializeObject<Dictionary<string, T>>(json);
      }
      catch (JsonException)
      {
        return null;
      }
    }

    internal static string GetLidarDataRefsInfoFile(IOrthoWorkspaceInfoInterop wksInfo) =>
      wksInfo.GetProperty(esriOrthoWksProperty.RealityMapping_LidarDataRefsInfoFile) as string;

    // Task values are written in the invariant culture, e.g. 0.5 as "0.5".
    public static string GetDblValAsStr(INativePropertySet nps, string key, double defaultValue) =>
      GetValue(nps, key, defaultValue).ToString(CultureInfo.InvariantCulture);
    // The image collection's count, cell size and unit as the engine keeps them for the workspace.
    public static bool HasGCPs(IOrthoWorkspaceInfoInterop wksInfo) => Convert.ToInt32(wksInfo.GetProperty(esriOrthoWksProperty.ControlPoints_GCPCount) ?? 0) > 0;

    public static int GetSourceCollectionSize(IOrthoWorkspaceInfoInterop wksInfo) => Convert.ToInt32(wksInfo.GetProperty(esriOrthoWksProperty.ImageCollection_ImageCount) ?? 0);

    public static double GetSourceResolution(IOrthoWorkspaceInfoInterop wksInfo) => Convert.ToDouble(wksInfo.GetProperty(esriOrthoWksProperty.ImageCollection_Cellsize) ?? double.NaN);

    public static string GetSourceResolutionUnit(IOrthoWorkspaceInfoInterop wksInfo) => wksInfo.GetProperty(esriOrthoWksProperty.ImageCollection_CellsizeUnit) as string ?? string.Empty;

    public static string GetRMResultsFolderPath(IOrthoWorkspaceInfoInterop wksInfo) => wksInfo.GetFolderPath(esriOrthoWksFolderType.Products_Reality);

    // A writable browsable property row hands its value on to its parent's property of that name
    // (DestroyBrowsablePropertyInfo detaches this).
    private static void OnBrowsablePropertyValueChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName != "PropertyValue")
        return;
      dynamic propInfo = sender;
      ((ArcGIS.Desktop.Internal.Drone2Map.ObservableDynamicObject)propInfo.Parent)[(string)propInfo.ParentPropName] = propInfo.PropertyValue;
    }

    public static void DeleteTempFolder(string folderPath)
    {
      try
      {
        if (Directory.Exists(folderPath))
          Directory.Delete(folderPath, true);
      }
      catch (Exception ex)
      {
        ProcessException(nameof(OrthoUtils), nameof(DeleteTempFolder), ex);
      }
    }
  }
}
