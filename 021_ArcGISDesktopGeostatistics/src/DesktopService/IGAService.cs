namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>The engine's geostatistical service, found through ServiceManager; it hands out a layer's service.</summary>
  internal interface IGAService
  {
    /// <summary>The service of the layer at the uri in the project of the id.</summary>
    IGALayerService LayerService(int projectID, string layerUri);
  }

  /// <summary>A geostatistical layer's pending renderer (R:) and method (M:) properties, applied together by CommitChanges.</summary>
  internal interface IGALayerService
  {
    void SetProp(string key, string value);

    void CommitChanges();
  }
}
