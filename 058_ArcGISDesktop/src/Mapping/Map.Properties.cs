using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map's properties that the engine hands over in a property set when the map is made and
  /// each time one of them changes.
  /// </summary>
  public sealed partial class Map
  {
    private int _id = -1;
    private bool _includeMaximumInScaleRanges;
    private string[] _mapContexts = new string[0];
    private string _rgbColorProfile = string.Empty;
    private string _cmykColorProfile = string.Empty;
    private ColorModel _colorModel;
    private bool _autoFillFeatureCache = true;

    /// <summary>The engine's ID of the map.</summary>
    internal int ID => _id;

    /// <summary>The color model of the map (RGB or CMYK) and its color profiles.</summary>
    internal ColorModel ColorModel => _colorModel;

    internal string RGBColorProfile => _rgbColorProfile;

    internal string CMYKColorProfile => _cmykColorProfile;

    /// <summary>Whether the feature cache of the map's views fills itself (as in the map's CIM definition, on unless set).</summary>
    internal bool AutoFillFeatureCache => _autoFillFeatureCache;

    /// <summary>Set while the map's members change in a way that makes no operation of adding members (a portal sync, an operation of its own).</summary>
    internal bool BlockNewMemberOperation { get; set; }

    /// <summary>Whether the map is the workflow map of an ortho (1) or reality (2) mapping workspace; 0 otherwise.</summary>
    internal uint IsOrthoOrRealityMappingWorkflowMap { get; set; }

    /// <summary>Whether the device's location is shown in the map, as the device location service set it.</summary>
    internal bool IsDeviceLocationEnabled { get; set; }

    /// <summary>The version-enabled data source whose version the map's view works with.</summary>
    internal DataSourceCategory ActiveVersionableDataSourceCategory { get; set; }

    /// <summary>
    /// Takes the map's properties from the engine's property set; with <paramref name="fireAny"/>
    /// each one is announced as changed.
    /// </summary>
    internal void Initialize(IMapPropertySet properties, bool fireAny = false)
    {
      if (properties == null)
        return;
      int count = properties.Count();
      for (int i = 0; i < count; i++)
      {
        properties.GetKeyValue(i, out MapProperty key, out object value);
        SetProperty(key, value, fireAny);
      }
    }

    /// <summary>Applies a property the engine reports as changed.</summary>
    internal void SyncProperty(MapProperty prop, object value) => SetProperty(prop, value, true);

    private void SetProperty(MapProperty prop, object value, bool notify)
    {
      switch (prop)
      {
        case MapProperty.Name:
          Name = value as string;
          return;
        case MapProperty.URI:
          URI = value as string;
          break;
        case MapProperty.ID:
          _id = value == null ? -1 : Convert.ToInt32(value);
          break;
        case MapProperty.MapType:
          if (value != null)
            _mapType = (MapType)Enum.ToObject(typeof(MapType), value);
          break;
        case MapProperty.IncludeMaximumInScaleRanges:
          _includeMaximumInScaleRanges = value != null && Convert.ToBoolean(value);
          break;
        case MapProperty.MapContexts:
          _mapContexts = value as string[] ?? new string[0];
          break;
        case MapProperty.RGBColorProfile:
          _rgbColorProfile = value as string ?? string.Empty;
          break;
        case MapProperty.CMYKColorProfile:
          _cmykColorProfile = value as string ?? string.Empty;
          break;
        case MapProperty.ColorModel:
          if (value != null)
            _colorModel = (ColorModel)Enum.ToObject(typeof(ColorModel), value);
          break;
        case MapProperty.AutoFillFeatureCache:
          _autoFillFeatureCache = value == null || Convert.ToBoolean(value);
          break;
        default:
          return;
      }
      if (notify)
        NotifyPropertyChanged(prop.ToString());
    }
  }
}
