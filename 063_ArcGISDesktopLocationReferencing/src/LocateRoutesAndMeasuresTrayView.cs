/*
 * Code-behind for a WPF tray control that passes route, query field, network and measure input to
 * the LocateRoutesAndMeasuresTrayViewModel held in DataContext. Typing in the route combo restarts
 * a DispatcherTimer, so a prefix search runs only after a pause, while Enter, Tab, a closed
 * drop-down or lost focus validate the route right away. On load the control asks the view model
 * to initialize or to follow a ribbon tab change, then restores focus to the input recorded at
 * unload. Measure boxes report text changes and, on Enter, Tab or lost focus, validate the
 * measure, create a marker and zoom to it. Many handlers return early unless the view model
 * reports HookedEvents.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.LocationReferencing
{
	/// <summary>
	/// Interaction logic for LocateRoutesAndMeasuresTrayView.xaml
	/// </summary>
	internal partial class LocateRoutesAndMeasuresTrayView : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Debounce delay in milliseconds. Each non-navigation key up restarts the timer, so typing
		/// "R12" quickly runs one search for "R12" about 750 ms after the last key.
		/// </summary>
		private const int _keystrokePause = 750;
		/// <summary>
		/// The timer's Tag carries the combo text captured at the last key up, which the Tick
		/// handler reads as the search prefix.
		/// </summary>
		private DispatcherTimer _timer = new DispatcherTimer();

		/// <summary>
		/// Set when keyboard focus leaves a measure box for its toggle marker element, so
		/// Measure_LostFocus can tell the view model to skip that marker toggle; Initialize resets
		/// both flags.
		/// </summary>
		private bool _goingToToggleMarkerOne;
		private bool _goingToToggleMarkerTwo;
		/// <summary>
		/// Forces route validation on Enter even when the selected item equals the last validated
		/// selection.
		/// </summary>
		private bool _pressedEnter;
		/// <summary>
		/// Set once Initialize finishes; after that DataContextChanged no longer initializes, and
		/// only Loaded does.
		/// </summary>
		private bool _loaded = false;

		public LocateRoutesAndMeasuresTrayView()
		{
			InitializeComponent();
			// Tick fires only after a full interval with no further key up, because every key up
			// stops the timer first.
			_timer.Interval = TimeSpan.FromMilliseconds(_keystrokePause);
			_timer.Tick += RouteNameOrId_Tick;
		}

		#region Event/routed Handlers

		private async void LocateRouteAndMeasureTrayView_Loaded(object sender, RoutedEventArgs e)
		{
			// Cancels any search still pending from before the control was unloaded.
			this._timer.Stop();

			if (DataContext == null)
			{
				return;
			}

			await Initialize();
		}

		private async Task Initialize()
		{
			var vm = this.DataContext as LocateRoutesAndMeasuresTrayViewModel;
			var activeTab = FrameworkApplication.ActiveTab;
			// An initialized view model that was launched from another ribbon tab is told about
			// the new context; a new one is initialized; an initialized one on the same tab is
			// left as it is.
			if (vm.IsInitialized && vm.LaunchedFromTab != activeTab)
			{
				await vm.OnChangedProRibbonContext(activeTab);
			}
			else if (!vm.IsInitialized)
				vm.Initialize(activeTab);

			this._goingToToggleMarkerOne = false;
			this._goingToToggleMarkerTwo = false;

			// Focus is restored only when none of the five inputs already holds it, so focus the
			// user has placed is kept.
			if (!RouteNameOrIdCombo.IsFocused && !RouteNameOrIdCombo.IsKeyboardFocused
				&& !Fields.IsFocused && !Fields.IsKeyboardFocused
				&& !NetworkCombo.IsFocused && !NetworkCombo.IsKeyboardFocused
				&& !MeasureOneTextBox.IsFocused && !MeasureOneTextBox.IsKeyboardFocused
				&& !MeasureTwoTextBox.IsFocused && !MeasureTwoTextBox.IsKeyboardFocused)
			{
				// Priority runs from measure two, to measure one, to route, field and network.
				// With a valid route and LastInputFocus of Network, the third branch still sends
				// focus to measure one.
				if (vm.IsValidRoute
					&& vm.LastInputFocus == LocateRoutesAndMeasuresTrayViewModel.InputFocus.MeasureTwo)
				{
					this.MeasureTwoTextBox.Focus();
					Keyboard.Focus(MeasureTwoTextBox);
				}
				else if (vm.IsValidRoute
					&& vm.LastInputFocus == LocateRoutesAndMeasuresTrayViewModel.InputFocus.MeasureOne)
				{
					this.MeasureOneTextBox.Focus();
					Keyboard.Focus(MeasureOneTextBox);
				}
				else if (vm.IsValidRoute)
				{
					this.MeasureOneTextBox.Focus();
					Keyboard.Focus(MeasureOneTextBox);
				}
				else if (vm.HasSelectedField ||
					vm.LastInputFocus == LocateRoutesAndMeasuresTrayViewModel.InputFocus.Route)
				{
					this.RouteNameOrIdCombo.Focus();
					Keyboard.Focus(RouteNameOrIdCombo);
				}
				else if ((vm.SelectedNetworkLayer != null && vm.SelectedNetworkLayer.Lrs != null && vm.IsQueryIdFieldDropdownEnabled)
					|| vm.LastInputFocus == LocateRoutesAndMeasuresTrayViewModel.InputFocus.Field)
				{
					this.Fields.Focus();
					Keyboard.Focus(this.Fields);
				}
				else if (vm.IsNetworkDropdownEnabled
					|| vm.LastInputFocus == LocateRoutesAndMeasuresTrayViewModel.InputFocus.Network)
				{
					this.NetworkCombo.Focus();
					Keyboard.Focus(NetworkCombo);
				}
			}

			// Marks the view as initialized for DataContextChanged.
			_loaded = true;

		}

		private void LocateRouteAndMeasureTrayView_Unloaded(object sender, RoutedEventArgs e)
		{
			var vm = this.DataContext as LocateRoutesAndMeasuresTrayViewModel;
			// Records which input had focus, so Initialize can restore it when the tray loads
			// again; None when no input had it.
			if (RouteNameOrIdCombo.IsFocused || RouteNameOrIdCombo.IsKeyboardFocused)
				vm.LastInputFocus = LocateRoutesAndMeasuresTrayViewModel.InputFocus.Route;
			else if (Fields.IsFocused || Fields.IsKeyboardFocused)
				vm.LastInputFocus = LocateRoutesAndMeasuresTrayViewModel.InputFocus.Field;
			else if (NetworkCombo.IsFocused || NetworkCombo.IsKeyboardFocused)
				vm.LastInputFocus = LocateRoutesAndMeasuresTrayViewModel.InputFocus.Network;
			else if (MeasureOneTextBox.IsFocused || MeasureOneTextBox.IsKeyboardFocused)
				vm.LastInputFocus = LocateRoutesAndMeasuresTrayViewModel.InputFocus.MeasureOne;
			else if (MeasureTwoTextBox.IsFocused || MeasureTwoTextBox.IsKeyboardFocused)
				vm.LastInputFocus = LocateRoutesAndMeasuresTrayViewModel.InputFocus.MeasureTwo;
			else
				vm.LastInputFocus = LocateRoutesAndMeasuresTrayViewModel.InputFocus.None;

		}

		private async void NetworkLayer_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var vm = this.DataContext as LocateRoutesAndMeasuresTrayViewModel;
			// Skips selection changes made before the view model is initialized or hooked, and
			// while it processes LRS layer infos.
			if (!vm.IsInitialized || !vm.HookedEvents || vm.ProcessingActiveLRSLayerInfos)
				return;

			var activeTab = FrameworkApplication.ActiveTab;

			if (!string.IsNullOrEmpty(activeTab))
			{
				// When the context change call returns true the network change is already dealt
				// with; otherwise the view model handles the new network layer. An empty active
				// tab does neither.
				if (await vm.OnChangedProRibbonContext(activeTab))
					return;

				vm.NetworkLayerChangedAsync(); // don't care about the result
			}


		}

		private void Fields_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var vm = this.DataContext as LocateRoutesAndMeasuresTrayViewModel;
			if (!vm.HookedEvents)
				return;

			vm.QueryIdFieldChangedAsync(); // don't care about the result
			// Route text from the previous field is cleared, and focus moves to the route combo
			// only when a field is selected, since SelectedIndex -1 means none.
			RouteNameOrIdCombo.Text = string.Empty;
			if ((sender as ComboBox).SelectedIndex != -1)
				Keyboard.Focus(RouteNameOrIdCombo);
		}

		private void RouteNameOrId_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			// Any key up cancels the pending search. Enter and Tab validate at once through the
			// lost focus path with null event args.
			_timer.Stop();
			_pressedEnter = false;
			if (e.Key == Key.Enter || e.Key == Key.Tab)
			{
				if (e.Key == Key.Enter)
					_pressedEnter = true;

				RouteNameOrId_LostFocus(sender, null);
				return;
			}
			// Navigation keys do not restart the search, so moving through the list does not query
			// again.
			if (!IsNavigateListKey(e))
			{
				var comboBox = sender as FilteredComboBox;
				_timer.Tag = comboBox.Text;
				_timer.Start();
			}
		}

		private void RouteNameOrId_Tick(object sender, EventArgs e)
		{
			_timer.Stop();

			var vm = DataContext as LocateRoutesAndMeasuresTrayViewModel;
			if (!vm.HookedEvents)
				return;

			var prefix = _timer.Tag != null ? _timer.Tag.ToString() : string.Empty;
			// A prefix equal to the last search is not searched again.
			if (prefix != vm.LastRouteSearch)
			{
				vm.SearchRoutesByPrefixAsync(prefix); // don't care about the result
			}
		}

		private bool IsNavigateListKey(KeyEventArgs pressed)
		{
			// NumPad2 and NumPad8 count as navigation only with NumLock off, when they act as
			// arrow keys.
			var numpadLockIsOn = Keyboard.IsKeyToggled(Key.NumLock);
			return (pressed.Key == Key.Down || pressed.Key == Key.Up ||
					pressed.Key == Key.PageDown || pressed.Key == Key.PageUp ||
					(pressed.Key == Key.NumPad2 && !numpadLockIsOn) ||
					(pressed.Key == Key.NumPad8 && !numpadLockIsOn) ||
					pressed.Key == Key.Right || pressed.Key == Key.Left ||
					pressed.Key == Key.Home || pressed.Key == Key.End);
		}

		private void RouteNameOrId_DropDownClosed(object sender, EventArgs e)
		{
			this._timer.Stop();

			// Validation runs only when an item was picked; closing with no selection leaves it to
			// key up or lost focus.
			if ((sender as FilteredComboBox).SelectedIndex != -1)
			{
				RouteNameOrId_LostFocus(sender, null);
			}
		}

		private async void RouteNameOrId_LostFocus(object sender, RoutedEventArgs e)
		{
			this._timer.Stop();
			var vm = DataContext as LocateRoutesAndMeasuresTrayViewModel;
			if (!vm.HookedEvents)
				return;

			var routeNameOrIdCombo = sender as FilteredComboBox;
			// Three cases: a selected item is validated if it differs from the last selection or
			// Enter was pressed; typed text is validated if it differs; empty text resets the
			// route. Selecting the same item again validates it with Enter but not with Tab.
			if (routeNameOrIdCombo.SelectedIndex >= 0)
			{
				var selectedItem = routeNameOrIdCombo.SelectedItem.ToString();
				if (selectedItem != vm.LastRouteSelection || _pressedEnter)
				{
					// The flag is cleared before the await, so one Enter forces a single
					// validation.
					_pressedEnter = false;
					await vm.ValidateRouteAsync(selectedItem, true);
				}
			}
			else if (!string.IsNullOrEmpty(routeNameOrIdCombo.Text))
			{
				if (routeNameOrIdCombo.Text != vm.LastRouteSelection)
				{
					await vm.ValidateRouteAsync(routeNameOrIdCombo.Text, true);
				}
			}
			else
				await vm.ResetRouteAsync(true);
		}

		private void LocateMeasures_Expanded(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as LocateRoutesAndMeasuresTrayViewModel;
			// The expanded header adds the network unit of measure through a resource format
			// string; collapsing restores the plain title.
			vm.LocateMeasuresLabel = string.Format(LocateRouteAndMeasureRes.LocateMeasuresTitleWithUnits, vm.NetworkUnitOfMeasure);
		}

		private void LocateMeasures_Collapsed(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as LocateRoutesAndMeasuresTrayViewModel;
			vm.LocateMeasuresLabel = LocateRouteAndMeasureRes.LocateMeasuresTitle;
		}

		private void MeasureOne_TextChanged(object sender, TextChangedEventArgs e)
		{
			var vm = DataContext as LocateRoutesAndMeasuresTrayViewModel;
			if (!vm.HookedEvents)
				return;


			var textBox = sender as TextBox;
			// Id 0 stands for measure one and 1 for measure two, the same ids Measure_LostFocus
			// and the marker calls use.
			vm.MeasureChangedAsync(0, textBox.Text); // don't care about the result
		}

		private void MeasureOne_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			// Enter or Tab runs the same validation as losing focus.
			if ((e != null) && (e.Key == Key.Enter || e.Key == Key.Tab))
			{
				MeasureOne_LostFocus(sender, null);
			}
		}

		private void MeasureOne_LostFocus(object sender, RoutedEventArgs e)
		{
			var textBox = sender as TextBox;

			Measure_LostFocus(0, textBox.Text);
		}

		private void MeasureOne_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			var vm = DataContext as LocateRoutesAndMeasuresTrayViewModel;
			if (!vm.HookedEvents)
				return;

			// When keyboard focus moves to the element named MeasureOneToggleMarker, the flag is
			// set and the event marked handled; any other destination clears the flag.
			if (e.NewFocus != null)
			{
				var element = e.NewFocus as FrameworkElement;
				if (element != null)
				{
					if (element.Name.Equals(@"MeasureOneToggleMarker"))
					{
						_goingToToggleMarkerOne = true;
						e.Handled = true;
						return;
					}
				}
			}

			_goingToToggleMarkerOne = false;
		}

		private void MeasureTwo_TextChanged(object sender, TextChangedEventArgs e)
		{
			var vm = DataContext as LocateRoutesAndMeasuresTrayViewModel;
			if (!vm.HookedEvents)
				return;

			var textBox = sender as TextBox;
			vm.MeasureChangedAsync(1, textBox.Text); // don't care about the result
		}

		private void MeasureTwo_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if ((e != null) && (e.Key == Key.Enter || e.Key == Key.Tab))
			{
				MeasureTwo_LostFocus(sender, null);
			}
		}

		private void MeasureTwo_LostFocus(object sender, RoutedEventArgs e)
		{
			var textBox = sender as TextBox;
			Measure_LostFocus(1, textBox.Text);
		}

		private void MeasureTwo_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			var vm = DataContext as LocateRoutesAndMeasuresTrayViewModel;
			if (!vm.HookedEvents)
				return;

			if (e.NewFocus != null)
			{
				var element = e.NewFocus as FrameworkElement;
				if (element != null)
				{
					// Same handling as for measure one, for the element named
					// MeasureTwoToggleMarker.
					if (element.Name.Equals(@"MeasureTwoToggleMarker"))
					{
						_goingToToggleMarkerTwo = true;
						e.Handled = true;
						return;
					}
				}
			}

			_goingToToggleMarkerTwo = false;
		}

		private async void Measure_LostFocus(int id, string measureText)
		{
			var vm = DataContext as LocateRoutesAndMeasuresTrayViewModel;
			// Nothing is validated while the view model loads the measure text boxes or when there
			// is no current route.
			if (!vm.HookedEvents || vm.LoadingMeasuresTextBoxes || vm.CurrentRoute == null)
				return;

			if (!string.IsNullOrEmpty(measureText) && vm.CurrentRoute != null)
			{
				var measureProperty = (id == 0) ? "MeasureOneText" : "MeasureTwoText";

				// Because && binds tighter than ||, each id is checked on its own. Unchanged text
				// that already has a point returns, so refocusing the same value does not rebuild
				// the marker.
				if (id == 0 && vm.CurrentRoute.MeasureOneText.Equals(measureText) && vm.CurrentRoute.MeasureOnePoint != null ||
					id == 1 && vm.CurrentRoute.MeasureTwoText.Equals(measureText) && vm.CurrentRoute.MeasureTwoPoint != null)
					return;

				// SkipToggleMeasureMarker takes the measure id when focus is heading to that
				// measure's toggle marker, and is set to -1 when the measure fails validation.
				if (id == 0 && _goingToToggleMarkerOne)
					vm.SkipToggleMeasureMarker = 0;
				else if (id == 1 && _goingToToggleMarkerTwo)
					vm.SkipToggleMeasureMarker = 1;

				var valid = vm.ValidateMeasure(measureText, measureProperty);
				if (valid)
				{
					// The map zooms only when marker creation reports success.
					if (await vm.CreateMeasureMarkerAsync(id))
						vm.ZoomToMeasureMarker(id);
				}
				else
					vm.SkipToggleMeasureMarker = -1;
			}
		}

		#endregion Event/routed Handlers

		private async void LocateRouteAndMeasureTrayView_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			// Covers a DataContext assigned after Loaded ran while it was null; once _loaded is
			// set, this handler no longer initializes.
			if (_loaded || DataContext == null)
			{
				return;
			}

			await Initialize();
		}
	}
}
