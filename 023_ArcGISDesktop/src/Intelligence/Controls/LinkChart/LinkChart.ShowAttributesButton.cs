/*
 * Button that, on click, runs the esri_editing_ShowAttributes command by its DAML id, with no
 * further checks.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartShowAttributesButton : Button
  {
    protected override void OnClick()
    {
      CoreService.ExecuteCommandByDamlId(@"esri_editing_ShowAttributes");
    }
  }
}
