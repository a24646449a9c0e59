/*
 * Gives the UI the drone image collection, handing out the shared lock on every read, plus a
 * default view that is created once and sorted.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
        /// <summary>
        /// Image Collection tree ie. Item array source
        /// </summary>
        public ObservableCollection<object> ImageCollection
        {
            get
            {
                // This runs on every get, so the lock is handed to the helper before any caller
                // receives the collection.
                _bindingHelper.EnableCollectionSynchronization(_imageCollection, _imageCollectionSyncLock);
                return _imageCollection;
            }
        }
        public ICollectionView ImageCollectionView
        {
            get
            {
                // The view is built only once, so the sort keys are not added again on later
                // reads.
                if (_imageCollectionCV == null)
                {
                    // The default view is shared by all bindings to this collection, so they all
                    // see this sort order.
                    _imageCollectionCV = CollectionViewSource.GetDefaultView(ImageCollection);
                    // The order in which the keys are added sets their priority: geotag validity
                    // first, then file, then date taken.
                    _imageCollectionCV.SortDescriptions.Add(new SortDescription("IsValidGeoTags", ListSortDirection.Ascending));
                    _imageCollectionCV.SortDescriptions.Add(new SortDescription("ImageFile", ListSortDirection.Ascending));
                    _imageCollectionCV.SortDescriptions.Add(new SortDescription("DateTaken", ListSortDirection.Ascending));
                }
                return _imageCollectionCV;
            }
        }
    }
}
