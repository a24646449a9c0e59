/*
 * Keeps a framework state flag and the AOI helper's BufferEnabled setting in step with this
 * checkbox on every click.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow
{
  /// <summary>
  /// Checkbox for indicating whether the AOI will be buffered
  /// </summary>
  internal class BufferCheckbox : CheckBox
  {
    protected override void OnClick()
    {
      // IsChecked is a nullable bool, so both false and null (indeterminate) take the deactivate
      // branch.
      if (IsChecked == true)
      {
        FrameworkApplication.State.Activate("esri_workflow_defineAOIBufferState");
        WorkflowModule.Current.GetDefineAOIHelper(WorkflowModule.Path).BufferEnabled = true;
      }
      else
      {
        FrameworkApplication.State.Deactivate("esri_workflow_defineAOIBufferState");
        WorkflowModule.Current.GetDefineAOIHelper(WorkflowModule.Path).BufferEnabled = false;
      }
    }
  }
}
