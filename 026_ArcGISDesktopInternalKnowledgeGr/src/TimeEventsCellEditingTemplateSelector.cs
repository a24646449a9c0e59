/*
 * Chooses the editing template for a time-event grid cell. The choice depends on the configured
 * ColumnName and on whether the row's TimeEventInfoModel is in search mode, and the chosen
 * resource key is looked up through TryFindResource on the cell's container. An item of another
 * type or a container that is not a FrameworkElement returns null.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class TimeEventsCellEditingTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Compared exactly and case-sensitively against Type, StartTimePropertyName and
        /// EndTimePropertyName; any other value leaves the resource key empty.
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
                        // for the 'Type' column we need a different editing template when in 'Search Mode' vs for results
                        if (viewModel.IsInSearchMode)
                        {
                            templateName = "TimeEventsTypeColumnSearchModeEditTemplate";
                        }
                        else
                        {
                            // Outside search mode, the Type column uses the same resource key as
                            // the read-only selector in TimeEventsCellTemplateSelector.
                            templateName = "TimeEventsTypeColumnTypeModeReadTemplate";
                        }
                    }
                    else if (ColumnName == "StartTimePropertyName")
                    {
                        if (viewModel.IsInSearchMode)
                        {
                            // In search mode the start time column gets an empty template instead
                            // of the property editor.
                            templateName = "EmptyColumnTemplate";
                        }
                        else
                        {
                            templateName = "TimeEventsStartTimeColumnTypeModeEditTemplate";
                        }
                    }
                    else if (ColumnName == "EndTimePropertyName")
                    {
                        if (viewModel.IsInSearchMode)
                        {
                            // The end time column follows the same search-mode rule as the start
                            // time column.
                            templateName = "EmptyColumnTemplate";
                        }
                        else
                        {
                            templateName = "TimeEventsEndTimeColumnTypeModeEditTemplate";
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
