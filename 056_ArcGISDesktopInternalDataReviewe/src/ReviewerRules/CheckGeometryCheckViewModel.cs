/*
 * Defines the geometry-check rule form, which offers only line, polygon and point layers. Its
 * filter is built once and shared by all instances, and the constructor starts the base
 * initialization without awaiting it.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class CheckGeometryCheckViewModel : BaseCheckViewModel
    {
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            var filter = new RunDataCheckBasicFilter();
            filter.AddRuleResourceFilter(new LineFilter());
            filter.AddRuleResourceFilter(new PolygonFilter());
            filter.AddRuleResourceFilter(new PointFilter());
            return filter;
        }
        static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();
        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

        public CheckGeometryCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, ReviewerRuleType.RunDataCheck, mapView)
        {
            // Started without awaiting, so callers should await IsInitialized before relying on
            // MapLayers or the restored layer.
            InitializeAsync(rule).SafeNotAwait();
        }
        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            // Map layer settings
            await base.InitializeAsync(rule);
            // Reached only when base initialization finishes without throwing.
            SetInitialized();
        }
    }
}
