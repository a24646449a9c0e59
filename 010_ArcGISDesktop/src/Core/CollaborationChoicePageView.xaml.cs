/*
 * Code-behind for the collaboration choice page: clicking its hyperlink runs HelpCommand on the
 * page's view model, which it finds through DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Interaction logic for CollaborationChoicePageView.xaml
	/// </summary>
	internal partial class CollaborationChoicePageView : UserControl
	{
		public CollaborationChoicePageView()
		{
			InitializeComponent();
		}

		private void Hyperlink_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Nothing happens if DataContext is not a CollaborationChoicePageViewModel.
			var wizardPage = DataContext as CollaborationChoicePageViewModel;
			if (wizardPage != null)
			{
				wizardPage.HelpCommand.Execute(null);
			}
		}
	}
}
