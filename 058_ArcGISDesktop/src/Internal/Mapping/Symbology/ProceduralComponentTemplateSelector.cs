/*
 * Chooses the tree template for a rule package entry. A group gets either the imported-rule or the
 * ordinary group template, an attribute gets the attribute template, and anything else gets null.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    public class ProceduralComponentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ProceduralAttributeTemplate { get; set; }
        public DataTemplate ProceduralGroupTemplate { get; set; }
        public DataTemplate ProceduralImportedRuleTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var ruleGroup = item as RulePackageGroupViewModel;
            if (ruleGroup != null)
            {
                if (ruleGroup.IsImportedRule)
                    return ProceduralImportedRuleTemplate;
                return this.ProceduralGroupTemplate;
            }
            // The group test runs first, so an item matching both view model classes would get a
            // group template.
            if (item is RulePackageAttributeViewModel)
                    return ProceduralAttributeTemplate;

            return null;
        }
    }
}
