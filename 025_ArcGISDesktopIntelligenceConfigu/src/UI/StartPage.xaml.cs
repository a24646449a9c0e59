namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for StartPage.xaml
	/// </summary>
	internal partial class StartPage : UserControl
	{
		public StartPage()
		{
			// The carousel is created from the XAML here, so it does not exist before this call.
			this.InitializeComponent();
		}
	}
}
