/*
 * Code-behind for a WPF control that shows a grid of field groups, an add-field popup editor and a
 * grid of the selected group's fields, and moves keyboard focus between them through commands. The
 * constructor binds each command to a key gesture on the element it should be reachable from, and
 * focus moves to the group grid both at construction and on Loaded. Grid edits are committed a
 * whole row at a time, and a shared flag keeps one commit from starting another. A template column
 * class selects all text when a cell enters edit mode.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.DataGrid;
using QuaneniaSoftware.Windows.Controls.Editors;
using QuaneniaSoftware.Windows.Media;
using ArcGIS.Desktop.Framework;
// The grid's row lookup stands in the design views' helper.
using DataGridExtensions = ArcGIS.Desktop.Internal.Mapping.DesignView.Helper;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup
{
  internal partial class FieldGroupControl : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Set while this code calls CommitEdit itself, so the CellEditEnding that the commit raises
    /// does not start a second commit.
    /// </summary>
    private bool isManualEditCommit;
    readonly RelayCommand _focusToFieldGroupDatagrid;
    readonly RelayCommand _focusToAddField;
    readonly RelayCommand _newFieldGroupFromKeys;
    readonly RelayCommand _focusToFieldsDatagrid;

    public FieldGroupControl(FieldGroupControlViewModel viewModel)
    {
      InitializeComponent();

      DataContext = viewModel;

      this._focusToFieldGroupDatagrid = new RelayCommand(() => FocusFieldGroupDataGridCommand(), true);
      this._focusToAddField = new RelayCommand(() => FocusAddFieldCommand(), true);
      this._focusToFieldsDatagrid = new RelayCommand(() => FocusFieldsDataGridCommand(), true);
      this._newFieldGroupFromKeys = new RelayCommand(() => NewFieldGroupFromKeysCommand(), true);

      // Ctrl+N creates a row and Alt+A or Alt+F leave the group grid; Alt+G returns to it from the
      // popup or the fields grid.
      FieldGroupDataGrid.InputBindings.Add(new KeyBinding(NewFieldGroupFromKeysCmd, Key.N, ModifierKeys.Control));
      FieldGroupDataGrid.InputBindings.Add(new KeyBinding(FocusAddFieldCmd, Key.A, ModifierKeys.Alt));
      FieldGroupDataGrid.InputBindings.Add(new KeyBinding(FocusToFieldsDataGridCmd, Key.F, ModifierKeys.Alt));

      AddFieldPopup.InputBindings.Add(new KeyBinding(FocusToFieldGroupDatagridCmd, Key.G, ModifierKeys.Alt));
      AddFieldPopup.InputBindings.Add(new KeyBinding(FocusToFieldsDataGridCmd, Key.F, ModifierKeys.Alt));

      FieldGroupFieldsDataGrid.InputBindings.Add(new KeyBinding(FocusToFieldGroupDatagridCmd, Key.G, ModifierKeys.Alt));
      FieldGroupFieldsDataGrid.InputBindings.Add(new KeyBinding(FocusAddFieldCmd, Key.A, ModifierKeys.Alt));

      // Called again on Loaded, when the control is in the visual tree and row containers can
      // exist.
      FocusFieldGroupDataGridCommand();
      this.Loaded += FieldGroupControl_Loaded;
    }

    private void FieldGroupControl_Loaded(object sender, RoutedEventArgs e)
    {      
      FocusFieldGroupDataGridCommand();
    }

    private void FieldGroupDataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
      // Only the first CellEditEnding commits the row; the nested event raised by that commit sees
      // the flag and does nothing.
      if (!isManualEditCommit)
      {
        try
        {
          isManualEditCommit = true;
          ((System.Windows.Controls.DataGrid)sender).CommitEdit(DataGridEditingUnit.Row, true);
          isManualEditCommit = false;
        }
        catch 
        {
          // Clears the flag on failure too, otherwise later edit endings would never commit.
          isManualEditCommit = false;
          Trace.WriteLine(@"====================> FieldsPaneView::FieldsViewDataGrid_CellEditEnding");
        }
      }
    }

    private void MaskedTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      try
      {
        // Raising the flag makes the CellEditEnding raised by this commit skip its own commit.
        isManualEditCommit = true;
        FieldGroupDataGrid.CommitEdit(DataGridEditingUnit.Row, true);
        isManualEditCommit = false;
      }
      catch 
      {
        isManualEditCommit = false;
        Trace.WriteLine(@"====================> FieldsPaneView::MaskedTextBox_LostFocus");
      }

    }

    private void FieldGroupFieldsDataGrid_GotFocus(object sender, RoutedEventArgs e)
    {
      // The popup closes whenever focus reaches the fields grid, however focus got there.
      AddFieldPopup.IsPopupOpen = false;
    }

    private void AddField_Click(object sender, RoutedEventArgs e)
    {
      FocusFieldsDataGridCommand();
    }

    // FocusToFieldGroupDatagrid
    public ICommand FocusToFieldGroupDatagridCmd => this._focusToFieldGroupDatagrid;

    public void FocusFieldGroupDataGridCommand()
    {
      AddFieldPopup.IsPopupOpen = false;
      FieldGroupDataGrid.Focus();
      // With no selection, the first row is selected only when the grid has more than one item;
      // with exactly one item focus stays on the grid itself.
      int focusRow = -1;
      if (FieldGroupDataGrid.SelectedItem != null)
        focusRow = FieldGroupDataGrid.SelectedIndex;
      else if (FieldGroupDataGrid.Items !=null && FieldGroupDataGrid.Items.Count  > 1)
      {
        FieldGroupDataGrid.SelectedIndex = 0;
        focusRow = 0;
      }
      if (focusRow != -1)
      {
        // ContainerFromIndex yields null for a row that has not been generated, and then focus is
        // left on the grid.
        var rowContainer = FieldGroupDataGrid.ItemContainerGenerator.ContainerFromIndex(focusRow) as DataGridRow;
        rowContainer?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
      }
    }

    // FocusAddField
    public ICommand FocusAddFieldCmd => this._focusToAddField;

    public void FocusAddFieldCommand()
    {
      // Commits any pending group edit before focus leaves the grid.
      FieldGroupDataGrid.CommitEdit();
      AddFieldPopup.Focus();
      AddFieldPopup.IsPopupOpen = true;
      AddFieldPopup.Focus();
    }

    // NewFieldGroupFromKeysCmd
    public ICommand NewFieldGroupFromKeysCmd => this._newFieldGroupFromKeys;

    public void NewFieldGroupFromKeysCommand()
    {
      var viewModel = DataContext as FieldGroupControlViewModel;
      if (null != viewModel)
      {
        if (viewModel.CanCreateNewRow())
        {
          viewModel.CreateNewRow();
          // Forces the new item's row container to be generated so GetRow can find it.
          FieldGroupDataGrid.UpdateLayout();
          var grid = FieldGroupDataGrid;
          if (grid == null) return;
          
          // Takes the row before the last item; for example, with 5 items after creation it uses
          // index 3.
          var row = DataGridExtensions.GetRow(grid, grid.Items.Count - 2);     
          // Columns[columnNumber] throws if the view model's column number is out of range.
          var columnNumber = viewModel.EditColumnNumber;
          var destColumn = FieldGroupDataGrid.Columns[columnNumber];
          // we want this to pop into edit mode
          if (destColumn != null)
          {
            // GetCellContent returns the element inside the cell, so the code walks up to the
            // DataGridCell; focusing it makes it the current cell that BeginEdit opens.
            var cell = VisualTreeHelperExtended.GetAncestor(destColumn.GetCellContent(row), typeof(DataGridCell)) as DataGridCell;
            if (cell != null)
            {
              cell.Focus();
              grid.BeginEdit();
            }
          }
        }
      }
    }

    // FocusToFieldsDataGrid
    public ICommand FocusToFieldsDataGridCmd => this._focusToFieldsDatagrid;

    public void FocusFieldsDataGridCommand()
    {
      // Same search as the group grid, except that a single item is enough to select the first
      // row.
      FieldGroupDataGrid.CommitEdit();
      AddFieldPopup.IsPopupOpen = false;
      FieldGroupFieldsDataGrid.Focus();
      int focusRow = -1;
      if (FieldGroupFieldsDataGrid.SelectedItem != null)
        focusRow = FieldGroupFieldsDataGrid.SelectedIndex;
      else if (FieldGroupFieldsDataGrid.Items != null && FieldGroupFieldsDataGrid.Items.Count > 0)
      {
        FieldGroupFieldsDataGrid.SelectedIndex = 0;
        focusRow = 0;
      }
      if (focusRow != -1)
      {
        var rowContainer = FieldGroupFieldsDataGrid.ItemContainerGenerator.ContainerFromIndex(focusRow) as DataGridRow;
        rowContainer?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
      }
    }
  }

  /// <summary>
  /// When a cell of this column enters edit mode, all text in the first TextBox of its editing
  /// template is selected, so typing replaces the value; PrepareCellForEdit returns null on both
  /// paths.
  /// </summary>
  public class DataGridTemplateTextBoxColumn : DataGridTemplateColumn
  {
    protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
    {
      TextBox textBox = FindVisualChild<TextBox>(editingElement as ContentPresenter);
      if (null == textBox)
        return null;

      textBox.SelectAll();

      return null;
    }

    /// <summary>
    /// Depth-first, pre-order search that returns the first descendant of the requested type, or
    /// null when there is none.
    /// </summary>
    private static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(obj, i);

        if (child != null && child is childItem)
          return (childItem)child;

        childItem childOfChild = FindVisualChild<childItem>(child);

        if (childOfChild != null)
          return childOfChild;
      }

      return null;
    }
  }
}
