using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The cell factory of the details view's grids: each cell hands its key presses to Cell_PreviewKeyDown, a
  /// cell's editor is made by CreateCellEditor(range), and a Tab pressed in an editor that moves within
  /// itself (a date and time picker's parts) stays in the editor.
  /// </summary>
  internal class BaseDetailsViewGridCellFactory : GridCellFactory
  {
    public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
    {
      base.PrepareCell(cellType, range, cell, internalBorders);
      if (cellType == GridCellType.Cell)
      {
        cell.PreviewKeyDown -= Cell_PreviewKeyDown;
        cell.PreviewKeyDown += Cell_PreviewKeyDown;
      }
    }

    public override FrameworkElement CreateCellEditor(GridCellType cellType, GridCellRange range)
    {
      return cellType == GridCellType.Cell ? CreateCellEditor(range) : base.CreateCellEditor(cellType, range);
    }

    /// <summary>The editor of a data cell; the base gives the grid's own editor.</summary>
    public virtual FrameworkElement CreateCellEditor(GridCellRange range)
    {
      return base.CreateCellEditor(GridCellType.Cell, range);
    }

    public virtual void Cell_PreviewKeyDown(object sender, KeyEventArgs e)
    {
    }

    /// <summary>The edit of a cell ended; the base ends the edit of its row when it was not cancelled.</summary>
    public virtual void OnEditEnded(GridCellRange range, FrameworkElement editor, bool editCancelled)
    {
      if (!editCancelled)
        (editor as TextBox)?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
    }

    /// <summary>
    /// Whether a Tab is handled inside the active editor: a date and time picker whose time box does not
    /// have the focus yet moves there.
    /// </summary>
    public virtual bool HandleTab(FrameworkElement activeEditor)
    {
      var picker = activeEditor as DateTimePicker ?? Utilities.GetLastChildOfType<DateTimePicker>(activeEditor);
      if (picker == null)
        return false;
      var boxes = Utilities.FindVisualChildren<TextBox>(picker).Where(b => b.IsVisible).ToList();
      var focused = boxes.FindIndex(b => b.IsKeyboardFocusWithin);
      if (focused < 0 || focused == boxes.Count - 1)
        return false;
      boxes[focused + 1].Focus();
      return true;
    }

    /// <summary>Text typed into the picker and not yet committed is pushed to its binding.</summary>
    protected void HandleIntermediateTextForDateTimePicker(DateTimePicker dateTimePicker)
    {
      foreach (var box in Utilities.FindVisualChildren<TextBox>(dateTimePicker))
        box.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
      dateTimePicker.GetBindingExpression(DateTimePicker.DateProperty)?.UpdateSource();
    }
  }
}
