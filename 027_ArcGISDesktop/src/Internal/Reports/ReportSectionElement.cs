/*
 * Defines the elements that stand for the sections of a report on a layout, and an undoable
 * operation that changes a section's height. ReportSectionElement is a group element built from a
 * CIM group. It splits off a trailing child whose name carries a fixed prefix as its overlay
 * element, and it matches its other children by name so existing Element objects are reused. Each
 * concrete section class only sets its icon, element type, category and resource identifiers.
 * ReportElementChangeHeightOperation reads placements from the layout service, resizes the section
 * and its overlay, shifts other sections by the change and adjusts the page height. On undo it
 * puts back the saved placements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Reports
{
    #region BaseReportSection

    /// <summary>
    /// Shared base for every report section type. The base constructor receives report.Layout, so a
    /// null report throws before any field is set.
    /// </summary>
    internal abstract class ReportSectionElement : GroupElement
    {
        /// <summary>
        /// Owning report, assigned once in the constructor.
        /// </summary>
        protected Report _report;

        // the element used to overlay the report section header for dragging purpose
        protected Element _overlayElement;

        internal ReportSectionElement(IElementContainerInternal container, Report report)
            : base(container, report.Layout)
        {
            _report = report;
        }

        /// <summary>
        /// Stays null until Init finds a trailing overlay child. A later Init that finds none does
        /// not clear it.
        /// </summary>
        internal Element OverlayElement
        {
            get { return _overlayElement; }
        }

        /* <summary>
         * Initialize the ReportSectionElement object with the given CIM element
         * </summary>
         * If there is an overlay element at the end of the element collection, it will be treated
         * as this ReportSection element's overlay element, and be removed from the collection so 
         * that it won't appear in the Contents pane
         */
        internal override void Init(CIMElement cimElement)
        {
            // A CIM element that is not a group leaves this element unchanged, including its
            // overlay.
            CIMGroupElement groupElement = cimElement as CIMGroupElement;
            if (groupElement == null)
                return;

            // Only the last child is checked, so an overlay-named child in any other position
            // stays an ordinary child. lastIndex is -1 for a null or empty array.
            int lastIndex = groupElement.Elements != null && groupElement.Elements.Length > 0 ? groupElement.Elements.Length - 1 : -1;
            if ((lastIndex != -1) && IsSectionOverlayName(groupElement.Elements[lastIndex].Name))
            {
                // The overlay is built with this section as its container, then removed from the
                // CIM array itself. The caller's CIMGroupElement therefore loses that child, and
                // the steps below see only the real children. Example: children [Text1, Pic1,
                // overlay] become [Text1, Pic1].
                _overlayElement = ElementFactory.Create(groupElement.Elements[lastIndex], this, _layout);
                List<CIMElement> elements = new List<CIMElement>(groupElement.Elements);
                elements.RemoveAt(lastIndex);
                groupElement.Elements = elements.ToArray();
            }

            IElementContainerInternal parentContainer = (IElementContainerInternal)this;
            // With no existing children, the full base initialization builds them from scratch.
            // Otherwise the children are matched below, so existing Element objects keep their
            // identity.
            if (parentContainer.InternalElements != null && (parentContainer.InternalElements.Count() <= 0))
            {
                base.Init(cimElement);
                return;
            }

            // Copies name, visibility and lock state from the CIM element. LockEnabled is true
            // only when the parent container is not a GroupElement. The notification lets bindings
            // re-read ToolTip.
            CIMElement = cimElement;
            Name = cimElement.Name;
            IsVisible = cimElement.Visible;
            IsLocked = cimElement.Locked;
            LockEnabled = (_container as GroupElement) == null;
            NotifyPropertyChanged(() => ToolTip);

            CIMGroupElement groupCIMElement = cimElement as CIMGroupElement;
            // Indexes the current children by name; if two children share a name, the later one
            // wins.
            var nameElementMapping = new Dictionary<string, Element>();
            foreach (Element item in parentContainer.InternalElements)
            {
                nameElementMapping[item.Name] = item;
            }

            var resetNeeded = false;
            var newElements = new List<Element>();
            if (groupCIMElement != null) //detect remove elements
            {
                // Each CIM child is matched by name. A match is re-initialized in place and kept.
                // A child with no match is created through ElementFactory and sets resetNeeded. A
                // child the factory cannot create is dropped. newElements follows the CIM order.
                foreach (var g in groupCIMElement.Elements)
                {
                    Element item = null;
                    if (nameElementMapping.TryGetValue(g.Name, out item))
                    {
                        item.Init(g);
                    }
                    else
                    {
                        item = ElementFactory.Create(g, this, _layout);
                        if (item == null) continue;
                        resetNeeded = true;
                    }
                    newElements.Add(item);
                }
            }

            // The child collection is only rebuilt when a new element was created or when the
            // number of children changed, for example after children were removed.
            if (resetNeeded || newElements.Count != parentContainer.InternalElements.Count())
            {
                parentContainer.InternalElements.Clear();
                parentContainer.InternalElements.Add(newElements);
            }

            // After matching, the section's aspect ratio is disabled if any descendant disables
            // it. Every descendant also gets LockEnabled false; All with a lambda that always
            // returns true is what visits each item.
            ICollection<Element> allElements = parentContainer.GetFlattenedElements();
            if (allElements != null)
            {
                IsAspectRatioDisabled = allElements.Any(item => item.IsAspectRatioDisabled);
                allElements.All(item => { item.LockEnabled = false; return true; });
            }
        }

        // check is a ReportSectionElement is selected
        internal static bool IsReportSectionElementSelected(LayoutViewInternal layoutView = null)
        {
            // With no view given, the active layout view is used. No view or no layout gives no
            // selection and so returns false.
            if (layoutView == null)
                layoutView = LayoutsModule.ActiveLayoutView;

#pragma warning disable IDE0031 // Use null propagation        
            Element[] selectedElements = layoutView == null || layoutView.Layout == null ? null : layoutView.Layout.SelectedElements;
#pragma warning restore IDE0031

            if (selectedElements != null)
            {
                // Returns true at the first selected element of any section type, including every
                // subclass below.
                foreach (Element selElement in selectedElements)
                {
                    if (selElement is ReportSectionElement)
                        return true;
                }
            }

            return false;
        }

        // check if the given element is under a ReportSectionElement and returns the container
        internal static ReportSectionElement FindContainerReportSection(Element element)
        {
            // Returns the element itself when it is a section; otherwise it walks up Container
            // links one level per call. The result is null for a null element, or when the chain
            // reaches a container that is not an Element.
            ReportSectionElement container = element as ReportSectionElement;
            if(container == null && element != null && element.Container!=null)
            {
                container = element.Container as ReportSectionElement;
                if (container == null)
                    return FindContainerReportSection(element.Container as Element);
            }
            return container;
        }

        internal static bool IsSectionOverlay(Element element)
        {
            // A null element counts as having no name, so it is never an overlay.
            return IsSectionOverlayName(element == null ? null : element.Name);
        }

        internal static bool IsSectionOverlayName(string elementName)
        {
            // Overlay detection rests only on this name prefix. Null, empty or whitespace names
            // never match.
            return !String.IsNullOrWhiteSpace(elementName) &&
                elementName.StartsWith("B87AAA1453E248EDAFE0469C585C76E0-");
        }
    }

    #endregion

    #region ReportSection

    /// <summary>
    /// Section element that the factory creates for CIMReportSection. Unlike the other sections, it
    /// can look up overlays among its child sections.
    /// </summary>
    internal class ReportSection : ReportSectionElement
    {
        internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportSection";

        internal ReportSection(IElementContainerInternal container, Report report)
            : base(container, report)
        {
            // Like every section constructor, this sets only the icon and ElementType; the
            // container, layout and report come from the base.
            ImagePath = ImageUtil.DesktopImagePath("Report16.png");
            ElementType = ServiceContracts.LayoutElementType.ReportSection;
        }

        internal override string Category
        {
            get
            {
                return LocalResources.ReportRes.CategoryReport;
            }
        }

        /// <summary>
        /// Adds nothing to the shared matching in ReportSectionElement.Init.
        /// </summary>
        internal override void Init(CIMElement cimElement)
        {
            base.Init(cimElement);
        }

        /* <summary>
         * Find the overlay element based on the given element name
         * </summary>
         */
        internal Element FindOverlayElement(string elementName)
        {
            if (!String.IsNullOrEmpty(elementName))
            {
                // Searches only direct children that are sections, not deeper descendants, and
                // compares names exactly. A null or empty name returns null without searching.
                foreach (Element element in Elements)
                {
                    ReportSectionElement rptSecElement = element as ReportSectionElement;
                    if (rptSecElement!=null && 
                        rptSecElement.OverlayElement!=null &&
                        rptSecElement.OverlayElement.Name == elementName)
                    {
                        return rptSecElement.OverlayElement;
                    }
                }
            }

            return null;
        }

        #region Resources

        internal static string CaptionElement
        {
            get
            {
                return LocalResources.ReportRes.ReportSection;
            }
        }

        internal static string CaptionFormat
        {
            get
            {
                // Inserts this section's caption into the shared FormatNameFmt resource, the same
                // pattern every section type uses.
                return String.Format(LocalResources.ReportRes.FormatNameFmt, CaptionElement);
            }
        }

        internal static string CaptionForSubElement
        {
            get
            {
                // Inner elements get the same caption as the section itself.
                return CaptionElement;
            }
        }

        internal static string ConditionElement
        {
            get
            {
                // Fixed condition identifier for the section; ConditionSubElement below is its
                // counterpart for elements inside the section.
                return "esri_reports_reportSectionCondition";
            }
        }

        internal static string ConditionSubElement
        {
            get
            {
                return "esri_reports_subElementReportSectionCondition";
            }
        }

        internal static string ContextMenuId
        {
            // Fixed identifier of the context menu for this section type.
            get { return "esri_reports_reportSectionContextMenu"; }
        }

        #endregion
    }
    #endregion

    #region  ReportHeader

    /// <summary>
    /// Section element the factory creates for CIMReportHeader. It differs from the other sections
    /// only in icon, element type, category and resource identifiers.
    /// </summary>
    internal class ReportHeader : ReportSectionElement
    {
        internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportHeader";

        internal ReportHeader(IElementContainerInternal container, Report report)
            : base(container, report)
        {
            ImagePath = ImageUtil.DesktopImagePath("ReportHeader16.png");
            ElementType = ServiceContracts.LayoutElementType.ReportHeader;
        }

        internal override string Category
        {
            get
            {
                return LocalResources.ReportRes.CategoryReportHeader;
            }
        }

        internal override void Init(CIMElement cimElement)
        {
            // Passes straight through to the base matching.
            base.Init(cimElement);
        }

        #region Resources

        internal static string CaptionElement
        {
            get
            {
                return LocalResources.ReportRes.ReportHeader;
            }
        }

        internal static string CaptionFormat
        {
            get
            {
                // Caption formatted through the shared FormatNameFmt resource.
                return String.Format(LocalResources.ReportRes.FormatNameFmt, CaptionElement);
            }
        }

        internal static string CaptionForSubElement
        {
            get
            {
                return CaptionElement;
            }
        }

        internal static string ConditionElement
        {
            get
            {
                // Condition identifiers and the context menu id are fixed strings specific to the
                // report header.
                return "esri_reports_reportHeaderCondition";
            }
        }

        internal static string ConditionSubElement
        {
            get
            {
                return "esri_reports_subElementReportHeaderCondition";
            }
        }

        internal static string ContextMenuId
        {
            get { return "esri_reports_reportHeaderContextMenu"; }
        }
        #endregion
    }
    #endregion

    #region ReportFooter

    /// <summary>
    /// Section element the factory creates for CIMReportFooter. It differs from the other sections
    /// only in its icon, element type, category and resource identifiers.
    /// </summary>
    internal class ReportFooter : ReportSectionElement
    {
        internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportFooter";

        internal ReportFooter(IElementContainerInternal container, Report report)
            : base(container, report)
        {
            ImagePath = ImageUtil.DesktopImagePath("ReportFooter16.png");
            ElementType = ServiceContracts.LayoutElementType.ReportFooter;
        }

        internal override string Category
        {
            get
            {
                return LocalResources.ReportRes.CategoryReportFooter;
            }
        }

        internal override void Init(CIMElement cimElement)
        {
            // Passes straight through to the base matching.
            base.Init(cimElement);
        }

        #region Resources

        internal static string CaptionElement
        {
            get
            {
                return LocalResources.ReportRes.ReportFooter;
            }
        }

        internal static string CaptionFormat
        {
            get
            {
                // Caption formatted through the shared FormatNameFmt resource.
                return String.Format(LocalResources.ReportRes.FormatNameFmt, CaptionElement);
            }
        }

        internal static string CaptionForSubElement
        {
            get
            {
                return CaptionElement;
            }
        }

        internal static string ConditionElement
        {
            get
            {
                // Condition identifiers and the context menu id are fixed strings specific to the
                // report footer.
                return "esri_reports_reportFooterCondition";
            }
        }

        internal static string ConditionSubElement
        {
            get
            {
                return "esri_reports_subElementReportFooterCondition";
            }
        }

        internal static string ContextMenuId
        {
            get { return "esri_reports_reportFooterContextMenu"; }
        }
        #endregion
    }
    #endregion


    #region ReportPageHeader

    /// <summary>
    /// Section element the factory creates for CIMReportPageHeader. It differs from the other
    /// sections only in its icon, element type, category and resource identifiers.
    /// </summary>
    internal class ReportPageHeader : ReportSectionElement
    {
        internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportPageHeader";

        internal ReportPageHeader(IElementContainerInternal container, Report report)
            : base(container, report)
        {
            ImagePath = ImageUtil.DesktopImagePath("PageHeader16.png");
            ElementType = ServiceContracts.LayoutElementType.ReportPageHeader;
        }

        internal override string Category
        {
            get
            {
                return LocalResources.ReportRes.CategoryPageHeader;
            }
        }

        internal override void Init(CIMElement cimElement)
        {
            // Passes straight through to the base matching.
            base.Init(cimElement);
        }

        #region Resources

        internal static string CaptionElement
        {
            get
            {
                return LocalResources.ReportRes.ReportPageHeader;
            }
        }

        internal static string CaptionFormat
        {
            get
            {
                // Caption formatted through the shared FormatNameFmt resource.
                return String.Format(LocalResources.ReportRes.FormatNameFmt, CaptionElement);
            }
        }

        internal static string CaptionForSubElement
        {
            get
            {
                return CaptionElement;
            }
        }

        internal static string ConditionElement
        {
            get
            {
                // Condition identifiers and the context menu id are fixed strings specific to the
                // page header.
                return "esri_reports_reportPageHeaderCondition";
            }
        }

        internal static string ConditionSubElement
        {
            get
            {
                return "esri_reports_subElementReportPageHeaderCondition";
            }
        }

        internal static string ContextMenuId
        {
            get { return "esri_reports_reportPageHeaderContextMenu"; }
        }

        #endregion
    }
    #endregion

    #region ReportPageFooter

    /// <summary>
    /// Section element the factory creates for CIMReportPageFooter. It differs from the other
    /// sections only in its icon, element type, category and resource identifiers.
    /// </summary>
    internal class ReportPageFooter : ReportSectionElement
    {
        internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportPageFooter";

        internal ReportPageFooter(IElementContainerInternal container, Report report)
            : base(container, report)
        {
            ImagePath = ImageUtil.DesktopImagePath("PageFooter16.png");
            ElementType = ServiceContracts.LayoutElementType.ReportPageFooter;
        }

        internal override string Category
        {
            get
            {
                return LocalResources.ReportRes.CategoryPageFooter;
            }
        }

        internal override void Init(CIMElement cimElement)
        {
            // Passes straight through to the base matching.
            base.Init(cimElement);
        }

        #region Resources

        internal static string CaptionElement
        {
            get
            {
                return LocalResources.ReportRes.ReportPageFooter;
            }
        }

        internal static string CaptionFormat
        {
            get
            {
                // Caption formatted through the shared FormatNameFmt resource.
                return String.Format(LocalResources.ReportRes.FormatNameFmt, CaptionElement);
            }
        }

        internal static string CaptionForSubElement
        {
            get
            {
                return CaptionElement;
            }
        }

        internal static string ConditionElement
        {
            get
            {
                // Condition identifiers and the context menu id are fixed strings specific to the
                // page footer.
                return "esri_reports_reportPageFooterCondition";
            }
        }

        internal static string ConditionSubElement
        {
            get
            {
                return "esri_reports_subElementReportPageFooterCondition";
            }
        }

        internal static string ContextMenuId
        {
            get { return "esri_reports_reportPageFooterContextMenu"; }
        }
        #endregion
    }
    #endregion

    #region ReportGroupHeader

    /// <summary>
    /// Section element the factory creates for CIMGroupHeader. It differs from the other sections
    /// only in its icon, element type, category and resource identifiers.
    /// </summary>
    internal class ReportGroupHeader : ReportSectionElement
    {
        internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportGroupHeader";

        internal ReportGroupHeader(IElementContainerInternal container, Report report)
            : base(container, report)
        {
            ImagePath = ImageUtil.DesktopImagePath("GroupHeader16.png");
            ElementType = ServiceContracts.LayoutElementType.ReportGroupHeader;
        }

        internal override string Category
        {
            get
            {
                return LocalResources.ReportRes.CategoryGroupHeader;
            }
        }

        internal override void Init(CIMElement cimElement)
        {
            // Passes straight through to the base matching.
            base.Init(cimElement);
        }

        #region Resources

        internal static string CaptionElement
        {
            get
            {
                return LocalResources.ReportRes.ReportGroupHeader;
            }
        }

        internal static string CaptionFormat
        {
            get
            {
                // Caption formatted through the shared FormatNameFmt resource.
                return String.Format(LocalResources.ReportRes.FormatNameFmt, CaptionElement);
            }
        }

        internal static string CaptionForSubElement
        {
            get
            {
                return CaptionElement;
            }
        }

        internal static string ConditionElement
        {
            get
            {
                // Condition identifiers and the context menu id are fixed strings specific to the
                // group header.
                return "esri_reports_reportGroupHeaderCondition";
            }
        }

        internal static string ConditionSubElement
        {
            get
            {
                return "esri_reports_subElementReportGroupHeaderCondition";
            }
        }

        internal static string ContextMenuId
        {
            get { return "esri_reports_reportGroupHeaderContextMenu"; }
        }
        #endregion
    }
    #endregion

    #region ReportGroupFooter

    /// <summary>
    /// Section element the factory creates for CIMGroupFooter. It differs from the other sections
    /// only in its icon, element type, category and resource identifiers.
    /// </summary>
    internal class ReportGroupFooter : ReportSectionElement
    {
        internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportGroupFooter";

        internal ReportGroupFooter(IElementContainerInternal container, Report report)
            : base(container, report)
        {
            ImagePath = ImageUtil.DesktopImagePath("GroupFooter16.png");
            ElementType = ServiceContracts.LayoutElementType.ReportGroupFooter;
        }

        internal override string Category
        {
            get
            {
                return LocalResources.ReportRes.CategoryGroupFooter;
            }
        }

        internal override void Init(CIMElement cimElement)
        {
            // Passes straight through to the base matching.
            base.Init(cimElement);
        }

        #region Resources

        internal static string CaptionElement
        {
            get
            {
                return LocalResources.ReportRes.ReportGroupFooter;
            }
        }

        internal static string CaptionFormat
        {
            get
            {
                // Caption formatted through the shared FormatNameFmt resource.
                return String.Format(LocalResources.ReportRes.FormatNameFmt, CaptionElement);
            }
        }

        internal static string CaptionForSubElement
        {
            get
            {
                return CaptionElement;
            }
        }

        internal static string ConditionElement
        {
            get
            {
                // Condition identifiers and the context menu id are fixed strings specific to the
                // group footer.
                return "esri_reports_reportGroupFooterCondition";
            }
        }

        internal static string ConditionSubElement
        {
            get
            {
                return "esri_reports_subElementReportGroupFooterCondition";
            }
        }

        internal static string ContextMenuId
        {
            get { return "esri_reports_reportGroupFooterContextMenu"; }
        }
        #endregion
    }
    #endregion

    #region ReportDetails

    /// <summary>
    /// Section element the factory creates for CIMReportDetails. It differs from the other sections
    /// only in its icon, element type, category and resource identifiers.
    /// </summary>
    internal class ReportDetails : ReportSectionElement
    {
        internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportDetails";

        internal ReportDetails(IElementContainerInternal container, Report report)
            : base(container, report)
        {
            ImagePath = ImageUtil.DesktopImagePath("Details16.png");
            ElementType = ServiceContracts.LayoutElementType.ReportDetails;
        }

        internal override string Category
        {
            get
            {
                return LocalResources.ReportRes.CategoryDetails;
            }
        }

        internal override void Init(CIMElement cimElement)
        {
            // Passes straight through to the base matching.
            base.Init(cimElement);
        }

        #region Resources

        internal static string CaptionElement
        {
            get
            {
                return LocalResources.ReportRes.ReportDetails;
            }
        }

        internal static string CaptionFormat
        {
            get
            {
                // Caption formatted through the shared FormatNameFmt resource.
                return String.Format(LocalResources.ReportRes.FormatNameFmt, CaptionElement);
            }
        }

        internal static string CaptionForSubElement
        {
            get
            {
                return CaptionElement;
            }
        }

        internal static string ConditionElement
        {
            get
            {
                // Condition identifiers and the context menu id are fixed strings specific to the
                // details section.
                return "esri_reports_reportDetailsCondition";
            }
        }

        internal static string ConditionSubElement
        {
            get
            {
                return "esri_reports_subElementReportDetailsCondition";
            }
        }

        internal static string ContextMenuId
        {
            get { return "esri_reports_reportDetailsContextMenu"; }
        }
        #endregion
    }
    #endregion

    #region ReportElementChangeHeight Operation

    /* <summary>
     * Operation of changing report element's height and resize its basic report sections that contains it and all reports sections 
     * below it.
     * 
     * For the element(EE) being resized and its report section(section E), resize(will resize its overlay as well):
     *          EE
     *       sectionE    
     *
     * For all the report sections below element's report section, move by the offset:
     *     sectionF
     *     sectionG
     **/
    internal class ReportElementChangeHeightOperation : Operation
    {
        private Report _report;
        private Layout _layout;
        private string _elementName;
        /// <summary>
        /// _initialized makes Initialize run once, so _oldHeight is taken on the first Do and
        /// reused by every Redo and Undo. _valid becomes true only when that single run reaches its
        /// end without throwing.
        /// </summary>
        private bool _initialized = false;
        private bool _valid = false;
        // new height of the report section
        private double _newHeight;
        // the old height of the report section
        private double _oldHeight;
        // list of element names that are affected by the height change.E.g. report overlay
        private List<string> _elementNames;
        // list of old Placements of the elements
        private List<ServiceContracts.Placement> _oldPlacements;

        /* <summary>
         * Create a new instance of the report element changing height operation
         * </summary>
         * PARAMS:
         * layout -- the layout in the operation
         * elementName -- the element name of the element that gets resized
         * newHeight -- the new height
         */
        public ReportElementChangeHeightOperation(Layout layout, string elementName, double newHeight)
        {
            // FindReport is called on the layout directly, so a null layout throws here. Nothing
            // is queried until the first Do.
            _report = layout.FindReport();
            _layout = layout;
            _elementName = elementName;
            _newHeight = newHeight;
        }

        /* <summary>
         * Find the element being resized and retrive its old height.
         * </summary>
         */
        private void Initialize()
        {
            // only need to initialize once when we call Do the first time
            try
            {
                // _initialized is set before any lookup. An exception anywhere after it is
                // swallowed with _valid still false, the lookup is never retried, and every later
                // Do returns without changes.
                if (!_initialized)
                {
                    _initialized = true;

                    // Recursive lookup through the whole element tree. The old height comes from
                    // the layout service's placement, not from the CIM element.
                    Element element = ((IElementContainerInternal)_layout).FindElement(_elementName, true);
                    CIMReportSectionElement reportSectionElement = element == null ? null : element.CIMElement as CIMReportSectionElement;

                    if (element != null && reportSectionElement!=null)
                    {
                        ServiceContracts.Placement oldReportSectionPlacement = LayoutsModule.LayoutService.QueryElementPlacement(Project.Current.GetID(), _layout.URI, _elementName);
                        // Example: a section whose placement height is 2 gives _oldHeight 2; with
                        // a new height of 3.5, every shift below uses 1.5.
                        _oldHeight = oldReportSectionPlacement.height;
                    }
                    _valid = true;
                }
            }
            catch { }
        }

        public override string Name
        {
            // Display name of the operation, with the resized element's name inserted into a
            // resource format string.
            get { return String.Format(LocalResources.ReportRes.OperationChangeHeight, _elementName); }
        }

        public override string Category
        {
            get { return ArcGIS.Desktop.Layouts.Properties.Resources.Operations_ElementCategory; }
        }

        protected override Task DoAsync()
        {
            // The async path runs InternalDo through the layout helper with no progress display.
            // The synchronous Do calls it on the current thread, which must pass the thread check
            // in InternalDo.
            return LayoutUtil.MakeBasicServiceCall(() => InternalDo(), Progressor.None);
        }

        protected override bool Do()
        {
            InternalDo();
            return true;
        }

        internal void InternalDo()
        {
            // Throws unless called on the thread the interop layer requires, so this must stay the
            // first step.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            //to update the _oldHeight
            Initialize();

            if (!_valid)
                return;

            // This lookup passes no recursive flag, unlike the one in Initialize. A name that does
            // not resolve to a section element stops the operation before any change is made.
            ReportSectionElement resizedSectionElement = _layout.FindElement(_elementName) as ReportSectionElement;
            if (resizedSectionElement == null)
                return;

            // Both lists are rebuilt on every Do, so Undo restores the placements captured by the
            // most recent Do. Names and placements are added in pairs, keeping the two lists
            // aligned by index for ApplyElementPlacement.
            _elementNames = new List<string>();
            _oldPlacements = new List<ServiceContracts.Placement>();
            //variable to set all new placements
            List<ServiceContracts.Placement> newPlacements = new List<ServiceContracts.Placement>() { };

            // The section's placement is queried again rather than reused from Initialize. It is
            // flagged sizeChanged before being saved, like the new placement built from it.
            ServiceContracts.Placement oldReportSectionPlacement = LayoutsModule.LayoutService.QueryElementPlacement(Project.Current.GetID(), _layout.URI, _elementName);
            _elementNames.Add(_elementName);
            oldReportSectionPlacement.sizeChanged = true;
            _oldPlacements.Add(oldReportSectionPlacement);

            // Copies the old placement, changing only the height.
            ServiceContracts.Placement newReportSectionPlacement = new ServiceContracts.Placement()
            {
                anchor = oldReportSectionPlacement.anchor,
                anchorChanged = oldReportSectionPlacement.anchorChanged,
                bottom = oldReportSectionPlacement.bottom,
                left = oldReportSectionPlacement.left,
                lockedAspect = oldReportSectionPlacement.lockedAspect,
                lockedAspectChanged = oldReportSectionPlacement.lockedAspectChanged,
                lockedAspectDisabled = oldReportSectionPlacement.lockedAspectDisabled,
                rotation = oldReportSectionPlacement.rotation,
                rotationChanged = oldReportSectionPlacement.rotationChanged,
                x = oldReportSectionPlacement.x,
                y = oldReportSectionPlacement.y,
                width = oldReportSectionPlacement.width,
                height = _newHeight,
                sizeChanged = true
            };

            // The section's new placement keeps its position, width, anchor, rotation and aspect
            // settings; only its height changes.
            newPlacements.Add(newReportSectionPlacement);

            //resize the overlay
            ServiceContracts.Placement oldOverlayPlacement = LayoutsModule.LayoutService.QueryElementPlacement(Project.Current.GetID(), _layout.URI, resizedSectionElement.OverlayElement.Name);
            // The overlay gets the same absolute new height as the section, not a scaled one. The
            // overlay's name is read here, so the section must have had an overlay split off in
            // Init.
            _elementNames.Add(resizedSectionElement.OverlayElement.Name);
            oldOverlayPlacement.sizeChanged = true;
            _oldPlacements.Add(oldOverlayPlacement);
            ServiceContracts.Placement newOverlayPlacement = new ServiceContracts.Placement()
            {
                anchor = oldOverlayPlacement.anchor,
                anchorChanged = oldOverlayPlacement.anchorChanged,
                bottom = oldOverlayPlacement.bottom,
                left = oldOverlayPlacement.left,
                lockedAspect = oldOverlayPlacement.lockedAspect,
                lockedAspectChanged = oldOverlayPlacement.lockedAspectChanged,
                lockedAspectDisabled = oldOverlayPlacement.lockedAspectDisabled,
                rotation = oldOverlayPlacement.rotation,
                rotationChanged = oldOverlayPlacement.rotationChanged,
                x = oldOverlayPlacement.x,
                y = oldOverlayPlacement.y,
                width = oldOverlayPlacement.width,
                height = _newHeight,
                sizeChanged = true
            };

            newPlacements.Add(newOverlayPlacement);

            //move elemetns below
            foreach (var element in ((IElementContainerInternal)_layout).GetFlattenedElements().OfType<ReportSectionElement>())
            {
                // Visits every section in the layout tree except the resized one and any element
                // named "Report". Each section whose placement y is greater than or equal to the
                // resized section's old y is moved by the height difference through
                // GetMovePlacement. Example: old height 2 and new height 3.5 move each such
                // section by 1.5.
                if (element.Name != resizedSectionElement.Name && element.Name != "Report")
                {
                    ServiceContracts.Placement oldPlacement = LayoutsModule.LayoutService.QueryElementPlacement(Project.Current.GetID(), _layout.URI, element.Name);
                    if (oldPlacement.y >= oldReportSectionPlacement.y)
                    {
                        _elementNames.Add(element.Name);
                        _oldPlacements.Add(oldPlacement);

                        ServiceContracts.Placement newPlacement = ReportUtilities.GetMovePlacement(oldPlacement, _newHeight - _oldHeight);
                        
                        newPlacements.Add(newPlacement);
                    }
                }
            }

            // The page height changes by the same difference, but only when the resized section is
            // visible. With the example above, a page of height 11 becomes 12.5. The page is sent
            // as serialized XML before the placements are applied.
            if (resizedSectionElement.IsVisible)
            {
                CIMPage page = _layout.GetPage();
                page.Height = page.Height + (_newHeight - _oldHeight);

                string newPageXml = XmlUtil.SerializeCartoXObject(page);

                LayoutsModule.LayoutService.SetPage(Project.Current.GetID(), _layout.URI, newPageXml, ServiceContracts.PageUpdateHint.Other);
            }

            // All new placements go to the layout service in one call, matched to _elementNames by
            // position.
            LayoutsModule.LayoutService.ApplyElementPlacement(Project.Current.GetID(), _layout.URI, _elementNames.ToArray(), newPlacements.ToArray());
        }

        protected override Task RedoAsync()
        {
            // Redo reruns the whole Do path and queries current placements again. _oldHeight keeps
            // its value from the first run because Initialize does not repeat.
            return DoAsync();
        }

        protected override Task UndoAsync()
        {
            return LayoutUtil.MakeBasicServiceCall(() => InternalUndo(), Progressor.None);
        }

        internal void InternalUndo()
        {
            // Undo subtracts the same difference from the page height. Visibility is checked again
            // at undo time. It then reapplies the placements saved by the last Do, including the
            // sizeChanged flag set on each resized one.
            ReportSectionElement resizedSectionElement = _layout.FindElement(_elementName) as ReportSectionElement;
            if (resizedSectionElement == null)
                return;

            if (resizedSectionElement.IsVisible)
            {
                CIMPage page = _layout.GetPage();
                page.Height = page.Height - (_newHeight - _oldHeight);

                string newPageXml = XmlUtil.SerializeCartoXObject(page);

                LayoutsModule.LayoutService.SetPage(Project.Current.GetID(), _layout.URI, newPageXml, ServiceContracts.PageUpdateHint.Other);
            }

            LayoutsModule.LayoutService.ApplyElementPlacement(Project.Current.GetID(), _layout.URI, _elementNames.ToArray(), _oldPlacements.ToArray());
        }
    }

    #endregion
}
