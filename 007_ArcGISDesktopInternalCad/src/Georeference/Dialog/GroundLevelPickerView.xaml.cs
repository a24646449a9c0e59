/*
 * Code-behind whose constructor loads the view's XAML content through InitializeComponent.
 */
namespace ArcGIS.Desktop.Internal.Cad.Georeference.Dialog
{
	internal partial class GroundLevelPickerView
	{
		public GroundLevelPickerView()
		{
			InitializeComponent();
		}
	}
}
