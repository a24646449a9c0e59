namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>Replaces the map's basemap layers with those of the basemap, in the engine (on the worker thread).</summary>
    public void SetBasemapLayers(Basemap basemap)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.UpdateBasemapLayers(ProjectID, URI, basemap, null);
    }
  }
}
