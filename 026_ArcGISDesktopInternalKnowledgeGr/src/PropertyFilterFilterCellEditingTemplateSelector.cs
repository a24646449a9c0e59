using System.Windows;
using System.Windows.Controls;

using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Template selector for the 'Property Filter' column cell editing.
    /// </summary>
    public class PropertyFilterFilterCellEditingTemplateSelector : DataTemplateSelector
    {
        #region Overrides

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items of any other type, or a container that is not a FrameworkElement, get no
            // template.
            PropertyFilterInfoModel viewModel = item as PropertyFilterInfoModel;
            if (viewModel is not null)
            {
                FrameworkElement element = container as FrameworkElement;
                if (element is not null)
                {
                    // Non-editable filters use the read-only template. Both keys are resolved
                    // upward from the container, so they must be defined in resources the grid can
                    // reach.
                    string templateName = "ReadOnlyTemplate";

                    if (viewModel.IsFilterEditable)
                    {
                        templateName = "PropertyFilterFilterColumnEditTemplate";
                    }

                    return element.TryFindResource(templateName) as DataTemplate;
                }
            }

            return null;
        }

        #endregion Overrides
    }
}
