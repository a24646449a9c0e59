/*
 * Applies formatting to a CIM chart's text, line and fill properties, and reads that formatting
 * back as strings. ApplyFormatStyle either copies a whole deserialized ChartTheme onto the chart
 * and reports whether the palette colour ramp changed, or changes one setting on the parts of one
 * element. For a single setting, ApplyFormatStyle and QueryFormatStyle both call
 * CollectFormatTargets, which puts the chart's own text, line or background property objects for
 * an element into lists, so both methods see the same parts in the same order. A ';'-separated
 * style string gives one value per part by list position, and QueryFormatStyle builds strings in
 * that same form. XML conversion of colours, line styles and themes runs inside QueuedTask.Run.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Controls;
using System.Text.Json;

namespace ArcGIS.Desktop.Charts
{
    internal static partial class ChartUtils
    {
        /// <summary>
        /// Returns true only on the theme path, and only when the palette colour ramp serializes
        /// differently after the theme is applied. A null chart returns false and nothing changes.
        /// In every other case the chart passed in is changed in place.
        /// </summary>
        internal static async Task<bool> ApplyFormatStyle(CIMChart cimChart, FormatElementType formatElementType, FormatStyleType formatStyleType, string formatStyleString)
        {
            bool paletteChanged = false;

            if (cimChart == null)
            {
                return paletteChanged;
            }

            // With enumStyleType_All, formatStyleString is read as a serialized ChartTheme, and
            // its objects are assigned to the chart as references, replacing the chart's own
            // property objects. This path reads Axes[0], GeneralProperties and Legend with no null
            // or length checks, so the chart needs at least one axis and both of those objects.
            if (formatStyleType == FormatStyleType.enumStyleType_All)
            {
                // The deserialization runs through QueuedTask.Run and is awaited, so every
                // assignment below sees the finished theme.
                ChartTheme themeStyle = await QueuedTask.Run(() => XmlUtil.DeserializeXML<ChartTheme>(formatStyleString));
                //update chart with theme settings
                cimChart.Axes[0].LabelText = (themeStyle.XAxisLabels != null ? themeStyle.XAxisLabels : themeStyle.AxisLabels);
                // As with the labels, each X-specific entry wins when it is non-null and the
                // shared Axis entry is used otherwise. For example, XAxisTitle null and AxisTitles
                // set gives AxisTitles; when both are null the axis gets null.
                cimChart.Axes[0].TitleText = (themeStyle.XAxisTitle != null ? themeStyle.XAxisTitle : themeStyle.AxisTitles);
                cimChart.Axes[0].AxisLineSymbolProperties = (themeStyle.XAxisLine != null ? themeStyle.XAxisLine : themeStyle.AxisLines);
                // Index 1 takes the Y entries. The length check lets a chart with a single axis
                // keep only its X settings.
                if (cimChart.Axes.Length > 1)
                {
                    cimChart.Axes[1].LabelText = (themeStyle.YAxisLabels != null ? themeStyle.YAxisLabels : themeStyle.AxisLabels);
                    cimChart.Axes[1].TitleText = (themeStyle.YAxisTitle != null ? themeStyle.YAxisTitle : themeStyle.AxisTitles);
                    cimChart.Axes[1].AxisLineSymbolProperties = (themeStyle.YAxisLine != null ? themeStyle.YAxisLine : themeStyle.AxisLines);
                }
                // Index 3 takes the right-hand Y entries, and only when the array has at least
                // four slots. Index 2 is never styled by name here and is reached only by the
                // guide loop below.
                if (cimChart.Axes.Length > 3)
                {
                    cimChart.Axes[3].LabelText = (themeStyle.YRightAxisLabels != null ? themeStyle.YRightAxisLabels : themeStyle.AxisLabels);
                    cimChart.Axes[3].TitleText = (themeStyle.YRightAxisTitle != null ? themeStyle.YRightAxisTitle : themeStyle.AxisTitles);
                    cimChart.Axes[3].AxisLineSymbolProperties = (themeStyle.YRightAxisLine != null ? themeStyle.YRightAxisLine : themeStyle.AxisLines);
                }
                // These general properties, and the legend entries further down, are assigned as
                // the theme holds them, with no fallback, so a null in the theme becomes a null on
                // the chart.
                cimChart.GeneralProperties.TitleText = themeStyle.TitleText;
                cimChart.GeneralProperties.BackgroundSymbolProperties = themeStyle.Background;
                cimChart.GeneralProperties.GridLineSymbolProperties = themeStyle.GridLines;
                cimChart.GeneralProperties.VerticalGridLineSymbolProperties = themeStyle.VerticalGridLines;
                // The old ramp is kept before any change so that its JSON can be compared once a
                // palette has been chosen.
                CIMColorRamp tempColorRamp = cimChart.GeneralProperties.PaletteColorRamp;
                // Palette precedence is fixed, then multipart, then random HSV. When the theme
                // holds none of the three, the chart keeps its ramp and paletteChanged comes out
                // false.
                if (themeStyle.PaletteFixed != null)
                {
                    cimChart.GeneralProperties.PaletteColorRamp = themeStyle.PaletteFixed;
                }
                else if (themeStyle.PaletteMultipart != null)
                {
                    cimChart.GeneralProperties.PaletteColorRamp = themeStyle.PaletteMultipart;
                }
                else if (themeStyle.PaletteRandomHSV != null)
                {
                    cimChart.GeneralProperties.PaletteColorRamp = themeStyle.PaletteRandomHSV;
                }
                // The comparison is by serialized JSON, not by reference, so a theme ramp equal in
                // content to the old one gives false. Serialize<object> writes the runtime type,
                // so fields of ramp subclasses take part in the comparison.
                paletteChanged = JsonSerializer.Serialize<object>(tempColorRamp) != JsonSerializer.Serialize<object>(cimChart.GeneralProperties.PaletteColorRamp);
                cimChart.Legend.LegendText = themeStyle.LegendText;
                cimChart.Legend.LegendTitle = themeStyle.LegendTitle;
                cimChart.GeneralProperties.FooterText = themeStyle.DescriptionText;

                // Series formatting is skipped when the chart has no series array or an empty one.
                // The type of Series[0] alone picks the series-specific block below.
                if (cimChart.Series != null && cimChart.Series.Length > 0)
                {
                    // Data labels are split by axis: series with VerticalAxis equal to 1 take
                    // DataLabels, and all other series take YRightDataLabels. Each entry is
                    // applied only when it is non-null, so a null entry leaves those series'
                    // labels as they were.
                    if (themeStyle.DataLabels != null)
                    {
                        Array.ForEach(cimChart.Series, s =>
                        {
                            if (s.VerticalAxis == 1)
                            {
                                s.DataLabelText = themeStyle.DataLabels;
                            }
                        }
                        );
                    }

                    if (themeStyle.YRightDataLabels != null)
                    {
                        Array.ForEach(cimChart.Series, s =>
                        {
                            if (s.VerticalAxis != 1)
                            {
                                s.DataLabelText = themeStyle.YRightDataLabels;
                            }
                        }
                        );
                    }
                    //series specific format elements (Bar and Line)
                    if (cimChart.Series[0] is CIMChartBarSeries || cimChart.Series[0] is CIMChartLineSeries)
                    {
                        // Only a bar series gets the moving average line, and only Series[0].
                        // ShowLabels then goes to every series, for bar and line charts alike.
                        if (cimChart.Series[0] is CIMChartBarSeries)
                        {
                            (cimChart.Series[0] as CIMChartBarSeries).MovingAverageLineSymbolProperties = themeStyle.MovingAverageLine;
                        }
                        Array.ForEach(cimChart.Series, s => { s.ShowLabels = themeStyle.DataLabelVisible; });
                    }
                    else if (cimChart.Series[0] is CIMChartHistogramSeries)
                    {
                        // Each histogram line on Series[0] is set only when the theme holds it, so
                        // missing entries leave the chart's own lines in place.
                        if (themeStyle.HistoMeanLine != null)
                        {
                            (cimChart.Series[0] as CIMChartHistogramSeries).MeanLineSymbolProperties = themeStyle.HistoMeanLine;
                        }
                        if (themeStyle.HistoMedianLine != null)
                        {
                            (cimChart.Series[0] as CIMChartHistogramSeries).MedianLineSymbolProperties = themeStyle.HistoMedianLine;
                        }
                        if (themeStyle.HistoStdDevLine != null)
                        {
                            (cimChart.Series[0] as CIMChartHistogramSeries).StandardDeviationLineSymbolProperties = themeStyle.HistoStdDevLine;
                        }
                        if (themeStyle.HistoDistributionLine != null)
                        {
                            (cimChart.Series[0] as CIMChartHistogramSeries).DistributionLineSymbolProperties = themeStyle.HistoDistributionLine;
                        }
                        Array.ForEach(cimChart.Series, s => { s.ShowLabels = themeStyle.DataLabelVisible; });
                    }
                    else if (cimChart.Series[0] is CIMChartScatterSeries && themeStyle.ScatterTrendLine != null)
                    {
                        (cimChart.Series[0] as CIMChartScatterSeries).TrendLineSymbolProperties = themeStyle.ScatterTrendLine;
                    }
                    else if (cimChart.Series[0] is CIMChartScatterPlotMatrixSeries)
                    {
                        // For a scatter plot matrix, the trend line, correlation text and
                        // selection line each change only when their theme entry is non-null.
                        if (themeStyle.ScatterTrendLine != null)
                        {
                            (cimChart.Series[0] as CIMChartScatterPlotMatrixSeries).TrendLineSymbolProperties = themeStyle.ScatterTrendLine;
                        }
                        if (themeStyle.RSquareText != null)
                        {
                            (cimChart.Series[0] as CIMChartScatterPlotMatrixSeries).RSquareText = themeStyle.RSquareText;
                        }
                        if (themeStyle.SelectionLine != null)
                        {
                            (cimChart.Series[0] as CIMChartScatterPlotMatrixSeries).SelectionLineSymbolProperties = themeStyle.SelectionLine;
                        }
                    }
                    else if (cimChart.Series[0] is CIMChartDataClockSeries)
                    {
                        // Order matters here: every series first gets DataLabelVisible, then
                        // Series[0] is overwritten with RingLabelVisible. With two series,
                        // DataLabelVisible true and RingLabelVisible false, series 0 hides its
                        // labels and series 1 shows them.
                        Array.ForEach(cimChart.Series, s => { s.ShowLabels = themeStyle.DataLabelVisible; });
                        cimChart.Series[0].ShowLabels = themeStyle.RingLabelVisible;
                        (cimChart.Series[0] as CIMChartDataClockSeries).ShowWedgeLabel = themeStyle.WedgeLabelVisible;
                        // Wedge label visibility above goes to Series[0] only, while the
                        // WedgeLabels text goes to every series.
                        if (themeStyle.WedgeLabels != null)
                        {
                            Array.ForEach(cimChart.Series, s => ((s as CIMChartDataClockSeries)).WedgeLabelText = themeStyle.WedgeLabels);
                        }
                    }
                    else if (cimChart.Series[0] is CIMChartPieSeries)
                    {
                        // Pie charts take only label visibility from the theme.
                        Array.ForEach(cimChart.Series, s => { s.ShowLabels = themeStyle.DataLabelVisible; });
                    }
                }
                //used for Grid Chart
                if (cimChart.MultiSeriesChartProperties is CIMGridChartProperties)
                {
                    // Grid chart parts are set only when the multi-series properties are
                    // CIMGridChartProperties. Each of the four entries changes only when it is
                    // non-null, and correlation text also needs the grid's ScatterProperties.
                    if (themeStyle.SelectionLine != null)
                    {
                        (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).SelectionLineSymbolProperties = themeStyle.SelectionLine;
                    }
                    if (themeStyle.MiniChartTitle != null)
                    {
                        (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).MiniChartTitleText = themeStyle.MiniChartTitle;
                    }
                    if (themeStyle.MiniChartOutline != null)
                    {
                        (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).MiniChartOutlineSymbolProperties = themeStyle.MiniChartOutline;
                    }
                    if (themeStyle.RSquareText != null && (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).ScatterProperties != null)
                    {
                        (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).ScatterProperties.RSquareText = themeStyle.RSquareText;
                    }
                }
                //axis guides

                for (int i = 0; i < cimChart.Axes.Length; i++)
                {
                    // Guides are styled one axis at a time, and axes that are null or have no
                    // guides are skipped. Index 3 takes YRightGuideLabels; every other index,
                    // index 2 included, takes GuideLabels. A null entry leaves that axis's guides
                    // unchanged.
                    if (cimChart.Axes[i] != null && cimChart.Axes[i].Guides != null && cimChart.Axes[i].Guides.Length > 0)
                    {
                        if (i != 3 && themeStyle.GuideLabels != null)
                        {
                            Array.ForEach(cimChart.Axes[i].Guides, g => { g.LabelText = themeStyle.GuideLabels; });
                        }
                        else if (i == 3 && themeStyle.YRightGuideLabels != null)
                        {
                            Array.ForEach(cimChart.Axes[i].Guides, g => { g.LabelText = themeStyle.YRightGuideLabels; });
                        }
                    }
                }

                // Legend visibility is set last. The method returns here, so the single-setting
                // code below never runs for a theme.
                cimChart.Legend.Visible = themeStyle.LegendVisible;

                return paletteChanged;
            }

            // On the single-setting path, CollectFormatTargets fills these lists with the
            // element's parts in a fixed order. A background element returns its fill instead and
            // leaves both lists empty.
            List<CIMChartTextProperties> chartTextPropertiesList = new List<CIMChartTextProperties>();
            List<CIMChartLineSymbolProperties> chartLineSymbolPropertiesList = new List<CIMChartLineSymbolProperties>();
            CIMChartFillSymbolProperties chartFillSymbolProperties = CollectFormatTargets(cimChart, formatElementType, chartTextPropertiesList, chartLineSymbolPropertiesList);

            //Apply Changes
            string[] formatStringList = formatStyleString.Split(';');

            // This loop applies text settings, and it does nothing when the element has no text
            // parts. Values split from formatStyleString are matched by index and fall back to
            // entry 0. For example, "Arial;Tahoma" over three targets gives Arial, Tahoma, Arial.
            for (int i = 0; i < chartTextPropertiesList.Count; i++)
            {
                // Setting types with no text case, such as Width or Color, pass through this
                // switch with no effect.
                switch (formatStyleType)
                {
                    case FormatStyleType.enumStyleType_FontName:
                        chartTextPropertiesList[i].FontFamilyName = (i < formatStringList.Length ? formatStringList[i] : formatStringList[0]);
                        break;
                    case FormatStyleType.enumStyleType_FontStrikethrough:
                        // Strikethrough reads the whole string, not its split entries, so one
                        // value applies to every text target.
                        chartTextPropertiesList[i].TextStrikethrough = Convert.ToBoolean(formatStyleString);
                        break;
                    case FormatStyleType.enumStyleType_FontStyle:
                        string tempStr = (i < formatStringList.Length ? formatStringList[i] : formatStringList[0]);
                        // Italic is set from the substring alone. Weight checks "Regular" or
                        // "Italic" alone, then "Bold", and anything else becomes Light. For
                        // example, "Bold Italic" gives bold italic and "Italic" regular italic.
                        chartTextPropertiesList[i].FontItalic = tempStr.Contains("Italic");
                        if (tempStr.Contains("Regular") || tempStr.Trim() == "Italic")
                        {
                            chartTextPropertiesList[i].FontWeight = ChartFontWeight.Normal;
                        }
                        else if (tempStr.Contains("Bold"))
                        {
                            chartTextPropertiesList[i].FontWeight = ChartFontWeight.Bold;
                        }
                        else
                        {
                            chartTextPropertiesList[i].FontWeight = ChartFontWeight.Light;
                        }
                        break;
                    case FormatStyleType.enumStyleType_TextColor:
                        // The colour is deserialized from the whole string once per target, so
                        // each text part gets its own colour object. Each QueuedTask.Run is
                        // awaited before the loop moves on, so the captured i still holds the
                        // current index.
                        await QueuedTask.Run(() => chartTextPropertiesList[i].FontFillColor = XmlUtil.DeserializeXMLEx<CIMColor>(formatStyleString));
                        break;
                    case FormatStyleType.enumStyleType_TextSize:
                        // Past the end of the list, entry 0 is parsed. A single value such as
                        // "12" therefore reaches every target. double.Parse uses the current culture.
                        chartTextPropertiesList[i].FontSize = (i < formatStringList.Length ? double.Parse(formatStringList[i]) : double.Parse(formatStringList[0]));
                        break;
                    case FormatStyleType.enumStyleType_Visibility:
                        // bool.Parse ignores case and surrounding spaces, so the "True" or "False"
                        // that QueryFormatStyle returns parses back. Entry 0 is used past the end
                        // of the list.
                        chartTextPropertiesList[i].Visible = (i < formatStringList.Length ? bool.Parse(formatStringList[i]) : bool.Parse(formatStringList[0]));
                        break;
                }
            }

            // The background fill takes only Color and Visibility, each read from the whole
            // string. The line branch runs only when no fill was collected.
            if (chartFillSymbolProperties != null)
            {
                switch (formatStyleType)
                {
                    case FormatStyleType.enumStyleType_Color:
                        await QueuedTask.Run(() => chartFillSymbolProperties.Color = XmlUtil.DeserializeXMLEx<CIMColor>(formatStyleString));
                        break;
                    case FormatStyleType.enumStyleType_Visibility:
                        // The whole string is parsed, so a ';'-list such as "true;false" is not
                        // accepted here and bool.Parse throws.
                        chartFillSymbolProperties.Visible = bool.Parse(formatStyleString);
                        break;
                }
            }
            else
            {
                // This loop applies line settings, and it does nothing when there are no line
                // targets. Color and LineColor are treated alike for lines.
                for (int i = 0; i < chartLineSymbolPropertiesList.Count; i++)
                {

                    switch (formatStyleType)
                    {
                        case FormatStyleType.enumStyleType_Color:
                        case FormatStyleType.enumStyleType_LineColor:
                            // As with text colours, each line gets its own deserialized copy of
                            // the colour in the whole string.
                            await QueuedTask.Run(() => chartLineSymbolPropertiesList[i].Color = XmlUtil.DeserializeXMLEx<CIMColor>(formatStyleString));
                            break;
                        case FormatStyleType.enumStyleType_Width:
                            // Width follows the same per-index rule: "1;2" over three lines gives
                            // 1, 2, 1. Parsing uses the current culture, which is also the culture
                            // QueryFormatStyle's ToString uses.
                            chartLineSymbolPropertiesList[i].Width = (i < formatStringList.Length ? double.Parse(formatStringList[i]) : double.Parse(formatStringList[0]));
                            break;
                        case FormatStyleType.enumStyleType_LineStyle:
                            // The dash style is deserialized from the whole string, so every line
                            // gets the same style.
                            await QueuedTask.Run(() => chartLineSymbolPropertiesList[i].Style = XmlUtil.DeserializeXML<ChartLineDashStyle>(formatStyleString));
                            break;
                        case FormatStyleType.enumStyleType_Visibility:
                            // Past the end of the list, entry 0 is parsed, so a single
                            // "true" or "false" reaches every line.
                            chartLineSymbolPropertiesList[i].Visible = (i < formatStringList.Length ? bool.Parse(formatStringList[i]) : bool.Parse(formatStringList[0]));
                            break;

                    }
                }
            }
            // The palette is never touched on this path, so the result is false here.
            return paletteChanged;
        }

        /// <summary>
        /// The reading counterpart of ApplyFormatStyle: the setting of the element's parts in the form ApplyFormatStyle
        /// takes it, one value when the parts agree and ';'-separated (one a part) when not; a colour or line style that
        /// differs between the parts reads as empty. Null when the element has no part that takes the setting.
        /// </summary>
        internal static async Task<string> QueryFormatStyle(CIMChart cimChart, FormatElementType formatElementType, FormatStyleType formatStyleType)
        {
            // A null chart gives null, the same answer as an element with no parts.
            if (cimChart == null)
                return null;
            var texts = new List<CIMChartTextProperties>();
            var lines = new List<CIMChartLineSymbolProperties>();
            // Collecting through the same helper as ApplyFormatStyle keeps the parts and their
            // order the same. So the n-th value of a ';'-list here is the value ApplyFormatStyle
            // would write to the n-th part.
            var fill = CollectFormatTargets(cimChart, formatElementType, texts, lines);
            // join collapses equal values to one, so widths 1, 1 give "1". Otherwise it keeps
            // every value in part order, so 1, 1, 2 give "1;1;2" rather than "1;2", and positions
            // still line up. Each caller checks for an empty list before using it.
            Func<IEnumerable<string>, string> join = values => values.Distinct().Count() == 1 ? values.First() : string.Join(";", values);
            switch (formatStyleType)
            {
                case FormatStyleType.enumStyleType_FontName:
                case FormatStyleType.enumStyleType_FontStrikethrough:
                case FormatStyleType.enumStyleType_FontStyle:
                case FormatStyleType.enumStyleType_TextColor:
                case FormatStyleType.enumStyleType_TextSize:
                    // Text settings are read by QueryTextFormatStyle from the collected text list.
                    // An element with no text parts gives null.
                    return texts.Count == 0 ? null : await QueryTextFormatStyle(texts, formatStyleType);
                // Visibility checks text first, then the background fill, then lines. Each element
                // fills only one kind of target, so the first non-empty source is the element's
                // own.
                case FormatStyleType.enumStyleType_Visibility:
                    if (texts.Count > 0)
                        return await QueryTextFormatStyle(texts, formatStyleType);
                    if (fill != null)
                        return fill.Visible.ToString();
                    return lines.Count == 0 ? null : join(lines.Select(l => l.Visible.ToString()));
                // The when guard sends Color for a background element to its fill. For any other
                // element, Color falls to the next case and is read from the lines, the same way
                // ApplyFormatStyle writes it.
                case FormatStyleType.enumStyleType_Color when fill != null:
                    return await QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(fill.Color));
                case FormatStyleType.enumStyleType_Color:
                case FormatStyleType.enumStyleType_LineColor:
                    if (lines.Count == 0)
                        return null;
                    // Colours count as the same when their Values arrays hold equal numbers in the
                    // same order.
                    if (!lines.TrueForAll(l => l.Color.Values.SequenceEqual(lines[0].Color.Values)))
                        return string.Empty;
                    return await QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(lines[0].Color));
                case FormatStyleType.enumStyleType_Width:
                    // Widths are formatted with the current culture, the same culture double.Parse
                    // uses when ApplyFormatStyle reads them back.
                    return lines.Count == 0 ? null : join(lines.Select(l => l.Width.ToString()));
                case FormatStyleType.enumStyleType_LineStyle:
                    if (lines.Count == 0)
                        return null;
                    // Styles are compared with ==, and when all match only the first line's style
                    // is serialized.
                    return lines.TrueForAll(l => l.Style == lines[0].Style) ? await QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(lines[0].Style)) : string.Empty;
            }
            // Reached for setting types not listed above, such as enumStyleType_All, so a whole
            // theme cannot be queried.
            return null;
        }

        /// <summary>
        /// The chart's own property objects that a format element covers (the text and line lists filled, the
        /// background fill returned), so that a change to them changes the chart in place.
        /// </summary>
        private static CIMChartFillSymbolProperties CollectFormatTargets(CIMChart cimChart, FormatElementType formatElementType,
            List<CIMChartTextProperties> chartTextPropertiesList, List<CIMChartLineSymbolProperties> chartLineSymbolPropertiesList)
        {
            // The lists hold the chart's own property objects, so changing them below changes the
            // chart in place. The add helpers skip nulls, so a part with no properties object is
            // left unformatted without error.
            // Background is the only fill target. When it is set, the line list is never visited.
            CIMChartFillSymbolProperties chartFillSymbolProperties = null;

            Action<CIMChartTextProperties> addToTextPropertiesList = s => { if (s != null) { chartTextPropertiesList.Add(s); } };
            Action<CIMChartLineSymbolProperties> addToLineSymbolPropertiesList = s => { if (s != null) { chartLineSymbolPropertiesList.Add(s); } };

            // Elements that name one axis use fixed indices: 0 for X, 1 for Y and 3 for the right
            // Y axis. Index 2 is reached only by the whole-axes, all-text, all-lines and guide
            // cases. The Y and right-Y cases check the array length first, while the X cases need
            // Axes[0] to exist.
            switch (formatElementType)
            {
                case FormatElementType.enumElementType_AxisLabels:
                    // Whole-axes cases skip null axes, so the list can be shorter than the axis
                    // array. A ';'-list then lines up with the non-null axes in array order.
                    Array.ForEach(cimChart.Axes, ax => { if (ax != null) { addToTextPropertiesList(ax.LabelText); } }); break;
                case FormatElementType.enumElementType_XAxisLabels:
                    addToTextPropertiesList(cimChart.Axes[0].LabelText); break;
                case FormatElementType.enumElementType_YAxisLabels:
                    if (cimChart.Axes.Length > 1)
                    {
                        addToTextPropertiesList(cimChart.Axes[1].LabelText);
                    }
                    break;
                case FormatElementType.enumElementType_YRightAxisLabels:
                    if (cimChart.Axes.Length > 3)
                    {
                        addToTextPropertiesList(cimChart.Axes[3].LabelText);
                    }
                    break;
                case FormatElementType.enumElementType_AxisTitles:
                    Array.ForEach(cimChart.Axes, ax => { if (ax != null) { addToTextPropertiesList(ax.TitleText); } }); break;
                case FormatElementType.enumElementType_XAxisTitle:
                    addToTextPropertiesList(cimChart.Axes[0].TitleText); break;
                case FormatElementType.enumElementType_YAxisTitle:
                    if (cimChart.Axes.Length > 1)
                    {
                        addToTextPropertiesList(cimChart.Axes[1].TitleText);
                    }
                    break;
                case FormatElementType.enumElementType_YRightAxisTitle:
                    if (cimChart.Axes.Length > 3)
                    {
                        addToTextPropertiesList(cimChart.Axes[3].TitleText);
                    }
                    break;
                case FormatElementType.enumElementType_ChartTitle:
                    // The chart title, grid lines, background, legend and description cases need
                    // GeneralProperties or Legend to be set, since they are read directly.
                    addToTextPropertiesList(cimChart.GeneralProperties.TitleText); break;
                case FormatElementType.enumElementType_AxisLines:
                    Array.ForEach(cimChart.Axes, ax => { if (ax != null) { addToLineSymbolPropertiesList(ax.AxisLineSymbolProperties); } }); break;
                case FormatElementType.enumElementType_XAxisLine:
                    addToLineSymbolPropertiesList(cimChart.Axes[0].AxisLineSymbolProperties); break;
                case FormatElementType.enumElementType_YAxisLine:
                    if (cimChart.Axes.Length > 1)
                    {
                        addToLineSymbolPropertiesList(cimChart.Axes[1].AxisLineSymbolProperties);
                    }
                    break;
                case FormatElementType.enumElementType_YRightAxisLine:
                    if (cimChart.Axes.Length > 3)
                    {
                        addToLineSymbolPropertiesList(cimChart.Axes[3].AxisLineSymbolProperties);
                    }
                    break;
                case FormatElementType.enumElementType_Background:
                    chartFillSymbolProperties = cimChart.GeneralProperties.BackgroundSymbolProperties; break;
                case FormatElementType.enumElementType_GridLines:
                    addToLineSymbolPropertiesList(cimChart.GeneralProperties.GridLineSymbolProperties); break;
                case FormatElementType.enumElementType_VerticalGridLines:
                    addToLineSymbolPropertiesList(cimChart.GeneralProperties.VerticalGridLineSymbolProperties); break;
                case FormatElementType.enumElementType_LegendText:
                    addToTextPropertiesList(cimChart.Legend.LegendText); break;
                case FormatElementType.enumElementType_LegendTitle:
                    addToTextPropertiesList(cimChart.Legend.LegendTitle); break;
                case FormatElementType.enumElementType_DescriptionText:
                    addToTextPropertiesList(cimChart.GeneralProperties.FooterText); break;
                case FormatElementType.enumElementType_AllText:
                    // The AllText order decides how a ';'-list is matched. It is label then title
                    // per axis, then chart title, legend text, legend title and description, then
                    // data labels of every series, data clock wedge labels and scatter matrix
                    // correlation text, then guide labels axis by axis, and last the grid chart's
                    // mini chart title and correlation text.
                    Array.ForEach(cimChart.Axes, ax => { if (ax != null) { addToTextPropertiesList(ax.LabelText); addToTextPropertiesList(ax.TitleText); } });
                    addToTextPropertiesList(cimChart.GeneralProperties.TitleText);
                    addToTextPropertiesList(cimChart.Legend.LegendText);
                    addToTextPropertiesList(cimChart.Legend.LegendTitle);
                    addToTextPropertiesList(cimChart.GeneralProperties.FooterText);
                    if (cimChart.Series != null)
                    {
                        Array.ForEach(cimChart.Series, s => { addToTextPropertiesList(s.DataLabelText); });
                        Array.ForEach(cimChart.Series, s => { if (s is CIMChartDataClockSeries) { addToTextPropertiesList((s as CIMChartDataClockSeries).WedgeLabelText); } });
                        Array.ForEach(cimChart.Series, s => { if (s is CIMChartScatterPlotMatrixSeries) { addToTextPropertiesList((s as CIMChartScatterPlotMatrixSeries).RSquareText); } });
                    }
                    Array.ForEach(cimChart.Axes, ax => { if (ax != null && ax.Guides != null) { Array.ForEach(ax.Guides, g => { addToTextPropertiesList(g.LabelText); }); } });
                    // Grid chart text is added only when multi-series properties exist and are
                    // enabled.
                    if (cimChart.MultiSeriesChartProperties != null && cimChart.MultiSeriesChartProperties.Enabled)
                    {
                        addToTextPropertiesList((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).MiniChartTitleText);
                        if ((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).ScatterProperties != null)
                        {
                            addToTextPropertiesList((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).ScatterProperties.RSquareText);
                        }
                    }
                    break;
                case FormatElementType.enumElementType_AllLines:
                    Array.ForEach(cimChart.Axes, ax => { if (ax != null) { addToLineSymbolPropertiesList(ax.AxisLineSymbolProperties); } });
                    addToLineSymbolPropertiesList(cimChart.GeneralProperties.GridLineSymbolProperties);
                    addToLineSymbolPropertiesList(cimChart.GeneralProperties.VerticalGridLineSymbolProperties);
                    // AllLines takes selection lines from scatter plot matrix series when any
                    // exist. Only when there are none, and multi-series properties are enabled,
                    // are the grid chart's selection line and mini chart outline added.
                    if (cimChart.Series != null && cimChart.Series.Any(s => s is CIMChartScatterPlotMatrixSeries))
                    {
                        Array.ForEach(cimChart.Series, s => { if (s is CIMChartScatterPlotMatrixSeries) { addToLineSymbolPropertiesList((s as CIMChartScatterPlotMatrixSeries).SelectionLineSymbolProperties); } });
                    }
                    else if (cimChart.MultiSeriesChartProperties != null && cimChart.MultiSeriesChartProperties.Enabled)
                    {
                        addToLineSymbolPropertiesList((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).SelectionLineSymbolProperties);
                        addToLineSymbolPropertiesList((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).MiniChartOutlineSymbolProperties);
                    }
                    break;
                case FormatElementType.enumElementType_DataLabels:
                    if (cimChart.Series != null)
                    {
                        Array.ForEach(cimChart.Series, s =>
                        {
                            // As on the theme path, VerticalAxis equal to 1 picks the series whose
                            // labels count as DataLabels; every other value belongs to
                            // YRightDataLabels below.
                            if (s.VerticalAxis == 1)
                            {
                                addToTextPropertiesList(s.DataLabelText);
                            }
                        }
                        );
                    }
                    break;
                case FormatElementType.enumElementType_YRightDataLabels:
                    if (cimChart.Series != null)
                    {
                        Array.ForEach(cimChart.Series, s =>
                        {
                            if (s.VerticalAxis != 1)
                            {
                                addToTextPropertiesList(s.DataLabelText);
                            }
                        }
                        );
                    }
                    break;
                case FormatElementType.enumElementType_WedgeLabels:
                    if (cimChart.Series != null)
                    {
                        Array.ForEach(cimChart.Series, s => { if (s is CIMChartDataClockSeries) { addToTextPropertiesList((s as CIMChartDataClockSeries).WedgeLabelText); } });
                    }
                    break;
                case FormatElementType.enumElementType_GuideLabels:
                    // GuideLabels covers every axis except index 3, which belongs to
                    // YRightGuideLabels alone. This matches the split the theme path uses.
                    for (int i = 0; i < cimChart.Axes.Length; i++)
                    {
                        if (i != 3 && cimChart.Axes[i] != null && cimChart.Axes[i].Guides != null)
                        {
                            Array.ForEach(cimChart.Axes[i].Guides, g => { addToTextPropertiesList(g.LabelText); });
                        }
                    }
                    break;
                case FormatElementType.enumElementType_YRightGuideLabels:
                    if (cimChart.Axes.Length > 3 && cimChart.Axes[3] != null && cimChart.Axes[3].Guides != null)
                    {
                        Array.ForEach(cimChart.Axes[3].Guides, g => { addToTextPropertiesList(g.LabelText); });
                    }
                    break;
                case FormatElementType.enumElementType_CorrelationText:
                    if (cimChart.Series != null)
                    {
                        Array.ForEach(cimChart.Series, s => { if (s is CIMChartScatterPlotMatrixSeries) { addToTextPropertiesList((s as CIMChartScatterPlotMatrixSeries).RSquareText); } });
                    }
                    // Correlation text can come from both scatter matrix series and the grid
                    // chart's scatter properties, with the series added first.
                    if (cimChart.MultiSeriesChartProperties != null && cimChart.MultiSeriesChartProperties.Enabled && (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).ScatterProperties != null)
                    {
                        addToTextPropertiesList((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).ScatterProperties.RSquareText);
                    }
                    break;
                case FormatElementType.enumElementType_SelectionLine:
                    // SelectionLine follows the same either-or rule as AllLines: scatter matrix
                    // series win over the grid chart.
                    if (cimChart.Series != null && cimChart.Series.Any(s => s is CIMChartScatterPlotMatrixSeries))
                    {
                        Array.ForEach(cimChart.Series, s => { if (s is CIMChartScatterPlotMatrixSeries) { addToLineSymbolPropertiesList((s as CIMChartScatterPlotMatrixSeries).SelectionLineSymbolProperties); } });
                    }
                    else if (cimChart.MultiSeriesChartProperties != null && cimChart.MultiSeriesChartProperties.Enabled)
                    {
                        addToLineSymbolPropertiesList((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).SelectionLineSymbolProperties);
                    }
                    break;
                case FormatElementType.enumElementType_MiniChartTitle:
                    // Mini chart parts are collected only for an enabled CIMGridChartProperties.
                    // Otherwise the list stays empty and QueryFormatStyle returns null.
                    if (cimChart.MultiSeriesChartProperties is CIMGridChartProperties && cimChart.MultiSeriesChartProperties.Enabled)
                    {
                        addToTextPropertiesList((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).MiniChartTitleText);
                    }
                    break;
                case FormatElementType.enumElementType_MiniChartOutline:
                    if (cimChart.MultiSeriesChartProperties is CIMGridChartProperties && cimChart.MultiSeriesChartProperties.Enabled)
                    {
                        addToLineSymbolPropertiesList((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).MiniChartOutlineSymbolProperties);
                    }
                    break;
            }

            // Null for every element except Background, and also for Background when the chart has
            // no background object. In that case ApplyFormatStyle goes on to the empty line list
            // and nothing changes.
            return chartFillSymbolProperties;
        }
    }
}
