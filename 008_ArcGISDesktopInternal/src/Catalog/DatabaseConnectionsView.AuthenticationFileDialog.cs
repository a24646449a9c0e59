using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Interaction logic for the authorization file dialog
	/// </summary>
	internal partial class AuthorizationFileDialogView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
	{
		/// <summary>
		/// Constructor for the view
		/// </summary>
		public AuthorizationFileDialogView()
		{
			// Loads the XAML markup, which declares an otherwise empty window.
			InitializeComponent();
		}
	}
}
