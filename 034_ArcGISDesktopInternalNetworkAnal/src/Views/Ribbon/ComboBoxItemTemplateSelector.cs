/*
 * Chooses the template for combo box content: when the container's templated parent is the
 * ComboBox itself (the selection box showing the chosen value), SelectedItemTemplate is returned;
 * any other container, such as an entry in the drop-down list, gets ItemTemplate.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
    public sealed class ComboBoxItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SelectedItemTemplate { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var isSelected = false;
            // Containers that are not FrameworkElements, or have no templated parent, fall back to
            // ItemTemplate.
            if (container is FrameworkElement containerAsFrameworkElement)
            {
                var parentDO = containerAsFrameworkElement.TemplatedParent;
                if (parentDO != null && parentDO is ComboBox)
                {
                    isSelected = true;
                }
            }

            return isSelected ? SelectedItemTemplate : ItemTemplate;
        }
    }
}
