/*
 * Backs the chart frame properties panel: it reads the selected chart frame's values into a list
 * of chart titles and settings, then writes the user's changes back and commits them. Query
 * resolves the map, gathers the chart titles of every map member into ChartTitles and picks the
 * stored chart's title. The map comes from the stored map member URI in a report, or from the
 * named map frame otherwise. The ChartTitle, IsDynamic and UseMapSeriesShape setters each write a
 * value and commit it. They do nothing while Query runs, so the notifications Query raises never
 * write values back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using MapSeries = ArcGIS.Desktop.Layouts.MapSeries;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class ChartFramePanelVM : MapSurroundPanelVM
	{
		private string _chartTitle = "";
		/// <summary>
		/// True only for the duration of Query; every public setter returns early while it is set.
		/// </summary>
		private bool _querying = false;
		private ObservableCollection<string> _chartTitles;
		private bool? _isDynamic;
		private bool? _useMapSeriesShape;
		private Report _report;

		internal override void Create()
		{
			base.Create();
		}

		internal override void Dispose()
		{
			base.Dispose();
		}

		internal override async Task Query()
		{
			// abort if nothing's selected
			if (_elements == null || _elements.Length < 1)
				return;

			if (!(_container is ArcGIS.Desktop.Layouts.Layout layout))
				return;

			_querying = true;
			await base.Query();

			_report = layout.FindReport();
			NotifyPropertyChanged(() => IsReport);

			string chartName = InitialValue("ChartName", string.Empty);
			_chartTitle = null;
			var chartTitles = new ObservableCollection<string>();
			// A non-template report offers no "None" entry, so its list holds chart titles only.
			if (!IsReport || (IsReport && _report.IsTemplate))
				chartTitles.Add(Resources.None);
			Map map = await GetMap();
			if (map != null)
			{
				string mapMemberUri = InitialValue("MapMemberURI", string.Empty);
				foreach (var kvp in await ChartFrame.GetCIMCharts(map))
				{
					// The stored chart is matched by name only within the member whose key equals
					// the stored MapMemberURI, while titles from every member go into the list;
					// two members each holding a chart named "Chart1" select only the one under
					// the stored URI.
					if (kvp.Key == mapMemberUri)
					{
						CIMChart chart = kvp.Value?.Where(c => c.Name == chartName).FirstOrDefault();
						if (chart != null)
							_chartTitle = ChartFrame.GetTitle(chart);
					}

					IEnumerable<string> titles = kvp.Value?.Select(c => ChartFrame.GetTitle(c));
					if (titles != null && titles.Any())
						chartTitles.AddRange(titles);
				}
			}

			// With no map or no matching chart, the selection falls back to the "None" entry.
			if (_chartTitle == null)
				_chartTitle = Resources.None;
			_chartTitles = chartTitles;
			NotifyPropertyChanged(() => ChartTitles);
			// The title notification is queued on the UI thread at Normal priority instead of
			// being raised directly.
			ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() => NotifyPropertyChanged(() => ChartTitle), DispatcherPriority.Normal);

			_isDynamic = InitialValue<bool?>("IsDynamic", true);
			NotifyPropertyChanged(() => IsDynamic);

			// Defaults to true when the layout has a map series, but it is forced to false below
			// whenever the checkbox would be disabled.
			_useMapSeriesShape = InitialValue<bool?>("UseMapSeriesShape", layout?.MapSeries != null);
			// disable false
			if (!IsUseMapSeriesShapeEnabled)
				_useMapSeriesShape = false;
			NotifyPropertyChanged(() => UseMapSeriesShape);
			NotifyPropertyChanged(() => IsUseMapSeriesShapeEnabled);

			_querying = false;
		}

		internal override string Caption => Resources.SEChartFrame;

		public ObservableCollection<string> ChartTitles =>_chartTitles;


		public string ChartTitle
		{
			get
			{
				return _chartTitle;
			}
			set
			{
				if (_querying)
					return;

				// Writes happen only when the value actually changes.
				if (SetProperty(ref _chartTitle, value, () => ChartTitle))
					SetChartNameAsync(value);
			}
		}

		/// <summary>
		/// Turns a title back into the chart name and map member URI by scanning the charts of
		/// every member. If several members hold a chart with that title, the last one found wins.
		/// "None" or no match writes null for both, which clears the chart.
		/// </summary>
		internal async Task SetChartNameAsync(string chartTitle)
		{
			string chartName = null;
			string mapMemberUri = null;
			if (chartTitle != Resources.None)
			{
				Map map = await GetMap();
				if (map != null)
				{
					foreach (var kvp in await ChartFrame.GetCIMCharts(map))
					{
						CIMChart chart = kvp.Value?.Where(c => ChartFrame.GetTitle(c) == chartTitle).FirstOrDefault();
						if (chart != null)
						{
							mapMemberUri = kvp.Key;
							chartName = chart.Name;
						}
					}

				}
			}

			WriteValue("ChartName", chartName);
			WriteValue("MapMemberURI", mapMemberUri);
			await CommitAsync(Resources.OperationUpdateCharts, false);
		}

		public bool? IsDynamic
		{
			get
			{
				return _isDynamic;
			}
			set
			{
				if (_querying)
					return;

				// A null value, which is the mixed state, is stored but never written.
				if (SetProperty(ref _isDynamic, value, () => IsDynamic) && value.HasValue)
					SetIsDynamicAsync(value.Value);
			}
		}

		internal async Task SetIsDynamicAsync(bool isDynamic)
		{
			WriteValue("IsDynamic", isDynamic);
			await CommitAsync(Resources.OperationUpdateCharts, false);

			// The enabled state depends on IsDynamic, so it is refreshed after the commit.
			NotifyPropertyChanged(() => IsUseMapSeriesShapeEnabled);
		}

		/// <summary>
		/// Enabled only when a spatial map series is defined and IsDynamic is true or null.
		/// </summary>
		public bool IsUseMapSeriesShapeEnabled
		{ 
			get
			{
				// CIM Doesn't have a property that tells if the Map Series was defined in Page.
				// We can only enable or disable the UseMapSeriesShape checkbox depending on the MapSeries IsDefined property.
				if (MapSeries.IsDefined(MapSeriesType.SpatialSeries))
					return IsDynamic == null || IsDynamic.Value;
				else
					return false;
			}
		}

		public bool? UseMapSeriesShape
		{
			get
			{
				return _useMapSeriesShape;
			}
			set
			{
				if (_querying)
					return;

				if (SetProperty(ref _useMapSeriesShape, value, () => UseMapSeriesShape) && value.HasValue)
					SetUseMapSeriesShapeAsync(value.Value);
			}
		}

		internal async Task SetUseMapSeriesShapeAsync(bool useMapSeriesShape)
		{
			WriteValue("UseMapSeriesShape", useMapSeriesShape);
			await CommitAsync(Resources.OperationUpdateCharts, false);
		}

		public bool IsReport => _report != null;

		/// <summary>
		/// Returns null when a report has no stored URI, when the member can't be resolved, or when
		/// the container has no map frame named MapFrameName.
		/// </summary>
		private async Task<Map> GetMap()
		{
			Map map = null;
			if (IsReport)
			{
				string mapMemberUri = InitialValue("MapMemberURI", string.Empty);
				if (!string.IsNullOrEmpty(mapMemberUri))
				{
					MapMember mapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(mapMemberUri);
					map = mapMember?.Map;
				}
			}
			else
				map = (_container?.FindElement(MapFrameName, true) as MapFrame)?.Map;

			return map;
		}


	}
}
