/*
 * Picks the WPF editing template for a property filter value cell. SelectTemplate reads the row's
 * editability and field data type, turns them into a resource key, and resolves that key from the
 * container element's resources. A row that cannot be edited, or whose type matches no case, gets
 * the read-only template. The result is null when the item is not a PropertyFilterInfoModel, when
 * the container is not a FrameworkElement, or when no DataTemplate exists under the key.
 */
using ArcGIS.Desktop.Framework.Events;
using quaraRel;
using esriFieldType = ArcGIS.Core.CIM.esriFieldType;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class PropertyFilterValueCellEditingTemplateSelector : DataTemplateSelector
    {
        public string ColumnName { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var propertyRow = item as PropertyFilterInfoModel;
            if (propertyRow != null)
            {
                var element = container as FrameworkElement;
                if (element != null)
                {
                    // This is the fallback key: for example, an editable row of type
                    // esriFieldTypeBlob matches no case and keeps it.
                    string templateKey = "ReadOnlyTemplate";
                    if (propertyRow.CanEditValue)
                    {
                        switch (propertyRow.DataType)
                        {
                            case esriFieldType.esriFieldTypeString:
                                templateKey = "StringTemplate";
                                break;

                            case esriFieldType.esriFieldTypeInteger:
                                templateKey = "IntTemplate";
                                break;

                            case esriFieldType.esriFieldTypeSingle:
                                templateKey = "SingleTemplate";
                                break;

                            case esriFieldType.esriFieldTypeDouble:
                                templateKey = "DoubleTemplate";
                                break;

                            case esriFieldType.esriFieldTypeDate:
                                templateKey = "DateTimeTemplate";
                                break;

                            case esriFieldType.esriFieldTypeGUID:
                            // GUID and GlobalID values share one template.
                            case esriFieldType.esriFieldTypeGlobalID:
                                templateKey = "GuidTemplate";
                                break;

                            case esriFieldType.esriFieldTypeSmallInteger:
                                templateKey = "SmallIntTemplate";
                                break;

                            case esriFieldType.esriFieldTypeOID:
                                // Object ID fields use the 64-bit integer template rather than
                                // IntTemplate.
                                templateKey = "Int64Template";
                                break;
                        }
                    }

                    // TryFindResource searches the element and its ancestors, then the application
                    // resources, and returns null instead of throwing when the key is missing; the
                    // as cast also yields null if the resource is not a DataTemplate.
                    return element.TryFindResource(templateKey) as DataTemplate;
                }
            }

            return null;
        }
    }
}
