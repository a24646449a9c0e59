/*
 * Wraps one territory design solution, identified by its datasource, layer URI and map layer ID,
 * and forwards level, territory and option requests to TerritoryDesignModule.Instance together
 * with that datasource. The list of level IDs is loaded lazily and shares one lock with the active
 * level index. Changing the index raises ActiveLevelChanged and clears the cached highlight state.
 * A level's map layers are found by asking the module for the layer's datasource string, then
 * searching the solution's layer tree for a feature layer whose connection resolves to the same
 * path or URL. A nested helper tracks drag-and-drop state: it decides whether a drop is allowed
 * over the hovered territory and highlights the target as an overlay on the active map view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ADP = ArcGIS.Desktop.Internal.Mapping;

using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.TerritoryDesign.Properties;

using ArcGIS.Desktop.TerritoryDesign.Events;


namespace ArcGIS.Desktop.TerritoryDesign
{
	// Inside the namespace: the name seldaRex is also a namespace of the program (085).
	using seldaRex = ESRI.ArcGIS.TerritoryDesign;
	public partial class TerritoryDesignSolution
	{
		private const string _databaseToken = "DATABASE";
		/// <summary>
		/// Used as the property name when _FindLayerByDatasource reads the service URL from a
		/// standard connection string.
		/// </summary>
		private const string _URLToken = "URL"; // no trailing "="

		#region Drag and Drop Support
		/// <summary>
		/// Receives the new active level index, which may be -1 after Update finds no levels.
		/// </summary>
		public delegate void ActiveLevelChangedEventHandler(int activeLevel);

		/// <summary>
		/// Holds drag state for one solution. Reset runs in the constructor and whenever IsStarted
		/// flips, so each drag begins with a cleared target, a Move effect and no drop allowed.
		/// </summary>
		internal class DragDropOperationSupport
		{
			private TerritoryDesignSolution _solution;
			private bool _isStarted = false;
			private TerritoryProperties _DropTargetTerritory;
			private Object _DropTargetTerritoryLockObject = new Object();

			public DragDropOperationSupport(TerritoryDesignSolution solution)
			{
				this._solution = solution;

				Reset();
			}

			public void Reset()
			{
				this.UpdateDragOperationTask = Task.CompletedTask;
				this.DragOverEffect = DragDropEffects.Move;
				this.IsDragOverTerritory = true;
				this.IsDropAllowed = false;
				this.IsDragOverTDControls = false;

				// The sentinel PrimaryOID makes the next UpdateForNewDragOverTerritory call see a
				// change for any hovered territory that carries a different OID.
				TerritoryProperties destTerr = new TerritoryProperties();
				destTerr.PrimaryOID = Int32.MinValue;
				// While a drag runs, the property setter is used so that listeners and the
				// highlight also see the cleared target.
				if (this.IsStarted)
				{
					this.DropTargetTerritory = destTerr;
				}
				else
				{
					// IsStarted == true will publish this event, and we got two events. Skip one here.
					this._DropTargetTerritory = destTerr;
				}
			}
			public bool IsStarted
			{
				get
				{
					return this._isStarted;
				}
				// Reset runs before the new flag is stored. When a drag stops (true to false),
				// Reset still sees IsStarted as true and publishes the cleared target; when a drag
				// starts, it writes the field silently.
				set
				{
					if (this._isStarted != value)
					{
						Reset();
					}
					this._isStarted = value;
				}
			}

			/// <summary>
			/// Static, so every solution's drag helper sends its highlight requests through this
			/// one invoker rather than straight to the UI thread.
			/// </summary>
			static DelayedInvokerEx _highLightInvoker = new DelayedInvokerEx(100);
			internal TerritoryProperties DropTargetTerritory
			{
				get
				{
					lock (_DropTargetTerritoryLockObject)
					{
						return _DropTargetTerritory;
					}
				}
				// The field is swapped under the lock and the OIDs are compared outside it. Only a
				// changed OID queues a UI-thread highlight and raises DropTargetChanged.
				// Exceptions from either are swallowed, so a failing listener does not end the
				// drag.
				set
				{
					int oldDestTerrPropertyPrimaryOID = -1;
					lock (_DropTargetTerritoryLockObject)
					{
						oldDestTerrPropertyPrimaryOID = this._DropTargetTerritory.PrimaryOID;
						this._DropTargetTerritory = value;
					}
					try
					{
						if (oldDestTerrPropertyPrimaryOID != this._DropTargetTerritory.PrimaryOID)
						{
							_highLightInvoker.Invoke(new System.Action(() =>
							{
								ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(new System.Action(() =>
									{
										this._solution.HighlightSelectedTerritory(this._DropTargetTerritory.PrimaryOID, this.DropTargetTerritoryHColor);
									}));
							}));

							this._solution.DropTargetChanged?.Invoke(this._DropTargetTerritory);
						}
					}
					catch
					{
					}
				}
			}

			/// <summary>
			/// Drop state is recomputed only when the hovered OID differs from the current target.
			/// Over a territory with an ID, the drop is refused and shown grey when no selected
			/// feature has a different ParentID. For example, parents A, A over A are refused,
			/// while A, B over A are allowed. Over a feature without an ID, the drop is refused
			/// when no selected feature has a parent. An empty selection makes Any false, so it is
			/// refused in both cases.
			/// </summary>
			internal async Task UpdateForNewDragOverTerritory(Task<IReadOnlyList<TerritoryProperties>> selectedBaseFeatures, TerritoryProperties dragOverTerr)
			{
				if (this.DropTargetTerritory.PrimaryOID != dragOverTerr.PrimaryOID)
				{
					bool isDropAllowed = true;
					// The default highlight is black with alpha 60; the refused case switches to
					// light grey with the same alpha.
					CIMColor clr = CIMColor.CreateRGBColor(0, 0, 0, 60);
					if (!Helpers.IsObjectNullOrEmpty(dragOverTerr.ID))
					{
						if (!(await selectedBaseFeatures).Any(ti => !ti.ParentID.Equals(dragOverTerr.ID)))
						{
							isDropAllowed = false;
							clr = CIMColor.CreateRGBColor(210, 210, 210, 60);
						}
					}
					else if (Helpers.IsObjectNullOrEmpty(dragOverTerr.ID))
					{
						if (!(await selectedBaseFeatures).Any(ti => !Helpers.IsObjectNullOrEmpty(ti.ParentID)))
						{
							isDropAllowed = false;
						}
					}
					this.IsDropAllowed = isDropAllowed;
					// A negative OID, such as the Int32.MinValue set by Reset, means the cursor is
					// not over a territory.
					this.IsDragOverTerritory = (dragOverTerr.PrimaryOID >= 0) ? true : false;
					this.DragOverEffect = isDropAllowed ? DragDropEffects.Move : DragDropEffects.None;
					this.DropTargetTerritoryHColor = clr;

					// The target is published, and so highlighted, only while the cursor is over
					// the syritro controls. Elsewhere only the drop flags are updated.
					if (this.IsDragOverTDControls)
					{
						this.DropTargetTerritory = dragOverTerr;
					}
				}
			}
			/// <summary>
			/// Reset sets this to a completed task, so awaiting it before the first update returns
			/// at once.
			/// </summary>
			internal Task UpdateDragOperationTask { get; set; }
			public DragDropEffects DragOverEffect { get; set; }
			public bool IsDragOverTerritory { get; set; }
			public bool IsDropAllowed { get; set; }
			public bool IsDragOverTDControls { get; set; }
			internal CIMColor DropTargetTerritoryHColor { get; set; }
		}

		internal delegate void DropTargetTerritoryChangedEventHandler(TerritoryProperties dropTargetTerritory);
		#endregion
		internal event DropTargetTerritoryChangedEventHandler DropTargetChanged;
		public event ActiveLevelChangedEventHandler ActiveLevelChanged;

		// for Drag Drop
		internal int ActiveSelectionLevel
		{
			// This is the level one below the active one, clamped at zero. For example, active 2
			// gives 1, and active 0 or -1 gives 0. GetBaseLevelLayer computes the same index.
			get
			{
				int level = ActiveLevel - 1;
				return level < 0 ? 0 : level;
			}
		}
		/// <summary>
		/// -1 means no level is chosen. Update can also set it to -1 when the reloaded list is
		/// empty, since Count - 1 is then -1.
		/// </summary>
		int _activeLevel = -1;
		/// <summary>
		/// One lock guards both _activeLevel and _levelsList, so Update can reload the list and
		/// clamp the index in one step.
		/// </summary>
		Object _LevelsLockObject = new Object();

		public TerritoryDesignSolution(string datasource, string layerURI, int id)
		{
			Datasource = datasource;
			SolutionLayerURI = layerURI;
			ID = id;
			// Only an absolute URI counts as a service datasource. Anything else, such as a file
			// path, marks the solution as local.
			IsLocal = !Uri.IsWellFormedUriString(datasource, UriKind.Absolute);

			DragDropOperation = new DragDropOperationSupport(this);
		}
		/// <summary>
		/// The finalizer releases the highlight overlay and cached layer through Cleanup.
		/// </summary>
		~TerritoryDesignSolution()
		{
			Cleanup();
		}
		internal string Datasource { get; private set; }
		internal string SolutionLayerURI { get; private set; }
		internal int ID { get; private set; }
		internal bool IsLocal { get; private set; }
		internal int ActiveLevel
		{
			get
			{
				lock (_LevelsLockObject)
				{
					return _activeLevel;
				}
			}
			// The new value is stored under the lock, but the event and Cleanup run outside it.
			// Cleanup drops the cached layer and overlay of the old level, so
			// HighlightSelectedTerritory resolves the new level's layer. An exception thrown by a
			// handler is swallowed and also skips Cleanup.
			set
			{
				int oldActiveLevel = -1;
				lock (_LevelsLockObject)
				{
					oldActiveLevel = this._activeLevel;
					this._activeLevel = value;
				}
				try
				{
					if (oldActiveLevel != this._activeLevel)
					{
						this.ActiveLevelChanged?.Invoke(this._activeLevel);
						Cleanup();
					}
				}
				catch
				{
					// skip event. OK
				}
			}
		}
		internal DragDropOperationSupport DragDropOperation { get; set; }

		List<int> _levelsList;
		/// <summary>
		/// The list is loaded on first read under the lock. The same list object is returned until
		/// Update replaces it.
		/// </summary>
		internal List<int> Levels
		{
			get
			{
				lock (_LevelsLockObject)
				{
					if (this._levelsList == null)
					{
						_UpdateLevels();
					}
					return _levelsList;
				}
			}
		}
		internal bool IsEqualDatasource(TerritoryDesignSolution other)
		{
			return IsEqualDatasource(other?.Datasource);
		}
		/// <summary>
		/// The comparison is ordinal and ignores case. A null other (passed as null) matches only
		/// when this Datasource is also null.
		/// </summary>
		internal bool IsEqualDatasource(string datasource)
		{
			return string.Equals(this.Datasource, datasource, StringComparison.OrdinalIgnoreCase);
		}
		/// <summary>
		/// Reloads the levels and clamps the active index when it now points past the end. For
		/// example, active 3 with two levels left becomes 1. The field is written directly, so
		/// Cleanup does not run and the change event is raised here by hand, after
		/// TDSolutionChangedEvent.
		/// </summary>
		internal void Update()
		{
			bool levelChanged = false;
			lock (_LevelsLockObject)
			{
				_UpdateLevels();
				if (this._activeLevel >= this._levelsList.Count)
				{
					this._activeLevel = this._levelsList.Count - 1;
					levelChanged = true;
				}
			}
			try
			{
				ArcGIS.Desktop.TerritoryDesign.Events.TDSolutionChangedEvent.Publish(new ArcGIS.Desktop.TerritoryDesign.Events.TDSolutionChangedEventArgs(this));
				if (levelChanged)
				{
					this.ActiveLevelChanged?.Invoke(this._activeLevel);
				}
			}
			catch
			{
				// skip event. OK
			}
		}
		/// <summary>
		/// The module rebuilds the solution layer inside DiscardActionUndoOperations, and the
		/// levels are reloaded only when it reports success.
		/// </summary>
		internal void UpdateLayer()
		{
			Helpers.DiscardActionUndoOperations(null/*itemsToRestoreSelections*/, new System.Action(() =>
			{
				if (TerritoryDesignModule.Instance.UpdateSolutionLayer(this.SolutionLayerURI))
				{
					this.Update();
				}
			}));
		}
		/// <summary>
		/// Returns null when no level is active, when the lookup throws, or when the layer found is
		/// not a feature layer. It uses the level one below the active one.
		/// </summary>
		internal FeatureLayer GetBaseLevelLayer(ServiceContracts.ETDTerritoryLayerType layerType)
		{
			Layer layer = null;
			try
			{
				if (ActiveLevel < 0)
				{
					return null;
				}
				int level = this.ActiveLevel - 1;
				level = (level < 0) ? 0 : level;
				layer = GetLevelLayer(layerType, level);
			}
			catch
			{
				// skip event. OK
			}
			return layer as FeatureLayer;
		}
		/// <summary>
		/// The level argument is an index into Levels, not a level ID. The solution layer is found
		/// by ID alone, and the levels layer needs no index (levelID -1). Any other type returns
		/// null for an index outside Levels, or when no layer in the solution's tree has a matching
		/// datasource.
		/// </summary>
		internal Layer GetLevelLayer(ServiceContracts.ETDTerritoryLayerType layerType, int level = -1)
		{
			var internalMappingModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
			Layer layer = null;
			if (layerType == ServiceContracts.ETDTerritoryLayerType.esriTDSolutionLayer)
			{
				layer = internalMappingModule?.GetLayer(this.ID);
			}
			else
			{
				string datasource = null;
				if (layerType == ServiceContracts.ETDTerritoryLayerType.esriTDLevelsLayer)
				{
					datasource = TerritoryDesignModule.Instance.GetLevelLayerDatasource(this.Datasource, layerType, -1/*levelID*/, Progressor.None);
				}
				else if (level >= 0 && level < this.Levels.Count)
				{
					datasource = TerritoryDesignModule.Instance.GetLevelLayerDatasource(this.Datasource, layerType, this.Levels[level], Progressor.None);
				}
				if (!string.IsNullOrEmpty(datasource))
				{
					var mapMember = internalMappingModule?.GetLayer(this.ID);
					if (mapMember != null)
					{
						layer = _FindLayerByDatasource(mapMember as ILayerContainer, datasource);
					}
				}
			}
			return layer;
		}
		internal TerritoryProperties[] GetLevelTerritoryProperties(int level, IReadOnlyList<int> territoryOIDs = null)
		{
			// The level index is turned into a level ID through Levels; an out-of-range index
			// throws from the list indexer.
			return TerritoryDesignModule.Instance.GetLevelTerritoryProperties(this.Datasource, this.Levels[level], 362143, territoryOIDs, Progressor.None);
		}
		internal void SetLevelTerritoryProperties(int level, TerritoryProperties[] territoryProperties, int nPropsToSet)
		{
			TerritoryDesignModule.Instance.SetLevelTerritoryProperties(this.Datasource, this.Levels[level], territoryProperties, nPropsToSet, Progressor.None);
		}
		internal void RestoreLevelSolution(int baseLevelID, int terrLevelID,
									IReadOnlyList<TerritoryProperties> baseTerrProps, int basePropsToSet,
									IReadOnlyList<TerritoryProperties> terrPropsToUpdate, int terrPropsToUpdateToUse,
									IReadOnlyList<TerritoryProperties> terrPropsToCreate, int terrPropsToCreateToUse,
									IReadOnlyList<object> terrIDsToDelete)
		{
			TerritoryDesignModule.Instance.RestoreLevelSolution(this.Datasource, baseLevelID, terrLevelID, baseTerrProps, basePropsToSet, terrPropsToUpdate, terrPropsToUpdateToUse, terrPropsToCreate, terrPropsToCreateToUse, terrIDsToDelete, Progressor.None);
		}

		internal TerritoryProperties[] GetAdjacentTerritoryProperties(int level, IReadOnlyList<int> territoryOIDs)
		{
			// Get adjacent territories list
			TerritoryProperties[] adjList = TerritoryDesignModule.Instance.GetAdjacentTerritoryProperties(this.Datasource, this.Levels[level], territoryOIDs, Progressor.None);

			return adjList;
		}
		internal void GetTerritoryVariableValues(object TerrID, int terrLevel, IReadOnlyList<int> territoryOIDs,
			string[] variableFieldNames, bool calcCurrentValues, bool calcTransferIn, bool calcTransferOut,
			bool calcAssign, bool calcUnassign, out double[] currentValues, out double[] transferInValues,
			out double[] transferOutValues, out double[] assignValues, out double[] unassignValues,
			out int inCnt, out int outCnt)
		{
			TerritoryDesignModule.Instance.GetTerritoryVariableValues(this.Datasource, TerrID, this.Levels[terrLevel],
									territoryOIDs, variableFieldNames, calcCurrentValues, calcTransferIn, calcTransferOut,
									calcAssign, calcUnassign, out currentValues, out transferInValues, out transferOutValues,
									out assignValues, out unassignValues, out inCnt, out outCnt);
		}
		/// <summary>
		/// Returns true only for a feature layer with at least one selected feature.
		/// </summary>
		internal bool HasSelection(int levelIndex, ServiceContracts.ETDTerritoryLayerType layerType)
		{
			Layer layer = GetLevelLayer(layerType, levelIndex);
			if (layer is FeatureLayer basePolygonLayer && basePolygonLayer.SelectedCount > 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns null rather than an empty list when there is no selection or the selection
		/// yields no IDs. The long object IDs are cast to int.
		/// </summary>
		internal IReadOnlyList<int> GetLevelSelectedOIDs(int levelIndex, ServiceContracts.ETDTerritoryLayerType layerType)
		{
			Layer layer = GetLevelLayer(layerType, levelIndex);
			IReadOnlyList<int> selectedOIDs = null;
			if (layer is FeatureLayer basePolygonLayer && basePolygonLayer.SelectedCount > 0)
			{
				using (var selection = basePolygonLayer.GetSelection())
				{
					selectedOIDs = selection?.GetObjectIDs()?.Select(oid => { return (int)oid; }).ToList();
				}
				if (selectedOIDs != null && selectedOIDs.Count == 0)
				{
					selectedOIDs = null;
				}
			}
			return selectedOIDs;
		}
		/// <summary>
		/// Collects the levels layer once, then four layer types for every level from
		/// startingLevelIndex on. It clears the feature cache on the queued thread for the layers
		/// flagged by _CollectLayerInfoToUpdate and notifies the mapping module for all collected
		/// layers. It then invalidates each layer in the active view and, when data changed,
		/// publishes a property-changed event on the UI thread. It returns early without a mapping
		/// module, project or active map view.
		/// </summary>
		internal async Task UpdateMapLayersAsync(int startingLevelIndex, bool dataUpdated)
		{
			if (startingLevelIndex < 0)
			{
				startingLevelIndex = 0;
			}

			ArcGIS.Desktop.Mapping.MappingModule mapModule = ArcGIS.Desktop.Mapping.MappingModule.Current;
			MapViewInternal activeMapView = ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal;
			var project = ArcGIS.Desktop.Core.Project.Current;
			if (mapModule == null || project == null || activeMapView == null)
			{
				return;
			}

			var layerIDs = new List<int>();
			var layerURIs = new List<string>();
			var layerURIsCached = new List<string>();
			var mapURIs = new List<string>();
			var layers = new List<ArcGIS.Desktop.Mapping.Layer>();
			_CollectLayerInfoToUpdate(-1, ServiceContracts.ETDTerritoryLayerType.esriTDLevelsLayer, layerIDs, layerURIs, mapURIs, layerURIsCached, layers);
			for (int i = startingLevelIndex; i < this.Levels.Count; i++)
			{
				_CollectLayerInfoToUpdate(i, ServiceContracts.ETDTerritoryLayerType.esriTDTerritoryCentersLayer, layerIDs, layerURIs, mapURIs, layerURIsCached, layers);
				_CollectLayerInfoToUpdate(i, ServiceContracts.ETDTerritoryLayerType.esriTDTerritoryBoundariesLayer, layerIDs, layerURIs, mapURIs, layerURIsCached, layers);
				_CollectLayerInfoToUpdate(i, ServiceContracts.ETDTerritoryLayerType.esriTDTerritoryPolygonClusterLayer, layerIDs, layerURIs, mapURIs, layerURIsCached, layers);
				_CollectLayerInfoToUpdate(i, ServiceContracts.ETDTerritoryLayerType.esriTDTerritoryPointClusterLayer, layerIDs, layerURIs, mapURIs, layerURIsCached, layers);
			}

			if (layerURIsCached.Count > 0)
			{
				await QueuedTask.Run(() =>
				{
					mapModule.MapAuthoringService?.ClearFeatureCache(project.GetID(), layerURIsCached.ToArray());
				});
			}
			if (layerURIs.Count > 0)
			{
				await mapModule.LayerUpdatedAsync(project.GetID(), mapURIs.ToArray(), layerURIs.ToArray(), Progressor.None);
			}
			foreach (int layerID in layerIDs)
			{
				MappingModule.ActiveMapViewInternal?.InvalidateLayer(layerID);
			}
			if (dataUpdated)
			{
				// One DataSource hint per layer, because the event pairs hints and layers by
				// position.
				var hints = new List<MapMemberEventHint>();
				for (int i = 0; i < layers.Count; i++)
				{
					hints.Add(MapMemberEventHint.DataSource);
				}
				ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
				{
					MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(hints, layers));
				});
			}
		}
		internal string GetLevelName(int levelID)
		{
			return TerritoryDesignModule.Instance.GetSolutionLevelName(this.Datasource, levelID, Progressor.None);
		}
		internal seldaRex.ITDLevelBasicOptions GetLevelBasicOptions(int levelID)
		{
			return TerritoryDesignModule.Instance.GetSolutionLevelBasicOptions(this.Datasource, levelID, Progressor.None);
		}
		internal void SetLevelBasicOptions(int levelID, seldaRex.ITDLevelBasicOptions basicOptions)
		{
			TerritoryDesignModule.Instance.SetSolutionLevelBasicOptions(this.Datasource, levelID, basicOptions, Progressor.None);
		}
		internal seldaRex.ITDDistanceSolverSettings GetLevelDistanceSolverSettings(int levelID)
		{
			return TerritoryDesignModule.Instance.GetSolutionLevelDistanceSolverSettings(this.Datasource, levelID, Progressor.None);
		}
		internal void SetLevelDistanceSolverSettings(int levelID, seldaRex.ITDDistanceSolverSettings settings)
		{
			TerritoryDesignModule.Instance.SetSolutionLevelDistanceSolverSettings(this.Datasource, levelID, settings, Progressor.None);
		}
		internal seldaRex.ITDLevelVariables GetLevelVariables(int levelID)
		{
			return TerritoryDesignModule.Instance.GetSolutionLevelVariables(this.Datasource, levelID, Progressor.None);
		}
		internal void DeleteLevelVariables(int levelID, string[] variableFieldNames)
		{
			TerritoryDesignModule.Instance.DeleteSolutionLevelVariables(this.Datasource, levelID, variableFieldNames, Progressor.None);
		}
		internal void DeleteLevelClass(int levelID, ServiceContracts.ETDTerritoryLayerType classType)
		{
			TerritoryDesignModule.Instance.DeleteSolutionLevelClass(this.Datasource, levelID, classType, Progressor.None);
		}
		internal TDFieldInfo[] GetLevelChartFields(int levelID, out string keyField, out string labaelField)
		{
			return TerritoryDesignModule.Instance.GetLevelChartFields(this.Datasource, levelID, out keyField, out labaelField, Progressor.None);
		}
		/// <summary>
		/// TerritoryCreatedEvent is published only when the module returns a new ID.
		/// </summary>
		internal object CreateTerritory(IReadOnlyList<int> territoryOIDs, int territoryLevelID,
								ServiceContracts.ETDTerritoryLayerType territoryLayerType, string territoryName)
		{
			object newID = TerritoryDesignModule.Instance.CreateTerritory(this.Datasource, territoryOIDs, territoryLevelID,
										territoryLayerType, new TerritoryProperties()
										{
											Name = territoryName
										}, Progressor.None);
			if (newID != null)
			{
				ArcGIS.Desktop.TerritoryDesign.Events.TerritoryCreatedEvent.Publish(new ArcGIS.Desktop.TerritoryDesign.Events.TDSolutionChangedEventArgs(this));
			}
			return newID;
		}
		internal int[] CreateTerritories(int territoryLevelID, IReadOnlyList<TerritoryProperties> terrPropsToCreate, int terrPropsToCreateToUse)
		{
			int[] newIDs = TerritoryDesignModule.Instance.CreateTerritories(this.Datasource, territoryLevelID, terrPropsToCreate, terrPropsToCreateToUse, Progressor.None);
			if (newIDs != null)
			{
				ArcGIS.Desktop.TerritoryDesign.Events.TerritoryCreatedEvent.Publish(new ArcGIS.Desktop.TerritoryDesign.Events.TDSolutionChangedEventArgs(this));
			}
			return newIDs;
		}
		internal void DeleteTerritories(IReadOnlyList<object> territoryIDs, int territoryLevelID)
		{
			TerritoryDesignModule.Instance.DeleteTerritories(this.Datasource, territoryIDs, territoryLevelID, Progressor.None);
		}
		internal void DeleteParentTerritories(IReadOnlyList<int> territoryOIDs, int territoryLevelID,
											ServiceContracts.ETDTerritoryLayerType territoryLayerType)
		{
			TerritoryDesignModule.Instance.DeleteParentTerritories(this.Datasource, territoryOIDs, territoryLevelID, territoryLayerType, Progressor.None);
		}
		internal void RenameTerritory(object terrID, int terrLevelID, string newTerritoryName)
		{
			TerritoryDesignModule.Instance.RenameTerritory(this.Datasource, terrID, terrLevelID, newTerritoryName);
		}
		internal void SetLockToTerritory(IReadOnlyList<object> territoryIDs, int territoryLevelID, bool applyToCenter, bool locked)
		{
			TerritoryDesignModule.Instance.SetLockToTerritory(this.Datasource, territoryIDs, territoryLevelID, applyToCenter, locked, Progressor.None);
		}
		internal void SetLockToTerritoryWithOIDs(IReadOnlyList<int> territoryOIDs, int territoryLevelID,
												ServiceContracts.ETDTerritoryLayerType territoryLayerType, bool applyToCenter, bool locked)
		{
			TerritoryDesignModule.Instance.SetLockToTerritoryWithOIDs(this.Datasource, territoryOIDs, territoryLevelID, territoryLayerType, applyToCenter, locked, Progressor.None);
		}
		internal void SetLockToParentTerritory(IReadOnlyList<int> territoryOIDs, int territoryLevelID,
											ServiceContracts.ETDTerritoryLayerType territoryLayerType, bool applyToCenter, bool locked)
		{
			TerritoryDesignModule.Instance.SetLockToParentTerritory(this.Datasource, territoryOIDs, territoryLevelID, territoryLayerType, applyToCenter, locked, Progressor.None);
		}
		/// <summary>
		/// TerritoriesReassignedEvent is published after each reassign call, carrying the OIDs,
		/// level and destination.
		/// </summary>
		internal void ReassignTerritories(IReadOnlyList<int> territoryOIDs, int territoryLevelID,
									ServiceContracts.ETDTerritoryLayerType territoryLayerType, object destTerrID)
		{
			TerritoryDesignModule.Instance.ReassignTerritories(this.Datasource, territoryOIDs, territoryLevelID, territoryLayerType, destTerrID, Progressor.None);
			ArcGIS.Desktop.TerritoryDesign.Events.TerritoriesReassignedEvent.Publish(new ArcGIS.Desktop.TerritoryDesign.Events.TDTerritoriesReassignedEventArgs(this, territoryOIDs, territoryLevelID, destTerrID));
		}
		/// <summary>
		/// Returns a placeholder with PrimaryOID -1 when the OID is negative, when the lookup does
		/// not return exactly one result, or when it throws. _activeLevel is read without the lock
		/// and used as an index into Levels.
		/// </summary>
		internal TerritoryProperties GetTerritoryProperties(int primaryOID)
		{
			TerritoryProperties tp = new TerritoryProperties()
			{
				PrimaryOID = -1
			};
			try
			{
				TerritoryDesignModel.HandlePermissionError(() =>
				{
					if (primaryOID >= 0)
					{
						TerritoryProperties[] props = this.GetLevelTerritoryProperties(this._activeLevel, new List<int> { primaryOID });
						if (props != null && props.Count() == 1)
						{
							tp = props[0];
						}
					}
				});
			}
			catch
			{
				// skip it; OK
			}
			return tp;
		}
		/// <summary>
		/// Callers must hold _LevelsLockObject; both Levels and Update do.
		/// </summary>
		void _UpdateLevels()
		{
			this._levelsList = new List<int>(TerritoryDesignModule.Instance.GetSolutionLevels(this.Datasource, Progressor.None));
		}

		/// <summary>
		/// For each layer found, appends one entry to each of the five lists in the same order, so
		/// UpdateMapLayersAsync can pass them as parallel arrays. Layers that are not internal map
		/// members are skipped.
		/// </summary>
		void _CollectLayerInfoToUpdate(int level, ServiceContracts.ETDTerritoryLayerType layerTypeToUpdate,
			List<int> layerIDs, List<string> layerURIs, List<string> mapURIs, List<string> layerURIsCached, List<ArcGIS.Desktop.Mapping.Layer> layers)
		{
			Layer layer = GetLevelLayer(layerTypeToUpdate, level);
			if (layer is IInternalMapMember internalLayerMember)
			{
				// SetFeatureCacheType to DisplayCacheType.Memory will also calls FeatureLayer.EnableFeatureCacheMemoryMgr, which updates map cache feathers.
				// In that process, FeatureLayerView.FLVFeatures is reset and _flvLock is acquired, if that lock is preempted for clearing cache
				// and FLVFeatures is being enumerated without lock, thread crash occurred. Thus clearFeatureCache seems OK to skip.
				// When using CIMInMemoryFeatures, you must remove these features from the cache in the map view in order to see the changes applied to existing data
				// listed as api restrictions in the SDK reference;
				// it makes me think clearFeatureCache must be called if the feature layer's data was changed;
				bool bIsInMemoryData = (layer as IInternalFeatureCacheInfo)?.FeatureClassSupportsFeatureCacheMgr ?? false;
				// Layers not held in the memory display cache, and layers whose feature class
				// supports the feature cache manager, are queued for a cache clear.
				if (layer.DisplayCacheType != DisplayCacheType.Memory || bIsInMemoryData)
				{
					layerURIsCached.Add(layer.URI);
				}
				layerURIs.Add(layer.URI);
				mapURIs.Add(layer.Map?.URI);
				layerIDs.Add(internalLayerMember.ID);
				layers.Add(layer);
			}
		}

		/// <summary>
		/// Dropping the cached layer and resetting the OID to -1 forces the next highlight to
		/// resolve the layer again and draw a new overlay.
		/// </summary>
		public void Cleanup()
		{
			_activeLayer = null;
			if (_highlightedTerr != null)
			{
				_highlightedTerr.Dispose();
				_highlightedTerr = null;
			}
			_destTerrHighlightedOID = -1;
		}
		IDisposable _highlightedTerr;
		ArcGIS.Core.CIM.CIMSymbolReference _highlightedTerrSymbol = null;
		ArcGIS.Core.CIM.CIMColor _highlightedTerrSymbolClr = null;
		ArcGIS.Desktop.Mapping.Layer _activeLayer;
		/// <summary>
		/// Runs on the queued thread and does nothing when this OID is already highlighted.
		/// Otherwise it disposes the old overlay, and a negative OID only clears. The symbol, a
		/// null fill with a 1.2-wide stroke in the given colour, is rebuilt only when the colour
		/// changes. The OID is recorded only when an overlay was created, so a failed attempt is
		/// retried on the next call.
		/// </summary>
		public void HighlightSelectedTerritory(int territoryOID, ArcGIS.Core.CIM.CIMColor color)
		{
			// need to call in background thread
			ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				try
				{
					if (this._destTerrHighlightedOID != territoryOID)
					{
						if (_highlightedTerr != null)
						{
							_highlightedTerr.Dispose();
							_highlightedTerr = null;
						}

						if (territoryOID >= 0)
						{
							if (_highlightedTerrSymbol == null || !object.Equals(this._highlightedTerrSymbolClr, color))
							{
								var ssf = new CIMSolidStroke()
								{
									Width = 1.2,
									Color = color
								};
								_highlightedTerrSymbol = new CIMSymbolReference()
								{
									Symbol = SymbolFactory.Instance.ConstructPolygonSymbol(color, SimpleFillStyle.Null, ssf)
								};
								this._highlightedTerrSymbolClr = color;
							}
							if (this._activeLayer == null)
							{
								// Resolved once per active level from the primary territory layer
								// at index _activeLevel; Cleanup clears it when the level changes.
								this._activeLayer = GetLevelLayer(ServiceContracts.ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, this._activeLevel);
							}
							MapViewInternal mapview = (FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule)?.ActiveMapView;
							this._highlightedTerr = mapview?.ToMapView().AddOverlay(this._activeLayer, territoryOID, this._highlightedTerrSymbol);
							if (this._highlightedTerr != null)
							{
								this._destTerrHighlightedOID = territoryOID;
							}
						}
						else
						{
							this._destTerrHighlightedOID = -1;
						}
					}
				}
				catch (Exception)
				{
					// skip...
				}
			});
		}
		/// <summary>
		/// -1 means no territory is highlighted.
		/// </summary>
		long _destTerrHighlightedOID = -1;

		#region Data Source Functions
		/// <summary>
		/// Depth-first search that returns the first feature layer whose connection matches,
		/// checking each layer before its sublayers. Feature dataset connections drop "DATABASE="
		/// and combine the full path with the dataset name, and the input is normalised with
		/// GetFullPath as well. Standard connections use the URL property with trailing slashes
		/// trimmed plus "/" and the dataset: a URL ending "MapServer/" with dataset "5" gives
		/// "MapServer/5". Matching ignores case, and other connection types compare an empty
		/// string.
		/// </summary>
		static Layer _FindLayerByDatasource(ILayerContainer layerContainer, string datasource)
		{
			foreach (Layer layer in layerContainer.Layers)
			{
				var pFL = layer as ArcGIS.Desktop.Mapping.FeatureLayer;
				if (pFL != null)
				{
					CIMDataConnection dataConnection = pFL.GetDataConnection();
					string ds = "";
					if (dataConnection is CIMFeatureDatasetDataConnection featDatasetDataConnection)
					{
						datasource = Path.GetFullPath(datasource);
						ds = System.IO.Path.Combine(System.IO.Path.GetFullPath(featDatasetDataConnection.WorkspaceConnectionString.Replace("DATABASE=", "")), featDatasetDataConnection.Dataset);
					}
					else
					{
						if (dataConnection is CIMStandardDataConnection standardDataConnection)
						{
							// REST Service Layer: URL=http://server/arcgis/rest/services/server/MapServer/serviceID/;VERSION=;USERNAME=;PASSWORD=;DATASET=datasetName 
							ds = Internal.Models.Utilities.Util.GetPropertyValueFromConnectionString(standardDataConnection.WorkspaceConnectionString, _URLToken).TrimEnd('/') + '/' + standardDataConnection.Dataset;
						}
					}
					if (string.Compare(ds, datasource, true) == 0)
					{
						return layer;
					}
				}
				// Group layers are searched after their own connection check, so a matching
				// sublayer anywhere in the tree is found.
				if (layer is ILayerContainer subLayerContainer)
				{
					var foundLayer = _FindLayerByDatasource(subLayerContainer, datasource);
					if (foundLayer != null)
					{
						return foundLayer;
					}
				}
			}
			return null;
		}
		#endregion
	}
}
