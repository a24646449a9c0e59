/*
 * Picks the display template for an item selection grid cell from the column name, whether the row
 * is a path filter, and the row's selection mode. The chosen key is looked up as a resource from
 * the cell's container.
 */
using System;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class ItemSelectionCellTemplateSelector : DataTemplateSelector
    {
        public string ColumnName { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if ((item is ISupportMultiStepItemSelection itemSelectionModel) && container is FrameworkElement element)
            {
                bool isTypeColumn = (ColumnName == "Type");
                bool isPathFilter = item is PathFilterInfoModel;

                // Starts from a per-column default that later checks overwrite; search mode has no
                // path-filter variants here.
                string templateKey = isTypeColumn ? "TypeColumnReadTemplate" : "EmptyColumnTemplate";

                if (itemSelectionModel.IsInSearchMode)
                {
                    if(isTypeColumn)
                        templateKey = "TypeColumnSearchModeReadTemplate";
                    else
                        templateKey = "InstanceColumnSearchModeReadTemplate";
                }

                if (itemSelectionModel.IsInTypeMode && !isTypeColumn)
                    templateKey = "InstanceColumnAllInstancesReadTemplate";

                // Path filter rows in type or instance mode get their own Type column template;
                // other rows in those modes keep TypeColumnReadTemplate.
                if ((itemSelectionModel.IsInTypeMode || itemSelectionModel.IsInInstanceMode) && isTypeColumn &&
                    isPathFilter)
                    templateKey = "PathFilterTypeColumnReadTemplate";

                // Instance mode picks the instance template for non-Type columns, with a separate
                // key for path filters.
                if (itemSelectionModel.IsInInstanceMode && !isTypeColumn && !isPathFilter)
                    templateKey = "InstanceColumnInstanceReadTemplate";

                if (itemSelectionModel.IsInInstanceMode && !isTypeColumn && isPathFilter)
                    templateKey = "PathFilterInstanceColumnInstanceReadTemplate";

                // A key with no matching resource yields null, as does an unsupported item or
                // container.
                return element.TryFindResource(templateKey) as DataTemplate;
            }

            return null;
        }
    }
}
