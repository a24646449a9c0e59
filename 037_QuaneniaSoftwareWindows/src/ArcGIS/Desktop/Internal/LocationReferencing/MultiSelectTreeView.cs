/*
 * Replaces the tree view's single selection with an attached IsSelected flag on each item
 * container. A mouse handler flips that flag: Ctrl toggles one item, a plain click clears all and
 * selects one. The flag's change callback climbs from the item to the owning tree, which adds or
 * removes the item's DataContext in the SelectedItemsSource list. The list therefore follows the
 * flags only while both a list and item data are present.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.LocationReferencing
{
  /// <summary>
  /// A tree view whose items are selected through MultiSelectTreeViewHelper.IsSelected, so that
  /// several can be selected at once (Ctrl toggles an item, a plain click selects only it). The
  /// selected items' data are kept in the list bound to SelectedItemsSource.
  /// </summary>
  public class MultiSelectTreeView : TreeView
  {
    /// <summary>
    /// Binds two-way by default, so a plain XAML binding lets the caller's collection be the very
    /// list that selections are added to and removed from.
    /// </summary>
    public static readonly DependencyProperty SelectedItemsSourceProperty =
      DependencyProperty.Register("SelectedItemsSource", typeof(IList), typeof(MultiSelectTreeView),
        new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });

    public IList SelectedItemsSource
    {
      get { return (IList)GetValue(SelectedItemsSourceProperty); }
      set { SetValue(SelectedItemsSourceProperty, value); }
    }

    public MultiSelectTreeView()
    {
      // Passing true runs the handler even when an inner element has already marked the event
      // handled. The handler never sets Handled itself, so the TreeView's own selection handling
      // still sees the click.
      AddHandler(TreeViewItem.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(OnItemPreviewMouseLeftButtonDown), true);
    }

    /// <summary>Unselects every item of the tree and empties the selected items list.</summary>
    public void ClearSelected()
    {
      // Setting each flag false removes its data from the list through the change callback. Clear
      // then drops whatever is left, such as data of items whose containers are not generated.
      SetSelected(this, false);
      SelectedItemsSource?.Clear();
    }

    /// <summary>
    /// Only generated containers are reached. An item with no container, for example under a
    /// collapsed parent, is skipped, and its flag keeps its old value.
    /// </summary>
    private static void SetSelected(ItemsControl parent, bool isSelected)
    {
      foreach (var item in parent.Items)
      {
        if (parent.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem treeViewItem)
        {
          MultiSelectTreeViewHelper.SetIsSelected(treeViewItem, isSelected);
          SetSelected(treeViewItem, isSelected);
        }
      }
    }

    private void OnItemPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var treeViewItem = FindItem(e.OriginalSource as DependencyObject);
      if (treeViewItem == null)
        return;

      // Either Ctrl key counts. Ctrl-clicking a selected item turns its flag false, and the
      // callback removes its data from the list.
      bool isCtrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
      if (isCtrlPressed)
      {
        MultiSelectTreeViewHelper.SetIsSelected(treeViewItem, !MultiSelectTreeViewHelper.GetIsSelected(treeViewItem));
      }
      else
      {
        // Clearing first empties the list. Setting the flag true then adds this item's data back,
        // leaving exactly one entry.
        ClearSelected();
        MultiSelectTreeViewHelper.SetIsSelected(treeViewItem, true);
      }
    }

    private static TreeViewItem FindItem(DependencyObject source)
    {
      // Walks up from the clicked element. Elements that are not Visual, such as text runs, are
      // followed through their logical parent; the walk gives null when no TreeViewItem lies
      // above.
      while (source != null && source is not TreeViewItem)
        source = source is Visual ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
      return source as TreeViewItem;
    }

    internal void OnItemSelectionChanged(TreeViewItem treeViewItem, bool isSelected)
    {
      var list = SelectedItemsSource;
      var data = treeViewItem.DataContext;
      // An item without a DataContext is never tracked, so its flag can change while the list
      // stays as it was.
      if (list == null || data == null)
        return;

      // The Contains checks keep one entry per data object even when the same flag is set twice.
      // Equal data objects in two items share one entry.
      if (isSelected && !list.Contains(data))
        list.Add(data);
      else if (!isSelected && list.Contains(data))
        list.Remove(data);
    }
  }

  /// <summary>
  /// The attached properties of a MultiSelectTreeView's items: IsSelected marks an item selected
  /// (and keeps the tree's selected items list), FormattedText holds the text an item template shows.
  /// </summary>
  public static class MultiSelectTreeViewHelper
  {
    public static readonly DependencyProperty IsSelectedProperty =
      DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeof(MultiSelectTreeViewHelper),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

    public static bool GetIsSelected(DependencyObject element)
    {
      return (bool)element.GetValue(IsSelectedProperty);
    }

    public static void SetIsSelected(DependencyObject element, bool value)
    {
      element.SetValue(IsSelectedProperty, value);
    }

    public static readonly DependencyProperty FormattedTextProperty =
      DependencyProperty.RegisterAttached("FormattedText", typeof(string), typeof(MultiSelectTreeViewHelper),
        new FrameworkPropertyMetadata(null));

    public static string GetFormattedText(DependencyObject element)
    {
      return (string)element.GetValue(FormattedTextProperty);
    }

    public static void SetFormattedText(DependencyObject element, string value)
    {
      element.SetValue(FormattedTextProperty, value);
    }

    /// <summary>
    /// Flags set on anything other than a TreeViewItem are stored but never reach the list.
    /// </summary>
    private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not TreeViewItem treeViewItem)
        return;

      DependencyObject parent = treeViewItem;
      // ItemsControlFromItemContainer goes from an item to the control that owns it, so a nested
      // item climbs through its parent items up to the tree. It gives null for an element that is
      // not a generated container, which ends the walk without an update.
      while (parent != null && parent is not MultiSelectTreeView)
        parent = ItemsControl.ItemsControlFromItemContainer(parent);

      (parent as MultiSelectTreeView)?.OnItemSelectionChanged(treeViewItem, (bool)e.NewValue);
    }
  }
}
