/*
 * Code-behind for a replace-event pane that hands the view model its caller, parent pane, event
 * model and network feature class, and runs the view model's Init the first time the view loads.
 * The select-all box and the per-event check handlers all go through ExpandCollapseAll. That
 * method writes one IsChecked value to every enabled event in the view model's AvailableEvents.
 */
using System.Windows;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for ReplaceEventView3.xaml
  /// </summary>
  internal partial class ReplaceEventView3 : BaseRouteEditView<ReplaceEventViewModel3>
  {
    private bool isInitialized = false;
    private ReplaceEventView3() : base() { InitializeComponent(); }

    public ReplaceEventView3(UserControl callerUserControl, LRDockPaneViewModel callerParent, EventModel eventModel, FeatureClass networkFeatureClass) : base()
    {
      InitializeComponent();

      ViewModel.CallerUserControl = callerUserControl;
      ViewModel.Parent = callerParent;
      ViewModel.Parent.BackButtonVisibility = Visibility.Visible;
      ViewModel.ReplaceEventView3 = this;

      ViewModel.EventModel = eventModel;
      ViewModel.NetworkFeatureClass = networkFeatureClass;

      // Starts with select-all checked; setting IsChecked from code does not raise the Click
      // handler, so no event changes here.
      this.SelectAllCheckBox.IsChecked = true;
    }

    private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      ResourceUtilities.ResizeChildControls(this.mainGrid, this.mainGrid.ColumnDefinitions[0].ActualWidth, 7);
    }

    private void ReplaceEventView3_Loaded(object sender, RoutedEventArgs e)
    {
      if (!isInitialized)
      {
        ViewModel.Init();
        isInitialized = true;
      }
    }

    /// <summary>
    /// Checking or unchecking one event spreads to all enabled events only while left Shift is
    /// held; otherwise ExpandCollapseAll does nothing.
    /// </summary>
    private void IsEnabled_Checked(object sender, RoutedEventArgs e)
    {
      ExpandCollapseAll(true, false);
    }

    private void IsEnabled_UnChecked(object sender, RoutedEventArgs e)
    {
      ExpandCollapseAll(false, false);
    }

    private void SelectAllClicked(object sender, RoutedEventArgs e)
    {
      CheckBox checkBox = sender as CheckBox;
      if (checkBox != null)
      {
        // Passes applyToAll as true so the box's state reaches every enabled event without Shift.
        ExpandCollapseAll(checkBox.IsChecked.Value, true);
      }
    }

    /// <summary>
    /// The expand flag becomes each event's IsChecked: with Shift held, unchecking one event clears
    /// IsChecked on all enabled events, while disabled events keep their value.
    /// </summary>
    private void ExpandCollapseAll(bool expand, bool applyToAll)
    {
      if (Keyboard.IsKeyDown(Key.LeftShift) || applyToAll)
      {
        var vm = this.DataContext as ReplaceEventViewModel3;
        foreach (EventAttributes eventAttributes in vm.AvailableEvents)
        {
          if (eventAttributes.IsEnabled)
          {
            eventAttributes.IsChecked = expand;
          }
        }
      }
    }
  }
}
