/*
 * Renders laid-out report pages through a beagle exporter that each derived class supplies for its
 * format. StartSubreport creates the exporter, the image cache and the chart renderer once, and
 * StartNewPage opens each page. WriteSection and WriteSkip then work down the page while advancing
 * a running vertical position, and Close finishes the report and hands the produced file paths to
 * the output. Layout values arrive in twips relative to the left margin and the current section,
 * and GetPdfX and GetPdfY turn them into points with the y axis flipped. Table cells are drawn as
 * background, content, then border, and each image source is added to the exporter once through a
 * cache.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using dalraRa.ReportingCoreBase;
using System.Drawing.Imaging;
using dalraRa.ReportingCoreBase.Svg;

namespace dalraRa.ReportingCore
{
    /// <summary>
    /// Этот класс реализует абстрактный класс <see cref="LayoutWriter"/> таким образом, чтобы макет выводился
    /// в формат, который поддерживается библиотекой beagle.
    /// </summary>
    internal abstract class WriterToBeagle : LayoutWriter
    {
        /// <summary>
        /// Set only between the first StartSubreport and Close; every drawing method assumes it
        /// exists.
        /// </summary>
        private BeagleExporter beagleExporter;
        /// <summary>
        /// Captured from the first subreport and used for all later pages, margins and coordinate
        /// conversion.
        /// </summary>
        private PageSetup pageSetup;
        /// <summary>
        /// Top of the current section in twips from the page top; reset to the top margin on each
        /// page and advanced by top-level sections and skips.
        /// </summary>
        private int currentY;

        /// <summary>
        /// Maps each image source to the id the current exporter returned for it, so a repeated
        /// image is added only once.
        /// </summary>
        private Cache<FileSource, int> imageCache;
        private ChartRenderer chartRenderer;

        private bool initialized;

        /// <summary>
        /// Создает экземпляр BeagleExporter соответствующий типу формата.
        /// </summary>
        /// <returns>Создает BeagleExporter.</returns>
        public abstract BeagleExporter CreateExporter();

       public WriterToBeagle()
        {
            imageCache = new Cache<FileSource, int>(AddImageSource);
        }

        /// <summary>
        /// The format comes from the file extension without its dot (logo.PNG gives PNG) or, when
        /// there is no extension, from the file's leading bytes.
        /// </summary>
        private int AddImageSource(FileSource source)
        {
            string format = string.Empty;
            string ext = Path.GetExtension(source.FileName);
            if (!string.IsNullOrEmpty(ext))
            {
                format = ext.Substring(1);
            }

            string fileName = source.FileName;
            FileSource fileSource = source;
            // SVG is matched ignoring case; the parsed markup with updated font references is
            // re-wrapped as a new in-memory source under a random .svg name, and that copy is what
            // gets read below.
            if (format.Equals("svg", StringComparison.InvariantCultureIgnoreCase))
            {
                using (Stream stream = fileSource.Directory.OpenRead(fileName))
                {
                    // заменить обращения к шрифтам
                    var svg = new SvgParser(stream);
                    svg.UpdateFonts();

                    fileName = Guid.NewGuid().ToString() + ".svg";
                    fileSource = FileSource.Create(fileName, Encoding.UTF8.GetBytes(svg.ToString()));
                }
            }

            using (Stream stream = fileSource.Directory.OpenRead(fileName))
            {
                byte[] buffer = null;
                long length = stream.Length;

                // A memory stream hands over its internal buffer without a copy; that buffer can
                // be longer than the data, which is why length rather than buffer.Length goes to
                // the exporter.
                MemoryStream ms = stream as MemoryStream;
                if (ms != null)
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    buffer = ms.GetBuffer();
                }
                else
                {
                    buffer = new byte[length];
                    stream.Read(buffer, 0, buffer.Length);
                }

                // Sniffing runs only for files without an extension; an unrecognised signature
                // leaves the format empty.
                if (string.IsNullOrEmpty(format))
                {
                    format = GetImageType(buffer);
                }

                return beagleExporter.AddImageFromStream(buffer, length, format);
            }
        }

        /// <summary>
        /// Returns png when the first eight bytes match the listed values and bmp when the first
        /// two do; shorter or other buffers give an empty string.
        /// </summary>
        private string GetImageType(byte[] buffer)
        {
            if (buffer.Length >= 8 &&
                buffer[0] == 137 &&
                buffer[1] == 80 &&
                buffer[2] == 78 &&
                buffer[3] == 71 &&
                buffer[4] == 13 &&
                buffer[5] == 10 &&
                buffer[6] == 26 &&
                buffer[7] == 10)
            {
                return "png";
            }
            else if (buffer.Length >= 2 && buffer[0] == 66 && buffer[1] == 77)
            {
                return "bmp";
            }

            return "";
        }

        /// <summary>
        /// Собирает все составные части отчета.
        /// </summary>
        public override void Close()
        {
            // The report is ended first so that the exporter's file list is complete before it is
            // read.
            beagleExporter.EndReport();
            ReportFileOutput fileOutput = Output as ReportFileOutput;
            if (fileOutput != null)
            {
                // Paths are collected only when the output is a ReportFileOutput.
                uint n = beagleExporter.GetReportFilesCount();
                for (uint i = 0; i < n; i++)
                {
                    fileOutput.AddOutputFile(beagleExporter.GetReportFilePath(i));
                }
            }

            beagleExporter.Dispose();
            beagleExporter = null;
            // Clearing the flag makes the next StartSubreport build a fresh exporter, cache and
            // chart renderer.
            initialized = false;
        }

        /// <summary>
        /// Вызывается в тот момент, когда необходимо начать новую страницу. Позволяет закончить текущую.
        /// </summary>
        public override void StartNewPage()
        {
            // Each page restarts at the top margin; the page size is converted from twips to
            // points for the exporter.
            currentY = pageSetup.Margin.Top;
            beagleExporter.NewPage(Twips.ToPt(pageSetup.Width), Twips.ToPt(pageSetup.Height));
        }

        /// <summary>
        /// Вызывается в тот момент, когда необходимо начать вывод очередного подотчета.
        /// </summary>
        /// <param name="pageSetup"></param>
        /// <param name="subreportIndex"></param>
        public override void StartSubreport(PageSetup pageSetup, int subreportIndex)
        {
            // Only the first subreport after construction or Close sets things up, so the
            // pageSetup of any later subreport is ignored.
            if (!initialized)
            {
                beagleExporter = this.CreateExporter();
                // A fresh cache keeps the cached ids tied to the exporter just created rather than
                // to a disposed one.
                imageCache = new Cache<FileSource, int>(AddImageSource);
                beagleExporter.SetResolution(Data.ReportPageDPI, Data.ReportPageDPI);

                this.pageSetup = pageSetup;

                IFileOutput fileOutput = Output as IFileOutput;
                if (fileOutput != null)
                {
                    beagleExporter.StartReport(fileOutput.FolderPath, fileOutput.ReportName);
                }
                else
                {
                    // The exporter is started with a folder and a report name, so an output that
                    // is not an IFileOutput is rejected.
                    throw new NotSupportedException();
                }

                this.chartRenderer = new ChartRenderer();
                this.chartRenderer.Format = "wmf";
                this.chartRenderer.Dpi = Data.ChartImageDpi;

                initialized = true;
            }
        }

        /// <summary>
        /// Вывод секции.
        /// </summary>
        /// <param name="section"></param>
        public override void WriteSection(Section section, IBAReportingCancelTrackerManaged cancelTracker = null)
        {
            Table table = section.Table;
            // A section nested in a table cell is offset by that cell's upper-left point; a
            // top-level section uses zero and is placed through currentY instead.
            int dx = section.ParentTableCell == null ? 0 : section.ParentTableCell.LeftUpperPoint.X;
            int dy = section.ParentTableCell == null ? 0 : section.ParentTableCell.LeftUpperPoint.Y;
            if (table != null)
            {
                WriteTable(table, table.Left + dx, table.Top + dy, cancelTracker);
            }

            WriteObjects(section, cancelTracker);

            if (section.TopLine)
            {
                // Drawn before currentY advances, so the line sits at the section's top and spans
                // the width between the margins.
                WriteRectangle(section.TopLineColor, dx, dy, pageSetup.Width - pageSetup.Margin.Left - pageSetup.Margin.Right, section.TopLineThickness);
            }

            // Only top-level sections move the running position; nested ones stay inside their
            // parent cell's area.
            if (section.ParentTableCell == null)
            {
                currentY += section.Height;
            }

            if (section.BottomLine)
            {
                int thickness = section.BottomLineThickness;
                // Drawn after currentY has moved past the section, so dy minus the thickness puts
                // the line just above a top-level section's bottom edge.
                WriteRectangle(section.BottomLineColor, dx, dy - thickness, pageSetup.Width - pageSetup.Margin.Left - pageSetup.Margin.Right, thickness);
            }
        }

        /// <summary>
        /// Вывод пропуска.
        /// </summary>
        /// <param name="height">Высота пропуска.</param>
        public override void WriteSkip(int height)
        {
            // A skip only moves the running position; nothing is drawn.
            currentY += height;
        }

        private void WriteObjects(Section section, IBAReportingCancelTrackerManaged cancelTracker = null)
        {
            // Only image objects are accepted as floating elements; any other content type aborts
            // with InvalidOperationException, and cancellation is checked before each object.
            foreach (FloatingElement o in section.Objects)
            {
                if (cancelTracker != null) {
                   cancelTracker.CheckCancelAndThrow();
                }

                if (o.ContentType == ContentType.Image)
                {
                    ImageObject image = (ImageObject)o;
                    int dx = section.ParentTableCell == null ? 0 : section.ParentTableCell.LeftUpperPoint.X;
                    int dy = section.ParentTableCell == null ? 0 : section.ParentTableCell.LeftUpperPoint.Y;
                    WriteImage(image.Source, image.Left + dx, image.Top + dy, image.Width, image.Height, true);
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// A zero or negative image size falls back to the cell size, and the leftover space sets
        /// the offset: with cell width 2000 and image width 1000, Center adds 500 to left. Justify
        /// is handled as Center and Baseline as Middle.
        /// </summary>
        private void WriteImageAligned(ImageObject image, TableCell cell, int cellLeft, int cellTop, int cellWidth, int cellHeight, bool useCahce)
        {
            int left = cellLeft;
            int top = cellTop;
            int width = image.Width > 0 ? image.Width : cellWidth;
            int height = image.Height > 0 ? image.Height : cellHeight;

            switch (cell.Align)
            {
                case TextAlignment.Right:
                    left += cellWidth - width;
                    break;

                case TextAlignment.Center:
                case TextAlignment.Justify:
                    left += (cellWidth - width) / 2;
                    break;

                default:
                    break;
            }

            switch (cell.VAlign)
            {
                case VerticalAlignment.Bottom:
                    top += cellHeight - height;
                    break;

                case VerticalAlignment.Middle:
                case VerticalAlignment.Baseline:
                    top += (cellHeight - height) / 2;
                    break;

                case VerticalAlignment.Top:
                default:
                    break;
            }

            WriteImage(image.Source, left, top, width, height, useCahce);
        }

        private void WriteImage(FileSource source, int x, int y, int width, int height, bool useCache)
        {
            try
            {
                // Cached lookups add each source once, while uncached calls add a new image every
                // time; the y passed is y + height because the flipped axis anchors the image at
                // its lower edge.
                int id = useCache ? imageCache[source] : AddImageSource(source);

                // перед добавлением изображения устанавливаем нужный для его размеры
                beagleExporter.DrawImage(id, GetPdfX(x), GetPdfY(height + y), Twips.ToPt(width), Twips.ToPt(height));
            }
            catch
            {
                // игнорируем ошибку с изображением
                // не перестаем формировать отчет
            }
        }

        private void WriteTable(Table table, int left, int top, IBAReportingCancelTrackerManaged cancelTracker = null)
        {
            // x0 walks across by column width, including merged-over cells so that later columns
            // stay aligned, and y0 walks down by row height; each drawn cell uses its own Size,
            // which can span merged neighbours.
            int x0 = left;
            int y0 = top;
            int columnCount = table.ColumnCount;
            int rowCount = table.RowCount;

            for (int r = 0; r < rowCount; r++)
            {
                // Cancellation is checked once per row of this table.
                if (cancelTracker != null) {
                   cancelTracker.CheckCancelAndThrow();
                }

                for (int c = 0; c < columnCount; c++)
                {
                    int width = table.Columns[c].Width;
                    if (table.GetMergeState(c, r) == MergeState.Continued)
                    {
                        x0 += width;
                        continue;
                    }

                    TableCell cell = table[c, r];
                    Size size = cell.Size;

                    // Background, content and border are drawn in that order, so the border lies
                    // on top of the fill and the content.
                    WriteRectangle(cell.BackColor, x0, y0, size.Width, size.Height);

                    Content content = cell.Content;
                    int indent = cell.Indent;
                    if (content is TextObject)
                    {
                        // The indent narrows only the content area from the left, not the
                        // background or the border.
                        WriteText(cell, (TextObject)content, x0 + indent, y0, size.Width - indent, size.Height);
                    }
                    else if (content is ImageObject)
                    {
                        WriteImageAligned((ImageObject)content, cell, x0 + indent, y0, size.Width - indent, size.Height, true);
                    }
                    else if (content is ChartObject)
                    {
                        ImageObject chartImage = chartRenderer.RenderChart((ChartObject)content);
                        // Chart images are rendered anew for each cell and bypass the cache.
                        WriteImageAligned(chartImage, cell, x0 + indent, y0, size.Width - indent, size.Height, false);
                    }
                    else if (content is SubtableObject)
                    {
                        // A nested table starts at the cell's indented corner and gets no cancel
                        // tracker, so cancellation is only checked between rows of the outer
                        // table.
                        WriteTable(((SubtableObject)content).Subtable, x0 + indent, y0, null);
                    }

                    WriteBorder(cell.Border, x0, y0, size.Width, size.Height);

                    x0 += width;
                }

                x0 = left;
                y0 += table.Rows[r].Height;
            }
        }

        private double GetPdfX(int x)
        {
            // Offsets are relative to the left margin; dividing the twip sum by 20 gives points.
            return (pageSetup.Margin.Left + x) / 20.0;
        }

        private double GetPdfY(int y)
        {
            // Flips the axis so that the exporter's y grows upward: with page height 16000,
            // currentY 1000 and y 200 the result is (16000 - 200 - 1000) / 20 = 740 points.
            return (pageSetup.Height - y - currentY) / 20.0;
        }

        private void WriteRectangle(Color color, int x, int y, int width, int height)
        {
            // Pure white counts as no fill and is skipped whatever its alpha.
            if (color.R == 255 && color.G == 255 && color.B == 255)
            {
                return;
            }

            beagleExporter.SetColor(color.R / 255.0, color.G / 255.0, color.B / 255.0);
            beagleExporter.SetColorFill(color.R / 255.0, color.G / 255.0, color.B / 255.0, 100);
            // Stroke and fill share one color with fill at 100, and the rectangle is anchored at
            // its lower edge, hence y + height.
            beagleExporter.DrawRectangle(GetPdfX(x), GetPdfY(y + height), Twips.ToPt(width), Twips.ToPt(height));
        }

        private void WriteBorder(Thick border, int x, int y, int width, int height)
        {
            if (border.Left == 0 && border.Top == 0 && border.Right == 0 && border.Bottom == 0)
            {
                // нет рамки
                return;
            }

            // Corners in points; because of the flip, rectTop is numerically larger than
            // rectBottom.
            double rectLeft = GetPdfX(x);
            double rectTop = GetPdfY(y);
            double rectRight = GetPdfX(x + width);
            double rectBottom = GetPdfY(y + height);

            double left = Twips.ToPt(border.Left);
            double top = Twips.ToPt(border.Top);
            double right = Twips.ToPt(border.Right);
            double bottom = Twips.ToPt(border.Bottom);

            // All sides are black, and each non-zero side joins one path with its own line width,
            // in the order bottom, left, top, right.
            beagleExporter.SetColor(0, 0, 0);
            beagleExporter.BeginPath();

            if (bottom != 0)
            {
                beagleExporter.LineWidth(bottom);
                beagleExporter.AddSegment(rectRight, rectBottom, rectLeft, rectBottom);
            }

            if (left != 0)
            {
                beagleExporter.LineWidth(left);
                beagleExporter.AddSegment(rectLeft, rectBottom, rectLeft, rectTop);
            }

            if (top != 0)
            {
                beagleExporter.LineWidth(top);
                beagleExporter.AddSegment(rectLeft, rectTop, rectRight, rectTop);
            }

            if (right != 0)
            {
                beagleExporter.LineWidth(right);
                beagleExporter.AddSegment(rectRight, rectTop, rectRight, rectBottom);
            }

            beagleExporter.EndPath();
        }

        private void WriteText(TableCell cell, TextObject textObject, int x, int y, int width, int height)
        {
            string fontFamilyName = cell.FontFamily;
            float fontSize = cell.FontSize;
            // The font is set plain because bold, italic and underline travel as markup in the
            // text built by GenerateFormattedText.
            beagleExporter.SetFont(fontFamilyName, false, false, fontSize);
            Color color = cell.ForeColor;
            beagleExporter.SetColor(color.R / 255.0, color.G / 255.0, color.B / 255.0);
            InlineFlatIterator flatIterator = new InlineFlatIterator(textObject.Inlines);
            string url = string.Empty;
            // Only the first hyperlink URL met while walking the inlines is kept, and it applies
            // to the whole cell text.
            foreach (TextInline inline in flatIterator)
            {
                if (flatIterator.HypelinkUrls.Count > 0)
                {
                    url = flatIterator.HypelinkUrls.Peek();
                    break;
                }
            }

            double realHeight = Twips.ToPt(height);
            double realWidth = Twips.ToPt(width);
            double realY = GetPdfY(y);
            // For Middle, Bottom and Baseline the text is measured with GDI+ in points within the
            // cell box, and the free height moves realY down. With a 40 pt cell and 16 pt of text,
            // delta is 24, so Middle shifts by 12 and Bottom by 24. Baseline is measured but not
            // shifted, and Top needs no measuring.
            switch (cell.VAlign)
            {
                case VerticalAlignment.Middle:
                case VerticalAlignment.Bottom:
                case VerticalAlignment.Baseline:
                    // A family name that is not installed falls back to Verdana, for this
                    // measurement only.
                    System.Drawing.Font font = new System.Drawing.Font(System.Drawing.FontFamily.Families.FirstOrDefault(f => (f.Name == fontFamilyName), new FontFamily("Verdana")), fontSize, textObject.StyleFlags);
                    SizeF textSize = new SizeF((float)realWidth, (float)realHeight);
                    Bitmap bitmap = new Bitmap(1, 1);
                    Graphics graph = Graphics.FromImage(bitmap);
                    graph.PageUnit = GraphicsUnit.Point;
					var measureString = graph.MeasureString(textObject.MultiLineText
						, font, textSize, DrawingUtils.GetStringFormat(textObject.Text));
                    double delta = realHeight - measureString.Height;
                    graph.Dispose();
                    bitmap.Dispose();
                    font.Dispose();
                    if (delta > 0)
                    {
                        switch (cell.VAlign)
                        {
                            case VerticalAlignment.Middle:
                                realY -= (delta / 2);
                                break;

                            case VerticalAlignment.Bottom:
                                realY -= delta;
                                break;
                        }
                    }

                    break;
            }

            string text = GenerateFormattedText(cell, textObject);
            // The box's lower edge is realY minus realHeight, matching the flipped axis.
            beagleExporter.AddText(text, cell.Align, GetPdfX(x), realY - realHeight, realWidth, realHeight, url);
        }

        /// <summary>
        /// Converts one inline to text: a line break, a run's text, or a number formatted with
        /// Data.Culture; any other inline yields an empty string without markup.
        /// </summary>
        private string GenerateFormattedText(TableCell cell, TextInline inline)
        {
            string text;
            if (inline is Br)
            {
                text = "\n";
            }
            else if (inline is TextRun)
            {
                text = ((TextRun)inline).Text;
            }
            else if (inline is NumericRun)
            {
                text = DynamicContentResolver.FormatNumber(((NumericRun)inline), Data.Culture);
            }
            else
            {
                return "";
            }

            if (text.Length == 1 && cell.Align == TextAlignment.Right)
            {
                // это обход ошибки из-за отсутствия обработки выравнивания TextAlignment.Right для FormattedText
                text = " " + text;
            }

            // Encoding happens only when the text will be wrapped in tags, so plain runs pass
            // through unchanged; a bold, underlined a<b becomes <FNT
            // style="Bold"><UND>a&lt;b</UND></FNT>.
            if (inline.IsUnderlined || inline.IsBold || inline.IsItalic)
            {
                text = WebUtility.HtmlEncode(text);
            }

            if (inline.IsUnderlined)
            {
                text = string.Format("<UND>{0}</UND>", text);
            }

            if (inline.IsBold && !inline.IsItalic)
            {
                text = string.Format("<FNT style=\"Bold\">{0}</FNT>", text);
            }
            else if (inline.IsItalic && !inline.IsBold)
            {
                text = string.Format("<FNT style=\"Italic\">{0}</FNT>", text);
            }
            else if (inline.IsItalic && inline.IsBold)
            {
                text = string.Format("<FNT style=\"BoldItalic\">{0}</FNT>", text);
            }

		

            return text;
        }

        /// <summary>
        /// Concatenates the formatted pieces of all inlines in the iterator's flattened order.
        /// </summary>
        private string GenerateFormattedText(TableCell cell, TextObject textObject)
        {
            var sb = new StringBuilder();
            var flatIteraror = new InlineFlatIterator(textObject.Inlines);
            foreach (TextInline ti in flatIteraror)
            {
                string str = GenerateFormattedText(cell, ti);
                sb.Append(str);
            }

            return sb.ToString();
        }

        private static class Pt
        {
            public static double ToPx(float pt)
            {
                return pt * 4.0 / 3;
            }

            public static double FromPx(double px)
            {
                return px * 3.0 / 4;
            }
        }
    }
}
