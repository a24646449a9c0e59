namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>The geoprocessing service's model processors (the model builder's side of the service).</summary>
  public partial interface IGPService
  {
    /// <summary>A processor of a model: it opens or makes the model and edits, validates and runs its elements.</summary>
    internal IGPModelToolProcessor NewModelToolProcessor();
  }
}
