/*
 * Ribbon tools that each insert one kind of graphic element into a layout. Each subclass only
 * hands NewElementToolBase three things: the sketch geometry the user draws, the layout element
 * type to create from it, and a cursor resource. Several element types reuse one sketch type.
 * Triangle, right triangle, cross, X, rounded rectangle, cloud and half circle are all drawn as a
 * rectangle, and the Bezier curve and both curved arrows are drawn as a Bezier line. Among the
 * tools here, only the arc tool adds behavior of its own, in its mouse-up handling.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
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
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using System.Windows;
using System.Windows.Input;
using Contracts = ServiceContracts;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using Intern = ArcGIS.Desktop.Internal.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    /// <summary>
    /// A block arrow is sketched as an ordinary line, so its shape comes from the element type and
    /// not from the sketch.
    /// </summary>
    internal class NewOneSidedBlockArrowTool : NewElementToolBase
    {

        public NewOneSidedBlockArrowTool()
            : base(SketchGeometryType.Line, LayoutElementType.OneSidedBlockArrow, "/ArcGIS.Desktop.Resources;component/Cursors/InsertLine.cur")
        { }
    }
    internal class NewTwoSidedBlockArrowTool : NewElementToolBase
    {

        public NewTwoSidedBlockArrowTool()
            : base(SketchGeometryType.Line, LayoutElementType.TwoSidedBlockArrow, "/ArcGIS.Desktop.Resources;component/Cursors/InsertLine.cur")
        { }
    }
    internal class NewBezierCurveTool : NewElementToolBase
    {

        public NewBezierCurveTool()
            : base(SketchGeometryType.BezierLine, LayoutElementType.BezierCurve, "/ArcGIS.Desktop.Resources;component/Cursors/InsertCurve.cur")
        { }
    }
    internal class NewOneSidedCurvedArrowTool : NewElementToolBase
    {

        public NewOneSidedCurvedArrowTool()
            : base(SketchGeometryType.BezierLine, LayoutElementType.OneSidedCurvedArrow, "/ArcGIS.Desktop.Resources;component/Cursors/InsertCurve.cur")
        { }
    }
    internal class NewTwoSidedCurvedArrowTool : NewElementToolBase
    {

        public NewTwoSidedCurvedArrowTool()
            : base(SketchGeometryType.BezierLine, LayoutElementType.TwoSidedCurvedArrow, "/ArcGIS.Desktop.Resources;component/Cursors/InsertCurve.cur")
        { }
    }
    internal class NewOpenLassoTool : NewElementToolBase
    {

        public NewOpenLassoTool()
            : base(SketchGeometryType.OpenLasso, LayoutElementType.OpenLasso, "/ArcGIS.Desktop.Resources;component/Cursors/InsertCurve.cur")
        { }
    }
    internal class NewPolygonTool : NewElementToolBase
    {

        public NewPolygonTool()
            : base(SketchGeometryType.Polygon, LayoutElementType.Polygon, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygon.cur")
        { }
    }
    internal class NewRectangleTool : NewElementToolBase
    {

        public NewRectangleTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.Rectangle, "/ArcGIS.Desktop.Resources;component/Cursors/InsertRectangle.cur")
        { }
    }
    internal class NewCircleTool : NewElementToolBase
    {

        public NewCircleTool()
            : base(SketchGeometryType.Circle, LayoutElementType.Circle, "/ArcGIS.Desktop.Resources;component/Cursors/InsertCircle.cur")
        { }
    }
    internal class NewEllipseTool : NewElementToolBase
    {

        public NewEllipseTool()
            : base(SketchGeometryType.Ellipse, LayoutElementType.Ellipse, "/ArcGIS.Desktop.Resources;component/Cursors/InsertEllipse.cur")
        { }
    }
    internal class NewLassoTool : NewElementToolBase
    {

        public NewLassoTool()
            : base(SketchGeometryType.Lasso, LayoutElementType.Lasso, "/ArcGIS.Desktop.Resources;component/Cursors/InsertLasso.cur")
        { }
    }
    /// <summary>
    /// A triangle is sketched as a rectangle, so the drawn rectangle sets the shape's extent and
    /// the element type sets its outline; the other rectangle-sketched shapes below follow the same
    /// pattern.
    /// </summary>
    internal class NewTriangleTool : NewElementToolBase
    {

        public NewTriangleTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.Triangle, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygon.cur")
        { }
    }
    internal class NewRightTriangleTool : NewElementToolBase
    {

        public NewRightTriangleTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.RightTriangle, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygon.cur")
        { }
    }
    internal class NewCrossTool : NewElementToolBase
    {

        public NewCrossTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.Cross, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygon.cur")
        { }
    }
    internal class NewXTool : NewElementToolBase
    {

        public NewXTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.X, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygon.cur")
        { }
    }
    internal class NewRoundedRectangleTool : NewElementToolBase
    {

        public NewRoundedRectangleTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.RoundedRectangle, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygon.cur")
        { }
    }
    internal class NewCloudTool : NewElementToolBase
    {

        public NewCloudTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.Cloud, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygon.cur")
        { }
    }
    /// <summary>
    /// An arc starts from a line sketch and turns its segments into circular arcs through the edit
    /// sketch's arc snap setting.
    /// </summary>
    internal class NewArcTool : NewElementToolBase
    {

        public NewArcTool()
            : base(SketchGeometryType.Line, LayoutElementType.Arc, "/ArcGIS.Desktop.Resources;component/Cursors/InsertLine.cur")
        { }

        /// <summary>
        /// Runs before the base mouse-up handling so the sketch property is already changed when
        /// the base class processes the click.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {

            View view = LayoutsModule.ActiveElementView;
            // Returns without calling base.OnMouseUp when there is no active element view, so no
            // base mouse-up handling runs in that case.
            if (view == null)
                return;
            Polyline p = view.GetEditSketchGeometry<Polyline>();
            // Also returns without calling base when the current edit sketch cannot be read as a
            // polyline.
            if (p == null)
                return;
            // With zero points nothing is changed. Once at least one vertex exists, every later
            // mouse up sets the arc snap setting to CircularTangentToPrevious again.
            if (p.PointCount > 0)
            {
                // BeginEditSketchProperty is called before SetEditSketchProperty for the same
                // SnapSettingsArc property, and this pairing is repeated on each qualifying click.
                view.BeginEditSketchProperty(SketchProperty.SnapSettingsArc);
                view.SetEditSketchProperty(SketchProperty.SnapSettingsArc, SketchSegmentConstructorType.CircularTangentToPrevious, true);
            }
            // Base handling runs last, on the sketch whose arc setting was just updated.
            base.OnMouseUp(e);
        }
    }
    internal class NewHalfCircleTool : NewElementToolBase
    {

        public NewHalfCircleTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.HalfCircle, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygon.cur")
        { }
    }
}
