using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
    internal static partial class ChartUtils
    {
        /// <summary>
        /// Each call returns a new collection, and the options keep the Add order written here. A
        /// series type without a case gets an empty collection. FindResource throws if a key is
        /// missing, and "as" gives a null image when the resource is not an ImageSource.
        /// </summary>
        internal static ObservableCollection<ComboBoxOption<SeriesDisplayType>> GetSeriesOptionsCollection(SeriesType st)
        {
            var seriesOptions = new ObservableCollection<ComboBoxOption<SeriesDisplayType>>();
            switch (st)
            {
                case SeriesType.enumSeriesType_Bar:
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_SideBySide, Application.Current.FindResource("Side_By_Side_Bars24") as ImageSource, LocalResources.ChartPaneRes.SideBySideLabel, "", "", LocalResources.ChartPaneRes.SideBySideDesc));
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Stacked, Application.Current.FindResource("Stacked_Bars24") as ImageSource, LocalResources.ChartPaneRes.StackedLabel, "", "", LocalResources.ChartPaneRes.StackedDesc));
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Stacked100, Application.Current.FindResource("Stacked_Bars_100_Percent24") as ImageSource, LocalResources.ChartPaneRes.Stacked100Label, "", "", LocalResources.ChartPaneRes.Stacked100Desc));
                    // The grid option is always added last for every series type that offers it.
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Grid, Application.Current.FindResource("ChartGrid24") as ImageSource, LocalResources.ChartPaneRes.MultiSeriesChart_GridChart_Label, "", "", LocalResources.ChartPaneRes.MultiSeriesGridDesc));
                    break;
                case SeriesType.enumSeriesType_Line:
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Single, Application.Current.FindResource("LineSingleChart24") as ImageSource, LocalResources.ChartPaneRes.MultiSeriesChart_SingleChart_Label, "", "", LocalResources.ChartPaneRes.LineSingleChartDesc));
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Grid, Application.Current.FindResource("ChartGrid24") as ImageSource, LocalResources.ChartPaneRes.MultiSeriesChart_GridChart_Label, "", "", LocalResources.ChartPaneRes.MultiSeriesGridDesc));
                    break;
                case SeriesType.enumSeriesType_Area:
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Single, Application.Current.FindResource("LineSingleChart24") as ImageSource, LocalResources.ChartPaneRes.MultiSeriesChart_SingleChart_Label, "", "", LocalResources.ChartPaneRes.LineSingleChartDesc));
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Stacked, Application.Current.FindResource("AreaChartStacked24") as ImageSource, LocalResources.ChartPaneRes.StackedAreaLabel, "", "", LocalResources.ChartPaneRes.StackedDesc));
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Stacked100, Application.Current.FindResource("AreaChartStacked10024") as ImageSource, LocalResources.ChartPaneRes.StackedArea100Label, "", "", LocalResources.ChartPaneRes.Stacked100Desc));
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Grid, Application.Current.FindResource("ChartGrid24") as ImageSource, LocalResources.ChartPaneRes.MultiSeriesChart_GridChart_Label, "", "", LocalResources.ChartPaneRes.MultiSeriesGridDesc));
                    break;
                case SeriesType.enumSeriesType_Scatter:
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Single, Application.Current.FindResource("ScatterSingleChart24") as ImageSource, LocalResources.ChartPaneRes.MultiSeriesChart_SingleChart_Label, "", "", LocalResources.ChartPaneRes.ScatterSingleChartDesc));
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Grid, Application.Current.FindResource("ChartGrid24") as ImageSource, LocalResources.ChartPaneRes.MultiSeriesChart_GridChart_Label, "", "", LocalResources.ChartPaneRes.MultiSeriesGridDesc));
                    break;
                // Box plots offer side-by-side and mean lines but no grid option.
                case SeriesType.enumSeriesType_BoxPlot:
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_SideBySide, Application.Current.FindResource("MultiBoxChart24") as ImageSource, LocalResources.ChartPaneRes.SideBySideLabel, "", "", LocalResources.ChartPaneRes.BoxSideBySideDesc));
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_MeanLines, Application.Current.FindResource("MeanLinesChart24") as ImageSource, LocalResources.ChartPaneRes.MeanLinesButtonLabel, "", "", LocalResources.ChartPaneRes.BoxMeanLinesDesc));
                    break;
                case SeriesType.enumSeriesType_Pie:
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Single, Application.Current.FindResource("PieChart24") as ImageSource, LocalResources.ChartPaneRes.MultiSeriesChart_SingleChart_Label, "", "", LocalResources.ChartPaneRes.ScatterSingleChartDesc));
                    seriesOptions.Add(new ComboBoxOption<SeriesDisplayType>(SeriesDisplayType.enumSeriesDisplay_Grid, Application.Current.FindResource("ChartGrid24") as ImageSource, LocalResources.ChartPaneRes.MultiSeriesChart_GridChart_Label, "", "", LocalResources.ChartPaneRes.MultiSeriesGridDesc));
                    break;
                default:
                    break;
            }

            return seriesOptions;
        }

        /// <summary>
        /// The list is held in a static field and every default call gets the same instance. A
        /// change one caller makes to it is seen by all callers.
        /// </summary>
        internal static ObservableCollection<ComboBoxOption<ChartTrendLineFitType>> GetTrendLineFitCollectionAsync(bool staticCollection = true)
        {
            // The non-short-circuit & still acts as a plain bool AND here. With staticCollection
            // false, the list is rebuilt and replaces the cached field, so later default calls
            // return the rebuilt instance and not the earlier one.
            if (_trendLineFitItemCollection != null & staticCollection)
                return _trendLineFitItemCollection;

            _trendLineFitItemCollection = new ObservableCollection<ComboBoxOption<ChartTrendLineFitType>>();
            // Only the linear entry passes an empty fifth argument. Every other fit type passes
            // TrendDisabledTooltip there.
            _trendLineFitItemCollection.Add(new ComboBoxOption<ChartTrendLineFitType>(ChartTrendLineFitType.enumFitTypeLinear, null, LocalResources.ChartPaneRes.RegressionLinear, "", "", ""));
            _trendLineFitItemCollection.Add(new ComboBoxOption<ChartTrendLineFitType>(ChartTrendLineFitType.enumFitTypeExponential, null, LocalResources.ChartPaneRes.RegressionExponential, "", LocalResources.ChartPaneRes.TrendDisabledTooltip, ""));
            _trendLineFitItemCollection.Add(new ComboBoxOption<ChartTrendLineFitType>(ChartTrendLineFitType.enumFitTypeLogarithmic, null, LocalResources.ChartPaneRes.RegressionLog, "", LocalResources.ChartPaneRes.TrendDisabledTooltip, ""));
            _trendLineFitItemCollection.Add(new ComboBoxOption<ChartTrendLineFitType>(ChartTrendLineFitType.enumFitTypePower, null, LocalResources.ChartPaneRes.RegressionPower, "", LocalResources.ChartPaneRes.TrendDisabledTooltip, ""));
            _trendLineFitItemCollection.Add(new ComboBoxOption<ChartTrendLineFitType>(ChartTrendLineFitType.enumFitTypePolynomial, null, LocalResources.ChartPaneRes.RegressionPolynomial, "", LocalResources.ChartPaneRes.TrendDisabledTooltip, ""));
            return _trendLineFitItemCollection;
        }

        internal static ObservableCollection<ComboBoxOption<ProfileGraphVariableInYAxis>> GetProfileGraphVariableInYAxisCollectionAsync(bool staticCollection = true)
        {
            if (_profileGraphVariableInYAxisItemCollection != null & staticCollection)
                return _profileGraphVariableInYAxisItemCollection;

            _profileGraphVariableInYAxisItemCollection = new ObservableCollection<ComboBoxOption<ProfileGraphVariableInYAxis>>();

            // Z is listed first and passes no TrendDisabledTooltip text. M passes it in the same
            // position as the non-linear trend fits.
            _profileGraphVariableInYAxisItemCollection.Add(new ComboBoxOption<ProfileGraphVariableInYAxis>(ProfileGraphVariableInYAxis.enumGraphYVariableZ, null, LocalResources.ChartPaneRes.GraphZValues, "", "", ""));
            _profileGraphVariableInYAxisItemCollection.Add(new ComboBoxOption<ProfileGraphVariableInYAxis>(ProfileGraphVariableInYAxis.enumGraphYVariableM, null, LocalResources.ChartPaneRes.GraphMValues, "", LocalResources.ChartPaneRes.TrendDisabledTooltip, ""));
            return _profileGraphVariableInYAxisItemCollection;
        }

        internal static ObservableCollection<ComboBoxOption<ProfileGraphLineSeriesType>> GetProfileGraphLineSeriesTypeCollectionAsync(bool staticCollection = true)
        {
            if (_profileGraphLineSeriesTypeItemCollection != null & staticCollection)
                return _profileGraphLineSeriesTypeItemCollection;

            _profileGraphLineSeriesTypeItemCollection = new ObservableCollection<ComboBoxOption<ProfileGraphLineSeriesType>>();

            // Line only is the first entry and the only one without the TrendDisabledTooltip text.
            _profileGraphLineSeriesTypeItemCollection.Add(new ComboBoxOption<ProfileGraphLineSeriesType>(ProfileGraphLineSeriesType.enumProfileGraphStyle_LineOnly, null, LocalResources.ChartPaneRes.ProfileGraphStyleLineOnly, "", "", ""));
            _profileGraphLineSeriesTypeItemCollection.Add(new ComboBoxOption<ProfileGraphLineSeriesType>(ProfileGraphLineSeriesType.enumProfileGraphStyle_LineAndVertices, null, LocalResources.ChartPaneRes.ProfileGraphStyleLineAndVertices, "", LocalResources.ChartPaneRes.TrendDisabledTooltip, ""));
            _profileGraphLineSeriesTypeItemCollection.Add(new ComboBoxOption<ProfileGraphLineSeriesType>(ProfileGraphLineSeriesType.enumProfileGraphStyle_Fill, null, LocalResources.ChartPaneRes.ProfileGraphStyleFill, "", LocalResources.ChartPaneRes.TrendDisabledTooltip, ""));
            return _profileGraphLineSeriesTypeItemCollection;
        }
        public static string DoubleToString(string strDouble, double maxErr = 0.000001)
        {
            if (strDouble == null) return "";
            // The input is parsed with the invariant culture but shown in the current culture, so
            // "1234.5" becomes "1,234.5" under en-US. Only null maps to an empty result. An empty
            // or non-numeric string makes double.Parse throw FormatException.
            return DoubleToString(double.Parse(strDouble, CultureInfo.InvariantCulture.NumberFormat), maxErr);
        }
        /// <summary>
        /// Convert double to a default or general format string
        /// -- for values too small for the grouped format, use general format with 3 significant digits
        /// -- for other values, use a grouped format with up to 10 decimal places
        /// </summary>
        public static string DoubleToString(double d, double maxErr = 0.000001)
        {
            string strVal;
            if (double.IsNaN(d))
            {
                strVal = "";
            }
            else
            {
                // At most ten decimals are kept, so 1.123456789012 shows as "1.123456789", and
                // 1234567.891 shows as "1,234,567.891". The group and decimal marks depend on the
                // current culture.
                strVal = string.Format(CultureInfo.CurrentCulture, "{0:#,##0.##########}", d);
            }
            if (!double.IsNaN(d) && d != 0 && Convert.ToDouble(strVal) == 0)
            {
                strVal = d.ToString("G3");
            }

            return strVal;
        }

        /// <summary>
        /// Get the Color type of Histogram chart -- Color_Gray or Color_Schematic
        /// </summary>
        public static async Task<Tuple <ChartColorType,bool > > GetColorType_Histogram(MapMember mapMember, int nSeries, string fieldName, string splitFieldName)
        {
            // Any map member that is not a FeatureLayer gets gray, with the second item false.
            if (mapMember is ArcGIS.Desktop.Mapping.FeatureLayer flyr)
            {
                // get the renderer of feature layer
                var renderer = await QueuedTask.Run(
                    () =>
                    {
                        return (flyr as ArcGIS.Desktop.Mapping.FeatureLayer).GetRenderer();
                    });

                // Unique value renderer
                var uvRenderer = renderer as CIMUniqueValueRenderer;
                // Only unique value renderers are examined. Simple and other renderers fall
                // through to gray, so the second item is true only on this split-field match.
                if (uvRenderer != null)
                {
                    // only when unique value renderer has single field and this field is the 
                    // same as "Split By" field, use the "Split By" categories to color each symbol
                    // use gray color markers otherwise
                    if (uvRenderer.Fields?.Length == 1 && !string.IsNullOrEmpty(splitFieldName) && uvRenderer.Fields[0] == splitFieldName)
                        return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, true);
                }

            }

            return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);
        }
        public static async Task<Tuple<ChartColorType,bool>> GetColorType_Scatter(MapMember mapMember, int nSeries, string splitFieldName)
        {

            if (mapMember is ArcGIS.Desktop.Mapping.FeatureLayer flyr)
            {
                // get the renderer of feature layer
                var renderer = await QueuedTask.Run(
                    () =>
                    {
                        return (flyr as ArcGIS.Desktop.Mapping.FeatureLayer).GetRenderer();
                    });

                // Simple renderer
                var simpleRenderer = renderer as CIMSimpleRenderer;
                if (simpleRenderer != null)
                {
                    // Only point symbols are checked. A simple renderer with any other symbol type
                    // gives null here, skips the color and picture checks, and goes straight to
                    // the series-count rule.
                    var singleSymbol = ((simpleRenderer as CIMSimpleRenderer).Symbol?.Symbol as CIMPointSymbol);
                    // Reset schematic color based on whether symbol is set to No color or No color in any symbol layers
                    // when symbol color is not set and no color in symbol layers, the nullColor is default color 
                    // returned by GetSymbolColor in a non-schematic layer: 
                    // RGBColor with RGB values 255, 255, 255 and alpha 0
                    if (singleSymbol != null)
                    {
                        List<CIMColor> CimColorValues = new List<CIMColor>();
                        // This is built fresh on each call and compared against every collected
                        // color, so the result does not depend on earlier calls.
                        var nullColor = new CIMRGBColor() { R = 255, G = 255, B = 255, Alpha = 0, ColorSpace = null };
                        SymbolUtil.GetSymbolColor(singleSymbol, false, CimColorValues);
                        // All returns true for an empty list. A symbol for which GetSymbolColor
                        // adds no colors is therefore treated as colorless and gets gray, as does
                        // one whose every collected color equals nullColor.
                        if (CimColorValues.All(c => CIMColor.AreEqual(c, nullColor)))
                            return new Tuple<ChartColorType,bool> (ChartColorType.SingleColor,false);
                        else if (singleSymbol.SymbolLayers?.Length > 0 && singleSymbol.SymbolLayers[0] is CIMPictureMarker)
                            return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);
                    }

                    //if colorType is enumChartColor_Schematic and nSeries > 1, Schematic color will not be used.
                    if (nSeries > 1)
                        return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);

                    // if the renderer is visual variable renderer on Color field, use original renderer color
                    return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, !(HasVisualVariable_Color(renderer)));
                }

                // Unique value renderer
                var uvRenderer = renderer as CIMUniqueValueRenderer;
                if (uvRenderer != null)
                {
                    // only when unique value renderer has single field and this field is the 
                    // same as "Field to categorize by". 
                    // use the "Field to categorize by" categories to color each symbol
                    if (uvRenderer.Fields != null && uvRenderer.Fields.Length == 1)
                        if (!string.IsNullOrEmpty(splitFieldName) && uvRenderer.Fields[0] == splitFieldName)
                        {
                            return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, true);
                        }
                }
                // This is reached by a unique value renderer whose field does not match, and by
                // every renderer that is neither simple nor unique value. A single series then
                // still gets schematic color, with the second item false.
                if (nSeries ==1)
                    return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, false);
            }

            return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);
        }

        public static async Task<Tuple<ChartColorType, bool>> GetColorType_Bar(MapMember mapMember, int nSeries, string fieldName, string aggregation, string splitFieldName)
        {
            if (mapMember is ArcGIS.Desktop.Mapping.FeatureLayer flyr)
            {
                // get the renderer of feature layer
                var renderer = await QueuedTask.Run(
                    () =>
                    {
                        return (flyr as ArcGIS.Desktop.Mapping.FeatureLayer).GetRenderer();
                    });

                // Simple renderer
                var simpleRenderer = renderer as CIMSimpleRenderer;
                if (simpleRenderer != null)
                {
                    var singleSymbol = ((simpleRenderer as CIMSimpleRenderer).Symbol?.Symbol as CIMPointSymbol);
                    // Reset schematic color based on whether symbol is set to No color or No color in any symbol layers
                    // when symbol color is not set and no color in symbol layers, the nullColor is default color 
                    // returned by GetSymbolColor in a non-schematic layer: 
                    // RGBColor with RGB values 255, 255, 255 and alpha 0
                    if (singleSymbol != null)
                    {
                        List<CIMColor> CimColorValues = new List<CIMColor>();
                        var nullColor = new CIMRGBColor() { R = 255, G = 255, B = 255, Alpha = 0, ColorSpace = null };
                        SymbolUtil.GetSymbolColor(singleSymbol, false, CimColorValues);
                        // The same gray rules as the scatter method. An empty color list or a
                        // picture marker in the first layer ends the check before nSeries is
                        // looked at.
                        if (CimColorValues.All(c => CIMColor.AreEqual(c, nullColor)))
                            return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);
                        else if (singleSymbol.SymbolLayers?.Length > 0 && singleSymbol.SymbolLayers[0] is CIMPictureMarker)
                            return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);
                    }

                    //if ChartColorType is Schematic and nSeries >1, Schematic color will not be used.
                    if (nSeries > 1)
                        return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);

                    // if the renderer is visual variable renderer on Color field, use original renderer color
                    // if the bar chart group by field has aggregation, we cannot use schematic renderer

                    return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, (!(HasVisualVariable_Color(renderer)) || aggregation != LocalResources.ChartPaneRes.NONE));
                }

                // Unique value renderer
                var uvRenderer = renderer as CIMUniqueValueRenderer;
                if (uvRenderer != null)
                {
                    // only when unique value renderer has single field and this field is the 
                    // same as "Bar chart group by". if Bar chart has "Split by", we use "Split by" as category to color bars.
                    // if Bar chart does not have "Split by" and "Field" has no aggregation, use the "Bar chart group by" categories to color each bar.
                    // if Bar chart does not have "Split by" and "Field" has aggregation, use gray color.
                    // if Bar chart does not have "Split by" and does not have "Field", use gray color.

                    if (uvRenderer.Fields != null && uvRenderer.Fields.Length == 1)
                    {
                        // The split-field match is tested before the field match. When both names
                        // equal the renderer field, the split-by result wins whatever nSeries is.
                        if (splitFieldName != null && splitFieldName.Length > 0 && uvRenderer.Fields[0] == splitFieldName)
                        {
                            return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, true);
                        }
                        else if (fieldName != null && fieldName.Length > 0 && uvRenderer.Fields[0] == fieldName)
                        {
                            // On a match with the group-by field and no split match, the number of
                            // series alone decides between gray and schematic.
                            if (nSeries > 1)
                                return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);
                            else
                                return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, false);
                        }
                    }
                }
                // Any renderer that did not return above, including an unmatched unique value
                // renderer, gets schematic color only with a single series and no aggregation.
                if (aggregation == LocalResources.ChartPaneRes.NONE && nSeries == 1)
                    return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, false);
            }

            return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);

        }

        public static async Task<Tuple<ChartColorType, bool>> GetColorType_Line(MapMember mapMember, int nSeries, string fieldName, string aggregation, string splitFieldName)
        {
            if (mapMember is ArcGIS.Desktop.Mapping.FeatureLayer flyr)
            {
                // get the renderer of feature layer
                var renderer = await QueuedTask.Run(
                    () =>
                    {
                        return (flyr as ArcGIS.Desktop.Mapping.FeatureLayer).GetRenderer();
                    });

                // Simple renderer
                var simpleRenderer = renderer as CIMSimpleRenderer;
                if (simpleRenderer != null)
                {
                    var singleSymbol = ((simpleRenderer as CIMSimpleRenderer).Symbol?.Symbol as CIMPointSymbol);
                    // Reset schematic color based on whether symbol is set to No color or No color in any symbol layers
                    // when symbol color is not set and no color in symbol layers, the nullColor is default color 
                    // returned by GetSymbolColor in a non-schematic layer: 
                    // RGBColor with RGB values 255, 255, 255 and alpha 0
                    if (singleSymbol != null)
                    {
                        List<CIMColor> CimColorValues = new List<CIMColor>();
                        var nullColor = new CIMRGBColor() { R = 255, G = 255, B = 255, Alpha = 0, ColorSpace = null };
                        SymbolUtil.GetSymbolColor(singleSymbol, false, CimColorValues);
                        if (CimColorValues.All(c => CIMColor.AreEqual(c, nullColor)))
                            return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);
                        else if (singleSymbol.SymbolLayers?.Length > 0 && singleSymbol.SymbolLayers[0] is CIMPictureMarker)
                            return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);
                    }

                    //if ColorType is Schematic and nSeries >1, schematic color will not be used.
                    if (nSeries > 1)
                        return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);

                    // if the layer use schematic renderer, use schematic colors for the line chart. colors for x/y values or y/x values will be consistent
                    return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, true);
                }

                // Unique value renderer
                var uvRenderer = renderer as CIMUniqueValueRenderer;
                if (uvRenderer != null)
                {
                    // only when unique value renderer has single field and this field is the 
                    // same as "Chart Line over". If "Split by" has been specified, use "Split by" categories to color the line chart;
                    // otherwise, if "Field" has no aggregation, use the "Chart Line over" categories to color the line chart. use gray color in all other cases.

                    if (uvRenderer.Fields != null && uvRenderer.Fields.Length == 1)
                    {
                        // As in the bar method, a split-field match returns before nSeries is
                        // looked at, so several series can still get schematic color on this path.
                        if (splitFieldName != null && splitFieldName.Length > 0 && uvRenderer.Fields[0] == splitFieldName)
                        {
                            return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, true);
                        }
                        else if (fieldName != null && fieldName.Length > 0 && uvRenderer.Fields[0] == fieldName)
                        {
                            if(nSeries > 1)
                                return new Tuple<ChartColorType,bool >(ChartColorType.SingleColor,false);
                            else
                                return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, false);
                        }
                    }
                }
                // The same fallback as the bar method. Unmatched or other renderers get schematic
                // color only with one series and aggregation equal to the localized NONE text.
                if (aggregation == LocalResources.ChartPaneRes.NONE && nSeries == 1)
                    return new Tuple<ChartColorType, bool>(ChartColorType.ColorMatch, false);
            }

            return new Tuple<ChartColorType, bool>(ChartColorType.SingleColor, false);
        }
    }
}
