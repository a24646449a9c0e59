using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset
{
    /// <summary>
    /// The progress dialog of a catalog operation: one entry per grouping id, whose later status
    /// takes the place of the earlier one.
    /// </summary>
    internal class CatalogDatasetProgressDialogViewModel : ViewModelBase
    {
        public ObservableCollection<CatalogDatasetLogItem> LogItems { get; } = new ObservableCollection<CatalogDatasetLogItem>();

        public void AddOrUpdateLogItem(CatalogDatasetLogItem logItem)
        {
            var existing = LogItems.FirstOrDefault(x => x.GroupingID == logItem.GroupingID);
            if (existing == null)
                LogItems.Add(logItem);
            else
                LogItems[LogItems.IndexOf(existing)] = logItem;
        }
    }
}
