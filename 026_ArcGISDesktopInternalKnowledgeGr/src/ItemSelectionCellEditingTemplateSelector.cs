/*
 * Picks the editing template for an item selection grid cell from the column name, whether the row
 * is a path filter, and the row's selection mode. The chosen key is looked up as a resource from
 * the cell's container.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class ItemSelectionCellEditingTemplateSelector : DataTemplateSelector
    {
        public string ColumnName { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if ((item is ISupportMultiStepItemSelection itemSelectionModel) && container is FrameworkElement element)
            {
                bool isTypeColumn = (ColumnName == "Type");
                bool isPathFilter = item is PathFilterInfoModel;

                // Starts from a per-column default; the search, type and instance checks below
                // then overwrite it in that order, so when several mode flags are true the last
                // matching check wins.
                string templateKey = isTypeColumn ? "TypeColumnReadTemplate" : "EmptyColumnTemplate";

                if (itemSelectionModel.IsInSearchMode)
                {
                    if (isTypeColumn)
                    {
                        if (isPathFilter)
                            templateKey = "PathFilterTypeColumnSearchModeEditTemplate";
                        else
                            templateKey = "TypeColumnSearchModeEditTemplate";
                    }
                    else
                    {
                        if (isPathFilter)
                            templateKey = "PathFilterInstanceColumnSearchModeEditTemplate";
                        else
                            templateKey = "InstanceColumnSearchModeEditTemplate";
                    }
                }

                // In type mode the Type column gets the type-mode editor; other columns get an
                // all-instances editor, with a path-filter variant.
                if (itemSelectionModel.IsInTypeMode && isTypeColumn)
                    templateKey = "TypeColumnTypeModeEditTemplate";

                if (itemSelectionModel.IsInTypeMode && !isTypeColumn)
                {
                    if (isPathFilter)
                        templateKey = "PathFilterInstanceColumnAllInstancesEditTemplate";
                    else
                        templateKey = "InstanceColumnAllInstancesEditTemplate";
                }

                // Instance mode changes only non-Type columns, so the Type column keeps
                // TypeColumnReadTemplate even while editing.
                if (itemSelectionModel.IsInInstanceMode && !isTypeColumn)
                    templateKey = "InstanceColumnInstanceReadTemplate";

                // TryFindResource returns null for an unknown key, so a missing template yields
                // null, just as an unsupported item or container does.
                return element.TryFindResource(templateKey) as DataTemplate;
            }

            return null;
        }
    }
}
