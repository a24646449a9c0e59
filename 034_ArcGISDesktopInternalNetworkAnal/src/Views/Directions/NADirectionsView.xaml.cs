/*
 * Connects a directions user control to the NADirectionsViewModel held in its DataContext,
 * forwarding map selection changes, button clicks and visibility changes to it. The constructor
 * subscribes to the map selection event, and each new selection is passed on as a dictionary
 * before the view model updates its current route item. The print handlers skip their command when
 * no such view model is present, while the visibility and route navigation handlers call into it
 * directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Directions;
using ArcGIS.Core.Events;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Directions;


namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Directions
{
  /// <summary>
  /// Interaction logic for NADirectionsView.xaml
  /// </summary>
  internal sealed partial class NADirectionsView : UserControl
  {
    /// <summary>
    /// Token returned by the map selection subscription made in the constructor.
    /// </summary>
    private SubscriptionToken _onRoutesSelectEventsToken;

    #region Overrides

    public NADirectionsView()
    {
      InitializeComponent();

      // Events can arrive before a DataContext is set, and OnSelectionChanged ignores them until
      // one is.
      _onRoutesSelectEventsToken = MapSelectionChangedEvent.Subscribe(OnSelectionChanged);
    }
    /// <summary>
    /// This event makes the direction pane go to the specified route when a feature is clicked
    /// </summary>
    /// <param name="e"></param>
    private void OnSelectionChanged(MapSelectionChangedEventArgs e)
    {
      if (e.Selection == null) return;
      // Like the print handlers, this does nothing without an NADirectionsViewModel DataContext.
      var nav = this.DataContext as NADirectionsViewModel;
      if (nav == null) return;
      // CurrentSelection is set first so that the update below works from the new selection.
      nav.CurrentSelection = e.Selection.ToDictionary();
      nav.UpdateCurrentRouteItem(false);
    }

    #endregion
    private void PrintButton_Click(object sender, RoutedEventArgs e)
    {
      NADirectionsViewModel model = this.DataContext as NADirectionsViewModel;
      model?.Print.Execute( null);
    }

    private void PrintPreviewButton_Click(object sender, RoutedEventArgs e)
    {
      NADirectionsViewModel model = this.DataContext as NADirectionsViewModel;
      model?.PrintPreview.Execute(null);
    }

    private void UserControl_IsVisibleChanged( object sender,
                                                DependencyPropertyChangedEventArgs e)
    {
      NADirectionsViewModel model = this.DataContext as NADirectionsViewModel;
      // Directions updating follows visibility: on when the control is shown, off when it is
      // hidden.
      model.UpdateDirections = IsVisible;
    }

    private void NextRoute_OnClick(object sender, RoutedEventArgs e)
    {
      NADirectionsViewModel model = DataContext as NADirectionsViewModel;
      model.NextRoute();
    }

    private void PreviousRoute_OnClick(object sender, RoutedEventArgs e)
    {
      NADirectionsViewModel model = DataContext as NADirectionsViewModel;
      model.PreviousRoute();
    }

    private void DirectionsContent_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (sender is ScrollViewer scrollViewer)
      {
        // When changing DataContext, reset the scroll to the top
        scrollViewer.ScrollToTop();
      }
    }
  }
}
