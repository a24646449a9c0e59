/*
 * Code-behind for the calibration point editing view. The constructor loads the given model into
 * the view model, shows either the route name field or the route ID field, and captures the
 * starting measure text. After that, each keystroke in the measure box is stored in
 * `_currentMeasure` and only pushed back to the view model when the box loses focus. At that point
 * the text is parsed, then either reformatted or marked as `NaN`.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for AddCalibrationPointView.xaml
  /// </summary>
  internal partial class AddCalibrationPointView : BaseRouteEditView<AddCalibrationPointViewModel>
  {
    /// <summary>
    /// Latest raw text of the measure box, kept apart from the view model until `Measure_LostFocus`
    /// commits it.
    /// </summary>
    private string _currentMeasure;
    private LocationReferencingExtension LRExtension;

    public AddCalibrationPointView()
    {
      InitializeComponent();
    }

    public AddCalibrationPointView(CalibrationPointModel calibrationPointModel)
    {
      InitializeComponent();

      ViewModel.SetModelAsync(calibrationPointModel);
      UpdateRouteName_IdVisibility();


      _currentMeasure = ViewModel.MeasureStr;

      LRExtension = LocationReferencingModule.LocationReferencing.LRExtension;
    }
    /// <summary>
    /// Makes exactly one of the route ID and route name fields visible, based on the network's
    /// route ID type. If there is no network, both flags keep their current values.
    /// </summary>
    private void UpdateRouteName_IdVisibility()
    {
      if (ViewModel.Network != null)
      {
        if (ViewModel.Network.GetRouteIdType() == ArcGIS.Desktop.LocationReferencing.Models.RouteIdType.routeName)
        {
          ViewModel.RouteIdVisibility = false;
          ViewModel.RouteNameVisibility = true;
        }
        else
        {
          ViewModel.RouteIdVisibility = true;
          ViewModel.RouteNameVisibility = false;
        }
      }
    }

    private void DateTimePicker_MouseDoubleClick(object sender, MouseButtonEventArgs e)
      => EnsureDefaultDate(sender as DateTimePicker);

    private void FocusOnLoaded(object sender, RoutedEventArgs e)
    {
      if (!(sender is UIElement element))
        return;

      // Queued on the dispatcher, so focus is set after the current `Loaded` handling finishes
      // rather than during it.
      Dispatcher.BeginInvoke(new Action(() =>
      {
        element.SetValue(FocusManager.FocusedElementProperty, element);
      }));
    }
    /// <summary>
    /// Commits the typed text and parses it. Parsing depends on whether the matching editable
    /// calibration point layer of the same network is station-series. A parsed value is rewritten
    /// using `MeasureFormat`. Text that cannot be parsed stays as typed, and `Measure` becomes
    /// `NaN`.
    /// </summary>
    private void Measure_LostFocus(object sender, RoutedEventArgs e)
    {
      ViewModel.MeasureStr = _currentMeasure;

      // `lrsLayer` is null when no editable calibration point layer in the active map matches the
      // view model's network ID.
      var lrsLayer = LRExtension.ActiveMapLrsLayerInfos.FirstOrDefault(obj => (obj.LrsEntityType == LrsEntityType.calibrationPoint) && obj.AllowEditing && obj.Network.NetworkId == ViewModel.Network.NetworkId);
      var measure = ViewModel.MeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(lrsLayer));
      if (measure.HasValue)
      {
        ViewModel.Measure = measure.Value;
        ViewModel.MeasureStr = measure.Value.ToString(ViewModel.MeasureFormat);
      }
      else
        ViewModel.Measure = Double.NaN;
    }

    private void Measure_TextChanged(object sender, TextChangedEventArgs e)
    {
      _currentMeasure = (sender as TextBox).Text;
    }
  }
}
