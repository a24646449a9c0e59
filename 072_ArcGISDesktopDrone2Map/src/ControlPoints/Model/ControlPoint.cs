using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using ServiceContracts;
using System;
using System.Collections.Concurrent;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
  /// <summary>
  /// Common identity, type, link count and accuracy for control points, with change notification
  /// for bound views.
  /// </summary>
  internal abstract class ControlPoint : PropertyChangedBase
  {
    #region Private Members

    private ControlPointType _controlType = new ControlPointType(Model.ControlType.Gcp);
    private int _imageLinks;
    private string _id = string.Empty;
    private string _name;
    /// <summary>
    /// Defaults are read from user settings when the object is created.
    /// </summary>
    private double? _xyAccuracy = Settings.Default.ControlXYAccuracy;
    private double? _zAccuracy = Settings.Default.ControlZAccuracy;

    #endregion Private Members

    #region Public Properties

    /// <summary>
    /// Gets or sets the type of the control.
    /// </summary>
    /// <value>
    /// The type of the control.
    /// </value>
    [JsonProperty(PropertyName = "ct")]
    public ControlPointType ControlType
    {
      get
      {
        return _controlType;
      }
      set
      {
        SetProperty(ref _controlType, value, () => ControlType);
      }
    }

    /// <summary>
    /// Used to update the count of imagery that goes with control point.
    /// </summary>
    /// <param name="count"></param>
    public void UpdateImageLinkCount(int count)
    {
      // Only public way to change ImageLinks, since its setter is protected.
      ImageLinks = count;
    }

    /// <summary>
    /// Gets or sets the count of the number of points linked across images.
    /// </summary>
    /// <value>
    /// The count of the number of points linked across images.
    /// </value>
    [JsonProperty("ilinks")]
    public int ImageLinks
    {
      get
      {
        return _imageLinks;
      }
      protected set
      {
        SetProperty(ref _imageLinks, value, () => ImageLinks);
      }
    }

    /// <summary>
    /// Gets or sets the identifier.
    /// </summary>
    /// <value>
    /// The identifier.
    /// </value>
    [JsonProperty(PropertyName = "id")]
    public string Id
    {
      get
      {
        // A null or whitespace id is replaced with a new GUID on first read and kept, so
        // serialized points always carry a non-empty id.
        if (string.IsNullOrWhiteSpace(_id))
        {
          // if someone asks before we can request the id be generated set an initial value
          _id = Guid.NewGuid().ToString();
        }

        return _id;
      }
      // normally we wouldn't set the id but it might be needed for serialization
      protected set
      {
        // Used when deserializing; raises no notification, and a blank value is replaced at the
        // next read.
        _id = value;
      }
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    [JsonProperty(PropertyName = "name")]
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        SetProperty(ref _name, value, () => Name);
      }
    }

    /// <summary>
    /// XY Accuracy (meters).
    /// Null values for this property indicate an accurate and trusted GroundControlPoint.
    /// </summary>
    [JsonProperty(PropertyName = "xy_acc")]
    public virtual double? XYAccuracy
    {
      get
      {
        return _xyAccuracy;
      }
      set
      {
        // A null value compares false with > 0, so null, zero and negative values all store the
        // settings default; -1 becomes the default.
        SetProperty(ref _xyAccuracy, value > 0 ? value : Settings.Default.ControlXYAccuracy);
      }
    }

    /// <summary>
    /// Z Accuracy (meters).
    /// Null values for this property indicate an accurate and trusted GroundControlPoint.
    /// </summary>
    [JsonProperty(PropertyName = "z_acc")]
    public virtual double? ZAccuracy
    {
      get
      {
        return _zAccuracy;
      }
      set
      {
        // Same fallback as XYAccuracy: null, zero and negative values store the settings default.
        SetProperty(ref _zAccuracy, value > 0 ? value : Settings.Default.ControlZAccuracy);
      }
    }

    #endregion Public Properties
  }
}
