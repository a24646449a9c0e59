/*
 * Sets up the view model for the unclosed-polygon check. One static resource filter, a
 * RunDataCheckBasicFilter holding a PolygonFilter, is built once and returned by
 * RuleResourceFilter. The constructor passes the UnclosedPolygons rule type to the base class and
 * starts initialization without awaiting it.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class UnclosedPolygonCheckViewModel : BaseCheckViewModel
    {
        /// <summary>
        /// Static, so every instance shares the same filter object.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            return new RunDataCheckBasicFilter
            {
                new PolygonFilter()
            };
        }

        public UnclosedPolygonCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            :base(rule, ReviewerRuleType.UnclosedPolygons, mapView)
        {
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            // This runs only after the base initialization has finished, so it marks the end of
            // the whole setup.
            SetInitialized();
        }

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
    }
}
