/*
 * Keeps a bound IList in step with a ListBox's multiple selection. Assigning the attached property
 * copies the current selection into the list and subscribes to SelectionChanged. After that, every
 * selection change rebuilds the list from ListBox.SelectedItems.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing.Utils
{
  internal static class MultiSelectBehavior
  {
    public static IList GetSelectedItems(DependencyObject dependencyObject)
    {
      return (IList)dependencyObject.GetValue(SelectedItemsProperty);
    }

    public static void SetSelectedItems(DependencyObject dependencyObject, IList value)
    {
      dependencyObject.SetValue(SelectedItemsProperty, value);
    }

    public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.RegisterAttached("SelectedItems", typeof(IList), typeof(MultiSelectBehavior), new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

    private static void OnSelectedItemsChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      var listBox = (ListBox)dependencyObject;
      if (listBox != null)
      {
        ResetSelectedItems(listBox);
        // The handler is detached before it is attached, so only one stays attached.
        listBox.SelectionChanged -= OnListBoxSelectionChanged;
        listBox.SelectionChanged += OnListBoxSelectionChanged;
      }
    }

    private static void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      ResetSelectedItems((ListBox)sender);
    }

    /// <summary>
    /// The list is cleared and refilled rather than patched from the event's added and removed
    /// items, so it always mirrors ListBox.SelectedItems. For example, selecting A and B and then
    /// deselecting A leaves the list holding only B.
    /// </summary>
    private static void ResetSelectedItems(ListBox listBox)
    {
      var selectedItems = GetSelectedItems(listBox);
      // The bound list must be writable.
      if (selectedItems == null)
        return;
      selectedItems.Clear();

      if (listBox.SelectedItems != null)
      {
        foreach (var item in listBox.SelectedItems)
        {
          selectedItems.Add(item);
        }
      }
    }
  }
}
