/*
 * Fills an insert-graphics ribbon gallery with drawing tools, grouped as text, line, point,
 * polygon and arrow, each taken from its registered plug-in's caption, image and tooltip. Clicking
 * an item makes its tool current and puts a copy at the front of a Recent group, which holds at
 * most twelve entries. `OnUpdate` clears the selection once another tool becomes current, so the
 * gallery tracks the active tool.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using System.Linq;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	/// <summary>
	/// Generates gallery items with icons from code
	/// </summary>
	internal class InsertElementGalleryBase : Gallery
	{
		#region Private Members

		/// <summary>
		/// Guards `OnClick` while the constructor is adding items, since the gallery fires click
		/// notifications even for an already selected item.
		/// </summary>
		protected bool _initializing = true;

		#endregion

		#region Constructors

		public InsertElementGalleryBase(bool isMapContext = false)
		{
			AlwaysFireOnClick = true;
			_initializing = true;

			//Text
			AddItem(@"esri_layouts_newRectangleParagraphTool", Properties.Resources.Text);
			AddItem(@"esri_layouts_newPolygonParagraphTool", Properties.Resources.Text);
			AddItem(@"esri_layouts_newPointTextTool", Properties.Resources.Text);
			AddItem(@"esri_layouts_newSplinedTextTool", Properties.Resources.Text);
			// The auto text tool is offered only when the gallery is built for a map context.
			if (isMapContext)
				AddItem(@"esri_layouts_newAutoTextTool", Properties.Resources.Text);
			AddItem(@"esri_layouts_newCircleParagraphTool", Properties.Resources.Text);
			AddItem(@"esri_layouts_newEllipseParagraphTool", Properties.Resources.Text);

			//Line
			AddItem(@"esri_layouts_newLineTool", Properties.Resources.Line);
			AddItem(@"esri_layouts_newBezierCurveTool", Properties.Resources.Line);
			AddItem(@"esri_layouts_newOpenLassoTool", Properties.Resources.Line);
			AddItem(@"esri_layouts_newArcTool", Properties.Resources.Line);

			//Point
			AddItem(@"esri_layouts_newPointTool", Properties.Resources.Point);

			// Polygon
			AddItem(@"esri_layouts_newRectangleTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newPolygonTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newCircleTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newEllipseTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newLassoTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newRoundedRectangleTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newTriangleTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newRightTriangleTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newHalfCircleTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newCrossTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newXTool", Properties.Resources.Polygon);
			AddItem(@"esri_layouts_newCloudTool", Properties.Resources.Polygon);

			//Arrow
			AddItem(@"esri_layouts_newOneSidedLinearArrowTool", Properties.Resources.Arrow);
			AddItem(@"esri_layouts_newOneSidedCurvedArrowTool", Properties.Resources.Arrow);
			AddItem(@"esri_layouts_newTwoSidedLinearArrowTool", Properties.Resources.Arrow);
			AddItem(@"esri_layouts_newTwoSidedCurvedArrowTool", Properties.Resources.Arrow);

			_initializing = false;
		}

		#endregion

		#region Gallery overrides

		/// <summary>
		/// Clears the selection when the selected item's tool is no longer the current tool
		/// </summary>
		protected override void OnUpdate()
		{
			var selected = SelectedItem as InsertElementGalleryItem;
			// If a tool outside the gallery has since been chosen, the highlight is dropped.
			if (selected != null && selected.ToolID != FrameworkApplication.CurrentTool)
				SelectedItem = null;
			base.OnUpdate();
		}

		/// <summary>
		/// Called when gallery item is clicked
		/// </summary>
		protected override void OnClick(GalleryItem item)
		{
			if (_initializing)
				return;

			var cv = LayoutsModule.ActiveElementView;
			// Clicks are ignored unless an element view with a container is active.
			if (cv?.ElementContainer == null)
				return;

			if (!(item is InsertElementGalleryItem))
				return;

			var galItem = item as InsertElementGalleryItem;

			Apply(cv.ElementContainer, galItem);
		}
		#endregion //Gallery overrides

		#region Public / Internal Methods
		protected void AddItem(string toolID, string group)
		{
			// A tool ID with no registered plug-in is skipped silently, so the gallery shows only
			// tools that exist.
			var wrapper = FrameworkApplication.GetPlugInWrapper(toolID, true);
			if (wrapper == null)
				return;
			Add(new InsertElementGalleryItem(toolID, wrapper.Caption, wrapper.SmallImage, wrapper.Tooltip, group));
		}
		internal class InsertElementGalleryItem : GalleryItem
		{
			/// <summary>
			/// Copies the text, icon, tooltip, group and tool ID; used to create the Recent
			/// duplicate so the original item keeps its own group.
			/// </summary>
			internal InsertElementGalleryItem(InsertElementGalleryItem galleryItem)
				: base(galleryItem.Text, galleryItem.Icon, galleryItem.Tooltip, galleryItem.Group)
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
		#endregion

		#region Private Methods
		/// <summary>
		/// Something was chosen from the gallery, so do the corresponding logic
		/// </summary>
		/// <param name="layout">Layout to insert object into.</param>
		/// <param name="item">Gallery item that was clicked on.</param>
		public void Apply(IElementContainer layout, InsertElementGalleryItem item)
		{
			FrameworkApplication.CurrentTool = item.ToolID;

			//Add to Recent group
			AddToRecentGroup(item);
		}

		private void AddToRecentGroup(InsertElementGalleryItem galleryItem)
		{
			// If it's already in there, don't add
			if (ItemCollection?.FirstOrDefault(s => (s as InsertElementGalleryItem)?.Group == Resources.Recent && (s as InsertElementGalleryItem)?.ToolID == galleryItem.ToolID) is InsertElementGalleryItem)
			{
				return;
			}

			//Remove item(s) if there are too many
			if (ItemCollection.Count(s => (s as InsertElementGalleryItem).Group == Resources.Recent) == 12)
				RemoveAt(11);

			var recentItem = new InsertElementGalleryItem(galleryItem) { Group = Resources.Recent };
			Insert(0, recentItem);
		}
		#endregion //Private Methods
	}
}
