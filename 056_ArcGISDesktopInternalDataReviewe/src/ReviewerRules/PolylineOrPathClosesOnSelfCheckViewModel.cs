/*
 * View model for a check with a single "searchgoal" parameter, kept in CheckParameters and
 * defaulting to "closed". Its resource filter adds a line filter to the basic filter.
 * Initialization runs without being awaited and marks the model initialized when done.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class PolylineOrPathClosesOnSelfCheckViewModel : BaseCheckViewModel
	{
		/// <summary>
		/// CLOSED and UNCLOSED are the text values of the searchgoal parameter. The constructor's
		/// default uses CLOSED's text.
		/// </summary>
		public const string CLOSED = "closed";

		public const string UNCLOSED = "unclosed";

		private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

		private string _searchGoal;

		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			return new RunDataCheckBasicFilter
			{
				new LineFilter()
			};
		}

		public PolylineOrPathClosesOnSelfCheckViewModel(RunDataCheckRule rule, ArcGIS.Desktop.Internal.Mapping.MapViewInternal mapView)
			: base(rule, ArcGIS.Desktop.Internal.Mapping.ReviewerRuleType.PolylineOrPathClosesOnSelfCheck, mapView)
		{
			// When the key is absent, the default is written into both the dictionary and the
			// field, so they agree from the start.
			if (!CheckParameters.TryGetValue("searchgoal", out _searchGoal))
			{
				_searchGoal = (CheckParameters["searchgoal"] = "closed");
			}
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule), ".ctor", "C:\\ArcGIS\\PS-Products\\DataReviewer\\ReviewerDesktop\\ArcGIS.Desktop.DataReviewer\\ReviewerRules\\PolylineOrPathClosesOnSelfCheckViewModel.cs", 25);
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			await base.InitializeAsync(rule);
			SetInitialized();
		}

		public string SearchGoal
		{
			get
			{
				return _searchGoal;
			}
			set
			{
				SetProperty(ref _searchGoal, value, "SearchGoal");
				// The setter writes the parameter back even when the value did not change.
				CheckParameters["searchgoal"] = _searchGoal;
			}
		}
	}
}
