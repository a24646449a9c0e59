namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A layer whose state is taken afresh from its data source and from the sublayers it is made of.</summary>
  public interface IInternalCompositeLayer
  {
    /// <summary>Takes the layer's broken state afresh from whether the engine can read its data source; on the worker thread.</summary>
    void InitializeBrokenReferenceState();

    /// <summary>Takes the state of the layer's sublayers afresh, at any depth; on the worker thread.</summary>
    void InitCompositeLayerState();
  }
}
