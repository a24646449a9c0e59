/*
 * Picks the WPF data template for an auxiliary record field value based on its display type, and
 * falls back to its data type when the display type is Default. The method starts from
 * OtherTemplate. The Default branch then chooses between the date, domain and string templates.
 * After that, the switch replaces that choice for each display type it names explicitly. Whoever
 * creates the selector assigns the template properties.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
    internal class FieldTypeTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public DataTemplate DateTemplate { get; set; }

        public DataTemplate StringTemplate { get; set; }

        public DataTemplate FolderTemplate { get; set; }

        public DataTemplate FileTemplate { get; set; }

        public DataTemplate GeoDatasetTemplate { get; set; }

        public DataTemplate DomainTemplate { get; set; }

        public DataTemplate MultilevelTemplate { get; set; }

        public DataTemplate OtherTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = this.OtherTemplate;
            // The direct cast makes an AuxRecordFieldValueText item a precondition, and any other
            // item type throws InvalidCastException.
            AuxRecordFieldValueText fValue = (AuxRecordFieldValueText)item;

            // Text
            if (fValue.DisplayType == ExtendedPropertiesDisplayType.Default)
            {
                // The default value is to allow user to 
                //  determine if field is either a Text field or a Date field.
                if (fValue.DataType == ArcGIS.Core.Data.FieldType.Date)
                {
                    template = this.DateTemplate;
                }
                else if (fValue.DomainValues != null)
                {
                    template = this.DomainTemplate;
                }
                else
                {
                    template = this.StringTemplate;
                }
            }

            // Default has no case here, so the choice made above stands, and a display type that
            // is neither Default nor listed keeps OtherTemplate. For example, GeoFile yields
            // GeoDatasetTemplate, and TableList shares DomainTemplate with Domain.
            switch (fValue.DisplayType)
            {
                case ExtendedPropertiesDisplayType.Text:
                    template = this.StringTemplate;
                    break;
                case ExtendedPropertiesDisplayType.Date:
                    template = this.DateTemplate;
                    break;
                case ExtendedPropertiesDisplayType.Folder:
                    template = this.FolderTemplate;
                    break;
                case ExtendedPropertiesDisplayType.File:
                    template = this.FileTemplate;
                    break;
                case ExtendedPropertiesDisplayType.GeoFile:
                    template = this.GeoDatasetTemplate;
                    break;
                case ExtendedPropertiesDisplayType.Domain:
                case ExtendedPropertiesDisplayType.TableList:
                    template = this.DomainTemplate;
                    break;
                case ExtendedPropertiesDisplayType.MultiLevelTableList:
                    template = this.MultilevelTemplate;
                    break;
            }

            return template;
        }
    }
}
