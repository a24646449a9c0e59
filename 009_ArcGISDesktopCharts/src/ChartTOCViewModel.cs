/*
 * A table-of-contents item for one chart under its parent layer node, showing an icon, tooltip and
 * title taken from the chart's CIM definition. The constructor sets these from the given strings
 * and subscribes to two chart-change events. Each handler drops events whose chart name or layer
 * URI differ from this item's, then hands a CIMChart to Update, which recomputes all three display
 * values. Dispose must run so that both handlers are unsubscribed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
	public class ChartTOCViewModel : TOCItemViewModel, IDisposable
	{
		private string _chartTooltip;
		private string _chartTitle;

		#region Constructors
				public ChartTOCViewModel(string chartName, string chartIcon, string chartTooltip, string chartTitle, TOCControlViewModel control,
					ITreeViewRootNode root, TreeViewItemViewModel parent)
					: base(control, root, parent, false)
		{
	        ChartName = chartName;
			// chartIcon is a resource key, and a missing or non-image resource leaves ChartIcon
			// null.
			ChartIcon = Application.Current.Resources[chartIcon] as ImageSource;
			ChartTooltip = chartTooltip;
			ChartTitle = chartTitle;

			_contextMenuID = "esri_charts_chartTOCMenu";
			ExpanderVisibility = Visibility.Hidden;

			ChartPropertiesChangedEvent.Subscribe(OnChartPropertiesChanged, false);
			ChartPropertiesChangedUIEvent.Subscribe(OnChartPropertiesChangedUI, false);

			// For a chart named "Sales" this gives "mappingTOCItem_chart_Sales".
			_automationId = string.Concat("mappingTOCItem_chart_", chartName);
		}
				#endregion

		public override void ItemProperties()
		{
			Commands.OpenChart(null, true);
		}

		public override void Dispose()
		{
			ChartPropertiesChangedEvent.Unsubscribe(OnChartPropertiesChanged);
			ChartPropertiesChangedUIEvent.Unsubscribe(OnChartPropertiesChangedUI);

			base.Dispose();
		}

		private void OnChartPropertiesChanged(ChartPropertiesChangedEventArgs obj)
		{
			// Only a parent whose model is a MapMember supplies a URI to match against, so any
			// other parent drops the event.
			var mapMember = (Parent as TOCItemViewModel).Model as MapMember;
			if (mapMember == null)
				return;
			// Both the name and the layer URI must match, so a same-named chart on another layer
			// is ignored.
			if (obj.ChartName != ChartName || obj.LayerURI != mapMember.URI)
				return;

			Update(obj.ChartCIM);
		}

		private async void OnChartPropertiesChangedUI(ChartPropertiesChangedEventArgs obj)
		{
			var mapMember = (Parent as TOCItemViewModel).Model as MapMember;
			if (mapMember == null)
				return;
			if (obj.ChartName != ChartName || obj.LayerURI != mapMember.URI)
				return;

			// This handler ignores any CIM in the event and reads the current definition again
			// from the layer URI and chart name.
			var chart = new Chart(mapMember.URI, ChartName);
			var cimChart = await chart.getCIMChartAsync();

			Update(cimChart);
		}

		#region Properties

		public string ChartName { get; set; }
		public ImageSource ChartIcon { get; set; }
		public string ChartTitle
		{
			get { return _chartTitle; }
			set { SetProperty(ref _chartTitle, value, () => ChartTitle); }
		}
		public override string[] LabelsForKeySearch
		{
			// Key search matches on the title only, not on the chart name.
			get { return new[] { ChartTitle }; }
		}

		public string ChartTooltip
		{
			get { return _chartTooltip; }
			set { SetProperty(ref _chartTooltip, value, () => ChartTooltip); }
		}

		public override bool IsSelectable
		{
			get { return true; }
		}
		#endregion

		private async void Update(CIMChart cimChart)
		{
			// A null definition leaves the icon, tooltip and title unchanged.
			if (cimChart == null)
				return;

			// The icon lookup is awaited first, so the tooltip and title change only after it
			// completes.
			ChartIcon = await GetIconName(cimChart);
			ChartTooltip = GetTooltip(cimChart);
			// An empty or non-string title falls back to the chart name, so Title "" on chart
			// "Chart 1" shows "Chart 1".
			ChartTitle = cimChart.GeneralProperties.Title is string str && str.Length > 0 ? str : ChartName;
		}

		private async Task<ImageSource> GetIconName(CIMChart cimChart)
		{
            var containingMapMember = (Parent as TOCItemViewModel).Model as MapMember;
            var chart = new Chart(containingMapMember.URI, ChartName);

			// Currently there is no mapping for IconNames. We are going to assume a convention that type of series defaults to the icon need be shown.
			// For combo charts, we show the combo icon
			string[] seriesTypes;
			// Combo charts always use the "combo" key. Other types ask the chart for its series
			// types, which ChartUtils maps to a resource key.
			if (cimChart.ChartType == ChartType.Combo)
				seriesTypes = new[] { "combo" };
			else
				seriesTypes = await chart.getSeriesTypesAsync();
			return Application.Current.Resources[ChartUtils.GetIconName(seriesTypes)] as ImageSource;
		}

		public static string GetTooltip(CIMChart cimChart)
		{
			// Each tooltip entry is a "label : value" line, and entries are joined with newlines.
			var tooltip = LocalResources.Local.ChartNamePrefix + " : " + cimChart.Name;
			tooltip = tooltip + "\n" + ChartPaneRes.ChartTitleLabel + " : " + cimChart.GeneralProperties.Title;

			// Only the first series decides the format. A null or empty series list yields null and falls
			// through to the axes branch.
			var cimSeries = cimChart.Series?.FirstOrDefault();
			if (cimSeries is CIMChartScatterPlotMatrixSeries scatPlotCimSeries)
			{
				tooltip = tooltip + "\n" + LocalResources.Local.Variables + " : ";
				// Field labels win when at least one exists, so null labels with Fields {"A","B"}
				// give "Variables : A, B".
				var labels = scatPlotCimSeries.FieldLabels?.Count() > 0 ? scatPlotCimSeries.FieldLabels : scatPlotCimSeries.Fields;
				for (var i = 0; i < labels?.Count(); i++)
				{
					if(i > 0)
						tooltip = tooltip + ", ";
					tooltip += labels[i];
				}
			}
			else
			{
				// Axis 0 is shown as X and axis 1 as Y. With exactly three axes, a non-empty title
				// on axis 2 adds a second X line before the Y line.
				tooltip = tooltip + "\n" + LocalResources.Local.XAxis + " : " + cimChart.Axes[0].Title;
				if(cimChart.Axes.Count() == 3 && cimChart.Axes[2] != null && !String.IsNullOrEmpty(cimChart.Axes[2].Title))
					tooltip = tooltip + "\n" + LocalResources.Local.XAxis + " : " + cimChart.Axes[2].Title;
				tooltip = tooltip + "\n" + LocalResources.Local.YAxis + " : " + cimChart.Axes[1].Title;
			}

			return tooltip;
		}
	}
}
