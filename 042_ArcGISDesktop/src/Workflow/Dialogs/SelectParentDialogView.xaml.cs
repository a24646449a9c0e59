using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
	/// <summary>
	/// Interaction logic for SelectParentDialogView.xaml
	/// </summary>
	internal partial class SelectParentDialogView : MetroWindow
	{
		/// <summary>
		/// Window for picking a parent job; the logic lives in its view model.
		/// </summary>
		public SelectParentDialogView()
		{
			InitializeComponent();
		}
	}
}
