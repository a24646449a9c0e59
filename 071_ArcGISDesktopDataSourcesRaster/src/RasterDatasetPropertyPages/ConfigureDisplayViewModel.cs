/*
 * Holds the thumbnail-loading flag and the list of image card field names, and replaces both
 * together through Update.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
    internal class ConfigureDisplayViewModel : ViewModelBase
    {
        public bool IsLoadThumbnails { get; set; }

        public List<string> ImageCardFieldList { get; set; }

        public void Update(bool loadThumbnails, IReadOnlyList<string> displayFieldList)
        {
            IsLoadThumbnails = loadThumbnails;
            // ToList makes a new list, so later changes to the caller's list do not show here; a
            // null argument throws. Both notifications are raised after the assignments, so bound
            // views read the new values.
            ImageCardFieldList = displayFieldList.ToList();
            NotifyPropertyChanged(nameof(IsLoadThumbnails));
            NotifyPropertyChanged(nameof(ImageCardFieldList));
        }
    }
}
