/*
 * Builds the view model for the relationship check, which shares one resource filter across all
 * instances and starts its asynchronous initialization from the constructor without awaiting it.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>The relationship check: run on layers and tables that take part in a relationship class.</summary>
    internal class RelationshipCheckViewModel : BaseCheckViewModel
    {
        /// <summary>
        /// StaticInitResourceFilter builds this once per type, and every instance returns it
        /// through RuleResourceFilter.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            return new RunDataCheckBasicFilter
            {
                new RelationshipMapMemberFilter()
            };
        }

        public RelationshipCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, ReviewerRuleType.RelationshipCheck, mapView)
        {
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            // This runs only after the base initialization completes, so an exception there means
            // the view model is never marked initialized.
            SetInitialized();
        }

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
    }
}
