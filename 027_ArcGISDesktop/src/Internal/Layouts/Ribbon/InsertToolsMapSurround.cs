/*
 * Tools that insert map surrounds (north arrows, scale bars, legends, chart and table frames) and
 * production elements such as meter reference guides. Each tool hands its MapSurroundInfo to the
 * base as CustomProperty, and most of them name the active layout view's default map frame there.
 * On activation, the north arrow and scale bar tools adapt to the default style XML. The north
 * arrow tool re-initializes its element type, and the scale bar tools switch the current tool
 * between the plain and the dual scale bar. Production tools all run through one placeholder tool.
 * Activating a production tool copies its face and sketch settings onto the placeholder, makes the
 * placeholder the current tool and records itself in InnerTool. The placeholder then forwards
 * sketch finishing, dialogs and element callbacks to that tool.
 */
using System;
using System.Linq;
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
using Intern = ArcGIS.Desktop.Internal.Layouts;
using System.Windows;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    /// <summary>
    /// Routes the surround description from MapSurroundInfo into CustomProperty, so subclasses only
    /// decide what that description holds.
    /// </summary>
    internal abstract class NewMapSurroundToolBase : NewElementToolBase
    {
        /// <summary>
        /// The overrides below build a new info object on every read, so the map frame name
        /// reflects the active layout view at that moment.
        /// </summary>
        internal abstract MapSurroundInfo MapSurroundInfo { get; }

        public NewMapSurroundToolBase(SketchGeometryType sketchType, LayoutElementType elementType, string cursorUri, string name = null)
            : base(sketchType, elementType, cursorUri, name)
        {
        }

        #region Internal methods

        internal override object CustomProperty
        {
            get
            {
                return MapSurroundInfo;
            }
        }
        #endregion
    }
    internal class NewNorthArrowTool : NewMapSurroundToolBase
    {

        public NewNorthArrowTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.MarkerNorthArrow, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur")
        { }

        internal override MapSurroundInfo MapSurroundInfo
        {
            get
            {
                var info = new NorthArrowInfo()
                {
                    MapFrameName = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name,
                };
                return info;
            }
        }

        /// <summary>
        /// The tool is always enabled for marker and topo north arrows. It is enabled for the
        /// aviation type only when LicenseUtil.IsLicensed accepts the TopographicMapping and
        /// Defense codes.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = (_elementType != LayoutElementType.AviationNorthArrow)
                || LicenseUtil.IsLicensed(LicenseCode.TopographicMapping, LicenseCode.Defense);
        }
        /// <summary>
        /// The element type is checked on activation before the base runs, so the base activates
        /// with the type that matches the current default style.
        /// </summary>
        protected override Task OnActivateAsync(bool isActive)
        {
            if (isActive)
                CheckStyle();
            return base.OnActivateAsync(isActive);
        }

        /// <summary>
        /// Compares the type derived from the default north arrow style XML with the tool's current
        /// element type. When they differ, it calls Init again with the same sketch type and the
        /// derived element type, so the tool follows the default style chosen elsewhere.
        /// </summary>
        private void CheckStyle()
        {
            var type = GetNorthArrowType(LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml);
            if (type != this._elementType)
                Init(_sketchType, GetNorthArrowType(LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml));
        }

        /// <summary>
        /// Classifies north arrow style XML by its root element name, compared case-insensitively.
        /// For example, a root of CIMTopoCompassRose or CIMTopoNorthArrow gives TopoNorthArrow,
        /// cimaviationnortharrow gives AviationNorthArrow, and any other root gives
        /// MarkerNorthArrow.
        /// </summary>
        internal static LayoutElementType GetNorthArrowType(string xml)
        {
            Func<string, string, bool> comp = (xmlOne, xmlTwo) => string.Equals(xmlOne, xmlTwo, StringComparison.OrdinalIgnoreCase);

            var n = string.Empty;
            try
            {
                n = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception)
            {
                // Any exception while reading the root element name falls back to the marker north
                // arrow, so the caller always gets a usable element type.
                return LayoutElementType.MarkerNorthArrow;
            }

            if (comp(n, "CIMTopoNorthArrow") || (comp(n, "CIMTopoCompassRose")))
                return LayoutElementType.TopoNorthArrow;
            if (comp(n, "CIMAviationNorthArrow"))
                return LayoutElementType.AviationNorthArrow;
            return LayoutElementType.MarkerNorthArrow;
        }
    }

    internal class NewScaleBarToolBase : NewMapSurroundToolBase
    {
        public NewScaleBarToolBase(SketchGeometryType sketchType, LayoutElementType elementType, string cursorUri, string name = null)
            : base(sketchType, elementType, cursorUri, name)
        {
        }

        /// <summary>
        /// Keeps the active scale bar tool consistent with the default scale bar style.
        /// Deactivation always passes straight to the base.
        /// </summary>
        protected override async Task OnActivateAsync(bool active)
        {
            if (active)
            {
                // A case-sensitive substring test on the raw XML. A null default style counts as
                // not dual.
                bool isDual = (LayoutsModule.InsertDefaults.DefaultScaleBarStyleXml?.Contains("CIMDualScaleBar")) ?? false;
                // When the tool does not match the style, it makes the other tool current by its
                // ID and returns without running base activation for this tool. For example, a
                // dual default style while the plain tool activates switches to
                // esri_layouts_newDualScaleBarTool.
                if (isDual && this is NewScaleBarTool)
                {
                    FrameworkApplication.CurrentTool = "esri_layouts_newDualScaleBarTool";
                    return;
                }
                else if (!isDual && this is NewDualScaleBarTool)
                {
                    FrameworkApplication.CurrentTool = "esri_layouts_newScaleBarTool";
                    return;
                }
            }
            await base.OnActivateAsync(active);
        }

        /// <summary>
        /// Default info for scale bar tools. Both concrete scale bar tools override it with the
        /// same content.
        /// </summary>
        internal override MapSurroundInfo MapSurroundInfo
        {
            get
            {
                var info = new ScaleBarInfo()
                {
                    MapFrameName = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name,
                };
                return info;
            }
        }
    }
    internal class NewScaleBarTool : NewScaleBarToolBase
    {

        public NewScaleBarTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.AlternatingScaleBar, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur")
        { }

        internal override MapSurroundInfo MapSurroundInfo
        {
            get
            {
                var info = new ScaleBarInfo()
                {
                    MapFrameName = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name,
                };
                return info;
            }
        }
    }
    internal class NewDualScaleBarTool : NewScaleBarToolBase
    {

        public NewDualScaleBarTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.DualScaleLine, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur")
        { }

        internal override MapSurroundInfo MapSurroundInfo
        {
            get
            {
                var info = new ScaleBarInfo()
                {
                    MapFrameName = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name,
                };
                return info;
            }
        }
    }

    internal class NewLegendTool : NewMapSurroundToolBase
    {

        public NewLegendTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.Legend, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur")
        { }

        internal override MapSurroundInfo MapSurroundInfo
        {
            get
            {
                var info = new LegendInfo()
                {
                    MapFrameName = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name,
                };
                return info;
            }
        }
    }


    #region Chart Frame Tool

    /// <summary>
    /// The chart frame's description is not built here. It is read from the static Info, which is
    /// set from outside this class.
    /// </summary>
    internal class NewChartFrameTool : NewMapSurroundToolBase
    {
        public NewChartFrameTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.Chart, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur")
        { }

        /// <summary>
        /// Clears the shared Info whenever the active layout changes, so a chart description
        /// prepared for one layout is not inserted into another.
        /// </summary>
        internal override void OnActiveLayoutChanged(LayoutViewInternal layoutView)
        {
            Info = null;
        }

        /// <summary>
        /// Static, so every instance shares it. While it is null, CustomProperty is null.
        /// </summary>
        internal static ChartFrameInfo Info { get; set; }
        internal override MapSurroundInfo MapSurroundInfo
        {
            get
            {
                return Info;
            }
        }
    }
    #endregion


    #region Table Frame Tool

    internal class NewTableFrameTool : NewMapSurroundToolBase
    {
        public NewTableFrameTool()
            : base(SketchGeometryType.Rectangle, LayoutElementType.Table, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur")
        { }

        /// <summary>
        /// Static and shared. When set, its URI takes priority over the currently selected layer or
        /// table.
        /// </summary>
        internal static MapMember Source { get; set; }

        #region Internal methods

        internal override MapSurroundInfo MapSurroundInfo
        {
            get
            {
                // Prefers the map frame on the active layout that shows the map of the selected
                // layer or table.
                var mapFrameName = MapFrame.FindMapFrame(LayoutsModule.ActiveLayoutView?.Layout, TableFrame.SelectedLayerOrTable?.Map)?.Name;
                // Falls back to the default map frame when no frame shows that map, or when
                // nothing is selected.
                if (string.IsNullOrEmpty(mapFrameName))
                    mapFrameName = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name;

                // The data source URI is Source's URI if Source is set, otherwise the selected
                // layer or table's URI, and null when neither exists. The third argument is always
                // null here.
                return new TableFrameInfo(mapFrameName, Source?.URI ?? TableFrame.SelectedLayerOrTable?.URI, null);
            }
        }
        #endregion
    }
    #endregion


    /// <summary>
    /// Base for production tools. It holds the license codes for its product and routes activation
    /// through the shared placeholder.
    /// </summary>
    internal class NewProductionToolBase : NewMapSurroundToolBase
    {
        private LicenseCode[] _licenseCodes;
        public NewProductionToolBase(SketchGeometryType sketchType, LayoutElementType elementType, string cursorUri, LicenseCode[] licenseCodes, string name = null)
            : base(sketchType, elementType, cursorUri, name)
        {
            _licenseCodes = licenseCodes;
        }

        /// <summary>
        /// Null by default. Subclasses such as the meter reference guide tools supply a real
        /// description.
        /// </summary>
        internal override MapSurroundInfo MapSurroundInfo
        {
            get
            {
                return null;
            }
        }

        protected override void OnUpdate()
        {
            // Enablement uses the license codes of InnerTool, the production tool last routed
            // through the placeholder, and not this tool's own codes. It is false while InnerTool
            // is null.
            Enabled = (InnerTool != null) && LicenseUtil.IsLicensed(InnerTool._licenseCodes);
        }

        /// <summary>
        /// Static, so it is shared by all production tools. It holds the production tool most
        /// recently activated while a placeholder existed.
        /// </summary>
        protected static NewProductionToolBase InnerTool { get; set; }

        /// <summary>
        /// Set by the placeholder's constructor. If more than one placeholder is constructed, the
        /// last one is kept.
        /// </summary>
        protected static NewProductionToolBase PlaceHolderTool { get; set; }

        /// <summary>
        /// The placeholder takes on the face of the production tool routed through it: its caption, tooltips and
        /// images (the caller keeps the placeholder's own caption).
        /// </summary>
        internal void CopyFrom(NewProductionToolBase tool)
        {
            Caption = tool.Caption;
            Tooltip = tool.Tooltip;
            TooltipHeading = tool.TooltipHeading;
            DisabledTooltip = tool.DisabledTooltip;
            SmallImage = tool.SmallImage;
            LargeImage = tool.LargeImage;
        }

        /// <summary>
        /// The placeholder itself gets normal base activation. Any other production tool never runs
        /// base activation, and it does nothing when deactivated or when no placeholder exists.
        /// </summary>
        protected override Task OnActivateAsync(bool isActive)
        {
            if (this.ID == "esri_layouts_newProductionToolPlaceHolder")
                return base.OnActivateAsync(isActive);

            if ((isActive) && (PlaceHolderTool != null))
            {
                // The caption is saved before CopyFrom and restored after it, because CopyFrom
                // overwrites it. The placeholder therefore shows the routed tool's tooltips and
                // images but keeps its own caption.
                var caption = PlaceHolderTool.Caption;
                PlaceHolderTool.CopyFrom(this);
                PlaceHolderTool.Caption = caption;
                // The placeholder is re-initialized with this tool's sketch type, element type,
                // cursor and element name, so drawing with it produces this tool's element.
                PlaceHolderTool.Init(_sketchType, _elementType, _cursorFile, ElementName);
                FrameworkApplication.CurrentTool = "esri_layouts_newProductionToolPlaceHolder";
                // InnerTool is set after the tool switch, and the placeholder's forwarding methods
                // read it when the sketch finishes.
                InnerTool = this;
            }
            return Task.FromResult(0);
        }
    }

    /// <summary>
    /// The placeholder has no real sketch or element type until a production tool calls Init on it.
    /// The -1 casts, the null cursor and the null license codes are only its starting values.
    /// </summary>
    internal class NewProductionToolPlaceHolder : NewProductionToolBase
    {

        public NewProductionToolPlaceHolder()
            : base((SketchGeometryType)(-1), (LayoutElementType)(-1), null, null)
        {
            NewProductionToolBase.PlaceHolderTool = this;
        }

        /// <summary>
        /// Reports false when no production tool has been routed yet. Otherwise, the routed tool
        /// finishes the sketch with the same geometry and attributes.
        /// </summary>
        internal override Task<bool> FinishSketch(string geomStr, INativePropertySet attributes = null)
        {
            if (NewProductionToolBase.InnerTool == null)
                return Task.FromResult(false);
            return NewProductionToolBase.InnerTool.FinishSketch(geomStr, attributes);
        }

        /// <summary>
        /// Returns the routed tool's surround description, or null when no tool has been routed.
        /// </summary>
        internal override object CustomProperty
        {
            get
            {
                if (InnerTool == null)
                    return null;
                return NewProductionToolBase.InnerTool.CustomProperty;
            }
        }

        /// <summary>
        /// Returns true when no tool has been routed. Otherwise, the routed tool decides.
        /// </summary>
        internal override bool ShowDialog()
        {
            if (InnerTool == null)
                return true;
            return NewProductionToolBase.InnerTool.ShowDialog();
        }

        /// <summary>
        /// Null-conditional, so this does nothing when no tool has been routed. The same holds for
        /// OnInserted below.
        /// </summary>
        internal override void OnCreated(LayoutViewInternal layoutView, CIMElement cimElement, INativePropertySet attributes)
        {
            NewProductionToolBase.InnerTool?.OnCreated(layoutView, cimElement, attributes);
        }

        internal override void OnInserted(ArcGIS.Desktop.Internal.Mapping.View view, Element element)
        {
            NewProductionToolBase.InnerTool?.OnInserted(view, element);
        }
    }

    /// <summary>
    /// Meter reference guide tools differ only in their product specification, which goes into both
    /// the insert description and the default style.
    /// </summary>
    internal class NewMeterReferenceGuideToolBase : NewProductionToolBase
    {

        private MapProductSpecType _specType;
        public NewMeterReferenceGuideToolBase(string name, MapProductSpecType specType, SketchGeometryType sketchType, LayoutElementType elementType, string cursorUri, LicenseCode[] licenseCodes)
            : base(sketchType, elementType, cursorUri, licenseCodes, name)
        {
            _specType = specType;
        }

        internal override MapSurroundInfo MapSurroundInfo
        {
            get
            {
                var info = new MeterReferenceGuideInfo(LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name, _specType);
                return info;
            }
        }

        /// <summary>
        /// Base activation runs first, routing the tool through the placeholder. On the queued CIM
        /// task, it then rewrites the default meter reference guide style XML with this tool's
        /// product specification, so the default style matches the guide being inserted. This
        /// rewrite runs on deactivation too.
        /// </summary>
        protected override async Task OnActivateAsync(bool isActive)
        {
            await base.OnActivateAsync(isActive);

            await QueuedTask.Run(() =>
           {
               var defaultMeterReferenceGuide = (CIMMeterReferenceGuide)XmlUtil.DeserializeCIMObject(LayoutsModule.InsertDefaults.DefaultMeterReferenceGuideStyleXml);

               defaultMeterReferenceGuide.ProductSpecification = _specType;
               LayoutsModule.InsertDefaults.DefaultMeterReferenceGuideStyleXml = XmlUtil.SerializeCartoXObject(defaultMeterReferenceGuide);
           });
        }
    }

    /// <summary>
    /// Uses the TLM specification and the same MeterReferenceGuide element type and license codes
    /// as the ICM tool below.
    /// </summary>
    internal class NewTLMMeterReferenceGuideTool : NewMeterReferenceGuideToolBase
    {
        public NewTLMMeterReferenceGuideTool()
            : base(Properties.Resources.TMMeterReferenceGuide, MapProductSpecType.TLM, SketchGeometryType.Rectangle, LayoutElementType.MeterReferenceGuide, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.TopographicMapping, LicenseCode.Defense })
        { }
    }

    internal class NewICMMeterReferenceGuideTool : NewMeterReferenceGuideToolBase
    {
        public NewICMMeterReferenceGuideTool()
            : base(Properties.Resources.ICMMeterReferenceGuide, MapProductSpecType.ICM, SketchGeometryType.Rectangle, LayoutElementType.MeterReferenceGuide, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.TopographicMapping, LicenseCode.Defense })
        { }
    }
}
