using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class DroneImageCollectionViewModel
  {
    /// <summary>Lets the views bind to the image collection while workers fill it under the lock.</summary>
    private readonly CollectionBindingHelper _bindingHelper = new CollectionBindingHelper();
    private readonly object _imageCollectionSyncLock = new object();

    /// <summary>The cameras of the collection's images (records with ID and the camera's properties).</summary>
    private readonly ObservableCollection<dynamic> _cameras = new ObservableCollection<dynamic>();
  }
}
