/*
 * Ribbon button that makes the crop picture tool current, enabled under the same test as that
 * tool: the selected element is a PictureElement.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class CropPictureCommand : Button
  {
    private string _toolID = "esri_layouts_cropPictureTool";

    protected override void OnUpdate()
    {
      Enabled = CropPictureTool.IsEnabled;
    }

    protected override void OnClick()
    {
      FrameworkApplication.SetCurrentToolAsync(_toolID);
    }
  }
}
