/*
 * Shows this assembly's name and version on the about page; an absent version leaves the version
 * text null.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	/// <summary>
	/// Interaction logic for AboutPage.xaml
	/// </summary>
	internal partial class AboutPage : UserControl
	{
		public AboutPage()
		{
			InitializeComponent();
			var name = typeof(AboutPage).Assembly.GetName();
			ProductName.Text = name.Name;
			ProductVersion.Text = name.Version?.ToString();
		}
	}
}
