/*
 * Produces the filled report sections for one output chunk and hands them out page by page.
 * Measure and Render each return a page enumerator whose Next call prepares the section:
 * FillSection clones it, resolves fields, special values, images, maps, charts, subtables and
 * Flash objects from the chunk's data records, grows rows to measured text height and removes
 * auto-suppressed blank cells and rows. If the section is too tall and its table is a single cell
 * holding a subtable, the subtable's rows are instead copied into a new chunk section for each
 * call until all are placed. The steps pass state through attached report properties: AnalyseTable
 * sets the flags during measuring, while MeasureText and ResolveSubtable set measured heights that
 * FillSection reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.XPath;
using dalraRa.ReportingCoreBase;
using dalraRa.ReportingCoreBase.Svg;
using Image = System.Drawing.Image;

namespace dalraRa.ReportingCore
{
    internal class DynamicContentResolver
    {
        /// <summary>
        /// Measured content height in twips, set by MeasureText and ResolveSubtable; the default 0
        /// means a cell that was never measured cannot make its row grow.
        /// </summary>
        private static readonly ReportProperty ActualContentHeightProperty = ReportProperty.Register("ActualContentHeight", typeof(int), typeof(DynamicContentResolver), 0);
        /// <summary>
        /// Set by AnalyseTable when the table auto-sizes rows or contains a subtable; FillSection
        /// then grows rows to measured heights.
        /// </summary>
        private static readonly ReportProperty CanGrowProperty = ReportProperty.Register("CanGrow", typeof(bool), typeof(DynamicContentResolver), Boxes.False);
        /// <summary>
        /// Set only for a one-by-one table whose single cell holds a subtable, the one shape
        /// StartSplitting can split across pages.
        /// </summary>
        private static readonly ReportProperty IsSplittableProperty = ReportProperty.Register("IsSplittable", typeof(bool), typeof(DynamicContentResolver), Boxes.False);
        /// <summary>
        /// Set when any visible cell is AutoSuppress; FillSection then runs AutoSuppress and
        /// subtracts the removed height from the section.
        /// </summary>
        private static readonly ReportProperty HasSuppressionProperty = ReportProperty.Register("HasSuppression", typeof(bool), typeof(DynamicContentResolver), Boxes.False);
        /// <summary>
        /// Set when a row consists entirely of AutoSuppress cells or the table has a subtable, so
        /// MeasureEnumerator fills the section rather than measuring the bare template.
        /// </summary>
        private static readonly ReportProperty HasSuppressedRowsProperty = ReportProperty.Register("HasSuppressedRows", typeof(bool), typeof(DynamicContentResolver), Boxes.False);
        /// <summary>
        /// Holds the variable values and data rows that ResolveSwfObject gathers for a Flash
        /// object.
        /// </summary>
        private static readonly ReportProperty SwfObjectDataProperty = ReportProperty.Register("SwfObjectData", typeof(SwfObjectData), typeof(DynamicContentResolver), null);

        /// <summary>
        /// Returns null for an object that ResolveSwfObject has not processed, because the property
        /// is registered with a null default.
        /// </summary>
        internal static SwfObjectData GetSwfObjectData(SwfObject obj)
        {
            return (SwfObjectData)obj.GetValue(SwfObjectDataProperty);
        }

        private static void SetSwfObjectData(SwfObject obj, SwfObjectData data)
        {
            obj.SetValue(SwfObjectDataProperty, data);
        }

        private static int GetActualContentHeight(TableCell cell)
        {
            return (int)cell.GetValue(ActualContentHeightProperty);
        }

        private static void SetActualContentHeight(TableCell cell, int value)
        {
            cell.SetValue(ActualContentHeightProperty, value);
        }

        private static bool GetCanGrow(Table table)
        {
            return (bool)table.GetValue(CanGrowProperty);
        }

        private static void SetCanGrow(Table table, bool value)
        {
            table.SetValue(CanGrowProperty, Boxes.Box(value));
        }

        private static bool GetIsSplittable(ReportElement element)
        {
            return (bool)element.GetValue(IsSplittableProperty);
        }

        private static void SetIsSplittable(ReportElement element, bool value)
        {
            element.SetValue(IsSplittableProperty, Boxes.Box(value));
        }

        private static bool GetHasSuppression(ReportElement element)
        {
            return (bool)element.GetValue(HasSuppressionProperty);
        }

        private static void SetHasSuppression(ReportElement element, bool value)
        {
            element.SetValue(HasSuppressionProperty, Boxes.Box(value));
        }

        private static bool GetHasSuppressedRows(ReportElement element)
        {
            return (bool)element.GetValue(HasSuppressedRowsProperty);
        }

        private static void SetHasSuppressedRows(ReportElement element, bool value)
        {
            element.SetValue(HasSuppressedRowsProperty, Boxes.Box(value));
        }

        /// <summary>
        /// Source of report variables, data tables, culture, currency format and titles used while
        /// resolving content.
        /// </summary>
        private ReportDataSource data;
        /// <summary>
        /// Supplies the page number and page count for page-number fields.
        /// </summary>
        private Renderer renderer;
        /// <summary>
        /// GetImageSize is the loader passed to the cache; ScaleImage reads each image's natural
        /// size through the cache indexer.
        /// </summary>
        private Cache<FileSource, Size> imageCache = new Cache<FileSource, Size>(GetImageSize);

        public DynamicContentResolver(ReportDataSource data, Renderer renderer)
        {
            this.data = data;
            this.renderer = renderer;
        }

        /// <summary>
        /// Returns the natural size of an image file in twips, choosing the parser from how the
        /// file name ends: SVG, a JSON web map, or any other file as a raster image.
        /// </summary>
        private static Size GetImageSize(FileSource source)
        {
            using (Stream stream = source.Directory.OpenRead(source.FileName))
            {
                if (source.FileName.EndsWith("svg", StringComparison.OrdinalIgnoreCase))
                {
                    SvgParser parser = new SvgParser(stream);

                    SizeD svgSize = parser.GetSvgSize();
                    // If the SVG gives no usable width or height, its viewBox rectangle is used
                    // for both dimensions.
                    if (svgSize.Width == 0 || svgSize.Height == 0)
                        svgSize = parser.GetViewBoxRect();

                    return new Size(Twips.FromPx(svgSize.Width), Twips.FromPx(svgSize.Height));
                }

                if (source.FileName.EndsWith("json", StringComparison.OrdinalIgnoreCase))
                {
                    return WebMapUtils.GetWebMapSize(source);
                }

                // Pixels are converted to twips through the image's DPI, 1440 twips to an inch;
                // for example, 300 px at 96 dpi gives 300 * 1440 / 96 = 4500 twips.
                using (Image image = Image.FromStream(stream))
                    return new Size(image.Width * 1440 / (int)image.HorizontalResolution, image.Height * 1440 / (int)image.VerticalResolution);
            }
        }

        /// <summary>
        /// Measuring copies only row layout into split chunks (FillContent is false), which is
        /// enough to compute heights.
        /// </summary>
        public PageEnumerator Measure(OutputChunk chunk)
        {
            return new MeasureEnumerator(this, chunk);
        }

        /// <summary>
        /// Rendering fills every section and copies cell content into each split chunk.
        /// </summary>
        public PageEnumerator Render(OutputChunk chunk)
        {
            return new RenderEnumerator(this, chunk);
        }

        /// <summary>
        /// Page state machine shared by measuring and rendering. The first Next prepares the
        /// section and either returns it, defers it to the following call, or begins splitting.
        /// Each later call either places the deferred section or builds the next split chunk.
        /// </summary>
        private abstract class SectionSplitEnumerator : PageEnumerator
        {
            /// <summary>
            /// Section built by the first Next, kept so a deferred section can be returned by the
            /// second call.
            /// </summary>
            private Section currentSection;
            /// <summary>
            /// Index of the next row of the split source table that has not been placed on a page.
            /// </summary>
            private int splitRowIndex;
            /// <summary>
            /// True when the last chunk received no rows, which lets the next chunk take an
            /// oversized row so the split always moves forward.
            /// </summary>
            private bool previousChunkEmpty;
            /// <summary>
            /// The inner subtable whose rows are spread over the split chunks.
            /// </summary>
            private Table splitSourceTable;
            protected abstract bool FillContent { get; }

            public SectionSplitEnumerator(DynamicContentResolver resolver, OutputChunk chunk)
            {
                Resolver = resolver;
                Chunk = chunk;
            }

            protected OutputChunk Chunk { get; private set; }
            protected DynamicContentResolver Resolver { get; private set; }
            /// <summary>
            /// Set only by StartSplitting and never cleared, so every later Next call continues the
            /// split.
            /// </summary>
            protected bool Splitting { get; private set; }

            /// <summary>
            /// Next calls this only on its first call; an implementation may call StartSplitting,
            /// which sets Current and MorePages itself.
            /// </summary>
            protected abstract Section PrepareSection(int freeSpaceOnPage);

            private bool initialState = true;

            /// <summary>
            /// Callers pass the space left on the current page and read Current and MorePages after
            /// each call.
            /// </summary>
            public override void Next(int freeSpaceOnPage)
            {
                if (initialState)
                {
                    initialState = false;
                    currentSection = PrepareSection(freeSpaceOnPage);
                    // StartSplitting has already set Current and MorePages for the first page.
                    if (Splitting)
                        return;

                    if (currentSection.Height <= freeSpaceOnPage)
                    {
                        MorePages = false;
                        Current = currentSection;
                    }
                    else
                    {
                        // Asking for another page with no content defers the whole section; the
                        // second call then returns it whether or not it fits.
                        MorePages = true;
                        Current = null;
                    }
                }
                else
                {
                    // Each later call starts from an empty chunk built from the source table's
                    // column layout.
                    if (Splitting)
                        AddRows(freeSpaceOnPage, CreateSplitChunk(splitSourceTable));
                    else
                    {
                        MorePages = false;
                        Current = currentSection;
                    }
                }
            }

            /// <summary>
            /// Splits only when the section is taller than the free space and its table is flagged
            /// splittable; otherwise it leaves the enumerator state unchanged.
            /// </summary>
            protected void StartSplitting(Section renderedSection, int freeSpaceOnPage)
            {
                Table renderedTable = renderedSection.Table;

                if (renderedSection.Height > freeSpaceOnPage && GetIsSplittable(renderedTable))
                {
                    Splitting = true;

                    splitSourceTable = renderedTable;
                    // Only a table made of a single cell can be split; any other shape throws
                    // NotSupportedException.
                    if (splitSourceTable.RowCount > 1 || splitSourceTable.ColumnCount > 1)
                        throw new NotSupportedException();

                    // The cell's subtable has already been expanded by FillSection, so its rows
                    // are the data rows to be distributed; it is aligned with the outer table's
                    // left edge.
                    splitSourceTable = ((SubtableObject)splitSourceTable[0, 0].Content).Subtable;
                    splitSourceTable.Left = renderedSection.Table.Left;

                    Section splitChunk = CreateSplitChunk(splitSourceTable);
                    // Only the first chunk inherits the outer table's top position.
                    splitChunk.Table.Top = renderedSection.Table.Top;

                    splitRowIndex = 0;

                    AddRows(freeSpaceOnPage, splitChunk);
                }
            }

            private void AddRows(int freeSpaceOnPage, Section splitChunk)
            {
                // Rows are added while they fit. If a single row is taller than the free space, it
                // is not added; that call returns an empty chunk with MorePages still true, and the
                // next chunk then takes that row even though it does not fit.
                while (splitRowIndex < splitSourceTable.RowCount && (splitChunk.Height + splitSourceTable.Rows[splitRowIndex].Height <= freeSpaceOnPage || (previousChunkEmpty && splitChunk.Table.Rows.Count == 0)))
                {
                    AddRowToChunk(splitChunk.Table, splitSourceTable, splitRowIndex);
                    splitRowIndex++;
                }

                // MorePages stays true while any source row is still unplaced.
                previousChunkEmpty = splitChunk.Table.Rows.Count == 0;
                MorePages = splitRowIndex < splitSourceTable.RowCount;
                Current = splitChunk;
            }

            /// <summary>
            /// Builds an empty section with the template's context, zero height, and a table whose
            /// column count, column settings and left position match the source table; rows are
            /// added later.
            /// </summary>
            private Section CreateSplitChunk(Table table)
            {
                Section chunk = new Section();
                chunk.CopyContextFrom(table.ReportTemplate);
                chunk.Height = 0;


                Table chunkTable = new Table();
                chunk.Table = chunkTable;

                int columnCount = table.ColumnCount;
                chunkTable.ColumnCount = columnCount;

                for (int i = 0; i < columnCount; i++)
                    chunkTable.Columns[i].CopyFrom(table.Columns[i]);

                chunkTable.Left = table.Left;

                return chunk;
            }

            /// <summary>
            /// Appends a copy of one source row; cell contents are copied as well only when
            /// FillContent is true.
            /// </summary>
            private void AddRowToChunk(Table chunkTable, Table sourceTable, int rowIndex)
            {
                TableRow row = new TableRow();
                row.CopyFrom(sourceTable.Rows[rowIndex]);
                chunkTable.Rows.Add(row);
                int chunkRowIndex = chunkTable.Rows.Count - 1;

                if (FillContent)
                {
                    for (int j = 0; j < chunkTable.ColumnCount; j++)
                        chunkTable[j, chunkRowIndex].CopyFrom(sourceTable[j, rowIndex]);
                }
            }
        }

        /// <summary>
        /// Measures the height of a chunk's section without keeping cell content in split chunks.
        /// </summary>
        private class MeasureEnumerator : SectionSplitEnumerator
        {
            public MeasureEnumerator(DynamicContentResolver resolver, OutputChunk chunk) : base(resolver, chunk) { }

            protected override bool FillContent => false;

            /// <summary>
            /// Analyses the template table first so its flags are set, then fills a copy only when
            /// rows may grow or disappear; otherwise the template section and its height are used
            /// as they are.
            /// </summary>
            protected override Section PrepareSection(int freeSpaceOnPage)
            {
                Section section = Chunk.Section;
                Table table = section.Table;

                AnalyseTable(table);
                if (table != null)
                {
                    if (GetCanGrow(table) || GetHasSuppressedRows(table))
                    {
                        Section filledSection = Resolver.FillSection(section, Chunk.Data);
                        StartSplitting(filledSection, freeSpaceOnPage);

                        return filledSection;
                    }
                }

                return section;
            }

            /// <summary>
            /// Sets flags on the table in one pass over every cell that is not MergedUnder. The
            /// flags are only ever set to true, never cleared; for example, a one-by-one table
            /// holding a subtable ends up splittable, growable and marked as having suppressed
            /// rows.
            /// </summary>
            private static void AnalyseTable(Table table)
            {
                if (table == null)
                    return;

                bool containsSubtable = false;
                bool containsAutoSuppress = false;
                bool containsSuppressedRows = false;

                int columnCount = table.ColumnCount;
                int rowCount = table.RowCount;

                for (int i = 0; i < rowCount; i++)
                {
                    // A row whose cells are all MergedUnder keeps this true and still counts as a
                    // suppressed row.
                    bool allRowCellsAutoSuppress = true;

                    for (int j = 0; j < columnCount; j++)
                    {
                        if (table.GetMergeState(j, i) != MergeState.MergedUnder)
                        {
                            TableCell cell = table[j, i];

                            if (cell.Content is SubtableObject)
                            {
                                containsSubtable = true;
                                // A subtable also marks suppressed rows, which forces
                                // MeasureEnumerator to fill the section so the subtable is
                                // expanded before measuring.
                                containsSuppressedRows = true;
                            }

                            if (cell.AutoSuppress)
                                containsAutoSuppress = true;
                            else
                                allRowCellsAutoSuppress = false;
                        }
                    }

                    if (allRowCellsAutoSuppress)
                        containsSuppressedRows = true;
                }

                if (containsSubtable && table.RowCount == 1 && table.ColumnCount == 1)
                    SetIsSplittable(table, true);

                if (table.AutoSizeRows || containsSubtable)
                    SetCanGrow(table, true);

                if (containsAutoSuppress)
                    SetHasSuppression(table, true);

                if (containsSuppressedRows)
                    SetHasSuppressedRows(table, true);
            }
        }

        /// <summary>
        /// Renders a chunk's section with content filled, copying cell contents into any split
        /// chunks.
        /// </summary>
        private class RenderEnumerator : SectionSplitEnumerator
        {
            public RenderEnumerator(DynamicContentResolver resolver, OutputChunk chunk) : base(resolver, chunk) { }

            protected override bool FillContent => true;

            /// <summary>
            /// RenderEnumerator does not analyse the table itself, so the flags FillSection reads
            /// come only from earlier analysis.
            /// </summary>
            protected override Section PrepareSection(int freeSpaceOnPage)
            {
                Section section = Resolver.FillSection(Chunk.Section, Chunk.Data);
                Table table = section.Table;

                if (table != null)
                {
                    // Only when the alternation index is 1 does the table-wide override style
                    // become the alternating style; other indexes leave the style unchanged.
                    if (Chunk.AlternationIndex == 1)
                    {
                        string alternatingStyle = table.AlternatingStyle;
                        if (alternatingStyle != null)
                            table.SetValue(StyledElement.OverrideStyleProperty, alternatingStyle);
                    }

                    // Called whenever there is a table; StartSplitting itself decides whether the
                    // section needs splitting.
                    StartSplitting(section, freeSpaceOnPage);
                }

                return section;
            }
        }

        /// <summary>
        /// Resolves all dynamic content for one chunk and returns the filled section; every change
        /// below is made to the object returned by ContextClone, not to the section passed in.
        /// </summary>
        private Section FillSection(Section section, DataRecord[] rows)
        {
            section = (Section)section.ContextClone();

            // Resolve floating images
            ResolveFloatingImages(section, rows);

            Table table = section.Table;

            if (table == null)
                return section;

            // A matrix has its fixed columns followed by ringCount groups of dynamicColumnCount
            // columns. Each data row fills one group, and the table is then treated as TablixRows.
            if (table.Type == TableType.Matrix)
            {
                table.Type = TableType.TablixRows;

                int rowCount = table.RowCount;
                int fixedColumnCount = table.FixedColumnCount;
                int dynamicColumnCount = table.DynamicColumnCount;
                int ringCount = table.RingCount;
                // Groups are filled from the right: with 4 rings and 2 rows, rings 0 and 1 get
                // index -2 and -1 and are emptied, while rings 2 and 3 get rows[0] and rows[1].
                // With 6 rows and 4 rings, rows[4] and rows[5] fill no group.
                int ringsWithValue = Math.Min(ringCount, rows.Length);

                // Each ring cell is resolved against a single-record array, so sums and row counts
                // in a ring see only that one row.
                DataRecord[][] ringValues = new DataRecord[ringsWithValue][];
                for (int i = 0; i < ringsWithValue; i++)
                    ringValues[i] = new DataRecord[] { rows[i] };

                for (int i = 0; i < rowCount; i++)
                {
                    int j;

                    // Fixed columns are resolved against all of the chunk's rows.
                    for (j = 0; j < fixedColumnCount; j++)
                    {
                        if (table.GetMergeState(j, i) != MergeState.MergedUnder)
                            ResolveGeneralCellContent(table[j, i], rows);
                    }

                    for (int r = 0; r < ringCount; r++)
                    {
                        int rowValueIndex = r - (ringCount - ringsWithValue);
                        for (int c = 0; c < dynamicColumnCount; c++)
                        {
                            // j continues from the fixed columns and moves past one column per
                            // dynamic column, so every dynamic column of every ring is visited in
                            // order.
                            if (table.GetMergeState(j, i) != MergeState.MergedUnder)
                            {
                                if (rowValueIndex < 0)
                                    table[j, i].Content = null;
                                else
                                    ResolveGeneralCellContent(table[j, i], ringValues[rowValueIndex]);
                            }
                            j++;
                        }
                    }
                }
            }
            else
            {
                // Tables that are not matrices resolve every cell against all rows.
                foreach (TableCell cell in table)
                    ResolveGeneralCellContent(cell, rows);
            }

            if (GetCanGrow(table))
            {
                // Cells are sorted by row span, single-row cells first. Each cell whose measured
                // height exceeds its size adds the excess to its own row; for example, measured
                // 500 against a size of 300 adds 200. The query is deferred, so each delta is
                // computed just before it is applied, after earlier cells have already grown their
                // rows.
                var grownCellsByRowSpan = from cell in table.OrderBy(
                                                cell => cell.RowSpan)
                                          let delta = GetActualContentHeight(cell) - cell.Size.Height
                                          where delta > 0
                                          select new { Cell = cell, Delta = delta };

                foreach (var cell in grownCellsByRowSpan)
                    table.Rows[cell.Cell.RowIndex].Height += cell.Delta;
            }

			if (GetHasSuppression(table))
			{
				// Only whole removed rows reduce the height; moving cells up inside a column
				// leaves row heights unchanged.
				int suppressedHeight = AutoSuppress(table);
				if (suppressedHeight > 0)
					section.Height -= suppressedHeight;
			}

            return section;
        }

        /// <summary>
        /// Removes blank AutoSuppress cells and returns the total height of rows removed
        /// completely. In each row, columns whose visible cell is AutoSuppress and blank are
        /// marked. If every column is marked, the row is deleted and the loop index steps back.
        /// Otherwise, in each marked column, the contents of the cells below move up one row and
        /// the bottom cell is left empty.
        /// </summary>
        private int AutoSuppress(Table table)
        {
            int totalHeightDecrement = 0;

            int columnCount = table.ColumnCount;
            int rowCount = table.RowCount;
            BitArray suppressedRowColumns = new BitArray(columnCount);

            for (int i = 0; i < rowCount; i++)
            {
                TableRow row = table.Rows[i];

				// Suppress columns.
				for (int j = 0; j < columnCount; j++)
                {
                    if (table.GetMergeState(j, i) != MergeState.MergedUnder)
                    {
                        TableCell cell = table[j, i];
                        if (cell.AutoSuppress && CanSuppressCell(cell))
                            suppressedRowColumns[j] = true;
					}
                }

                bool entireRowSuppressed = true;
                foreach (bool suppressed in suppressedRowColumns)
                {
                    if (!suppressed)
                        entireRowSuppressed = false;
                }

                if (entireRowSuppressed)
                {
                    totalHeightDecrement += row.Height;
                    table.Rows.RemoveAt(i);
                    i--;
                    rowCount--;
                }
                else
                {
                    // Shift cells up.
                    for (int j = 0; j < columnCount; j++)
                    {
                        if (suppressedRowColumns[j])
                        {
                            // Only Content moves; styles and other cell properties stay with their
                            // rows. The content moved into the current row is not checked again,
                            // because the loop continues with the next row.
                            for (int subIndex = i + 1; subIndex < rowCount; subIndex++)
                            {
                                TableCell previousCell = table[j, subIndex];
                                Content content = previousCell.Content;
                                previousCell.Content = null;

                                table[j, subIndex - 1].Content = content;
                            }
                        }
                    }
                }

                // The marks apply to one row only.
                suppressedRowColumns.SetAll(false);
            }

            return totalHeightDecrement;
        }

        /// <summary>
        /// A cell counts as blank when it has no content, or holds text whose inlines are all
        /// TextRuns with only whitespace; a text object with no inlines is blank too. Any other
        /// content makes the cell non-blank.
        /// </summary>
        private bool CanSuppressCell(TableCell cell)
        {
            Content content = cell.Content;
            if (content is TextObject)
            {
                foreach (TextInline inline in ((TextObject)content).Inlines)
                {
                    if (!(inline is TextRun) || !string.IsNullOrWhiteSpace(((TextRun)inline).Text))
                        return false;
                }

                return true;
            }

            return content == null;
        }

        /// <summary>
        /// Walks the list backwards so RemoveAt does not shift elements that are still to be
        /// visited. Elements resolving to null, and images that cannot be scaled, are removed; a
        /// non-null result is not written back into the list.
        /// </summary>
        private void ResolveFloatingImages(Section section, DataRecord[] rows)
        {
            IList<FloatingElement> floatingElements = section.Objects;
            for (int i = floatingElements.Count - 1; i >= 0; i--)
            {
                var element = floatingElements[i];

                var result = (FloatingElement)ResolveDynamicContent(element, rows);
                if (result is ImageObject && !ScaleImage((ImageObject)result))
                    result = null;

                if (result == null)
                    floatingElements.RemoveAt(i);
            }
        }

        /// <summary>
        /// Applies the cell's dynamic setters and then its content's. The cell takes any
        /// replacement object; images are scaled or dropped, and text is measured only when the
        /// owning table auto-sizes rows, which records the ActualContentHeight that FillSection
        /// uses.
        /// </summary>
        private void ResolveGeneralCellContent(TableCell cell, DataRecord[] rows)
        {
            cell.ApplyDynamicSetters(data, rows);

            Content content = cell.Content;
            Content result = ResolveDynamicContent(content, rows);

            if (content != result)
                cell.Content = result;

            if (result is ImageObject)
            {
                if (!ScaleImage((ImageObject)result))
                    cell.Content = null;
            }
            else if (result is TextObject && cell.Table.AutoSizeRows)
                MeasureText(cell);
        }

        /// <summary>
        /// Dispatches on content type. Text and subtables are changed in place and the same object
        /// is returned; the other handled types may return a new object or null, and null means the
        /// content is dropped. Types with no case are returned unchanged after their setters run.
        /// </summary>
        private Content ResolveDynamicContent(Content content, DataRecord[] rows)
        {
            if (content == null)
                return null;

            content.ApplyDynamicSetters(data, rows);

            switch (content.ContentType)
            {
                case ContentType.Text:
                    ResolveInlines(((TextObject)content).Inlines, rows);
                    break;

                case ContentType.Field:
                    return ResolveFieldObject((FieldObject)content, rows);

                case ContentType.SpecialField:
                case ContentType.Now:
                case ContentType.ReportVariable:
                case ContentType.RowCount:
                case ContentType.PageNumber:
                case ContentType.Title:
                case ContentType.Subtitle:
                case ContentType.Subtitle2:
                    return ResolveSpecialObject((SpecialObject)content, rows);
                case ContentType.Image:
                    return ResolveImageObject((ImageObject)content);

                case ContentType.MapImage:
                    return ResolveMapImage((MapImageObject)content, rows);

                case ContentType.Chart:
                    return ResolveChartObject((ChartObject)content, rows);

                case ContentType.Subtable:
                    ResolveSubtable((SubtableObject)content);
                    break;

                case ContentType.Swf:
                    return ResolveSwfObject((SwfObject)content, rows);
            }

            return content;
        }

        /// <summary>
        /// Measures wrapped text in pixels on a one-pixel bitmap. The width is fixed to the cell's
        /// width and the height is left unbounded (0); the result is stored in twips as the cell's
        /// ActualContentHeight.
        /// </summary>
        private void MeasureText(TableCell cell)
        {
            TextObject textContent = (TextObject)cell.Content;
            SizeF constraintSize = new SizeF((float)Twips.ToPx(cell.Size.Width), 0);

            SizeF measuredSize;
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (FontFamily fontFamily = FontFamily.Families.FirstOrDefault(
                       f => f.Name == cell.FontFamily) ?? new FontFamily("Verdana"))
            using (Font font = new Font(fontFamily, cell.FontSize, textContent.StyleFlags))
            {
                g.PageUnit = GraphicsUnit.Pixel;
			
                measuredSize = g.MeasureString(textContent.MultiLineText,
                                               font,
                                               constraintSize,
                                               DrawingUtils.GetStringFormat(textContent.Text));
            }

			int height = Twips.FromPx(measuredSize.Height);
            SetActualContentHeight(cell, height);
        }

        /// <summary>
        /// An image without a source resolves to null and is dropped.
        /// </summary>
        private ImageObject ResolveImageObject(ImageObject imageObject)
        {
            if (imageObject.Source == null)
                return null;

            return imageObject;
        }

        /// <summary>
        /// Fits an image to its requested size and its cell while keeping the aspect ratio; returns
        /// false, so the caller drops the image, when there is no source or the file is not in its
        /// directory. For example, a 2000x1000 image with no requested size in a 1000x1000 cell
        /// gets targets 1000 and 1000, scale min(0.5, 1) = 0.5, and becomes 1000x500.
        /// </summary>
        private bool ScaleImage(ImageObject imageObject)
        {
            FileSource source = imageObject.Source;
            if (source == null)
                return false;

            if (source.Directory.Contains(source.FileName))
            {
                Size size = imageCache[source];

                // A requested dimension of 0 means using the natural dimension.
                int width = imageObject.Width == 0 ? size.Width : imageObject.Width;
                int height = imageObject.Height == 0 ? size.Height : imageObject.Height;

                TableCell cell = imageObject.Parent as TableCell;
                if (cell != null)
                {
                    Size cellSize = cell.Size;
                    width = Math.Min(cellSize.Width, width);
                    height = Math.Min(cellSize.Height, height);
                }

                // A natural dimension of 0 is replaced by its target, so that ratio becomes 1.
                if (size.Width == 0)
                    size.Width = width;
                if (size.Height == 0)
                    size.Height = height;


                double scale = Math.Min((double)width / size.Width, (double)height / size.Height);

                imageObject.Width = (int)(size.Width * scale);
                imageObject.Height = (int)(size.Height * scale);

                return true;
            }

            return false;
        }

        /// <summary>
        /// A text run is wrapped in a new text object, an inline container gives up its content,
        /// and any other inline kind clears the cell.
        /// </summary>
        private void SetInlineAsContent(TableCell cell, TextInline inline)
        {
            if (inline is TextRun)
            {
                var content = new TextObject();
                content.Inlines.Add(inline);
                cell.Content = content;
            }
            else if (inline is InlineContainer)
                cell.Content = ((InlineContainer)inline).Content;
            else
                cell.Content = null;
        }

        /// <summary>
        /// A chart with no data rows is dropped; otherwise the rows and report variables are
        /// attached as properties that ChartRenderer reads.
        /// </summary>
        private Content ResolveChartObject(ChartObject chartObject, DataRecord[] rows)
        {
            if (rows.Length == 0)
                return null;

            chartObject.SetValue(ChartRenderer.DataProperty, rows);
            chartObject.SetValue(ChartRenderer.ReportVariablesProperty, data.Variables);

            return chartObject;
        }

        /// <summary>
        /// Descends into inline containers and hyperlinks; other inlines are left unchanged.
        /// </summary>
        private void ResolveInlines(IEnumerable<TextInline> inlines, DataRecord[] rows)
        {
            foreach (TextInline inline in inlines)
            {
                if (inline is InlineContainer)
                {
                    InlineContainer container = (InlineContainer)inline;
                    Content content = ResolveDynamicContent(container.Content, rows);

                    container.Content = content;
                    // The container takes whatever the resolution returns, including null, and is
                    // emptied if an image cannot be scaled.
                    if (content is ImageObject && !ScaleImage((ImageObject)content))
                        container.Content = null;
                }
                else if (inline is HyperlinkObject)
                    ResolveHyperlink((HyperlinkObject)inline, rows);
            }
        }

        /// <summary>
        /// Resolves the link's own inlines first and then its URL. A missing report variable yields
        /// an empty URL, and URL sources other than these two cases leave Url untouched.
        /// </summary>
        private void ResolveHyperlink(HyperlinkObject h, DataRecord[] rows)
        {
            ResolveInlines(h.Inlines, rows);
            switch (h.UrlSource)
            {
                case HyperlinkUrlSource.ReportVariable:
                    string url = null;
                    data.Variables.TryGetValue(h.UrlVariable, out url);
                    h.Url = url ?? "";
                    break;

                case HyperlinkUrlSource.ReportData:
                    // The URL is always taken from the first row; with no rows it is empty.
                    h.Url = rows.Length > 0 ? Convert.ToString(rows[0].GetValue(h.UrlField)) : "";
                    break;
            }
        }

        /// <summary>
        /// Builds an image from the map's data table, looking for an ImageData column on the first
        /// row and then an ImagePath column; if neither exists, or no row has image info, the map
        /// is dropped.
        /// </summary>
        private ImageObject ResolveMapImage(MapImageObject mapImage, DataRecord[] rows)
        {
            if (rows.Length == 0)
                return null;

            DataRecord row = rows[0];

            FieldReference field = new FieldReference(mapImage.DataTable, "ImageData");
            if (!row.HasColumn(field))
            {
                field.Name = "ImagePath";
                if (!row.HasColumn(field))
                    return null;
            }

            ImageObject image = new ImageObject();
            image.CopyFrom(mapImage);

            // The first row with non-null image info supplies the file source.
            ImageInfo info = (ImageInfo)row.GetValue(field);
            if (info == null)
            {
                for (int i = 1; i < rows.Length; i++)
                {
                    info = (ImageInfo)rows[i].GetValue(field);
                    if (info != null)
                        break;
                }
            }

            // If every row has a null ImageInfo, the map is dropped.
            if (info == null)
                return null;

            image.Source = info.FileSource;

            // Size taken from the image info fills only dimensions the map left at 0.
            if (image.Width == 0)
                image.Width = info.ImageWidth;

            if (image.Height == 0)
                image.Height = info.ImageHeight;

            return image;
        }

        /// <summary>
        /// Returns null for no rows or a null value. A fixed Value is used as text; otherwise the
        /// value comes from the script if there is one, or from the field. NaN becomes the
        /// localized not-available text. Numbers become a formatted NumericRun, text a TextObject,
        /// and files an ImageObject; any other data type gives null.
        /// </summary>
        private Content ResolveFieldObject(FieldObject fieldObject, DataRecord[] rows)
        {
            if (rows.Length == 0)
                return null;

            object value = fieldObject.Value;
            DataType valueType;

            if (value == null)
            {
                string script = fieldObject.Script;
                if (script != null)
                    GetValueFromScript(script, fieldObject.SummaryType, rows, out value, out valueType);
                else
                    GetValueFromField(fieldObject.Field, fieldObject.SummaryType, rows, out value, out valueType);
            }
            else
                valueType = DataType.Text;

            if (value == null)
                return null;

            if ((value is double) && double.IsNaN((double)value))
            {
                // A NaN result, such as one from a summed double field, is shown as text instead
                // of a number.
                value = res.localization.IDS_NOT_AVAILABLE_STRING;
                valueType = DataType.Text;
            }

            switch (valueType)
            {
                case DataType.Double:
                case DataType.Integer:
                    NumericRun numericRun = new NumericRun();
                    numericRun.Value = value;
                    numericRun.Format = ResolveFormat(fieldObject.Format);

                    TextObject content = new TextObject();
                    content.Inlines.Add(numericRun);
                    return content;

                case DataType.Text:
                    return new TextObject() { Text = (string)value };

                case DataType.File:
                    ImageObject imageObject = new ImageObject();
                    imageObject.CopyFrom(fieldObject);
                    if (value is ImageInfo)
                        imageObject.Source = (value as ImageInfo).FileSource;
                    else
					    imageObject.Source = (FileSource)value;
					return imageObject;
			}

            return null;
        }

        /// <summary>
        /// The column is looked up on the first row only, and a missing column gives a null value.
        /// Sum applies only with more than one row, and non-numeric columns throw. Otherwise
        /// StartValue takes the first row and every other case takes the last row. For example,
        /// with Integer values 5, 7, 9, Sum gives 21, StartValue gives 5 and any other summary
        /// gives 9.
        /// </summary>
        private static void GetValueFromField(FieldReference field, SummaryType summaryType, DataRecord[] rows, out object value, out DataType valueType)
        {
            ReportDataColumn column = rows[0].GetColumn(field);
            if (column == null)
            {
                value = null;
                valueType = DataType.Text;
                return;
            }

            valueType = column.Type;

            if (summaryType == SummaryType.Sum && rows.Length > 1)
            {
                switch (valueType)
                {
                    case DataType.Double:
                        value = Sum<double>(field, rows);
                        return;

                    case DataType.Integer:
                        value = Sum<int>(field, rows);
                        return;

                    default:
                        throw new InvalidOperationException("Cannot sum non-numeric types");
                }
            }

            DataRecord row;
            if (summaryType == SummaryType.StartValue)
                row = rows[0];
            else
                row = rows[rows.Length - 1];

            value = row.GetValue(field);
        }

        /// <summary>
        /// Reads four comma-separated arguments between the first "(" and the next ")", ignoring
        /// the text before the parenthesis. Bracketed arguments are field references resolved with
        /// the same summary type; the others must parse as numbers. Any parse failure leaves an
        /// empty text value, and success yields a Double percentage.
        /// </summary>
        private static void GetValueFromScript(string script, SummaryType summaryType, DataRecord[] rows, out object value, out DataType valueType)
        {
            value = "";
            valueType = DataType.Text;

            int start = script.IndexOf("(", StringComparison.Ordinal);
            if (start < 0)
                return;
            int end = script.IndexOf(")", start, StringComparison.Ordinal);
            if (end < 0)
                return;
            string[] parts = script.Substring(start + 1, end - start - 1).Split(',');
            if (parts.Length != 4)
                return;

            object[] arguments = new object[4];

            for (int i = 0; i < 4; ++i)
            {
                string part = parts[i].Trim();

                if (part.StartsWith("[", StringComparison.Ordinal))
                {
                    object itemValue;
                    DataType itemValueType;
                    // The brackets are removed before the reference is parsed.
                    GetValueFromField(FieldReference.Parse(part.Substring(1).TrimEnd(']')), summaryType, rows, out itemValue, out itemValueType);
                    arguments[i] = itemValue;
                }
                else
                {
                    double doubleValue;
                    if (!Utilities.TryParse(part, out doubleValue))
                        return;
                    arguments[i] = doubleValue;
                }
            }

            // A null field value converts to 0 here.
            value = Percent(
                Convert.ToDouble(arguments[0]), Convert.ToInt32(arguments[1]),
                Convert.ToDouble(arguments[2]), Convert.ToInt32(arguments[3]));
            valueType = DataType.Double;
        }

        /// <summary>
        /// Rounds both operands before dividing and returns 0 when the rounded denominator is 0.
        /// For example, 24.6 with 0 decimals over 199.5 with 0 decimals becomes 25 / 200 * 100 =
        /// 12.5.
        /// </summary>
        private static double Percent(double numerator, int numeratorDecimals, double denominator, int denominatorDecimals)
        {
            double roundedDenominator = Round(denominator, denominatorDecimals);
            if (roundedDenominator == 0)
                return 0;

            return Round(numerator, numeratorDecimals) / roundedDenominator * 100;
        }

        /// <summary>
        /// Midpoints round away from zero, so 2.5 becomes 3 rather than the banker's rounding
        /// result of 2.
        /// </summary>
        private static double Round(double value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Turns each special field into a text object; a null or empty text drops the content.
        /// RowCount is therefore kept even for zero rows, because "0" is not empty, while a missing
        /// report variable or an empty title is dropped.
        /// </summary>
        private Content ResolveSpecialObject(SpecialObject specialObject, DataRecord[] rows)
        {
            string text;

            switch (specialObject.ContentType)
            {
                case ContentType.SpecialField:
                    {
                        if (rows.Length == 0)
                            return null;

                        DataRecord row = rows[0];

                        FieldReference field = ((SpecialFieldObject)specialObject).Field;
                        // The standard field value is used first, and the first row's raw column
                        // value only when that gives null.
                        text = Utilities.GetStandardFieldValue(row, field, data.Variables);

                        if (text == null && row.HasColumn(field))
                            text = Convert.ToString(row.GetValue(field));
                    }
                    break;

                case ContentType.Now:
                    // Renderer.CurrentDate, when it has a value, overrides the system clock; the
                    // report culture, if set, formats the date.
                    DateTime now = Renderer.CurrentDate ?? DateTime.Now;
                    text = now.ToString(((CurrentDateObject)specialObject).Format, data.Culture ?? CultureInfo.CurrentCulture);
                    break;

                case ContentType.ReportVariable:
                    data.Variables.TryGetValue(((ReportVariableReference)specialObject).VariableName, out text);
                    break;

                case ContentType.RowCount:
                    text = rows.Length.ToString();
                    break;

                case ContentType.PageNumber:
                    string format;
                    // The PageFormat variable is a composite format with {0} for the page number
                    // and {1} for the page count; without it, page 2 of 5 reads "Page 2 of 5".
                    if (data.Variables != null && data.Variables.TryGetValue("PageFormat", out format) && !string.IsNullOrEmpty(format))
                        text = string.Format(format, renderer.PageNumber, renderer.PageCount);
                    else
                        text = string.Format("Page {0} of {1}", renderer.PageNumber, renderer.PageCount);
                    break;

                case ContentType.Title:
                    text = data.Title;
                    break;

                case ContentType.Subtitle:
                    text = data.Subtitle;
                    break;

                case ContentType.Subtitle2:
                    text = data.Subtitle2;
                    break;

                default:
                    return specialObject;
            }

            if (string.IsNullOrEmpty(text))
                return null;
            return new TextObject { Text = text };
        }

        /// <summary>
        /// Null values count as zero; a non-null value must unbox to exactly T, so Sum&lt;int&gt;
        /// over boxed doubles would throw.
        /// </summary>
        private static T Sum<T>(FieldReference field, IEnumerable<DataRecord> rows)
        {
            T zero = Numeric.Zero<T>();
            T sum = zero;

            foreach (DataRecord row in rows)
                sum = Numeric.Add(sum, (T)(row.GetValue(field) ?? zero));

            return sum;
        }


        /// <summary>
        /// A null culture formats with the invariant culture.
        /// </summary>
        public static string FormatNumber(NumericRun run, CultureInfo culture)
        {
            return ((IFormattable)run.Value).ToString(run.Format, culture ?? CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// For a currency format, rebuilds each ";" section of the report's CurrencyFormat by
        /// putting the number part at the section's first '0' and quoting the text around it. For
        /// example, "$0;($0)" with number part #,##0.00 gives "$"#,##0.00;"($"#,##0.00")".
        /// Non-currency formats, and currency formats when no currency format is set, are returned
        /// unchanged.
        /// </summary>
        private string ResolveFormat(string format)
        {
            if (format == null)
                return null;

            bool isCurrency;
            string formatPart = FormatHelper.GetNumberPart(format, out isCurrency);
            if (isCurrency)
            {
                StringBuilder resultBuilder = new StringBuilder();

                string currencyFormat = data.CurrencyFormat;
                if (string.IsNullOrEmpty(currencyFormat))
                    return format;

                string[] parts = currencyFormat.Split(';');

                StringBuilder sectionBuilder = new StringBuilder();
                foreach (string part in parts)
                {
                    sectionBuilder.Clear();

                    int zeroIndex = part.IndexOf('0');
                    if (zeroIndex < 0)
                    {
                        // A section without '0' becomes a quoted literal that contains no number.
                        sectionBuilder.Append('\"' + part + '\"');
                    }
                    else
                    {
                        if (zeroIndex > 0)
                            sectionBuilder.Append('\"' + part.Substring(0, zeroIndex) + '\"');

                        sectionBuilder.Append(formatPart);

                        if (zeroIndex < part.Length - 1)
                            sectionBuilder.Append('\"' + part.Substring(zeroIndex + 1) + '\"');
                    }

                    if (resultBuilder.Length > 0)
                        resultBuilder.Append(';');
                    resultBuilder.Append(sectionBuilder);
                }

                return resultBuilder.ToString();
            }

            return format;
        }

        /// <summary>
        /// Expands a one-row template subtable into one row per row of its data table. Each new row
        /// is inserted in front of the template, which therefore always sits at index i + 1; it
        /// copies the template's cells, resolves them against that single data row and gets the
        /// alternating style on odd indexes. The template row is removed at the end, and the summed
        /// height is stored on the parent cell so FillSection can grow the outer row.
        /// </summary>
        private void ResolveSubtable(SubtableObject subtableObject)
        {
            Table table = subtableObject.Subtable;
            if (table.Rows.Count > 1)
                throw new NotSupportedException();

            string alternatingStyle = table.AlternatingStyle;
            bool autoSize = table.AutoSizeRows;

            int totalHeight = 0;
            int rowHeight = table.Rows[0].Height;

            ReportDataTable dataTable = data.Tables[subtableObject.DataTable];
            int rowCount = dataTable.Rows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                ReportDataRow dataRow = dataTable.Rows[i];
                DataRecord[] context = { new IndependentTableRow(dataRow) };

                // Starts below any real height so the tallest measured cell wins; unmeasured cells
                // report 0.
                int maxCellHeight = int.MinValue;
                TableRow row = new TableRow { Height = rowHeight };
                table.Rows.Insert(i, row);

                for (int j = 0; j < table.ColumnCount; j++)
                {
                    if (table.GetMergeState(j, i + 1) != MergeState.MergedUnder)
                    {
                        TableCell cell = table[j, i];
                        cell.CopyFrom(table[j, i + 1]);

                        ResolveGeneralCellContent(cell, context);

                        if (autoSize)
                        {
                            int height = GetActualContentHeight(cell);
                            if (height > maxCellHeight)
                                maxCellHeight = height;
                        }

                        if (alternatingStyle != null && i % 2 == 1)
                            cell.OverrideStyle = alternatingStyle;
                    }
                }

                // A row grows only when measured content exceeds the template height. For example,
                // a template of 300 with measured heights 200, 450 and 300 gives rows of 300, 450
                // and 300, for a total of 1050.
                if (autoSize && maxCellHeight > rowHeight)
                {
                    totalHeight += maxCellHeight;
                    row.Height = maxCellHeight;
                }
                else
                    totalHeight += rowHeight;
            }

            // With no data rows, only the template is removed, which leaves an empty table with a
            // total height of 0.
            table.Rows.RemoveAt(table.Rows.Count - 1);
            SetActualContentHeight((TableCell)subtableObject.Parent, totalHeight);
        }

        /// <summary>
        /// Creates fresh data on each resolve, copying each listed report variable (null when
        /// missing) together with the chunk's rows. The local variable shadows the field, so report
        /// variables are read through this.data.
        /// </summary>
        private Content ResolveSwfObject(SwfObject swf, DataRecord[] rows)
        {
            SwfObjectData data = new SwfObjectData(swf);
            foreach (string variable in swf.Variables)
            {
                string value;
                this.data.Variables.TryGetValue(variable, out value);

                data.SetVariableValue(variable, value);
            }
            data.DataRows = rows;

            SetSwfObjectData(swf, data);

            return swf;
        }
    }
}
