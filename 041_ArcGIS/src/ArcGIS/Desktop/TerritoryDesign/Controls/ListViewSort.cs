/*
 * Sorting support for a GridView-based ListView through attached properties and an adorner. A
 * header click flips the SortDirection of the clicked GridViewColumnEx and executes the attached
 * SortCommand with that column's GUID. Drawing the glyph is a separate step: when the
 * UpdateColumns value changes, the first column with a direction gets a SortGlyphAdorner on its
 * header. The header last adorned is kept in a private attached property so that its glyph can be
 * removed first. A caller therefore toggles the direction by clicking and then changes
 * UpdateColumns to move the glyph.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    /// <summary>
    /// A plain holder for a property name and an optional direction. A null Direction means no
    /// direction is set.
    /// </summary>
    public class ListViewSortColumInfo
    {
        public string DataPropertyName;
        public ListSortDirection? Direction;
    }

    /// <summary>
    /// Passed to the sort command, identifying the clicked column only by its GUID.
    /// </summary>
    public class SortCommandParameter
    {
        public Guid columnGUID;
    }

    public class ListViewSort
    {
        /// <summary>
        /// GridViewColumnHeader derives from ButtonBase, so header clicks bubble up as
        /// Button.ClickEvent and one handler on the ItemsControl catches all of them.
        /// </summary>
        public static readonly DependencyProperty SortCommandProperty =
          DependencyProperty.RegisterAttached("SortCommand", typeof(ICommand), typeof(ListViewSort),
            new UIPropertyMetadata(null, (o, e) =>
            {
                var listView = o as ItemsControl;
                if (listView != null)
                {
                    // The handler is added or removed only on null-to-command and command-to-null
                    // transitions. Replacing one command with another keeps a single handler,
                    // which reads the current command at click time.
                    if (e.OldValue != null && e.NewValue == null)
                    {
                        listView.RemoveHandler(Button.ClickEvent, new RoutedEventHandler(ColumnHeader_Click));
                    }
                    if (e.OldValue == null && e.NewValue != null)
                    {
                        listView.AddHandler(Button.ClickEvent, new RoutedEventHandler(ColumnHeader_Click));
                    }
                }
            }));

        public static ICommand GetSortCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(SortCommandProperty);
        }

        public static void SetSortCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(SortCommandProperty, value);
        }

        // Using a DependencyProperty as the backing store for UpdateColumns.  This enables animation, styling, binding, etc...
        public static int GetUpdateColumns(DependencyObject obj)
        {
            return (int)obj.GetValue(UpdateColumnsProperty);
        }

        public static void SetUpdateColumns(DependencyObject obj, int value)
        {
            obj.SetValue(UpdateColumnsProperty, value);
        }

        /// <summary>
        /// An int used only as a change trigger, and its value is not read. Each new value re-finds
        /// the sorted column and moves the glyph, while setting the same value again does nothing.
        /// </summary>
        public static readonly DependencyProperty UpdateColumnsProperty =
          DependencyProperty.RegisterAttached("UpdateColumns", typeof(int), typeof(ListViewSort),
            new UIPropertyMetadata(0, (o, e) =>
            {
                ListView listView = o as ListView;
                if (listView?.View is GridView gridView)
                {
                    GridViewColumnEx curSortedColumn = null;
                    // The first column with a direction wins. If no column has one, the result
                    // stays null and the old glyph is only removed.
                    foreach (GridViewColumn column in gridView.Columns)
                    {
                        if (column is GridViewColumnEx sortCol)
                        {
                            if (sortCol.SortDirection.HasValue)
                            {
                                curSortedColumn = sortCol;
                                break;
                            }
                        }
                    }

                    SetupControlSortGlyph(listView, curSortedColumn);
                }
            }));

        // Using a DependencyProperty as the backing store for DataPropertyName.  This enables animation, styling, binding, etc...
        public static string GetDataPropertyName(DependencyObject obj)
        {
            return (string)obj.GetValue(DataPropertyNameProperty);
        }

        public static void SetDataPropertyName(DependencyObject obj, string value)
        {
            obj.SetValue(DataPropertyNameProperty, value);
        }

        public static readonly DependencyProperty DataPropertyNameProperty =
          DependencyProperty.RegisterAttached("DataPropertyName", typeof(string), typeof(ListViewSort),
            new UIPropertyMetadata(null));

        // Using a DependencyProperty as the backing store for ShowSortGlyph.  This enables animation, styling, binding, etc...
        public static bool GetShowSortGlyph(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowSortGlyphProperty);
        }

        public static void SetShowSortGlyph(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowSortGlyphProperty, value);
        }

        /// <summary>
        /// Defaults to true. When false, no new glyph is added, but an existing one is still
        /// removed.
        /// </summary>
        public static readonly DependencyProperty ShowSortGlyphProperty =
          DependencyProperty.RegisterAttached("ShowSortGlyph", typeof(bool), typeof(ListViewSort),
            new UIPropertyMetadata(true));

        // Using a DependencyProperty as the backing store for SortGlyphAscending.  This enables animation, styling, binding, etc...
        public static ImageSource GetSortGlyphAscending(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(SortGlyphAscendingProperty);
        }

        public static void SetSortGlyphAscending(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(SortGlyphAscendingProperty, value);
        }

        /// <summary>
        /// When no image is set, the adorner draws a default triangle.
        /// </summary>
        public static readonly DependencyProperty SortGlyphAscendingProperty =
          DependencyProperty.RegisterAttached("SortGlyphAscending", typeof(ImageSource), typeof(ListViewSort),
            new UIPropertyMetadata(null));

        // Using a DependencyProperty as the backing store for SortGlyphDescending.  This enables animation, styling, binding, etc...
        public static ImageSource GetSortGlyphDescending(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(SortGlyphDescendingProperty);
        }

        public static void SetSortGlyphDescending(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(SortGlyphDescendingProperty, value);
        }

        public static readonly DependencyProperty SortGlyphDescendingProperty =
          DependencyProperty.RegisterAttached("SortGlyphDescending", typeof(ImageSource), typeof(ListViewSort),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Remembers which header carries the glyph so that the next refresh can clear it.
        /// </summary>
        private static readonly DependencyProperty SortedColumnHeaderProperty =
          DependencyProperty.RegisterAttached("SortedColumnHeader", typeof(GridViewColumnHeader), typeof(ListViewSort),
            new UIPropertyMetadata(null));


        private static GridViewColumnHeader GetSortedColumnHeader(DependencyObject obj)
        {
            return (GridViewColumnHeader)obj.GetValue(SortedColumnHeaderProperty);
        }

        private static void SetSortedColumnHeader(DependencyObject obj, GridViewColumnHeader value)
        {
            obj.SetValue(SortedColumnHeaderProperty, value);
        }

        /// <summary>
        /// Clicks that do not come from a header with a column are ignored, as are columns without
        /// a DataPropertyName. The direction cycles null → Ascending → Descending → Ascending and
        /// is set before Execute, so the command can read it from the column. Other columns'
        /// directions are left as they are.
        /// </summary>
        private static void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is GridViewColumnHeader headerClicked && headerClicked.Column != null)
            {
                GridViewColumnEx gvSortCol = headerClicked.Column as GridViewColumnEx;
                if (gvSortCol != null && !string.IsNullOrEmpty(gvSortCol.SortInfo.DataPropertyName))
                {
                    ListView listView = ControlHelpers.GetAncestor<ListView>(headerClicked);
                    if (listView != null)
                    {
                        ICommand command = GetSortCommand(listView);
                        if (command != null)
                        {
                            SortCommandParameter param = new SortCommandParameter();
                            param.columnGUID = gvSortCol.ColumnGUID;
                            // When CanExecute is false, the direction stays unchanged and nothing
                            // runs.
                            if (command.CanExecute(param))
                            {
                                if (!gvSortCol.SortDirection.HasValue)
                                {
                                    gvSortCol.SortDirection = ListSortDirection.Ascending;
                                }
                                else
                                {
                                    // flip the sort direction
                                    if (gvSortCol.SortDirection.Value == ListSortDirection.Ascending)
                                    {
                                        gvSortCol.SortDirection = ListSortDirection.Descending;
                                    }
                                    else if (gvSortCol.SortDirection.Value == ListSortDirection.Descending)
                                    {
                                        gvSortCol.SortDirection = ListSortDirection.Ascending;
                                    }
                                }

                                command.Execute(param);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The remembered header is updated only when a new glyph is actually added. When none is
        /// added, it keeps pointing at the old header, whose glyph has already been removed.
        /// </summary>
        private static void SetupControlSortGlyph(ListView listView,
            GridViewColumnEx curSortedColumn)
        {
            // moving away from this sorted column, move sort glyph
            GridViewColumnHeader curSortedHeader = GetSortedColumnHeader(listView);
            if (curSortedHeader != null)
            {
                RemoveSortGlyph(curSortedHeader);
            }

            if (curSortedColumn != null)
            {
                if (curSortedColumn.SortDirection != null &&
                        GetShowSortGlyph(listView))
                {
                    // New sorted column fond
                    GridViewColumnHeader columnHeader = GetHeader(listView, curSortedColumn.ColumnGUID);
                    if (columnHeader != null)
                    {
                        ListSortDirection direction = curSortedColumn.SortDirection.Value;
                        AddSortGlyph(columnHeader, direction,
                            direction == ListSortDirection.Ascending ? GetSortGlyphAscending(listView) : GetSortGlyphDescending(listView));

                        SetSortedColumnHeader(listView, columnHeader);
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at the direct children of the first GridViewHeaderRowPresenter under the
        /// ListView. It returns null when the header is not in the visual tree, and the glyph is
        /// then skipped.
        /// </summary>
        private static GridViewColumnHeader GetHeader(ListView listView, Guid ColumnGUID)
        {
            if (ControlHelpers.GetDescendantByType(listView, typeof(GridViewHeaderRowPresenter)) is GridViewHeaderRowPresenter headerRowPresenter)
            {
                int count = VisualTreeHelper.GetChildrenCount(headerRowPresenter);
                for (int idx = 0; idx < count; idx++)
                {
                    DependencyObject obj = VisualTreeHelper.GetChild(headerRowPresenter, idx);
                    if (obj is GridViewColumnHeader columnHeader)
                    {
                        if (columnHeader?.Column is GridViewColumnEx gc && gc.ColumnGUID == ColumnGUID)
                            return columnHeader;
                    }
                }
            }
            return null;
        }

        private static void AddSortGlyph(GridViewColumnHeader columnHeader, ListSortDirection direction, ImageSource sortGlyph)
        {
            // A header with no adorner layer above it gets no glyph, without any error.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(columnHeader);
            adornerLayer?.Add(new SortGlyphAdorner(columnHeader, direction, sortGlyph));
        }

        private static void RemoveSortGlyph(GridViewColumnHeader columnHeader)
        {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(columnHeader);
            // Removes only sort glyphs and leaves other adorners on the header in place.
            Adorner[] adorners = adornerLayer?.GetAdorners(columnHeader);
            if (adorners != null)
            {
                foreach (Adorner adorner in adorners)
                {
                    if (adorner is SortGlyphAdorner)
                    {
                        adornerLayer.Remove(adorner);
                    }
                }
            }
        }

        /// <summary>
        /// Draws at a fixed inset from the header's right edge, using ActualWidth and ActualHeight
        /// read at render time, so the glyph follows header resizes.
        /// </summary>
        private class SortGlyphAdorner : Adorner
        {
            private GridViewColumnHeader _columnHeader;
            private ImageSource _sortGlyph;
            public ListSortDirection SortDirection;

            public SortGlyphAdorner(GridViewColumnHeader columnHeader, ListSortDirection direction, ImageSource sortGlyph)
                : base(columnHeader)
            {
                _columnHeader = columnHeader;
                SortDirection = direction;
                _sortGlyph = sortGlyph;
            }

            /// <summary>
            /// Builds a closed triangle 10 px wide and 5 px tall whose left corner sits 13 px from
            /// the header's right edge. For a 100×24 header, x1=87, x2=97, x3=92, y1=9 and y2=14.
            /// Descending keeps the base at y=9 and the apex at 14, so it points down. Ascending
            /// swaps the two, so it points up.
            /// </summary>
            private Geometry GetDefaultGlyph()
            {
                double x1 = _columnHeader.ActualWidth - 13;
                double x2 = x1 + 10;
                double x3 = x1 + 5;
                double y1 = _columnHeader.ActualHeight / 2 - 3;
                double y2 = y1 + 5;

                if (SortDirection == ListSortDirection.Ascending)
                {
                    double tmp = y1;
                    y1 = y2;
                    y2 = tmp;
                }

                PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();
                pathSegmentCollection.Add(new LineSegment(new Point(x2, y1), true));
                pathSegmentCollection.Add(new LineSegment(new Point(x3, y2), true));

                PathFigure pathFigure =
                    new PathFigure(
                        new Point(x1, y1),pathSegmentCollection,
                        true);
                PathFigureCollection pathFigureCollection = new PathFigureCollection();
                pathFigureCollection.Add(pathFigure);

                return new PathGeometry(pathFigureCollection);
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                base.OnRender(drawingContext);

                if (_sortGlyph != null)
                {
                    // A 10×10 image centred vertically at the same inset. For a 24 px high header
                    // it spans y from 7 to 17.
                    double x = _columnHeader.ActualWidth - 13;
                    double y = _columnHeader.ActualHeight / 2 - 5;
                    Rect rect = new Rect(x, y, 10, 10);
                    drawingContext.DrawImage(_sortGlyph, rect);
                }
                else
                {
                    // Default (fall back is to draw a triangle)
                    drawingContext.DrawGeometry(Brushes.LightGray, new Pen(Brushes.Gray, 1.0), GetDefaultGlyph());
                }
            }
        }
    }
}
