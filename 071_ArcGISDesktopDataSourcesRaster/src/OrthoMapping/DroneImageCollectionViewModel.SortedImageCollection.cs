/*
 * Picks the selected image items that have valid geotags and orders them by a key built from the
 * camera ID followed by the image file name, compared with NaturalStringComparer.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Data;
namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
        #region Private Methods
        /// <summary>
        /// Items are dynamic, so IsSelected, IsValidGeoTags, CameraID and ImageFile are bound at
        /// runtime, and an item lacking one fails only when the query is enumerated.
        /// </summary>
        private readonly ObservableCollection<dynamic> _imageCollection;
        //Returns a sorted version of the images ImageCollection

        private IOrderedEnumerable<object> GetSortedImageCollection()

        {
            // The query is deferred, so it runs on each enumeration. The key has no separator, so
            // camera "A1" with file "img2.jpg" gives "A1img2.jpg".
            return _imageCollection.Where(i => i.IsSelected && i.IsValidGeoTags)
.OrderBy(i => $"{i.CameraID}{i.ImageFile}", new NaturalStringComparer());
        }
        #endregion Private Methods
    }
}
