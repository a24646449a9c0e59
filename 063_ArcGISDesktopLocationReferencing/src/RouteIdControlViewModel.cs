using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The route id boxes of a route edit: the route name where the network makes the ids, the id
  /// where it is typed in, or one value a field where the id is made of several fields (the id is
  /// then those values joined in the network's field order).
  /// </summary>
  internal class RouteIdControlViewModel : PropertyChangedBase, IDataErrorInfo
  {
    private string _routeId;
    private string _routeName;
    private bool _isAutoGenerateRouteId;
    private string _routeIdError;
    private string _routeNameError;

    /// <summary>One field of a multi-field route id and the value typed for it.</summary>
    internal class RouteIdFieldValue : PropertyChangedBase
    {
      private string _value;

      public string FieldName { get; set; }

      public string Value
      {
        get => _value;
        set => SetProperty(ref _value, value, () => Value);
      }
    }

    public ObservableCollection<RouteIdFieldValue> RouteIdFields { get; } = new ObservableCollection<RouteIdFieldValue>();

    public string RouteId
    {
      get => IsMultiFieldRouteId ? string.Concat(RouteIdFields.Select(routeIdField => routeIdField.Value ?? string.Empty)) : _routeId;
      set => SetProperty(ref _routeId, value, () => RouteId);
    }

    public string RouteName
    {
      get => _routeName;
      set => SetProperty(ref _routeName, value, () => RouteName);
    }

    public bool IsAutoGenerateRouteId
    {
      get => _isAutoGenerateRouteId;
      private set => SetProperty(ref _isAutoGenerateRouteId, value, () => IsAutoGenerateRouteId);
    }

    public bool IsMultiFieldRouteId => !IsAutoGenerateRouteId && RouteIdFields.Count > 1;

    /// <summary>
    /// Sets the boxes up for the network of the layer; the values typed so far go unless keepValues.
    /// </summary>
    public void Init(LrsLayerInfo networkLayer, bool keepValues)
    {
      var network = networkLayer?.Network;
      IsAutoGenerateRouteId = network != null && network.AutoGenerateRouteId;

      var fieldNames = network?.RouteFieldNames?.Select(routeIdField => routeIdField.Name).ToList() ?? new List<string>();
      var typed = RouteIdFields.ToDictionary(routeIdField => routeIdField.FieldName, routeIdField => routeIdField.Value);
      RouteIdFields.Clear();
      foreach (var fieldName in fieldNames)
        RouteIdFields.Add(new RouteIdFieldValue { FieldName = fieldName, Value = keepValues && typed.TryGetValue(fieldName, out var value) ? value : null });

      if (!keepValues)
      {
        RouteId = null;
        RouteName = null;
      }

      ClearError();
      NotifyPropertyChanged(() => IsMultiFieldRouteId);
    }

    /// <summary>The fields of a multi-field route id that have no value yet.</summary>
    public List<string> MissingRequiredValues()
    {
      return RouteIdFields.Where(routeIdField => string.IsNullOrWhiteSpace(routeIdField.Value)).Select(routeIdField => routeIdField.FieldName).ToList();
    }

    /// <summary>Shows the error on the route id box (onRouteId) or on the route name box.</summary>
    public void RaiseError(bool onRouteId, string error)
    {
      _routeIdError = onRouteId ? error : null;
      _routeNameError = onRouteId ? null : error;
      NotifyPropertyChanged(() => RouteId);
      NotifyPropertyChanged(() => RouteName);
    }

    public void ClearError()
    {
      if (_routeIdError == null && _routeNameError == null)
        return;
      _routeIdError = null;
      _routeNameError = null;
      NotifyPropertyChanged(() => RouteId);
      NotifyPropertyChanged(() => RouteName);
    }

    public string this[string columnName] => columnName == nameof(RouteId) ? _routeIdError : columnName == nameof(RouteName) ? _routeNameError : null;

    public string Error => _routeIdError ?? _routeNameError;
  }
}
