/*
 * Code-behind for a route realignment editor that links WPF events to its view model. The
 * constructor points the view model back at this view, sets the target-route-name rows from the
 * selected network, and passes on the route id control's data context. The view model's Init runs
 * on the first Loaded event only. Combo selection changes refresh the title, those rows and the
 * run button caption. Lost-focus handlers turn measure text into numeric view model measures.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for RealignRouteView.xaml
  /// </summary>
  internal partial class RealignRouteView : BaseRouteEditView<RealignRouteViewModel>
  {
    /// <summary>
    /// Loaded can fire again whenever WPF re-adds the view to the visual tree, so this flag keeps
    /// Init from running more than once.
    /// </summary>
    private bool isInitialized;
    public RealignRouteView()
    {
      InitializeComponent();

      ViewModel.RealignRouteView = this;
      
      ChangeToRouteNameVisibility();
      // The "as" cast leaves RouteIdViewModel null if the control's data context is not a
      // RouteIdControlViewModel.
      ViewModel.RouteIdViewModel = ((FrameworkElement)RealignRouteIdControl).DataContext as RouteIdControlViewModel;
    }

    private void RealignRouteView_Loaded(object sender, RoutedEventArgs e)
    {
      if (!isInitialized)
      {
        ViewModel.Init();
        isInitialized=true;
      }
    }

    private void DateTimePicker_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      EnsureDefaultDate(sender as DateTimePicker);
    }

    private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      ViewModel.UpdateLineNameOrIdInTitle();

      ChangeToRouteNameVisibility();
      // A postmile network gets the Next caption. A null layer or a null network gets Run.
      ViewModel.Parent.RunButtonName =
    ViewModel.SelectedNetworkLayer != null && ViewModel.SelectedNetworkLayer.Network != null &&
    ViewModel.SelectedNetworkLayer.Network.IsPostmile()
      ? EditRouteViewRes.Next
      : EditRouteViewRes.Run;
    }

    private void ChangeToRouteNameVisibility()
    {
      // The method does nothing if there is no selected network, or if any of the named controls
      // is still null.
      if (ViewModel.SelectedNetworkLayer != null && ViewModel.SelectedNetworkLayer.Network != null &&
          txtToRouteName != null && selectToRouteName != null && lblRouteName != null)
      {
        GridLength height;
        // isIdManual stays null when NetworkId is -1. Otherwise it is the inverse of
        // AutoGenerateRouteId.
        bool? isIdManual = null;
        if (ViewModel.SelectedNetworkLayer.Network.NetworkId != -1)
          isIdManual = !ViewModel.SelectedNetworkLayer.Network.AutoGenerateRouteId;

        // With no line name field, the target-route-name and abandon controls are hidden and their
        // rows are set to zero pixels. Otherwise the controls are shown and the rows size to their
        // content.
        if (String.IsNullOrEmpty(ViewModel.SelectedNetworkLayer.Network.LineNameFieldName))
        {
          txtToRouteName.Visibility = Visibility.Hidden;
          selectToRouteName.Visibility = Visibility.Hidden;
          chkAbandon.Visibility = Visibility.Hidden;
          DisplayRouteNamesOrIds(false, isIdManual, lblRouteName, lblToRouteName, txtRouteName, txtToRouteName);
          height = new GridLength(0, GridUnitType.Pixel);
        }
        else
        {
          txtToRouteName.Visibility = Visibility.Visible;
          selectToRouteName.Visibility = Visibility.Visible;
          chkAbandon.Visibility = Visibility.Visible;
          DisplayRouteNamesOrIds(true, isIdManual, lblRouteName, lblToRouteName, txtRouteName, txtToRouteName);
          height = new GridLength(0, GridUnitType.Auto);
        }

        // Rows 9, 10 and 13 are located by index in the XAML grid. If rows are inserted or
        // reordered there, these indexes must change too.
        mainGrid.RowDefinitions[9].Height = height;
        mainGrid.RowDefinitions[10].Height = height;
        mainGrid.RowDefinitions[13].Height = height;
      }
    }

    private void SourceFromMeasure_LostFocus(object sender, RoutedEventArgs e)
    {
      // The extension's from-measure point is cleared before the typed text is parsed.
      LocationReferencingModule.LocationReferencing.LRExtension.FromMeasurePoint = null;

      // Parsing takes the station-series flag into account. On success the text is rewritten in
      // MeasureFormat; if that format were "F3", 12.5 would show as 12.500. On failure the measure
      // becomes NaN and the text is left as typed.
      var measure = ViewModel.SourceFromMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));
      if (measure.HasValue)
      {
        ViewModel.SourceFromMeasure = measure.Value;
        ViewModel.SourceFromMeasureStr = measure.Value.ToString(ViewModel.MeasureFormat);
      }
      else
      {
        ViewModel.SourceFromMeasure = Double.NaN;
      }
    }

    private void SourceToMeasure_LostFocus(object sender, RoutedEventArgs e)
    {
      // Same flow as the source from-measure, but it clears the extension's to-measure point.
      LocationReferencingModule.LocationReferencing.LRExtension.ToMeasurePoint = null;

      var measure = ViewModel.SourceToMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));
      if (measure.HasValue)
      {
        ViewModel.SourceToMeasure = measure.Value;
        ViewModel.SourceToMeasureStr = measure.Value.ToString(ViewModel.MeasureFormat);
      }
      else
      {
        ViewModel.SourceToMeasure = Double.NaN;
      }
    }

    private void RealignFromMeasure_LostFocus(object sender, RoutedEventArgs e)
    {
      // Unlike the source handlers, the realign handlers clear no extension point. They only parse
      // the text, reformat it or set NaN.
      var measure = ViewModel.RealignFromMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));
      if (measure.HasValue)
      {
        ViewModel.RealignFromMeasure = measure.Value;
        ViewModel.RealignFromMeasureStr = measure.Value.ToString(ViewModel.MeasureFormat);
      }
      else
      {
        ViewModel.RealignFromMeasure = Double.NaN;
      }
    }

    private void RealignToMeasure_LostFocus(object sender, RoutedEventArgs e)
    {
      var measure = ViewModel.RealignToMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));
      if (measure.HasValue)
      {
        ViewModel.RealignToMeasure = measure.Value;
        ViewModel.RealignToMeasureStr = measure.Value.ToString(ViewModel.MeasureFormat);
      }
      else
      {
        ViewModel.RealignToMeasure = Double.NaN;
      }
    }

    private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Resize the controls inside the Main Grid according to the available width taking
      // the space taken by the labels into account. 

      // Get the second column width
      var col0Width = mainGrid.ColumnDefinitions[1].ActualWidth;
      ResourceUtilities.ResizeChildControls(mainGrid, col0Width, 4);
    }
  }

}
