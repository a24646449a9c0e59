/*
 * Shows, as a layout element, a chart that is stored on a map layer or standalone table and found
 * by the frame's map member URI and chart name. The constructor subscribes to chart, map selection
 * and map member property events, and Dispose unsubscribes from them. Each handler decides whether
 * the picture must be redrawn and then calls RefreshPictureAsync, which runs a bulk update of this
 * one element on its layout. Static helpers read chart definitions on the CIM thread, pick an icon
 * for each chart type, and publish select or show requests. Init looks up the CIMChart once so
 * that the tooltip can show its title.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ServiceContracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using InternalLayoutProperties = ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Layouts
{
	public sealed partial class ChartFrame : MapSurround
	{
		/// <summary>
		/// Returned by GetTypeString; Init sets it again to the same value.
		/// </summary>
		private string _type = "ArcGIS.Desktop.Layouts.ChartFrame";
		/// <summary>
		/// Set while a refresh is in progress. Because the handlers are async void, a refresh
		/// requested during the await is dropped, not queued.
		/// </summary>
		private bool _refreshing = false;

		#region Constructor

		internal ChartFrame(IElementContainer container, Layout layout)
			: base(container, layout)
		{
			this.IsRotationDisabled = true;

			// Each subscription here is paired with an Unsubscribe in Dispose, so a disposed frame
			// stops reacting to these events.
			ChartEvent.Subscribe(this.OnChartEvent, false);
			MapSelectionChangedEvent.Subscribe(this.OnMapSelectionChanged, false);
			MapMemberPropertiesChangedEvent.Subscribe(this.OnMapMemberPropertyChanged, false);
		}

		internal override void Dispose()
		{
			ChartEvent.Unsubscribe(this.OnChartEvent);
			MapSelectionChangedEvent.Unsubscribe(this.OnMapSelectionChanged);
			MapMemberPropertiesChangedEvent.Unsubscribe(this.OnMapMemberPropertyChanged);
			// The handlers are detached before base disposal, so none of them runs against a frame
			// that is partly torn down.
			base.Dispose();
		}

		#endregion

		#region Events

		/// <summary>
		/// Compares the event with this frame's URI and chart name as they are at the moment the
		/// event arrives.
		/// </summary>
		private async void OnChartEvent(ChartEventArgs e)
		{
			if (e == null)
				return;

			// Only changes, for the same map member and chart name, cause a refresh.
			// Select and show requests, which this class publishes itself, are ignored here.
			if (this.MapMemberUri == e.MapMemberUri && this.ChartName == e.ChartName && e.Hint == ChartEventArgs.ChartEventHint.Changed)
			{
				await RefreshPictureAsync();
			}
		}

		/// <summary>
		/// Runs for every selection change, whatever map it is in, and looks up the chart each
		/// time. With no resolvable map member, FindChartAsync returns null and nothing is
		/// refreshed.
		/// </summary>
		private async void OnMapSelectionChanged(MapSelectionChangedEventArgs obj)
		{
			// update selection if it's highlight type
			var chart = await FindChartAsync(MapMember, ChartName);

			if (chart == null)
				return;

			if (chart.MapSelectionHandling == ChartMapSelectionHandling.Highlight)
			{
				await RefreshPictureAsync();
			}
		}

		private async void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
		{
			// update for this chart frame
			var mapMember = obj.MapMembers.FirstOrDefault(m => m.URI == this.MapMemberUri);
			if (mapMember == null)
				return;

			// Only renderer and definition query changes can alter the charted
			// data or symbols. Other hints are ignored.
			if (obj.EventHints.Contains(MapMemberEventHint.Renderer) ||
				obj.EventHints.Contains(MapMemberEventHint.DefinitionQuery))
			{
				await RefreshPictureAsync();
			}
		}

		#endregion

		#region Internal

		internal void SetMapMember(ArcGIS.Desktop.Mapping.MapMember mapMember)
		{
			// Must run on the CIM thread. Passing a null mapMember writes a null MapMemberURI into
			// the element.
			Internal.Layouts.Utilities.LayoutUtil.EnsureCIMThread();

			Internal.Layouts.Utilities.ElementUtil.UpdateElement(_host, Name, InternalLayoutProperties.Resources.OperationUpdateTableFrames, (ArcGIS.Core.CIM.CIMElement cimElement) =>
			{
				(cimElement as CIMChartFrame).MapMemberURI = mapMember?.URI;
			});
		}

		internal override string ToolTip
		{
			get
			{
				// Before Init has loaded CIMChart, GetTitle(null) returns null, so the formatted
				// text has an empty title.
				return String.Format(InternalLayoutProperties.Resources.ChartToolTip, GetTitle(this.CIMChart));
			}
		}
		/// <summary>
		/// base.Init and the type fields are set synchronously. CIMChart is assigned only after the
		/// await, then the ToolTip notification makes bindings read the title again.
		/// </summary>
		internal override async void Init(ArcGIS.Core.CIM.CIMElement cimElement)
		{
			base.Init(cimElement);
			ElementType = LayoutElementType.Chart;
			_type = "ArcGIS.Desktop.Layouts.ChartFrame";
			ImagePath = "Generic_Chart16";

			CIMChart = await FindChartAsync(MapMember, ChartName);

			NotifyPropertyChanged("ToolTip");
		}

		internal override string Category
		{
			get
			{
				return InternalLayoutProperties.Resources.CategoryChart;
			}
		}

		internal override string GetTypeString()
		{
			return _type;
		}

		internal override bool CanSaveAsStyle => false;

		// cim chart frame
		internal CIMChartFrame CIMChartFrame
		{
			get
			{
                // Null when the underlying element is not a CIMChartFrame, and the properties
                // below fall back to null or false in that case.
                return this.CIMElement as CIMChartFrame;
			}
		}

		// cim chart
		internal CIMChart CIMChart { get; private set; }

		internal string MapMemberUri
		{
			get
			{
				return CIMChartFrame?.MapMemberURI;
			}
		}

		// find layer or standaloneTable
		internal object MapMember
		{
			get
			{
				// With no URI, the map is never searched.
				if (string.IsNullOrEmpty(MapMemberUri))
					return null;

				Map map = this.MapFrame?.Map;
				// Searches layers first, including nested ones, then standalone tables. The result
				// is typed as object because it can be either kind.
				return (object)map?.FindLayer(MapMemberUri, true) ??
					(object)map?.FindStandaloneTable(MapMemberUri);
			}
		}

		internal string ChartName
		{
			get
			{
				return CIMChartFrame?.ChartName;
			}
		}

		internal bool IsDynamic
		{
			get
			{
				if (CIMChartFrame == null)
					return false;

				return CIMChartFrame.IsDynamic;
			}
		}

		internal bool UseMapSeriesShape
		{
			get
			{
				if (CIMChartFrame == null)
					return false;

				return CIMChartFrame.UseMapSeriesShape;
			}
		}

		internal async Task RefreshPictureAsync()
		{
			// Do not re-enter
			if (_refreshing)
				return;

			// Only a frame hosted directly by a Layout is refreshed; any other host returns
			// without doing anything.
			Layout currentLayout = _host as Layout;
			if (currentLayout == null)
				return;

			try
			{
				_refreshing = true;
				// Limits the bulk update to this element by its name. The progress callback does
				// nothing.
				await Layout.DoBulkUpdateAsync(currentLayout, new string[] { this.Name }, false, null, (e, i) => { });
			}
			catch (Exception)
			{
				// The failure is logged as a warning and not rethrown, since the async void
				// callers would otherwise leave it unhandled.
				EventLog.Write(EventLog.EventType.Warning, String.Format("Create chart picture failed {0}", this.Name), false);
			}

			// Every exception is caught above, so this line always runs and the flag is cleared
			// after a failure too.
			_refreshing = false;
		}

		internal static void NotifyChartSelect(ChartFrame chartFrame = null)
		{
			// if nothing passed in, look for single selected element
			if (chartFrame == null)
			{
				// Reads the selection from ElementUtil, while NotifyChartOpen reads it from the
				// active layout view. Both need exactly one selected element, and it must be a
				// ChartFrame: with two selected, nothing is published.
				Element[] elements = Internal.Layouts.Utilities.ElementUtil.SelectedElements;
				if (elements == null || !elements.Any())
					return;

				if (elements.Count() != 1)
					return;

				chartFrame = elements.FirstOrDefault() as ChartFrame;
			}

			if (chartFrame != null)
			{
				ChartEvent.Publish(new ChartEventArgs(chartFrame.MapMemberUri, chartFrame.ChartName, ChartEventArgs.ChartEventHint.RequestSelect));
			}
		}

		internal static void NotifyChartOpen(ChartFrame chartFrame = null)
		{
			// if nothing passed in, look for single selected element
			if (chartFrame == null)
			{
				// Null when there is no active layout view or no layout, and then nothing is
				// published.
				Element[] elements = LayoutsModule.ActiveLayoutView?.Layout?.SelectedElements;
				if (elements == null)
					return;

				if (elements.Count() != 1)
					return;

				chartFrame = elements.FirstOrDefault() as ChartFrame;
			}

			if (chartFrame != null)
			{
				ChartEvent.Publish(new ChartEventArgs(chartFrame.MapMemberUri, chartFrame.ChartName, ChartEventArgs.ChartEventHint.RequestShow));
			}
		}

		internal static ImageSource GetImageUriPath(CIMChart cimChart, bool useSmall = false)
		{
			// Used whenever no rule below matches, including for a null chart.
			string imageURI = "Generic_Chart16";
			if (useSmall)
			{
				// Combo is checked before any series, so a combo chart gets the combo icon
				// whatever its series are.
				if (cimChart != null && cimChart.ChartType == ChartType.Combo)
				{
					imageURI = "ComboChart16";
				}
				else
				{
					// Only the first series chooses the icon. A missing chart, a null series array
					// or a null first series falls through to the generic icon, and so does an
					// empty series array.
					switch (cimChart?.Series?.FirstOrDefault()?.GetType().Name?.Split('.')?.Last())
					{
						case "CIMChartBarSeries": imageURI = "Bar_Chart16"; break;
						case "CIMChartPieSeries": imageURI = "PieChart16"; break;
						case "CIMChartHistogramSeries": imageURI = "Histogram16"; break;
						case "CIMChartScatterSeries": imageURI = "Scatterplot16"; break;
						case "CIMChartScatterPlotMatrixSeries": imageURI = "ScatterplotMatrix16"; break;
						case "CIMChartLineSeries": imageURI = "Line_Chart16"; break;
						case "CIMChartProfileGraphSeries": imageURI = "3DAnalystInterpolateProfileGraphCreate16"; break;
						case "CIMChartBoxPlotSeries": imageURI = "Box_Chart16"; break;
						case "CIMChartProbabilityPlotSeries": imageURI = "QQPlot_Chart16"; break;
						case "CIMChartDataClockSeries": imageURI = "DataClock16"; break;
						case "CIMChartSpectralProfileSeries": imageURI = "SpectralChart16"; break;
						case "CIMChartTemporalProfileSeries": imageURI = "TemporalChart16"; break;
						case "CIMChartCalendarHeatSeries": imageURI = "CalendarHeatChart_icon16"; break;
						case "CIMChartMatrixHeatSeries": imageURI = "CalendarHeatChart_icon16"; break;
					}
				}
			}
            else
			{
				if (cimChart != null && cimChart.ChartType == ChartType.Combo)
				{
					imageURI = "ComboChart32";
				}
				else
				{
					// Same mapping as the small branch, with the 32-pixel resource keys.
					switch (cimChart?.Series?.FirstOrDefault()?.GetType().Name?.Split('.')?.Last())
					{
						case "CIMChartBarSeries": imageURI = "Bar_Chart32"; break;
						case "CIMChartPieSeries": imageURI = "PieChart32"; break;
						case "CIMChartHistogramSeries": imageURI = "Histogram32"; break;
						case "CIMChartScatterSeries": imageURI = "Scatterplot32"; break;
						case "CIMChartScatterPlotMatrixSeries": imageURI = "ScatterplotMatrix32"; break;
						case "CIMChartLineSeries": imageURI = "Line_Chart32"; break;
						case "CIMChartProfileGraphSeries": imageURI = "3DAnalystInterpolateProfileGraphCreate32"; break;
						case "CIMChartBoxPlotSeries": imageURI = "Box_Chart32"; break;
						case "CIMChartProbabilityPlotSeries": imageURI = "QQPlot_Chart32"; break;
						case "CIMChartDataClockSeries": imageURI = "DataClock32"; break;
						case "CIMChartSpectralProfileSeries": imageURI = "SpectralChart32"; break;
						case "CIMChartTemporalProfileSeries": imageURI = "TemporalChart32"; break;
						case "CIMChartCalendarHeatSeries": imageURI = "CalendarHeatChart_icon32"; break;
						case "CIMChartMatrixHeatSeries": imageURI = "CalendarHeatChart_icon32"; break;
					}
				}
			}

			// Looks up the key in the application resources; the cast returns null if the resource
			// is not an ImageSource.
			return Application.Current.Resources[imageURI] as ImageSource;
		}

		internal static async Task<CIMChart> FindChartAsync(object mapMember, string chartName)
		{
			CIMChart[] charts = null;
			// Any other argument, null included, leaves charts null and the method returns null.
			// Names are matched exactly, and when two charts share a name the first one wins.
			if (mapMember is Layer)
				charts = await GetCIMChartsAsync(mapMember as Layer);
			else if (mapMember is StandaloneTable)
				charts = await GetCIMChartsAsync(mapMember as StandaloneTable);

			return (charts != null) ? charts.FirstOrDefault(c => c.Name == chartName) : null;
		}

		internal static bool HasCharts(Map map)
		{
			// Stops at the first member that reports charts, checking layers before tables.
			IReadOnlyList<Layer> layers = map?.GetLayersAsFlattenedList();
			if (layers != null && layers.Any())
			{
				foreach (Layer layer in layers)
				{
					if (((IInternalMapMember)layer)?.HasCharts == true)
						return true;
				}
			}

			IReadOnlyList<StandaloneTable> tables = map?.GetStandaloneTablesAsFlattenedList();
			if (tables != null && tables.Any())
			{
				foreach (var table in tables)
				{
					if (((IInternalMapMember)table)?.HasCharts == true)
						return true;
				}
			}

			return false;
		}

		// returns list of all charts for the map keyed by the uri of the map member
		internal static async Task<Dictionary<string, CIMChart[]>> GetCIMCharts(Map map)
		{
			// Members are read one after another, each in its own queued task. Dictionary.Add
			// throws ArgumentException if the same URI appears twice.
			Dictionary<string, CIMChart[]> charts = new Dictionary<string, CIMChart[]>();

			IReadOnlyList<Layer> layers = map?.GetLayersAsFlattenedList();
			if (layers != null && layers.Any())
			{
				foreach (Layer layer in layers)
				{
					if (((IInternalMapMember)layer)?.HasCharts == true)
						charts.Add(layer.URI, await GetCIMChartsAsync(layer));
				}
			}

			IReadOnlyList<StandaloneTable> tables = map?.GetStandaloneTablesAsFlattenedList();
			if (tables != null && tables.Any())
			{
				foreach (var table in tables)
				{
					if (((IInternalMapMember)table)?.HasCharts == true)
						charts.Add(table.URI, await GetCIMChartsAsync(table));
				}
			}

			return charts;
		}

		internal static Task<CIMChart[]> GetCIMChartsAsync(Layer layer)
		{
			// Moves the synchronous read onto the CIM thread so that UI-thread callers can await
			// it.
			return QueuedTask.Run(() =>
			{
				return GetCIMCharts(layer);
			});
		}

		internal static CIMChart[] GetCIMCharts(Layer layer)
		{
			// A null layer, a definition that is not a CIMBaseLayer, and an exception from
			// GetDefinition all give null.
			Internal.Layouts.Utilities.LayoutUtil.EnsureCIMThread();

			try
			{
				if (layer != null)
				{
					CIMDefinition definition = layer.GetDefinition();
					return (definition as CIMBaseLayer)?.Charts;
				}
				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		internal static Task<CIMChart[]> GetCIMChartsAsync(StandaloneTable standaloneTable)
		{
			return QueuedTask.Run(() =>
			{
				return GetCIMCharts(standaloneTable);
			});
		}

		internal static CIMChart[] GetCIMCharts(StandaloneTable standaloneTable)
		{
			// Same contract as the layer overload, for CIMStandaloneTable definitions.
			Internal.Layouts.Utilities.LayoutUtil.EnsureCIMThread();

			try
			{
				if (standaloneTable != null)
				{
					CIMDefinition definition = standaloneTable.GetDefinition();
					return (definition as CIMStandaloneTable)?.Charts;
				}
				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		internal static string GetTitle(CIMChart chart)
		{
			// Example: a Title of "" and a Name of "Chart 1" give "Chart 1". A null chart gives
			// null.
			string title = chart?.GeneralProperties.Title;
			if (string.IsNullOrEmpty(title))
				title = chart?.Name;
			return title;
		}
		#endregion
	}

}
