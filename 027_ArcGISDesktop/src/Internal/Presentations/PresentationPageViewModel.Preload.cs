using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationPageViewModel
  {
    /// <summary>
    /// Whether the pages' map containers are held against updates (while every page is preloaded).
    /// </summary>
    internal static bool AreContainersLocked { get; private set; }

    /// <summary>
    /// Holds or frees the pages' map containers: updateLockState sets the state to setNewLockState.
    /// assignLockState would hand the state to the containers of the open pages; no container here
    /// takes a lock of its own, so the state is only kept.
    /// </summary>
    internal static void SetLockContainers(bool updateLockState, bool setNewLockState, bool assignLockState)
    {
      if (updateLockState)
        AreContainersLocked = setNewLockState;
    }

    /// <summary>Drops the page's drawn picture, so the page is drawn again at the screen's resolution.</summary>
    public void ResetPageResolution()
    {
      Page?.OnThumbnailUpdated(null);
      NotifyPropertyChanged("Thumbnail");
    }

    /// <summary>
    /// Keeps the extent the viewer opened the page's map at as the map page's camera (a page without a map
    /// or an empty extent keeps its own).
    /// </summary>
    internal static Task UpdateZoomExtentAsync(PresentationPageViewModel pageItem, WKSEnvelope extent)
    {
      if (pageItem?.Page is not MapPresentationPage mapPage || extent.XMax <= extent.XMin || extent.YMax <= extent.YMin)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        var spatialReference = mapPage.MapView?.Map?.SpatialReference;
        mapPage.SetCamera(EnvelopeBuilderEx.CreateEnvelope(extent.XMin, extent.YMin, extent.XMax, extent.YMax, spatialReference));
      });
    }
  }
}
