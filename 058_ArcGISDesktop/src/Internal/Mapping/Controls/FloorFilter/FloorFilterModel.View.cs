using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.FloorFilter
{
  /// <summary>
  /// The floor filter of one map view: finds the map's level layer from its floor-aware
  /// properties, reads the levels of a facility and hands settings to the view's controls.
  /// </summary>
  public class FloorFilterModel
  {
    private readonly MapViewInternal _mapView;
    private FeatureLayer _levelLayer;

    public FloorFilterModel(MapViewInternal mapView)
    {
      _mapView = mapView;
    }

    private CIMLevelLayerProperties LevelLayerProperties => _mapView?.Map?.GetDefinition()?.FloorAwareMapProperties?.LevelLayerProperties;

    /// <summary>Finds the level layer named by the map's floor-aware properties; false when there is none.</summary>
    public Task<bool> RefreshFloorFilterLayers()
    {
      return QueuedTask.Run(() =>
      {
        var uri = LevelLayerProperties?.LayerURI;
        _levelLayer = string.IsNullOrEmpty(uri) ? null : _mapView.Map.FindLayer(uri) as FeatureLayer;
        return _levelLayer != null;
      });
    }

    /// <summary>The view's current settings, or new (disabled) ones when the view has none.</summary>
    public Task<CIMFloorFilterSettings> LoadFloorFilterSettings()
    {
      return Task.FromResult(_mapView?.Controls?.FloorFilterSettings ?? new CIMFloorFilterSettings());
    }

    /// <summary>The facility's levels by vertical order; the rows are matched in code, so no value goes into a where clause.</summary>
    public Task<List<LevelProps>> QueryLevelsAsync(string facilityId)
    {
      return QueuedTask.Run(() =>
      {
        var levels = new List<LevelProps>();
        var properties = LevelLayerProperties;
        if (_levelLayer == null || properties == null)
          return levels;
        using (var cursor = _levelLayer.Search())
        {
          while (cursor.MoveNext())
          {
            using (var row = cursor.Current)
            {
              if (Text(row[properties.FacilityIDField]) != facilityId)
                continue;
              levels.Add(new LevelProps
              {
                OID = (int)row.GetObjectID(),
                Id = Text(row[properties.LevelIDField]),
                Name = Text(row[properties.LongNameField]),
                ShortName = Text(row[properties.ShortNameField]),
                LevelNumber = Number(row[properties.LevelNumberField]),
                VerticalOrder = Number(row[properties.VerticalOrderField]),
              });
            }
          }
        }
        return levels.OrderBy(level => level.VerticalOrder).ToList();
      });
    }

    /// <summary>
    /// Hands the settings to the view. With no level selected yet, the level whose vertical
    /// order is nearest zero is selected.
    /// </summary>
    public Task UpdateFloorFilterSettings(CIMFloorFilterSettings cimFloorFilterSettings, ObservableCollection<LevelProps> levels)
    {
      if (string.IsNullOrEmpty(cimFloorFilterSettings.SelectedLevelID) && levels?.Count > 0)
      {
        var level = IFloorFilterModel.ClosestLevelPropsVOToZero(levels.OrderBy(item => item.VerticalOrder));
        cimFloorFilterSettings.SelectedLevelID = level.Id;
        cimFloorFilterSettings.SelectedVerticalOrder = level.VerticalOrder;
      }
      if (_mapView?.Controls != null)
        _mapView.Controls.FloorFilterSettings = cimFloorFilterSettings;
      return Task.CompletedTask;
    }

    private static string Text(object value) => value is null or DBNull ? null : Convert.ToString(value);

    private static int Number(object value) => value is null or DBNull ? 0 : Convert.ToInt32(value);
  }
}
