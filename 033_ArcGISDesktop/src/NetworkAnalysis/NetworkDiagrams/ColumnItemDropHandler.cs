/*
 * Lets the user reorder sort columns by dragging them within a list, and wires row clicks in a
 * DataGrid to commands. ColumnItemDropHandler offers a draggable SortedDataGridColumnItem as Move
 * data and shows an insert marker only over draggable targets. On drop it hands the single dragged
 * item and its target to SortColumnChooserViewModel.MoveTo, which does the reordering.
 * BindingProxy is a Freezable that holds one Data value as a dependency property. Behaviours
 * defines the ClickCommand and DoubleClickCommand attached properties; setting them on a
 * DataGridRow hooks mouse handlers that read the command back from the row and run it with the
 * row's Item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  internal class ColumnItemDropHandler : DropHandlerBase, IDragSource
  {
    /// <summary>
    /// Owner of the working column order; this handler only checks the items and delegates the move
    /// to it.
    /// </summary>
    private SortColumnChooserViewModel _parentVM;

    public ColumnItemDropHandler(SortColumnChooserViewModel parentVM)
      : base()
    {
      _parentVM = parentVM;
    }

    #region IDragSource

    public void StartDrag(DragInfo dragInfo)
    {
      // Items that are not a SortedDataGridColumnItem, or have CanDragAndDrop false, leave
      // dragInfo.Data unset, so no drag starts from them.
      SortedDataGridColumnItem columnItem = dragInfo.SourceItem as SortedDataGridColumnItem;

      if (columnItem == null || !columnItem.CanDragAndDrop)
        return;

      dragInfo.Effects = DragDropEffects.Move;
      dragInfo.Data = columnItem;

    }
    #endregion IDragSource

    public override void OnDragOver(DropInfo dropInfo)
    {
      // Reset first so that every early return below refuses the drop and shows no insert marker.
      dropInfo.Effects = DragDropEffects.None;
      dropInfo.DropTargetAdorner = null;

      if (dropInfo.DragInfo == null)
        return;

      // Only the hovered target is checked here; the dragged item is checked again in OnDrop.
      SortedDataGridColumnItem ColumnItem = dropInfo.TargetItem as SortedDataGridColumnItem;
      if (ColumnItem == null || !ColumnItem.CanDragAndDrop)
        return;

      dropInfo.Effects = DragDropEffects.Move;
      dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
    }

    public override void OnDrop(DropInfo dropData)
    {
      // Exactly one dragged item is accepted; a null, empty or multiple selection is ignored.
      if (dropData.Items == null || NetworkDiagramsUtil.IsEmpty(dropData.Items) || NetworkDiagramsUtil.IsMultiple(dropData.Items))
        return;

      SortedDataGridColumnItem columnItem = dropData.Items[0].Data as SortedDataGridColumnItem;
      if (columnItem == null || !columnItem.CanDragAndDrop)
        return;

      SortedDataGridColumnItem targetColumnItem = dropData.TargetItem as SortedDataGridColumnItem;
      if (targetColumnItem == null || !targetColumnItem.CanDragAndDrop)
        return;

      // Both items have passed the CanDragAndDrop check; MoveTo still refuses a target sitting at
      // index 0.
      _parentVM.MoveTo(columnItem, targetColumnItem);
    }
  }

  internal class BindingProxy : Freezable
  {
    #region Overrides of Freezable

    /// <summary>
    /// Freezable cloning calls this to create the copy, so it must return a new BindingProxy.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
      return new BindingProxy();
    }

    #endregion

    public object Data
    {
      get { return (object)GetValue(DataProperty); }
      set { SetValue(DataProperty, value); }
    }

    /// <summary>
    /// Stored as a dependency property so that it can be the target of a data binding; the default
    /// is null.
    /// </summary>
    public static readonly DependencyProperty DataProperty =
     DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
  }

  internal class Behaviours
  {
    #region ClickCommand DependancyProperty 
    /// <summary>
    /// Adds Click handler to the row
    /// </summary>
    public static DependencyProperty ClickCommandProperty
        = DependencyProperty.RegisterAttached("ClickCommand", typeof(System.Windows.Input.ICommand),
        typeof(Behaviours),
        new FrameworkPropertyMetadata(null,
        new PropertyChangedCallback(Click_PropertyChanged)));

    public static System.Windows.Input.ICommand GetClickCommand(UIElement element)
    {
      return (System.Windows.Input.ICommand)element.GetValue(ClickCommandProperty);
    }

    public static void SetClickCommand(DependencyObject obj, System.Windows.Input.ICommand value)
    {
      obj.SetValue(ClickCommandProperty, value);
    }


    /// <summary>
    /// Hook up a DataGridRow Click handler 
    /// </summary>
    private static void Click_PropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
    {
      if (target is DataGridRow row)
      {
        // Handlers are added only when the command goes from null to set, and removed only when it
        // goes back to null. Replacing one command with another keeps the single pair of handlers,
        // and the click handler reads the current command when it fires.
        if (e.NewValue != null && e.OldValue == null)
        {
          // Preview (tunnelling) events reach the row before the cell and its content, so the row
          // can mark the press handled first.
          row.AddHandler(DataGridRow.PreviewMouseLeftButtonDownEvent, new RoutedEventHandler(DataGridRow_Click));
          row.AddHandler(DataGridRow.PreviewMouseRightButtonDownEvent, new RoutedEventHandler(DataGridRow_Click));
        }
        else if (e.NewValue == null && e.OldValue != null)
        {
          row.RemoveHandler(DataGridRow.PreviewMouseLeftButtonDownEvent, new RoutedEventHandler(DataGridRow_Click));
          row.RemoveHandler(DataGridRow.PreviewMouseRightButtonDownEvent, new RoutedEventHandler(DataGridRow_Click));
        }
      }
    }
    #endregion
    #region DoubleClickCommand
    /// <summary>
    /// Adds DoubleClick handler to the row
    /// </summary>
    public static DependencyProperty DoubleClickCommandProperty
        = DependencyProperty.RegisterAttached("DoubleClickCommand", typeof(System.Windows.Input.ICommand),
        typeof(Behaviours),
        new FrameworkPropertyMetadata(null,
        new PropertyChangedCallback(DoubleClick_PropertyChanged)));

    public static System.Windows.Input.ICommand GetDoubleClickCommand(UIElement element)
    {
      return (System.Windows.Input.ICommand)element.GetValue(DoubleClickCommandProperty);
    }

    public static void SetDoubleClickCommand(DependencyObject obj, System.Windows.Input.ICommand value)
    {
      obj.SetValue(DoubleClickCommandProperty, value);
    }


    /// <summary>
    /// Hook up a DataGridRow HandleDoubleClick handler 
    /// </summary>
    private static void DoubleClick_PropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
    {
      if (target is DataGridRow row)
      {
        // Same null-to-set and set-to-null rule as for ClickCommand.
        if (e.NewValue != null && e.OldValue == null)
        {
          row.AddHandler(DataGridRow.MouseDoubleClickEvent, new RoutedEventHandler(DataGridRow_DoubleClick));
        }
        else if (e.NewValue == null && e.OldValue != null)
        {
          row.RemoveHandler(DataGridRow.MouseDoubleClickEvent, new RoutedEventHandler(DataGridRow_DoubleClick));
        }
      }
    }
    #endregion

    /// <summary>
    /// Acts only on a single press inside a DataGridCell whose DataGrid is found up the tree;
    /// presses elsewhere on the row fall through untouched.
    /// </summary>
    private static void DataGridRow_Click(object sender, RoutedEventArgs e)
    {
      if (e?.OriginalSource == null)
        return;

      DataGridRow row = sender as DataGridRow;

      if (row == null)
        return;

      DataGrid dgrid = GetAncestor<DataGrid>((DependencyObject)e.OriginalSource);

      if (dgrid == null)
        return;

      // He we check whether the click comes from a row or a cell. 
      DataGridCell cell;
      cell = GetAncestor<DataGridCell>((DependencyObject)e.OriginalSource);

      if (cell == null)
        return;

      // ClickCount < 2 leaves the second press of a double click to MouseDoubleClick and
      // DoubleClickCommand.
      if (e is MouseButtonEventArgs mouseClickEvent && mouseClickEvent.ClickCount < 2)
      {
        if (mouseClickEvent.ChangedButton == MouseButton.Left)
        {
          // A left press runs ClickCommand only in a template column shown first (DisplayIndex 0);
          // in any other column the press stays unhandled, so normal cell handling goes on.
          if (!(cell.Column is DataGridTemplateColumn column) || column.DisplayIndex > 0)
            return;

          // Marked handled before the command lookup, so the press is consumed even when no
          // command is set.
          e.Handled = true;

          System.Windows.Input.ICommand command = GetClickCommand(row);

          if (command == null)
            return;

          if (command.CanExecute(row.Item))
            command.Execute(row.Item);
        }
        else if (mouseClickEvent.ChangedButton == MouseButton.Right)
        {
          // The grid's own ContextMenu is opened directly, so the grid must have one set.
          e.Handled = true;
          dgrid.ContextMenu.IsOpen = true;
        }
      }
    }

    private static void DataGridRow_DoubleClick(object sender, RoutedEventArgs e)
    {
      //  !! the "e" argument is RoutedEventArgs - we can not get the mouse coords from there! Thus we hande the DoubleClick

      DataGridRow row = sender as DataGridRow;

      if (row == null)
        return;

      // The command is read from the row itself, and CanExecute gates the call with the row's
      // Item.
      System.Windows.Input.ICommand command = GetDoubleClickCommand(row);

      if (command == null)
        return;

      if (command.CanExecute(row.Item))
        command.Execute(row.Item);
    }

    /// <summary>
    /// Walks up the visual tree from the parent of reference and returns the nearest ancestor of
    /// type T, or null at the root; reference itself is never returned. From a TextBlock inside a
    /// cell, GetAncestor&lt;DataGridCell&gt; gives that cell and GetAncestor&lt;DataGrid&gt; gives
    /// the grid holding the row.
    /// </summary>
    public static T GetAncestor<T>(DependencyObject reference)
        where T : DependencyObject
    {
      if (reference == null)
        return null;

      DependencyObject parent = VisualTreeHelper.GetParent(reference);
      while (parent != null && !(parent is T))
      {
        parent = VisualTreeHelper.GetParent(parent);
      }
      if (parent != null)
        return (T)parent;
      else
        return null;
    }
  }
}
