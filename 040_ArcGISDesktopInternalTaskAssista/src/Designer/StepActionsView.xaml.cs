/*
 * Code-behind for a WPF user control that forwards a double-clicked list item's bound StepAction
 * to the view model's EditAction.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
	/// <summary>
	/// Interaction logic for StepActionsView.xaml
	/// </summary>
	internal partial class StepActionsView : UserControl
	{
		public StepActionsView()
		{
			InitializeComponent();
		}

		private StepActionsViewModel ViewModel
		{
			// Null when the DataContext is unset or is not a StepActionsViewModel.
			get { return DataContext as StepActionsViewModel; }
		}

		void listBoxItem_DoubleClick(object sender, MouseButtonEventArgs e)
		{
			// With no view model bound, the double-click is ignored.
			if (ViewModel == null)
				return;

			var listBoxItem = sender as ListBoxItem;
			var action = listBoxItem.DataContext as StepAction;

			ViewModel.EditAction(action);
		}
	}
}
