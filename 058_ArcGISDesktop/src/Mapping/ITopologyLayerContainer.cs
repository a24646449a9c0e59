namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A composite layer whose sublayers are the feature classes of one topology (a topology or parcel layer).</summary>
  public interface ITopologyLayerContainer
  {
  }
}
