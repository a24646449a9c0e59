using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Primitives = System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// Interaction logic for MaritimeAttributesEditorView.xaml
  /// </summary>
  public partial class MaritimeAttributesEditorView : UserControl
  {
    public MaritimeAttributesEditorView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Try to apply some highlighting for alternate rows in the complex attributes grid
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DataGridRow_GotFocus(object sender, RoutedEventArgs e)
    {
      // This is -1 when sender is not a row of this grid, and it is still passed on.
      int highlightRowIndex = complexAttributesGrid.ItemContainerGenerator.IndexFromContainer((DataGridRow)sender);

      if (complexAttributesGrid.DataContext == null)
        return;

      if (complexAttributesGrid.DataContext is S100AttributesEditor attGrid)
        attGrid.AttributesGridHoveredRowIndex = highlightRowIndex;
    }

    private void EditSafeDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
    {
      var r = e.Row;

      // Row index modulo two as text. It overrides the style's Tag binding, and the value cell's
      // triggers compare it with "0" and "1".
      r.Tag = (r.GetIndex() % 2).ToString();
    }

    /// <summary>
    /// Ensure only the current attribute group can be expanded
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void s57AttrGrpExpander_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // Only clicks on the header toggle count, not clicks inside the group's editor.
      if (s57AttributeGrid.DataContext is S57AttributesEditor attGrid && (e.OriginalSource is Primitives.ToggleButton))
        attGrid.ExpanderMouseOrKeyPressed = true;
    }

    /// <summary>
    /// Ensure only the current attribute group can be expanded
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void s57AttrGrpExpander_PreviewKeyUp(object sender, KeyEventArgs e)
    {
      // Only Enter released on the header toggle sets the flag.
      if (s57AttributeGrid.DataContext is S57AttributesEditor attGrid && (e.OriginalSource is Primitives.ToggleButton) && e.Key == Key.Enter)
        attGrid.ExpanderMouseOrKeyPressed = true;
    }
  }
}
