/*
 * Toolbar button whose click makes the tool registered under the LAS point editing tool ID
 * current.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Analyst3D.Editing
{
  internal sealed class LasPointEditingButton : Button
  {
    protected override void OnClick()
    {
      FrameworkApplication.SetCurrentToolAsync("esri_analyst3D_LasPointEditingTool");
    }
  }
}
