/*
 * Backs the settings of a check driven by a minimum angle, kept as the "minimumangle" text entry
 * in the rule's check parameters. The constructor reads and clamps that entry, then starts
 * initialization without awaiting it, and the MinAngle property writes edits back. One static
 * filter, built from line and polygon filters, is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class CutbacksCheckViewModel : BaseCheckViewModel
    {
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();
        private double _minAngle;

        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            var runDataCheckBasicFilter = new RunDataCheckBasicFilter();
            runDataCheckBasicFilter.AddRuleResourceFilter(new LineFilter());
            runDataCheckBasicFilter.AddRuleResourceFilter(new PolygonFilter());
            return runDataCheckBasicFilter;
        }

        public CutbacksCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView) : base(rule, ReviewerRuleType.None, mapView)
        {
            
            if (double.TryParse(CheckParameters.GetValueOrDefault("minimumangle"), out var result))
            {
                // Clamps to 1 through 359, so 0.5 becomes 1 and 400 becomes 359; if parsing fails,
                // the field stays 0.
                _minAngle = result < 1 ? 1 : result > 359 ? 359 : result;
            }
            InitializeAsync(rule).SafeNotAwait();
            
        }

        public double MinAngle
        {
            get => _minAngle;
            set
            {
                if (SetProperty(ref _minAngle, value))
                {
                    // Runs only when the value changed, and formats with the current culture,
                    // which is the culture TryParse reads with.
                    CheckParameters["minimumangle"] = value.ToString();
                }
            }
        }
        
        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            // Marks the view model ready only after base initialization finishes.
            SetInitialized();
        }

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
    }
}
