/*
 * Sets up a subtype data check whose selectable map members are limited by a shared filter built
 * around SubtypeMapMemberFilter. A search-null-values flag is mirrored into the rule's check
 * parameters as lowercase "true" or "false". The constructor reads that flag and then starts
 * initialization without awaiting it. The override marks the model initialized once the base setup
 * has finished.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules {
	internal class SubtypeCheckViewModel : BaseCheckViewModel {
		internal static IReviewerRuleResourceFilter StaticInitResourceFilter() {
			var filterItems = new RunDataCheckBasicFilter();

			// Add rule resources filter
			var mapMemberFilter = new SubtypeMapMemberFilter();

			filterItems.AddRuleResourceFilter(mapMemberFilter);

			return filterItems;
		}
		/// <summary>
		/// Built once and shared by every instance through RuleResourceFilter.
		/// </summary>
		private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

		private bool _searchNullValues;
		public SubtypeCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
			: base(rule, ReviewerRuleType.SubtypeCheck, mapView) {

			// A missing or unparsable value becomes false and is written back, so the parameter is
			// present after construction; for example, "yes" is stored as "false".
			if (!bool.TryParse(CheckParameters.GetValueOrDefault("searchnullvalues"), out _searchNullValues)) {
				_searchNullValues = false;
				CheckParameters["searchnullvalues"] = _searchNullValues.ToString().ToLower();
			}

			#pragma warning disable VSTHRD110
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
			#pragma warning restore VSTHRD110
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule) {
			await base.InitializeAsync(rule);
			SetInitialized();
		}

		public bool SearchNullValues {
			get { return _searchNullValues; }
			set {
				// Parameters are rewritten only when the value actually changes, because
				// SetProperty returns false for an unchanged value.
				if (SetProperty(ref _searchNullValues, value, nameof(SearchNullValues))) {
					CheckParameters["searchnullvalues"] = value.ToString().ToLower();
				}
			}
		}

		private protected override IReviewerRuleResourceFilter RuleResourceFilter {
			get { return _ruleResourceFilter; }
		}

	}
}
