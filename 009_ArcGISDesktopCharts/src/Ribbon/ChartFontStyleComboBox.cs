/*
 * Backs a ribbon font-style combo box with the font name and style stored for the chart element
 * currently being formatted, and writes selections back to the active chart. The constructor
 * subscribes to chart style-change and selection-change events, and their handlers call
 * RefreshAsync, which reads through QuerySelectedFontsAsync. ApplyAsync stores names and styles,
 * commits the chart and publishes a style-change event that runs the same refresh path again.
 * Enablement, refresh filtering and publication all key on the font-style format style, and values
 * travel as semicolon-joined strings with one entry per font.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Charts.Ribbon
{
    internal class ChartFontStyleComboBox : FontStyleComboBox, IDisposable
    {
        public ChartFontStyleComboBox()
        {
            //Subscribe to the state change event.
            ChartElementStyleChangedEvent.Subscribe(OnChartElementStyleChanged);

            //Subscribe to the selection change event.
            ChartElementSelectionChangedEvent.Subscribe(OnChartElementSelectionChanged);
        }

        /// <summary>
        /// Removes the two subscriptions made in the constructor; without this call both handlers
        /// stay subscribed for this instance.
        /// </summary>
        public void Dispose()
        {
            //Disposing all active events.
            ChartElementStyleChangedEvent.Unsubscribe(OnChartElementStyleChanged);
            ChartElementSelectionChangedEvent.Unsubscribe(OnChartElementSelectionChanged);
        }

        private async void OnChartElementStyleChanged(ChartElementStyleChangedEventArgs args)
        {
            // An invalid style type forces a refresh with no further checks.
            if (args.FormatStyle == FormatStyleType.enumStyleType_Invalid)
            {
                await RefreshAsync();
                return;
            }
            // Style changes, selection changes and enablement all use the font style format style.
            if (ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_FontStyle))
            {
                // Beyond the enabled check, a refresh also needs an active chart, and the event
                // must name the element currently being formatted; events for other elements are
                // ignored.
                if (ChartUtils.GetActiveChart() != null)
                {
                    if (args.FormatElement == ChartUtils.CurrentFormatElement)
                    {
                        await RefreshAsync();
                    }
                }
            }
        }

        private async void OnChartElementSelectionChanged(ChartElementSelectionChangedEventArgs args)
        {
            // Selection changes not raised from the user interface leave the combo box as it is.
            if (args.ChangedFromUI && ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_FontStyle))
                await RefreshAsync();
        }

        public override bool IsEnabled()
        {
            //Font style state depends on the font style format style of the selection
            return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_FontStyle) && ChartUtils.GetActiveChart() != null;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Enabled follows IsEnabled on each update pass, after the base update has run.
            Enabled = IsEnabled();
        }

        protected override async Task<FontInfos> QuerySelectedFontsAsync()
        {
            var selElements = ChartUtils.CurrentFormatElement;
            if (selElements == null || ChartUtils.GetActiveChart() == null)
                return null;

            // Starts as a one-entry result, which is returned unchanged if the chart definition
            // can't be read.
            FontInfos fonts = new FontInfos(1);
            string strValue;
            string[] arrFontValues;

            var cimChart = await ChartUtils.GetActiveChart().getCIMChartAsync();
            if (cimChart != null)
            {
                strValue = await ChartUtils.QueryFormatStyle(cimChart, selElements.ElementType, FormatStyleType.enumStyleType_FontName);
                if (!string.IsNullOrEmpty(strValue))
                {
                    // Stored names split on semicolons into one entry each, and the result is
                    // rebuilt to that count. An empty value leaves Calibri in the first slot.
                    arrFontValues = strValue.Split(';');
                    fonts = new FontInfos(arrFontValues.Length);
                    fonts.fontNames = arrFontValues;
                }
                else
                    fonts.fontNames[0] = "Calibri";

                strValue = await ChartUtils.QueryFormatStyle(cimChart, selElements.ElementType, FormatStyleType.enumStyleType_FontStyle);
                if (!string.IsNullOrEmpty(strValue))
                {
                    // The split styles replace the array wholesale, while an empty value puts
                    // Regular in the first slot instead.
                    arrFontValues = strValue.Split(';');
                    fonts.fontStyles = arrFontValues;
                }
                else
                    fonts.fontStyles[0] = "Regular";

                // Every type is TrueType, filled for each entry only when name and style counts
                // agree. For example, two names with one style sets just the first type.
                if (fonts.fontNames.Length == fonts.fontStyles.Length)
                {
                    fonts.fontTypes = new FontType[fonts.fontNames.Length];
                    for (int index = 0; index < fonts.fontNames.Length; index++)
                        fonts.fontTypes[index] = FontType.TrueType;
                }
                else
                    fonts.fontTypes[0] = FontType.TrueType;
            }

            return fonts;
        }


        public override async Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles,
                                            IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations)
        {
            // The lists are checked before any chart lookup: they must be non-null, non-empty and
            // of equal length, or nothing is written.
            if (fontNames == null || fontStyles == null || fontTypes == null || fontNames.Count == 0 ||
                fontNames.Count != fontStyles.Count || fontNames.Count != fontTypes.Count)
                return;

            var selElements = ChartUtils.CurrentFormatElement;
            if (selElements == null || ChartUtils.GetActiveChart() == null)
            {
                return;
            }

            var activeChart = ChartUtils.GetActiveChart();
            var cimChart = await activeChart.getCIMChartAsync();
            if (cimChart != null)
            {
                // Both names and styles are written even though this control edits style. For
                // example, names Arial and Verdana with styles Bold and Italic become
                // "Arial;Verdana" and "Bold;Italic".
                await ChartUtils.ApplyFormatStyle(cimChart, selElements.ElementType, FormatStyleType.enumStyleType_FontName, string.Join(";", fontNames));
                await ChartUtils.ApplyFormatStyle(cimChart, selElements.ElementType, FormatStyleType.enumStyleType_FontStyle, string.Join(";", fontStyles));

                // The definition is pushed back and committed before publishing, so refreshing
                // listeners read the stored values.
                await activeChart.updateCIMChart(cimChart);
                await activeChart.CommitAsync();
                //Publish by name only, the default is to broadcast to the UI. In thiscase we don't want that so pass FALSE to change the action behavior of the publish
                await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Published on the UI dispatcher with the font-style type. The font-family
                    // control's handler doesn't filter on type, so it also refreshes when its
                    // current element matches.
                    ChartElementStyleChangedEvent.Publish(new ChartElementStyleChangedEventArgs(selElements, FormatStyleType.enumStyleType_FontStyle, activeChart));
                }));
            }
        }

    }
}
