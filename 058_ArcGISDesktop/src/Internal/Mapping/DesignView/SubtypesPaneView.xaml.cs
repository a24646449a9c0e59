/*
 * Drives a pane in which each subtype is shown as its own DataGrid, stacked inside SubtypesList,
 * next to FieldsDataGrid and BackgroundDataGrid. Selection handlers clear every other grid so only
 * the grid last selected in keeps a selection, and a reentrancy flag guards the chain of change
 * events that the clearing raises. OnInitComplete ties the grids' inner ScrollViewers to one
 * vertical and one horizontal bindable scroll bar, and editing a cell turns the vertical bar's
 * scroll listening off until the edit ends. Commit and cancel walk every grid, and
 * SubtypeInfoValueEditSelector picks a cell editor from a row's field type.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls.Editors;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Mapping.Controls.Subtypes;
using ArcGIS.Desktop.Mapping.Domains;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DateTimePicker = ArcGIS.Desktop.Internal.Framework.Controls.DateTimePicker;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using ScrollBar = System.Windows.Controls.Primitives.ScrollBar;
using Selector = System.Windows.Controls.Primitives.Selector;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using VerticalAlignment = System.Windows.VerticalAlignment;
using Visibility = System.Windows.Visibility;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>
  /// Interaction logic for SubtypesPaneView.xaml
  /// </summary>
  internal partial class SubtypesPaneView : IViewEditing, IInitComplete
  {
    /// <summary>
    /// Set while DataGrid_SelectionChanged clears the other grids. Any selection event raised while
    /// it is set returns at once, so clearing one grid does not start a second clearing pass.
    /// </summary>
    private bool changingSelection;

    /// <summary>
    /// True between DataGrid_BeginningEdit and DataGrid_CellEditEnding. ComboBox_DropDownOpened
    /// reads it so that vertical scroll syncing is paused only while a cell is being edited.
    /// </summary>
    private bool isCellEditing;

    /// <summary>
    /// Set around the CommitEdit call in DataGrid_CellEditEnding. Committing raises CellEditEnding
    /// again, and the nested call sees the flag and skips a second commit.
    /// </summary>
    private bool isManualEditCommit;

    /// <summary>
    /// itemToSelect must be a Tuple of subtype and field row, or the cast throws before the try.
    /// The subtype's DataGrid is found among the stack panel children by DataContext, then column 0
    /// of each matching row is scrolled to, selected, made current and focused; errors inside the
    /// row loop are swallowed.
    /// </summary>
    public void HighlightSelection(object itemToSelect)
    {
      var (subtypeToSelect, attrInfoSelect) = ((Tuple<SubtypeViewModel, SubtypeFieldInfoViewModel>)itemToSelect);

      // Each child of the StackPanel under SubtypesList is searched for one subtype's DataGrid.
      var stackpanel = UIHelpers.GetDescendent<StackPanel>(SubtypesList);
      int count = stackpanel.Children.Count;
      for (var i = 0; i < count; i++)
      {
        var currentFieldList = UIHelpers.GetDescendent<DataGrid>(stackpanel.Children[i]);
        if (currentFieldList != null && currentFieldList.DataContext == subtypeToSelect)
        {
          try
          {            
            for (var j = 0; j < currentFieldList.Items.Count; j++)            
            {
              // Rows are matched by their item, so rows with no generated container are still
              // compared.
              if (currentFieldList.Items[j] is SubtypeFieldInfoViewModel rowItem && rowItem.Equals(attrInfoSelect))
              {
                // GetCell may return null, and then nothing is selected for that row.
                var cell = Helper.GetCell(currentFieldList, j, 0);
                if (cell != null)
                {
                  currentFieldList.ScrollIntoView(cell);

                  DataGridCellInfo cellInfo = new DataGridCellInfo(cell);
                  currentFieldList.SelectedCells.Add(cellInfo);
                  currentFieldList.CurrentCell = cellInfo;
                  cell.Focus();
                  // Leaves the cell focused and selected but not in edit mode.
                  cell.IsEditing = false;
                }
              }
            }
          }
          catch
          {

          }
        }
      }      
    }

    public SubtypesPaneView()
    {
      InitializeComponent();

      // Each edit in the background grid starts with its text selected, so typing replaces the old
      // value.
      BackgroundDataGrid.PreparingCellForEdit += BackgroundDataGrid_PreparingCellForEdit;
    }

    void BackgroundDataGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
    {
      // Editing templates without a TextBox get no selection change.
      var textBox = CoreUtil.FindVisualChild<TextBox>(e.EditingElement);
      textBox?.SelectAll();
    }

    #region DataGrid event handlers

    /// <summary>
    /// Keeps a selection in only one grid. The sender keeps its own, FieldsDataGrid is cleared
    /// unless it is the sender, and every subtype grid other than the sender is cleared. e may be
    /// null when called from DataGrid_SelectedCellsChanged, and it is never read.
    /// </summary>
    private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (changingSelection)
        return;

      changingSelection = true;
      var currentSelectedDataGrid = sender as DataGrid;

      // Each clearing step is wrapped on its own so that a failure in one does not stop the
      // others.
      if (FieldsDataGrid != currentSelectedDataGrid)
      {
        try
        {
          FieldsDataGrid.SelectedItem = null;
        }
        catch
        { }

        try
        {
          FieldsDataGrid.SelectedValue = null;
        }
        catch
        { }

        try
        {
          FieldsDataGrid.SelectedCells.Clear();
        }
        catch
        { }
      }

      StackPanel stackpanel = UIHelpers.GetDescendent<StackPanel>(SubtypesList);
      int count = stackpanel.Children.Count;
      for (int i = 0; i < count; i++)
      {
        DataGrid grid = UIHelpers.GetDescendent<DataGrid>(stackpanel.Children[i]);
        if (grid != null && grid != currentSelectedDataGrid)
        {
          try
          {
            grid.SelectedCells.Clear();
          }
          catch
          { }
          try
          {
            grid.SelectedItem = null;
          }
          catch
          { }
          try
          {
            grid.SelectedValue = null;
          }
          catch
          { }
        }
      }
      changingSelection = false;
    }

    /// <summary>
    /// Cell selection changes go through the same clearing, so cell selection is exclusive across
    /// grids too.
    /// </summary>
    private void DataGrid_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
    {
      DataGrid_SelectionChanged(sender, null);
    }

    #endregion

    #region Control event handlers

    /// <summary>
    /// A click in the scroll viewer that hits no DataGrid, or hits the background grid, clears cell
    /// selection in the fields grid and in every subtype grid. BackgroundDataGrid itself is not
    /// cleared here.
    /// </summary>
    private void sv_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (!sv.IsMouseOver)
        return;

      var grid = UIHelpers.TryFindFromPoint<DataGrid>(sv, e.GetPosition(sv));
      if (grid == null || grid == BackgroundDataGrid)
      {
        FieldsDataGrid.UnselectAllCells();
        StackPanel stackpanel = UIHelpers.GetDescendent<StackPanel>(SubtypesList);
        int count = stackpanel.Children.Count;
        for (int i = 0; i < count; i++)
        {
          DataGrid aGrid = UIHelpers.GetDescendent<DataGrid>(stackpanel.Children[i]);
          if (aGrid != null)
            aGrid.UnselectAllCells();
        }
      }
    }

    /// <summary>
    /// mousePosition is taken now, relative to the editor, before the deferred call runs. Inside
    /// the dispatcher callback the editor takes focus; numeric editors then move focus to the next
    /// element in tab order.
    /// </summary>
    private void PartEditBox_Loaded(object sender, RoutedEventArgs e)
    {
      var mousePosition = Mouse.GetPosition(sender as FrameworkElement);
      Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                             new DispatcherOperationCallback(
                               delegate
                               {
                                 var uiNumEdit = sender as FrameworkElement;
                                 uiNumEdit?.Focus();

                                 if (uiNumEdit is DoubleEditBox ||
                                     uiNumEdit is Int32EditBox ||
                                     uiNumEdit is Int64EditBox)
                                 {
                                   TraversalRequest tRequest =
                                     new TraversalRequest(FocusNavigationDirection.Next);
                                   uiNumEdit.MoveFocus(tRequest);
                                 }
                                 else  // for date time picker, we need to open the date time selector too and also give focus to textbox component of it. otherwise, it wont be possible to edit the cell
                                 {
                                   var dateTimePicker = sender as DateTimePicker;
                                   if (dateTimePicker != null)
                                   {
                                     var toggleButton = Utilities.FindVisualChild<ToggleButton>(dateTimePicker);

                                     // A hit on an Image whose parent is the picker's first
                                     // ToggleButton (matched by Name) opens the pop-up. A hit on
                                     // an Image with any other parent does nothing, and no hit or
                                     // a non-Image hit moves focus on instead.
                                     var hit = VisualTreeHelper.HitTest(dateTimePicker, mousePosition);
                                     var image = hit?.VisualHit as Image;
                                     if (image != null)
                                     {
                                       var targetToggleButton = image.Parent as ToggleButton;
                                       if (targetToggleButton != null && targetToggleButton.Name == toggleButton.Name)
                                       {
                                         dateTimePicker.PopupIsOpen = true;
                                       }
                                     }
                                     else
                                     {
                                       TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                                       dateTimePicker.MoveFocus(tRequest);
                                     }
                                   }
                                 }

                                 return null;
                               }), null);
    }

    /// <summary>
    /// sender must be a DockPanel; clicking it selects its bound subtype in SubtypesList.
    /// </summary>
    private void SubtypeItem_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
      var currentSubtypeItem = sender as DockPanel;
      SubtypesList.SelectedItem = currentSubtypeItem.DataContext;
    }

    /// <summary>
    /// Forces the cell's value to commit as the edit ends. The nested CellEditEnding raised by
    /// CommitEdit skips straight to re-enabling scroll listening. A failure is traced, and the flag
    /// is reset in finally either way.
    /// </summary>
    private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
      if (!isManualEditCommit)
      {
        try
        {
          isManualEditCommit = true;
          ((DataGrid)sender).CommitEdit(DataGridEditingUnit.Cell, true);
        }
        catch
        {
          Trace.WriteLine("====================> FieldsPaneView::FieldsViewDataGrid_CellEditEnding");
        }
        finally
        {
          isManualEditCommit = false;
        }
      }

      // Pairs with the switch-off in DataGrid_BeginningEdit, so vertical syncing resumes once the
      // edit is over.
      VerticalBindableScrollBar.ListenToScrollEvent = true;
      isCellEditing = false;
    }

    private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
    {
      // Vertical scroll syncing stays off for the length of the edit; DataGrid_CellEditEnding
      // turns it back on.
      VerticalBindableScrollBar.ListenToScrollEvent = false;
      isCellEditing = true;
    }

    #endregion

    /// <summary>
    /// Commits pending edits in the fields and background grids, then in each subtype grid from
    /// last to first. A failed commit on one subtype grid does not stop the rest. Returns early
    /// when no StackPanel is found under SubtypesList.
    /// </summary>
    public void CommitEdit()
    {
      FieldsDataGrid?.CommitEdit();
      BackgroundDataGrid?.CommitEdit();

      var childrens = UIHelpers.GetDescendent<StackPanel>(SubtypesList)?.Children;
      if (childrens == null)
        return;

      int count = childrens.Count;
      for (int i = count - 1; i >= 0; i--)
      {
        DataGrid grid = UIHelpers.GetDescendent<DataGrid>(childrens[i]);
        try
        {
          grid.CommitEdit();
        }
        catch (Exception)
        {

        }
      }
    }

    /// <summary>
    /// Cancels pending edits in the fields grid, the background grid and each subtype grid.
    /// </summary>
    public void CancelEdit()
    {
      FieldsDataGrid.CancelEdit();
      BackgroundDataGrid.CancelEdit();

      foreach (var children in UIHelpers.GetDescendent<StackPanel>(SubtypesList).Children)
      {
        UIHelpers.GetDescendent<DataGrid>(children as DependencyObject).CancelEdit();
      }
    }

    public void StartEdit()
    {
    }

    public void ClearSelection()
    {
    }

    /// <summary>
    /// Scrolls the subtype list sideways by 30 units per call in the direction of wheelDelta's
    /// sign, ignoring its size; for example, offset 100 with delta 120 becomes 70. Returns true
    /// whenever the mouse is over SubtypesList, a zero delta included, so the caller can mark the
    /// event handled.
    /// </summary>
    public bool OnMouseHWheel(int wheelDelta)
    {
      if (SubtypesList.IsMouseOver)
      {
        if (wheelDelta > 0)
        {
          HorizontalBindableScrollBar.ScrollHorizontalWithStartIndex(0, HorizontalBindableScrollBar.ControllerScrollViewer.HorizontalOffset - 30);
        }
        else if (wheelDelta < 0)
        {
          HorizontalBindableScrollBar.ScrollHorizontalWithStartIndex(0, HorizontalBindableScrollBar.ControllerScrollViewer.HorizontalOffset + 30);
        }
        return true;
      }

      return false;
    }

    /// <summary>
    /// The background grid's ScrollViewer is the vertical controller and is also bound, together
    /// with the fields grid and every subtype grid. The subtype list's ScrollViewer controls
    /// horizontal scrolling. All viewers are found by walking the visual tree.
    /// </summary>
    public void OnInitComplete()
    {
      var backgroundScrollViewer = UIHelpers.GetDescendent<ScrollViewer>(BackgroundDataGrid);
      var subtypesScrollViewer = UIHelpers.GetDescendent<ScrollViewer>(SubtypesList);
      var verticalBoundedScrollViewers = new ObservableCollection<ScrollViewer>();
      var horizontalBoundedScrollViewers = new ObservableCollection<ScrollViewer>();
      verticalBoundedScrollViewers.Add(backgroundScrollViewer);
      horizontalBoundedScrollViewers.Add(subtypesScrollViewer);
      verticalBoundedScrollViewers.Add(UIHelpers.GetDescendent<ScrollViewer>(FieldsDataGrid));

      // An error while collecting the subtype grids leaves the list with the viewers found so far.
      // SubtypesDataGrid_OnLoaded adds grids that load later.
      try
      {
        foreach (var children in UIHelpers.GetDescendent<StackPanel>(SubtypesList).Children)
        {
          var bindableScrollBar = UIHelpers.GetDescendent<ScrollViewer>(UIHelpers.GetDescendent<DataGrid>(children as DependencyObject));
          verticalBoundedScrollViewers.Add(bindableScrollBar);
        }
      }
      catch
      {

      }

      VerticalBindableScrollBar.ControllerScrollViewer = backgroundScrollViewer;
      VerticalBindableScrollBar.BoundScrollViewers = verticalBoundedScrollViewers;
      VerticalBindableScrollBar.ListenToScrollEvent = true;

      HorizontalBindableScrollBar.ControllerScrollViewer = subtypesScrollViewer;
      HorizontalBindableScrollBar.BoundScrollViewers = horizontalBoundedScrollViewers;
    }


    /// <summary>
    /// Focus is deferred through the dispatcher so the combo box receives it after loading.
    /// </summary>
    private void DomainComboBox_Loaded(object sender, RoutedEventArgs e)
    {
      Dispatcher.BeginInvoke(DispatcherPriority.Normal,
       new DispatcherOperationCallback(
         delegate
         {
           var comboBox = sender as UIElement;
           comboBox.Focus();
           return null;
         }), null);
    }

    /// <summary>
    /// Vertical syncing pauses only when the drop-down opens during a cell edit. Closing the
    /// drop-down always turns syncing back on, even if it was never paused.
    /// </summary>
    private void ComboBox_DropDownOpened(object sender, EventArgs e)
    {
      if (isCellEditing)
      {
        VerticalBindableScrollBar.ListenToScrollEvent = false;
      }
    }

    private void ComboBox_DropDownClosed(object sender, EventArgs e)
    {
      VerticalBindableScrollBar.ListenToScrollEvent = true;
    }

    /// <summary>
    /// After loading, the combo takes focus and opens its list, so entering edit shows the choices
    /// at once.
    /// </summary>
    private void DefaultValueComboBox_Loaded(object sender, RoutedEventArgs e)
    {
      Dispatcher.BeginInvoke(DispatcherPriority.Normal,
       new DispatcherOperationCallback(
         delegate
         {
           var comboBox = sender as UIElement;
           comboBox.Focus();

           var combo = sender as ComboBox;
           if (combo != null)
           {
             combo.IsDropDownOpen = true;
           }
           return null;
         }), null);
    }


    /// <summary>
    /// Adds a subtype grid's ScrollViewer to the vertical bound set when the grid loads, skipping
    /// duplicates. Does nothing before OnInitComplete has set BoundScrollViewers.
    /// </summary>
    private void SubtypesDataGrid_OnLoaded(object sender, RoutedEventArgs e)
    {
      DataGrid currentGrid = sender as DataGrid;
      if (currentGrid == null || VerticalBindableScrollBar.BoundScrollViewers == null)
        return;

      var scrollViewer = UIHelpers.GetDescendent<ScrollViewer>(currentGrid);
      if (!VerticalBindableScrollBar.BoundScrollViewers.Contains(scrollViewer))
        VerticalBindableScrollBar.BoundScrollViewers.Add(scrollViewer);
    }

    /// <summary>
    /// Tells the view model that the pane has loaded. Nothing happens if DataContext is not a
    /// SubtypesPaneViewModel.
    /// </summary>
    private void SubtypesList_Loaded(object sender, RoutedEventArgs e)
    {
      var viewModel = this.DataContext as SubtypesPaneViewModel;
      viewModel?.OnPaneLoaded();
    }

    /// <summary>
    /// Scrolls vertically by 3 units per wheel event, opposite to the delta's sign; for example,
    /// offset 10 with delta -120 becomes 13. The event is not marked handled.
    /// </summary>
    private void VerticalBindableScrollBar_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (e.Delta > 0)
      {
        VerticalBindableScrollBar.ScrollVerticalWithStartIndex(0, VerticalBindableScrollBar.ControllerScrollViewer.VerticalOffset - 3);
      }
      else if (e.Delta < 0)
      {
        VerticalBindableScrollBar.ScrollVerticalWithStartIndex(0, VerticalBindableScrollBar.ControllerScrollViewer.VerticalOffset + 3);
      }
    }

    /// <summary>
    /// Uses the same 30-unit steps as OnMouseHWheel but has no mouse-over check, and it does not
    /// mark the event handled.
    /// </summary>
    private void HorizontalBindableScrollBar_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (e.Delta > 0)
      {
        HorizontalBindableScrollBar.ScrollHorizontalWithStartIndex(0, HorizontalBindableScrollBar.ControllerScrollViewer.HorizontalOffset - 30);
      }
      else if (e.Delta < 0)
      {
        HorizontalBindableScrollBar.ScrollHorizontalWithStartIndex(0, HorizontalBindableScrollBar.ControllerScrollViewer.HorizontalOffset + 30);
      }
    }

    /// <summary>
    /// Shift with the vertical wheel scrolls the subtype list sideways. The event is marked handled
    /// only when OnMouseHWheel reports the mouse over SubtypesList.
    /// </summary>
    private void SubtypesList_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (Helper.IsShiftDown() && OnMouseHWheel(e.Delta))
      {
        e.Handled = true;
      }
    }
  }

  // template selectors
  internal class SubtypeInfoValueEditSelector : DataTemplateSelector
  {
    public DataTemplate Int32EditBoxTemplate { get; set; }
    public DataTemplate Int32EditRangeBoxTemplate { get; set; }
    public DataTemplate Int64EditBoxTemplate { get; set; }
    public DataTemplate Int64EditRangeBoxTemplate { get; set; }
    public DataTemplate DoubleEditBoxTemplate { get; set; }
    public DataTemplate DoubleEditRangeBoxTemplate { get; set; }
    public DataTemplate TextBoxTemplate { get; set; }
    public DataTemplate DateEditBoxTemplate { get; set; }
    public DataTemplate ComboBoxTemplate { get; set; }
    public DataTemplate ReadOnlyTemplate { get; set; }

    /// <summary>
    /// Read-only rows and subtype rows get ReadOnlyTemplate. Rows whose default value shows a combo
    /// get ComboBoxTemplate; otherwise the field type decides. Items that are null or not a
    /// SubtypeFieldInfoViewModel fall back to the base selector.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item != null)
      {
        var subtypeFieldInfo = item as SubtypeFieldInfoViewModel;
        if (subtypeFieldInfo != null)
        {
          if (subtypeFieldInfo.ReadOnly || subtypeFieldInfo.IsSubtypeField)
            return ReadOnlyTemplate;

          if (subtypeFieldInfo.DefaultValue.ShowCombo)
            return ComboBoxTemplate;

          switch ((esriFieldType)subtypeFieldInfo.DataType.Value)
          {
            // Small integer and single fields always use a range editor. When MinValue is null,
            // the type's full range is written into the row, for example -32768 to 32767 for small
            // integers, and any existing MaxValue is replaced too.
            case esriFieldType.esriFieldTypeSmallInteger:
              if (subtypeFieldInfo.MinValue == null)
              {
                subtypeFieldInfo.MinValue = short.MinValue;
                subtypeFieldInfo.MaxValue = short.MaxValue;
              }
              return Int32EditRangeBoxTemplate;
            // Integer, big integer and double fields use a range editor only when MinValue is set.
            case esriFieldType.esriFieldTypeInteger:
              if (subtypeFieldInfo.MinValue != null)
                return Int32EditRangeBoxTemplate;
              return Int32EditBoxTemplate;
            case esriFieldType.esriFieldTypeBigInteger:
              if (subtypeFieldInfo.MinValue != null)
                return Int64EditRangeBoxTemplate;
              return Int64EditBoxTemplate;
            case esriFieldType.esriFieldTypeSingle:
              if (subtypeFieldInfo.MinValue == null)
              {
                subtypeFieldInfo.MinValue = float.MinValue;
                subtypeFieldInfo.MaxValue = float.MaxValue;
              }
              return DoubleEditRangeBoxTemplate;
            case esriFieldType.esriFieldTypeDouble:
              if (subtypeFieldInfo.MinValue != null)
                return DoubleEditRangeBoxTemplate;
              return DoubleEditBoxTemplate;
            // All four date and time kinds share DateEditBoxTemplate. Any other type falls through
            // to TextBoxTemplate.
            case esriFieldType.esriFieldTypeDate:
            case esriFieldType.esriFieldTypeDateOnly:
            case esriFieldType.esriFieldTypeTimeOnly:
            case esriFieldType.esriFieldTypeTimestampOffset:
              return DateEditBoxTemplate;
            default:
              return TextBoxTemplate;
          }
        }
      }

      return base.SelectTemplate(item, container);
    }
  }

}
