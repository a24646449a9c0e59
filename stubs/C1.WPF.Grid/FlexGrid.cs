// Stand-in for the C1.WPF.Grid namespace of the WPF grid control library (not served by the package
// registry): the flex grid as a plain WPF control. It keeps the rows (one per item of ItemsSource),
// the columns, the selection, the cursor, the editor and the cell factory that the program's files
// use; it draws no cells of its own.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.GridControl;

namespace C1.WPF.GridControl
{
    /// <summary>Base of the grid controls: a plain control.</summary>
    public abstract class GridControlBase : Control
    {
    }
}

namespace C1.WPF.Grid.Models
{
    /// <summary>What every column of a grid has: its place, header, size and templates.</summary>
    public abstract class BaseGridColumn : DependencyObject
    {
        public FlexGrid Grid { get; internal set; }
        public int Index => Grid?.Columns.IndexOf((GridColumn)this) ?? -1;
        public string Header { get; set; }
        public string ColumnName { get; set; }
        public string SortMemberPath { get; set; }
        public GridLength Width { get; set; } = GridLength.Auto;
        public double MinWidth { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool AllowSorting { get; set; } = true;
        public object Tag { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public DataTemplate CellEditingTemplate { get; set; }
        public DataTemplate HeaderTemplate { get; set; }
    }
}

namespace C1.WPF.Grid
{
    /// <summary>The kinds of cell of a grid.</summary>
    public enum GridCellType
    {
        None,
        Cell,
        ColumnHeader,
        RowHeader,
        TopLeft,
        ColumnFooter,
    }

    /// <summary>What an auto-size measures.</summary>
    public enum GridRowColType
    {
        Cells,
        Headers,
    }

    /// <summary>What the Tab key does.</summary>
    public enum GridTabAction
    {
        None,
        Cell,
        Control,
    }

    /// <summary>A rectangle of cells, from (Row, Column) to (Row2, Column2).</summary>
    public class GridCellRange
    {
        public GridCellRange(int row, int column) : this(row, column, row, column) { }

        public GridCellRange(int row, int column, int row2, int column2)
        {
            Row = row;
            Column = column;
            Row2 = row2;
            Column2 = column2;
        }

        public int Row { get; set; }
        public int Column { get; set; }
        public int Row2 { get; set; }
        public int Column2 { get; set; }

        public bool IsValid => Row >= 0 && Column >= 0 && Row2 >= 0 && Column2 >= 0;
        public bool IsSingleCell => Row == Row2 && Column == Column2;

        public bool ContainsRow(int row) => row >= Math.Min(Row, Row2) && row <= Math.Max(Row, Row2);
        public bool ContainsColumn(int column) => column >= Math.Min(Column, Column2) && column <= Math.Max(Column, Column2);
        public bool Contains(int row, int column) => ContainsRow(row) && ContainsColumn(column);

        public override bool Equals(object obj) =>
            obj is GridCellRange r && r.Row == Row && r.Column == Column && r.Row2 == Row2 && r.Column2 == Column2;

        public override int GetHashCode() => HashCode.Combine(Row, Column, Row2, Column2);
    }

    /// <summary>Says which cells are drawn as one; this one merges none.</summary>
    public class GridMergeManager
    {
        public virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            return range;
        }
    }

    /// <summary>A row of a grid, bound to one item.</summary>
    public class GridRow
    {
        public GridRow() { }
        public GridRow(object dataItem) { DataItem = dataItem; }

        public object DataItem { get; set; }
        public FlexGrid Grid { get; internal set; }
        public int Index => Grid?.Rows.IndexOf(this) ?? -1;
        public GridLength Height { get; set; } = GridLength.Auto;
        public bool IsVisible { get; set; } = true;
        public bool IsSelected => Grid?.Selection?.ContainsRow(Index) == true;

        /// <summary>The brush the row is marked with (null: the grid's own).</summary>
        public Brush Background { get; set; }
    }

    /// <summary>A column of a grid; its Binding names the property of the row's item that it shows.</summary>
    public class GridColumn : C1.WPF.Grid.Models.BaseGridColumn
    {
        public string Binding { get; set; }
        public string Format { get; set; }

        /// <summary>Whether the cell of this column in the row may be edited.</summary>
        protected virtual bool AllowEditing(GridRow row) => !IsReadOnly;

        internal bool CanEdit(GridRow row) => AllowEditing(row);

        /// <summary>The content of a data cell: the cell template's content, else a text block.</summary>
        protected virtual FrameworkElement CreateCellContent(GridCellType cellType) =>
            CellTemplate?.LoadContent() as FrameworkElement ?? new TextBlock();

        /// <summary>Fills a data cell's content: a template gets the row's item, a text block the cell's text.</summary>
        protected virtual void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            if (CellTemplate != null)
                cellContent.DataContext = row.DataItem;
            else if (cellContent is TextBlock text)
                text.Text = GetCellText(cellType, row);
        }

        internal FrameworkElement CreateCellContentCore(GridCellType cellType) => CreateCellContent(cellType);
        internal void BindCellContentCore(FrameworkElement content, GridCellType cellType, GridRow row) => BindCellContent(content, cellType, row);

        /// <summary>The text that the cell shows: the cell's value, formatted.</summary>
        public virtual string GetCellText(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
                return Header ?? ColumnName ?? Binding;
            var value = Grid?.GetCellValue(cellType, row, this);
            if (value == null)
                return string.Empty;
            return !string.IsNullOrEmpty(Format) && value is IFormattable f ? f.ToString(Format, null) : value.ToString();
        }
    }

    /// <summary>The rows of a grid.</summary>
    public class GridRowCollection : ObservableCollection<GridRow>
    {
        private readonly FlexGrid _grid;
        internal GridRowCollection(FlexGrid grid) { _grid = grid; }

        protected override void InsertItem(int index, GridRow item)
        {
            item.Grid = _grid;
            base.InsertItem(index, item);
        }
    }

    /// <summary>The columns of a grid.</summary>
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        private readonly FlexGrid _grid;
        internal GridColumnCollection(FlexGrid grid) { _grid = grid; }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.Grid = _grid;
            base.InsertItem(index, item);
        }

        public GridColumn this[string name] => this.FirstOrDefault(c => c.ColumnName == name || c.Binding == name);
    }

    /// <summary>The header rows or columns of a grid (its row headers have one column).</summary>
    public class GridHeaders
    {
        public GridHeaders(FlexGrid grid)
        {
            Columns = new GridColumnCollection(grid) { new GridColumn() };
        }

        public GridColumnCollection Columns { get; }
    }

    /// <summary>The view of one cell; it holds the content that the cell factory made.</summary>
    public class GridCellView : ContentControl
    {
        public GridCellType CellType { get; internal set; }
        public GridCellRange Range { get; internal set; }

        /// <summary>The element the cell factory made for the cell.</summary>
        public new FrameworkElement Content
        {
            get => base.Content as FrameworkElement;
            set => base.Content = value;
        }

        /// <summary>The brush of the cell while it is selected.</summary>
        public Brush SelectedBrush { get; set; }
    }

    /// <summary>The content of a column header cell: it shows the column's header.</summary>
    public class GridColumnHeaderCell : ContentControl
    {
    }

    /// <summary>The panel that holds cell views.</summary>
    public class GridControlPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            var size = new Size();
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
                size.Width = Math.Max(size.Width, child.DesiredSize.Width);
                size.Height += child.DesiredSize.Height;
            }
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double y = 0;
            foreach (UIElement child in InternalChildren)
            {
                child.Arrange(new Rect(0, y, finalSize.Width, child.DesiredSize.Height));
                y += child.DesiredSize.Height;
            }
            return finalSize;
        }
    }

    /// <summary>
    /// Makes and fills the views of the cells; the program's factories override its steps. A data
    /// cell's content is made and bound by its column.
    /// </summary>
    public class GridCellFactory
    {
        public FlexGrid Grid { get; internal set; }

        /// <summary>Makes the view of a cell and fills it, step by step.</summary>
        public virtual GridCellView CreateCell(GridCellType cellType, GridCellRange range)
        {
            var cell = new GridCellView { CellType = cellType, Range = range };
            PrepareCell(cellType, range, cell, new Thickness());
            var content = CreateCellContent(cellType, range, GetCellContentType(cellType, range));
            BindCellContent(cellType, range, content);
            cell.Content = content;
            return cell;
        }

        public virtual void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
        {
        }

        /// <summary>What kind of content a cell gets: a data cell's column, else a text block.</summary>
        public virtual object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.Cell && Grid.TryGetColumn(range.Column, out var column))
                return column;
            return typeof(TextBlock);
        }

        public virtual FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            if (cellContentType is GridColumn column)
                return column.CreateCellContentCore(cellType);
            if (cellType == GridCellType.ColumnHeader)
                return new GridColumnHeaderCell();
            return new TextBlock();
        }

        /// <summary>A data cell is bound by its column; a header shows its text.</summary>
        public virtual void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            Grid.TryGetColumn(range.Column, out var column);
            Grid.TryGetRow(range.Row, out var row);
            if (cellType == GridCellType.Cell && column != null && row != null)
                column.BindCellContentCore(cellContent, cellType, row);
            else if (cellType == GridCellType.ColumnHeader && cellContent is TextBlock header)
                header.Text = column?.GetCellText(cellType, row);
            else if (cellType == GridCellType.ColumnHeader && cellContent is GridColumnHeaderCell headerCell)
                headerCell.Content = column?.GetCellText(cellType, row);
            else if (cellType == GridCellType.RowHeader && cellContent is TextBlock rowHeader)
                rowHeader.Text = (range.Row + 1).ToString();
        }

        /// <summary>The editor of a cell: a text box bound to the column's property of the row's item.</summary>
        public virtual FrameworkElement CreateCellEditor(GridCellType cellType, GridCellRange range)
        {
            var editor = new TextBox();
            if (Grid.TryGetColumn(range.Column, out var column) && Grid.TryGetRow(range.Row, out var row) && column.Binding != null)
            {
                editor.DataContext = row.DataItem;
                editor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding(column.Binding));
            }
            return editor;
        }

        /// <summary>Whether the cells of the range may be edited (the column decides).</summary>
        public virtual bool AllowEditing(GridCellRange range)
        {
            return Grid.TryGetColumn(range.Column, out var column) && Grid.TryGetRow(range.Row, out var row) && column.CanEdit(row);
        }
    }

    /// <summary>A column that shows an image in its cells.</summary>
    public class GridImageColumn : GridColumn
    {
        protected override FrameworkElement CreateCellContent(GridCellType cellType) => new Image();

        protected override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            if (cellContent is Image image)
                image.Source = Grid?.GetCellValue(cellType, row, this) as ImageSource;
        }
    }

    /// <summary>What lies under a point of the grid.</summary>
    public class GridHitTestInfo
    {
        public GridHitTestInfo(GridCellType cellType, int row, int column)
        {
            CellType = cellType;
            Row = row;
            Column = column;
        }

        public GridCellType CellType { get; }
        public int Row { get; }
        public int Column { get; }
    }

    /// <summary>Tells a change of the grid's selection.</summary>
    public class GridSelectionEventArgs : EventArgs
    {
        public GridSelectionEventArgs(GridCellRange cellRange) { CellRange = cellRange; }
        public GridCellRange CellRange { get; }
    }

    /// <summary>The values of the grid's cells by row and column.</summary>
    public class GridCellValues
    {
        private readonly FlexGrid _grid;
        internal GridCellValues(FlexGrid grid) { _grid = grid; }

        public object this[int row, int column] => _grid[row, column];

        /// <summary>The rows that hold the cells.</summary>
        public GridRowCollection Rows => _grid.Rows;
    }

    /// <summary>
    /// The flex grid: rows made from ItemsSource, columns with binding paths, one selected range, a
    /// cursor and an editor. Cell values are read through the columns' bindings.
    /// </summary>
    public class FlexGrid : GridControlBase
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(FlexGrid), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty CellFactoryProperty = DependencyProperty.Register(
            nameof(CellFactory), typeof(GridCellFactory), typeof(FlexGrid), new PropertyMetadata(null, OnCellFactoryChanged));

        public static readonly DependencyProperty DefaultRowHeightProperty = DependencyProperty.Register(
            nameof(DefaultRowHeight), typeof(GridLength), typeof(FlexGrid), new PropertyMetadata(new GridLength(25.0)));

        public static readonly DependencyProperty DefaultColumnHeaderRowHeightProperty = DependencyProperty.Register(
            nameof(DefaultColumnHeaderRowHeight), typeof(GridLength), typeof(FlexGrid), new PropertyMetadata(new GridLength(25.0)));

        public static readonly DependencyProperty KeyActionTabProperty = DependencyProperty.Register(
            nameof(KeyActionTab), typeof(GridTabAction), typeof(FlexGrid), new PropertyMetadata(GridTabAction.Cell));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            nameof(IsReadOnly), typeof(bool), typeof(FlexGrid), new PropertyMetadata(false));

        private GridCellRange _selection;
        private INotifyCollectionChanged _observedSource;

        public FlexGrid()
        {
            Rows = new GridRowCollection(this);
            Columns = new GridColumnCollection(this);
            RowHeaders = new GridHeaders(this);
            Cells = new GridCellValues(this);
            CellFactory = new GridCellFactory();
        }

        public GridRowCollection Rows { get; }
        public GridColumnCollection Columns { get; }
        public GridHeaders RowHeaders { get; }
        public GridCellValues Cells { get; }
        public GridMergeManager MergeManager { get; set; } = new GridMergeManager();
        public bool AutomationEnabled { get; set; }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public GridCellFactory CellFactory
        {
            get => (GridCellFactory)GetValue(CellFactoryProperty);
            set => SetValue(CellFactoryProperty, value);
        }

        public GridLength DefaultRowHeight
        {
            get => (GridLength)GetValue(DefaultRowHeightProperty);
            set => SetValue(DefaultRowHeightProperty, value);
        }

        public GridLength DefaultColumnHeaderRowHeight
        {
            get => (GridLength)GetValue(DefaultColumnHeaderRowHeightProperty);
            set => SetValue(DefaultColumnHeaderRowHeightProperty, value);
        }

        public GridTabAction KeyActionTab
        {
            get => (GridTabAction)GetValue(KeyActionTabProperty);
            set => SetValue(KeyActionTabProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>The selected range; setting it moves the cursor to its first cell.</summary>
        public GridCellRange Selection
        {
            get => _selection;
            set
            {
                if (Equals(_selection, value))
                    return;
                _selection = value;
                if (value != null)
                    CursorRange = new GridCellRange(value.Row, value.Column);
                SelectionChanged?.Invoke(this, new GridSelectionEventArgs(value));
            }
        }

        /// <summary>The cell that has the keyboard cursor.</summary>
        public GridCellRange CursorRange { get; private set; }

        /// <summary>The cell being edited, or null.</summary>
        public GridCellRange EditorRange { get; private set; }

        /// <summary>The editor of the cell being edited, or null.</summary>
        public FrameworkElement ActiveEditor { get; private set; }

        /// <summary>The scroll offset (negative, as the grid counts it).</summary>
        public Point ScrollPosition { get; set; }

        public event EventHandler<GridSelectionEventArgs> SelectionChanged;
        public event EventHandler ItemsSourceChanged;

        /// <summary>The value of a cell (a data cell's value is its column's property of the row's item).</summary>
        public object this[int row, int column]
        {
            get
            {
                if (row < 0 || row >= Rows.Count || column < 0 || column >= Columns.Count)
                    return null;
                return GetCellValue(GridCellType.Cell, Rows[row], Columns[column]);
            }
        }

        public object this[GridRow row, GridColumn column] => GetCellValue(GridCellType.Cell, row, column);

        internal bool TryGetRow(int index, out GridRow row)
        {
            row = index >= 0 && index < Rows.Count ? Rows[index] : null;
            return row != null;
        }

        internal bool TryGetColumn(int index, out GridColumn column)
        {
            column = index >= 0 && index < Columns.Count ? Columns[index] : null;
            return column != null;
        }

        /// <summary>Reads the value of a cell through its column's binding path.</summary>
        public object GetCellValue(GridCellType cellType, GridRow row, GridColumn column)
        {
            if (cellType == GridCellType.ColumnHeader)
                return column?.Header;
            var item = row?.DataItem;
            if (item == null || column == null || string.IsNullOrEmpty(column.Binding))
                return item;
            object value = item;
            foreach (var part in column.Binding.Split('.'))
            {
                if (value == null)
                    return null;
                var property = TypeDescriptor.GetProperties(value)[part];
                if (property == null)
                    return null;
                value = property.GetValue(value);
            }
            return value;
        }

        /// <summary>Moves the cursor to a cell.</summary>
        public void SetCursor(int row, int column)
        {
            CursorRange = new GridCellRange(row, column);
        }

        /// <summary>Makes the cell visible; this stand-in does not scroll.</summary>
        public void ScrollIntoView(int row, int column) => ScrollIntoView(row, column, 0d, false);

        public void ScrollIntoView(int row, int column, double margin, bool scrollToTop)
        {
        }

        /// <summary>The offset that vertical scrolling snaps to (here the offset itself).</summary>
        protected virtual double GetSnapVerticalOffset(double verticalOffset, bool floor)
        {
            return verticalOffset;
        }

        /// <summary>Opens the editor of a cell the cell factory allows to edit.</summary>
        public bool StartEditing(int row, int column, bool fullEdit = true, bool focus = true, bool selectAll = false)
        {
            var range = new GridCellRange(row, column);
            if (IsReadOnly || CellFactory == null || !CellFactory.AllowEditing(range))
                return false;
            FinishEditing(false);
            EditorRange = range;
            ActiveEditor = CellFactory.CreateCellEditor(GridCellType.Cell, range);
            if (focus)
                ActiveEditor?.Focus();
            return true;
        }

        /// <summary>Closes the editor; cancelled, the item keeps its values.</summary>
        public bool FinishEditing(bool cancel = false)
        {
            if (ActiveEditor == null)
                return true;
            if (!cancel && ActiveEditor is TextBox box)
                box.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            ActiveEditor = null;
            EditorRange = null;
            return true;
        }

        /// <summary>Closes the editor and ends the edit of its row's item: an editable item commits, or cancels.</summary>
        public bool FinishRowEditing(bool cancel = false, bool force = false)
        {
            int row = EditorRange?.Row ?? -1;
            FinishEditing(cancel);
            if (TryGetRow(row, out var gridRow) && gridRow.DataItem is IEditableObject item)
            {
                if (cancel)
                    item.CancelEdit();
                else
                    item.EndEdit();
            }
            return true;
        }

        /// <summary>The grid's source as a collection that tells of its changes; null when the source tells of none.</summary>
        public INotifyCollectionChanged DataCollection => _observedSource;

        /// <summary>The cell under the mouse (this stand-in lays out no cells, so none).</summary>
        public GridHitTestInfo HitTest(MouseEventArgs e)
        {
            return new GridHitTestInfo(GridCellType.None, -1, -1);
        }

        public void AutoSizeColumns(int start, int end, GridRowColType type)
        {
        }

        public void AutoSizeRows(int start, int end, GridRowColType type)
        {
        }

        /// <summary>Reads the rows again from the source.</summary>
        public void Refresh() => RebuildRows();

        /// <summary>The brush of a selected column header (the row views take it for the rows they mark).</summary>
        public Brush ColumnHeaderSelectedBackground { get; set; }

        public void AutoSizeRows(int start, int end) => AutoSizeRows(start, end, GridRowColType.Cells);

        public void AutoSizeRow(int row)
        {
        }

        /// <summary>Selects a cell (or, when extending, the range from the selection's first cell to it).</summary>
        public void Select(int row, int column, bool scrollIntoView = true, bool extend = false)
        {
            if (row < 0 || column < 0)
                return;
            Selection = extend && _selection != null && _selection.IsValid
                ? new GridCellRange(_selection.Row, _selection.Column, row, column)
                : new GridCellRange(row, column);
        }

        /// <summary>Selects every cell.</summary>
        public void SelectAll()
        {
            if (Rows.Count > 0 && Columns.Count > 0)
                Selection = new GridCellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
        }

        /// <summary>Puts the selected cells on the clipboard as tab-separated text.</summary>
        public virtual void Copy(bool includeColumnHeaders = false, bool includeRowHeaders = false)
        {
            var sel = Selection;
            if (sel == null || !sel.IsValid)
                return;
            var text = new StringBuilder();
            int r0 = Math.Min(sel.Row, sel.Row2), r1 = Math.Max(sel.Row, sel.Row2);
            int c0 = Math.Min(sel.Column, sel.Column2), c1 = Math.Min(Math.Max(sel.Column, sel.Column2), Columns.Count - 1);
            if (includeColumnHeaders)
                text.AppendLine(string.Join("\t", Enumerable.Range(c0, c1 - c0 + 1).Select(c => Columns[c].Header)));
            for (int r = r0; r <= r1 && r < Rows.Count; r++)
            {
                var cells = Enumerable.Range(c0, c1 - c0 + 1).Select(c => Columns[c].GetCellText(GridCellType.Cell, Rows[r]));
                text.AppendLine((includeRowHeaders ? (r + 1) + "\t" : "") + string.Join("\t", cells));
            }
            Clipboard.SetText(text.ToString());
        }

        private static void OnCellFactoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is GridCellFactory factory)
                factory.Grid = (FlexGrid)d;
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (FlexGrid)d;
            if (grid._observedSource != null)
                grid._observedSource.CollectionChanged -= grid.OnSourceCollectionChanged;
            grid._observedSource = e.NewValue as INotifyCollectionChanged;
            if (grid._observedSource != null)
                grid._observedSource.CollectionChanged += grid.OnSourceCollectionChanged;
            grid.RebuildRows();
            grid.ItemsSourceChanged?.Invoke(grid, EventArgs.Empty);
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => RebuildRows();

        private void RebuildRows()
        {
            Rows.Clear();
            foreach (var item in C1.DataCollection.ItemsSourceReader.Items(ItemsSource))
                Rows.Add(new GridRow(item));
            if (_selection != null && _selection.Row >= Rows.Count)
                Selection = null;
        }
    }
}

namespace C1.DataCollection
{
    /// <summary>Reads the items of a grid's source (the rows of a data table come as row views).</summary>
    public static class ItemsSourceReader
    {
        public static System.Collections.Generic.IEnumerable<object> Items(IEnumerable source)
        {
            if (source is System.Data.DataTable table)
                source = table.DefaultView;
            if (source == null)
                yield break;
            foreach (var item in source)
                yield return item;
        }
    }
}
