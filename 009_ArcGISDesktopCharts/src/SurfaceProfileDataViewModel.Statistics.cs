using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Charts.LocalResources;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// The surface profile's statistics table: one group of StatItems per series (min, max, mean,
    /// median, sum, standard deviation, rounded to three decimals), as the dimensional profile's page
    /// keeps it, and the copy of one group to the clipboard.
    /// </summary>
    internal partial class SurfaceProfileDataViewModel
    {
        /// <summary>
        /// Adds a group for each newly reported series that the chart's metadata also lists and that
        /// has no group yet. A statistic that is missing or does not parse is left out.
        /// </summary>
        private void AddStatistics(List<Dictionary<string, object>> chartItems, List<Dictionary<string, object>> metadataItems)
        {
            try
            {
                var statNames = new (string Key, string Name)[]
                {
                    ("min", ChartPaneRes.StatMin), ("max", ChartPaneRes.StatMax), ("mean", ChartPaneRes.StatMean),
                    ("median", ChartPaneRes.StatMedian), ("sum", ChartPaneRes.StatSum), ("stddev", ChartPaneRes.StatStdDev)
                };
                foreach (Dictionary<string, object> item in metadataItems.Where(it => it.Count > 0))
                {
                    item.TryGetValue("id", out object idObj);
                    if (StatsCollection.Any(items => items.Any(it => it.Name == idObj.ToString())))
                        continue;
                    var metadata = chartItems.FirstOrDefault(it => it["id"].ToString() == idObj.ToString());
                    if (metadata == null)
                        continue;
                    using JsonDocument document = JsonDocument.Parse(item["statistics"].ToString());
                    JsonElement statistics = document.RootElement;
                    var statItems = new ObservableCollection<StatItem>();
                    foreach (var stat in statNames)
                    {
                        if (statistics.TryGetProperty(stat.Key, out JsonElement value) && double.TryParse(value.ToString(), out double val))
                            statItems.Add(new StatItem(stat.Name, idObj.ToString(), metadata["label"].ToString(), Math.Round(val, 3).ToString()));
                    }
                    StatsCollection.Add(statItems);
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the groups in the chart's series order: groups of series no longer in the chart are
        /// dropped, the others take the series' current label.
        /// </summary>
        private void ModifyStatistics(List<Dictionary<string, object>> chartItems)
        {
            try
            {
                var tCollection = new ObservableCollection<ObservableCollection<StatItem>>();
                foreach (Dictionary<string, object> item in chartItems)
                {
                    item.TryGetValue("id", out object idObj);
                    var group = StatsCollection.FirstOrDefault(items => items.Any(it => it.Name == idObj.ToString()));
                    if (group == null)
                        continue;
                    foreach (StatItem statItem in group)
                        statItem.ValueLabel = item["label"].ToString();
                    tCollection.Add(group);
                }
                StatsCollection = tCollection;
            }
            catch { }
        }

        public ICommand CopyTableCommand { get; private set; }

        /// <summary>
        /// Copies one group as tab separated text: the series label, then a line per statistic.
        /// </summary>
        private void OnCopyTable(object sender)
        {
            try
            {
                var obsCollection = sender as ObservableCollection<StatItem>;
                if (obsCollection == null || obsCollection.Count == 0)
                    return;
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendLine($"\t\t{obsCollection[0].ValueLabel}");
                foreach (StatItem item in obsCollection)
                {
                    // The standard deviation's longer name takes one tab, every other row two.
                    if (item.StatName == ChartPaneRes.StatStdDev)
                        stringBuilder.AppendLine($"{item.StatName}\t{item.Value}");
                    else
                        stringBuilder.AppendLine($"{item.StatName}\t\t{item.Value}");
                }
                Clipboard.SetText(stringBuilder.ToString());
            }
            catch { }
        }
    }
}
