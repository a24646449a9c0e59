using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Provides access to the content of a layer container through methods and properties of the current layer container.
  /// </summary>
  public interface ILayerContainer
  {
    /// <summary>
    ///  Gets the layers contained within a layer container
    /// </summary>
    ReadOnlyObservableCollection<Layer> Layers { get; }

    /// <summary>
    /// Flatten the hierarchy for the current layer container
    /// </summary>
    IReadOnlyList<Layer> GetLayersAsFlattenedList();
    /// <summary>
    /// Find the layer based on the layer container uri
    /// </summary>
    Layer FindLayer(string layerURI, bool recursive = true);
    /// <summary>
    /// Find one or more layers with a specific name.
    /// </summary>
    IReadOnlyList<Layer> FindLayers(string name, bool recursive = true);
    /// <summary>
    /// Get a read-only snapshot of the layers at the time this function called.
    /// </summary>
    IReadOnlyList<Layer> GetSnapshot();
  }

  /// <summary>Provides access to the content of a layer container through methods and properties of the current layer container.</summary>
  /// <remarks>
  ///	<para>
  /// The ILayerContainer interface provides access to the content of a layer container (such as a group layer or map) through methods and properties of the current layer container interface. 
  /// </para>
  /// ILayerContainerEdit is implemented as follows:
  /// - <see cref="ArcGIS.Desktop.Mapping.Map">Map</see>
  /// - <see cref="ArcGIS.Desktop.Mapping.GroupLayer">GroupLayer</see>
  /// </remarks>
  public interface ILayerContainerEdit : ILayerContainer
  {
    /// <summary>
    /// Indicates whether a Layer can be removed from the container
    /// </summary>
    bool CanRemoveLayer(Layer layer);
    /// <summary>
    /// Removes a Layer from a layer container
    /// </summary>
    void RemoveLayer(Layer layer);
    
    /// <summary>
    /// Indicates whether the <see cref="Layer"/>s can be removed from the container
    /// </summary>
    bool CanRemoveLayers(IEnumerable<Layer> layers);
    /// <summary>
    /// Removes one or more <see cref="Layer"/>s from a layer container
    /// </summary>
    void RemoveLayers(IEnumerable<Layer> layers);

    /// <summary>
    /// Move a layer to a different position in the container
    /// </summary>
    void MoveLayer(Layer layer, int position);
  }
}
