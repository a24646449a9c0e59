/*
 * Picks the WPF data template for one extended-property field from its display type, so each field
 * gets a date, text, folder, file, dataset, list or multi-level editor. The templates are supplied
 * through the properties, and a display type the switch does not match falls back to
 * OtherTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    internal class FieldTypeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DateTemplate { get; set; }
        public DataTemplate StringTemplate { get; set; }
        public DataTemplate FolderTemplate { get; set; }
        public DataTemplate FileTemplate { get; set; }
        public DataTemplate GeoDatasetTemplate { get; set; }
        public DataTemplate DomainTemplate { get; set; }
        public DataTemplate MultilevelTemplate { get; set; }
        public DataTemplate OtherTemplate { get; set; }

        /// <summary>
        /// The item must be an AuxRecordFieldValueText, or the cast throws.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Stays in effect when no case of the switch matches.
            DataTemplate template = OtherTemplate;

            AuxRecordFieldValueText avt = (AuxRecordFieldValueText)item;
            switch (avt.DisplayType)
            {
                case ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.Default:
                    // For the default display type the data decides: a Date field gets
                    // DateTemplate even if it has domain values, then any non-null DomainValues
                    // (even empty) gets DomainTemplate, and everything else gets StringTemplate.
                    if (avt.DataType == ArcGIS.Core.Data.FieldType.Date)
                        template = this.DateTemplate;
                    else if (avt.DomainValues != null)        // Has domains
                        template = this.DomainTemplate;
                    else
                        template = this.StringTemplate;
                    break;
                case ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.Text:
                    template = this.StringTemplate;
                    break;
                case ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.Date:
                    template = this.DateTemplate;
                    break;
                case ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.Folder:
                    template = this.FolderTemplate;
                    break;
                 case ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.File:
                    template = this.FileTemplate;
                    break;
                case ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.GeoFile:
                    template = this.GeoDatasetTemplate;
                    break;
                 case ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.Domain:
                 // Both display types share the list editor.
                 case ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.TableList:
                    template = this.DomainTemplate;
                    break;
                case ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.MultiLevelTableList:
                    template = this.MultilevelTemplate;
                    break;
            }

            return template;
        }
    }
}
