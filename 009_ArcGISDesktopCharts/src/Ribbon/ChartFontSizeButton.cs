using System;
using System.Globalization;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Charts.Ribbon
{
    /// <summary>
    /// The ChartFontSizeButton group.
    /// </summary>
    internal class ChartFontSizeButton : FontSizeButtonBase
    {
        /// <summary>
        /// Create a new instance of the FontSizeButton object.
        /// </summary>
        /// <param name="increase">True if the font size is to be incremented, false otherwise.</param>
        public ChartFontSizeButton(bool increase) : base(increase)
        {
        }

        /// <summary>
        /// Does nothing in this overridden version.
        /// </summary>
        public override Task<double[]> QueryAsync()
        {
            // The base query and apply hooks return nothing here; all work happens in OnClick.
            return Task.FromResult<double[]>(null);
        }

        /// <summary>
        /// does nothing in this overridden version.
        /// </summary>
        public override Task ApplyAsync(double[] fontSizes)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Method called when the button is clicked
        /// </summary>
        protected override async void OnClick()
        {
            var selElements = ChartUtils.CurrentFormatElement;
            if (selElements == null || ChartUtils.GetActiveChart() == null)
                return;

            Chart activeChart = ChartUtils.GetActiveChart();
            CIMChart cimChart = await activeChart.getCIMChartAsync();
            if (cimChart != null)
            {
                 // The CIM edits, commit and publish run inside QueuedTask.Run.
                 await QueuedTask.Run(async () =>
                 {
                     string strValue = await ChartUtils.QueryFormatStyle(cimChart, selElements.ElementType,
                                                                                    FormatStyleType.enumStyleType_TextSize);
                     double fSize = double.NaN;
                     // A null size means the element has no text size, so nothing changes and
                     // nothing is published.
                     if (strValue != null)
                     {
                         // For all text the value holds one ';'-separated size per text entry;
                         // each parsable entry is stepped, and unparsable ones are kept, e.g.
                         // "10;abc" keeps "abc".
                         if (selElements.ElementType == FormatElementType.enumElementType_AllText)
                         {
                             string[] arrSizes = strValue.Split(';');
                             for (int index = 0; index < arrSizes.Length; index++)
                             {
                                 // Parsed and later formatted with the current culture, so the
                                 // written string matches the culture it was read in.
                                 if (double.TryParse(arrSizes[index], NumberStyles.Any, CultureInfo.CurrentCulture, out fSize))
                                 {
                                     fSize = _increase ? IncrementFontSize(fSize) : DecrementFontSize(fSize);
                                     arrSizes[index] = fSize.ToString();
                                 }
                             }
                             strValue = string.Join(";", arrSizes);
                         }
                         else if (double.TryParse(strValue, NumberStyles.Any, CultureInfo.CurrentCulture, out fSize))
                         {
                             fSize = _increase ? IncrementFontSize(fSize) : DecrementFontSize(fSize);
                             strValue = fSize.ToString();
                         }
                         else
                             return;

                         await ChartUtils.ApplyFormatStyle(cimChart, selElements.ElementType, FormatStyleType.enumStyleType_TextSize, strValue);
                         await activeChart.updateCIMChart(cimChart);
                         await activeChart.CommitAsync();
                         //Publish by name only, the default is to broadcast to the UI. In thiscase we don't want that so pass FALSE to change the action behavior of the publish
                         await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                         {
                             ChartElementStyleChangedEvent.Publish(new ChartElementStyleChangedEventArgs(selElements, FormatStyleType.enumStyleType_TextSize, activeChart));
                         }));
                     }
                 });
            }
        }

        /// <summary>
        /// Overridden to check if the font size can be changed for the current selection of the active chart.
        /// </summary>
        /// <returns> true if the font name format style is enabled and a chart is active.</returns>
        public override bool IsEnabled()
        {
            // Enablement follows the font name format style, the same check the font family
            // control uses.
            return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_FontName) && ChartUtils.GetActiveChart() != null;
        }
    }

    /// <summary>
    /// The increment font size group.
    /// </summary>
    internal class FontSizeIncrementButton : ChartFontSizeButton
    {
        /// <summary>
        /// Fixes the direction to increase.
        /// </summary>
        public FontSizeIncrementButton() : base(true) { }
    }

    /// <summary>
    /// The decrement font size group.
    /// </summary>
    internal class FontSizeDecrementButton : ChartFontSizeButton
    {
        /// <summary>
        /// Fixes the direction to decrease.
        /// </summary>
        public FontSizeDecrementButton() : base(false) { }
    }
}
