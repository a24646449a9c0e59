/*
 * Attached behavior for a DataGrid of domains, coded values, subtypes or versions. When IsEnabled
 * turns true on an element, it hooks the element's preview key and mouse events to steer the grid.
 * The key handlers share static Ctrl and Shift flags: presses and releases of those keys set and
 * clear them, and any other key refreshes them from the keyboard. Tab and Shift+Tab at a row's
 * edge column move to the next or previous row, skipping read-only items, with the selection
 * change deferred to the dispatcher. Arrow keys, Ctrl+A and Delete act on domain rows, while the
 * mouse handlers commit edits, guard read-only rows and mark version description cells.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttachedProperties
{
  internal class GridTraversal
  {
    #region Dependency Properties

    /// <summary>
    /// Defaults to false. Only a change to true attaches handlers; setting it back to false
    /// detaches nothing.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(GridTraversal),
        new UIPropertyMetadata(false, IsEnabledChanged));

    public static bool GetIsEnabled(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsEnabledProperty);
    }
    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
      obj.SetValue(IsEnabledProperty, value);
    }
    public static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var fe = d as FrameworkElement;
      if (fe == null)
        return;

      if ((bool)e.NewValue)
      {
        // Clears the shared Ctrl flags each time a grid enables the behavior; the Shift flags are
        // left unchanged.
        LeftCtrlIsDown = false;
        RightCtrlIsDown = false;
        fe.PreviewKeyDown += new KeyEventHandler(OnPreviewKeyDown);
        fe.PreviewKeyUp += new KeyEventHandler(OnPreviewKeyUp);
        fe.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnPreviewMouseLeftButtonDown);
        fe.PreviewMouseRightButtonDown += new MouseButtonEventHandler(OnPreviewMouseRightButtonDown);
      }
    }

    /// <summary>
    /// These flags are static, so every grid using the behavior shares one set of modifier state.
    /// </summary>
    private static bool LeftCtrlIsDown { get; set; }

    private static bool RightCtrlIsDown { get; set; }

    private static bool CtrlIsDown => LeftCtrlIsDown || RightCtrlIsDown;

    private static bool LeftShiftIsDown { get; set; }

    private static bool RightShiftIsDown { get; set; }

    private static bool ShiftIsDown => LeftShiftIsDown || RightShiftIsDown;

    #endregion

    /// <summary>
    /// Ctrl and Shift presses only record state and return. Tab and Ctrl+A read those flags, which
    /// are refreshed from the keyboard state before any other key is handled.
    /// </summary>
    private static void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.LeftCtrl)
      {
        LeftCtrlIsDown = true;
        return;
      }

      if (e.Key == Key.RightCtrl)
      {
        RightCtrlIsDown = true;
        return;
      }

      if (e.Key == Key.LeftShift)
      {
        LeftShiftIsDown = true;
        return;
      }

      if (e.Key == Key.RightShift)
      {
        RightShiftIsDown = true;
        return;
      }

      // Re-read here because a Ctrl or Shift release that reaches another element is never seen by
      // OnPreviewKeyUp.
      LeftCtrlIsDown = Keyboard.IsKeyDown(Key.LeftCtrl);
      RightCtrlIsDown = Keyboard.IsKeyDown(Key.RightCtrl);
      LeftShiftIsDown = Keyboard.IsKeyDown(Key.LeftShift);
      RightShiftIsDown = Keyboard.IsKeyDown(Key.RightShift);

      var focusedElement = e.OriginalSource as FrameworkElement;
      if (focusedElement == null)
        return;

      var dataGrid = sender as DataGrid;
      if (dataGrid == null)
        return;

      var rowIndex = dataGrid.SelectedIndex;
      // Stops when nothing is selected, the index is past the end, or the current position is
      // after the last item.
      if (rowIndex < 0 || rowIndex > dataGrid.Items.Count - 1 || dataGrid.Items.IsCurrentAfterLast)
        return;
      object dataContext = dataGrid.Items.GetItemAt(rowIndex);
      // ContainerFromItem yields null when no row container exists for the item, and the type
      // check below then ends handling.
      var row = dataGrid.ItemContainerGenerator.ContainerFromItem(dataContext);
      if (!(row is DataGridRow))
        return;

      // Captured now because the deferred actions below run after focus has moved. They use it to
      // decide whether to reopen edit mode on the new row.
      var edit = (row as DataGridRow).IsEditing;

      if (e.Key == Key.Tab)
      {
        #region FieldDomains
        if (dataGrid.CurrentColumn == null)
          return;
        // DisplayIndex is the column's on-screen position, so the checks below follow visual order
        // rather than collection order.
        var i = dataGrid.CurrentColumn.DisplayIndex;
        //Tab From Name field
        if (dataContext is DomainViewModel)
        {
          // When the first column is hidden, column 1 is the row's starting edge.
          var startIndex = 0;
          if (dataGrid.Columns[0].Visibility == Visibility.Hidden || dataGrid.Columns[0].Visibility == Visibility.Collapsed)
            startIndex = 1;

          // Only Tab from display index 6, or Shift+Tab from the start column, crosses rows. For
          // example, Tab at index 3 returns here and keeps the grid's default in-row navigation.
          if (!ShiftIsDown && i != 6)
            return;

          if (ShiftIsDown && i != startIndex)
            return;

          // Handled is set before the bounds check, so Tab on the last row (or Shift+Tab on the
          // first) is consumed and does nothing.
          e.Handled = true;
          rowIndex = ShiftIsDown ? rowIndex - 1 : rowIndex + 1;
          if (rowIndex < 0 || rowIndex > dataGrid.Items.Count - 1)
            return;

          object nextItem = dataGrid.Items.GetItemAt(rowIndex);
          var nextDomainViewModel = nextItem as DomainViewModel;
          // Skips read-only domains in the travel direction. It stops at the first item that is
          // not a read-only DomainViewModel, which may be an item of another type, and gives up at
          // either end.
          while (nextDomainViewModel != null && nextDomainViewModel.ReadOnly)
          {
            rowIndex = ShiftIsDown ? rowIndex - 1 : rowIndex + 1;
            if (rowIndex < 0 || rowIndex > dataGrid.Items.Count - 1)
              return;

            nextItem = dataGrid.Items.GetItemAt(rowIndex);
            nextDomainViewModel = nextItem as DomainViewModel;
          }

          // Deferred so the grid finishes this key before focus, selection, current cell and edit
          // mode change. Shift+Tab lands on column 6 of the previous row, and Tab lands on the
          // start column of the next row.
          dataGrid.Dispatcher.InvokeAsync(() =>
           {
             focusedElement.MoveFocus(new TraversalRequest(ShiftIsDown ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next));
             dataGrid.SelectedItem = nextItem;
             dataGrid.SelectedIndex = rowIndex;
             dataGrid.CurrentItem = nextItem;

             dataGrid.CurrentColumn = dataGrid.Columns[ShiftIsDown ? 6 : startIndex];
             if (edit)
               dataGrid.BeginEdit();
           });

          return;
        }

        //Tab From Value / Name / desc field NOT editing ; IsEdit = false;
        if (dataContext is CodedDomainValueViewModel)
        {
          // Coded value rows span columns 0 and 1: Tab leaves from index 1 and lands on 0, and
          // Shift+Tab does the reverse.
          if (!ShiftIsDown && i != 1)
            return;

          if (ShiftIsDown && i != 0)
            return;

          e.Handled = true;
          rowIndex = ShiftIsDown ? rowIndex - 1 : rowIndex + 1;
          if (rowIndex < 0 || rowIndex > dataGrid.Items.Count - 1)
            return;

          object nextItem = dataGrid.Items.GetItemAt(rowIndex);
          var nextCodedDomainValueViewModel = nextItem as CodedDomainValueViewModel;
          while (nextCodedDomainValueViewModel != null && nextCodedDomainValueViewModel.ReadOnly)
          {
            rowIndex = ShiftIsDown ? rowIndex - 1 : rowIndex + 1;
            if (rowIndex < 0 || rowIndex > dataGrid.Items.Count - 1)
              return;

            nextItem = dataGrid.Items.GetItemAt(rowIndex);
            nextCodedDomainValueViewModel = nextItem as CodedDomainValueViewModel;
          }

          dataGrid.Dispatcher.InvokeAsync(() =>
          {
            focusedElement.MoveFocus(new TraversalRequest(ShiftIsDown ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next));
            dataGrid.SelectedItem = nextItem;
            dataGrid.SelectedIndex = rowIndex;
            dataGrid.CurrentItem = nextItem;

            dataGrid.CurrentColumn = dataGrid.Columns[ShiftIsDown ? 1 : 0];
            if (edit)
              dataGrid.BeginEdit();
          });

          return;
        }

        //Tab From subtype code / name to next row
        if (dataContext is SubtypeViewModel)
        {
          // Subtype rows only cross rows while the current row is being edited.
          if (!edit)
            return;
          if (!ShiftIsDown && i != 1)
            return;

          if (ShiftIsDown && i != 0)
            return;

          rowIndex = ShiftIsDown ? rowIndex - 1 : rowIndex + 1;
          if (rowIndex < 0 || rowIndex > dataGrid.Items.Count - 1)
            return;

          // Set after the bounds check here, so Tab past the last subtype row is not consumed and
          // falls to default navigation.
          e.Handled = true;
          object nextItem = dataGrid.Items.GetItemAt(rowIndex);
          var nextSubtypeViewModel = nextItem as SubtypeViewModel;
          while (nextSubtypeViewModel != null && nextSubtypeViewModel.ReadOnly)
          {
            rowIndex = ShiftIsDown ? rowIndex - 1 : rowIndex + 1;
            if (rowIndex < 0 || rowIndex > dataGrid.Items.Count - 1)
              return;

            nextItem = dataGrid.Items.GetItemAt(rowIndex);
            nextSubtypeViewModel = nextItem as SubtypeViewModel;
          }

          dataGrid.Dispatcher.InvokeAsync(() =>
          {
            focusedElement.MoveFocus(new TraversalRequest(ShiftIsDown ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next));
            dataGrid.SelectedItem = nextItem;
            dataGrid.CurrentItem = nextItem;

            dataGrid.CurrentColumn = dataGrid.Columns[ShiftIsDown ? 1 : 0];
            if (edit)
              dataGrid.BeginEdit();
          });


          // When the target item is not a SubtypeViewModel, a second call queued at Background
          // priority runs after the one above. After a 10 ms sleep on the UI thread, it starts
          // editing the row Helper.GetRow returns, unless that row is already editing.
          if (nextSubtypeViewModel == null && edit && rowIndex >= 0)
          {
            DataGridRow row1 = Helper.GetRow(dataGrid, rowIndex);
            if (row1 != null && !row1.IsEditing)
            {
              dataGrid.Dispatcher.InvokeAsync(() =>
              {
                System.Threading.Thread.Sleep(10);
                dataGrid.BeginEdit();
              }, System.Windows.Threading.DispatcherPriority.Background);
            }
          }
        }
        #endregion
      }

      else if (e.Key == Key.A)
      {
        // Ctrl+A selects all rows only when the selected item is a coded value; otherwise the key
        // keeps its default handling.
        if (!CtrlIsDown)
          return;

        if (!(dataContext is CodedDomainValueViewModel))
          return;

        dataGrid.SelectAll();
      }

      else if (e.Key == Key.C)
      {
        // Ctrl+C is not consumed here and goes on to the grid's default handling.
        if (!CtrlIsDown)
          return;
      }

      else if (e.Key == Key.Up)
      {
        // While the selected row is editing, Up is left to the grid.
        if (edit)
          return;

        // Handled even when the target index is out of range, so Up on the first row does nothing.
        if (dataContext is DomainViewModel || dataContext is CodedDomainValueViewModel)
          e.Handled = true;
        else
          return;

        rowIndex--;
        if (rowIndex >= 0 && rowIndex < dataGrid.Items.Count)
        {
          object nextItem = dataGrid.Items.GetItemAt(rowIndex);
          // Selection moves only onto a domain or coded value row; otherwise the key is still
          // consumed and selection stays put.
          if (nextItem is DomainViewModel || nextItem is CodedDomainValueViewModel)
          {
            dataGrid.SelectedItem = nextItem;
            dataGrid.ScrollIntoView(nextItem);
          }
        }
      }

      else if (e.Key == Key.Down)
      {
        if (edit)
          return;

        if (dataContext is DomainViewModel || dataContext is CodedDomainValueViewModel)
          e.Handled = true;
        else
          return;

        rowIndex++;
        // No lower-bound check is needed because rowIndex was already zero or more.
        if (rowIndex < dataGrid.Items.Count)
        {
          object nextItem = dataGrid.Items.GetItemAt(rowIndex);
          if (nextItem is DomainViewModel || nextItem is CodedDomainValueViewModel)
          {
            dataGrid.SelectedItem = nextItem;
            dataGrid.ScrollIntoView(nextItem);
          }
        }
      }
      else if (e.Key == Key.Delete)
      {
        if (edit)
          return;

        // Deletes only when the framework state for domain deletion is active and the pane view
        // model also reports CanDelete.
        if (!FrameworkApplication.State.Contains("esri_mapping_domainsView_deleteState"))
          return;

        // Requires the grid's visual parent to be a Grid whose DataContext is a
        // DomainsPaneViewModel; both casts are unchecked.
        var dpvm = (DomainsPaneViewModel)((Grid)VisualTreeHelper.GetParent(dataGrid)).DataContext;

        if (dpvm.CanDelete)
          dpvm.Delete();
      }
    }

    private static void OnPreviewKeyUp(object sender, KeyEventArgs e)
    {
      // Only clears modifier flags; releases of other keys are ignored.
      if (e.Key == Key.LeftShift)
        LeftShiftIsDown = false;
      else if (e.Key == Key.RightShift)
        RightShiftIsDown = false;
      else if (e.Key == Key.LeftCtrl)
        LeftCtrlIsDown = false;
      else if (e.Key == Key.RightCtrl)
        RightCtrlIsDown = false;
    }

    private static void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var focusedElement = e.OriginalSource as FrameworkElement;
      if (focusedElement == null)
        return;

      var dataGrid = sender as DataGrid;
      if (dataGrid == null)
        return;

      // Clicks on an element whose data context is ComboBoxPairs keep their default handling.
      if (focusedElement.DataContext?.GetType() == typeof(ComboBoxPairs))
        return;

      DomainsPaneViewModel dpvm = null;
      var dataGridGrid = VisualTreeHelper.GetParent(dataGrid) as Grid;
      if (dataGridGrid != null)
        dpvm = dataGridGrid.DataContext as DomainsPaneViewModel;
      // Acts only when the grid sits directly in a Grid bound to a DomainsPaneViewModel.
      if (dpvm == null)
        return;

      // only allow selection when mouse down is in the grid rows (do not allow in the grid header)
      var result = VisualTreeHelper.HitTest(dataGrid, e.GetPosition(sender as UIElement));
      if (result == null)
        return;

      var d = result.VisualHit;
      // Walks up from the hit visual to its row. Headers, scroll bar parts and Path shapes end
      // handling, so clicks outside rows never change the selection.
      while (d != null && !(d is DataGridRow))
      {
        if (d is DataGridColumnHeader || d is RepeatButton || d is ScrollViewer || d is Thumb || d is ToggleButton || d is Track || d is Path)
          return;

        d = VisualTreeHelper.GetParent(d);
      }

      if (d == null)
        return;

      var o = (d as DataGridRow).Item;

      var domainModel = o as DomainViewModel;
      var codedValueModel = o as CodedDomainValueViewModel;

      if (domainModel != null)
      {
        // Clicking a domain that has errors revalidates it. Adding coded values is then allowed
        // only if the pane's selected domain is not read-only.
        if (domainModel.HasError)
        {
          domainModel.ValidateDomain();
          dpvm.CanUserAddCodedValues = !dpvm.SelectedDomain.ReadOnly;
        }
      }

      // if row data cannot be obtained or datagrid.Selectedtem is already set to this row, do nothing
      if (o == null || dataGrid.SelectedItem == o)
        return;

      // Commits a pending edit on the previously selected row before selection moves to the
      // clicked row.
      if ((dataGrid.SelectedItem is DomainViewModel || dataGrid.SelectedItem is CodedDomainValueViewModel))
      {
        var dataGridRow = dataGrid.ItemContainerGenerator.ContainerFromItem(dataGrid.SelectedItem);
        if (dataGridRow is DataGridRow && (dataGridRow as DataGridRow).IsEditing)
        {
          dataGrid.CommitEdit();
        }
      }

      // For read-only rows the click is consumed and the row selected directly, so the grid's own
      // click handling, such as starting a cell edit, is skipped. Editable rows get the default
      // click.
      if (domainModel != null)
      {
        if (domainModel.ReadOnly)
        {
          e.Handled = true;
          dataGrid.SelectedItem = o;
        }
      }
      else if (codedValueModel != null && codedValueModel.ReadOnly)
      {
        e.Handled = true;
        dataGrid.SelectedItem = o;
      }
    }

    private static void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      var focusedElement = e.OriginalSource as FrameworkElement;
      if (focusedElement == null)
        return;

      var dataGrid = sender as DataGrid;
      if (dataGrid == null)
        return;

      // On right-click, finds the cell under the pointer, then the row that contains it.
      var result = VisualTreeHelper.HitTest(dataGrid, e.GetPosition(sender as UIElement));
      if (result == null)
        return;

      var d = result.VisualHit;
      // These placeholder instances are replaced, or the method returns when no cell or row is
      // found.
      DataGridCell c = new DataGridCell();
      while (d != null && !(d is DataGridCell))
        d = VisualTreeHelper.GetParent(d);

      if (d is DataGridCell)
        c = d as DataGridCell;
      else
        return;

      DataGridRow row = new DataGridRow();
      // Continues upward from the cell to its containing row.
      while (d != null && !(d is DataGridRow))
        d = VisualTreeHelper.GetParent(d);

      if (d is DataGridRow)
      {
        row = d as DataGridRow;
      }
      else
        return;

      if (d is DataGridRow)
      {
        var dataContext = row.Item;
        if (dataContext is VersionViewModel)
        {
          var value = dataContext as VersionViewModel;
          // Identifies the description column by comparing its header text with the resource
          // Description caption.
          if (c.Column.Header.ToString() == DesignViewRes.Description)
          {
            // A right-click on the description cell marks it active, mirrors the cell's edit state
            // and selects the row. A right-click on any other cell of a version row clears both
            // flags.
            value.IsDescriptionActive = true;
            if (c.IsEditing)
            {
              value.IsEditingDescription = true;
            }
            else
            {
              value.IsEditingDescription = false;
            }

            dataGrid.SelectedItem = value;
            return;
          }
          
          value.IsDescriptionActive = false;
          value.IsEditingDescription = false;
        }
      }
    }
  }
}
