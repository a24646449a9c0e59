using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
	/// <summary>
	/// The range slider of a map pane: the range that the pane's map view shows (the active field
	/// range of the view's controls), with its name, relation and the two ends in use.
	/// </summary>
	internal partial class RangeSliderViewModel : PropertyChangedBase, IDisposable
	{
		private MapViewInternal _currentView;
		private bool _rangeEnabled;
		private string _title = string.Empty;
		private RangeRelation _relation = RangeRelation.Intersects;
		private bool _isExclusion;
		private bool _useStartValue;
		private double _startValue = double.NaN;
		private bool _useEndValue;
		private double _endValue = double.NaN;

		/// <summary>The map view the slider is bound to.</summary>
		public MapViewInternal CurrentView
		{
			get => _currentView;
			private set => SetProperty(ref _currentView, value, () => CurrentView);
		}

		public bool RangeEnabled
		{
			get => _rangeEnabled;
			set => SetProperty(ref _rangeEnabled, value, () => RangeEnabled);
		}

		public string Title
		{
			get => _title;
			set => SetProperty(ref _title, value, () => Title);
		}

		public RangeRelation Relation
		{
			get => _relation;
			set => SetProperty(ref _relation, value, () => Relation);
		}

		public bool IsExclusion
		{
			get => _isExclusion;
			set => SetProperty(ref _isExclusion, value, () => IsExclusion);
		}

		public bool UseStartValue
		{
			get => _useStartValue;
			set => SetProperty(ref _useStartValue, value, () => UseStartValue);
		}

		public double StartValue
		{
			get => _startValue;
			set => SetProperty(ref _startValue, value, () => StartValue);
		}

		public bool UseEndValue
		{
			get => _useEndValue;
			set => SetProperty(ref _useEndValue, value, () => UseEndValue);
		}

		public double EndValue
		{
			get => _endValue;
			set => SetProperty(ref _endValue, value, () => EndValue);
		}

		/// <summary>
		/// Binds the slider to the pane's active map view and takes over the view's active range:
		/// its name, relation and exclusion, and each end that is a number. Without an active range
		/// the slider is off.
		/// </summary>
		public Task Initialize(ViewerPaneViewModel viewerPane)
		{
			CurrentView = viewerPane?.GetActiveView() as MapViewInternal;
			var active = CurrentView?.Controls.FieldRangeInfos?.FirstOrDefault(info => info.IsActiveRange);
			RangeEnabled = active != null;
			Title = active?.RangeName ?? string.Empty;
			Relation = active?.LayerRange?.CurrentRangeRelation ?? RangeRelation.Intersects;
			IsExclusion = active?.IsExclusion ?? false;
			StartValue = active?.RangeMin ?? double.NaN;
			EndValue = active?.RangeMax ?? double.NaN;
			UseStartValue = !double.IsNaN(StartValue);
			UseEndValue = !double.IsNaN(EndValue);
			return Task.CompletedTask;
		}

		/// <summary>Lets go of the view.</summary>
		public void Dispose()
		{
			CurrentView = null;
		}
	}
}
