using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	/// <summary>
	/// Interaction logic for SplashScreen.xaml
	/// </summary>
	internal partial class SplashScreen : Window
	{
		public SplashScreen()
		{
			InitializeComponent();
		}
	}
}
