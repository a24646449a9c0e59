/*
 * Code-behind for the version selection window, whose constructor only loads the XAML layout
 * through InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
	/// <summary>
	/// Interaction logic for SelectVersionDialogView.xaml
	/// </summary>
	internal partial class SelectVersionDialogView : MetroWindow
	{
		public SelectVersionDialogView()
		{
			InitializeComponent();
		}
	}
}
