/*
 * Ends AOI definition without saving when clicked, and shows any failure in an error dialog.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow
{
	/// <summary>
	/// Close button for defining the AOI
	/// </summary>
	internal class CloseAOIButton : Button
  {
		protected override async void OnClick()
		{

			try
			{
				// Passing false finishes the session without committing, while the save-and-close
				// button passes true.
				await WorkflowModule.FinishDefineAOIAsync(false);
			}
			catch (System.Exception ex)
			{
				ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper.ShowDialog(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.Error, ex.Message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.OK);
			}
		}
	}
}
