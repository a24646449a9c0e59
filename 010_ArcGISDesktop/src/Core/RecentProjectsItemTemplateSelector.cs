/*
 * Picks the pinned or the recent list template for each BackstageProject by its IsPinned flag and
 * looks the template up from the container. A null item, an item of another type, or a container
 * that is not a FrameworkElement gets null, which leaves the default template.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Used to differentiate pinned and recent projects in the listbox display
    /// </summary>
    internal class RecentProjectsItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            FrameworkElement element = container as FrameworkElement;
            if (element != null && item != null)
            {
                var project = item as BackstageProject;
                if (project != null)
                {
                    // FindResource searches up the element tree and then the application
                    // resources, and throws if the key is missing, so both keys must be reachable
                    // from the list.
                    if (project.IsPinned)
                        template = element.FindResource("pinnedListDataTemplate") as DataTemplate;
                    else
                        template = element.FindResource("recentListDataTemplate") as DataTemplate;
                }
            }
            return template;
        }
    }
}
