/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
	internal partial class DeepLearningPackagePropertiesView : UserControl
	{
		public DeepLearningPackagePropertiesView()
		{
			InitializeComponent();
		}
	}
}
