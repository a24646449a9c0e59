/*
 * View model for a check whose eligible layers are limited by a shared static filter: a basic
 * run-data-check filter with both a line filter and a polygon filter added. The constructor starts
 * InitializeAsync through Utilities.SafeNotAwait, so the view model exists before it is marked
 * initialized.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class NonLinearSegmentCheckViewModel : BaseCheckViewModel
    {
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            var filter = new RunDataCheckBasicFilter();
            filter.AddRuleResourceFilter(new LineFilter());
            filter.AddRuleResourceFilter(new PolygonFilter());
            return filter;
        }
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

        public NonLinearSegmentCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, ReviewerRuleType.NonLinearSegmentCheck, mapView)
        {
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            // The view model is marked initialized only after the base initialization awaited
            // above has finished.
            SetInitialized();
        }

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
    }
}
