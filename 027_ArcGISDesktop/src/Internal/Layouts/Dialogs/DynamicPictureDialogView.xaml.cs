using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	/// <summary>
	/// Interaction logic for DynamicPictureDialogView.xaml
	/// </summary>
	internal partial class DynamicPictureDialogView : MetroWindow
	{
		public DynamicPictureDialogView( )
		{
			// Builds the window's visual tree declared in its XAML markup.
			InitializeComponent( );
		}
	}
}
