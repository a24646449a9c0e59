/*
 * Represents a NITF layer as a composite layer whose sublayers can be removed, moved and extended
 * with extra items. Removal checks and removals are passed straight to the owning map. Moving
 * clamps the target position before handing off to the shared layer container. The extra-item
 * members query the mapping module for related items and add a chosen one as a new layer beneath
 * this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// A natively NITF layer.
    /// </summary>
	public sealed class NitfLayer : CompositeLayerWithTables, ILayerContainerEdit, IInternalNitfLayer
	{
        #region Constructors

        internal NitfLayer() { }

        #endregion

        #region Properties

        #region CompositeLayerWithTables

        /// <summary>
        /// Tells the composite base class that sublayers of this layer may be removed.
        /// </summary>
        internal override bool CanRemoveSublayers
            => true;

        #endregion

        #region ICanRemoveSublayers

        /// <returns>
        /// Returns false if <paramref name="layer"/> is an anchor layer (Tables
        /// and Annotation layers that are directly under the map in the map layers
        /// hierarchy are anchor layers). Anchor layers cannot be deleted.
        /// Otherwise, returns true and this layer container can remove the specified layer.
        /// </returns>
        public bool CanRemoveLayer(Layer layer) => Map.CanRemoveLayer(layer);

        /// <inheritdoc cref="CanRemoveLayer(Layer)"/>
        public void RemoveLayer(Layer layer) => Map.RemoveLayer(layer);

        /// <inheritdoc cref="CanRemoveLayer(Layer)"/>
        public bool CanRemoveLayers(IEnumerable<Layer> layers) => Map.CanRemoveLayers(layers);

        /// <inheritdoc cref="CanRemoveLayer(Layer)"/>
        public void RemoveLayers(IEnumerable<Layer> layers) => Map.RemoveLayers(layers);

        #endregion

        #region ILayerContainerEdit

        /// <inheritdoc cref="ILayerContainerEdit.MoveLayer(Layer, CompositeLayer, int)"/>
        public void MoveLayer(Layer layer, int position) => MoveLayer(layer, this, position);

        /// <inheritdoc cref="ILayerContainerEdit.MoveLayer(Layer, CompositeLayer, int)"/>
        public void MoveLayer(Layer layer, CompositeLayer targetLayer, int position)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (layer is null || targetLayer is null)
            {
                throw new NullReferenceException();
            }

            // Moving into another container clamps an out-of-range position to the end: with 3
            // layers there, a position of 7 or -1 becomes 3, which appends the layer.
            if (targetLayer.URI != URI)
            {
                var layers = targetLayer.Layers.Count;
                if (position < 0 || position > layers)
                {
                    position = layers;
                }
            }
            else
            {
                // Moving within this layer clamps only from above, to the last index: with 3
                // sublayers, position 5 becomes 2, while a negative position is passed on
                // unchanged.
                if (position >= Layers.Count)
                {
                    position = Layers.Count - 1;
                }
            }

            _layerContainer.MoveLayerImpl(layer, position, Map, targetLayer as GroupLayer, Map.OperationManager);
        }
        #endregion

        #endregion

        #region IInternalNitfLayer

        List<string> IInternalNitfLayer.GetExtraItems()
        {
            // Waits for the query result. It passes the current project's ID, the map URI (null
            // when the layer has no map) and this layer's URI, with no progress display.
            var task = MappingModule.QueryNitfExtraItemsAsync(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current),
                Map?.URI, URI, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
            // A null result becomes an empty list, so the caller gets a list in both cases.
            return task.Result != null ? new List<string>(task.Result) : new List<string>();
        }

        async Task IInternalNitfLayer.OpenExtraItem(ArcGIS.Desktop.Core.Item itemToAdd)
        {
            // Does nothing unless an active map view has a map and an item was given.
            if (MappingModule.ActiveMapViewInternal?.Map != null &&
                itemToAdd != null && itemToAdd is object)
            {
                var layerCreationParams = new LayerCreationParams(itemToAdd);

                // The layer is created on the queued task with this NITF layer as its container,
                // so the item is added beneath it.
                await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                { LayerFactory.Instance.CreateLayer<Layer>(layerCreationParams, this); });
            }
        }

        #endregion IInternalNitfLayer
    }
}
