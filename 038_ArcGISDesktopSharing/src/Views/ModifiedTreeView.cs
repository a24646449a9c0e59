/*
 * When the selected item is removed from the tree's items, this selects the item now at the
 * removed position, or the one before it, and then runs the base handling.
 */
using System.Collections.Specialized;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
  // #modified tree view to keep selection in sync with focus when item is removed

  internal class ModifiedTreeView : TreeView
  {
    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Remove && SelectedItem != null && e.OldItems.Contains(SelectedItem))
      {
        // Items no longer contains the removed item, so removing index 3 of four leaves Count 3
        // and index 2 is chosen. Only a SharingJob at that index gets selected.
        var selectedIndex = e.OldStartingIndex < Items.Count ? e.OldStartingIndex : e.OldStartingIndex - 1;
        if (selectedIndex < 0 || selectedIndex >= Items.Count)
        {
          base.OnItemsChanged(e);
          return;
        }
        var newSelection = Items.GetItemAt(selectedIndex) as SharingJob;
        if (newSelection != null)
          newSelection.IsSelected = true;
      }
      base.OnItemsChanged(e);
    }
  }
}
