/*
 * Code-behind for the edit light sector view, which only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Maritime
{
	public partial class EditLightSectorView : UserControl
	{
		public EditLightSectorView()
		{
			InitializeComponent();
		}
	}
}
