/*
 * Shows the start page on the backstage: once the XAML is loaded, the start-page control gets a
 * new StartPageViewModel created with isOnBackstage set to true.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	/// <summary>
	/// Interaction logic for IntelBackstageTabNewView.xaml
	/// </summary>
	internal partial class IntelBackstageTabNewView : UserControl
	{
		public IntelBackstageTabNewView()
		{
			InitializeComponent();

			// This must follow InitializeComponent, because _intelStartPage only exists after the
			// XAML is loaded.
			_intelStartPage.DataContext = new StartPageViewModel(isOnBackstage: true);
		}
	}
}
