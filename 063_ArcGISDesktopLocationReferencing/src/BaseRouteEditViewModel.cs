using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The base of the view models of the route and event edit views that the tool dock pane shows:
  /// the dock pane it reports to (Parent), the network layer the edit runs on, the field errors
  /// that the view's bindings read and the message shown under the view. Each edit says when it can
  /// run and runs (IRouteEditOperation).
  /// </summary>
  internal abstract class BaseRouteEditViewModel : PropertyChangedBase, IRouteEditOperation, IDataErrorInfo
  {
    private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();
    private ObservableCollection<LrsLayerInfo> _networkLayers = new ObservableCollection<LrsLayerInfo>();
    protected LrsLayerInfo _selectedNetworkLayer;
    private string _validationMessage;

    #region Properties

    /// <summary>The tool dock pane that shows the view; set when the view is handed to it.</summary>
    public LRDockPaneViewModel Parent { get; set; }

    /// <summary>The view that opened this one (the first screen of a multi-screen edit); Back returns to it.</summary>
    public UserControl CallerUserControl { get; set; }

    /// <summary>The network layers the edit can run on.</summary>
    public ObservableCollection<LrsLayerInfo> NetworkLayers
    {
      get => _networkLayers;
      set => SetProperty(ref _networkLayers, value, () => NetworkLayers);
    }

    public LrsLayerInfo SelectedNetworkLayer
    {
      get => _selectedNetworkLayer;
      set => SetProperty(ref _selectedNetworkLayer, value, () => SelectedNetworkLayer);
    }

    /// <summary>The format the measures are shown in: fixed point at the selected network's display precision.</summary>
    public string MeasureFormat => "F" + (_selectedNetworkLayer?.Network?.MeasuresDisplayPrecision ?? 0);

    /// <summary>The message last set for the view (null when none).</summary>
    public string ValidationMessage
    {
      get => _validationMessage;
      private set => SetProperty(ref _validationMessage, value, () => ValidationMessage);
    }

    #endregion

    #region IRouteEditOperation

    public abstract bool ValidateRunnable();

    public abstract Task<bool> ExecuteAsync();

    #endregion

    /// <summary>Fills the view's lists when it is first loaded.</summary>
    public virtual void Init()
    {
    }

    /// <summary>A station series network is a line network: its routes are stationed along the lines they belong to.</summary>
    public bool IsStationSeriesNetwork(LrsLayerInfo networkLayer)
    {
      return networkLayer?.Network != null && networkLayer.Network.SupportsLines();
    }

    #region Field errors (IDataErrorInfo)

    public string this[string columnName] => _errors.TryGetValue(columnName, out var error) ? error : null;

    public string Error => _errors.Values.FirstOrDefault();

    /// <summary>Marks the property as in error; its binding is told when the message changes.</summary>
    protected void RaiseError(string propertyName, string error)
    {
      if (_errors.TryGetValue(propertyName, out var current) && current == error)
        return;
      _errors[propertyName] = error;
      NotifyPropertyChanged(propertyName);
    }

    protected void RaiseError<T>(Expression<Func<T>> property, string error)
    {
      RaiseError(GenericExtensionMethods.GetPropertyName(property), error);
    }

    /// <summary>Clears the property's error when valid, else raises it; notify false only records it.</summary>
    protected void RaiseError<T>(Expression<Func<T>> property, string error, bool isValid, bool notify)
    {
      var propertyName = GenericExtensionMethods.GetPropertyName(property);
      if (isValid)
      {
        if (_errors.Remove(propertyName) && notify)
          NotifyPropertyChanged(propertyName);
        return;
      }
      if (notify)
        RaiseError(propertyName, error);
      else
        _errors[propertyName] = error;
    }

    protected void ClearError(string propertyName)
    {
      if (_errors.Remove(propertyName))
        NotifyPropertyChanged(propertyName);
    }

    protected void ClearError<T>(Expression<Func<T>> property)
    {
      ClearError(GenericExtensionMethods.GetPropertyName(property));
    }

    #endregion

    #region Validation message

    /// <summary>Shows the message on the dock pane under the view.</summary>
    protected void SetValidationMessage(string message, ValidationMessageType messageType)
    {
      ValidationMessage = message;
      Parent?.ShowValidationMessage(messageType, message);
    }

    /// <summary>Shows the message only when no other message stands, so the first failure found is the one shown.</summary>
    protected void SetValidationMessageIfNotSet(string message, ValidationMessageType messageType)
    {
      if (string.IsNullOrEmpty(ValidationMessage))
        SetValidationMessage(message, messageType);
    }

    protected void ClearValidationMessage()
    {
      ValidationMessage = null;
      Parent?.ClearValidationMessage(new HashSet<ValidationMessageType>());
    }

    #endregion

    #region Measure and coordinate graphics

    // The points picked for the from and the to location, labelled with their measure: one
    // graphic each, which a new pick of the same end replaces.
    private readonly CalibrationGraphic _fromMeasureGraphic = new CalibrationGraphic();
    private readonly CalibrationGraphic _toMeasureGraphic = new CalibrationGraphic();
    private readonly CalibrationGraphic _fromCoordinateGraphic = new CalibrationGraphic();
    private readonly CalibrationGraphic _toCoordinateGraphic = new CalibrationGraphic();

    /// <summary>Shows the point at the from (or to) measure on the map view, labelled with the measure.</summary>
    public async Task AddMeasureGraphic(MapView mapView, MapPoint point, double measure, bool isFrom)
    {
      await ClearMeasureGraphic(mapView, isFrom);
      await (isFrom ? _fromMeasureGraphic : _toMeasureGraphic).Add(mapView, point, measure.ToString(MeasureFormat));
    }

    public Task ClearMeasureGraphic(MapView mapView, bool isFrom)
    {
      return (isFrom ? _fromMeasureGraphic : _toMeasureGraphic).Clear(mapView);
    }

    public Task ClearAllMeasureGraphics()
    {
      return Task.WhenAll(_fromMeasureGraphic.ClearAll(), _toMeasureGraphic.ClearAll());
    }

    /// <summary>Shows the point the from (or to) coordinates give on the map view, labelled with its measure.</summary>
    public async Task AddCoordinateGraphic(MapView mapView, MapPoint point, double measure, bool isFrom)
    {
      var graphic = isFrom ? _fromCoordinateGraphic : _toCoordinateGraphic;
      await graphic.Clear(mapView);
      await graphic.Add(mapView, point, measure.ToString(MeasureFormat));
    }

    public Task ClearAllCoordinateGraphics()
    {
      return Task.WhenAll(_fromCoordinateGraphic.ClearAll(), _toCoordinateGraphic.ClearAll());
    }

    #endregion
  }
}
