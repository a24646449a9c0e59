/*
 * Holds where one element sits in a popup layout grid, as whole cells (row, column and their
 * spans) and as a fractional Rect extent, raising change notifications as values change. The
 * Percent* properties edit single parts of the extent and also notify Extent. Setting PercentWidth
 * or the whole Extent also sets ColumnWidth to the width times 100, so a width of 0.25 gives 25.
 * CellExtent packs the cell values into a System.Drawing.Rectangle and unpacks one back through
 * the individual setters, so their range checks still apply.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Drawing;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  internal class GridElement : ViewModelBase, IGridElement
  {
    private int _row;
    /// <summary>
    /// Spans start at one cell. The setters silently ignore negative values but accept zero.
    /// </summary>
    private int _rowSpan = 1;
    private int _column;
    private int _columnSpan = 1;
    /// <summary>
    /// Starts at 1 rather than 100 times the default extent width. It is only brought in line once
    /// PercentWidth or Extent is assigned.
    /// </summary>
    private double _columnWidth = 1;

    /// <summary>
    /// Fractions of the layout area: origin 0,0 with width and height 1 covers the whole area.
    /// </summary>
    private Rect _extent = new Rect(0, 0, 1, 1);

    #region IGridElement

    public virtual int Row
    {
      get
      {
        return _row;
      }
      set
      {
        SetProperty(ref _row, value, () => Row);
      }
    }

    public virtual int RowSpan
    {
      get
      {
        return _rowSpan;
      }
      set
      {
        if (value < 0)
          return;

        SetProperty(ref _rowSpan, value, () => RowSpan);
      }
    }

    public virtual int Column
    {
      get
      {
        return _column;
      }
      set
      {
        SetProperty(ref _column, value, () => Column);
      }
    }

    public virtual int ColumnSpan
    {
      get
      {
        return _columnSpan;
      }
      set
      {
        if (value < 0)
          return;

        SetProperty(ref _columnSpan, value, () => ColumnSpan);
      }
    }

    public virtual double ColumnWidth
    {
      get
      {
        return _columnWidth;
      }
      set
      {
        if (value < 0)
          return;

        SetProperty(ref _columnWidth, value, () => ColumnWidth);
      }
    }

    /// <summary>
    /// True when either span exceeds one; RowSpan 1 with ColumnSpan 2 gives true. It is not
    /// re-notified when a span changes.
    /// </summary>
    public virtual bool IsMultipleSpan
    {
      get
      {
        return RowSpan > 1 || ColumnSpan > 1;
      }
    }

    public double PercentTop
    {
      get
      {
        return _extent.Y;
      }
      set
      {
        // Rect is a struct, so this assignment changes the stored field in place.
        _extent.Y = value;
        NotifyPropertyChanged("PercentTop");
        NotifyPropertyChanged("Extent");
      }
    }

    public double PercentLeft
    {
      get
      {
        return _extent.X;
      }
      set
      {
        _extent.X = value;
        NotifyPropertyChanged("PercentLeft");
        NotifyPropertyChanged("Extent");
      }
    }

    public double PercentWidth
    {
      get
      {
        return _extent.Width;
      }
      set
      {
        // ColumnWidth is set before the width is stored: 0.5 gives ColumnWidth 50. A negative
        // value leaves ColumnWidth unchanged but is still stored as the width.
        ColumnWidth = value * 100;

        _extent.Width = value;
        NotifyPropertyChanged("PercentWidth");
        NotifyPropertyChanged("Extent");
      }
    }

    public double PercentHeight
    {
      get
      {
        return _extent.Height;
      }
      set
      {
        _extent.Height = value;
        NotifyPropertyChanged("PercentHeight");
        NotifyPropertyChanged("Extent");
      }
    }

    public Rect Extent
    {
      get
      {
        return _extent;
      }
      set
      {
        _extent = value;
        ColumnWidth = _extent.Width * 100;
        NotifyPropertyChanged("Extent");
      }
    }

    public Rectangle CellExtent
    {
      get
      {
        // X is the column and Y the row, so row 2, column 3 spanning two columns gives
        // Rectangle(3, 2, 2, 1).
        return new Rectangle(Column, Row, ColumnSpan, RowSpan);
      }
      set
      {
        // Each part goes through its own setter, so a negative span is dropped while the other
        // parts still apply. CellExtent is notified even when nothing changed.
        Row = value.Y;
        Column = value.X;
        RowSpan = value.Height;
        ColumnSpan = value.Width;
        NotifyPropertyChanged("CellExtent");
      }
    }

    /// <summary>
    /// Does nothing here; subclasses may override it.
    /// </summary>
    public virtual void Reset()
    {
    }

    #endregion IGridElement
  }
}
