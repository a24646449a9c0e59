using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Editing
{
	internal sealed class EditingViewButton : ViewButton
	{
    protected override TOCView CreateView(Map map)
    {
      return new EditingView(map);
    }

    /// <summary>
    /// As a side effect this turns the pane state on or off every time the view is checked, so the
    /// state follows whichever view is current. With no active pane it only returns the result.
    /// </summary>
    protected override bool IsCorrectView(TOCView view)
    {
      // query to see if we are on the editing view
      bool isEditor = (view is EditingView);

      // activate/deactivate the pane's state that indicates we are on the editor view
      Pane pane = FrameworkApplication.Panes.ActivePane;
      if (pane != null)
      {
        if (isEditor)
          pane.State.Activate("esri_editing_ShowEditablityMenuInTOC");
        else
          pane.State.Deactivate("esri_editing_ShowEditablityMenuInTOC");
      }

      return isEditor;
    }
  }
}
