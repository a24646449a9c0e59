/*
 * Backs a dockable pane that lists, per geodatabase, map features and their S-100 feature and
 * information associations, which are stored as rows in the FeatureAssociations and
 * InformationAssociations feature classes. RefreshAssociationsAsync rebuilds the whole tree from
 * either the visible layers in the view extent or the map selection. While it does so it caches
 * the association tables, a GUID-to-OID map and a per-source association cache, and the add and
 * remove commands read all three. Those commands queue inserts or deletes in an EditOperation
 * whose undo and redo trigger a refresh, then patch the in-memory tree under _lockObj. Map, layer,
 * selection and edit events keep the cached selection, the active map and the destination layers
 * current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Maritime.S101;
using ArcGIS.Desktop.Maritime.Resources;

namespace ArcGIS.Desktop.Maritime.Controls
{
    /// <summary>
    /// The tree it exposes has three levels: GdbRelationships, then FeatureRelationship, then the
    /// entries of Associations. The code uses index 0 of Associations for feature associations and
    /// index 1 for information associations. IDisposable lets Dispose remove the event
    /// subscriptions made in the constructor.
    /// </summary>
    internal class AssociationManagerVM : DockPane, IDisposable
	{
		#region Fields

		/// <summary>
		/// Guards GdbRelationships and the collections nested in it. The same object is passed with
		/// the collection to EnableCollectionSynchronization, so reads by the view and writes made
		/// here from background code share this lock.
		/// </summary>
		private object _lockObj = new object();
		private ObservableCollection<GdbRelationships> _gdbRelationships;
		/// <summary>
		/// Starts as CurrentExtent, the enum's first member, until the view sets it.
		/// RefreshAssociationsAsync reads it to choose between scanning visible layers and reading
		/// the selection.
		/// </summary>
		private SelectionMethodEnum _selectionMethod;
		/// <summary>
		/// When true, refresh drops feature entries that end up with neither feature nor
		/// information associations.
		/// </summary>
		private bool _showOnlyExisting;
		/// <summary>
		/// Tested and set under _lockObj in RefreshAssociationsAsync, so a refresh requested while
		/// another is running returns at once instead of running alongside it.
		/// </summary>
		private bool _isRefreshing;

		private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

		private RelayCommand _refreshCmd;
		private RelayCommand _removeAssociationCmd;
		private RelayCommand _removeAllAssociationsCmd;
		private RelayCommand _selectCmd;
		private RelayCommand _addToSelectionCmd;
		private RelayCommand _selectAllCmd;
		private RelayCommand _zoomToCmd;
		private RelayCommand _panToCmd;
		private RelayCommand _addAssociationCmd;

		/// <summary>
		/// Backs the IsBusy override and changes only through SetBusy, so the change notification
		/// always fires.
		/// </summary>
		private bool _isBusy;
		/// <summary>
		/// Set true only after a successful add; the add and remove commands reset it to false when
		/// they start.
		/// </summary>
		private bool _addAssociationCompleted;
		private int _associationCreationCount;
		private string _associationCreatedMsg;

		// Mantian a single copy of the map selection
		private Dictionary<MapMember, List<long>> m_mapSelection;
		/// <summary>
		/// Both table caches are keyed by the geodatabase connection string and filled during
		/// refresh. The add and remove paths look tables up here instead of opening them, so they
		/// depend on an earlier refresh having found both tables for that geodatabase.
		/// </summary>
		private Dictionary<string, FeatureClass> m_setFeatureAssociationTables = new Dictionary<string, FeatureClass>();
		private Dictionary<string, FeatureClass> m_setInfoAssociationTables = new Dictionary<string, FeatureClass>();
		/// <summary>
		/// Maps a feature's global ID to the layer and object ID of each source feature found by
		/// the last refresh. It is cleared when each refresh starts. The add command uses it to
		/// locate the source feature, and the association scans use it to accept only rows whose
		/// source is listed.
		/// </summary>
		private Dictionary<Guid, Tuple<FeatureLayer, long>> m_mapFeaturesToDisplay = new Dictionary<Guid, Tuple<FeatureLayer, long>>();  //To keep track of visible feature in map
		private Map m_activeMap;
		/// <summary>
		/// Maps destination global IDs to object IDs, filled one whole feature class at a time by
		/// CacheGuidToOID. Refresh does not clear it; only Dispose does, so entries accumulate
		/// across refreshes.
		/// </summary>
		private Dictionary<Guid, long> m_mapGuidToOID = new Dictionary<Guid, long>();
		// cache of "from" feature guid=>dictionary<to feature classname, list of to guids>
		private Dictionary<string, Dictionary<Guid, Dictionary<string, HashSet<Guid>>>> m_featureAssociationCache = new Dictionary<string, Dictionary<Guid, Dictionary<string, HashSet<Guid>>>>();
		#endregion

		public AssociationManagerVM() : base()
		{
			// Synchronization must be enabled on each new collection instance, which is why
			// RefreshAssociationsAsync repeats this call after it replaces the collection.
			_gdbRelationships = new ObservableCollection<GdbRelationships>();
			_collectionBindingHelper.EnableCollectionSynchronization(_gdbRelationships, _lockObj);

			// Register event handler
			MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged, false);
			// Each subscription made here has a matching Unsubscribe in Dispose.
			LayersAddedEvent.Subscribe(OnLayersAdded, false);
			LayersRemovedEvent.Subscribe(OnLayersRemoved, false);
			ActiveMapViewChangedEvent.Subscribe(OnMapChanged, false);
			MapClosedEvent.Subscribe(OnMapClosed, false);

			EditCompletedEvent.Subscribe(OnEditCompleted, false);
		}
		#region Properties

		public ObservableCollection<GdbRelationships> GdbRelationships
		{
			get { return _gdbRelationships; }
			set
			{
				SetProperty(ref _gdbRelationships, value, () => GdbRelationships);
			}
		}

		public SelectionMethodEnum SelectionMethod
		{
			get { return _selectionMethod; }
			set
			{
				SetProperty(ref _selectionMethod, value, () => SelectionMethod);
			}
		}

		public bool ShowOnlyExistingRelationships
		{
			get { return _showOnlyExisting; }
			set
			{
				SetProperty(ref _showOnlyExisting, value, () => ShowOnlyExistingRelationships);
			}
		}

		public bool IsRefreshing
		{
			get { return _isRefreshing; }
			set
			{
				SetProperty(ref _isRefreshing, value, () => IsRefreshing);
			}
		}

		/// <summary>
		/// SetProperty raises the change for IsBusy, the read-only override below, since that
		/// property has no setter of its own.
		/// </summary>
		private void SetBusy(bool bBusy)
		{
			SetProperty(ref _isBusy, bBusy, () => IsBusy);
		}

		public override bool IsBusy => _isBusy;

		public bool AddAssociationCompleted
		{
			get { return _addAssociationCompleted; }
			set
			{
				SetProperty(ref _addAssociationCompleted, value, () => AddAssociationCompleted);
			}
		}

		public int AssociationCreationCount
		{
			get { return _associationCreationCount; }
			set
			{
				SetProperty(ref _associationCreationCount, value, () => AssociationCreationCount);
				// Setting the count also rebuilds AssociationCreatedMessage by formatting the
				// resource string with the new value. Commands that reset the count to 0 therefore
				// reset the message text too.
				string sMessage = AssociationManagerRes.CreatedAssociations;
				AssociationCreatedMessage = String.Format(sMessage, value);
			}
		}

		public string AssociationCreatedMessage
		{
			get { return _associationCreatedMsg; }
			set
			{
				SetProperty(ref _associationCreatedMsg, value, () => AssociationCreatedMessage);
			}
		}

		#endregion

		protected override async Task InitializeAsync()
		{
			// GetSelection runs on the queued task. The result is null when no map view is active,
			// and the add command's can-execute treats null as disabled.
			await base.InitializeAsync();

			// Initialize the m_mapSelection at the start because Task Manager subscribe to MapSelectionChanged event early on
			m_mapSelection = await QueuedTask.Run(() => { return MapView.Active?.Map?.GetSelection(); });
		}
		#region EventHandler

		// Event handler not on QueuedTask

		private void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
		{
			// Only stores the event's selection. The add command and its can-execute read this
			// copy instead of querying the map.
			m_mapSelection = args.Selection;
		}

		private async Task OnEditCompleted(EditCompletedEventArgs args)
		{
			// Refreshes only on undo completions, including undo of edits made outside this pane.
			// When this pane's own operations also refresh from their undo handlers, the
			// overlapping call returns early through the IsRefreshing guard.
			if (args.CompletedType == EditCompletedType.Undo)
			{
				await RefreshAssociationsAsync();
			}
		}

		private void OnMapChanged(ActiveMapViewChangedEventArgs args)
		{
			// The tree is cleared because its entries hold layers of the previous map. The
			// incoming view may be null, which leaves m_activeMap null.
			GdbRelationships?.Clear();
			m_activeMap = args.IncomingView?.Map;
		}

		private void OnMapClosed(MapClosedEventArgs args)
		{
			// Reacts only when the closed pane shows the map this pane last recorded.
			if (args.MapPane.MapView.Map == m_activeMap)
			{
				GdbRelationships?.Clear();
				m_activeMap = null;
			}
		}

		/// <summary>
		/// Works in two passes because removing from FeatureRelationships inside the foreach over
		/// it would invalidate the enumerator. Features whose own layer was removed are dropped.
		/// Associations that point into the removed layer are kept but lose DestinationMapMember,
		/// which disables Select, Add To Selection, Zoom To and Pan To for them and makes Select
		/// All skip them.
		/// </summary>
		private void OnLayersRemoved(LayerEventsArgs obj)
		{
			if (this.GdbRelationships != null)
			{
				List<Tuple<GdbRelationships, FeatureRelationship>> lisFeatureRelationshipToRemove = new List<Tuple<GdbRelationships, FeatureRelationship>>();

				// STEP 1. Build List of FeatureRelationships to remove
				foreach (FeatureLayer layerRemoved in obj.Layers.OfType<FeatureLayer>())
				{
					foreach (GdbRelationships gdbRelationship in this.GdbRelationships)
					{
						foreach (FeatureRelationship featureRelationship in gdbRelationship.FeatureRelationships)
						{
							// Remove relationship group with SourceFeatureMapMember within removed layer

							if (featureRelationship.SourceFeatureMapMember == layerRemoved)
							{
								lisFeatureRelationshipToRemove.Add(Tuple.Create(gdbRelationship, featureRelationship));
							}
							else   // Remove DestinationMapMember within a relationship group
							{
								// Delete a single feature relationship
								foreach (var assoCollection in featureRelationship.Associations)
								{
									foreach (var asso in assoCollection.Items)
									{
										if (asso.DestinationMapMember == layerRemoved)
										{
											asso.DestinationMapMember = null;
										}
									}
								}
							}
						}
					}
				}
				// STEP 2. Remove the FeatureRelationships
				if (lisFeatureRelationshipToRemove.Count > 0)
				{
					// Only the removal takes _lockObj; the scan in step 1 reads the collections
					// without it.
					lock (_lockObj)
					{
						foreach(var tuple in lisFeatureRelationshipToRemove)
						{
							tuple.Item1.FeatureRelationships.Remove(tuple.Item2);
						}
					}
				}
			}
		}

		/// <summary>
		/// Links associations whose destination class matches a newly added layer, so entries
		/// cleared by OnLayersRemoved become usable again when the layer returns. The work is
		/// queued with QueuedTask.Run and not awaited, so the handler returns before the links are
		/// set.
		/// </summary>
		private void OnLayersAdded(LayerEventsArgs obj)
		{
			if (this.GdbRelationships != null)
			{
				// According to the association table, resolve the newly added layer, associate them to the existing features.
				QueuedTask.Run(() =>
				{
					foreach (FeatureLayer layerAdded in obj.Layers.OfType<FeatureLayer>())
					{
						Dataset ds = layerAdded.GetFeatureClass() as Dataset;
						// GetName may return a qualified name. The lines below reduce it to its
						// last part, for example db.owner.ClassA becomes ClassA, before it is
						// compared with DestinationFeatureClass, which this class stores
						// unqualified.
						string shortFCName = ds.GetName();

						// Check the layer comes from the same database
						using (Datastore gdb = ds.GetDatastore())
						{
							SQLSyntax sqlSyntax = gdb.GetSQLSyntax();
							sqlSyntax.ParseTableName(shortFCName).Deconstruct(out string dbName, out string owner, out string fcName);
							shortFCName = fcName;
							string connectionString = gdb.GetConnectionString();
							foreach (GdbRelationships gdbRelationship in this.GdbRelationships)
							{
								// The connection string identifies the geodatabase. Only the first
								// GdbRelationships entry that matches is updated, and the break
								// then ends the search.
								if (gdbRelationship.ConnectionString == connectionString)
								{
									// Associate layer to the existing features
									foreach(FeatureRelationship featureRelationship in gdbRelationship.FeatureRelationships)
									{
										foreach (var assoCollection in featureRelationship.Associations)
										{
											foreach (var asso in assoCollection.Items)
											{
												if (asso.DestinationFeatureClass == shortFCName)
												{
													asso.DestinationMapMember = layerAdded;
												}
											}
										}
									}

									break;
								}
							}
						}
					}
				});
			}
		}

		#endregion

		#region Commands

		public ICommand RefreshCommand
		{
			get
			{
				// The lambda starts a refresh and returns its task without awaiting it.
				return _refreshCmd ?? (_refreshCmd = new RelayCommand(() => RefreshAssociationsAsync(), true));
			}
		}

		public ICommand RemoveAssociationCommand
		{
			get
			{
				// Dispatches on the runtime type of the tree item; any other parameter does
				// nothing. Resetting the count and the completed flag first also resets the
				// created-associations message.
				return _removeAssociationCmd ?? (_removeAssociationCmd = new RelayCommand(async (param) =>
				{
					AssociationCreationCount = 0;
					AddAssociationCompleted = false;
					if (param is InformationAssociation)
					{
						await RemoveInformationAssociationAsync(param);
					}
					else if (param is FeatureAssociation)
					{
						await RemoveFeatureAssociationAsync(param);
					}
				}, () => true, true, true));
			}
		}

		public ICommand RemoveAllAssociationsCommand
		{
			get
			{
				return _removeAllAssociationsCmd ?? (_removeAllAssociationsCmd = new RelayCommand(async (param) =>
				{
					AssociationCollection associationCollection = param as AssociationCollection;
					if (associationCollection == null)
					{
						return;
					}

					// Busy is set around the whole removal and cleared in the finally block even
					// if a removal throws.
					SetBusy(true);
					AssociationCreationCount = 0;
					AddAssociationCompleted = false;
					try
					{
						if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
						{
							await RemoveAllInformationAssociationsAsync(param);
						}
						else if (associationCollection.MemberType == AssociationCollection.AssociationType.eFeature)
						{
							await RemoveAllFeatureAssociationsAsync(param);
						}
					}
					finally
					{
						SetBusy(false);
					}
				},
					(obj) =>
					{
						// Enabled only when the collection holds at least one item of the type
						// that matches its MemberType, so an empty collection or a null parameter
						// disables the command.
						AssociationCollection associationCollection = obj as AssociationCollection;
						if (associationCollection != null)
						{
							if (associationCollection.MemberType == AssociationCollection.AssociationType.eFeature)
							{
								if (associationCollection.Items.OfType<FeatureAssociation>().Any())
								{
									return true;
								}
							}
							else if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
							{
								if (associationCollection.Items.OfType<InformationAssociation>().Any())
								{
									return true;
								}
							}
						}
						return false;
					}, true, true));
			}
		}

		public ICommand SelectCommand
		{
			get
			{
				return _selectCmd ?? (_selectCmd = new RelayCommand(async (param) =>
				{
					await QueuedTask.Run(() =>
					{
						// An association selects its destination feature and a feature
						// relationship selects its source feature. The OID starts at -1, so any
						// other parameter type reaches the early return.
						MapMember mapMemberToSelect = null;
						long oidToSelect = -1;

						if (param is AssociationBase association)
						{
							mapMemberToSelect = association.DestinationMapMember;
							oidToSelect = association.DestinationOID;
						}
						else if (param is FeatureRelationship feature)
						{
							mapMemberToSelect = feature.SourceFeatureMapMember;
							oidToSelect = feature.SourceOID;
						}

						if (mapMemberToSelect == null || oidToSelect < 0)
						{
							return;
						}

						// The cast throws InvalidCastException if the member is not a
						// FeatureLayer.
						FeatureLayer mapLayer = (FeatureLayer)mapMemberToSelect;

						// Query for feature to test it exists
						FeatureClassDefinition fcDefinition = mapLayer.GetFeatureClass().GetDefinition();
						// The query confirms the OID still exists, for example if the feature was
						// deleted after the last refresh. Only then is the selection replaced with
						// that single feature; otherwise an error box is shown.
						QueryFilter queryFilter = new QueryFilter
						{
							SubFields = fcDefinition.GetObjectIDField(),
							WhereClause = $"{fcDefinition.GetObjectIDField()} = {oidToSelect}"
						};

						using (RowCursor rowCursor = mapLayer.Search(queryFilter))
						{
							if (rowCursor != null && rowCursor.MoveNext())
							{
								// Select the feature
								MapView.Active.Map.SetSelection(new Dictionary<MapMember, List<long>>()
								{
									{mapMemberToSelect, new List<long>() { oidToSelect} }
								});
							}
							else
							{
								DialogManager.ShowMessageBox(AssociationManagerRes.FailedToFindFeature, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							}
						}
					});
				},
					(param) =>
					{
						// Check to see the DestinationMapMember is visible and the associated S100 dataset is loaded. 
						// and vice versa

						if (param is FeatureRelationship feature)
						{
							// Enabled only if the referenced layer is in the active map's
							// flattened layer list and is visible. A null member never matches.
							// With no active view the null-conditional chain yields null, so the
							// result is false.
							Layer foundLayer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == feature.SourceFeatureMapMember).FirstOrDefault();
							if (foundLayer == null)
							{
								return false;
							}

							return foundLayer.IsVisible;
						}
						else if (param is AssociationBase association)
						{
							Layer foundLayer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
							if (foundLayer == null)
							{
								return false;
							}

							return foundLayer.IsVisible;
						}

						return false;
					}, true, true));
			}
		}

		public ICommand AddToSelectionCommand
		{
			get
			{
				// Uses the same lookup and existence check as SelectCommand, but adds the feature
				// to the current selection with SelectionCombinationMethod.Add instead of
				// replacing it.
				return _addToSelectionCmd ?? (_addToSelectionCmd = new RelayCommand(async (param) =>
				{
					await QueuedTask.Run(() =>
					{
						MapMember mapMemberToSelect = null;
						long oidToSelect = -1;

						if (param is AssociationBase association)
						{
							mapMemberToSelect = association.DestinationMapMember;
							oidToSelect = association.DestinationOID;
						}
						else if (param is FeatureRelationship feature)
						{
							mapMemberToSelect = feature.SourceFeatureMapMember;
							oidToSelect = feature.SourceOID;
						}

						if (mapMemberToSelect == null || oidToSelect < 0)
						{
							return;
						}

						FeatureLayer mapLayer = (FeatureLayer)mapMemberToSelect;

						// Query for feature to test it exists
						FeatureClassDefinition fcDefinition = mapLayer.GetFeatureClass().GetDefinition();
						QueryFilter queryFilter = new QueryFilter
						{
							SubFields = fcDefinition.GetObjectIDField(),
							WhereClause = $"{fcDefinition.GetObjectIDField()} = {oidToSelect}"
						};

						using (RowCursor rowCursor = mapLayer.Search(queryFilter))
						{
							if (rowCursor != null && rowCursor.MoveNext())
							{
								// Select the feature. Shift+click.
								MapView.Active.Map.SetSelection(new Dictionary<MapMember, List<long>>()
								{
									{mapMemberToSelect, new List<long>() { oidToSelect} }
								}, SelectionCombinationMethod.Add);
							}
							else
							{
								DialogManager.ShowMessageBox(AssociationManagerRes.FailedToFindFeature, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							}
						}
					});
				},
					(param) =>
					{
						// Check to see the DestinationMapMember is visible and the associated S100 dataset is loaded. 
						// and vice versa

						if (param is FeatureRelationship feature)
						{
							// Uses the same visibility test as SelectCommand's can-execute.
							Layer foundLayer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == feature.SourceFeatureMapMember).FirstOrDefault();
							if (foundLayer == null)
							{
								return false;
							}

							return foundLayer.IsVisible;
						}
						else if (param is AssociationBase association)
						{
							Layer foundLayer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
							if (foundLayer == null)
							{
								return false;
							}

							return foundLayer.IsVisible;
						}

						return false;
					}, true, true));
			}
		}

		public ICommand SelectAllCommand
		{
			get
			{
				// The selection is cleared once, then each item with a known destination layer is
				// added with its own SetSelection call. Unlike SelectCommand, the OIDs are not
				// checked to exist first.
				return _selectAllCmd ?? (_selectAllCmd = new RelayCommand(async (param) =>
				{
					if (param is AssociationCollection associationCollection)
					{
						await QueuedTask.Run(() =>
						{
							MapView.Active.Map.ClearSelection();

							foreach (var item in associationCollection.Items)
							{
								if (item is AssociationBase association && association.DestinationMapMember != null)
								{
									MapView.Active.Map.SetSelection(new Dictionary<MapMember, List<long>>()
									{
										{association.DestinationMapMember, new List<long>() { association.DestinationOID} }
									}, SelectionCombinationMethod.Add);
								}
							}
						});
					}
				},
					(param) =>
					{
						AssociationCollection associationCollection = param as AssociationCollection;
						if (associationCollection != null)
						{
							// Enabled as soon as one destination layer is present and visible. The
							// execute path adds every item whose layer is still known, including
							// hidden ones.
							foreach (var item in associationCollection.Items)
							{
								if (item is AssociationBase association)
								{
									Layer foundLayer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
									if (foundLayer != null)
									{
										if (foundLayer.IsVisible)
										{
											return true;
										}
									}
								}
							}
						}

						return false;
					}, true, true));
			}
		}

		public ICommand ZoomToCommand
		{
			get
			{
				return _zoomToCmd ?? (_zoomToCmd = new RelayCommand(async (param) =>
				{
					await QueuedTask.Run(() =>
					{
						MapMember mapMemberToSelect = null;
						long oidToSelect = -1;

						if (param is AssociationBase association)
						{
							mapMemberToSelect = association.DestinationMapMember;
							oidToSelect = association.DestinationOID;
						}
						else if (param is FeatureRelationship feature)
						{
							mapMemberToSelect = feature.SourceFeatureMapMember;
							oidToSelect = feature.SourceOID;
						}

						if (mapMemberToSelect == null || oidToSelect < 0)
						{
							return;
						}

						FeatureLayer mapLayer = (FeatureLayer)mapMemberToSelect;

						// Query for feature to zoom to
						FeatureClassDefinition fcDefinition = mapLayer.GetFeatureClass().GetDefinition();
						// The shape field is requested as well, because the geometry is needed to
						// find the feature's centre.
						QueryFilter queryFilter = new QueryFilter
						{
							SubFields = fcDefinition.GetObjectIDField() + ", " + fcDefinition.GetShapeField(),
							WhereClause = $"{fcDefinition.GetObjectIDField()} = {oidToSelect}"
						};

						using (RowCursor rowCursor = mapLayer.Search(queryFilter))
						{
							if (rowCursor != null && rowCursor.MoveNext())
							{
								using (Row row = rowCursor.Current)
								{
									// Zoom to the feature.
									Geometry geometry = row[fcDefinition.GetShapeField()] as Geometry;
									// Only the feature's extent is used, so a point feature's
									// zero-sized extent still gives its own location as the
									// centre.
									Envelope envGeo = geometry.Extent;
									// The centre of the extent: for XMin 100 and XMax 300 the X is
									// 100 + 200 / 2 = 200, and Y is found the same way.
									var centerPointGeo = MapPointBuilder.CreateMapPoint(envGeo.XMin + (envGeo.XMax - envGeo.XMin) / 2.0, envGeo.YMin + (envGeo.YMax - envGeo.YMin) / 2.0, geometry.SpatialReference);

									// Query for the envelope by using the current envelope with a modified center
									Envelope newEnvelope = MapView.Active.Extent.Expand(0.25, 0.25, true);
									// The envelope above is the current view extent scaled by
									// 0.25, because asRatio is true. A view 4000 units wide
									// becomes 1000 wide, a fourfold zoom-in. It is then re-centred
									// on the feature before a 500 ms animated ZoomTo.
									newEnvelope = newEnvelope.CenterAt(centerPointGeo.X, centerPointGeo.Y);
									MapView.Active.ZoomTo(newEnvelope, new TimeSpan(0, 0, 0, 0, 500), false);
								}
							}
							else
							{
								DialogManager.ShowMessageBox(AssociationManagerRes.FailedToFindFeature, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							}
						}
					});
				},
					(param) =>
					{
						// Check to see the DestinationMapMember is visible and the associated S100 dataset is loaded. 
						// and vice versa

						if (param is FeatureRelationship feature)
						{
							Layer foundLayer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == feature.SourceFeatureMapMember).FirstOrDefault();
							if (foundLayer == null)
							{
								return false;
							}

							return foundLayer.IsVisible;
						}
						else if (param is AssociationBase association)
						{
							Layer foundLayer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
							if (foundLayer == null)
							{
								return false;
							}

							return foundLayer.IsVisible;
						}

						return false;
					}, true, true));
			}
		}

		public ICommand PanToCommand
		{
			get
			{
				// Uses the same lookup and centre calculation as ZoomToCommand, but the view keeps
				// its current size and is only re-centred.
				return _panToCmd ?? (_panToCmd = new RelayCommand(async (param) =>
				{
					await QueuedTask.Run(() =>
					{
						MapMember mapMemberToSelect = null;
						long oidToSelect = -1;

						if (param is AssociationBase association)
						{
							mapMemberToSelect = association.DestinationMapMember;
							oidToSelect = association.DestinationOID;
						}
						else if (param is FeatureRelationship feature)
						{
							mapMemberToSelect = feature.SourceFeatureMapMember;
							oidToSelect = feature.SourceOID;
						}

						if (mapMemberToSelect == null || oidToSelect < 0)
						{
							return;
						}

						FeatureLayer mapLayer = (FeatureLayer)mapMemberToSelect;

						// Query for feature to pan to
						FeatureClassDefinition fcDefinition = mapLayer.GetFeatureClass().GetDefinition();
						QueryFilter queryFilter = new QueryFilter
						{
							SubFields = fcDefinition.GetObjectIDField() + ", " + fcDefinition.GetShapeField(),
							WhereClause = $"{fcDefinition.GetObjectIDField()} = {oidToSelect}"
						};

						using (RowCursor rowCursor = mapLayer.Search(queryFilter))
						{
							if (rowCursor != null && rowCursor.MoveNext())
							{
								using (Row row = rowCursor.Current)
								{
									// Pan to the feature.
									Geometry geometry = row[fcDefinition.GetShapeField()] as Geometry;
									Envelope envGeo = geometry.Extent;
									var centerPointGeo = MapPointBuilder.CreateMapPoint(envGeo.XMin + (envGeo.XMax - envGeo.XMin) / 2.0, envGeo.YMin + (envGeo.YMax - envGeo.YMin) / 2.0, geometry.SpatialReference);

									// Query for the envelope by using the current envelope with a modified center
									Envelope newEnvelope = MapView.Active.Extent.CenterAt(centerPointGeo.X, centerPointGeo.Y);
									// ZoomTo with the same-size envelope gives a 500 ms animated
									// pan.
									MapView.Active.ZoomTo(newEnvelope, new TimeSpan(0, 0, 0, 0, 500), false);
								}
							}
							else
							{
								DialogManager.ShowMessageBox(AssociationManagerRes.FailedToFindFeature, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							}
						}
					});
				},
					(param) =>
					{
						// Check to see the DestinationMapMember is visible and the associated S100 dataset is loaded. 
						// and vice versa

						if (param is FeatureRelationship feature)
						{
							Layer foundLayer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == feature.SourceFeatureMapMember).FirstOrDefault();
							if (foundLayer == null)
							{
								return false;
							}

							return foundLayer.IsVisible;
						}
						else if (param is AssociationBase association)
						{
							Layer foundLayer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
							if (foundLayer == null)
							{
								return false;
							}

							return foundLayer.IsVisible;
						}

						return false;
					}, true, true));
			}
		}

		public ICommand AddAssociationCommand
		{
			get
			{
				// Creates associations from the tree's source feature to each selected feature
				// that the source's S-100 definition binds to, within multiplicity limits. All
				// inserts are queued in one EditOperation inside a QueuedTask and executed once
				// afterwards. Only then are they added to the tree, because the new rows' object
				// IDs come from the row tokens.
				return _addAssociationCmd ?? (_addAssociationCmd = new RelayCommand(async (param) =>
				{
					AssociationCollection associationCollection = param as AssociationCollection;
					if (associationCollection == null)
					{
						return;
					}

					SetBusy(true);

					try
					{
						AssociationCreationCount = 0;
						AddAssociationCompleted = false;
						int iAssociationCreationCount = 0;
						int iSelectedRecordAlreadyAssociatedCount = 0;
						bool bSourceFeatureIncludedInSelection = false;
						// Each pair holds the tree model built for one queued insert and its row
						// token. The token's ObjectID becomes RelationshipRowOID after
						// ExecuteAsync.
						List<Tuple<AssociationBase, RowToken>> listSourceFeatureAddedAssociations = new List<Tuple<AssociationBase, RowToken>>();
						// Holds reverse rows, which point from a candidate back to the source. The
						// third item is the candidate's global ID, used later to find or create
						// the candidate's FeatureRelationship in the tree.
						List<Tuple<AssociationBase, RowToken, Guid>> listTargetFeatureAddedAssociations = new List<Tuple<AssociationBase, RowToken, Guid>>();
						// Candidate FeatureRelationship entries, keyed by the candidate's global
						// ID, prepared for the case where the candidate is not yet in the tree.
						Dictionary<Guid, FeatureRelationship> dicFeatureRelationshipTemp = new Dictionary<Guid, FeatureRelationship>();
						AssociationCollection sourceFeatureAssociations = null;
						string sSourceFeatureConnectionString = "";
						EditOperation insertAssociationOp = new EditOperation();
						// Undo and redo rebuild the tree from the database, because the edit
						// operation does not reverse the in-memory additions made below.
						insertAssociationOp.SetOnUndone(async () =>
						{
							await RefreshAssociationsAsync();
						});
						insertAssociationOp.SetOnRedone(async () =>
						{
							await RefreshAssociationsAsync();
						});
						await QueuedTask.Run(async () =>
						{
							S100CompilationScaleBand s100BindingScaleBand = S100CompilationScaleBand.GetInstance();

							Guid sourceFeatureGUID = associationCollection.ParentFeatureRelationship.SourceGUID;
							// The source feature must be one found by the last refresh; otherwise
							// nothing is queued and the count stays zero.
							if (m_mapFeaturesToDisplay.TryGetValue(sourceFeatureGUID, out var sourceFeatureTuple))
							{
								// Records whether the source itself is selected, so it can be left
								// out of the selection count used for the final message.
								if (m_mapSelection.TryGetValue(sourceFeatureTuple.Item1, out var selectionList))
								{
									if (selectionList.Contains(sourceFeatureTuple.Item2))
									{
										bSourceFeatureIncludedInSelection = true;
									}
								}

								// Get the feature definitions for the source feature.
								FeatureDefinition sourceFeatureDefinition = await GdbDataSource.GetFeatureDefinitionAsync(sourceFeatureTuple.Item1);
								if (sourceFeatureDefinition == null)
								{
									DialogManager.ShowMessageBox(AssociationManagerRes.ErrorS100FeatureDefn, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
									// This return and the one below leave only the queued lambda.
									// The code after the await still runs, with a creation count
									// of zero.
									return;
								}

								// Get the parent geodatabase
								Dataset basicLayerDataset = ((BasicFeatureLayer)sourceFeatureTuple.Item1).GetTable();
								using (Geodatabase gdb = basicLayerDataset?.GetDatastore() as Geodatabase)
								{
									sSourceFeatureConnectionString = gdb.GetConnectionString();
									SQLSyntax sqlSyntax = gdb.GetSQLSyntax();
									// The source class name is unqualified here before it is
									// written to SRC_TABLE or SRC_FC and compared with cached
									// class names.
									sqlSyntax.ParseTableName(associationCollection.ParentFeatureRelationship.FeatureClassName).Deconstruct(out var dbName, out var owner, out var sourceFeatureClassName);

									// Check to see if geodatabase contains association tables
									m_setInfoAssociationTables.TryGetValue(sSourceFeatureConnectionString, out var infoAssoFC);
									m_setFeatureAssociationTables.TryGetValue(sSourceFeatureConnectionString, out var featureAssoFC);
									// A refresh must have cached both tables for this geodatabase,
									// even though an add writes to only one of them.
									if (infoAssoFC == null || featureAssoFC == null)
									{
										DialogManager.ShowMessageBox(AssociationManagerRes.ErrorRetrieveAssociationFC, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
										return;
									}

									if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
									{
										// The information branch takes the source's information
										// collection from the current tree through
										// GetFeatureAssociations, and counts and checks duplicates
										// against it.
										insertAssociationOp.Name = AssociationManagerRes.InsertInformationAssociation;

										// Create a new association to the information layer
										sourceFeatureAssociations = this.GetFeatureAssociations(sSourceFeatureConnectionString, sourceFeatureGUID, FeatureRelationship.AssociationType.Information);

										// 1a. Iterate through the selection members and OIDs
										foreach (var associationCandidateLayerOIDsPair in m_mapSelection)
										{
											// 1b. determine the S-100 information type
											InformationDefinition desInformationDefn = await ArcGIS.Desktop.Maritime.S101.GdbDataSource.GetInformationDefinitionAsync(associationCandidateLayerOIDsPair.Key);

											// A candidate layer is used only when it maps to an
											// S-100 information type and the source definition has
											// a binding keyed by that type's code. Layers that
											// fail either test are skipped without a message.
											InformationBindingDefinition informationBindingDefinition = null;
											if (desInformationDefn != null)
											{
												// 1c. determine if there's a valid information association binding
												sourceFeatureDefinition.InformationBindings.TryGetValue(desInformationDefn.Code, out informationBindingDefinition);
											}

											if (desInformationDefn != null && informationBindingDefinition != null)
											{
												// Counts the existing information associations to
												// the candidate's class, which is what the upper
												// multiplicity limits. The same loop counts selected
												// OIDs that are already associated, for the final
												// message.
												int iOpenForRelationshipCount = 0;

												// Find how many existing associations are there, and determine if #2 is already associated, for information associations
												foreach (InformationAssociation infoAsso in sourceFeatureAssociations.Items) 
												{
													if (infoAsso.DestinationFeatureClass == desInformationDefn.FeatureClassName)
													{
														iOpenForRelationshipCount++;

														if (associationCandidateLayerOIDsPair.Value.Contains(infoAsso.DestinationOID))
														{
															iSelectedRecordAlreadyAssociatedCount++;
														}
													}
												}

												// 1d. For each selected member that has an information association binding
												foreach (long associationCandidateOID in associationCandidateLayerOIDsPair.Value)
												{
													// The source feature itself is skipped when it is
													// part of the selection.
													if (associationCandidateOID == associationCollection.ParentFeatureRelationship.SourceOID && 
														associationCandidateLayerOIDsPair.Key == associationCollection.ParentFeatureRelationship.SourceFeatureMapMember)
													{
														// Skip the record that is already added to the association list
														continue;
													}

													// 1d.i exit the loop if the information association binding is locked and we have already reach the limit 
													if (informationBindingDefinition.MultiplicityUpper != 0 && iOpenForRelationshipCount >= informationBindingDefinition.MultiplicityUpper)
													{
														// An upper bound of 0 means no limit. Example: an
														// upper bound of 2 with one existing association
														// allows one new one; after it the counter reaches
														// 2, and the next candidate ends the loop for this
														// layer.
														break;
													}

													// 1d.ii determine if the association already exsits in the table
													bool bTargetFeatureVisited = false;
													// Checks for a duplicate by destination class and
													// OID against the tree, so an existing association
													// is not inserted again.
													foreach (InformationAssociation infoAsso in sourceFeatureAssociations.Items)
													{
														if (infoAsso.DestinationFeatureClass == desInformationDefn.FeatureClassName && 
															infoAsso.DestinationOID == associationCandidateOID)
														{
															bTargetFeatureVisited = true;
															break;
														}
													}

													// 1d.iii. generate the association
													if (!bTargetFeatureVisited)
													{
														// The new association row is a point at the centre
														// of the candidate feature's extent. Refresh finds
														// the row only when that point lies in the view
														// extent.
														Dictionary<string, object> insertFeatureAttributeDict = new Dictionary<string, object>();
														BasicFeatureLayer layerSelection = associationCandidateLayerOIDsPair.Key as BasicFeatureLayer;
														TableDefinition layerTableDefn = layerSelection.GetTable().GetDefinition();
														FeatureClassDefinition layerFCDefn = layerTableDefn as FeatureClassDefinition;
														sqlSyntax.ParseTableName(layerFCDefn.GetName()).Deconstruct(out dbName, out owner, out string newFeatureClassName);
														QueryFilter queryFilter = new QueryFilter
														{
															WhereClause = $"{layerTableDefn.GetObjectIDField()} = {associationCandidateOID}",
															SubFields = layerFCDefn.GetShapeField() + ", " + layerTableDefn.GetGlobalIDField()
														};
														using (RowCursor rowCursor = layerSelection.Search(queryFilter))
														{
															if (rowCursor != null && rowCursor.MoveNext())
															{
																using (Row row = rowCursor.Current)
																{
																// 2. Generate the association in source
																Geometry geometry = row[layerFCDefn.GetShapeField()] as Geometry;
																	Envelope envGeo = geometry.Extent;
																	var centerPointGeo = MapPointBuilder.CreateMapPoint(envGeo.XMin + (envGeo.XMax - envGeo.XMin) / 2.0,
																		envGeo.YMin + (envGeo.YMax - envGeo.YMin) / 2.0,
																		geometry.SpatialReference);
																	insertFeatureAttributeDict.Add(layerFCDefn.GetShapeField(), centerPointGeo);
																	// Information rows use SRC_TABLE and DST_INFO, where
																	// feature rows use SRC_FC and DST_FC; refresh reads
																	// the same column names back.
																	insertFeatureAttributeDict.Add("SRC_TABLE", sourceFeatureClassName);
																	insertFeatureAttributeDict.Add("SRC_GUID", sourceFeatureGUID);
																	insertFeatureAttributeDict.Add("DST_INFO", newFeatureClassName);
																	insertFeatureAttributeDict.Add("DST_GUID", row.GetGlobalID());
																	insertFeatureAttributeDict.Add("InformationAssociationCode", informationBindingDefinition.InformationAssociationCode);
																	insertFeatureAttributeDict.Add("RoleCode", informationBindingDefinition.RoleCode);
																	// The display scale range comes from the shared
																	// S100CompilationScaleBand instance read at the
																	// start of the task.
																	insertFeatureAttributeDict.Add("minimumDisplayScale",s100BindingScaleBand.MinimumDisplayScale);
																	insertFeatureAttributeDict.Add("maximumDisplayScale", s100BindingScaleBand.MaximumDisplayScale);

																	// CreateEx only queues the insert; nothing is
																	// written until ExecuteAsync runs after the task.
																	RowToken sourceFeatureRowToken = insertAssociationOp.CreateEx(infoAssoFC, insertFeatureAttributeDict);

																	// Create C# based representation
																	InformationAssociation infoAssociation = new InformationAssociation
																	{
																		ParentFeatureRelationship = associationCollection.ParentFeatureRelationship,
																		Code = informationBindingDefinition.InformationAssociationCode,
																		DestinationFeatureClass = newFeatureClassName,
																		Role = new Role() { Code = informationBindingDefinition.RoleCode },
																		DestinationGUID = row.GetGlobalID(),
																		DestinationMapMember = associationCandidateLayerOIDsPair.Key,
																		DestinationOID = associationCandidateOID
																	};

																	listSourceFeatureAddedAssociations.Add(Tuple.Create<AssociationBase, RowToken>(infoAssociation, sourceFeatureRowToken));
																	iAssociationCreationCount++;
																	// Counting the new association keeps the
																	// multiplicity check exact for later candidates in
																	// the same layer.
																	iOpenForRelationshipCount++;
																}
															}
														}
													}
												}
											}
										}
									}
									else if (associationCollection.MemberType == AssociationCollection.AssociationType.eFeature)
									{
										insertAssociationOp.Name = AssociationManagerRes.InsertFeatureAssociation;
										// Create a new association to the feature layer
										sourceFeatureAssociations = this.GetFeatureAssociations(sSourceFeatureConnectionString, sourceFeatureGUID, FeatureRelationship.AssociationType.Feature);

										// 1a. Iterate through the selection members and OIDs
										foreach (var associationCandidateLayerOIDsPair in m_mapSelection)
										{
											// 1b. determine the S-100 feature type
											FeatureDefinition desFeatureDefinition = await ArcGIS.Desktop.Maritime.S101.GdbDataSource.GetFeatureDefinitionAsync(associationCandidateLayerOIDsPair.Key);

											// Uses the same binding lookup as the information
											// branch, keyed by the candidate's feature type code
											// in FeatureBindings.
											FeatureBindingDefinition featureBindingDefinition = null;
											if (desFeatureDefinition != null)
											{
												// 1c. determine if there's a valid feature association binding
												sourceFeatureDefinition.FeatureBindings.TryGetValue(desFeatureDefinition.Code, out featureBindingDefinition);
											}

											if (desFeatureDefinition != null && featureBindingDefinition != null)
											{
												int iOpenForRelationshipCount = 0;

												// Find how many existing associations are there, and determine if #2 is already associated, for feature associations
												foreach (FeatureAssociation featureAssoc in sourceFeatureAssociations.Items)
												{
													// A feature type can map to several feature classes,
													// so an existing association counts when its
													// destination class is any of them.
													if (desFeatureDefinition.FeatureClassNames.Contains(featureAssoc.DestinationFeatureClass))
													{
														iOpenForRelationshipCount++;

														if (associationCandidateLayerOIDsPair.Value.Contains(featureAssoc.DestinationOID))
														{
															iSelectedRecordAlreadyAssociatedCount++;
														}
													}
												}

												// 1d. For each selected member that has a feature association binding
												foreach (long associationCandidateOID in associationCandidateLayerOIDsPair.Value)
												{
													if (associationCandidateOID == associationCollection.ParentFeatureRelationship.SourceOID &&
														associationCandidateLayerOIDsPair.Key == associationCollection.ParentFeatureRelationship.SourceFeatureMapMember)
													{
														// Skip the record that is already added to the association list
														continue;
													}

													// 1d.i exit the loop if the feature association binding is locked and we have already reach the limit 
													if (featureBindingDefinition.MultiplicityUpper != 0 && iOpenForRelationshipCount >= featureBindingDefinition.MultiplicityUpper)
													{
														break;
													}

													// 1d.ii determine if the association already exsits in the table
													bool bTargetFeatureVisited = false;
													foreach (FeatureAssociation featureAssoc in sourceFeatureAssociations.Items)
													{
														if (desFeatureDefinition.FeatureClassNames.Contains(featureAssoc.DestinationFeatureClass) && 
															featureAssoc.DestinationOID == associationCandidateOID)
														{
															bTargetFeatureVisited = true;
															break;
														}
													}

													// 1d.iii. generate the association
													if (!bTargetFeatureVisited)
													{
														BasicFeatureLayer layerSelection = associationCandidateLayerOIDsPair.Key as BasicFeatureLayer;
														TableDefinition layerTableDefn = layerSelection.GetTable().GetDefinition();
														FeatureClassDefinition layerFCDefn = layerTableDefn as FeatureClassDefinition;
														sqlSyntax.ParseTableName(layerFCDefn.GetName()).Deconstruct(out dbName, out owner, out string newFeatureClassName);

														// Determine whether the target feature binds back to the source feature
														bool bAssoAlreadyExsists = false;
														// If the candidate's type also binds to the source's
														// type, a reverse row from candidate to source is
														// queued as well. The flag set here records only
														// that such a reverse binding exists.
														desFeatureDefinition.FeatureBindings.TryGetValue(sourceFeatureDefinition.Code, out FeatureBindingDefinition reverseBindingDefinition);
														if (reverseBindingDefinition != null)
														{
															bAssoAlreadyExsists = true;
														}

														QueryFilter queryFilter = new QueryFilter
														{
															WhereClause = $"{layerTableDefn.GetObjectIDField()} = {associationCandidateOID}",
															SubFields = layerFCDefn.GetShapeField() + ", " + layerTableDefn.GetGlobalIDField()
														};
														using (RowCursor rowCursor = layerSelection.Search(queryFilter))
														{
															if (rowCursor != null && rowCursor.MoveNext())
															{
																using (Row row = rowCursor.Current)
																{
																	Geometry geometry = row[layerFCDefn.GetShapeField()] as Geometry;
																	Envelope envGeo = geometry.Extent;
																	var centerPointGeo = MapPointBuilder.CreateMapPoint(envGeo.XMin + (envGeo.XMax - envGeo.XMin) / 2.0,
																		envGeo.YMin + (envGeo.YMax - envGeo.YMin) / 2.0,
																		geometry.SpatialReference);

																	// The global ID field is read as a string and
																	// parsed; Guid.Parse throws FormatException if the
																	// text is not a GUID.
																	Guid newFeatureGUID = Guid.Parse((string)row[((TableDefinition)layerFCDefn).GetGlobalIDField()]);

																	if (bAssoAlreadyExsists)
																	{
																		int iOpenForRelationshipCounts = 0;

																		// determine if the association already exsits in the (cached) table
																		if (m_featureAssociationCache.TryGetValue(sSourceFeatureConnectionString, out var resultCache)
																			&& resultCache.TryGetValue(newFeatureGUID, out var resultCache2)
																			&& resultCache2.TryGetValue(sourceFeatureClassName, out var hashSet))
																		{
																			// The reverse limit is checked against the cache,
																			// which holds only the associations read by the last
																			// refresh within its extent.
																			iOpenForRelationshipCounts = hashSet.Count;
																		}

																		// The continue moves on to the next candidate OID,
																		// so neither the reverse insert nor the forward
																		// insert is queued for this candidate.
																		if (reverseBindingDefinition.MultiplicityUpper != 0 && iOpenForRelationshipCounts >= reverseBindingDefinition.MultiplicityUpper)
																		{
																			continue;
																		}

																		// Generate the second association if the feature is backward compatible
																		Dictionary<string, object> insertFeatureAttributeDict = new Dictionary<string, object>();
																		insertFeatureAttributeDict.Add(layerFCDefn.GetShapeField(), centerPointGeo);
																		insertFeatureAttributeDict.Add("SRC_FC", newFeatureClassName);
																		insertFeatureAttributeDict.Add("SRC_GUID", newFeatureGUID);
																		insertFeatureAttributeDict.Add("DST_FC", sourceFeatureClassName);
																		insertFeatureAttributeDict.Add("DST_GUID", sourceFeatureGUID);
																		insertFeatureAttributeDict.Add("FeatureAssociationCode", reverseBindingDefinition.FeatureAssociationCode);
																		insertFeatureAttributeDict.Add("RoleCode", reverseBindingDefinition.RoleCode);
																		insertFeatureAttributeDict.Add("minimumDisplayScale", s100BindingScaleBand.MinimumDisplayScale);
																		insertFeatureAttributeDict.Add("maximumDisplayScale", s100BindingScaleBand.MaximumDisplayScale);

																		RowToken newTargetRowToken = insertAssociationOp.CreateEx(featureAssoFC, insertFeatureAttributeDict);

																		// Create C# based representation
																		FeatureAssociation newTargetFeatureAssociation = new FeatureAssociation
																		{
																			ParentFeatureRelationship = null,
																			Code = reverseBindingDefinition.FeatureAssociationCode,
																			DestinationFeatureClass = sourceFeatureClassName,
																			Role = new Role() { Code = reverseBindingDefinition.RoleCode },
																			DestinationGUID = sourceFeatureGUID,
																			DestinationMapMember = associationCollection.ParentFeatureRelationship.SourceFeatureMapMember,
																			DestinationOID = associationCollection.ParentFeatureRelationship.SourceOID
																		};

																		// The reverse model has no parent until after
																		// ExecuteAsync. It then gets the candidate's
																		// existing tree entry or the entry prepared in
																		// dicFeatureRelationshipTemp.
																		listTargetFeatureAddedAssociations.Add(Tuple.Create<AssociationBase, RowToken, Guid>(newTargetFeatureAssociation, newTargetRowToken, newFeatureGUID));

																		// Add the source feature insertion to C# representation
																		FeatureRelationship newSourceFeatureRelationship = new FeatureRelationship
																		{
																			SourceGUID = newFeatureGUID,
																			SourceOID = associationCandidateOID,
																			FeatureClassName = newFeatureClassName,
																			SourceFeatureMapMember = associationCandidateLayerOIDsPair.Key
																		};

																		dicFeatureRelationshipTemp.Add(newFeatureGUID, newSourceFeatureRelationship);
																	}

																	// 2. Generate the association in source
																	Dictionary<string, object> insertAttributeDict = new Dictionary<string, object>();
																	// The forward row uses the candidate's centre point
																	// as its shape, like the reverse row.
																	insertAttributeDict.Add(layerFCDefn.GetShapeField(), centerPointGeo);
																	insertAttributeDict.Add("SRC_FC", sourceFeatureClassName);
																	insertAttributeDict.Add("SRC_GUID", sourceFeatureGUID);
																	insertAttributeDict.Add("DST_FC", newFeatureClassName);
																	insertAttributeDict.Add("DST_GUID", row.GetGlobalID());
																	insertAttributeDict.Add("FeatureAssociationCode", featureBindingDefinition.FeatureAssociationCode);
																	insertAttributeDict.Add("RoleCode", featureBindingDefinition.RoleCode);
																	insertAttributeDict.Add("minimumDisplayScale", s100BindingScaleBand.MinimumDisplayScale);
																	insertAttributeDict.Add("maximumDisplayScale", s100BindingScaleBand.MaximumDisplayScale);

																	// The forward insert is queued whether or not a
																	// reverse row was queued above.
																	RowToken sourceFeatureRowToken = insertAssociationOp.CreateEx(featureAssoFC, insertAttributeDict);

																	// Create C# based representation
																	FeatureAssociation newSourceFeatureAssociation = new FeatureAssociation
																	{
																		ParentFeatureRelationship = associationCollection.ParentFeatureRelationship,
																		Code = featureBindingDefinition.FeatureAssociationCode,
																		DestinationFeatureClass = newFeatureClassName,
																		Role = new Role() { Code = featureBindingDefinition.RoleCode },
																		DestinationGUID = row.GetGlobalID(),
																		DestinationMapMember = associationCandidateLayerOIDsPair.Key,
																		DestinationOID = associationCandidateOID
																	};

																	listSourceFeatureAddedAssociations.Add(Tuple.Create<AssociationBase, RowToken>(newSourceFeatureAssociation, sourceFeatureRowToken));
																	iAssociationCreationCount++;
																	iOpenForRelationshipCount++;
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						});

						// ExecuteAsync runs only when at least one insert was queued.
						if (iAssociationCreationCount > 0)
						{
							// Execute editOperation
							if (! await insertAssociationOp.ExecuteAsync())
							{
								ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
										 AssociationManagerRes.FailedCreateAssociations,
										 AssociationManagerRes.Error,
										 System.Windows.MessageBoxButton.OK,
										 System.Windows.MessageBoxImage.Error);
								return;
							}

							// The tree is updated under _lockObj only after the edit succeeded. On
							// failure the method returns and the tree is left as it was.
							if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
							{
							lock (_lockObj)
							{
								// Add the insertion to C# representation
								foreach (var added in listSourceFeatureAddedAssociations)
								{
									InformationAssociation infoAsso = (InformationAssociation)added.Item1;
									// ObjectID is read through .Value, which throws
									// InvalidOperationException if the token holds no object ID.
									infoAsso.RelationshipRowOID = added.Item2.ObjectID.Value;
									sourceFeatureAssociations.Items.Add(added.Item1);
								}
							}
						}
						else
						{
							lock (_lockObj)
							{
								// Add the insertion to C# representation
								foreach (var added in listSourceFeatureAddedAssociations)
								{
									FeatureAssociation featureAsso = (FeatureAssociation)added.Item1;
									featureAsso.RelationshipRowOID = added.Item2.ObjectID.Value;
									sourceFeatureAssociations.Items.Add(added.Item1);
								}

								// Find the GdbRelationships of the source feature's geodatabase
								var gdbRelationship = this.GdbRelationships.Where(t => t.ConnectionString == sSourceFeatureConnectionString).FirstOrDefault();

								// Add the insertion to C# representation
								foreach (var added in listTargetFeatureAddedAssociations)
								{
									FeatureAssociation newTargetFeatureAssociation = (FeatureAssociation)added.Item1;
									newTargetFeatureAssociation.RelationshipRowOID = added.Item2.ObjectID.Value;

									// Find the feature relationship
									FeatureRelationship parentFeatureRelationship = gdbRelationship.FeatureRelationships.Where(fr => fr.SourceGUID == added.Item3).FirstOrDefault();
									if (parentFeatureRelationship != null)
									{
										newTargetFeatureAssociation.ParentFeatureRelationship = parentFeatureRelationship;
										parentFeatureRelationship.Associations[0].Items.Add(added.Item1);
									}
									else if (dicFeatureRelationshipTemp.TryGetValue(added.Item3, out var newSourceFeatureRelationship))
									{
										newSourceFeatureRelationship.ParentGdbRelationships = gdbRelationship;
										newSourceFeatureRelationship.IsExpanded = true;
										newSourceFeatureRelationship.Associations[0].IsExpanded = true;
										newSourceFeatureRelationship.Associations[0].Items.Add(added.Item1);
										gdbRelationship.FeatureRelationships.Add(newSourceFeatureRelationship);
										newTargetFeatureAssociation.ParentFeatureRelationship = newSourceFeatureRelationship;
									}
								}
							}
						}

							// Setting the count also refreshes the created-associations message.
							AssociationCreationCount = iAssociationCreationCount;
							AddAssociationCompleted = true;
						}
						else
						{
							// Check if selection count is the same as # of selected features are already associated
							int iMapSelectionCounts = 0;
							// With nothing inserted, the message depends on whether every selected
							// candidate was already associated. Example: three selected features
							// including the source give 2. If both were already associated the
							// counts match and the already-associated message is shown; otherwise
							// a binding restriction is reported.
							foreach (var mapSelect in m_mapSelection)
							{
								iMapSelectionCounts += mapSelect.Value.Count;
							}
							if (bSourceFeatureIncludedInSelection)
							{
								iMapSelectionCounts--;
							}

							if (iMapSelectionCounts > 0 && iSelectedRecordAlreadyAssociatedCount == iMapSelectionCounts)
							{
								ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
									 AssociationManagerRes.FeaturesAlreadyAssociated,
									 AssociationManagerRes.Error,
									 System.Windows.MessageBoxButton.OK,
									 System.Windows.MessageBoxImage.Error);
							}
							else
							{
								if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
								{
									ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
										 AssociationManagerRes.InfoBindingRestriction,
										 AssociationManagerRes.Error,
										 System.Windows.MessageBoxButton.OK,
										 System.Windows.MessageBoxImage.Error);
								}
								else
								{
									ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
										 AssociationManagerRes.FeatureBindingRestriction,
										 AssociationManagerRes.Error,
										 System.Windows.MessageBoxButton.OK,
										 System.Windows.MessageBoxImage.Error);
								}
							}
						}
					}
					finally
					{
						SetBusy(false);
					}
				},
					() =>
					{
						// Enabled only when a selection copy exists and lists at least one map
						// member.
						return m_mapSelection != null ? m_mapSelection.Count > 0 : false;
					}, true, true));
			}
		}

		#endregion // Commands

		#region Helpers

		/// <summary>
		/// Rebuilds the entire tree into new objects, copies expansion and selection state from the
		/// old tree, and then swaps the collection in with one assignment. Layer and table access
		/// runs inside one QueuedTask, and the swap runs under _lockObj.
		/// </summary>
		private async Task RefreshAssociationsAsync()
		{
			lock (_lockObj)
			{
				// Only one refresh runs at a time. A call made during another returns at once
				// without waiting. The finally block clears the flag, including on the early
				// return below when no map is active.
				if (IsRefreshing)
				{
					return;
				}
				IsRefreshing = true;
			}
			SetBusy(true);
			try
			{
				// Reset the cache
				m_featureAssociationCache.Clear();
				// These new containers, keyed by connection string and by source global ID, become
				// the new tree and feed the state merge.
				Dictionary<string, GdbRelationships> dicGdbRelationships = new Dictionary<string, GdbRelationships>();
				Dictionary<Guid, FeatureRelationship> dicFeatureRelationships = new Dictionary<Guid, FeatureRelationship>();

				m_mapFeaturesToDisplay.Clear();

				// Store active map
				m_activeMap = MapView.Active?.Map;
				if (m_activeMap == null)
				{
					return;
				}

				// Query all the features with an association within the current extent
				Envelope currentExtentEnvelope = MapView.Active.Extent;
				// The extent is captured once before the task. It is reused for the feature scan
				// and for both association-table scans.
				await QueuedTask.Run(async () =>
				{
					// Track the feature classes (connection string, name) that has been processed.
					HashSet<Tuple<string, string>> setProcessedFeatureClasses = new HashSet<Tuple<string, string>>();

					// Show information only. Read from MapSelection
					if (SelectionMethod == SelectionMethodEnum.SelectedSet)
					{
						// In SelectedSet mode the selection is read fresh from the map rather than
						// from m_mapSelection.
						Dictionary<MapMember, List<long>> dicMapSelection = MapView.Active.Map.GetSelection();
						foreach (var layerSelection in dicMapSelection)
						{
							FeatureLayer layer = layerSelection.Key as FeatureLayer;
							using (Datastore ds = layer?.GetTable()?.GetDatastore())
							{
								Geodatabase geodatabase = ds as Geodatabase;
								if (geodatabase == null)
								{
									continue;
								}

								string connectionString = geodatabase.GetConnectionString();

								Dataset ds1 = layer.GetFeatureClass() as Dataset;
								string shortFCName = ds1.GetName();
								Tuple<string, string> layerCandidate = Tuple.Create<string, string>(connectionString, shortFCName);
								// A feature class shown by several layers is processed once,
								// through the first layer met.
								if (setProcessedFeatureClasses.Contains(layerCandidate))
								{
									// Skip since this feature class has been processed.
									continue;
								}
								setProcessedFeatureClasses.Add(layerCandidate);

								SQLSyntax sqlSyntax = geodatabase.GetSQLSyntax();

								// Filter out association layer
								sqlSyntax.ParseTableName(shortFCName).Deconstruct(out string dbName, out string owner, out string fcName);
								shortFCName = fcName;
								// The association tables are feature classes themselves, and they
								// are never listed as sources.
								if (shortFCName == "InformationAssociations" ||
									shortFCName == "FeatureAssociations")
								{
									continue;
								}

								// ensure the layer is s-100 feature layer
								ArcGIS.Desktop.Maritime.S101.FeatureDefinition featureDefinition = await ArcGIS.Desktop.Maritime.S101.GdbDataSource.GetFeatureDefinitionAsync(layer);
								// Layers without an S-100 feature definition are skipped.
								if (featureDefinition == null)
								{
									continue;
								}

								// The geodatabase entry is created before the table checks. A
								// geodatabase whose association tables cannot be opened therefore
								// still gets an entry, without this layer's features.
								if (!dicGdbRelationships.TryGetValue(connectionString, out var gdbRelationship))
								{
									gdbRelationship = new GdbRelationships { ConnectionString = connectionString, IsExpanded = true };
									dicGdbRelationships[connectionString] = gdbRelationship;
								}

								// search the database for the association tables
								FeatureClass featureClass;
								if (!m_setInfoAssociationTables.TryGetValue(connectionString, out featureClass))
								{
									// Failures from OpenDataset are swallowed. A null result skips
									// the layer and caches nothing, so the open is tried again for
									// the next layer or refresh.
									try
									{
										// The association tables are looked for under the same
										// database and owner as the layer's class.
										featureClass = geodatabase.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(dbName, owner, "InformationAssociations"));
									}
									catch { }
									if (featureClass == null)
									{
										continue;
									}

									m_setInfoAssociationTables[connectionString] = featureClass;
								}

								if (!m_setFeatureAssociationTables.TryGetValue(connectionString, out featureClass))
								{
									try
									{
										featureClass = geodatabase.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(dbName, owner, "FeatureAssociations"));
									}
									catch { }
									if (featureClass == null)
									{
										continue;
									}

									m_setFeatureAssociationTables[connectionString] = featureClass;
								}

								TableDefinition layerTableDefn = (layer as BasicFeatureLayer)?.GetTable()?.GetDefinition();

								QueryFilter queryFilter = new QueryFilter();
								// Only the selected object IDs are fetched, with just the OID and
								// global ID fields when the definition is available.
								queryFilter.ObjectIDs = layerSelection.Value;
								if (layerTableDefn != null)
								{
									queryFilter.SubFields = layerTableDefn.GetObjectIDField() + "," + layerTableDefn.GetGlobalIDField();
								}

								using (RowCursor rowCursor = layer.Search(queryFilter))
								{
									while (rowCursor != null && rowCursor.MoveNext())
									{
										using (Feature ft = (Feature)rowCursor.Current)
										{
											Guid guid = ft.GetGlobalID();
											// Every listed feature is recorded here, so the
											// association scans below accept only rows whose
											// source is one of these features.
											m_mapFeaturesToDisplay[guid] = new Tuple<FeatureLayer, long>(layer, ft.GetObjectID());

											FeatureRelationship featureRelationship = new FeatureRelationship
											{
												ParentGdbRelationships = gdbRelationship,
												FeatureClassName = shortFCName,
												SourceFeatureMapMember = layer,
												SourceGUID = guid,
												SourceOID = ft.GetObjectID()
											};
											dicFeatureRelationships.Add(guid, featureRelationship);
											gdbRelationship.FeatureRelationships.Add(featureRelationship);
										}
									}
								}
							}
						}
					}
					else
					{
						// Only show visible layers
						List<FeatureLayer> lisLayers = MapView.Active.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(fl => fl.IsVisible).ToList();
						// CurrentExtent mode uses only visible feature layers, so a hidden layer's
						// features are not listed even when they lie in the extent.
						foreach (var layer in lisLayers)
						{
							using (Datastore datastore = layer.GetTable()?.GetDatastore())
							{
								Geodatabase geodatabase = datastore as Geodatabase;
								if (geodatabase == null)
								{
									continue;
								}

								string connectionString = geodatabase.GetConnectionString();

								SQLSyntax sqlSyntax = geodatabase.GetSQLSyntax();

								// Filter out association layer
								sqlSyntax.ParseTableName(layer.GetTable().GetName()).Deconstruct(out string dbName, out string owner, out string fcName);
								string shortFCName = fcName;
								if (shortFCName == "InformationAssociations" ||
									shortFCName == "FeatureAssociations")
								{
									continue;
								}

								Dataset ds = layer.GetFeatureClass() as Dataset;
								string shortdsName = ds.GetName();
								Tuple<string, string> layerCandidate = Tuple.Create<string, string>(connectionString, shortdsName);
								if (setProcessedFeatureClasses.Contains(layerCandidate))
								{
									// Skip since this feature class has been processed.
									continue;
								}
								setProcessedFeatureClasses.Add(layerCandidate);

								// ensure the layer is s-100 feature layer
								ArcGIS.Desktop.Maritime.S101.FeatureDefinition featureDefinition = await ArcGIS.Desktop.Maritime.S101.GdbDataSource.GetFeatureDefinitionAsync(layer);
								if (featureDefinition == null)
								{
									continue;
								}

								if (!dicGdbRelationships.TryGetValue(connectionString, out var gdbRelationship))
								{
									gdbRelationship = new GdbRelationships { ConnectionString = connectionString, IsExpanded = true };
									dicGdbRelationships[connectionString] = gdbRelationship;
								}

								// search the database for the association tables
								FeatureClass featureClass;
								if (!m_setInfoAssociationTables.TryGetValue(connectionString, out featureClass))
								{
									try
									{
										featureClass = geodatabase.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(dbName, owner, "InformationAssociations"));
									}
									catch { }
									if (featureClass == null)
									{
										continue;
									}

									m_setInfoAssociationTables[connectionString] = featureClass;
								}

								if (!m_setFeatureAssociationTables.TryGetValue(connectionString, out featureClass))
								{
									try
									{
										featureClass = geodatabase.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(dbName, owner, "FeatureAssociations"));
									}
									catch { }
									if (featureClass == null)
									{
										continue;
									}

									// Write back to dictionary
									m_setFeatureAssociationTables[connectionString] = featureClass;
								}

								TableDefinition layerTableDefn = (layer as BasicFeatureLayer).GetTable().GetDefinition();
								// Layers without a global ID field are skipped, because features
								// are keyed by global ID throughout.
								if (layerTableDefn.FindField(layerTableDefn.GetGlobalIDField()) < 0)
								{
									continue;
								}

								// Only features that intersect the captured view extent are
								// listed.
								SpatialQueryFilter queryFilter = new SpatialQueryFilter();
								queryFilter.FilterGeometry = currentExtentEnvelope;
								queryFilter.SubFields = layerTableDefn.GetGlobalIDField() + "," + layerTableDefn.GetObjectIDField();
								queryFilter.SpatialRelationship = SpatialRelationship.Intersects;

								using (RowCursor rowCursor = layer.Search(queryFilter))
								{
									if (rowCursor != null)
									{
										while (rowCursor.MoveNext())
										{
											using (Feature ft = (Feature)rowCursor.Current)
											{
												Guid guid = ft.GetGlobalID();
												m_mapFeaturesToDisplay[guid] = new Tuple<FeatureLayer, long>(layer, ft.GetObjectID());

												FeatureRelationship featureRelationship = new FeatureRelationship
												{
													ParentGdbRelationships = gdbRelationship,
													FeatureClassName = shortFCName,
													SourceFeatureMapMember = layer,
													SourceGUID = guid,
													SourceOID = ft.GetObjectID()
												};
												dicFeatureRelationships.Add(guid, featureRelationship);
												gdbRelationship.FeatureRelationships.Add(featureRelationship);
											}
										}
									}
								}
							}
						}

					}

					// Query the association tables in the features within extent
					if (m_mapFeaturesToDisplay.Count > 0)
					{
						// feature association
						SpatialQueryFilter queryFilter = new SpatialQueryFilter();
						// Both scans share one spatial filter, and only its SubFields change
						// between them. Association rows are matched by their own shape, so a row
						// appears only when its point lies in the extent and its source was listed
						// above.
						queryFilter.FilterGeometry = currentExtentEnvelope;
						queryFilter.SpatialRelationship = SpatialRelationship.Intersects;
						queryFilter.SubFields = "ObjectID, SRC_FC, SRC_GUID, DST_FC, DST_GUID, FeatureAssociationCode, RoleCode";

						// Every cached feature-association table is scanned, but only tables whose
						// geodatabase got an entry in this refresh are used.
						foreach (var table in m_setFeatureAssociationTables)
						{
							String sourceConnectionString = "";
							using (Datastore datastore = table.Value.GetDatastore())
							{
								SQLSyntax sqlSyntax = datastore.GetSQLSyntax();
								sourceConnectionString = datastore.GetConnectionString();

								if (!dicGdbRelationships.TryGetValue(sourceConnectionString, out var gdbRelationship))
								{
									continue;
								}

								if (!m_featureAssociationCache.TryGetValue(sourceConnectionString, out var associationCache))
								{
									associationCache = new  Dictionary<Guid, Dictionary<string, HashSet<Guid>>>();
									m_featureAssociationCache.Add(sourceConnectionString, associationCache);
								}

								// Recycling cursors reuse one row object, so each row's values are
								// read before MoveNext is called again.
								using (RowCursor rowCursor = table.Value.Search(queryFilter, true))
								{
									while (rowCursor != null && rowCursor.MoveNext())
									{
										using (Feature ft = (Feature)rowCursor.Current)
										{
											// Rows whose SRC_GUID text is not a GUID are skipped.
											// The cast assumes the field holds a string.
											if (!Guid.TryParse((string)ft["SRC_GUID"], out Guid guid))
											{
												// Odd. Source feature has no association record. Walk through other records.
												continue;
											}
											
											if (m_mapFeaturesToDisplay.TryGetValue(guid, out var fromFeatureTuple))
											{
												// Creates an entry for a listed source that has none
												// in dicFeatureRelationships. Unlike entries from
												// the layer scan, this one leaves
												// SourceFeatureMapMember unset.
												if (!dicFeatureRelationships.TryGetValue(guid, out var featureRelationship))
												{
													sqlSyntax.ParseTableName(fromFeatureTuple.Item1.GetFeatureClass().GetName()).Deconstruct(out string dbName, out string owner, out string shortFCName);
													featureRelationship = new FeatureRelationship
													{
														ParentGdbRelationships = gdbRelationship,
														FeatureClassName = shortFCName,
														SourceGUID = guid,
														SourceOID = fromFeatureTuple.Item2
													};
													dicFeatureRelationships.Add(guid, featureRelationship);
													gdbRelationship.FeatureRelationships.Add(featureRelationship);
												}

												string sDestinationFC = (string)ft["DST_FC"];
												FeatureAssociation featureAssociation = new FeatureAssociation
												{
													ParentFeatureRelationship = featureRelationship,
													RelationshipRowOID = ft.GetObjectID(),
													Code = (string)ft["FeatureAssociationCode"],
													DestinationFeatureClass = sDestinationFC,
													Role = new Role() { Code = (string)ft["RoleCode"] }
												};

												// A row with an unreadable DST_GUID is dropped
												// before it is cached or added.
												if (!Guid.TryParse((string)ft["DST_GUID"], out var toGuid))
												{
													continue;
												}
												// After the GUID is set, the destination layer is
												// looked up by class name, either exactly or as the
												// last part of a qualified name, so ClassA matches
												// db.owner.ClassA. It is null when no such layer is
												// loaded.
												featureAssociation.DestinationGUID = toGuid;

												// Search the target feature layer
												featureAssociation.DestinationMapMember = MapView.Active.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().
													FirstOrDefault(fl => fl.GetFeatureClass().GetName() == sDestinationFC || fl.GetFeatureClass().GetName().EndsWith("." + sDestinationFC));

												// Find OID
												if (!m_mapGuidToOID.ContainsKey(toGuid))
												{
													// A missing GUID triggers a full scan of the
													// destination class into m_mapGuidToOID. If the GUID
													// is still absent, the row is dropped without being
													// cached.
													CacheGuidToOID(table.Value, sDestinationFC);

													if (!m_mapGuidToOID.ContainsKey(toGuid))
													{
														continue;
													}
												}
													// The OID is set even when DestinationMapMember
													// stayed null. The tree still lists such an
													// association, but the layer-based commands stay
													// disabled for it.
													featureAssociation.DestinationOID = m_mapGuidToOID[toGuid];

												// Cache the association
												if (!associationCache.TryGetValue(guid, out var table2))
												{
													table2 = new Dictionary<string, HashSet<Guid>>();
													associationCache.Add(guid, table2);
												}

												if (!table2.TryGetValue(sDestinationFC, out var hashSet))
												{
													hashSet = new HashSet<Guid>();
													table2.Add(sDestinationFC, hashSet);
												}

												// Each destination GUID is recorded once per source
												// and destination class; the add command compares
												// this count with the reverse multiplicity.
												hashSet.Add(toGuid);


												// Insert into current container
												featureRelationship.Associations[0].Items.Add(featureAssociation);
											}
										}
									}
								}
							}
						}

						// information association
						queryFilter.SubFields = "ObjectID, SRC_TABLE, SRC_GUID, DST_INFO, DST_GUID, InformationAssociationCode, RoleCode";
						// Information rows are read with their own column names and go into
						// collection index 1. They are not added to m_featureAssociationCache.
						foreach (var table in m_setInfoAssociationTables)
						{
							using (Datastore datastore = table.Value.GetDatastore())
							{
								SQLSyntax sqlSyntax = datastore.GetSQLSyntax();
								string sConnectionString = datastore.GetConnectionString();

								if (!dicGdbRelationships.TryGetValue(sConnectionString, out var gdbRelationship))
								{
									continue;
								}

								using (RowCursor rowCursor = table.Value.Search(queryFilter, true))
								{
									while (rowCursor != null && rowCursor.MoveNext())
									{
										using (Feature ft = (Feature)rowCursor.Current)
										{
											if (!Guid.TryParse((string)ft["SRC_GUID"], out Guid guid))
											{
												// Odd. Source feature has no association record. Walk through other records.
												continue;
											}

											if (m_mapFeaturesToDisplay.TryGetValue(guid, out var fromFeatureTuple))
											{
												if (!dicFeatureRelationships.TryGetValue(guid, out var featureRelationship))
												{
													sqlSyntax.ParseTableName(fromFeatureTuple.Item1.GetFeatureClass().GetName()).Deconstruct(out string dbName, out string owner, out string shortFCName);
													featureRelationship = new FeatureRelationship
													{
														ParentGdbRelationships = gdbRelationship,
														FeatureClassName = shortFCName,
														SourceGUID = guid,
														SourceOID = fromFeatureTuple.Item2
													};
													dicFeatureRelationships.Add(guid, featureRelationship);
													gdbRelationship.FeatureRelationships.Add(featureRelationship);
												}

												string sDestinationInfo = (string)ft["DST_INFO"];
												InformationAssociation informationAssociation = new InformationAssociation
												{
													ParentFeatureRelationship = featureRelationship,
													RelationshipRowOID = ft.GetObjectID(),
													Code = (string)ft["InformationAssociationCode"],
													DestinationFeatureClass = sDestinationInfo,
													Role = new Role() { Code = (string)ft["RoleCode"] }
												};

												if (!Guid.TryParse((string)ft["DST_GUID"], out var toGuid))
												{
													continue;
												}
												informationAssociation.DestinationGUID = toGuid;

												// Search the target feature layer
												informationAssociation.DestinationMapMember = MapView.Active.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().
													FirstOrDefault(fl => fl.GetFeatureClass().GetName() == sDestinationInfo || fl.GetFeatureClass().GetName().EndsWith("." + sDestinationInfo));

												// Find OID
												if (!m_mapGuidToOID.ContainsKey(toGuid))
												{
													CacheGuidToOID(table.Value, sDestinationInfo);

													if (!m_mapGuidToOID.ContainsKey(toGuid))
													{
														continue;
													}
												}
												informationAssociation.DestinationOID = m_mapGuidToOID[toGuid];

												// Insert into current container
												featureRelationship.Associations[1].Items.Add(informationAssociation);
											}
										}
									}
								}
							}
						}
					}

					// Trim
					if (ShowOnlyExistingRelationships)
					{
						// Trimming runs after both scans, so a feature is removed only if it has
						// neither kind of association. The list is collected first because the
						// collection cannot change during its foreach.
						foreach (var gdbRelationship in dicGdbRelationships.Values)
						{
							List<FeatureRelationship> lisFeatureRelationshipToDelete = new List<FeatureRelationship>();
							foreach (var featureRelationship in gdbRelationship.FeatureRelationships)
							{
								if (featureRelationship.Associations[0].Items.Count == 0 && featureRelationship.Associations[1].Items.Count == 0)
								{
									lisFeatureRelationshipToDelete.Add(featureRelationship);
								}
							}
							foreach (var featureRelationship in lisFeatureRelationshipToDelete)
							{
								gdbRelationship.FeatureRelationships.Remove(featureRelationship);
							}
						}
					}
				});

				// Synchronize the states between "expanded" and the current "GdbRelationships" when we build the association manager from scratch
				lock (_lockObj)
				{
					if (GdbRelationships != null)
					{
						// State is matched by connection string for geodatabases and by global ID
						// for features and associations. New items with no old match keep their
						// defaults.
						foreach (var newGdbRelationship in dicGdbRelationships)
						{
							foreach (var oldGdbRelationship in GdbRelationships)
							{
								if (oldGdbRelationship.ConnectionString == newGdbRelationship.Value.ConnectionString)
								{
									newGdbRelationship.Value.IsExpanded = oldGdbRelationship.IsExpanded;
									newGdbRelationship.Value.IsSelected = oldGdbRelationship.IsSelected;
									break;
								}
							}
						}
						foreach (var newGdbFeatureRelationship in dicFeatureRelationships.Values)
						{
							foreach (var oldGdbRelationship in GdbRelationships)
							{
								foreach (var oldGdbFeatureRelationship in oldGdbRelationship.FeatureRelationships)
								{
									if (newGdbFeatureRelationship.SourceGUID == oldGdbFeatureRelationship.SourceGUID)
									{
										newGdbFeatureRelationship.IsExpanded = oldGdbFeatureRelationship.IsExpanded;
										newGdbFeatureRelationship.IsSelected = oldGdbFeatureRelationship.IsSelected;
										newGdbFeatureRelationship.Associations[0].IsExpanded = oldGdbFeatureRelationship.Associations[0].IsExpanded;
										newGdbFeatureRelationship.Associations[0].IsSelected = oldGdbFeatureRelationship.Associations[0].IsSelected;
										newGdbFeatureRelationship.Associations[1].IsExpanded = oldGdbFeatureRelationship.Associations[1].IsExpanded;
										newGdbFeatureRelationship.Associations[1].IsSelected = oldGdbFeatureRelationship.Associations[1].IsSelected;

										// The casts in these foreach loops assume index 0 holds
										// only FeatureAssociation items and index 1 only
										// InformationAssociation items; a mismatch throws
										// InvalidCastException.
										foreach (FeatureAssociation newFeatureAssociation in newGdbFeatureRelationship.Associations[0].Items)
										{
											foreach (FeatureAssociation oldFeatureAssociation in oldGdbFeatureRelationship.Associations[0].Items)
											{
												if (newFeatureAssociation.DestinationGUID == oldFeatureAssociation.DestinationGUID)
												{
													newFeatureAssociation.IsExpanded = oldFeatureAssociation.IsExpanded;
													newFeatureAssociation.IsSelected = oldFeatureAssociation.IsSelected;
												}
											}
										}
										foreach (InformationAssociation newInformationAssociation in newGdbFeatureRelationship.Associations[1].Items)
										{
											foreach (InformationAssociation oldInformationAssociation in oldGdbFeatureRelationship.Associations[1].Items)
											{
												if (newInformationAssociation.DestinationGUID == oldInformationAssociation.DestinationGUID)
												{
													newInformationAssociation.IsExpanded = oldInformationAssociation.IsExpanded;
													newInformationAssociation.IsSelected = oldInformationAssociation.IsSelected;
												}
											}
										}
									}
								}
							}
						}
					}

					// Replacing the collection raises the property change. Synchronization is
					// enabled on the new instance while the lock is still held.
					GdbRelationships = new ObservableCollection<GdbRelationships>(dicGdbRelationships.Values.ToList());
					_collectionBindingHelper?.EnableCollectionSynchronization(GdbRelationships, _lockObj);
				}
			}
			finally
			{
				IsRefreshing = false;
				SetBusy(false);
			}
		}
		/// <summary>
		/// Deletes one information association row, then removes it from the tree only if the edit
		/// succeeded.
		/// </summary>
		private async Task RemoveInformationAssociationAsync(object param)
		{
			// If the param type is an InformationAssociation, then we know the user clicked the "delete" button next to an 
			// Information association row while selecting something under the Information Associations folder.
			if (param is InformationAssociation infoAsso)
			{
				EditOperation deleteInfoOps = new EditOperation();
				deleteInfoOps.Name = AssociationManagerRes.DeleteInformationAssociation;
				deleteInfoOps.SetOnUndone(async () =>
				{
					await RefreshAssociationsAsync();
				});
				deleteInfoOps.SetOnRedone(async () =>
				{
					await RefreshAssociationsAsync();
				});
				// The indexer throws KeyNotFoundException if no refresh cached the information
				// table for this geodatabase.
				deleteInfoOps.Delete(m_setInfoAssociationTables[infoAsso.ParentFeatureRelationship.ParentGdbRelationships.ConnectionString], infoAsso.RelationshipRowOID);

				try
				{
					SetBusy(true);
					if (!await deleteInfoOps.ExecuteAsync())
					{
						ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
							 AssociationManagerRes.ErrorDeleteInfoAsso,
							 AssociationManagerRes.Error,
							 System.Windows.MessageBoxButton.OK,
							 System.Windows.MessageBoxImage.Error);
						return;
					}
				}
				finally
				{
					SetBusy(false);
				}

				lock (_lockObj)
				{
					// The parent information collection is selected before the item is removed
					// from it.
					infoAsso.ParentFeatureRelationship.Associations[1].IsSelected = true;
					infoAsso.ParentFeatureRelationship.Associations[1].Items.Remove(infoAsso);
				}
			}
		}
		private async Task RemoveAllInformationAssociationsAsync(object param)
		{
			// If the param type is an AssociationCollection, then we know the user clicked the "delete" button next to an 
			// association collection
			AssociationCollection associationCollection = param as AssociationCollection;
			if (associationCollection != null)
			{
				if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
				{
					EditOperation deleteInfoOps = new EditOperation();
					deleteInfoOps.Name = AssociationManagerRes.DeleteAllInformationAssociations;
					deleteInfoOps.SetOnUndone(async () =>
					{
						await RefreshAssociationsAsync();
					});
					deleteInfoOps.SetOnRedone(async () =>
					{
						await RefreshAssociationsAsync();
					});

					FeatureClass infoAssoTable = m_setInfoAssociationTables[associationCollection.ParentFeatureRelationship.ParentGdbRelationships.ConnectionString];

					// One delete is queued per row in the same operation, so a single undo
					// restores all of them.
					foreach (InformationAssociation infoAsso in associationCollection.Items)
					{
						deleteInfoOps.Delete(infoAssoTable, infoAsso.RelationshipRowOID);
					}

					if (!await deleteInfoOps.ExecuteAsync())
					{
						ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
							 AssociationManagerRes.ErrorDeleteInfoAssociations,
							 AssociationManagerRes.Error,
							 System.Windows.MessageBoxButton.OK,
							 System.Windows.MessageBoxImage.Error);
						return;
					}

					// The tree is cleared only after every queued delete has executed.
					lock (_lockObj)
					{
						// Clear all items in the association collection
						associationCollection.ParentFeatureRelationship.Associations[1].Items.Clear();
					}
				}
			}
		}
		/// <summary>
		/// Deletes one feature association and, if present, the reverse row that points from the
		/// destination back to the source. Both deletes are in one edit operation, so one undo
		/// restores both.
		/// </summary>
		private async Task RemoveFeatureAssociationAsync(object param)
		{
			if (param is FeatureAssociation featureAsso)
			{
				// If the null-conditional chain yields a null connection string, TryGetValue
				// throws ArgumentNullException.
				if (!m_setFeatureAssociationTables.TryGetValue(featureAsso.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString, out var featureAssociationFC))
				{
					ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
							AssociationManagerRes.ErrorDeleteFeatureAsso,
							AssociationManagerRes.Error,
							System.Windows.MessageBoxButton.OK,
							System.Windows.MessageBoxImage.Error);
					return;
				}

				EditOperation deleteFeatureOps = new EditOperation();
				deleteFeatureOps.Name = AssociationManagerRes.DeleteFeatureAssociation;
				deleteFeatureOps.SetOnUndone(async () =>
				{
					await RefreshAssociationsAsync();
				});
				deleteFeatureOps.SetOnRedone(async () =>
				{
					await RefreshAssociationsAsync();
				});
				deleteFeatureOps.Delete(featureAssociationFC, featureAsso.RelationshipRowOID);

				bool bDeletedReverseDirection = false;
				// The reverse lookup reads the geodatabase, so it runs on the queued task. Its
				// delete joins the same operation before that operation executes.
				await QueuedTask.Run(() =>
				{
					// Check to see if there's reverse association. We need to delete these reverse associations.
					QueryFilter queryFilter = new QueryFilter
					{
						WhereClause = "SRC_GUID = '" + featureAsso.DestinationGUID.ToString("B").ToUpper() + "' AND DST_GUID = '" + featureAsso.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper() + "'",
						SubFields = featureAssociationFC.GetDefinition().GetObjectIDField() + ", SRC_GUID, DST_GUID"
					};

					// The where clause compares SRC_GUID and DST_GUID with GUIDs in braced
					// upper-case text form. Only the first matching reverse row is deleted.
					using (RowCursor rowCursor = featureAssociationFC.Search(queryFilter, true))
					{
						if (rowCursor != null && rowCursor.MoveNext())
						{
							bDeletedReverseDirection = true;
							using (Row row = rowCursor.Current)
							{
								deleteFeatureOps.Delete(featureAssociationFC, row.GetObjectID());
							}
						}
					}
				});

				try
				{
					SetBusy(true);
					if (!await deleteFeatureOps.ExecuteAsync())
					{
						ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
								 AssociationManagerRes.ErrorDeleteFeatureAsso,
								 AssociationManagerRes.Error,
								 System.Windows.MessageBoxButton.OK,
								 System.Windows.MessageBoxImage.Error);
						return;
					}
				}
				finally
				{
					SetBusy(false);
				}

				lock (_lockObj)
				{
					featureAsso.ParentFeatureRelationship.Associations[0].IsSelected = true;

					featureAsso.ParentFeatureRelationship.Associations[0].Items.Remove(featureAsso);

					// Get rid of the reverse direction from the cached
					if (bDeletedReverseDirection)
					{
						// Each return ends the method right after a removal, so no collection is
						// enumerated after it changes.
						foreach (var fr in featureAsso.ParentFeatureRelationship.ParentGdbRelationships.FeatureRelationships)
						{
							if (fr.SourceGUID == featureAsso.DestinationGUID)
							{
								// Find the target record of the reverse direction
								foreach (var reverseAsso in fr.Associations[0].Items)
								{
									if (reverseAsso.DestinationGUID == featureAsso.ParentFeatureRelationship.SourceGUID)
									{
										fr.Associations[0].Items.Remove(reverseAsso);
										return;
									}
								}

								return;
							}
						}
					}
				}
			}
		}
		private async Task RemoveAllFeatureAssociationsAsync(object param)
		{
			// If the param type is an AssociationCollection, then we know the user clicked the "delete" button next to an 
			// association collection
			AssociationCollection associationCollection = param as AssociationCollection;
			if (associationCollection != null)
			{
				if (associationCollection.MemberType == AssociationCollection.AssociationType.eFeature)
				{
					EditOperation deleteFeatureOp = new EditOperation();
					deleteFeatureOp.Name = AssociationManagerRes.DeleteAllFeatureAssociations;
					deleteFeatureOp.SetOnUndone(async () =>
					{
						await RefreshAssociationsAsync();
					});
					deleteFeatureOp.SetOnRedone(async () =>
					{
						await RefreshAssociationsAsync();
					});

					if (!m_setFeatureAssociationTables.TryGetValue(associationCollection.ParentFeatureRelationship.ParentGdbRelationships.ConnectionString, out var featureAssoTable))
					{
						ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
								AssociationManagerRes.ErrorDeleteFeatureAsso,
								AssociationManagerRes.Error,
								System.Windows.MessageBoxButton.OK,
								System.Windows.MessageBoxImage.Error);
						return;
					}

					List<Tuple<Guid, Guid>> listReverseDeletions = new List<Tuple<Guid, Guid>>();

					await QueuedTask.Run(() =>
					{
						// Each forward delete is queued together with its reverse lookup.
						// Destination and source GUID pairs are kept so the matching reverse items
						// can be removed from the tree after execution.
						foreach (FeatureAssociation featureAsso in associationCollection.Items)
						{
							deleteFeatureOp.Delete(featureAssoTable, featureAsso.RelationshipRowOID);

							// Check to see if there's reverse association. We need to delete these reverse associations.
							QueryFilter queryFilter = new QueryFilter
							{
								WhereClause = "SRC_GUID = '" + featureAsso.DestinationGUID.ToString("B").ToUpper() + "' AND DST_GUID = '" + featureAsso.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper() + "'",
								SubFields = featureAssoTable.GetDefinition().GetObjectIDField() + ", SRC_GUID, DST_GUID"
							};

							using (RowCursor rowCursor = featureAssoTable.Search(queryFilter, true))
							{
								if (rowCursor != null && rowCursor.MoveNext())
								{
									// Only the first matching reverse row for each association is
									// deleted.
									deleteFeatureOp.Delete(featureAssoTable, rowCursor.Current.GetObjectID());
									listReverseDeletions.Add(Tuple.Create<Guid, Guid>(featureAsso.DestinationGUID, featureAsso.ParentFeatureRelationship.SourceGUID));
								}
							}
						}
					});

					if (!await deleteFeatureOp.ExecuteAsync())
					{
						ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
							 AssociationManagerRes.ErrorDeleteFeatureAssociations,
							 AssociationManagerRes.Error,
							 System.Windows.MessageBoxButton.OK,
							 System.Windows.MessageBoxImage.Error);
						return;
					}

					lock (_lockObj)
					{
						// Clear all items in the association collection
						associationCollection.ParentFeatureRelationship.Associations[0].Items.Clear();

						// Delete the reverse association
						GdbRelationships gdbRelationship = associationCollection.ParentFeatureRelationship.ParentGdbRelationships;
						foreach (var deleted in listReverseDeletions)
						{
							// Each break ends a loop right after a removal, so no collection is
							// enumerated after it changes.
							foreach (var fr in gdbRelationship.FeatureRelationships)
							{
								if (fr.SourceGUID == deleted.Item1)
								{
									foreach (FeatureAssociation reverseAsso in fr.Associations[0].Items)
									{
										if (reverseAsso.DestinationGUID == deleted.Item2)
										{
											fr.Associations[0].Items.Remove(reverseAsso);
											break;
										}
									}

									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks up a source feature's collection in the current tree: index 0 for feature
		/// associations and 1 for information associations. It returns null when the geodatabase or
		/// the feature is not in the tree. Only the first geodatabase entry with the connection
		/// string is searched.
		/// </summary>
		private AssociationCollection GetFeatureAssociations(string gdbConnectionString, Guid sourceFeatureGUID, FeatureRelationship.AssociationType associationType)
		{
			foreach (var gdbRelationship in this.GdbRelationships)
			{
				if (gdbRelationship.ConnectionString == gdbConnectionString)
				{
					foreach (var gdbFeatureRelationship in gdbRelationship.FeatureRelationships)
					{
						if (gdbFeatureRelationship.SourceGUID == sourceFeatureGUID)
						{
							return gdbFeatureRelationship.Associations[(associationType == FeatureRelationship.AssociationType.Feature) ? 0 : 1];
						}
					}

					break;
				}
			}

			return null;
		}

		/// <summary>
		/// Opens the target class beside the association table, under the same database and owner.
		/// It loads every feature's global ID and object ID into m_mapGuidToOID with no filter, so
		/// one miss costs a full scan of that class. A failed open or a store that is not a
		/// geodatabase leaves the map unchanged.
		/// </summary>
		private void CacheGuidToOID(FeatureClass associationFC, string sTargetFeatureClass)	// note: within MCTask
		{
			FeatureClass targetFC = null;

			// Get the other target feature class
			using (Datastore datastore = associationFC.GetDatastore())
			{
				if (!(datastore is Geodatabase geodatabase))
				{
					// Odd. Association table is not in a geodatabase.
					return;
				}

				SQLSyntax sqlSyntax = datastore.GetSQLSyntax();
				sqlSyntax.ParseTableName(associationFC.GetName()).Deconstruct(out var dbName, out var owner, out var shortName);
				try
				{
					targetFC = geodatabase.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(dbName, owner, sTargetFeatureClass));
				}
				catch { }
				if (targetFC == null)
				{
					return;
				}
			}


			// Cache the OID to GUID
			FeatureClassDefinition featureClassDefn = targetFC.GetDefinition();
			string sOIDField = featureClassDefn.GetObjectIDField();
			string sGUIDField = featureClassDefn.GetGlobalIDField();

			QueryFilter queryFilder = new QueryFilter
			{
				SubFields = sOIDField + ", " + sGUIDField,
			};

			using (RowCursor rowCursor = targetFC.Search(queryFilder, true))
			{
				if (rowCursor != null)
				{
					while (rowCursor.MoveNext())
					{
						using (Feature feature = (Feature)rowCursor.Current)
						{
							// Rows whose global ID text is not a GUID are skipped, and a later row
							// with the same GUID overwrites an earlier one.
							if (!Guid.TryParse((string)feature[sGUIDField], out Guid guid))
							{
								continue;
							}

							m_mapGuidToOID[guid] = feature.GetObjectID();
						}
					}
				}
			}
		}
		#endregion

		#region IDisposable

		/// <summary>
		/// Clears the caches and the tree and removes each subscription made in the constructor.
		/// </summary>
		public void Dispose()
		{
			m_mapSelection?.Clear();
			m_setFeatureAssociationTables.Clear();
			m_setInfoAssociationTables.Clear();
			m_mapFeaturesToDisplay.Clear();
			_gdbRelationships?.Clear();
			m_mapGuidToOID.Clear();
			// Once this is null, the null-conditional call in RefreshAssociationsAsync skips
			// re-enabling synchronization.
			_collectionBindingHelper = null;

			// Unregister event handler
			MapSelectionChangedEvent.Unsubscribe(OnMapSelectionChanged);
			LayersAddedEvent.Unsubscribe(OnLayersAdded);
			LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
			ActiveMapViewChangedEvent.Unsubscribe(OnMapChanged);
			MapClosedEvent.Unsubscribe(OnMapClosed);

			EditCompletedEvent.Unsubscribe(OnEditCompleted);
		}
		#endregion // IDisposable

		#region Enums
		/// <summary>
		/// CurrentExtent lists the features of visible layers that intersect the view extent;
		/// SelectedSet lists the selected features. Both modes then read association rows only
		/// within the view extent.
		/// </summary>
		public enum SelectionMethodEnum
		{
			CurrentExtent,
			SelectedSet,
		};
		#endregion // Enums

		/// <summary>
		/// Edit operations started from this pane undo through the active map's operation manager.
		/// The value is null when no map view is active.
		/// </summary>
		public override OperationManager OperationManager => MapView.Active?.Map.OperationManager;
	}
}
