/*
 * Code-behind for a replace-event pane with two method slots, from and to. It first hands the view
 * model its caller, parent pane and event model. It then fills each slot with a location-entry
 * control picked from the event model. For each slot, the view model keeps that control's
 * DataContext as the slot's view model. Loading runs the view model's Init once, and a key handler
 * copies the line-name text into the view model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for ReplaceEventView2.xaml
  /// </summary>
  internal partial class ReplaceEventView2 : BaseRouteEditView<ReplaceEventViewModel2>
  {
    /// <summary>
    /// Guards the Loaded handler, because WPF can raise Loaded again each time the view re-enters
    /// the visual tree, and Init should run only the first time.
    /// </summary>
    private bool isInitialized = false;
    private ReplaceEventView2() : base() { InitializeComponent(); }

    /// <summary>
    /// ViewModel is filled before InitializeComponent here, so it must already exist once the base
    /// constructor returns.
    /// </summary>
    public ReplaceEventView2(UserControl callerUserControl, LRDockPaneViewModel callerParent, EventModel eventModel) : base()
    {
      ViewModel.CallerUserControl = callerUserControl;
      ViewModel.Parent = callerParent;
      ViewModel.Parent.BackButtonVisibility = Visibility.Visible;
      ViewModel.ReplaceEventView2 = this;
      ViewModel.EventModel = eventModel;

      InitializeComponent();

      // The from slot is filled only for the three listed methods; any other SelectedFromMethod
      // leaves the slot empty and FromMethodViewModel unset. Each as-cast yields null if the
      // control's DataContext is of another type.
      if (eventModel.SelectedFromMethod == EventEditingMethodsRes.RouteAndMeasure)
      {
        var measureMethod = new RouteAndMeasureControl();
        ViewModel.ShowMethodView(measureMethod);
        ViewModel.FromMethodViewModel = measureMethod.DataContext as RouteAndMeasureControlViewModel;
      }
      else if (eventModel.SelectedFromMethod == EventEditingMethodsRes.Coordinates)
      {
        var measureMethod = new CoordinatesControl();
        ViewModel.ShowMethodView(measureMethod);
        ViewModel.FromMethodViewModel = measureMethod.DataContext as CoordinatesControlViewModel;
      }
      else if (eventModel.SelectedFromMethod == EventEditingMethodsRes.LocationOffset)
      {
        var measureMethod = new LocationOffsetControl();
        ViewModel.ShowMethodView(measureMethod);
        ViewModel.FromMethodViewModel = measureMethod.DataContext as LocationOffsetControlViewModel;
      }

      // The to slot is chosen independently of the from slot, so Coordinates as from and
      // RouteAndMeasure as to gives a CoordinatesControl and a RouteAndMeasureControl.
      if (eventModel.SelectedToMethod == EventEditingMethodsRes.RouteAndMeasure)
      {
        var measureMethod = new RouteAndMeasureControl();
        ViewModel.ShowToMethodView(measureMethod);
        ViewModel.ToMethodViewModel = measureMethod.DataContext as RouteAndMeasureControlViewModel;
      }
      else if (eventModel.SelectedToMethod == EventEditingMethodsRes.Coordinates)
      {
        var measureMethod = new CoordinatesControl();
        ViewModel.ShowToMethodView(measureMethod);
        ViewModel.ToMethodViewModel = measureMethod.DataContext as CoordinatesControlViewModel;
      }
      else if (eventModel.SelectedToMethod == EventEditingMethodsRes.LocationOffset)
      {
        var measureMethod = new LocationOffsetControl();
        ViewModel.ShowToMethodView(measureMethod);
        ViewModel.ToMethodViewModel = measureMethod.DataContext as LocationOffsetControlViewModel;
      }
    }

    private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Passes the current width of the grid's first column so the child controls are resized
      // against it whenever the grid changes size.
      ResourceUtilities.ResizeChildControls(this.mainGrid, this.mainGrid.ColumnDefinitions[0].ActualWidth, 7);
    }

    private void ReplaceEventView2_Loaded(object sender, RoutedEventArgs e)
    {
      if (!isInitialized)
      {
        ViewModel.Init();
        isInitialized = true;
      }
    }

    /// <summary>
    /// Only Tab or Return commits the typed line name to the view model; any other key leaves
    /// LineName as it was.
    /// </summary>
    private void LineName_PreviewKeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Tab || e.Key == Key.Return)
      {
        var vm = this.DataContext as ReplaceEventViewModel2;
        TextBox tb = sender as TextBox;

        vm.LineName = tb.Text;
      }
    }
  }
}
