/*
 * Buttons that change the layout algorithm of the link chart in the active link chart pane. The
 * base class stores one algorithm, and three sealed subclasses fix it to clustered, top-to-bottom
 * hierarchy or bottom-to-top hierarchy. A click reads the pane's link chart and starts the layout
 * change without awaiting it. When nodes are selected, only the selection is laid out through the
 * pane. Otherwise the whole chart's algorithm is set on the queued task.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
    #region Base

    internal class LinkChartChangeLayoutButtonBase : LinkChartButtonBase
    {
        internal LinkChartLayoutAlgorithm LayoutEnum { get; }

        /// <summary>
        /// Defaults to Clustered when no algorithm is passed.
        /// </summary>
        public LinkChartChangeLayoutButtonBase(LinkChartLayoutAlgorithm layoutAlgorithm = LinkChartLayoutAlgorithm.Clustered) => this.LayoutEnum = layoutAlgorithm;

        private ArcGIS.Desktop.Internal.Mapping.LinkChart CurrentPaneLinkChart => this.CurrentLinkChartPane?.LinkChartMapping;

        protected override void OnClick()
        {
            var linkChart = this.CurrentPaneLinkChart;
            // The returned task goes to ProHelper.NonAwaitCall instead of being awaited, so
            // OnClick returns at once.
            ProHelper.NonAwaitCall(this.OnChangeLayoutAsync(linkChart));
        }

        private Task OnChangeLayoutAsync(ArcGIS.Desktop.Internal.Mapping.LinkChart linkChart)
        {
            if (linkChart is null)
                return Task.CompletedTask;

            // The internal interface view exposes the setters used inside the queued task below.
            IInternalLinkChart internalLinkChart = linkChart;
            if (linkChart.Map is null)
                return Task.CompletedTask;

            // With a null pane the comparison is false, so the whole-chart path below is taken.
            if (this.CurrentLinkChartPane?.SelectedNodeCount > 0) // layout selection
            {
                return this.CurrentLinkChartPane.ApplyLayoutSelectionOnly(this.LayoutEnum);
            }

            return QueuedTask.Run(() =>
            {
                // The GraphML URI is emptied first, then the algorithm is set, both inside one
                // queued task.
                internalLinkChart.SetGraphMLURI(string.Empty);
                internalLinkChart.SetLayoutAlgorithm(this.LayoutEnum);
            }); //will also adjust the lines.
        }
    }

    #endregion

    #region Concrete Types

    internal sealed class LinkChartLayoutClusteredButton : LinkChartChangeLayoutButtonBase
    {
        public LinkChartLayoutClusteredButton() : base(LinkChartLayoutAlgorithm.Clustered) { }
    }

    internal sealed class LinkChartLayoutHierarchyTopToBottomButton : LinkChartChangeLayoutButtonBase
    {
        public LinkChartLayoutHierarchyTopToBottomButton() : base(LinkChartLayoutAlgorithm.Hierarchy_TopToBottom) { }
    }

    internal sealed class LinkChartLayoutHierarchyBottomToTopButton : LinkChartChangeLayoutButtonBase
    {
        public LinkChartLayoutHierarchyBottomToTopButton() : base(LinkChartLayoutAlgorithm.Hierarchy_BottomToTop) { }
    }
    #endregion

}
