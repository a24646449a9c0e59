using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Supplies the layer group of a coordinate system picker: one (name, coordinate system) pair per
  /// layer, elevation source and device location of the map found at MapCIMPath.
  /// </summary>
  public class LayerCoordinateSystemProvider : ViewModelBase, ICoordinateSystemsProvider
  {
    private string _mapCIMPath = string.Empty;
    public LayerCoordinateSystemProvider(string mapCIMPath)
    {
      _mapCIMPath = mapCIMPath;
    }

    public string MapCIMPath
    {
      get
      {
        return _mapCIMPath;
      }

      set
      {
        SetProperty(ref _mapCIMPath, value, () => MapCIMPath);
      }
    }

    /// <summary>
    /// Returns null when there is no map path, no picker properties or no map for the path;
    /// otherwise returns a list that may be empty. Layers come first, then elevation sources, then
    /// the device location.
    /// </summary>
    public async Task<List<Tuple<string, ICoordinateSystemInfoInterop>>> GetCoordinateSystemsInfos(CoordinateSystemPickerProperties props, CoordSystemShowType showType)
    {
      if (string.IsNullOrEmpty(_mapCIMPath) || props == null)
        return null;

      var map = MappingModule.Current.FindMap(_mapCIMPath);
      if (map == null)
        return null;

      var layerCsMap = new List<Tuple<string, ICoordinateSystemInfoInterop>>(); // layer name, coordinate system

      var project = Project.Current;
      int guid = project.GetID();
      // The query takes the project ID and the map path rather than the map object; showType and
      // the viewing mode decide which layers report.
      var qryInterface = await MappingModule.Internal.QueryAllLayerSpatialReferenceAsync(guid, _mapCIMPath, showType, props.MapViewingMode,Progressor.None);
      int count = 0;
      if (qryInterface != null)
        count = qryInterface.Count();

      if (count > 0)
      {
        // process query results.
        for (int i = 0; i < count; i++)
        {
          string Key = string.Empty;
          object value;
          // The key is looked up as a layer anywhere in the map, nested layers included. Entries
          // with no matching layer or no coordinate system info are dropped, and the layer's
          // display name is used as the label.
          qryInterface.GetKeyValue(i, out Key, out value);
          var csInfo = value as ICoordinateSystemInfoInterop;
          var lyr = map.FindLayer(Key, true);
          if (lyr != null && csInfo != null)
            layerCsMap.Add(new Tuple<string, ICoordinateSystemInfoInterop>(lyr.Name, csInfo));
        }
      }

      qryInterface = await MappingModule.QueryAllElevationSourceCoordinateSystemInfosAsync(project.GetID(),
        _mapCIMPath, showType, props.MapViewingMode, Progressor.None);
      if (qryInterface != null && qryInterface.Count() > 0)
      {
        for (int i = 0; i < qryInterface.Count(); i++)
        {
          string key = string.Empty;
          object value;
          qryInterface.GetKeyValue(i, out key, out value);
          var csInfo = value as ICoordinateSystemInfoInterop;
          // Here the key itself is the label, so entries with an empty key are skipped.
          if (csInfo != null && !string.IsNullOrEmpty(key))
            layerCsMap.Add(new Tuple<string, ICoordinateSystemInfoInterop>(key, csInfo));
        }
      }

      ICoordinateSystemInfoInterop deviceLocationInfo = null;
      // MCS-4360 and MCS-4299
      // Special case, find any coordinate system sources that can provide a device location but were not reported by QueryAllLayerSpatialReferenceAsync 
      // and add them to the layer dropdown picker. Generally, for the Same As Map control, additional sources are point layers, map notes, graphics 
      // and globe elevation sources. We only want to add them if none of the layers/sources already added report
      // a spatial reference that is the same as that provided by the QueryDeviceLocationSpatialReference
      // eg if the map has a display grids layer which is a valid device location, its SR will be returned by QueryAllLayerSpatialReferenceAsync 
      // so there is no point to adding a specific entry for the device location in that case
      // to clarify : show data even when updates are off really only has a meaning for the geographic transformations control 
      // in that case, QueryAllLayerSpatialReferenceAsync  excludes elevation sources - because they are excluded in the engine via flags
      // see MCS -4990
      await QueuedTask.Run(() =>
      {
        //Returns the SR associated with the device location. Will be null if update is stopped and 'show data even when updatesare off' is not enabled.
        deviceLocationInfo = MappingModule.Current.SpatialReferenceService.QueryDeviceLocationSpatialReference(showType);
      });

      // Added last, under the localized device location label.
      if (deviceLocationInfo != null)
        layerCsMap.Add(new Tuple<string, ICoordinateSystemInfoInterop>(LocalResources.CommonControls.DeviceLocation, deviceLocationInfo));

      return layerCsMap;
    }

    /// <summary>
    /// Label shown for this provider's group in the picker.
    /// </summary>
    public string GetName()
    {
      return LocalResources.CommonControls.Layers;
    }
  }
}
