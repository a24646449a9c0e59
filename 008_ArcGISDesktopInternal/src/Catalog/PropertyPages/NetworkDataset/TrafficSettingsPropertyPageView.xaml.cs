using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  #region TrafficSettingsPropertyPageView [User code]

	/// <summary>
	/// The view for the traffic settings network dataset property page.
	/// </summary>
	public sealed partial class TrafficSettingsPropertyPageView : UserControl
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TrafficSettingsPropertyPageView"/> class.
    /// </summary>
    public TrafficSettingsPropertyPageView()
    {
      InitializeComponent();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Event that is raised when the <see cref="DataGrid.SelectionChanged"/> event occurs.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The <see cref="SelectionChangedEventArgs">SelectionChangedEventArgs</see> instance containing the event data.
    /// </param>
    private void DataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var dataGrid = sender as DataGrid;
      var newItem = dataGrid?.SelectedItem;

      // Null when the selection is cleared or the sender is not a DataGrid, so there is nothing to
      // scroll to.
      if (newItem != null)
      {
        // Forces a layout pass first so the newly selected row has been measured and placed;
        // otherwise ScrollIntoView can act on stale layout.
        dataGrid.UpdateLayout();
        dataGrid.ScrollIntoView(newItem);
      }
    }

    /// <summary>
    /// Restores the focus to the specified sender element.
    /// </summary>
    /// <param name="sender">The sender element to get focus.</param>
    /// <param name="e">The <see cref="RoutedEventArgs">RoutedEventArgs</see> instance containing the event data.</param>
    private void RestoreFocus(object sender, RoutedEventArgs e)
    {
      (sender as UIElement)?.Focus();
    }

    /// <summary>
    /// Occurs when one of the Hyperlink objects on a page is clicked.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="RequestNavigateEventArgs" /> instance containing the event data.</param>
    private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
      new Process()
      {
        // UseShellExecute must be true on .NET so the URI opens in the default browser; with the
        // default of false, starting a URL throws.
        StartInfo =
        {
          UseShellExecute = true,
          FileName = e.Uri.AbsoluteUri
        }
      }.Start();

      // Marks the navigation handled so the hyperlink does not try its own navigation.
      e.Handled = true;
    }

    #endregion
  }

  #endregion
}
