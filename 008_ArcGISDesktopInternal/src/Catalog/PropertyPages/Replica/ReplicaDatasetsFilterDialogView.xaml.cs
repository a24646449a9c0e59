/*
 * Code-behind for a dialog window derived from MetroWindow, with its content declared in XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
	/// <summary>
	/// Interaction logic for ReplicaDatasetsFilterDialogView.xaml
	/// </summary>
	internal partial class ReplicaDatasetsFilterDialogView : MetroWindow
	{
		public ReplicaDatasetsFilterDialogView()
		{
			InitializeComponent();
		}
	}
}
