/*
 * Turns a ChartObject into an ImageObject by drawing it with GDI+ at the chart's size, scaled from
 * points to pixels. RenderChart reads the rows and variables attached to the chart and draws
 * either into a bitmap saved as PNG or JPEG, or into an EMF metafile. It then stores the bytes in
 * the Directory container or in memory. Both paths share Draw, which builds series through
 * GetSeries and GetCaption, cuts title and legend out of the plot area, then draws lines, areas,
 * bars, or a pie through DrawPie.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Draws a chart into an image with GDI+. The data rows and report variables come from the
    /// chart's <see cref="DataProperty"/> and <see cref="ReportVariablesProperty"/>, which the
    /// content resolver sets.
    /// </summary>
    public class ChartRenderer
    {
        /// <summary>
        /// Holds the rows a chart is drawn from; RenderChart treats a missing value as no rows, and
        /// GetSeries then reads every value as 0.
        /// </summary>
        public static readonly ReportProperty DataProperty = ReportProperty.Register(
            "ChartData", typeof(DataRecord[]), typeof(ChartRenderer), null, PropertyOptions.NeverCopy);

        public static readonly ReportProperty ReportVariablesProperty = ReportProperty.Register(
            "ReportVariables", typeof(IDictionary<string, string>), typeof(ChartRenderer), null, PropertyOptions.NeverCopy);

        /// <summary>
        /// The defaults are PNG at 96 dpi, where one point is 96 / 72 = 1.33 pixels.
        /// </summary>
        public ChartRenderer()
        {
            Format = "png";
            Dpi = 96;
        }

        /// <summary>
        /// The image format: "png", "jpg", or "emf"/"wmf" for a metafile.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Pixels per inch of the drawing; because chart sizes are in points, a pixel size is
        /// points * Dpi / 72.
        /// </summary>
        public int Dpi { get; set; }

        /// <summary>
        /// Where the images are written; null keeps them in memory.
        /// </summary>
        public FileContainer Directory { get; set; }

        public ImageObject RenderChart(ChartObject chart)
        {
            var rows = (DataRecord[])chart.GetValue(DataProperty) ?? new DataRecord[0];
            var variables = (IDictionary<string, string>)chart.GetValue(ReportVariablesProperty) ?? new Dictionary<string, string>();
            // For example, a 300 by 200 point chart at 96 dpi gives 400 by 267 pixels (200 * 96 /
            // 72 = 266.67, rounded). The clamp to 1 keeps Bitmap from getting a zero size.
            int width = Math.Max(1, (int)Math.Round(chart.Width * Dpi / 72.0));
            int height = Math.Max(1, (int)Math.Round(chart.Height * Dpi / 72.0));

            byte[] bytes;
            string extension;
            // The format is compared case-insensitively. Null means PNG, and any name that is
            // neither a metafile name nor a JPEG name also gives PNG.
            string format = (Format ?? "png").ToLowerInvariant();
            // Both metafile names produce EMF data with the ".emf" extension.
            if (format == "emf" || format == "wmf")
            {
                bytes = DrawMetafile(chart, rows, variables, width, height);
                extension = ".emf";
            }
            else
            {
                using (var bitmap = new Bitmap(width, height))
                using (var stream = new MemoryStream())
                {
                    // Stores Dpi in the image, so the pixel size maps back to the chart's size in
                    // points.
                    bitmap.SetResolution(Dpi, Dpi);
                    // The Graphics is disposed before Save, so all drawing is finished in the
                    // bitmap when it is encoded.
                    using (Graphics g = Graphics.FromImage(bitmap))
                        Draw(g, chart, rows, variables, width, height);
                    bool jpeg = format == "jpg" || format == "jpeg";
                    bitmap.Save(stream, jpeg ? ImageFormat.Jpeg : ImageFormat.Png);
                    bytes = stream.ToArray();
                    extension = jpeg ? ".jpg" : ".png";
                }
            }

            FileSource source;
            if (Directory != null)
            {
                // The file name comes from the container's GetFreeName, starting from "chart" plus
                // the extension, and the image source then refers to the written file.
                string name = Directory.GetFreeName("chart" + extension);
                Directory.WriteAllBytes(name, bytes);
                source = FileSource.Create(Directory, name);
            }
            else
            {
                // Without a container, the bytes stay in memory under a new GUID name, so every
                // chart gets a distinct name.
                source = FileSource.Create(Guid.NewGuid().ToString() + extension, bytes);
            }

            // Points become twips at 20 per point, so a 300 point wide chart is 6000 twips. The
            // size comes from the chart, not from the pixels, so Dpi changes only the resolution.
            return new ImageObject
            {
                Source = source,
                Name = chart.Name ?? "Chart",
                Width = (int)Math.Round(chart.Width * 20),
                Height = (int)Math.Round(chart.Height * 20),
            };
        }

        /// <summary>
        /// The 1 by 1 bitmap exists only to supply the device context that the Metafile constructor
        /// needs as its reference. The frame is given in pixels, and EmfPlusDual records both EMF+
        /// and plain EMF.
        /// </summary>
        private static byte[] DrawMetafile(ChartObject chart, DataRecord[] rows, IDictionary<string, string> variables, int width, int height)
        {
            using (var reference = new Bitmap(1, 1))
            using (Graphics referenceGraphics = Graphics.FromImage(reference))
            using (var stream = new MemoryStream())
            {
                // While the HDC is held, referenceGraphics must not be used, so it is released in
                // finally. The metafile and its Graphics are disposed inside try, so recording is
                // complete before release.
                IntPtr hdc = referenceGraphics.GetHdc();
                try
                {
                    using (var metafile = new Metafile(stream, hdc, new Rectangle(0, 0, width, height), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual))
                    using (Graphics g = Graphics.FromImage(metafile))
                        Draw(g, chart, rows, variables, width, height);
                }
                finally
                {
                    referenceGraphics.ReleaseHdc(hdc);
                }
                // The stream is read after the metafile is disposed, when all its records have
                // been written.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The values of the chart: one list per series. Without Transpose each series takes its
        /// points' fields from the first row; with Transpose the fields of the first series are the
        /// series, and the rows are their points.
        /// </summary>
        internal static List<KeyValuePair<string, double[]>> GetSeries(ChartObject chart, DataRecord[] rows, IDictionary<string, string> variables)
        {
            var result = new List<KeyValuePair<string, double[]>>();
            // With no series configured, Draw finds nothing to plot and draws only the background
            // and title.
            if (chart.Series.Count == 0)
                return result;
            if (!chart.Transpose)
            {
                DataRecord row = rows.FirstOrDefault();
                foreach (ChartSeries series in chart.Series)
                {
                    var values = series.Points.Select(p => ToDouble(row?.GetValue(p.Field))).ToArray();
                    result.Add(new KeyValuePair<string, double[]>(GetCaption(series, row, variables), values));
                }
            }
            else
            {
                // Only the first series' points are used. Each point becomes a series with one
                // value per row, so 3 points over 5 rows give 3 series of 5 values.
                foreach (ChartPoint point in chart.Series[0].Points)
                {
                    var values = rows.Select(r => ToDouble(r.GetValue(point.Field))).ToArray();
                    // The caption comes from the first row; when that yields null, the field name
                    // is used.
                    result.Add(new KeyValuePair<string, double[]>(GetCaption(point, rows.FirstOrDefault(), variables) ?? point.Field.Name, values));
                }
            }
            // Reversing changes the series order, and with it the legend order and the index-based
            // palette colors.
            if (chart.ReverseOrder)
                result.Reverse();
            return result;
        }

        /// <summary>
        /// Captions are tried in order: the report variable's value, then the caption field of the
        /// given row, then the fixed Text, which may be null. A null variable name is looked up as
        /// an empty key.
        /// </summary>
        private static string GetCaption(ChartPointBase point, DataRecord row, IDictionary<string, string> variables)
        {
            if (point.CaptionVariable != null && variables.TryGetValue(point.CaptionVariable.VariableName ?? "", out string text))
                return text;
            if (!point.CaptionField.IsEmpty && row != null && row.HasColumn(point.CaptionField))
                return Convert.ToString(row.GetValue(point.CaptionField), CultureInfo.CurrentCulture);
            return point.Text;
        }

        private static double ToDouble(object value)
        {
            if (value == null || value is string s && s.Length == 0)
                return 0;
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        private static void Draw(Graphics g, ChartObject chart, DataRecord[] rows, IDictionary<string, string> variables, int width, int height)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.Clear(chart.BackColor ?? Color.White);
            var series = GetSeries(chart, rows, variables);
            var palette = ReportStyles.GlobalStyles.Palette;
            // Uses the matching ChartSeries color when it is set, otherwise the palette color at
            // the same index. Transposed series beyond the count of chart.Series always take
            // palette colors.
            Color ColorOf(int i) => (i < chart.Series.Count ? chart.Series[i].Color : null) ?? palette[i];

            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            using (var titleFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold))
            {
                // Leaves a 10 pixel margin on every side; the title and legend are then cut from
                // this rectangle.
                var plot = new RectangleF(10, 10, width - 20, height - 20);
                string title = chart.ChartTitle.CaptionVariable != null && variables.TryGetValue(chart.ChartTitle.CaptionVariable.VariableName ?? "", out string t) ? t : chart.ChartTitle.Text;
                if (!string.IsNullOrEmpty(title))
                {
                    SizeF size = g.MeasureString(title, titleFont);
                    g.DrawString(title, titleFont, Brushes.Black, (width - size.Width) / 2, plot.Top);
                    plot.Y += size.Height + 4;
                    plot.Height -= size.Height + 4;
                }
                // Every placement other than None draws the legend at the top right of the plot.
                if (chart.Legend.LegendPlacement != LegendPlacement.None && series.Count > 0)
                {
                    // Text starts 14 pixels in, after the 10 pixel swatch, so the widest caption
                    // plus 16 leaves 2 pixels after it. The plot then loses this width plus a 6
                    // pixel gap.
                    float legendWidth = series.Max(s => g.MeasureString(s.Key ?? "", font).Width) + 16;
                    for (int i = 0; i < series.Count; i++)
                    {
                        float y = plot.Top + i * (font.Height + 2);
                        using (var brush = new SolidBrush(ColorOf(i)))
                            g.FillRectangle(brush, plot.Right - legendWidth, y + 2, 10, 10);
                        g.DrawString(series[i].Key ?? "", font, Brushes.Black, plot.Right - legendWidth + 14, y);
                    }
                    plot.Width -= legendWidth + 6;
                }
                // Stops after the title and legend when there is nothing to plot or no room left.
                if (series.Count == 0 || plot.Width <= 0 || plot.Height <= 0)
                    return;

                if (chart.Type == ChartType.Pie)
                {
                    // A pie shows only the first series, with slices colored from the palette by
                    // point index rather than by series color.
                    DrawPie(g, series[0].Value, plot, i => palette[i]);
                    return;
                }

                int count = series.Max(s => s.Value.Length);
                // The origin is included in the range so bars drawn from it stay inside. For
                // example, values 3 and 7 with origin 0 give min 0 and max 7. DefaultIfEmpty keeps
                // Max and Min from throwing when every series is empty.
                double max = Math.Max(chart.Origin, series.SelectMany(s => s.Value).DefaultIfEmpty(0).Max());
                double min = Math.Min(chart.Origin, series.SelectMany(s => s.Value).DefaultIfEmpty(0).Min());
                // If every value and the origin are 5, Y would divide by zero; widening the range
                // to 5..6 puts those values on the bottom line.
                if (max == min)
                    max = min + 1;
                // Maps a value to a pixel, with min at plot.Bottom and max at plot.Top. With a
                // plot from 100 to 300 and a range of 0..7, the value 3.5 lands at 200.
                float Y(double v) => (float)(plot.Bottom - (v - min) / (max - min) * plot.Height);
                g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
                // count is the longest series, so shorter series leave their last slots empty;
                // with no points at all, only the axes are drawn.
                if (count == 0)
                    return;
                // Each point gets an equal slot, and lines and areas pass through the slot
                // centres.
                float slot = plot.Width / count;
                for (int s = 0; s < series.Count; s++)
                {
                    // The thickness index is clamped to the last ChartSeries, because transposed
                    // series may outnumber them, and the pen is at least 1 pixel wide.
                    using (var brush = new SolidBrush(ColorOf(s)))
                    using (var pen = new Pen(ColorOf(s), (float)Math.Max(1, chart.Series[Math.Min(s, chart.Series.Count - 1)].Thickness)))
                    {
                        var points = series[s].Value.Select((v, i) => new PointF(plot.Left + slot * (i + 0.5f), Y(v))).ToArray();
                        switch (chart.Type)
                        {
                            case ChartType.Line:
                                // DrawLines needs at least two points, so a series with one value
                                // draws no line.
                                if (points.Length > 1)
                                    g.DrawLines(pen, points);
                                break;
                            case ChartType.Area:
                                // The polygon is closed down to the origin line, below the last
                                // point and the first point.
                                if (points.Length > 1)
                                    g.FillPolygon(brush, points.Concat(new[] { new PointF(points.Last().X, Y(chart.Origin)), new PointF(points[0].X, Y(chart.Origin)) }).ToArray());
                                break;
                            default:
                                // Bars and any other types share 80% of each slot side by side,
                                // with 10% at each edge. A slot of 100 with 2 series gives bars 40
                                // wide, at 10 and 50 within the slot.
                                float barWidth = slot * 0.8f / series.Count;
                                for (int i = 0; i < points.Length; i++)
                                {
                                    float x = plot.Left + slot * i + slot * 0.1f + barWidth * s;
                                    // Bars grow from the origin line, so values below the origin
                                    // hang down from it; the height is the distance between the
                                    // two lines.
                                    float top = Math.Min(points[i].Y, Y(chart.Origin));
                                    float barHeight = Math.Abs(points[i].Y - Y(chart.Origin));
                                    g.FillRectangle(brush, x, top, barWidth, barHeight);
                                    if (chart.BarBorders)
                                        g.DrawRectangle(Pens.Black, x, top, barWidth, barHeight);
                                }
                                break;
                        }
                    }
                }
            }
        }

        private static void DrawPie(Graphics g, double[] values, RectangleF plot, Func<int, Color> colorOf)
        {
            // Only positive values count toward the total. If none are positive, nothing is drawn.
            double total = values.Where(v => v > 0).Sum();
            if (total <= 0)
                return;
            // The pie is fitted into a square centred in the plot, so it is drawn as a circle.
            float side = Math.Min(plot.Width, plot.Height);
            var square = new RectangleF(plot.Left + (plot.Width - side) / 2, plot.Top + (plot.Height - side) / 2, side, side);
            // GDI+ measures angles clockwise from 3 o'clock, so -90 starts the first slice at 12
            // o'clock.
            float start = -90;
            for (int i = 0; i < values.Length; i++)
            {
                // Non-positive values get no slice, but the following slices keep their own
                // indices for color.
                if (values[i] <= 0)
                    continue;
                // Each slice sweeps its share of 360 degrees, so values 1 and 3 sweep 90 and 270
                // degrees.
                float sweep = (float)(values[i] / total * 360);
                using (var brush = new SolidBrush(colorOf(i)))
                    g.FillPie(brush, square.X, square.Y, square.Width, square.Height, start, sweep);
                start += sweep;
            }
        }
    }
}
