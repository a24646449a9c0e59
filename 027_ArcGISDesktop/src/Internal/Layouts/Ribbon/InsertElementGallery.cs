/*
 * Offers a ribbon gallery of layout element creation tools, each item carrying the plug-in ID of
 * its tool. The constructor fills the gallery from a fixed list of tool IDs grouped by element
 * kind. Clicking an item makes its tool the application's current tool, and each update clears the
 * selection once a different tool has become current.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using MapFx = ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  class InsertElementGallery : ArcGIS.Desktop.Framework.Contracts.Gallery
  {
    /// <summary>
    /// Set while the constructor fills the gallery so that OnClick ignores any click raised during
    /// filling.
    /// </summary>
    private bool _initializing = true;
    internal class InsertElementGalleryItem : ArcGIS.Desktop.Framework.Contracts.GalleryItem
    {
      internal InsertElementGalleryItem(String toolID, String caption, object thumbnail, String tooltip, string group) : base(caption, thumbnail, tooltip, group)
      {
        ToolID = toolID;
      }
      internal string ToolID { get; private set; }
    }

    public InsertElementGallery()
    {
      AlwaysFireOnClick = true;

      _initializing = true;
      AddItem("esri_layouts_newRectangleParagraphTool", Properties.Resources.Text);
      AddItem("esri_layouts_newPolygonParagraphTool", Properties.Resources.Text);
      AddItem("esri_layouts_newPointTextTool", Properties.Resources.Text);
      AddItem("esri_layouts_newSplinedTextTool", Properties.Resources.Text);

      AddItem("esri_layouts_newRectangleTool", Properties.Resources.Polygon);
      AddItem("esri_layouts_newPolygonTool", Properties.Resources.Polygon);
      AddItem("esri_layouts_newPointTool", Properties.Resources.Point);
      AddItem("esri_layouts_newPictureTool", Properties.Resources.Picture);

      AddItem("esri_layouts_newLassoTool", Properties.Resources.Polygon);
      AddItem("esri_layouts_newLineTool", Properties.Resources.Line);
      AddItem("esri_layouts_newBezierCurveTool", Properties.Resources.Line);
      AddItem("esri_layouts_newOpenLassoTool", Properties.Resources.Line);

      AddItem("esri_layouts_newCircleTool", Properties.Resources.Polygon);
      AddItem("esri_layouts_newEllipseTool", Properties.Resources.Polygon);
      AddItem("esri_layouts_newCircleParagraphTool", Properties.Resources.Text);
      AddItem("esri_layouts_newEllipseParagraphTool", Properties.Resources.Text);

      _initializing = false;
    }

    private void AddItem(string toolID, string group)
    {
      // Caption, image and tooltip come from the registered plug-in. An ID with no wrapper is
      // skipped, so the gallery holds only tools that resolve.
      var pluginWrapper = ArcGIS.Desktop.Framework.FrameworkApplication.GetPlugInWrapper(toolID, true);
      if (pluginWrapper == null)
        return;

      Add(new InsertElementGalleryItem(toolID, pluginWrapper.Caption, pluginWrapper.SmallImage, pluginWrapper.Tooltip, group));
    }


    protected override void OnUpdate()
    {
      // Keeps the gallery selection in step with the active tool: if the user has switched to
      // another tool, the highlighted item is cleared.
      if ((SelectedItem as InsertElementGalleryItem) is InsertElementGalleryItem galItem)
      {
        if (galItem.ToolID != FrameworkApplication.CurrentTool)
          SelectedItem = null;
      }

      base.OnUpdate();
    }

    protected override void OnClick(ArcGIS.Desktop.Framework.Contracts.GalleryItem item)
    {
      if (_initializing)
        return;

      var activeElementView = LayoutsModule.ActiveElementView;
      // Nothing happens unless an element view with a container is active.
      if (activeElementView?.ElementContainer == null)
        return;

      if (!(item is InsertElementGalleryItem element))
        return;

      Apply(activeElementView.ElementContainerInternal, element);
    }

    public void Apply(MapFx.IElementContainerInternal layout, InsertElementGalleryItem item)
    {
      // Switching CurrentTool is the only effect, and OnUpdate later compares this same ID against
      // the current tool.
      FrameworkApplication.CurrentTool = item.ToolID;
    }
  }
}
