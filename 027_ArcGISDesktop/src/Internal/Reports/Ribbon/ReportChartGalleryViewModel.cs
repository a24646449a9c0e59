/*
 * Lists the charts defined on the active report section's data source, which is a layer or a
 * standalone table, and lets the user place one as a chart frame. Opening the drop-down queries
 * those charts and fills the items, and it shows a missing-charts message when none are found.
 * Clicking an item stores a ChartFrameInfo on NewReportChartFrameTool and makes that tool current.
 * OnUpdate enables the gallery only while the active section's data source has a map member.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
    internal class ReportChartGalleryViewModel : Gallery
    {
        internal ReportChartGalleryViewModel()
        {
            // Force item to be clicked even if currently selected but not checked.
            base.AlwaysFireOnClick = true;
        }
        protected override async void OnDropDownOpened()
        {
            // Populate drop down
            base.OnDropDownOpened();
            // Items are loaded before the emptiness check. When no charts are found,
            // CreateGalleryItemsAsync clears the collection, so the count test below then marks
            // the load as failed.
            await CreateGalleryItemsAsync();
            if (base.ItemCollection == null || base.ItemCollection.Count < 1)
            {
                base.HasFailedToLoadItems = true;
                base.LoadingMessage = LocalResources.ReportRes.ChartsMissing;
            }
        }

        protected override void OnClick(GalleryItem item)
        {
            ChartGalleryItem chartStyle = item as ChartGalleryItem;
            if (chartStyle == null)
                return;

            // The chart is identified by its map member's URI and its chart name, and the first
            // argument is left empty. The info is stored on the tool class before the tool is made
            // current.
            NewReportChartFrameTool.Info = new ArcGIS.Desktop.Layouts.ChartFrameInfo(string.Empty, chartStyle.MapMember.URI, chartStyle.ChartName);

            // Execute new report chart frame tool
            FrameworkApplication.CurrentTool = "esri_reports_newReportChartFrameTool";
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // With no active report the method returns early, and Enabled keeps whatever value it
            // had before.
            Report report = Report.Active;
            if (report == null)
                return;

            var dataSource = report.ActiveSectionDataSource;
            Enabled = (dataSource?.MapMember != null);
        }

        private async Task CreateGalleryItemsAsync()
        {
            List<ChartGalleryItem> foundCharts = await FindChartsAsync();
            if (foundCharts == null || !foundCharts.Any())
            {
                Clear();
                return;
            }

            // A collection that already has items is refreshed with the whole list through
            // CopyFrom. An empty collection is filled one item at a time.
            if (this.ItemCollection != null && this.ItemCollection.Any())
                CopyFrom(foundCharts);
            else
            {
                foreach (ChartGalleryItem item in foundCharts)
                    Add(item);
            }
        }

        /// <summary>
        /// Returns an empty list, never null, when there is no active report, no map member or no
        /// charts. A map member is either a Layer or a StandaloneTable, so only one branch below
        /// runs. The two branches differ only in which GetCIMChartsAsync overload they call. For
        /// example, a layer with two charts yields two items, each titled by GetTitle, with
        /// chart.Name passed in two positions.
        /// </summary>
        private static async Task<List<ChartGalleryItem>> FindChartsAsync()
        {
            List<ChartGalleryItem> charts = new List<ChartGalleryItem>();
            Report report = Report.Active;
            if (report == null)
                return charts;

            var dataSource = report.ActiveSectionDataSource;
            MapMember mapMember = dataSource?.MapMember;
            if (mapMember == null)
                return charts;

            if (mapMember is Layer layer)
            {
                var chartList = await ArcGIS.Desktop.Layouts.ChartFrame.GetCIMChartsAsync(mapMember as Layer);
                if (chartList == null || chartList.Length < 1)
                    return charts;

                foreach (var chart in chartList)
                {
                    // mapMember.Name is taken from the section's map member, so every item in the
                    // list shares the same owner name and owner object.
                    charts.Add(new ChartGalleryItem(ArcGIS.Desktop.Layouts.ChartFrame.GetTitle(chart),
                        ArcGIS.Desktop.Layouts.ChartFrame.GetImageUriPath(chart), chart.Name, mapMember.Name, mapMember, chart.Name));
                }
            }

            if (mapMember is StandaloneTable standalone)
            {
                var chartList = await ArcGIS.Desktop.Layouts.ChartFrame.GetCIMChartsAsync(mapMember as StandaloneTable);
                if (chartList == null || chartList.Length < 1)
                    return charts;

                foreach (var chart in chartList)
                {
                    charts.Add(new ChartGalleryItem(ArcGIS.Desktop.Layouts.ChartFrame.GetTitle(chart),
                        ArcGIS.Desktop.Layouts.ChartFrame.GetImageUriPath(chart), chart.Name, mapMember.Name, mapMember, chart.Name));
                }
            }
            return charts;
        }
    }
}
