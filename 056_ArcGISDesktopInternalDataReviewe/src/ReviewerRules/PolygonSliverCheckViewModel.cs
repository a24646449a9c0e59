/*
 * View model for the polygon sliver check. The constructor reads three settings from the rule's
 * CheckParameters dictionary: thinness ratio, maximum area and area unit. Each is exposed as a
 * bindable property. Whenever any one of them changes, SetCheckParameters writes all three back as
 * invariant-culture text. HasError combines the base error state with a HasValidationErrors flag
 * that is set from outside this class.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class PolygonSliverCheckViewModel : BaseCheckViewModel
	{
		/// <summary>
		/// Built once and shared by every instance through RuleResourceFilter; it is a basic filter
		/// with a polygon filter added.
		/// </summary>
		private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

		private double _thinnesRatio;

		private double _maximumArea;

		private UnitVM _selectedAreaUnit;

		private bool _hasValidationErrors;

		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			RunDataCheckBasicFilter runDataCheckBasicFilter = new RunDataCheckBasicFilter();
			runDataCheckBasicFilter.AddRuleResourceFilter(new PolygonFilter());
			return runDataCheckBasicFilter;
		}

		public PolygonSliverCheckViewModel(RunDataCheckRule rule, ArcGIS.Desktop.Internal.Mapping.MapViewInternal mapView)
			: base(rule, rule.RuleType, mapView)
		{
			// Commas become dots before an invariant parse, so "0,5" reads as 0.5. With
			// NumberStyles.Any, "1,000" becomes "1.000" and reads as 1. A missing key gives null,
			// TryParse fails, and the value falls back to 0.
			if (!double.TryParse(CheckParameters.GetValueOrDefault("thinnessratio")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out _thinnesRatio))
			{
				_thinnesRatio = 0.0;
			}
			if (!double.TryParse(CheckParameters.GetValueOrDefault("maxpolygonarea")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out _maximumArea))
			{
				_maximumArea = 0.0;
			}
			string areaUnit = CheckParameters.GetValueOrDefault("areaunit") ?? "";
			// The unit is matched case-insensitively on Key. A missing or unknown key leaves the
			// unit null.
			_selectedAreaUnit = ReviewerRulesUtilities.AreaUnits.FirstOrDefault((UnitVM x) => string.Compare(areaUnit, x?.Key, ignoreCase: true) == 0);
			// Base initialization runs without being awaited and marks the model initialized when
			// it finishes.
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule), ".ctor", "C:\\ArcGIS\\PS-Products\\DataReviewer\\ReviewerDesktop\\ArcGIS.Desktop.DataReviewer\\ReviewerRules\\PolygonSliverCheckViewModel.cs", 43);
			this.NotifyPropertyChanged(() => HasError);
			// Writes the parsed values straight back, so the dictionary holds normalized text from
			// the start. For example, "0,5" is stored as "0.5" and a missing area is stored as
			// "0".
			SetCheckParameters();
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			await base.InitializeAsync(rule);
			SetInitialized();
		}

		public double ThinnessRatio
		{
			get
			{
				return _thinnesRatio;
			}
			set
			{
				// Each setter stores the value, rewrites all three parameters, then raises
				// HasError.
				SetProperty(ref _thinnesRatio, value, "ThinnessRatio");
				SetCheckParameters();
				this.NotifyPropertyChanged(() => HasError);
			}
		}

		public double MaximumArea
		{
			get
			{
				return _maximumArea;
			}
			set
			{
				SetProperty(ref _maximumArea, value, "MaximumArea");
				SetCheckParameters();
				this.NotifyPropertyChanged(() => HasError);
			}
		}

		public UnitVM SelectedAreaUnit
		{
			get
			{
				return _selectedAreaUnit;
			}
			set
			{
				SetProperty(ref _selectedAreaUnit, value, "SelectedAreaUnit");
				SetCheckParameters();
				this.NotifyPropertyChanged(() => HasError);
			}
		}

		public bool HasValidationErrors
		{
			get
			{
				return _hasValidationErrors;
			}
			set
			{
				SetProperty(ref _hasValidationErrors, value, "HasValidationErrors");
				this.NotifyPropertyChanged(() => HasError);
			}
		}

		public override bool HasError
		{
			get
			{
				// Any base error wins; otherwise the externally set validation flag decides.
				if (!base.HasError)
				{
					return HasValidationErrors;
				}
				return true;
			}
		}

		public override string this[string columnName] => base[columnName];

		private void SetCheckParameters()
		{
			// A null unit is stored as an empty string, not removed.
			CheckParameters["areaunit"] = _selectedAreaUnit?.Key ?? "";
			CheckParameters["thinnessratio"] = _thinnesRatio.ToString(CultureInfo.InvariantCulture);
			CheckParameters["maxpolygonarea"] = _maximumArea.ToString(CultureInfo.InvariantCulture);
		}
	}
}
