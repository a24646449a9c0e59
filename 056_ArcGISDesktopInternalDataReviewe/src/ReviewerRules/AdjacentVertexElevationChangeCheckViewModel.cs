/*
 * Holds the tolerance and linear unit for an adjacent-vertex elevation-change check. It reads both
 * from the rule's check parameters when constructed and writes them back whenever either one
 * changes. The smallest allowed tolerance is the selected layer's Z tolerance. That value is
 * fetched in meters at initialization and again each time SelectedMapLayer changes, then shown in
 * the selected unit. HasError and the column indexer reject a missing tolerance, a tolerance below
 * that minimum, or a missing unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class AdjacentVertexElevationChangeCheckViewModel : BaseCheckViewModel
	{
		static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

		double? _elevationTolerance;
		double _primaryZToleranceInMeter;
		UnitVM _selectedLinearUnit;

		/// <summary>
		/// Builds one filter shared by every instance: polygon and line filters sit inside a
		/// HasVcsAndZMapMemberFilter, which is added to the basic run-data-check filter.
		/// </summary>
		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			var clauses = new RunDataCheckBasicFilter();
			var polygonChecks = new HasVcsAndZMapMemberFilter();
			polygonChecks.AddRuleResourceFilter(new PolygonFilter());
			polygonChecks.AddRuleResourceFilter(new LineFilter());
			clauses.Add(polygonChecks);
			return clauses;
		}

		public AdjacentVertexElevationChangeCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
		  : base(rule, rule.RuleType, mapView)
		{
			// Commas become dots, so a stored "0,5" parses as 0.5 under the invariant culture; a
			// value that fails to parse leaves the tolerance null.
			if (double.TryParse(CheckParameters.GetValueOrDefault("tolerance")?.Replace(",", "."), NumberStyles.Any,
				CultureInfo.InvariantCulture, out var localTolerance))
			{
				// A negative value is stored as null, which HasError then reports as an error.
				_elevationTolerance = localTolerance >= 0 ? localTolerance : null;
			}

			var linearUnit = CheckParameters.GetValueOrDefault("unit", "meter");
			// When the stored key has no match, the "meter" entry is used; if that is also absent,
			// the unit stays null.
			_selectedLinearUnit = ReviewerRulesUtilities.LinearUnits.FirstOrDefault(x => x?.Key?.Equals(linearUnit) == true) ??
								  ReviewerRulesUtilities.LinearUnits.FirstOrDefault(x => (x?.Key?.Equals("meter")) == true);
			// Initialization is not awaited, so MinTolerance is computed from zero until the
			// layer's Z tolerance arrives.
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));

			NotifyPropertyChanged(() => HasError);
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			await base.InitializeAsync(rule);

			if (SelectedMapLayer != null)
				await SelectedMapLayerUpdated();

			// Subscribed only after the first layer lookup; later SelectedMapLayer changes then
			// refresh the minimum tolerance.
			PropertyChanged += SelectedMapLayerOnPropertyChanged;
			SetInitialized();
		}

		public double? ElevationTolerance
		{
			get => _elevationTolerance;
			set
			{
				if (SetProperty(ref _elevationTolerance, value))
				{
					SetCheckParameters();
					NotifyPropertyChanged(() => HasError);
				}
			}
		}

		public double MinTolerance => SelectedLinearUnit.ConvertFromBase(_primaryZToleranceInMeter);

		public UnitVM SelectedLinearUnit
		{
			get => _selectedLinearUnit;
			set
			{
				var prevUnit = _selectedLinearUnit;
				if (SetProperty(ref _selectedLinearUnit, value))
				{
					if (_elevationTolerance != null)
					{
						// The backing field is written directly, so the notifications below are
						// raised explicitly. The old value goes to base units through the previous
						// unit and then into the new one, keeping the same physical tolerance. For
						// example, 2 in a unit worth 0.5 base units becomes 1 in the base unit.
						_elevationTolerance = SelectedLinearUnit.ConvertFromBase(prevUnit.ConvertToBase(_elevationTolerance.Value));
					}

					NotifyPropertyChanged(() => MinTolerance);
					NotifyPropertyChanged(() => ElevationTolerance);
					NotifyPropertyChanged(() => HasError);
					SetCheckParameters();
				}
			}
		}

		/// <summary>
		/// Valid only when a tolerance is set, is not below MinTolerance, and a unit is chosen.
		/// </summary>
		public override bool HasError => base.HasError ||
										 !(ElevationTolerance != null && !(ElevationTolerance < MinTolerance) &&
										   SelectedLinearUnit != null);

		public override string this[string columnName]
		{
			get
			{
				if (columnName == Mapping.Utilities.GetPropertyName(() => SelectedLinearUnit))
				{
					return SelectedLinearUnit == null ? "No value is selected" : base[columnName];
				}

				if (columnName == Mapping.Utilities.GetPropertyName(() => ElevationTolerance))
				{
					// The message is formatted with the current MinTolerance in the selected unit.
					return ElevationTolerance != null && !(ElevationTolerance < MinTolerance)
						 ? base[columnName]
						 : string.Format(ReviewerRulesRes.AdjacentVertexElevationChangeToleranceControlMessage, MinTolerance);
				}

				return base[columnName];
			}
		}

		private void SetCheckParameters()
		{
			// Missing values are stored as empty strings. On reload, an empty tolerance fails to
			// parse and stays null, and an empty unit matches no key and falls back to meter.
			CheckParameters["unit"] = _selectedLinearUnit?.Key ?? "";
			CheckParameters["tolerance"] = _elevationTolerance?.ToString(CultureInfo.InvariantCulture) ?? "";
		}

		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		private async void SelectedMapLayerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(Mapping.Utilities.GetPropertyName(() => SelectedMapLayer)))
			{
				await SelectedMapLayerUpdated();
			}
		}

		private async Task SelectedMapLayerUpdated()
		{
			try
			{
				// A failure is only traced, and the previous minimum tolerance stays in place.
				_primaryZToleranceInMeter = await ReviewerRulesUtilities.GetToleranceZInMeters(SelectedMapLayer as Layer);
				NotifyPropertyChanged(() => MinTolerance);
				NotifyPropertyChanged(() => HasError);
			}
			catch (Exception e)
			{
				e.TraceException();
			}
		}
	}
}
