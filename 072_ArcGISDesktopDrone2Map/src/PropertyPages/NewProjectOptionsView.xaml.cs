using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
	/// <summary>
	/// Interaction logic for NewProjectOptionsView.xaml
	/// </summary>
	internal partial class NewProjectOptionsView : UserControl
	{
		public NewProjectOptionsView()
		{
			InitializeComponent();
		}
	}
}
