/*
 * Tools that insert map frames into a layout. NewMapFrameToolBase supplies, as the tool's
 * CustomProperty, the map the new frame should display. The five subclasses only choose the sketch
 * geometry (polygon, rectangle, circle, ellipse or lasso), the matching map frame element type and
 * a cursor. The map is looked up from the insert defaults' map path. No map is supplied when that
 * path is empty or when the active layout belongs to a report template.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class NewMapFrameToolBase : NewElementToolBase
    {
        public NewMapFrameToolBase(SketchGeometryType sketchType, LayoutElementType elementType, string cursorUri)
            : base(sketchType, elementType, cursorUri)
        { }

        /// <summary>
        /// Must be read on the CIM thread, because EnsureCIMThread is called before anything else.
        /// A null result means the new frame gets no preset map.
        /// </summary>
        internal override object CustomProperty
        {
            get
            {
                LayoutUtil.EnsureCIMThread();

                var theLayoutView = LayoutsModule.ActiveLayoutView;
                // Each step is null-conditional, so isTemplate is null when there is no active
                // layout view, no layout or no report found for the layout.
                var isTemplate = theLayoutView?.Layout?.FindReport()?.IsTemplate;
                // A null isTemplate counts as not a template. For example, a plain layout with no
                // report gives null, so isNotTemplate is true; a report template gives true, so
                // isNotTemplate is false and no map is loaded.
                bool isNotTemplate = !isTemplate.HasValue || !isTemplate.Value;

                Map mapTmplt = null;
                // Blocks on the asynchronous map lookup through .Result, so the getter waits until
                // GetMapAsync completes.
                if (!string.IsNullOrEmpty(LayoutsModule.InsertDefaults.InsertMapPath) && isNotTemplate)
                    mapTmplt = LayoutsModule.MappingInternal.GetMapAsync(LayoutsModule.InsertDefaults.InsertMapPath).Result;
                return mapTmplt;
            }
        }
    }

    internal class NewMapFramePolygonTool : NewMapFrameToolBase
    {

        public NewMapFramePolygonTool()
            : base(SketchGeometryType.Polygon, LayoutElementType.PolygonMapFrame, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygon.cur")
        { }
    }

    internal class NewMapFrameRectangleTool : NewMapFrameToolBase
    {

        public NewMapFrameRectangleTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.RectangleMapFrame, "/ArcGIS.Desktop.Resources;component/Cursors/InsertRectangle.cur")
        { }
    }

    internal class NewMapFrameCircleTool : NewMapFrameToolBase
    {

        public NewMapFrameCircleTool()
            : base(SketchGeometryType.Circle, LayoutElementType.CircleMapFrame, "/ArcGIS.Desktop.Resources;component/Cursors/InsertCircle.cur")
        { }
    }

    internal class NewMapFrameEllipseTool : NewMapFrameToolBase
    {

        public NewMapFrameEllipseTool()
            : base(SketchGeometryType.Ellipse, LayoutElementType.EllipseMapFrame, "/ArcGIS.Desktop.Resources;component/Cursors/InsertEllipse.cur")
        { }
    }

    internal class NewMapFrameLassoTool : NewMapFrameToolBase
    {

        public NewMapFrameLassoTool()
            : base(SketchGeometryType.Lasso, LayoutElementType.LassoMapFrame, "/ArcGIS.Desktop.Resources;component/Cursors/InsertLasso.cur")
        { }
    }
}
