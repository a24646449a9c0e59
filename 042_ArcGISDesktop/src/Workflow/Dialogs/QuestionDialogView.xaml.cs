using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
	/// <summary>
	/// Interaction logic for QuestionDialogView.xaml
	/// </summary>
	internal partial class QuestionDialogView : MetroWindow
	{
		/// <summary>
		/// Window for a question dialog; the logic lives in its view model.
		/// </summary>
		public QuestionDialogView()
		{
			InitializeComponent();
		}
	}
}
