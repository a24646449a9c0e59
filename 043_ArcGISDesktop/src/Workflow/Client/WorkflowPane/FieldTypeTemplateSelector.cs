/*
 * Chooses the WPF data template for an update-properties field. Each item is cast to
 * UpdatePropertiesStepDetails and tested in order: coded-value domain first, then two fixed lookup
 * identifiers, then the field's data type, with OtherTemplate as the fallback.
 */
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Steps.UpdateProperties;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
	/// <summary>
	/// This class is used to control the appearance of the template for the Selected Item and it's dropdown items.
	/// </summary>
	class FieldTypeTemplateSelector : DataTemplateSelector
	{
		public DataTemplate DateTemplate { get; set; }
		public DataTemplate StringTemplate { get; set; }
		public DataTemplate BooleanTemplate { get; set; }
		public DataTemplate DomainTemplate { get; set; }
		public DataTemplate LookUpTemplate { get; set; }
		public DataTemplate OtherTemplate { get; set; }
		

		// This function returns the DataTemplate
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Kept when the data type matches no case in the switch below.
			DataTemplate selectedTemplate = OtherTemplate;
			// This is a direct cast, so an item of any other type throws here.
			UpdatePropertiesStepDetails field =  (UpdatePropertiesStepDetails)item;

            // The domain test comes before the identifier and type tests, so a coded-value field
            // of DataType Boolean still gets DomainTemplate.
            if (field.DomainType == DomainType.CodedValue)
				selectedTemplate = DomainTemplate;
			else if (field.Identifier == "jobs.priority_rank" || field.Identifier == "jobs.job_status")
				selectedTemplate = LookUpTemplate;
			// Simple field types
			else
			{
				switch (field.DataType)
				{
					case DataType.Boolean:
						selectedTemplate = BooleanTemplate;
						break;
					// Integer, Double and String all share StringTemplate.
					case DataType.Integer:
					case DataType.Double:
					case DataType.String:
						selectedTemplate = StringTemplate;
						break;
					case DataType.DateTime:
						selectedTemplate = DateTemplate;
						break;
				}
			}
			return selectedTemplate;
		}
	}
}
