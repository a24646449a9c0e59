using ArcGIS.Desktop.Internal.Framework;
using System;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface for LayerContainer
  /// </summary>
  public interface ILayerContainerInternal : ILayerContainer
  {
    /// <summary>
    /// Access to the private collection of layers
    /// </summary>
    BulkObservableCollection<Layer> InternalLayers { get; }

    /// <summary>
    /// Recursively searches this layer container for a layer with a specific id.
    /// </summary>
    /// <param name="layerID">The Layer ID</param>
    /// <param name="recurse">Whether to search recursively.</param>
    /// <returns>An instance of <see cref="Layer"/> or <c>null</c> if not found.</returns>
    Layer FindLayer(int layerID, bool recurse = true);

    /// <summary>
    /// Adds a <see cref='ArcGIS.Desktop.Mapping.Layer'/>.
    /// </summary>
    void Add(Layer layer);

    /// <summary>
    /// Inserts a <see cref='ArcGIS.Desktop.Mapping.Layer'/> at a specified position to this layer container.
    /// </summary>
    void Insert(int index, Layer layer);

    /// <summary>
    /// Inserts layers at specified positions to this layer container.
    /// </summary>
    void Insert(IList<int> indices, IList<Layer> layers, IList<int> currentIndices);

    /// <summary>
    /// Removes the specified <see cref='ArcGIS.Desktop.Mapping.Layer'/> instance.
    /// </summary>
    void Remove(IEnumerable<Layer> layers);

    /// <summary>
    /// Moves layers from indices to specified indices.
    /// </summary>
    void Move(IList<Layer> layers, IList<int> indices);

    /// <summary>
    /// Modify the LayerCollection outside of Event Handler
    /// </summary>
    void Modify(Action modification);
  }
}
