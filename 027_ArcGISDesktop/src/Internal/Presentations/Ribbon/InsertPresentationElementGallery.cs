/*
 * Fills a ribbon gallery with layout element creation tools for text, lines, points, polygons and
 * arrows. When an element view is active, clicking an entry makes its tool the application's
 * current tool. Each entry is built from the tool's registered plug-in wrapper, so its caption,
 * image and tooltip come from that tool, and a tool with no wrapper is left out. A click also puts
 * a copy of the entry at the top of a Recent group that holds up to 12 entries. OnUpdate keeps the
 * gallery's selection in step with the tool that is actually current.
 */
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal class InsertPresentationElementGallery : Gallery
    {
        /// <summary>
        /// True while the constructor adds items, so OnClick ignores any click raised while the
        /// gallery is being built.
        /// </summary>
        protected bool _initializing = true;

        public InsertPresentationElementGallery()
        {
            // Makes OnClick fire even when the clicked item is already selected, so choosing the
            // same entry again still activates its tool.
            AlwaysFireOnClick = true;
            _initializing = true;

            #region TextTools

            // The second argument is the group heading the entry is listed under.
            AddItem("esri_layouts_newRectangleParagraphTool", Internal.Layouts.Properties.Resources.Text);
            AddItem("esri_layouts_newPolygonParagraphTool", Internal.Layouts.Properties.Resources.Text);
            AddItem("esri_layouts_newPointTextTool", Internal.Layouts.Properties.Resources.Text);
            AddItem("esri_layouts_newSplinedTextTool", Internal.Layouts.Properties.Resources.Text);
            AddItem("esri_layouts_newCircleParagraphTool", Internal.Layouts.Properties.Resources.Text);
            AddItem("esri_layouts_newEllipseParagraphTool", Internal.Layouts.Properties.Resources.Text);

            #endregion

            #region Curve Tools

            AddItem("esri_layouts_newLineTool", Internal.Layouts.Properties.Resources.Line);
            AddItem("esri_layouts_newBezierCurveTool", Internal.Layouts.Properties.Resources.Line);
            AddItem("esri_layouts_newOpenLassoTool", Internal.Layouts.Properties.Resources.Line);
            AddItem("esri_layouts_newArcTool", Internal.Layouts.Properties.Resources.Line);

            #endregion

            #region GeometricTools

            AddItem("esri_layouts_newPointTool", Internal.Layouts.Properties.Resources.Point);
            AddItem("esri_layouts_newRectangleTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newPolygonTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newCircleTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newEllipseTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newLassoTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newRoundedRectangleTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newTriangleTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newRightTriangleTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newHalfCircleTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newCrossTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newXTool", Internal.Layouts.Properties.Resources.Polygon);
            AddItem("esri_layouts_newCloudTool", Internal.Layouts.Properties.Resources.Polygon);

            #endregion

            #region ArrowTools

            AddItem("esri_layouts_newOneSidedLinearArrowTool", Internal.Layouts.Properties.Resources.Arrow);
            AddItem("esri_layouts_newOneSidedCurvedArrowTool", Internal.Layouts.Properties.Resources.Arrow);
            AddItem("esri_layouts_newTwoSidedLinearArrowTool", Internal.Layouts.Properties.Resources.Arrow);
            AddItem("esri_layouts_newTwoSidedCurvedArrowTool", Internal.Layouts.Properties.Resources.Arrow);
            
            #endregion
            _initializing = false;
        }

        protected void AddItem(string toolID, string group)
        {
            // Looks up the plug-in registered under the tool ID; when none is found the tool gets
            // no gallery entry and no error is raised.
            var pw = FrameworkApplication.GetPlugInWrapper(toolID, true);
            if (pw == null)
                return;
            Add(new InsertElementGalleryItem(toolID, pw.Caption, pw.SmallImage, pw.Tooltip, group));
        }

        protected override void OnUpdate()
        {
            // If the selected entry's tool is no longer the current tool, for example after
            // another tool was activated, the selection is cleared so the gallery does not show a
            // stale choice.
            var item = SelectedItem as InsertElementGalleryItem;
            if (item != null)
            {
                if (item.ToolID != FrameworkApplication.CurrentTool)
                    SelectedItem = null;
            }
            base.OnUpdate();
        }

        /// <summary>
        /// Gallery entry that records which tool it activates; ToolID is set only by its
        /// constructors.
        /// </summary>
        internal class InsertElementGalleryItem : GalleryItem
        {
            /// <summary>
            /// Copy constructor used for Recent entries: it copies text, icon, tooltip, group and
            /// tool ID, so the copy's group can change without moving the original entry.
            /// </summary>
            internal InsertElementGalleryItem(InsertElementGalleryItem galleryItem) : base (galleryItem.Text, galleryItem.Icon, galleryItem.Tooltip, galleryItem.Group)
            {
                ToolID = galleryItem.ToolID;
            }

            internal InsertElementGalleryItem(string toolID, string caption, object thumbnail, string tooltip, string group)
                : base(caption, thumbnail, tooltip, group)
            {
                ToolID = toolID;
            }

            internal string ToolID { get; private set; }
        }

        protected override void OnClick(GalleryItem item)
        {
            if (_initializing)
                return;

            // Nothing happens without an active element view that has an element container.
            var view = LayoutsModule.ActiveElementView;

            if (view?.ElementContainer == null)
                return;

            var galleryItem = item as InsertElementGalleryItem;
            if (galleryItem == null)
                return;

            Apply(view.ElementContainer, galleryItem);
        }

        /// <summary>
        /// Activates the item's tool first, then records the item in the Recent group.
        /// </summary>
        public void Apply(IElementContainer layout, InsertElementGalleryItem item)
        {
            FrameworkApplication.CurrentTool = item.ToolID;
            AddToRecentGroup(item);
        }

        protected void AddToRecentGroup(InsertElementGalleryItem galleryItem)
        {
            // Returns early if a Recent entry with the same tool ID already exists, so a tool
            // appears in Recent at most once; the existing entry keeps its place rather than
            // moving to the top.
            if ((ItemCollection?.FirstOrDefault(s => (s as InsertElementGalleryItem)?.Group == Internal.Layouts.Properties.Resources.Recent &&
                                                     (s as InsertElementGalleryItem)?.ToolID == galleryItem.ToolID)) is InsertElementGalleryItem)
                return;

            // Remove if reached limit
            if (ItemCollection.Count((s) => (s as InsertElementGalleryItem).Group == Internal.Layouts.Properties.Resources.Recent) == 12)
                RemoveAt(11);

            // Every Recent entry is inserted at index 0, so Recent entries fill the front of the
            // collection; when 12 already exist, the step above removed index 11, the oldest, so
            // after this insert there are again 12, e.g. the 13th distinct tool used pushes out
            // the first.
            var item = new InsertElementGalleryItem(galleryItem);
            // The copy, not the original, is regrouped, so the tool stays listed under its own
            // heading as well.
            item.Group = Internal.Layouts.Properties.Resources.Recent;
            Insert(0, item);
        }
    }
}
