using System.Windows.Controls;


namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>
  /// Interaction logic for NAServiceProperties.xaml
  /// </summary>
	public partial class NAServiceProperties: System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Builds the layout from XAML; no code-behind logic is needed here.
		/// </summary>
		public NAServiceProperties()
		{
			InitializeComponent();
		}
	}
}
