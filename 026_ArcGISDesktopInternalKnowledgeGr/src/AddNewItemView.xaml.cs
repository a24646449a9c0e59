/*
 * Makes the Enter key add an item in this control: the preview key handler takes the view model
 * from the sender's DataContext and runs one of its two add commands with a string argument.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;



namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for AddNewItemView.xaml
	/// </summary>
	public partial class AddNewItemView : UserControl
	{
		public AddNewItemView()
		{
			InitializeComponent();
		}

		private void ContentControl_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			IAddNewEntityViewModel addNewEntityViewModel = (sender as ContentControl).DataContext as IAddNewEntityViewModel;
			if (addNewEntityViewModel is null || e.Key != Key.Enter)
			{
				return;
			}

			// A selected item takes priority over typed search text; if both are empty, Enter does
			// nothing.
			if (!string.IsNullOrEmpty(addNewEntityViewModel.SelectedAdditionItem))
			{
				addNewEntityViewModel.AddNewEntityCommand.Execute(addNewEntityViewModel.SelectedAdditionItem);
				return;
			}

			if (!string.IsNullOrEmpty(addNewEntityViewModel.SearchText))
			{
				addNewEntityViewModel.AddNewEntityTypeCommand.Execute(addNewEntityViewModel.SearchText);
				return;
			}
		}
	}
}
