using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
	internal partial class RangeSliderViewModel
	{
		/// <summary>
		/// Binds the slider to a view that shows the ranges given (a presentation's map page: its stored layer ranges): the
		/// view's ranges are set from them (when <paramref name="setRanges"/>), and the slider takes over the view's active range
		/// as <see cref="Initialize"/> does. With <paramref name="notify"/> the slider's properties are raised again.
		/// </summary>
		public Task UpdateRanges(MapViewInternal view, bool setRanges, List<CIMLayerRange> ranges, bool notify)
		{
			CurrentView = view;
			if (view?.Controls == null)
			{
				RangeEnabled = false;
				return Task.CompletedTask;
			}
			if (setRanges)
				view.Controls.InitializeRanges(ranges?.ToArray());
			var active = view.Controls.FieldRangeInfos?.FirstOrDefault(info => info.IsActiveRange);
			RangeEnabled = active != null;
			Title = active?.RangeName ?? string.Empty;
			Relation = active?.LayerRange?.CurrentRangeRelation ?? RangeRelation.Intersects;
			IsExclusion = active?.IsExclusion ?? false;
			StartValue = active?.RangeMin ?? double.NaN;
			EndValue = active?.RangeMax ?? double.NaN;
			UseStartValue = !double.IsNaN(StartValue);
			UseEndValue = !double.IsNaN(EndValue);
			if (notify)
				NotifyPropertyChanged(string.Empty);
			return Task.CompletedTask;
		}
	}
}
