/*
 * Returns the editing template for a traversal-direction cell. The key is chosen from the row
 * model's IsInSearchMode and resolved through TryFindResource on the container; any other item or
 * container type gets null.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class TraversalDirectionCellEditingTemplateSelector : DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            TraversalDirectionInfoModel viewModel = item as TraversalDirectionInfoModel;
            if (viewModel is not null)
            {
                System.Windows.FrameworkElement element = container as System.Windows.FrameworkElement;
                if (element is not null)
                {
                    // Only these two keys are possible, since this selector does not depend on a
                    // column.
                    string templateName = viewModel.IsInSearchMode ? "TraversalDirectionTypeColumnSearchModeEditTemplate" : "TypeColumnTypeModeEditTemplate";
                    return element.TryFindResource(templateName) as System.Windows.DataTemplate;
                }
            }

            // fallback
            return null;
        }
    }
}
