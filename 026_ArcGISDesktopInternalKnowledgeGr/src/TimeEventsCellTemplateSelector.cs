/*
 * Picks the display template for a time-event grid cell, matching the editing selector's
 * structure. ColumnName and the row model's IsInSearchMode decide the resource key, which is
 * resolved through TryFindResource on the container. An item that is not a TimeEventInfoModel or a
 * container that is not a FrameworkElement returns null.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class TimeEventsCellTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Must equal Type, StartTimePropertyName or EndTimePropertyName exactly; otherwise the
        /// resource key stays empty.
        /// </summary>
        public string ColumnName { get; set; }

        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            TimeEventInfoModel viewModel = item as TimeEventInfoModel;
            if (viewModel is not null)
            {
                System.Windows.FrameworkElement element = container as System.Windows.FrameworkElement;
                if (element is not null)
                {
                    string templateName = string.Empty;

                    if (ColumnName == "Type")
                    {
                        // for the 'Type' column we need a different read template when in 'Search Mode' vs for results
                        if (viewModel.IsInSearchMode)
                        {
                            // Search-mode rows get their own Type template, while result rows
                            // share TimeEventsTypeColumnTypeModeReadTemplate with the editing
                            // selector.
                            templateName = "TimeEventsTypeColumnSearchModeReadTemplate";
                        }
                        else
                        {
                            templateName = "TimeEventsTypeColumnTypeModeReadTemplate";
                        }
                    }
                    else if (ColumnName == "StartTimePropertyName")
                    {
                        if (viewModel.IsInSearchMode)
                        {
                            // The time property columns show an empty template for search-mode
                            // rows, just as the editing selector does.
                            templateName = "EmptyColumnTemplate";
                        }
                        else
                        {
                            templateName = "TimeEventsStartTimeColumnTypeModeReadTemplate";
                        }
                    }
                    else if (ColumnName == "EndTimePropertyName")
                    {
                        if (viewModel.IsInSearchMode)
                        {
                            templateName = "EmptyColumnTemplate";
                        }
                        else
                        {
                            templateName = "TimeEventsEndTimeColumnTypeModeReadTemplate";
                        }
                    }

                    // try to find the correct resource using the name
                    return element.TryFindResource(templateName) as System.Windows.DataTemplate;
                }
            }

            // fallback
            return null;
        }
    }
}
