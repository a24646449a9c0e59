/*
 * Recomputes the geometry of diagram containers and edges and resaves it, and wraps calls to
 * NetworkDiagramsService for flag lookup, spatial references, diagram info, find tables, related
 * layers and template names. Most async methods run their work through QueuedTask.Run with the
 * caller's progressor and pass the current project ID to the service. The service wrappers either
 * translate COM errors through TranslateException or swallow every error and return a default. The
 * two recalculation methods pick a scope from the map selection: with nothing selected they resave
 * every relevant element, otherwise only what is selected in the diagram's sublayers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	/// <summary>
	/// The NetworkDiagramsModule Class is the entry point for the management of the Network Diagrams add-in for ArcGIS Pro.
	/// </summary>
	internal sealed partial class NetworkDiagramsModule : Module, INetworkDiagramsServiceSync, IProgressSync, IInternalNetworkDiagramsModule, IInternalNetworkDiagramsHelper
	{
		#region Properties

		/// <summary>
		/// Null until LoadDiagramLayouts runs, which replaces it with a new dictionary keyed by
		/// each layout component's DAML "name" attribute.
		/// </summary>
		internal Dictionary<string, DiagramLayout> DiagramLayouts { get; private set; }

		#endregion

		#region Async methods

		/// <summary>
		/// Resaves the layout of junctions that sit inside containers, so the containers' geometry
		/// is recomputed from their contents. If the map has no selection, every contained junction
		/// is resaved and the view may zoom. Otherwise only junctions directly inside the selected
		/// containers are resaved.
		/// </summary>
		private Task RecalculateContainersGeometriesAsync(DiagramLayer diagramLayer, Internal.Mapping.MapViewInternal mapView, Progressor progressor)
		{
			// check if auto zoom is required
			bool zoomToLayer = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties.Settings.Default.AutoZoomLayout;
			// The auto-zoom setting is read on the calling thread before the work is queued, and
			// the lambda captures the value.
			return QueuedTask.Run(() =>
			{
				try
				{
					using (var networkDiagram = diagramLayer.GetNetworkDiagram())
					{
						if (networkDiagram == null)
							return;

						// The count covers the whole map, not just the diagram. If features are
						// selected only in other layers, the else branch finds no selected diagram
						// polygons and returns without saving.
						if (mapView.Map.GetSelection().Count == 0)
						{

							// get the diagram info
							var diagramInfo = networkDiagram.GetDiagramInfo();
							// if no container, nothing to recalculate
							if (diagramInfo.ContainerCount <= 0)
								return;

							// prepare the query
							var queryParams = new DiagramElementQueryByElementTypes();
							// Only junctions are fetched, because membership is read from each
							// junction's ContainerID and the saved subset holds junctions only.
							queryParams.QueryDiagramJunctionElement = true;
							queryParams.QueryDiagramEdgeElement = false;
							queryParams.QueryDiagramContainerElement = false;

							// query all diagram junction elements
							var queryResult = networkDiagram.QueryDiagramElements(queryParams);

							// find all junctions that have minimum one container
							IList<DiagramJunctionElement> validJunctions = new List<DiagramJunctionElement>();
							foreach (var junction in queryResult.DiagramJunctionElements)
							{
								// A ContainerID of 0 or less means the junction belongs to no
								// container, so it is left out.
								if (junction.ContainerID > 0)
								{
									validJunctions.Add(junction);
								}
							}

							// With no contained junctions there is nothing to resave, so the
							// method returns before SaveLayout, PushCurrentMoment or Redraw.
							if (NetworkDiagramsUtil.IsEmpty(validJunctions))
								return;

							// prepare the subset to resave
							var diagramSubset = new NetworkDiagramSubset();
							diagramSubset.DiagramJunctionElements = validJunctions;

							// Saving the junction subset is what triggers the container
							// recalculation; nothing else in this branch writes to the diagram.
							networkDiagram.SaveLayout(diagramSubset, true);

							// A moment is pushed only for stored diagrams, using the project ID
							// and the layer URI; non-stored diagrams skip this step.
							if (diagramInfo.IsStored)
								NetworkDiagramsService.PushCurrentMoment(Project.Current.GetID(), diagramLayer.URI);

							if (zoomToLayer)
								mapView?.ZoomToLayer(diagramLayer);

							mapView?.Redraw(true);
						}

						else
						{
							// Container have to go first to create correct size
							List<long> selectedContainersObjectIDs = new List<long>();
							// Polygon sublayers are treated as the container layers, and selected
							// object IDs from all of them go into one list; each selection is
							// disposed after its IDs are copied.
							foreach (var layer in diagramLayer.GetLayersAsFlattenedList())
							{
								var layerAsFeatureLayer = layer as FeatureLayer;
								if (layerAsFeatureLayer != null && layerAsFeatureLayer.ShapeType == mitaDorType.mitaDorPolygon)
								{
									using (var selection = layerAsFeatureLayer.GetSelection())
									if (selection?.GetCount() > 0)
									{
										selectedContainersObjectIDs.AddRange(selection.GetObjectIDs());
									}
								}
							}

							if (NetworkDiagramsUtil.IsEmpty(selectedContainersObjectIDs))
								return;

							// prepare the query
							var queryParams = new DiagramElementQueryByObjectIDs();
							// AddContents pulls in the elements inside the selected containers;
							// connected elements are not needed because only containment matters
							// here.
							queryParams.AddContents = true;
							queryParams.AddConnected = false;
							queryParams.ContainerObjectIDs = selectedContainersObjectIDs;
							queryParams.EdgeObjectIDs = null;
							queryParams.JunctionObjectIDs = null;

							// query the selected containers and their contents
							var queryResult = networkDiagram.QueryDiagramElements(queryParams);

							var selectedContainersIDs = new List<int>();
							// Because contents are added, the result can hold containers nested in
							// the selection. Those are filtered back to the selected ObjectIDs and
							// turned into element IDs, which is what junction.ContainerID holds.
							// For example, if selected object 12 is container element 5, a
							// junction with ContainerID 5 is kept, while one inside a nested
							// container with ID 7 is dropped.
							foreach (var container in queryResult.DiagramContainerElements)
							{
								if (selectedContainersObjectIDs.Contains(container.ObjectID))
								{
									selectedContainersIDs.Add(container.ID);
								}
							}
							// find all junctions that have minimum one container
							IList<DiagramJunctionElement> validJunctions = new List<DiagramJunctionElement>();
							foreach (var junction in queryResult.DiagramJunctionElements)
							{
								if (junction.ContainerID > 0 && selectedContainersIDs.Contains(junction.ContainerID))
								{
									validJunctions.Add(junction);
								}
							}

							// prepare the subset to resave
							var diagramSubset = new NetworkDiagramSubset();
							diagramSubset.DiagramJunctionElements = validJunctions;

							networkDiagram.SaveLayout(diagramSubset, true);

							// The diagram info is fetched again here, since the earlier
							// diagramInfo exists only in the no-selection branch.
							if (networkDiagram.GetDiagramInfo().IsStored)
								NetworkDiagramsService.PushCurrentMoment(Project.Current.GetID(), diagramLayer.URI);

							// Unlike the no-selection branch, this path never zooms and only
							// redraws.
							mapView?.Redraw(true);

						}
					}
				}
				catch (Exception ex)
				{
					// translate any internal npi exception into its root local exception if need be
					throw TranslateException(ex);
				}
			},
			progressor);
		}

		/// <summary>
		/// Same two-mode pattern as the container method, applied to edges: with no map selection
		/// all edges are resaved and the view may zoom; otherwise only edges selected in the
		/// diagram's polyline sublayers are resaved.
		/// </summary>
		private Task RecalculateEdgesGeometriesAsync(DiagramLayer diagramLayer, Internal.Mapping.MapViewInternal mapView, Progressor progressor)
		{
			// check if auto zoom is required
			bool zoomToLayer = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties.Settings.Default.AutoZoomLayout;
			return QueuedTask.Run(() =>
			{
				try
				{
					using (var networkDiagram = diagramLayer.GetNetworkDiagram())
					{
						if (networkDiagram == null)
							return;


						if (mapView.Map.GetSelection().Count == 0)
						{

							// get the diagram info
							var diagramInfo = networkDiagram.GetDiagramInfo();

							// if no edge, nothing to recalculate
							if (diagramInfo.EdgeCount <= 0)
								return;

							// prepare the query
							var queryParams = new DiagramElementQueryByElementTypes();
							queryParams.QueryDiagramJunctionElement = false;
							queryParams.QueryDiagramEdgeElement = true;
							// Containers are fetched as well, but only DiagramEdgeElements is put
							// into the subset that gets saved.
							queryParams.QueryDiagramContainerElement = true;
							// query all diagram edge elements
							var queryResult = networkDiagram.QueryDiagramElements(queryParams);

							// prepare the subset
							var diagramSubset = new NetworkDiagramSubset();
							diagramSubset.DiagramEdgeElements = queryResult.DiagramEdgeElements;

							networkDiagram.SaveLayout(diagramSubset, true);

							if (diagramInfo.IsStored)
								NetworkDiagramsService.PushCurrentMoment(Project.Current.GetID(), diagramLayer.URI);

							if (zoomToLayer)
								mapView?.ZoomToLayer(diagramLayer);

							mapView?.Redraw(true);
						}
						else
						{

							// Polyline sublayers are treated as edge layers; their selected object
							// IDs are gathered into this list.
							List<long> selectedEdgesObjectIDs = new List<long>();
							foreach (var layer in diagramLayer.GetLayersAsFlattenedList())
							{
								var layerAsFeatureLayer = layer as FeatureLayer;
								if (layerAsFeatureLayer != null && layerAsFeatureLayer.ShapeType == mitaDorType.mitaDorPolyline)
								{
									using (var selection = layerAsFeatureLayer.GetSelection())
									if (selection?.GetCount() > 0)
									{
										selectedEdgesObjectIDs.AddRange(selection.GetObjectIDs());
									}

								}
							}

							if (NetworkDiagramsUtil.IsEmpty(selectedEdgesObjectIDs))
								return;

							// prepare the query
							var queryParams = new DiagramElementQueryByObjectIDs();
							// Only the selected edges are returned; their end junctions and any
							// containers are not added, so SaveLayout touches the edges alone.
							queryParams.AddContents = false;
							queryParams.AddConnected = false;
							queryParams.ContainerObjectIDs = null;
							queryParams.EdgeObjectIDs = selectedEdgesObjectIDs;
							queryParams.JunctionObjectIDs = null;
							// query the selected diagram edge elements
							var queryResult = networkDiagram.QueryDiagramElements(queryParams);

							// prepare the subset
							var diagramSubset = new NetworkDiagramSubset();
							diagramSubset.DiagramEdgeElements = queryResult.DiagramEdgeElements;

							networkDiagram.SaveLayout(diagramSubset, true);

							if (networkDiagram.GetDiagramInfo().IsStored)
								NetworkDiagramsService.PushCurrentMoment(Project.Current.GetID(), diagramLayer.URI);

							mapView?.Redraw(true);
						}
					}

				}
				catch (Exception ex)
				{
					// translate any internal npi exception into its root local exception if need be
					throw TranslateException(ex);
				}
			},
			progressor);
		}

		/// <summary>
		/// Any exception is swallowed and null is returned, so callers must handle a null array as
		/// well as an empty one.
		/// </summary>
		private Task<DGFlag[]> QueryDiagramFlagsAsync(int projectID, string mapPath, string diagramLayerPath, int flagType, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetworkDiagramsService.QueryDiagramFlags(projectID, mapPath, diagramLayerPath, flagType);
				}
				catch (Exception)
				{
					// don't care of any error
					return null;
				}
			}, progressor);
		}

		/// <summary>
		/// Looks up flags of the given type at the x, y position in the given viewer. As with
		/// QueryDiagramFlagsAsync, every error becomes a null result.
		/// </summary>
		private Task<DGFlag[]> LocateDiagramFlagAsync(int projectID, string mapPath, string diagramLayerPath, int viewerID, double x, double y, int flagType, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetworkDiagramsService.LocateDiagramFlag(projectID, mapPath, diagramLayerPath, viewerID, x, y, flagType);
				}
				catch (Exception)
				{
					// don't care of any error
					return null;
				}
			}, progressor);
		}

		/// <summary>
		/// Only COMException is translated; any other exception from the service reaches the
		/// awaiting caller unchanged.
		/// </summary>
		private Task<string> QueryDiagramLayerSpatialReferenceAsync(int projectID, string diagramLayerPath, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetworkDiagramsService.QueryDiagramLayerSpatialReference(projectID, diagramLayerPath);
				}
				catch (COMException comException)
				{
					// translate any internal npi exception into its root local exception if need be
					throw TranslateException(comException);
				}
			}, progressor);
		}

		/// <summary>
		/// The project ID is read inside the queued task, so it reflects Project.Current when the
		/// task runs, not when it was scheduled.
		/// </summary>
		private Task<DGDiagram[]> GetDiagramsInfoAsync(string layerPath, string[] diagramNames, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetworkDiagramsService.GetDiagramsInfo(Project.Current.GetID(), layerPath, diagramNames);
				}
				catch (COMException comException)
				{
					// translate any internal npi exception into its root local exception if need be
					throw TranslateException(comException);
				}
			},
			progressor);
		}

		/// <summary>
		/// The service returns the table definition as XML; a null or empty string yields a null
		/// connection.
		/// </summary>
		private Task<CIMDataConnection> InitFindDiagramsTableAsync(Layer activeLayer, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				string xmlDefinition;
				try
				{
					xmlDefinition = NetworkDiagramsService.GetFindDiagramsTable(Project.Current.GetID(), activeLayer.URI);
				}
				catch (COMException comException)
				{
					// translate any internal npi exception into its root local exception if need be
					throw TranslateException(comException);
				}

				if (string.IsNullOrEmpty(xmlDefinition))
					return null;

				// Deserialization sits outside the try block, so its exceptions are not passed
				// through TranslateException.
				return XmlUtil.DeserializeXMLEx<CIMDataConnection>(xmlDefinition, false);
			}, progressor);
		}

		/// <summary>
		/// Passes both path arrays unchanged to the service for the current project and translates
		/// COM errors the same way as the other wrappers.
		/// </summary>
		private Task<DGDiagramLayerInfo[]> FindRelatedDiagramLayersAsync(string[] editedFeatureLayerPaths, string[] diagramLayerPaths, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetworkDiagramsService.FindRelatedDiagramLayers(Project.Current.GetID(), editedFeatureLayerPaths, diagramLayerPaths);
				}
				catch (COMException comException)
				{
					// translate any internal npi exception into its root local exception if need be
					throw TranslateException(comException);
				}
			},
			progressor);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// When Settings.Default is null, DisplayAllLayers falls back to false. The call runs on
		/// the caller's thread, because no QueuedTask is used.
		/// </summary>
		private void AddDiagramToMap(Map map, Layer activeLayer, string diagramName)
		{
			bool displayAllLayers = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties.Settings.Default?.DisplayAllLayers ?? false;
			NetworkDiagramsService.AddDiagramToMap(Project.Current.GetID(), map.URI, activeLayer.URI, diagramName, displayAllLayers);
		}

		/// <summary>
		/// Same as the private overload, but takes the layer's URI directly for callers that hold
		/// no Layer instance.
		/// </summary>
		internal void AddDiagramToMap(Map map, string activeLayerURI, string diagramName)
		{
			bool displayAllLayers = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties.Settings.Default?.DisplayAllLayers ?? false;
			NetworkDiagramsService.AddDiagramToMap(Project.Current.GetID(), map.URI, activeLayerURI, diagramName, displayAllLayers);
		}

		/// <summary>
		/// Uniqueness is decided by the service within the current project; baseName is passed
		/// through unchanged.
		/// </summary>
		internal string CreateUniqueDiagramMapName(string baseName)
		{
			return NetworkDiagramsService.CreateUniqueDiagramMapName(Project.Current.GetID(), baseName);
		}

		/// <summary>
		/// Builds DiagramLayouts from the esri_networkdiagrams_layouts DAML category. An entry is
		/// skipped, with a Trace message, when its name is blank, when the name is already taken,
		/// or when its DiagramLayout constructor throws. For duplicates the first entry wins: of
		/// two components named "Tree", only the first loaded is kept.
		/// </summary>
		private void LoadDiagramLayouts()
		{
			this.DiagramLayouts = new Dictionary<string, DiagramLayout>();

			foreach (var componentElement in NetworkDiagramsUtil.Safe(Categories.GetComponentElements("esri_networkdiagrams_layouts")))
			{
				string key = componentElement.ReadAttribute("name");
				if (string.IsNullOrWhiteSpace(key))
				{
					var cannotLoadMessage = $"name identifier is required for a diagram layout component in DAML : id = {componentElement.ID}";
					System.Diagnostics.Trace.WriteLine("\n--- Cannot load diagram layout component ---");
					System.Diagnostics.Trace.WriteLine(cannotLoadMessage);
					System.Diagnostics.Trace.WriteLine("--- Cannot load diagram layout component ---\n");
					continue;
				}

				if (this.DiagramLayouts.ContainsKey(key))
				{
					var cannotLoadMessage = $"name identifier must be unique for a diagram layout component in DAML : id = {componentElement.ID}";
					System.Diagnostics.Trace.WriteLine("\n--- Cannot load diagram layout component ---");
					System.Diagnostics.Trace.WriteLine(cannotLoadMessage);
					System.Diagnostics.Trace.WriteLine("--- Cannot load diagram layout component ---\n");
					continue;
				}

				try
				{
					var diagramLayout = new DiagramLayout(key, componentElement);
					// After a successful construction, this null check is the only guard before
					// Add; duplicates were already filtered out above, so Add cannot throw on the
					// key.
					if (diagramLayout != null)
					{
						this.DiagramLayouts.Add(key, diagramLayout);
					}
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine("\n--- Cannot load diagram layout component ---");
					System.Diagnostics.Trace.WriteLine(ex.Message);
					System.Diagnostics.Trace.WriteLine("--- Cannot load diagram layout component ---\n");
					continue;
				}
			}
		}

		/// <summary>
		/// The context is created lazily, and only when MappingInternal is available; otherwise
		/// null may be returned. InitializeContext runs on every call, not just on creation.
		/// </summary>
		private NetworkDiagramContext GetNetworkDiagramContext()
		{
			if (_networkDiagramContext == null && MappingInternal != null)
			{
				_networkDiagramContext = new NetworkDiagramContext();
			}

			this.InitializeContext();
			return _networkDiagramContext;
		}

		/// <summary>
		/// Unlike the other wrappers, this takes no progressor and uses TaskCreationOptions.None.
		/// Any error returns an empty string rather than throwing.
		/// </summary>
		private Task<string> GetDiagramTemplateName(string unLayerPath, string domainName)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetworkDiagramsService.FindTemplateAssociatedToDomainNetwork(Project.Current.GetID(), unLayerPath, domainName);
				}
				catch (Exception)
				{
					// don't care of any error
					return "";
				}
			}, TaskCreationOptions.None);
		}

		#endregion

		#region Some others Async methods

		/// <summary>
		/// Gets the active portal first, then asks the sign-on service for the user signed in
		/// there. Any failure in either step is written to Trace, shown to the user through
		/// DisplayError, and turned into string.Empty, so callers never see an exception.
		/// </summary>
		public async Task<string> GetActivePortalUsernameAsync()
		{
			string username;

			try
			{
				var portal = await SignOn.GetActivePortalAsync();
				username = await InternalCoreModule?.GetSignOn().GetSignedOnUsernameAsync(portal);
			}
			catch (Exception exception)
			{
				Trace.WriteLine("--- GetActivePortalUsername ---");
				Trace.WriteLine(exception.Message);
				Trace.WriteLine("--- GetActivePortalUsername ---");

				NetworkDiagramsUtil.DisplayError(exception.Message);

				return string.Empty;
			}

			return username;
		}

		#endregion Some others Async methods
	}

}
