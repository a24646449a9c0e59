/*
 * Keeps a ribbon font-family control in step with the chart element currently being formatted, and
 * writes font choices back to the active chart. The constructor subscribes to chart style-change
 * and selection-change events. Their handlers call RefreshAsync, which reads the stored values
 * through QuerySelectedFontsAsync. ApplyAsync stores names and styles in the chart definition,
 * commits it and publishes a style-change event, which runs the same refresh path again. Font
 * names and styles travel as single semicolon-joined strings with one entry per font, and Dispose
 * undoes the two subscriptions made in the constructor.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Charts.Ribbon
{
    internal class ChartFontFamilyControl : FontControlVMBase
    {
        public ChartFontFamilyControl()
        {
            //Subscribe to the state change event.
            ChartElementStyleChangedEvent.Subscribe(OnChartElementStyleChanged);

            //Subscribe to the selection change event.
            ChartElementSelectionChangedEvent.Subscribe(OnChartElementSelectionChanged);
        }

        /// <summary>
        /// Removes exactly the two handlers the constructor added, after the base disposal, so
        /// neither handler stays subscribed for a disposed control.
        /// </summary>
        public override void Dispose()
        {
            //Disposing all active events.
            base.Dispose();
            ChartElementStyleChangedEvent.Unsubscribe(OnChartElementStyleChanged);
            ChartElementSelectionChangedEvent.Unsubscribe(OnChartElementSelectionChanged);
        }

        private async void OnChartElementStyleChanged(ChartElementStyleChangedEventArgs args)
        {
            // An invalid style type is treated as a request to refresh regardless of element or
            // enabled state, so it is tested before the other filters.
            if (args.FormatStyle == FormatStyleType.enumStyleType_Invalid)
            {
                await RefreshAsync();
                return;
            }
            if (ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_FontName))
            {
                // Changes to other elements are ignored, and a refresh follows only when the event
                // names the element currently being formatted. The style type isn't checked here,
                // so a font-style change published for the same element also refreshes this
                // control.
                if (args.FormatElement == ChartUtils.CurrentFormatElement)
                {
                    await RefreshAsync();
                }
            }
        }

        private async void OnChartElementSelectionChanged(ChartElementSelectionChangedEventArgs args)
        {
            // Only selection changes that came from the user interface trigger a refresh.
            if (args.ChangedFromUI && ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_FontName))
                await RefreshAsync();
        }

        public override async Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles,
                                            IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations)
        {
            var activeChart = ChartUtils.GetActiveChart();
            if (activeChart == null)
                return;
            // Names, styles and types must be non-null, non-empty lists of equal length, otherwise
            // nothing is written.
            if (fontNames == null || fontStyles == null || fontTypes == null || fontNames.Count == 0 ||
                fontNames.Count != fontStyles.Count || fontNames.Count != fontTypes.Count)
                return;

            var selElements = ChartUtils.CurrentFormatElement;
            if (selElements == null)
            {
                return;
            }

            var cimChart = await activeChart.getCIMChartAsync();
            if (cimChart != null)
            {
                // Lists are flattened with semicolons, so names Arial and Verdana become
                // "Arial;Verdana", and QuerySelectedFontsAsync splits them back the same way.
                await ChartUtils.ApplyFormatStyle(cimChart, selElements.ElementType, FormatStyleType.enumStyleType_FontName, string.Join(";", fontNames));
                await ChartUtils.ApplyFormatStyle(cimChart, selElements.ElementType, FormatStyleType.enumStyleType_FontStyle, string.Join(";", fontStyles));

                // The edited definition is handed back to the chart and committed before the event
                // is published, so handlers that re-query read the new values.
                await activeChart.updateCIMChart(cimChart);
                await activeChart.CommitAsync();
                //Publish by name only, the default is to broadcast to the UI. In thiscase we don't want that so pass FALSE to change the action behavior of the publish
                await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Publishing is marshalled to the UI dispatcher and awaited, and this
                    // control's own style handler then sees its current element and refreshes.
                    ChartElementStyleChangedEvent.Publish(new ChartElementStyleChangedEventArgs(selElements, FormatStyleType.enumStyleType_FontName, activeChart));
                }));
            }
        }

        public override async Task<FontInfos> QuerySelectedFontsAsync()
        {
            var selElements = ChartUtils.CurrentFormatElement;
            if (selElements == null || ChartUtils.GetActiveChart() == null)
                return null;

            // Starts as a one-entry result, which is returned as is if the chart definition can't
            // be read.
            FontInfos fonts = new FontInfos(1);
            string strValue;
            string[] arrFontValues;

            var cimChart = await ChartUtils.GetActiveChart().getCIMChartAsync();
            if (cimChart != null)
            {
                strValue = await ChartUtils.QueryFormatStyle(cimChart, selElements.ElementType, FormatStyleType.enumStyleType_FontName);
                if (!string.IsNullOrEmpty(strValue))
                {
                    // The stored value gives one entry per semicolon-separated name, and the
                    // result is rebuilt to that count. With no stored name, Calibri fills the
                    // first slot.
                    arrFontValues = strValue.Split(';');
                    fonts = new FontInfos(arrFontValues.Length);
                    fonts.fontNames = arrFontValues;
                }
                else
                    fonts.fontNames[0] = "Calibri";

                strValue = await ChartUtils.QueryFormatStyle(cimChart, selElements.ElementType, FormatStyleType.enumStyleType_FontStyle);
                if (!string.IsNullOrEmpty(strValue))
                {
                    arrFontValues = strValue.Split(';');
                    fonts.fontStyles = arrFontValues;
                }
                else
                    fonts.fontStyles[0] = "Regular";

                // Every type is TrueType, but an entry per name is only made when name and style
                // counts agree. For example, "Arial;Verdana" with style "Bold" gives 2 names
                // against 1 style, so only the first type is set.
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

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Enabled is recomputed on every update pass, after the base update has run.
            Enabled = IsEnabled();
        }

        /// <summary>
        /// Checks if the font name can be applied to the current selection of the active chart.
        /// </summary>
        /// <returns> true if the font name format style is enabled and a chart is active.</returns>
        public bool IsEnabled()
        {
            return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_FontName) && ChartUtils.GetActiveChart() != null;
        }
    }
}
