using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
	/// <summary>
	/// This class is used to control the appearance of the template for the Selected Item and it's dropdown items.
	/// </summary>
	class ComboBoxItemTemplateSelector : DataTemplateSelector
	{
		public DataTemplate SelectedItemTemplate { get; set; }
		public DataTemplate ItemTemplate { get; set; }

		// This function returns the DataTemplate to be used for the calling item of the ComboBox control.
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			bool isSelectedItem = false;

			// The content in the closed box has the ComboBox itself as templated parent. Drop-down
			// items sit in a ComboBoxItem, so they fall through to ItemTemplate, as does any
			// container that is not a FrameworkElement.
			if (container is FrameworkElement fe)
			{
				DependencyObject parent = fe.TemplatedParent;
				if ((parent != null) && (parent is ComboBox))
				{
					isSelectedItem = true;
				}
			}

			if (isSelectedItem == true)
			{
				// The calling item is a Selected Item of the ComboBox.
				return SelectedItemTemplate;
			}
			else
			{
				// The calling item must be a drop down item of the ComboBox.
				return ItemTemplate;
			}
		}
	}
}
