/*
 * Creates a new layout from a page configured in the layout setup page of the property sheet. A
 * temporary Layout is edited in the dialog; unless the dialog returns false, its page, with guides
 * and rulers turned on, is passed to CreateLayoutAsync.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using Button = ArcGIS.Desktop.Framework.Contracts.Button;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class CustomNewLayoutButton : Button
  {
    protected async override void OnClick()
    {
      base.OnClick();
      if (!(FrameworkApplication.FindModule("esri_layouts") is LayoutsModule))
        return;
      try
      {
        Layout tempLayout = new Layout();
        var result = PropertySheet.ShowDialog("esri_layouts_propertySheet", "esri_layouts_layoutSetupPage", tempLayout);
        if (result == false)
          return;

        tempLayout.Page.ShowGuides = true;
        tempLayout.Page.ShowRulers = true;

        await LayoutsModule.CreateLayoutAsync(tempLayout.Page, null, -1);
        var newLayout = LayoutsModule.GetActiveLayout();
        // The chosen name is applied to whichever layout is active after creation, and only when
        // it is non-empty; any exception is shown in a message box.
        if (newLayout != null && !string.IsNullOrEmpty(tempLayout.Name))
          await newLayout.SetNameAsync(tempLayout.Name);

      }
      catch (System.Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
      }
    }
  }
}
