/*
 * Grid-layout vocabulary for popup pages: drag-drop outcomes, element edges, and the position
 * contract of a grid element.
 */
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages;

internal enum DragDropState
{
    None,
    Replace,
    InsertBeforeRow,
    InsertAfterRow
}

internal enum EdgeType
{
    Top,
    Bottom,
    Left,
    Right
}

internal interface IGridElement
{
    int Row { get; set; }
    int RowSpan { get; set; }
    int Column { get; set; }
    int ColumnSpan { get; set; }
    double ColumnWidth { get; set; }
    bool IsMultipleSpan { get; }
    double PercentTop { get; set; }
    double PercentLeft { get; set; }
    double PercentWidth { get; set; }
    double PercentHeight { get; set; }
    Rect Extent { get; set; }
    /// <summary>
    /// Extent is a WPF Rect of doubles, while CellExtent is a System.Drawing.Rectangle of integers.
    /// </summary>
    System.Drawing.Rectangle CellExtent { get; set; }

    void Reset();
}
