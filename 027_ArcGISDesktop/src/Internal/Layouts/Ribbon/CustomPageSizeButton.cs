/*
 * Opens the layout setup page of the property sheet on the active layout view's layout, and does
 * nothing when no layout view is active.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class CustomPageSizeButton : Button
  {
    protected override void OnClick()
    {
      var activeView = LayoutsModule.ActiveLayoutView;
      if (activeView == null)
        return;

      ArcGIS.Desktop.Framework.PropertySheet.ShowDialog("esri_layouts_propertySheet", "esri_layouts_layoutSetupPage", activeView.Layout);
    }
  }
}
