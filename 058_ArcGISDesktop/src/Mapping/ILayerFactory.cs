using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Provides factory methods for creating new layer instances.
  /// </summary>
  public interface ILayerFactory
  {
    /// <summary>
    /// Indicates whether it is possible to create a layer from the specifed item.
    /// </summary>
    /// <param name="item">
    /// An item for which to check the possibility to create a layer.
    /// </param>
    bool CanCreateLayerFrom(Item item);

    /// <summary>
    /// Indicates whether it is possible to create the specified layer instance.
    /// </summary>
    /// <typeparam name="T"><see cref="Layer"/> subclass to create</typeparam>
    /// <param name="layerParams">
    /// Layer creation parameters. Populate this object to specify how to open, where to place it
    /// in the table of contents.
    /// </param>
    /// <param name="container">
    /// The layer container where the new layer will be placed.
    /// </param>
    /// <returns>True if the Layer can be created; otherwise False.</returns>
    bool CanCreateLayer<T>(LayerCreationParams layerParams, ILayerContainerEdit container) where T : Layer;

    /// <summary>
    /// Create the specified layer instance.
    /// </summary>
    /// <typeparam name="T"><see cref="Layer"/> subclass to create</typeparam>
    /// <param name="layerParams">
    /// Layer creation parameters. Populate this object to specify how to open, where to place it
    /// in the table of contents.
    /// </param>
    /// <param name="container">
    /// The layer container where the new layer will be placed.
    /// </param>
    /// <returns>The created layer.</returns>
    /// <exception cref="InvalidOperationException">Thrown if it not possible to create a layer 
    /// with the specified parameters. First invoke <see cref="ILayerFactory.CanCreateLayer"/> 
    /// to determine whether a layer can be created with the specified parameters.</exception>
    T CreateLayer<T>(LayerCreationParams layerParams, ILayerContainerEdit container) where T : Layer;

    /// <summary>
    /// Attempts to create a new layer instance from the specified uri.
    /// </summary>
    /// <param name="dataUri">
    /// The URI of the dataset from which to create the new layer instance in FILE:///path or CATALOGPATH://path format.
    /// </param>
    /// <param name="container">
    /// The layer container where the new layer will be placed.
    /// </param>
    /// <param name="index">
    /// The index within the layer container where the new layer will be placed.
    /// </param>
    /// <param name="layerName">
    /// The name of the new layer. If not defined or unavailable, a name will be assigned.
    /// </param>
    /// <returns>
    /// A new <see cref="Layer"/> instance on success; otherwise <c>null</c>.
    /// </returns>
    Layer CreateLayer(Uri dataUri, ILayerContainerEdit container, int index = 0, string layerName = "");

    /// <summary>
    /// Creates a new <see cref="GroupLayer"/> instance
    /// </summary>
    /// <param name="container">
    /// The layer container where the new group layer will be placed
    /// </param>
    /// <param name="index">
    /// The index within the layer container where the new group layer will be placed
    /// </param>
    /// <param name="layerName">
    /// The name of the new group layer. If not defined or unavailable, a name will be assigned.
    /// </param>
    /// <returns>A new <see cref="GroupLayer"/> instance</returns>
    GroupLayer CreateGroupLayer(ILayerContainerEdit container, int index, string layerName = "");

    /// <summary>
    /// Indicates whether it is possible to create a copy of the specified layer instance.
    /// </summary>
    /// <param name="layer">
    /// The layer instance to copy
    /// </param>
    /// <returns>True if the Layer can be copied; otherwise False.</returns>
    bool CanCopyLayer(Layer layer);

    /// <summary>
    /// Attempts to create a copy of the specified layer instance.
    /// </summary>
    /// <param name="container">
    /// The layer container where the new layer will be placed.
    /// </param>
    /// <param name="index">
    /// The index within the layer container where the new layer will be placed.
    /// </param>
    /// <param name="layer">
    /// The layer instance to copy.
    /// </param>
    /// <returns>A copy of the specified layer instance.</returns>
    /// <exception cref="InvalidOperationException">Thrown if it not possible to copy the 
    /// specified layer. First invoke <see cref="ILayerFactory.CanCopyLayer"/> to determine 
    /// whether a copy of the layer can be created.</exception>
    Layer CopyLayer(Layer layer, ILayerContainerEdit container, int index = 0);

    /// <summary>
    /// Indicates whether it is possible to create all the layers contained in the specified layer instance.
    /// </summary>
    /// <param name="layerParams">
    /// Layer creation parameters. Populate this object to specify how to open, where to place it
    /// in the table of contents.
    /// </param>
    /// <param name="container">
    /// The layer container where the new layer will be placed.
    /// </param>
    /// <returns>True if the Layer can be created; otherwise False.</returns>
    bool CanCreateLayers(BulkLayerCreationParams layerParams, ILayerContainerEdit container);

    /// <summary>
    /// Attempts to create a new set of layer instances from the specified collection of dataset URIs.
    /// </summary>
    /// <param name="dataUris">
    /// A collection of dataset URIs from which to create the new layer instances in FILE:///path or CATALOGPATH://path format.
    /// </param>
    /// <param name="container">
    /// The layer container where the new layer will be placed.
    /// </param>
    /// <param name="index">
    /// The index within the layer container where the new layers will be placed.
    /// </param>
    /// <returns>
    /// A new read-only collection of <see cref="Layer"/> instances. May contain
    /// layer(s) in addition to ones corresponding to the source URIs.
    /// </returns>
    IReadOnlyList<Layer> CreateLayers(IEnumerable<Uri> dataUris, ILayerContainerEdit container, int index = 0);

    /// <summary>
    /// Attempts to create a new set of layer instances from the specified creation parameters.
    /// </summary>
    /// <param name="layerParams">
    /// Bulk layer creation parameters. Populate this object to specify how to open, where to place it
    /// in the table of contents.
    /// </param>
    /// <param name="container">
    /// The layer container where the new layers will be placed.
    /// </param>
    /// <returns>
    /// A new read-only collection of <see cref="Layer"/> instances. May contain
    /// layer(s) in addition to ones corresponding to the source URIs in <see cref="LayerCreationParams"/>.
    /// </returns>
    IReadOnlyList<Layer> CreateLayers(BulkLayerCreationParams layerParams, ILayerContainerEdit container);
  }
}
