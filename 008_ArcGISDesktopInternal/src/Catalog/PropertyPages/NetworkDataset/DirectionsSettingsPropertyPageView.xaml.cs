/*
 * Code-behind for a WPF directions-settings page that handles focus, scrolling and editing on its
 * data grids. A selection change scrolls the selected row into view and can focus the current
 * cell. Ctrl+N on the source grid focuses a named Int32EditBox inside the grid's enclosing
 * Expander, found by a recursive visual-tree search. Hiding the grid commits any pending row edit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Editors;
using Utilities = ArcGIS.Desktop.Framework.UIHelper;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Interaction logic for DirectionsSettingsPropertyPageView.xaml
  /// </summary>
  public sealed partial class DirectionsSettingsPropertyPageView : UserControl
  {
    public DirectionsSettingsPropertyPageView()
    {
      InitializeComponent();
    }

    private void DataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var dataGrid = (sender as DataGrid);
      var selectedItem = dataGrid?.SelectedItem;
      if (selectedItem != null)
      {
        // Refreshing layout first lets ScrollIntoView work with current row positions.
        dataGrid.UpdateLayout();
        dataGrid.ScrollIntoView(selectedItem);
      }

      // One added and none removed means the selection went from empty to one item, so focus moves
      // to the cell only then and not when the selection switches rows.
      if (e.AddedItems.Count == 1 && e.RemovedItems.Count == 0)
      {
        if (dataGrid != null)
        {
          var cell = ViewUtility.DataGrid_GetCurrentCell(dataGrid);
          cell?.Focus();
        }
      }
    }

    private void DirectionsFieldMappingsSourcesMasterDataGrid_OnKeyDown(object sender, KeyEventArgs e)
    {
      bool isCtrlPressed = Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
      bool isAltPressed = Keyboard.Modifiers.HasFlag(ModifierKeys.Alt);

      var dataGrid = sender as DataGrid;
      // Alt must be up, so Ctrl+Alt+N does not trigger the shortcut.
      if (dataGrid != null && !isAltPressed && isCtrlPressed && e.Key == Key.N)
      {
        // Send focus to the "top level directions field mappings network source group item header group count spinner" control when a shortcut is pressed (Ctrl+N)
        FindVisualChildren<Int32EditBox>(Utilities.FindVisualParent<Expander>(dataGrid)).FirstOrDefault(
          sp => sp.Name == "topLevelDirectionsFieldMappingsNetworkSourceGroupItemHeaderGroupCountSpinner")?.Focus();
      }
    }

    /// <summary>
    /// Depth-first search that yields a match and then keeps searching beneath it. A null root
    /// yields nothing.
    /// </summary>
    public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
    {
      if (depObj != null)
      {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
        {
          var child = VisualTreeHelper.GetChild(depObj, i);
          if (child is T childType)
            yield return childType;

          foreach (T childOfChild in FindVisualChildren<T>(child))
            yield return childOfChild;
        }
      }
    }

    /// <summary>
    /// Returns focus to the sender when it is a UIElement.
    /// </summary>
    private void RestoreFocus(object sender, RoutedEventArgs e)
    {
      var wp = (sender as UIElement);
      wp?.Focus();
    }

    private void DirectionsFieldMappingsSourcesMasterDataGrid_IsVisibleChanged(object sender,
      DependencyPropertyChangedEventArgs e)
    {
      var dataGrid = (sender as System.Windows.Controls.DataGrid);
      if (dataGrid == null)
        return;

      // Runs only when the grid becomes hidden, so an open edit on the default view is committed
      // rather than left pending.
      if (!(bool)e.NewValue)
      {
        var listCollectionView =
          (ListCollectionView)CollectionViewSource.GetDefaultView(dataGrid.ItemsSource);
        if (listCollectionView.IsEditingItem)
          listCollectionView.CommitEdit();
      }
    }
  }
}
