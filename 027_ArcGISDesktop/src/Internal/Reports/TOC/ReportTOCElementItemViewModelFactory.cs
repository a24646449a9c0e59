/*
 * Builds table-of-contents view models for report elements, recursing into report sections and
 * relate sections. Those two element types get a ReportTOCElementViewModel, and their children are
 * built by this same method and inserted at the front. Other section elements get the same node
 * type without children. Such a node starts expanded when it holds nothing besides section
 * overlays. All remaining elements are handed to the generic layout ElementItemViewModelFactory.
 */
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports.TOC
{
    internal static class ReportTOCElementItemViewModelFactory
    {
        public static TOCElementViewModel Create(ArcGIS.Desktop.Layouts.Element element, LayoutViewInternal layoutView, ITreeViewRootNode root, TreeViewItemViewModel parent)
        {
            TOCElementViewModel tocElementViewModel = null;
            if (element is ReportSection || element is ReportRelateSection)
            {
                tocElementViewModel = new ReportTOCElementViewModel(element as GroupElement, root, parent);
                // Drops any children the constructor may have created, so that only the nodes
                // built below remain.
                tocElementViewModel.Children.Clear();
                foreach (Element e in (element as ReportSectionElement).Elements)
                {
                    var vm = Create(e, layoutView, root, tocElementViewModel);
                    if (vm != null)
                        tocElementViewModel.Children.Insert(0, vm);
                }
                // The NewReport flag is used up here. The first ReportSection built after it is
                // set starts expanded and resets the flag, so later sections do not expand.
                if (element is ReportSection && ReportsModule.NewReport)
                {
                    tocElementViewModel.IsExpanded = true;
                    ReportsModule.NewReport = false;
                }
            }
            else if (element is ReportSectionElement)
            {
                tocElementViewModel = new ReportTOCElementViewModel(element as GroupElement, root, parent);
                var childElements = (element as ArcGIS.Desktop.Mapping.IElementContainer).GetFlattenedElements().Cast<Element>();
                var nonOverlayElements = childElements?.Where(e => !ReportSectionElement.IsSectionOverlay(e));
                // A missing or overlay-only child list counts as empty. For example, a header that
                // holds only overlays still opens expanded.
                if (nonOverlayElements == null || !nonOverlayElements.Any())
                    tocElementViewModel.IsExpanded = true;
            }
            else
                tocElementViewModel = ElementItemViewModelFactory.Create(element, layoutView, root, parent);
            return tocElementViewModel;
        }
    }
}
