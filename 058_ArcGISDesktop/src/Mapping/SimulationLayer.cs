namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The base of the layers that play a simulation over time in a scene (flood simulations); the
  /// map view plays the first visible one.
  /// </summary>
  public abstract class SimulationLayer : Layer
  {
    internal SimulationLayer() { }
  }
}
