/*
 * Code-behind for a WPF user control that takes a route, a location name and an offset, and passes
 * each entry to its LocationOffsetControlViewModel for validation when a field loses focus or Tab
 * or Enter is released. Route validation runs asynchronously; on failure the handler raises an
 * error against the from or to route property, with a message chosen by network type, event type
 * and split-event mode. Each key release in the location-name combo restarts a 750 ms
 * DispatcherTimer whose Tag holds the text, so a prefix search runs only after typing pauses.
 * Loading, or the first non-null DataContext, initializes the view model once with the active tab;
 * unloading records whether the location combo had focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq.Expressions;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal partial class LocationOffsetControl : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// True while a route or location entry is being validated; LocationTool_PreviewMouseDown skips
    /// SetSelectedRoute during that window.
    /// </summary>
    private bool isValidating = false;
    /// <summary>
    /// Debounce timer for the location-name combo; its Tag carries the text captured at the last
    /// qualifying key release.
    /// </summary>
    private DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer();
    private const int _keystrokePause = 750;
    /// <summary>
    /// Set when Enter triggers the location handler, so the name is validated again even if it
    /// equals the last selection; cleared on every key release and once it is used.
    /// </summary>
    private bool _pressedEnter = false;
    /// <summary>
    /// Set after the first Initialize so DataContextChanged does not initialize again.
    /// </summary>
    private bool _loaded = false;

    public LocationOffsetControl()
    {
      InitializeComponent();
      // Every handler except LocationTool_PreviewMouseDown casts DataContext to this type and uses
      // it without a null check.
      DataContext = new LocationOffsetControlViewModel();
      _timer.Interval = TimeSpan.FromMilliseconds(_keystrokePause);
      _timer.Tick += LocationNameCombo_Tick;
    }

    private void MainGrid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
    {
      // Re-lays out the children whenever the grid resizes, using the first column's current
      // rendered width.
      routeIdControlMainGrid.ResizeChildControls(routeIdControlMainGrid.ColumnDefinitions[0].ActualWidth, 7);
    }

    private void LocationOffsetControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      System.Windows.Application.Current.MainWindow.Activate();
    }

    private void RouteNameOrId_PreviewKeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Tab || e.Key == Key.Enter)
      {
        // Null event args are passed because the lost-focus handler never reads them.
        RouteNameOrId_LostFocus(sender, null);
      }
    }

    private async void RouteNameOrId_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;
      TextBox box = sender as TextBox;

      // Validation runs only when the text differs from the last route selection; if it matches
      // and is empty, the selected route is reset instead.
      if (box.Text != vm.LastRouteSelection)
      {
        isValidating = true;
        // skipRaiseError is true because this handler builds and raises the error itself;
        // resetActive is false for spanning line events.
        bool isValid = await vm.ValidateRouteAsync(box.Text, skipRaiseError: true, addToCache: true, resetActive: !vm.IsSpanningLineEvent);

        if (!isValid)
        {
          // IsFrom picks the property the error attaches to; a non-point event on a line network
          // gets a message with the typed text, otherwise the message depends on split-event mode.
          if (vm.IsFrom)
          {
            if (vm.IsLineNetwork && !vm.IsPointEvent)
            {
              string error = String.Format(LocateRouteAndMeasureRes.RouteDoesNotExistOnLine, box.Text);

              vm.RaiseError(() => vm.SelectedFromRoute, error);
            }
            else
            {
              vm.RaiseError(() => vm.SelectedFromRoute,
                vm.IsSplitEventMode ? LocateRouteAndMeasureRes.RouteDoesNotExistForSplitEvent : LocateRouteAndMeasureRes.RouteDoesNotExistForSelectedEventLayer);
            }
          }
          else
          {
            if (vm.IsLineNetwork && !vm.IsPointEvent)
            {
              string error = String.Format(LocateRouteAndMeasureRes.RouteDoesNotExistOnLine, box.Text);

              vm.RaiseError(() => vm.SelectedToRoute, error);
            }
            else
            {
              vm.RaiseError(() => vm.SelectedToRoute,
                vm.IsSplitEventMode ? LocateRouteAndMeasureRes.RouteDoesNotExistForSplitEvent : LocateRouteAndMeasureRes.RouteDoesNotExistForSelectedEventLayer);
            }
          }
        }
      }
      else if (string.IsNullOrEmpty(box.Text))
      {
        vm.ResetSelectedRouteForSelectRouteTool();
      }
      // Cleared only after the awaited validation finishes, so the flag covers the whole
      // asynchronous check.
      isValidating = false;
    }

    /// <summary>
    /// Same checks as RouteNameOrId_LostFocus for the combo box form, except that an empty text
    /// matching the last selection does not reset the selected route.
    /// </summary>
    private async void RouteNameOrIdCombo_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;
      System.Windows.Controls.ComboBox box = sender as System.Windows.Controls.ComboBox;

      if (box.Text != vm.LastRouteSelection)
      {
        isValidating = true;
        bool isValid = await vm.ValidateRouteAsync(box.Text, skipRaiseError: true, addToCache: true, resetActive: !vm.IsSpanningLineEvent);

        if (!isValid)
        {
          if (vm.IsFrom)
          {
            if (vm.IsLineNetwork && !vm.IsPointEvent)
            {
              string error = String.Format(LocateRouteAndMeasureRes.RouteDoesNotExistOnLine, box.Text);

              vm.RaiseError(() => vm.SelectedFromRoute, error);
            }
            else
            {
              vm.RaiseError(() => vm.SelectedFromRoute,
                vm.IsSplitEventMode ? LocateRouteAndMeasureRes.RouteDoesNotExistForSplitEvent : LocateRouteAndMeasureRes.RouteDoesNotExistForSelectedEventLayer);
            }
          }
          else
          {
            if (vm.IsLineNetwork && !vm.IsPointEvent)
            {
              string error = String.Format(LocateRouteAndMeasureRes.RouteDoesNotExistOnLine, box.Text);

              vm.RaiseError(() => vm.SelectedToRoute, error);
            }
            else
            {
              vm.RaiseError(() => vm.SelectedToRoute,
                vm.IsSplitEventMode ? LocateRouteAndMeasureRes.RouteDoesNotExistForSplitEvent : LocateRouteAndMeasureRes.RouteDoesNotExistForSelectedEventLayer);
            }
          }
        }
      }

      isValidating = false;
    }

    private void Location_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;
      TextBox box = sender as TextBox;

      vm.ValidateLocationName(box.Text);
    }

    private void Offset_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;
      TextBox box = sender as TextBox;

      vm.ValidateLocationOffset(box.Text.ToNullableDouble());
    }

    private void LocationNameCombo_Tick(object sender, EventArgs e)
    {
      // Stopping first makes each pause produce a single tick; the next key release starts the
      // timer again.
      _timer.Stop();

      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;

      // No search while the view model has not hooked its events.
      if (!vm.HookedEvents)
        return;

      string currentText = _timer.Tag != null ? _timer.Tag.ToString() : string.Empty;

      // A release of a key like Shift restarts the timer with unchanged text; this check then
      // avoids repeating the same search.
      if (currentText != vm.LastRouteSearch)
      {
        // The search is not awaited, so the tick handler returns at once.
        vm.SearchLocationsByPrefixAsync(currentText);
      }
    }

    private void LocationNameCombo_DropDownClosed(object sender, EventArgs e)
    {
      _timer.Stop();

      // A chosen item is validated through the lost-focus handler; closing with no selection
      // clears the measure graphic for the current from/to side and empties both location name
      // values.
      if ((sender as FilteredComboBox).SelectedIndex != -1)
      {
        LocationNameCombo_LostFocus(sender, null);
        return;
      }

      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;

      //clear the selection
      vm.ClearMeasureGraphic(MapUtilities.ActiveMapViewInternal, vm.IsFrom);
      vm.LastLocationSelection = string.Empty;
      vm.SelectedLocationName = string.Empty;
    }

    private void LocationNameCombo_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
      _timer.Stop();

      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;

      if (!vm.HookedEvents)
        return;

      FilteredComboBox box = sender as FilteredComboBox;

      // The selected item takes precedence, then typed text; when both are empty the location is
      // reset, a call that is not awaited.
      if (box.SelectedIndex >= 0)
      {
        string selectedVal = box.SelectedItem.ToString();
        if (selectedVal != vm.LastLocationSelection || _pressedEnter)
        {
          _pressedEnter = false;
          vm.ValidateLocationName(selectedVal);
        }
      }
      else if (!string.IsNullOrEmpty(box.Text))
      {
        if (box.Text != vm.LastLocationSelection || _pressedEnter)
        {
          _pressedEnter = false;
          vm.ValidateLocationName(box.Text);
        }
      }
      else
      {
        vm.ResetLocationAsync();
      }
    }

    private void LocationNameCombo_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
    {
      _timer.Stop();

      // Cleared on every release so an earlier Enter cannot force a later revalidation.
      _pressedEnter = false;

      if (e.Key == Key.Tab || e.Key == Key.Enter)
      {
        if (e.Key == Key.Enter)
        {
          _pressedEnter = true;
        }

        LocationNameCombo_LostFocus(sender, null);
      }
      //don't wait for up to 750ms to filter
      //the list if the user is just navigating
      else if (!IsNavigateListKey(e))
      {
        FilteredComboBox box = sender as FilteredComboBox;
        // The text captured now is what the tick searches for after 750 ms with no further
        // qualifying key release.
        _timer.Tag = box.Text;
        _timer.Start();
      }
    }

    /// <summary>
    /// Whether or not the key press is to be used to navigate the dropdown list
    /// </summary>
    /// <param name="pressed"></param>
    /// <returns></returns>
    private bool IsNavigateListKey(KeyEventArgs pressed)
    {
      // NumPad8 and NumPad2 count as navigation only while NumLock is off; with it on they are
      // treated as typed text and start the timer.
      bool isNumLockActive = Keyboard.IsKeyToggled(Key.NumLock);

      return (pressed.Key == Key.Up ||
              pressed.Key == Key.Down ||
              pressed.Key == Key.PageUp ||
              pressed.Key == Key.PageDown ||
              (pressed.Key == Key.NumPad8 && !isNumLockActive) ||
              (pressed.Key == Key.NumPad2 && !isNumLockActive) ||
              pressed.Key == Key.Left ||
              pressed.Key == Key.Right ||
              pressed.Key == Key.Home ||
              pressed.Key == Key.End);
    }

    private void LocationOffsetControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Stops a search that may still be pending before the control is set up again.
      _timer.Stop();
      if (this.DataContext == null)
      {
        return;
      }
      Initialize();
    }

    private void Initialize()
    {
      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;

      string currentTab = FrameworkApplication.ActiveTab;

      // The view model is initialized only once, with the active tab; _loaded is set even when it
      // was already initialized.
      if (!vm.IsInitialized)
        vm.Initialize(currentTab);

      _loaded = true;
    }

    private void LocationOffsetControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Only a DataContext that arrives before the first Initialize triggers initialization here;
      // Loaded still calls Initialize later, which checks IsInitialized.
      if (_loaded || (this.DataContext == null))
      {
        return;
      }
      this.Initialize();
    }

    private void LocationOffsetControl_Unloaded(object sender, RoutedEventArgs e)
    {
      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;

      // Only the location-name combo is tracked; any other focus state is recorded as None.
      if (LocationNameCombo.IsFocused || LocationNameCombo.IsKeyboardFocused)
      {
        vm.LastInputFocus = LocationOffsetControlViewModel.InputFocus.LocationName;
        return;
      }

      vm.LastInputFocus = LocationOffsetControlViewModel.InputFocus.None;
    }

    private void LocationTool_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      // mouse down on the select route/location tools
      if (sender is ContentControl)
      {
        // Only clicks from a ContentControl push the route via SetSelectedRoute, and only when a
        // view model exists and no validation is running.
        LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;
        if (vm != null && !this.isValidating)
        {
          vm.SetSelectedRoute();
        }
      }
    }

    private void LocationNameTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Tab || e.Key == Key.Enter)
      {
        LocationNameTextBox_LostFocus(sender, null);
      }
    }

    private void LocationNameTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      LocationOffsetControlViewModel vm = DataContext as LocationOffsetControlViewModel;
      TextBox box = sender as TextBox;

      if (box.Text != vm.LastLocationSelection)
      {
        // ValidateLocationName is synchronous, so the flag is true only for this call;
        // SelectedLocationName is set before validating.
        this.isValidating = true;
        vm.SelectedLocationName = box.Text;
        vm.ValidateLocationName(box.Text);
      }
      this.isValidating = false;
    }

    private void LocationLayer_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      //reset location name
      this._timer.Tag = string.Empty;
      // Changing the location layer clears the captured text and the combo text, so a tick still
      // pending reads an empty prefix.
      this.LocationNameCombo.Text = string.Empty;
    }
  }
}
