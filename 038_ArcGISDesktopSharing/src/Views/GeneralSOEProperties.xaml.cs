using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
	/// <summary>
	/// Interaction logic for GeneralSOEProperties.xaml
	/// </summary>
	internal partial class GeneralSOEProperties : UserControl
	{

		public GeneralSOEProperties()
		{
			// Creates the XAML-declared elements and wires up their named fields and events.
			InitializeComponent();
		}
	}
}
