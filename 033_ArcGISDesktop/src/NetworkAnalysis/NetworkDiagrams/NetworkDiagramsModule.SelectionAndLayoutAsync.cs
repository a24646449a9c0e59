using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;
using Properties = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	/// <summary>
	/// Network diagram methods available from ArcGIS Pro.
	/// </summary>
	internal sealed partial class NetworkDiagramsModule : Module, INetworkDiagramsServiceSync, IProgressSync, IInternalNetworkDiagramsModule, IInternalNetworkDiagramsHelper
	{
        /// <summary>
        /// Subscribe to the editing events that sit inside Edit Completed event.
        /// </summary>
        /// <param name="subscribe">true to subscribe; false to unsubscribe.</param>
        private void ManageSubscriptionToEditingEvents(bool subscribe)
        {
            if (subscribe)
            {
                if (_onEditCompletedToken is null)
                {
                    // Subscribing more than once is avoided by reusing the stored token, so
                    // repeated calls add no duplicate handlers.
                    _onEditCompletedToken = EditCompletedEvent.Subscribe(OnEditCompleted, false);
                }
            }
            else
            {
                // Unsubscribe from the event
                if (_onEditCompletedToken != null)
                {
                    EditCompletedEvent.Unsubscribe(_onEditCompletedToken);
                }
                // The token is cleared even when it was already null, so a later subscribe call
                // always registers again.
                _onEditCompletedToken = null;
            }
        }

		/// <summary>
		/// Propagates the selection in the specified network to the diagrams.
		/// </summary>
		/// <param name="fromMap">The map the selection is propagated from.</param>
		/// <param name="activeNetworkLayer">Active network layer.</param>
		/// <param name="toMap">The map the selection is propagated to; may be <c>null</c>.</param>
		/// <param name="combinationMethod">Selection combination method.</param>
		/// <param name="progressor">Progress dialog parameters.</param>
		/// <returns>Task.</returns>
		/// <exception cref="NoActiveMapException">No current map</exception>
		/// <exception cref="NoActiveNetworkException">No active network</exception>
		private Task PropagateNetworkToDiagramAsync(Map fromMap, Layer activeNetworkLayer, Map toMap, SelectionCombinationMethod combinationMethod, Progressor progressor)
		{
			if (fromMap is null)
				throw new NoActiveMapException(ExceptionAndWarningRes.NoActiveMap);

			if (activeNetworkLayer is null)
				throw new NoActiveNetworkException(ExceptionAndWarningRes.NoActiveNetwork);

			// A null target map is passed on as an empty path, not as null.
			string toMapPath = toMap?.URI ?? string.Empty;
			// Settings are read on the calling thread, before the work is queued.
			bool zoomToSelection = Properties.Settings.Default.ZoomToSelection;
			bool includeAggregations = Properties.Settings.Default.IncludeAggregations;
			bool addConnectivityAssociations = Properties.Settings.Default.AddConnectivityAssociations;
			bool addStructuralAttachments = Properties.Settings.Default.AddStructuralAttachments;

			return QueuedTask.Run(
				() =>
				{
					try
					{
						NetworkDiagramsService.PropagateFromNetworkToDiagrams(
							Project.Current.GetID(),
							fromMap.URI,
							activeNetworkLayer.URI,
							toMapPath,
							combinationMethod,
							zoomToSelection,
							includeAggregations,
							addConnectivityAssociations,
							addStructuralAttachments);
					}
					catch (COMException ex)
					{
						// COM failures from the service are translated before they reach the
						// caller.
						throw TranslateException(ex);
					}
				}, progressor);
		}

		/// <summary>
		/// Propagates the selection in the specified diagrams to the network.
		/// </summary>
		/// <param name="diagramLayer">The diagram layer from which the selection will be propagated.</param>
		/// <param name="map">The map containing the network; may be <c>null</c>.</param>
		/// <param name="combinationMethod">Selection combination method.</param>
		/// <param name="progressor">Progress dialog parameters.</param>
		/// <returns>Task.</returns>
		/// <exception cref="NoDiagramLayerException">No active diagram layer</exception>
		private Task PropagateDiagramToNetworkAsync(DiagramLayer diagramLayer, Map map, SelectionCombinationMethod combinationMethod, Progressor progressor)
		{
			if (diagramLayer is null)
				throw new NoDiagramLayerException(ExceptionAndWarningRes.NoActiveDiagramLayer);

			// A null map is sent as an empty path.
			string mapPath = map?.URI ?? string.Empty;
			bool zoomToSelection = Properties.Settings.Default.ZoomToSelection;
			bool includeAggregations = Properties.Settings.Default.IncludeAggregations;
			bool selectContainerIfNonSpatial = Properties.Settings.Default.SelectContainerIfNonSpatial;

			return QueuedTask.Run(
				() =>
				{
					try
					{
						// The source diagram's own map URI is passed as well, so the diagram layer
						// must belong to a map.
						NetworkDiagramsService.PropagateFromDiagramToNetwork(
							Project.Current.GetID(),
							diagramLayer.Map.URI,
							diagramLayer.URI,
							mapPath,
							combinationMethod,
							zoomToSelection,
							includeAggregations,
							selectContainerIfNonSpatial);
					}
					catch (COMException ex)
					{
						throw TranslateException(ex);
					}
				}, progressor);
		}

		/// <summary>
		/// Propagates the selection in the specified diagrams to the specified diagrams.
		/// </summary>
		/// <param name="diagramLayer">The diagram layer from which the selection will be propagated.</param>
		/// <param name="map">The map containing the diagram to which propagate to; may be <c>null</c>.</param>
		/// <param name="combinationMethod">Selection combination method.</param>
		/// <param name="progressor">Progress dialog parameters.</param>
		/// <returns>Task.</returns>
		/// <exception cref="NoDiagramLayerException">No active diagram layer</exception>
		private Task PropagateDiagramToDiagramAsync(DiagramLayer diagramLayer, Map map, SelectionCombinationMethod combinationMethod, Progressor progressor)
		{
			if (diagramLayer is null)
				throw new NoDiagramLayerException(ExceptionAndWarningRes.NoActiveDiagramLayer);

			string mapPath = map?.URI ?? string.Empty;
			bool zoomToSelection = Properties.Settings.Default.ZoomToSelection;
			bool includeAggregations = Properties.Settings.Default.IncludeAggregations;

			return QueuedTask.Run(
				() =>
				{
					try
					{
						NetworkDiagramsService.PropagateFromDiagramToDiagrams(
							Project.Current.GetID(),
							diagramLayer.Map.URI,
							diagramLayer.URI,
							mapPath,
							combinationMethod,
							zoomToSelection,
							includeAggregations);
					}
					catch (COMException ex)
					{
						throw TranslateException(ex);
					}
				}, progressor);
		}
		
		/// <summary>
		/// Propagates the initial content of the specified diagram to the network in the specified map.
		/// </summary>
		/// <param name="diagramLayer">The diagram layer from which the selection will be propagated.</param>
		/// <param name="map">The map containing the network; may be <c>null</c>.</param>
		/// <param name="combinationMethod">Selection combination method.</param>
		/// <param name="progressor">Progress dialog parameters.</param>
		/// <returns>Task.</returns>
		/// <exception cref="NoDiagramLayerException">No diagram layer specified.</exception>
		private Task PropagateInitialToNetworkAsync(DiagramLayer diagramLayer, Map map, SelectionCombinationMethod combinationMethod, Progressor progressor)
		{
			if (diagramLayer is null)
				throw new NoDiagramLayerException(ExceptionAndWarningRes.NoActiveDiagramLayer);

			string mapPath = map?.URI ?? string.Empty;
			bool zoomToSelection = Properties.Settings.Default.ZoomToSelection;
			bool includeAggregations = Properties.Settings.Default.IncludeAggregations;
			bool selectContainerIfNonSpatial = Properties.Settings.Default.SelectContainerIfNonSpatial;

			return QueuedTask.Run(
				() =>
				{
					try
					{
						NetworkDiagramsService.PropagateInitialToNetwork(
							Project.Current.GetID(),
							diagramLayer.Map.URI,
							diagramLayer.URI,
							mapPath,
							combinationMethod,
							zoomToSelection,
							includeAggregations,
							selectContainerIfNonSpatial);
					}
					catch (COMException ex)
					{
						throw TranslateException(ex);
					}
				}, progressor);
		}

		/// <summary>
		/// Selects all of the features associated with the selected diagram features.
		/// </summary>
		/// <param name="diagramLayer">The diagram layer.</param>
		/// <param name="combinationMethod">Selection combination method.</param>
		/// <param name="progressor">Progress dialog parameters.</param>
		/// <returns>Task.</returns>
		/// <exception cref="NoDiagramLayerException">No diagram layer specified.</exception>
		private Task SelectContentsAsync(DiagramLayer diagramLayer, SelectionCombinationMethod combinationMethod, Progressor progressor)
		{
			if (diagramLayer is null)
				throw new NoDiagramLayerException(ExceptionAndWarningRes.NoActiveDiagramLayer);

			bool zoomToSelection = Properties.Settings.Default.ZoomToSelection;

			return QueuedTask.Run(
				() =>
				{
					try
					{
						NetworkDiagramsService.SelectContents(
							Project.Current.GetID(),
							diagramLayer.URI,
							combinationMethod,
							zoomToSelection);
					}
					catch (COMException ex)
					{
						throw TranslateException(ex);
					}
				}, progressor);
		}

		/// <summary>
		/// Selects all of the features associated with the features in the diagram.
		/// </summary>
		/// <param name="diagramLayer">The diagram layer.</param>
		/// <param name="combinationMethod">Selection combination method.</param>
		/// <param name="progressor">Progress dialog parameters.</param>
		/// <returns>Task.</returns>
		/// <exception cref="NoDiagramLayerException">No diagram layer specified.</exception>
		private Task SelectConnectedAsync(DiagramLayer diagramLayer, SelectionCombinationMethod combinationMethod, Progressor progressor)
		{
			if (diagramLayer is null)
				throw new NoDiagramLayerException(ExceptionAndWarningRes.NoActiveDiagramLayer);

			bool zoomToSelection = Properties.Settings.Default.ZoomToSelection;

			return QueuedTask.Run(
				() =>
				{
					try
					{
						NetworkDiagramsService.SelectConnected(
							Project.Current.GetID(),
							diagramLayer.URI,
							combinationMethod,
							zoomToSelection);
					}
					catch (COMException ex)
					{
						throw TranslateException(ex);
					}
				}, progressor);
		}

		/// <summary>
		/// Retreives the stored layout from one diagram layer and applies it to another diagram layer.
		/// </summary>
		/// <param name="fromDiagramLayer">The diagram layer from which the layout will be retrieved.</param>
		/// <param name="toDiagramLayer">The diagram layer that the layout will be applied to.</param>
		/// <param name="mapView">The map view to zoom and redraw; may be <c>null</c>.</param>
		/// <param name="progressor">Progress dialog parameters.</param>
		/// <returns>Task.</returns>
		/// <exception cref="NoDiagramLayerException">No diagram layer specified.</exception>
		private Task CopyLayoutFromDiagramAsync(DiagramLayer fromDiagramLayer, DiagramLayer toDiagramLayer, MapViewInternal mapView, Progressor progressor)
		{
			// Only the source layer is checked for null. A null toDiagramLayer fails when
			// GetNetworkDiagram is called inside the queued task.
			if (fromDiagramLayer is null)
				throw new NoDiagramLayerException(ExceptionAndWarningRes.NoActiveDiagramLayer);

			bool zoomToLayer = Properties.Settings.Default.AutoZoomLayout;

			return QueuedTask.Run(
				() =>
				{
					try
					{
                        // Global IDs are compared as strings in the "B" (braced) format and
                        // upper-cased on both sides, so every ToString call below must use the
                        // same format and casing or no pair will match.
                        const string guiFormat = "B";
                        
                        using (var fromDiagram = fromDiagramLayer.GetNetworkDiagram())
                        using (var toDiagram = toDiagramLayer.GetNetworkDiagram())
                        {
                            // If either layer yields no diagram, nothing is changed and the map
                            // view is not zoomed or redrawn.
                            if (toDiagram != null && fromDiagram != null)
                            {
                                //Query all elements from the diagrams
                                DiagramElementQueryByElementTypes queryAllDiagramElementTypes = new DiagramElementQueryByElementTypes
                                {
                                    QueryDiagramJunctionElement = true,
                                    QueryDiagramEdgeElement = true,
                                    QueryDiagramContainerElement = true
                                };
                                DiagramElementQueryResult fromDiagramQueryResult = fromDiagram.QueryDiagramElements(queryAllDiagramElementTypes);
                                DiagramElementQueryResult toDiagramQueryResult = toDiagram.QueryDiagramElements(queryAllDiagramElementTypes);

                                //Prepare structures from "to" diagram to lookup:
                                //1. Containers and junctions by their ID
                                //2. Containers and junctions by their GlobalID
                                Dictionary<long, DiagramElement> toNonSpatialElementsByIdMap = new Dictionary<long, DiagramElement>();
                                Dictionary<string, DiagramElement> globalIdDiagramElementMap = new Dictionary<string, DiagramElement>();

                                foreach (var toDContainer in toDiagramQueryResult.DiagramContainerElements)
                                {
                                    // Add throws on a repeated ID, so container and junction IDs
                                    // must never overlap within a diagram. Global IDs use TryAdd
                                    // instead, so when several elements share a global ID, the
                                    // first container, or else the first junction, wins.
                                    toNonSpatialElementsByIdMap.Add(toDContainer.ID, toDContainer);
                                    globalIdDiagramElementMap.TryAdd(toDContainer.AssociatedGlobalID.ToString(guiFormat).ToUpper(), toDContainer);
                                }

                                foreach (var toDVertex in toDiagramQueryResult.DiagramJunctionElements)
                                {
                                    toNonSpatialElementsByIdMap.Add(toDVertex.ID, toDVertex);
                                    globalIdDiagramElementMap.TryAdd(toDVertex.AssociatedGlobalID.ToString(guiFormat).ToUpper(), toDVertex);
                                }

                                //3 - Prepare structures from "to" diagram to hold:
                                //a. diagram edges by ObjectID
                                //b. diagram edges by GlobalID
                                Dictionary<long, DiagramEdgeElement> toDEdgesByIdMap = new Dictionary<long, DiagramEdgeElement>();
                                Dictionary<string, List<DiagramEdgeElement>> globalIdDiagramEdgesMap = new Dictionary<string, List<DiagramEdgeElement>>();

                                foreach (var toDEdge in toDiagramQueryResult.DiagramEdgeElements)
                                {
                                    // Edges are grouped by global ID because several diagram edges
                                    // can stand for the same network object.
                                    if (!globalIdDiagramEdgesMap.TryGetValue(toDEdge.AssociatedGlobalID.ToString(guiFormat).ToUpper(), out var list))
                                    {
                                        list = new List<DiagramEdgeElement>();
                                        globalIdDiagramEdgesMap.Add(toDEdge.AssociatedGlobalID.ToString(guiFormat).ToUpper(), list);
                                    }

                                    list.Add(toDEdge);

                                    // Edges are keyed by ObjectID, whereas nodes are keyed by ID.
                                    // The selection below yields object IDs, so only this map can
                                    // match selected edges.
                                    toDEdgesByIdMap.Add(toDEdge.ObjectID, toDEdge);
                                }

                                //4 - Prepare structures to determine what selection the user has made in the "to" diagram
                                bool userDidTheSelection = false;
                                List<long> toSelectedEdgeIds = new List<long>();
                                List<long> toSelectedJunctionIds = new List<long>();

                                // Any selected feature in any sublayer, of any geometry type, sets
                                // userDidTheSelection. After that, only selected junctions and
                                // edges are updated, so a selection made only on containers or
                                // polygons leaves nothing to copy.
                                var layers = toDiagramLayer.GetLayersAsFlattenedList();
                                //a. collect the selected junctions in the "to" diagram
                                foreach (Layer layer in layers)
                                {
                                    if (layer is FeatureLayer fLayer)
                                    {
                                        using var selection = fLayer.GetSelection();
                                        //if user has made selections
                                        if (selection?.GetCount() > 0)
                                        {
                                            userDidTheSelection = true;
                                            if (fLayer.ShapeType == mitaDorType.mitaDorPoint)
                                            {
                                                // Junction selection is taken from point layers only
                                                // and is not checked against the diagram, unlike the
                                                // edge selection below.
                                                toSelectedJunctionIds.AddRange(selection.GetObjectIDs());
                                            }
                                        }
                                    }
                                }
                                //b. collect the selected edges in the "to" diagram
                                foreach (Layer layer in layers)
                                {
                                    if (layer is FeatureLayer fLayer)
                                    {
                                        using var selection = fLayer.GetSelection();
                                        //if user has made selections
                                        if (selection?.GetCount() > 0)
                                        {
                                            userDidTheSelection = true;
                                            if (fLayer.ShapeType == mitaDorType.mitaDorPolyline)
                                            {
                                                foreach (var objId in selection.GetObjectIDs())
                                                {
                                                    // Only selected object IDs that belong to diagram
                                                    // edges are kept, which filters out selected
                                                    // polylines that are not edges.
                                                    if (toDEdgesByIdMap.TryGetValue(objId, out _))
                                                    {
                                                        toSelectedEdgeIds.Add(objId);
                                                    }
                                                }
                                            }
                                            //if any other geometry type is selected
                                            //do nothing
                                        }
                                    }
                                }

                                //5 - Prepare structure from "from" diagram to lookup containers and junctions by their ID
                                var dIdToDiagramElementMap = new Dictionary<long, DiagramElement>();
                                foreach (var @do in fromDiagramQueryResult.DiagramContainerElements)
                                {
                                    dIdToDiagramElementMap.Add(@do.ID, @do);
                                }
                                foreach (var @do in fromDiagramQueryResult.DiagramJunctionElements)
                                {
                                    dIdToDiagramElementMap.Add(@do.ID, @do);
                                }

                                var toDJunctionElementsCorrespondingToTheFromDJunction = new List<DiagramJunctionElement>();
                                foreach (var fromDJunctionDEle in fromDiagramQueryResult.DiagramJunctionElements)
                                {
                                    //Consider only those diagram elements from the "to" diagram that correspond to the 
                                    //diagram junction elements from the "from" diagram, i.e. has the same GlobalID
                                    if (globalIdDiagramElementMap.TryGetValue(fromDJunctionDEle.AssociatedGlobalID.ToString(guiFormat).ToUpper(), out DiagramElement toDEle))
                                    {
                                        //if user selection, consider only the selected junctions of the "to" diagram
                                        if (!userDidTheSelection || toSelectedJunctionIds.Contains(toDEle.ObjectID))
                                        {
                                            // A junction is moved only when the two shapes have
                                            // the same geometry type. A null shape in the "from"
                                            // diagram is skipped, but the "to" shape is not
                                            // checked for null.
                                            if (fromDJunctionDEle.Shape != null && fromDJunctionDEle.Shape.GeometryType == toDEle.Shape.GeometryType)
                                            {
                                                toDEle.Shape = fromDJunctionDEle.Shape;

                                                toDJunctionElementsCorrespondingToTheFromDJunction.Add(toDEle as DiagramJunctionElement);
                                            }
                                        }
                                    }
                                }

                                var toDEdgeElementsCorrespondingToTheFromDEdge = new List<DiagramEdgeElement>();

                                //Consider only those diagram edges from the "to" diagram that correspond to the 
                                //diagram edge elements from the "from" diagram, i.e. has the same GlobalID
                                foreach (var fromDEdgeDEle in fromDiagramQueryResult.DiagramEdgeElements)
                                {
                                    if (globalIdDiagramEdgesMap.TryGetValue(fromDEdgeDEle.AssociatedGlobalID.ToString(guiFormat).ToUpper(), out List<DiagramEdgeElement> toDEdges) && toDEdges != null)
                                    {
                                        //there may be more than 1 "to" diagram edge corresponding to the same object in the model
                                        foreach (var toDEdge in toDEdges)
                                        {
                                            //if user selection, consider only the selected edges of the "to" diagram
                                            if (!userDidTheSelection || toSelectedEdgeIds.Contains(toDEdge.ObjectID))
                                            {
                                                // These indexers throw KeyNotFoundException when an
                                                // edge endpoint is not a container or junction of
                                                // its own diagram. The catch below passes that
                                                // through TranslateException.
                                                DiagramElement toFromElement = toNonSpatialElementsByIdMap[toDEdge.FromID];
                                                DiagramElement toToElement = toNonSpatialElementsByIdMap[toDEdge.ToID];
                                                DiagramElement fromFromElement = dIdToDiagramElementMap[fromDEdgeDEle.FromID];
                                                DiagramElement fromToElement = dIdToDiagramElementMap[fromDEdgeDEle.ToID];

                                                //the edge must connect the same elements in both diagrams
                                                if (toFromElement.AssociatedGlobalID.ToString(guiFormat).ToUpper() == fromFromElement.AssociatedGlobalID.ToString(guiFormat).ToUpper()
                                                    && toToElement.AssociatedGlobalID.ToString(guiFormat).ToUpper() == fromToElement.AssociatedGlobalID.ToString(guiFormat).ToUpper())
                                                {
                                                    // A missing or non-polyline source shape stops the
                                                    // search for this "from" edge, even if other
                                                    // candidate "to" edges remain.
                                                    if (fromDEdgeDEle.Shape == null ||
                                                        fromDEdgeDEle.Shape.GeometryType != ArcGIS.Core.Geometry.GeometryType.Polyline)
                                                    {
                                                        break;
                                                    }

                                                    toDEdge.Shape = fromDEdgeDEle.Shape;

                                                    toDEdgeElementsCorrespondingToTheFromDEdge.Add(toDEdge);
                                                    // Only the first matching "to" edge takes the shape,
                                                    // so when several edges share a global ID and the
                                                    // same endpoints, the others keep their current
                                                    // geometry.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                //the remainder of the work is to apply the list of diagram elements to "to" diagram

                                var dSubset = new NetworkDiagramSubset
                                {
                                    DiagramEdgeElements = toDEdgeElementsCorrespondingToTheFromDEdge,
                                    DiagramJunctionElements = toDJunctionElementsCorrespondingToTheFromDJunction
                                };

                                // Only matched elements go into the subset, so every other element
                                // of the "to" diagram keeps its layout.
                                toDiagram.SaveLayout(dSubset, true);

                                var info = toDiagram.GetDiagramInfo();
                                // The current moment is pushed only when the diagram is stored, so
                                // temporary diagrams are not recorded.
                                if (info.IsStored)
                                {
                                    NetworkDiagramsService.PushCurrentMoment(Project.Current.GetID(), toDiagramLayer.URI);
                                }

                                //Zoom to layer
                                if (zoomToLayer)
                                {
                                    // Zooming depends on AutoZoomLayout and is skipped when
                                    // mapView is null. The redraw below happens either way.
                                    mapView?.ZoomToLayer(toDiagramLayer);
                                }

                                mapView?.Redraw(true);
                            }
                        }
					}
					catch (Exception ex)
					{
						// Unlike the propagation methods, this catches every exception, not only
						// COMException.
						throw TranslateException(ex);
					}
				}, progressor);
		}

		/// <summary>
		/// Recalculates the extent of the diagram layout.
		/// </summary>
		/// <param name="diagramLayer">The diagram layer.</param>
		/// <param name="mapView">The map view to zoom; may be <c>null</c>.</param>
		/// <param name="progressor">Progress dialog parameters.</param>
		/// <returns>Task.</returns>
		private Task RecalculateDiagramExtentAsync(DiagramLayer diagramLayer, MapViewInternal mapView, Progressor progressor)
		{
			bool zoomToLayer = Properties.Settings.Default.AutoZoomLayout;

			return QueuedTask.Run(
				() =>
				{
					try
					{
						using (var diagram = diagramLayer.GetNetworkDiagram())
						{
							if (diagram != null)
							{
								// The junction and container lists each hold a single 0 rather
								// than real object IDs, so the layout call gets non-empty ID lists
								// without any element being chosen from the diagram.
								IList<long> junctionObjsIds = new List<long>() { 0 };
								IList<long> containerObjsIds = new List<long>() { 0 };
								var elementObjectIDs = new DiagramElementObjectIDs
								{
									JunctionObjectIDs = junctionObjsIds as IReadOnlyList<long>,
									ContainerObjectIDs = containerObjsIds as IReadOnlyList<long>
								};
								// A smart tree layout is applied only so that the diagram extent
								// is recalculated; its parameters keep their defaults.
								var rLayPar = new SmartTreeDiagramLayoutParameters();
								diagram.ApplyLayout(rLayPar, elementObjectIDs);
								var info = diagram.GetDiagramInfo();
								// The current moment is pushed only for stored diagrams, as in the
								// layout copy.
								if (info.IsStored)
								{
									NetworkDiagramsService.PushCurrentMoment(Project.Current.GetID(), diagramLayer.URI);
								}
								// Zooming depends on AutoZoomLayout and is skipped when mapView is
								// null. No redraw is requested here, unlike in the layout copy.
								if (zoomToLayer)
								{
									mapView?.ZoomToLayer(diagramLayer);
								}
							}
						}
					}
					catch (Exception ex)
					{
						// This catches every exception, not only COMException, so a failure inside
						// the layout call is also passed through TranslateException.
						throw TranslateException(ex);
					}
				}, progressor);
		}
	}
}
