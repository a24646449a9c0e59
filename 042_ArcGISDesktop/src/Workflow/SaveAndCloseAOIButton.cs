using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow
{
	/// <summary>
	/// Class that handles committing the results of the defined AOI
	/// </summary>
	internal class SaveAndCloseAOIButton : Button
	{
		protected override async void OnClick()
		{
			try
			{
				// Passing true commits the defined AOI before ending the definition.
				await WorkflowModule.FinishDefineAOIAsync(true);
			}
			catch (System.Exception ex)
			{
				// A failed save surfaces only as a dialog with the exception message.
				ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper.ShowDialog(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.Error, ex.Message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.OK);
			}
		}
	}
}
