/*
 * Backs the settings panel for a dangle-finding check. The view model stores the tolerance in
 * meters and shows it in a unit the user picks. It writes the unit, tolerance and chosen
 * comparison layers into CheckParameters, and it rebuilds the comparison-layer list whenever the
 * primary layer or source map changes. The constructor reads the saved parameters. InitializeAsync
 * then loads the primary layer's XY tolerance as a minimum, and only after that subscribes to its
 * own PropertyChanged, which routes edits back into CheckParameters. HasError and the indexer
 * reject a missing unit or a tolerance below that minimum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	#region View

	/// <summary>
	/// Interaction logic for FindDanglesCheckView.xaml
	/// </summary>
	internal partial class FindDanglesCheckView : UserControl
	{
		public FindDanglesCheckView()
		{
			InitializeComponent();
		}
	}

	#endregion View

	#region ViewModel

	internal class FindDanglesCheckViewModel : BaseCheckViewModel, IReviewerDependentCheckViewModel
	{
		#region Static Fields & Properties

		public class UnitVM
		{
			public UnitVM(string name, string key, double conversionFactor = 1d)
			{
				Name = name;
				Key = key;
				ConversionFactor = conversionFactor;
			}

			public string Name { get; }

			public string Key { get; }

			public double ConversionFactor { get; }
		}

		public class FeaturesToCompareSelectableViewModel : SelectableViewModel
		{
			public FeaturesToCompareSelectableViewModel(MapMember mapMember, bool? isSelected = false, PropertyChangedEventHandler handler = null)
				: base(mapMember.Name, isSelected, handler)
			{
				MapMember = mapMember;
				URI = mapMember.URI;
			}

			public FeaturesToCompareSelectableViewModel(string uri, bool? isSelected = false, PropertyChangedEventHandler handler = null)
				: base(null, isSelected, handler)
			{
				URI = uri;
			}

			public MapMember MapMember { get; }

			public string URI { get; }
		}

		/// <summary>
		/// Each ConversionFactor is meters per unit, since UnitsToMeters multiplies by it:
		/// kilometer uses 1000 and meter takes the default of 1. Lookups over this list use ?.
		/// because one entry is null.
		/// </summary>
		public static IEnumerable<UnitVM> UnitVMList { get; } =  Array.AsReadOnly(new []
		{
			new UnitVM(ReviewerRulesRes.UnitKilometer,  "kilometer",  1_000d),
			new UnitVM(ReviewerRulesRes.UnitMeter,      "meter"),
			null,
			new UnitVM(ReviewerRulesRes.UnitMile,       "mile",       LinearUnit.CreateLinearUnit(9093).ConversionFactor),
			new UnitVM(ReviewerRulesRes.UnitYard,       "yard",       LinearUnit.CreateLinearUnit(109001).ConversionFactor),
			new UnitVM(ReviewerRulesRes.UnitFeet,       "foot",       LinearUnit.CreateLinearUnit(9002).ConversionFactor),
			new UnitVM(ReviewerRulesRes.UnitUSFeet,     "foot_us",    LinearUnit.CreateLinearUnit(9003).ConversionFactor)
		});

		/// <summary>
		/// Fallback used when no saved unit key matches any entry.
		/// </summary>
		public static UnitVM DefaultUnitVM = UnitVMList.FirstOrDefault(unit => unit?.Key is "meter");

		/// <summary>
		/// Primary layers are accepted only through a line filter.
		/// </summary>
		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			// Setup in order to support compound filters
			RunDataCheckBasicFilter filter = new RunDataCheckBasicFilter()
			{
				new LineFilter()
			};
			return filter;
		}

		#endregion Static Fields & Properties

		// Private Fields
		#region Private Fields

		private static readonly IReviewerRuleResourceFilter _ruleResourceFilter =
			StaticInitResourceFilter();

		/// <summary>
		/// Kept in meters so that switching units keeps the same real distance. It is null when no
		/// parsable tolerance was saved or entered.
		/// </summary>
		private double? _toleranceInMeters;

		/// <summary>
		/// XY tolerance of the primary layer in meters. It stays 0 until a layer update succeeds.
		/// </summary>
		private double _minToleranceInMeters;

		private UnitVM _selectedUnitVM = DefaultUnitVM;

		/// <summary>
		/// Comparison candidates may be lines or polygons. This filter is nested inside workspace
		/// and spatial reference filters built for each primary layer.
		/// </summary>
		private static readonly IReviewerRuleResourceFilter _secondaryResourceFilter =
			new RunDataCheckBasicFilter()
			{
				new LineFilter(),
				new PolygonFilter()
			};

		private IReadOnlyCollection<FeaturesToCompareSelectableViewModel> _featuresToCompareVMs = Array.Empty<FeaturesToCompareSelectableViewModel>();

		#endregion Private Fields

		// Private Methods
		#region Private Methods

		private double? UnitsFromMeters(double? valueInMeters) {
			// A null unit falls back to a factor of 1, so the value is treated as meters. With
			// kilometer selected, 500 m returns 0.5.
			double? conversionFactor = _selectedUnitVM?.ConversionFactor ?? 1;
			return valueInMeters / conversionFactor;
		}

		private double? UnitsToMeters(double? valueInUnits) {
			double? conversionFactor = _selectedUnitVM?.ConversionFactor ?? 1;
			return valueInUnits * conversionFactor;
		}

		#endregion Private Methods

		public FindDanglesCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
			: base(rule, ReviewerRuleType.FindDangles, mapView)
		{
			// Matches the saved "unit" key to a list entry and defaults to meter.
			_selectedUnitVM = UnitVMList.FirstOrDefault(unit =>
				unit?.Key?.Equals(CheckParameters.GetValueOrDefault("unit")) ?? false,
				DefaultUnitVM);
			// The saved text is in the saved unit, and a comma decimal separator is normalized
			// first. For example, "0,5" with kilometer parses to 0.5 and is stored as 500 m. This
			// must follow the unit lookup because UnitsToMeters reads _selectedUnitVM. Missing or
			// unparsable text yields null.
			_toleranceInMeters = double.TryParse(
				CheckParameters.GetValueOrDefault("tolerance")?.Replace(',', '.'),
				System.Globalization.NumberStyles.Float,
				System.Globalization.CultureInfo.InvariantCulture,
				out var tolerance) ? UnitsToMeters(tolerance) : null;
			// Saved comparison layers are known only by URI and start selected, with no MapMember.
			// PopulateFeaturesToCompareAsync later replaces them and carries their selection over
			// by URI.
			_featuresToCompareVMs = rule.SecondaryLayers?.Select(layerURI =>
				new FeaturesToCompareSelectableViewModel(layerURI, true, FeaturesToCompareSelectionChanged)).ToList() ??
			                         new List<FeaturesToCompareSelectableViewModel>();
			// Rewrites the parameters in normalized form, for example the tolerance in invariant
			// culture.
			SetCheckParameters();
			// The constructor does not wait for the layer tolerance or the comparison list to
			// load.
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			await base.InitializeAsync(rule);
			await SelectedMapLayerUpdated();
			// Attached only after the first layer update, so notifications raised during that
			// update do not re-enter SetCheckParameters or SelectedMapLayerUpdated.
			PropertyChanged += OnPropertyChanged;
			SetInitialized();
		}

		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		#region Public Properties

		/// <summary>
		/// Never null, because the input is a plain double and the factor falls back to 1.
		/// </summary>
		public double MinTolerance => UnitsFromMeters(_minToleranceInMeters).Value;

		// REQUIREMENT: Tolerance cannot be less than MinTolerance
		public double? Tolerance
		{
			get => UnitsFromMeters(_toleranceInMeters);

			set
			{
				// The value is converted with the current unit first, so SetProperty compares
				// meters.
				if (SetProperty(ref _toleranceInMeters, UnitsToMeters(value)))
				{
					// The text is saved in display units, which matches how the constructor reads
					// it back.
					CheckParameters["tolerance"] = Tolerance?.ToString(System.Globalization.CultureInfo.InvariantCulture);
					NotifyPropertyChanged(nameof(HasError));
				}
			}
		}

		public UnitVM SelectedUnitVM
		{
			get => _selectedUnitVM;
			set
			{
				// Changing the unit leaves the meter value alone. A 500 m tolerance shown as 0.5
				// km displays as 500 once meter is chosen, which is why both tolerances are
				// re-notified.
				if (SetProperty(ref _selectedUnitVM, value))
				{
					CheckParameters["unit"] = _selectedUnitVM?.Key ?? "";
					NotifyPropertyChanged(nameof(MinTolerance));
					NotifyPropertyChanged(nameof(Tolerance));
					NotifyPropertyChanged(nameof(HasError));
				}
			}
		}

		public IReadOnlyCollection<FeaturesToCompareSelectableViewModel> FeaturesToCompareVMs
		{
			get => _featuresToCompareVMs;
			private set
			{
				SetProperty(ref _featuresToCompareVMs, value);
				NotifyPropertyChanged(nameof(FeaturesToCompareVMs));
			}
		}

		/// <summary>
		/// Includes only ticked items, in list order.
		/// </summary>
		public IReadOnlyList<MapMember> SelectedSecondaryMapLayers => FeaturesToCompareVMs.Where(listItem => listItem.IsSelected is true).Select(listItem => listItem.MapMember).ToList();

		/// <summary>
		/// Holds one false for each selected comparison layer, parallel to
		/// SelectedSecondaryMapLayers.
		/// </summary>
		public IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers => Enumerable.Repeat(false, SelectedSecondaryMapLayers.Count).ToList();

		#endregion Public Properties

		#region Event Handlers

		// This forestalls creating an infinite loop when these properties are set
		// The event to use these properties should be looped back to propagate dependent properties.
		// Until I am offered a better mechanism.
		private async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName is nameof(SelectedUnitVM) or
			    nameof(Tolerance) or
			    nameof(FeaturesToCompareVMs))
			{
				SetCheckParameters();
			}
			else if (e.PropertyName is nameof(SelectedMapLayer))
			{
				await SelectedMapLayerUpdated();
			}
		}

		private void SetCheckParameters()
		{
			CheckParameters["unit"] = SelectedUnitVM?.Key ?? "";
			CheckParameters["tolerance"] = Tolerance?.ToString(System.Globalization.CultureInfo.InvariantCulture);
			// Selected URIs are comma-joined: two ticked layers give "uriA,uriB", and none gives
			// an empty string.
			CheckParameters["featurestocompare"] = string.Join(',', FeaturesToCompareVMs.Where(listItem => listItem.IsSelected is true).Select(listItem => listItem.URI).ToArray());
		}

		private async Task SelectedMapLayerUpdated()
		{
			// A selection that is not a Layer leaves the minimum tolerance and the comparison list
			// untouched.
			if (SelectedMapLayer is not Layer selectedMapLayer)
				return;

			try
			{
				_minToleranceInMeters = await ReviewerRulesUtilities.GetToleranceXYInMeters(selectedMapLayer);
				await PopulateFeaturesToCompareAsync();
				NotifyPropertyChanged(nameof(MinTolerance));
				NotifyPropertyChanged(nameof(FeaturesToCompareVMs));
				NotifyPropertyChanged(nameof(HasError));
			}
			catch (Exception ex)
			{
				// A failure is only traced, so the earlier minimum tolerance and list remain.
				Utilities.Utilities.TraceException(ex);
			}
		}

		private async Task PopulateFeaturesToCompareAsync()
		{
			var selectedMapLayer = SelectedMapLayer;
			if (selectedMapLayer is not Layer primaryLayer)
			{
				FeaturesToCompareVMs = Array.Empty<FeaturesToCompareSelectableViewModel>();
				return;
			}
			var secondaryResourceFilter = new SecondaryWorkspaceFilter(primaryLayer)
			{
				new SecondarySpatialReferenceFilter(primaryLayer)
				{
					_secondaryResourceFilter
				}
			};
			// Candidates come from the source map and are filtered against the primary layer's
			// datum name.
			var secondaryLayers = await ReviewerRulesUtilities.GetSupportedMapMembers(
				SourceMap, secondaryResourceFilter,
				await ReviewerRulesUtilities.GetDatumName(primaryLayer));
			// Keeps the primary layer from being offered as its own comparison layer.
			secondaryLayers.RemoveAll(secondaryLayer => StringComparer.InvariantCulture.Equals(primaryLayer.URI, secondaryLayer.URI));
			// Read before the list is replaced so ticks survive a rebuild. Layers that no longer
			// qualify lose their selection.
			var oldSelectedFeatures = _featuresToCompareVMs.Where(listItem => listItem.IsSelected is true)
				.Select(listItem => listItem.URI).ToArray();
			FeaturesToCompareVMs = secondaryLayers.Select(secondaryLayer =>
					new FeaturesToCompareSelectableViewModel(secondaryLayer, oldSelectedFeatures.Contains(secondaryLayer.URI), FeaturesToCompareSelectionChanged)).ToList();
		}

		/// <summary>
		/// An item toggle is reported as a change to the whole collection, which OnPropertyChanged
		/// turns into a CheckParameters refresh.
		/// </summary>
		private void FeaturesToCompareSelectionChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged(nameof(FeaturesToCompareVMs));
		}

		#endregion Event Handlers

		#region Public Overrides

		public override async Task SourceMapChanged()
		{
			await base.SourceMapChanged();
			// Have to update the features to compare as a result of the new source map
			await PopulateFeaturesToCompareAsync();
		}

		/// <summary>
		/// A null tolerance needs its own test, because comparing null with MinTolerance gives
		/// false.
		/// </summary>
		public override bool HasError =>
			base.HasError || SelectedUnitVM == null || Tolerance < MinTolerance || !Tolerance.HasValue;

		// REQUIREMENT: Tolerance cannot be less than MinTolerance
		public override string this[string columnName]
		{
			get
			{
				// Messages are keyed by the bound property name, and other names fall through to
				// the base indexer.
				if (columnName == nameof(SelectedUnitVM) && (SelectedUnitVM == null))
				{
					return "No unit is selected";
				}

				if (columnName == nameof(Tolerance) &&
				    (Tolerance is null || Tolerance < MinTolerance))
				{
					return string.Format(ReviewerRulesRes.ToleranceControlMessage,
						MinTolerance);
				}

				return base[columnName];
			}
		}
		#endregion Public Overrides
	}
	#endregion ViewModel
}
