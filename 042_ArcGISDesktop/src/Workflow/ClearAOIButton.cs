using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow
{
	/// <summary>
	/// Class that handles clearing the AOI
	/// </summary>
	internal class ClearAOIButton : Button
  {
    /// <summary>
    /// Clears the AOI
    /// </summary>
    protected override async void OnClick()
    {
      // The handler is async void, so any exception escaping it would go unobserved by the caller;
      // every failure is shown in a dialog instead.
      try
      {
        await WorkflowModule.ClearAOIAsync();
      }
      catch (System.Exception ex)
      {
        ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper.ShowDialog(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.Error, ex.Message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.OK);
      }
    }
  }
}
