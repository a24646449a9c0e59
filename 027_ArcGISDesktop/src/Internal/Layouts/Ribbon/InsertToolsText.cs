/*
 * Text insertion tools. After each insert, the shared base decides whether to start inline text
 * editing and when to clear the default insert text. With the LastToolActive setting off, the
 * default text is cleared after every insert. With it on, the text is kept while the tool stays
 * active and cleared when the tool is deactivated. The auto text tool replaces the insert handling
 * and also supplies its layer position and symbol options as CustomProperty.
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
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class NewTextToolBase : NewElementToolBase
    {
        public NewTextToolBase(SketchGeometryType sketchType, LayoutElementType elementType, string cursorUri)
            : base(sketchType, elementType, cursorUri)
        {
        }

        #region Internal methods

        internal override void OnInserted(ArcGIS.Desktop.Internal.Mapping.View view, Element element)
        {
            // starting edit of text element will auto-enable the text command with the text cursor
            // when a tool of type text is used.
            if ((element != null) && !DynamicTextUtil.IsDynamicText(LayoutsModule.InsertDefaults.DefaultText))
                LayoutsModule.ActivateInlineEditTool(true);
            // With LastToolActive off, the default text is reset right after the insert, so the
            // next text element starts empty.
            if (!Properties.Settings.Default.LastToolActive)
                LayoutsModule.InsertDefaults.DefaultText = "";
        }
        #endregion

        /// <summary>
        /// Base activation runs first. Clearing happens only on deactivation and only when
        /// LastToolActive is on, which is the opposite case from the clearing in OnInserted.
        /// </summary>
        protected override async Task OnActivateAsync(bool active)
        {
            await base.OnActivateAsync(active);
            if (!active)
            {
                if (Properties.Settings.Default.LastToolActive)
                    LayoutsModule.InsertDefaults.DefaultText = "";
            }
        }
    }

    /// <summary>
    /// Auto text is placed with a point sketch and has its own context menu, set up in the
    /// constructor.
    /// </summary>
    internal class NewAutoTextTool : NewTextToolBase
    {
        public NewAutoTextTool()
            : base(SketchGeometryType.Point, LayoutElementType.AutoText, "/ArcGIS.Desktop.Resources;component/Cursors/AutoTextTool.cur")
        {
            InitContextMenu("esri_layouts_autoTextToolContextMenu", ContextToolbar);
        }

        #region Internal methods

        /// <summary>
        /// Fully replaces the base handling. It always calls ActivateInlineEditTool with false and
        /// never clears the default text after an insert.
        /// </summary>
        internal override void OnInserted(ArcGIS.Desktop.Internal.Mapping.View view, Element element)
        {
            LayoutsModule.ActivateInlineEditTool(false);
        }

        internal override object CustomProperty
        {
            get
            {
                // Item1 is the use-layer-position option and Item2 is the use-layer-symbol option,
                // read from the static checkbox properties each time the property is read.
                return new Tuple<bool, bool>(AutoTextToolUseLayerPositionCheckBox.UseLayerPosition, AutoTextToolUseLayerSymbolCheckBox.UseLayerSymbol);
            }
        }

        #endregion
    }

    /// <summary>
    /// Point text is sketched as a rectangle, not as a point.
    /// </summary>
    internal class NewPointTextTool : NewTextToolBase
    {
        public NewPointTextTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.PointText, "/ArcGIS.Desktop.Resources;component/Cursors/InsertText.cur")
        {
        }
    }

    internal class NewSplinedTextTool : NewTextToolBase
    {
        public NewSplinedTextTool()
            : base(SketchGeometryType.BezierLine, LayoutElementType.SplinedText, "/ArcGIS.Desktop.Resources;component/Cursors/InsertCurveText.cur")
        {
        }
    }

    internal class NewPolygonParagraphTool : NewTextToolBase
    {
        public NewPolygonParagraphTool()
            : base(SketchGeometryType.Polygon, LayoutElementType.PolygonParagraph, "/ArcGIS.Desktop.Resources;component/Cursors/InsertPolygonText.cur")
        {
        }
    }

    internal class NewRectangleParagraphTool : NewTextToolBase
    {
        public NewRectangleParagraphTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.RectangleParagraph, "/ArcGIS.Desktop.Resources;component/Cursors/InsertRectangleText.cur")
        {
        }
    }

    internal class NewCircleParagraphTool : NewTextToolBase
    {
        public NewCircleParagraphTool()
            : base(SketchGeometryType.Circle, LayoutElementType.CircleParagraph, "/ArcGIS.Desktop.Resources;component/Cursors/InsertCircleText.cur")
        {
        }
    }

    internal class NewEllipseParagraphTool : NewTextToolBase
    {
        public NewEllipseParagraphTool()
            : base(SketchGeometryType.Ellipse, LayoutElementType.EllipseParagraph, "/ArcGIS.Desktop.Resources;component/Cursors/InsertEllipseText.cur")
        {
        }
    }
}
