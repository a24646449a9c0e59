using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  // XAML UI for Add New Class View User Control
  internal partial class AddNewClassView : UserControl
  {
	/// <summary>
	/// Code-behind only loads the XAML; the form holds no logic here.
	/// </summary>
	public AddNewClassView()
		{
			// Builds the XAML tree so the x:Name "AddClassView" resolves.
			InitializeComponent();
		}
  }
}
