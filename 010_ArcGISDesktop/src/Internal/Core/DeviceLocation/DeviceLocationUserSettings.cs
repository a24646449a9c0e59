/*
 * Keeps the user's device location choices (a location source, a property set and two integer unit
 * codes) in a change-notifying object that can be deep-copied and stored as JSON in the
 * application settings. CopyFrom builds new source and property objects, so a copy shares no
 * mutable state with the instance it came from. UpdateSettings writes the current state into the
 * settings string. AccuracyThresholdInMeters reads the threshold from the property set and
 * converts it using the stored unit code.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using System.Dynamic;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  internal class DeviceLocationUserSettings : PropertyChangedBase
  {
    private DeviceLocationSource _deviceLocationSource;
    /// <summary>
    /// Both unit codes start at 9001 until they are set, copied or restored from JSON.
    /// </summary>
    private int _accuracyThresholdUnit = 9001;
    private int _antennaHeightUnit = 9001;
    /// <summary>
    /// This field starts non-null and its setter ignores null, so AccuracyThresholdInMeters can
    /// dereference it without a check.
    /// </summary>
    private DeviceLocationProperties _deviceLocationProperties = new DeviceLocationProperties();

    #region Construction/Initialization

    internal DeviceLocationUserSettings() { }

    internal DeviceLocationUserSettings(DeviceLocationUserSettings other)
    {
      CopyFrom(other);
    }

    internal void CopyFrom(DeviceLocationUserSettings other)
    {
      if (other == null)
        return;

      // Only a SerialPortInfo source is cloned; any other source type, or null, leaves the copy
      // with no source rather than a shared reference.
      if (other.DeviceLocationSource is SerialPortInfo spi && spi != null)
      {
        _deviceLocationSource = new SerialPortInfo(spi);
      }
      else // the only type we support from this assembly for now
      {
        _deviceLocationSource = null;
      }

      // These fields are assigned directly rather than through the setters, so copying raises no
      // property-change notifications.
      _accuracyThresholdUnit = other._accuracyThresholdUnit;
      _antennaHeightUnit = other._antennaHeightUnit;
      _deviceLocationProperties = new DeviceLocationProperties(other._deviceLocationProperties);
    }

    #endregion Construction/Initialization

    [JsonProperty]
    internal DeviceLocationSource DeviceLocationSource
    {
      get => _deviceLocationSource;
      set => SetProperty(ref _deviceLocationSource, value, () => DeviceLocationSource);
    }

    [JsonProperty]
    internal DeviceLocationProperties DeviceLocationProperties
    {
      get => _deviceLocationProperties;
      set
      {
        // Assigning null is ignored silently, and the previous property set stays in place.
        if (value != null) SetProperty(ref _deviceLocationProperties, value, () => DeviceLocationProperties);
      }
    }

    [JsonProperty]
    internal int AccuracyThresholdUnit
    {
      get => _accuracyThresholdUnit;
      set => SetProperty(ref _accuracyThresholdUnit, value, () => AccuracyThresholdUnit);
    }

    [JsonProperty]
    internal int AntennaHeightUnit
    {
      get => _antennaHeightUnit;
      set => SetProperty(ref _antennaHeightUnit, value, () => AntennaHeightUnit);
    }

    internal void UpdateSettings()
    {
      // TypeNameHandling.Auto adds a type name only where the runtime type differs from the
      // declared one, such as a SerialPortInfo held in DeviceLocationSource; the binder maps those
      // names.
      var settings = new JsonSerializerSettings()
      {
        TypeNameHandling = TypeNameHandling.Auto,
        SerializationBinder = new KnownDeviceLocationTypesSerializationBinder()
      };
      // Each call replaces the whole stored JSON string with the current state.
      ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.DeviceLocationUserSettings = JsonConvert.SerializeObject(this, settings);
    }

    internal double AccuracyThresholdInMeters()
    {
      return DeviceLocationUtil.ToMeters(_deviceLocationProperties.AccuracyThreshold, AccuracyThresholdUnit);
    }
  }
}
