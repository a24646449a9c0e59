using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// The grid's header click mark (a view sets it when a column header is clicked to sort) and its
  /// rows, made as EsriDataGridRow so that a view finds them by that type.
  /// </summary>
  public partial class EsriDataGrid
  {
    public bool ColumnHeaderClicked
    {
      get { return (bool)GetValue(ColumnHeaderClickedProperty); }
      set { SetValue(ColumnHeaderClickedProperty, value); }
    }

    public static readonly DependencyProperty ColumnHeaderClickedProperty =
      DependencyProperty.Register("ColumnHeaderClicked", typeof(bool), typeof(EsriDataGrid),
        new FrameworkPropertyMetadata(false) { BindsTwoWayByDefault = true });

    protected override DependencyObject GetContainerForItemOverride()
    {
      return new EsriDataGridRow();
    }
  }

  /// <summary>A row of an EsriDataGrid, which can be highlighted apart from being selected.</summary>
  public class EsriDataGridRow : DataGridRow
  {
    public bool IsHighlighted
    {
      get { return (bool)GetValue(IsHighlightedProperty); }
      set { SetValue(IsHighlightedProperty, value); }
    }

    public static readonly DependencyProperty IsHighlightedProperty =
      DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(EsriDataGridRow),
        new FrameworkPropertyMetadata(false) { BindsTwoWayByDefault = true });
  }
}
