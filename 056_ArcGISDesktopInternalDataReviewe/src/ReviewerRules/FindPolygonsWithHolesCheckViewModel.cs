/*
 * View model for a check whose eligible layers are limited by a shared static filter: a basic
 * run-data-check filter with a polygon filter added. The constructor passes InitializeAsync to
 * Utilities.SafeNotAwait instead of awaiting it, so it returns before initialization finishes.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class FindPolygonsWithHolesCheckViewModel : BaseCheckViewModel
    {
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            var filter = new RunDataCheckBasicFilter();
            filter.AddRuleResourceFilter(new PolygonFilter());
            return filter;
        }
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

        public FindPolygonsWithHolesCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, ReviewerRuleType.FindPolygonWithHolesCheck, mapView)
        {
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            // The rule is marked initialized only after base initialization has completed.
            SetInitialized();
        }

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
    }
}
