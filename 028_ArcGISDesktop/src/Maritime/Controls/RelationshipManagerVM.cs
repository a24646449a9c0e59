/*
 * Backs a dock pane that shows, for each geodatabase, the master-slave pairs and the aggregation
 * and association collections stored in its PLTS_FREL and PLTS_COLLECTIONS tables, and lets the
 * user edit them. RefreshRelationshipsAsync rebuilds the whole tree on the main CIM thread from
 * the visible feature layers of the active map, then swaps in a new S57GdbRelationships collection
 * under _lockObj. The edit commands write rows through EditOperations and then patch the existing
 * tree in place under the same lock. The cached PLTS_FREL and PLTS_COLLECTIONS tables, keyed by
 * connection string, are filled only by a refresh, so every edit command reports an error until
 * one has run. Map events keep the stored selection and the layer links on nodes current, and
 * every edit operation rebuilds the tree again when it is undone or redone.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Maritime.Resources;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Maritime.Controls
{
	/// <summary>
	/// The class implements IDisposable itself. Dispose must run to release the Table handles
	/// cached by refreshes and to unsubscribe the eight event handlers that the constructor
	/// registers.
	/// </summary>
	internal class RelationshipManagerVM : DockPane, IDisposable
	{
		/// <summary>
		/// Holds one root node per geodatabase connection string found by the last refresh.
		/// RefreshRelationshipsAsync replaces the whole collection instead of editing it, so
		/// bindings see a property change. The event handlers and commands instead change the nodes
		/// inside the collection.
		/// </summary>
		public ObservableCollection<S57GdbRelationships> S57GdbRelationships
		{
			get
			{
				return _s57GdbRelationships;
			}
			set
			{
				SetProperty(ref _s57GdbRelationships, value, () => S57GdbRelationships);
			}
		}

		/// <summary>
		/// Chooses which features a refresh shows. CurrentExtent shows every feature that
		/// intersects the view. SelectedSet shows only selected features, including selected
		/// features outside the view, which a second query reads.
		/// </summary>
		public enum SelectionMethodEnum
		{
			CurrentExtent = 0,
			SelectedSet = 1
		}

		#region Constructor
		/// <summary>
		/// Subscribes to the map, layer, table and edit events whose handlers keep m_mapSelection,
		/// m_activeMap and the layer links on nodes up to date. The tree itself stays empty until
		/// the first refresh.
		/// </summary>
		public RelationshipManagerVM()
		{
			// set up thread synchronization
			_collectionBindingHelper.EnableCollectionSynchronization(_s57GdbRelationships, _lockObj);

			// Passing false means the subscriptions do not keep this view model alive. Dispose
			// unsubscribes each handler by the same delegate.
			MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged, false);
			StandaloneTablesAddedEvent.Subscribe(OnStandaloneTableAdded, false);
			StandaloneTablesRemovedEvent.Subscribe(OnStandaloneTableRemoved, false);
			LayersAddedEvent.Subscribe(OnLayersAdded, false);
			LayersRemovedEvent.Subscribe(OnLayersRemoved, false);
			ActiveMapViewChangedEvent.Subscribe(OnMapChanged, false);
			MapClosedEvent.Subscribe(OnMapClosed, false);
			EditCompletedEvent.Subscribe(OnEditCompleted, false);
		}

		/// <summary>
		/// Seeds m_mapSelection from the active map before any selection-changed event arrives, so
		/// the add commands can be enabled for a selection made before the pane opened.
		/// GetSelection has to run on the main CIM thread, hence QueuedTask.Run. With no active
		/// view the result is null.
		/// </summary>
		protected override async Task InitializeAsync()
		{
			await base.InitializeAsync();
			m_mapSelection = await QueuedTask.Run(() =>
			{
				return MapView.Active?.Map?.GetSelection();
			});
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Empties every cache and disposes the Table handles opened by RefreshRelationshipsAsync.
		/// Commands that look up the table dictionaries after this find nothing and show their
		/// error dialogs.
		/// </summary>
		public void Dispose()
		{
			m_mapSelection?.Clear();
			m_mapFeaturesToDisplay.Clear();
			_s57GdbRelationships.Clear();
			m_mapGuidToOID.Clear();
			// The same Table can be reached through one connection-string key only, so each handle
			// is disposed once.
			foreach(Table table in m_mapFRELTables.Values)
			{
				table?.Dispose();
			}
			m_mapFRELTables.Clear();
			foreach(Table table in m_mapCollectionTables.Values)
			{
				table?.Dispose();
			}
			m_mapCollectionTables.Clear();

			_collectionBindingHelper = null;

			// Each event subscribed in the constructor is unsubscribed here with the same handler.
			MapSelectionChangedEvent.Unsubscribe(OnMapSelectionChanged);
			StandaloneTablesAddedEvent.Unsubscribe(OnStandaloneTableAdded);
			StandaloneTablesRemovedEvent.Unsubscribe(OnStandaloneTableRemoved);
			LayersAddedEvent.Unsubscribe(OnLayersAdded);
			LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
			ActiveMapViewChangedEvent.Unsubscribe(OnMapChanged);
			MapClosedEvent.Unsubscribe(OnMapClosed);
			EditCompletedEvent.Unsubscribe(OnEditCompleted);
		}
		#endregion

		/// <summary>
		/// Read only by RefreshRelationshipsAsync. Changing it does not refresh the tree by itself;
		/// the next refresh applies it.
		/// </summary>
		public SelectionMethodEnum SelectionMethod
		{
			get
			{
				return _selectionMethod;
			}
			set
			{
				SetProperty(ref _selectionMethod, value, () => SelectionMethod);
			}
		}

		private SelectionMethodEnum _selectionMethod;

		/// <summary>
		/// When true, a refresh drops masters that end up with no slaves, and removing all of a
		/// master's slaves also takes the master out of the tree. Defaults to true.
		/// </summary>
		public bool ShowOnlyExistingRelationships
		{
			get
			{
				return _showOnlyExisting;
			}
			set
			{
				SetProperty(ref _showOnlyExisting, value, () => ShowOnlyExistingRelationships);
			}
		}

		private bool _showOnlyExisting = true;

		/// <summary>
		/// True only while RefreshRelationshipsAsync runs, set together with IsBusy, so a view can
		/// tell a rebuild apart from an edit.
		/// </summary>
		public bool IsRefreshing
		{
			get
			{
				return _isRefreshing;
			}
			set
			{
				SetProperty(ref _isRefreshing, value, () => IsRefreshing);
			}
		}

		private bool _isRefreshing;

		/// <summary>
		/// IsBusy is read-only on DockPane, so the change is raised through its backing field.
		/// Calls are not counted, so the first SetBusy(false) clears the flag.
		/// </summary>
		private void SetBusy(bool bBusy)
		{
			SetProperty(ref _isBusy, bBusy, () => IsBusy);
		}

		public override bool IsBusy => _isBusy;
		private bool _isBusy;


		/// <summary>
		/// Each edit command sets this to false first and to true only after it has added nodes for
		/// the new rows to the tree.
		/// </summary>
		public bool AddRelationshipCompleted
		{
			get
			{
				return _addRelationshipCompleted;
			}
			set
			{
				SetProperty(ref _addRelationshipCompleted, value, () => AddRelationshipCompleted);
			}
		}

		private bool _addRelationshipCompleted;

		/// <summary>
		/// Setting the count also rebuilds RelationshipCreatedMessage by formatting the
		/// CreatedRelationships resource with the value; for example, 3 fills the resource's first
		/// placeholder with 3. Each edit command resets the count to 0 before it starts.
		/// </summary>
		public int RelationshipCreationCount
		{
			get
			{
				return _relationshipCreationCount;
			}
			set
			{
				SetProperty(ref _relationshipCreationCount, value, () => RelationshipCreationCount);
				string str = RelationshipManagerRes.CreatedRelationships;

				RelationshipCreatedMessage = string.Format(str, value);
			}
		}
		private int _relationshipCreationCount;

		public string RelationshipCreatedMessage
		{
			get
			{
				return _relationshipCreatedMsg;
			}
			set
			{
				SetProperty(ref _relationshipCreatedMsg, value, () => RelationshipCreatedMessage);
			}
		}
		private string _relationshipCreatedMsg;

		/// <summary>
		/// DockPane uses this so that operations run while the pane is active join the active map's
		/// undo stack. CreateCollectionCommand also calls UndoAsync and FindRedoOperations on it.
		/// The getter returns null when there is no active view.
		/// </summary>
		public override OperationManager OperationManager
		{
			get
			{
				return MapView.Active?.Map.OperationManager;
			}
		}

		/// <summary>
		/// Values written to the RIND column of PLTS_FREL rows. RIND_SLAVE marks a master-to-slave
		/// row and RIND_PEER marks a collection-to-member row.
		/// </summary>
		private const int RIND_MASTER = 1;
		private const int RIND_SLAVE = 2;
		private const int RIND_PEER = 3;

		/// <summary>
		/// Guards changes to the relationship tree. RefreshRelationshipsAsync and each command take
		/// it before touching nodes, and the constructor registers it for the bound collection.
		/// </summary>
		private object _lockObj = new object();
		private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

		private ObservableCollection<S57GdbRelationships> _s57GdbRelationships = new ObservableCollection<S57GdbRelationships>();
		/// <summary>
		/// The last known map selection, replaced by OnMapSelectionChanged. It is null until a
		/// selection arrives or InitializeAsync finds an active map, and the CanExecute checks
		/// treat null as no selection.
		/// </summary>
		private Dictionary<MapMember, List<long>> m_mapSelection;
		/// <summary>
		/// The map the tree was built from. Refresh and OnMapChanged set it and OnMapClosed clears
		/// it, so those handlers can tell whether an event concerns the map that is shown.
		/// </summary>
		private Map m_activeMap;
		/// <summary>
		/// Opened PLTS_FREL tables keyed by geodatabase connection string. They are filled during a
		/// refresh and kept across refreshes. Commands look up the table by their node's
		/// ParentS57GdbRelationships.ConnectionString and stop with a dialog when it is absent.
		/// </summary>
		private Dictionary<string, Table> m_mapFRELTables = new Dictionary<string, Table>();
		/// <summary>
		/// Opened PLTS_COLLECTIONS tables, keyed and filled the same way as m_mapFRELTables. Every
		/// cached table is read in full on each refresh to build the collection nodes.
		/// </summary>
		private Dictionary<string, Table> m_mapCollectionTables = new Dictionary<string, Table>();

		/// <summary>
		/// GlobalIDs of the nodes the last refresh chose to show, with their layer and ObjectID. A
		/// row known only from a PLTS_FREL record, and a collection reached through a shown member,
		/// gets a (null, -1) placeholder entry.
		/// </summary>
		private Dictionary<Guid, Tuple<FeatureLayer, long>> m_mapFeaturesToDisplay =
			new Dictionary<Guid, Tuple<FeatureLayer, long>>();

		private Dictionary<Guid, long> m_mapGuidToOID = new Dictionary<Guid, long>();
		/// <summary>
		/// Every node the last refresh built, keyed by GlobalID: first the features from the
		/// layers, then the collection rows. The PLTS_FREL pass resolves SRC_UID and DEST_UID
		/// through it, and the candidate pass scans it for unlinked slaves.
		/// </summary>
		private Dictionary<Guid, S57ObjectBase> m_relationshipObjectLookup = new Dictionary<Guid, S57ObjectBase>();

		#region Event Handlers
		/// <summary>
		/// Only stores the selection. The tree is not rebuilt here; the stored value feeds the add
		/// commands and the SelectedSet filter of the next refresh.
		/// </summary>
		private void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
		{
			m_mapSelection = args.Selection;
		}

		/// <summary>
		/// A discard rolls back unsaved edits, including PLTS_FREL and PLTS_COLLECTIONS rows the
		/// tree may already show, so the tree is rebuilt. Other completion types are left to the
		/// undo and redo callbacks of each operation.
		/// </summary>
		private async Task OnEditCompleted(EditCompletedEventArgs args)
		{
			if(args.CompletedType == EditCompletedType.Discard)
			{
				await RefreshRelationshipsAsync();
			}
		}

		/// <summary>
		/// Clears the tree when a different map becomes active, since its nodes refer to layers of
		/// the old map. A null incoming view keeps both the tree and m_activeMap.
		/// </summary>
		private void OnMapChanged(ActiveMapViewChangedEventArgs args)
		{
			Map incomingMap = args.IncomingView?.Map;
			if(args.IncomingView != null && incomingMap != m_activeMap)
			{
				S57GdbRelationships?.Clear();
				m_activeMap = args.IncomingView.Map;
			}
		}

		private void OnMapClosed(MapClosedEventArgs args)
		{
			// Only a close of the map the tree was built from clears it. Other maps closing leave
			// the tree alone.
			Map closedMap = args.MapPane.MapView.Map;

			if(closedMap == m_activeMap)
			{
				S57GdbRelationships?.Clear();
				m_activeMap = null;
			}
		}

		/// <summary>
		/// Nodes keep their data but lose their layer link. Without the link the select, zoom and
		/// pan commands are disabled for them until OnLayersAdded relinks a layer over the same
		/// table. This handler runs on the calling thread without a QueuedTask.
		/// </summary>
		private void OnLayersRemoved(LayerEventsArgs obj)
		{
			if(S57GdbRelationships != null)
			{
				// Only feature layers are handled here. Removed standalone tables come through
				// OnStandaloneTableRemoved.
				foreach(FeatureLayer featLayer in obj.Layers.OfType<FeatureLayer>())
				{
					foreach(S57GdbRelationships rel in S57GdbRelationships)
					{
						foreach(RelationshipGroup relGroup in rel.RelationshipGroups)
						{
							foreach(S57ObjectBase s57Obj in relGroup.Relationships)
							{
								// References are compared, so only nodes that point at this exact
								// layer instance are cleared.
								if(s57Obj.FeatureMapMember == featLayer)
								{
									s57Obj.FeatureMapMember = null;
								}
								else if(s57Obj is S57Master)
								{
									foreach(S57RelationshipChild slave in (s57Obj as S57Master).Slaves)
									{
										if(slave.FeatureMapMember == featLayer)
										{
											slave.FeatureMapMember = null;
										}
									}
								}
								else if(s57Obj is S57Collection)
								{
									foreach(S57RelationshipChild member in (s57Obj as S57Collection).Members)
									{
										if(member.FeatureMapMember == featLayer)
										{
											member.FeatureMapMember = null;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Relinks nodes to a newly added feature layer when its geodatabase and table name match,
		/// so nodes orphaned by OnLayersRemoved become usable again. The dataset and datastore
		/// calls need the main CIM thread, so the work runs in a QueuedTask that is not awaited.
		/// </summary>
		private void OnLayersAdded(LayerEventsArgs obj)
		{
			if(S57GdbRelationships != null)
			{
				QueuedTask.Run(() =>
				{
					foreach(FeatureLayer featLayer in obj.Layers.OfType<FeatureLayer>())
					{
						Dataset featTableDataset = featLayer.GetFeatureClass();
						// Compared with the TableName of nodes, which a refresh sets from the
						// layer table's GetName.
						string strTableName = featTableDataset.GetName();
						using(Datastore addedLayerDatastore = featTableDataset.GetDatastore())
						{
							string strConnectionString = addedLayerDatastore.GetConnectionString();
							foreach(S57GdbRelationships rel in S57GdbRelationships)
							{
								// Only the first root with the same connection string is updated.
								// A refresh builds exactly one root for each connection string.
								if(rel.ConnectionString == strConnectionString)
								{
									foreach(RelationshipGroup relGroup in rel.RelationshipGroups)
									{
										foreach(S57ObjectBase s57Obj in relGroup.Relationships)
										{
											if(s57Obj.TableName == strTableName)
											{
												s57Obj.FeatureMapMember = featLayer;
											}

											// Slaves and members are checked as well, because a
											// child can live in a different class from its parent.
											if(s57Obj is S57Master)
											{
												foreach(S57RelationshipChild slave in (s57Obj as S57Master).Slaves)
												{
													if(slave.TableName == strTableName)
													{
														slave.FeatureMapMember = featLayer;
													}
												}
											}
											else if(s57Obj is S57Collection)
											{
												foreach(S57RelationshipChild member in (s57Obj as S57Collection).Members)
												{
													if(member.TableName == strTableName)
													{
														member.FeatureMapMember = featLayer;
													}
												}
											}
										}
									}

									// break after modifying the collection if the found connection string matches
									break; 
								}
							}
						}
					}
				});
			}
		}

		/// <summary>
		/// Relinks collection nodes to an added PLTS_COLLECTIONS standalone table so they can be
		/// selected again. Like OnLayersAdded, it runs in a QueuedTask that is not awaited.
		/// </summary>
		private void OnStandaloneTableAdded(StandaloneTableEventArgs obj)
		{
			if(S57GdbRelationships != null)
			{
				QueuedTask.Run(() =>
				{
					foreach(StandaloneTable standaloneTable in obj.Tables)
					{
						Dataset standaloneTableDataset = standaloneTable.GetTable();
						string strTableName = standaloneTableDataset.GetName();
						using(Datastore addedLayerDatastore = standaloneTableDataset.GetDatastore())
						{
							string strConnectionString = addedLayerDatastore.GetConnectionString();
							SQLSyntax sqlSyntax = addedLayerDatastore.GetSQLSyntax();
							// ParseTableName splits a qualified name into database, owner and
							// table parts. Only the table part is compared, in upper case, so an
							// owner-qualified or lower-case PLTS_COLLECTIONS table also passes.
							var (_, _, strTableNoSchema) = sqlSyntax.ParseTableName(strTableName);
							if(strTableNoSchema.ToUpper() != "PLTS_COLLECTIONS")
							{
								continue;
							}

							foreach(S57GdbRelationships rel in S57GdbRelationships)
							{
								if(rel.ConnectionString == strConnectionString)
								{
									foreach(RelationshipGroup relGroup in rel.RelationshipGroups)
									{
										if(relGroup.MemberType == RelationshipGroup.GroupType.eCollectionsGroup)
										{
											foreach(S57ObjectBase s57Obj in relGroup.Relationships)
											{
												// Every collection node in a collections group of
												// that geodatabase takes the table, since the
												// collections are rows of the one PLTS_COLLECTIONS
												// table. Members are relinked only when their own
												// TableName equals the added table's name.
												s57Obj.FeatureMapMember = standaloneTable;
												// The cast assumes that a collections group holds
												// only S57Collection nodes.
												foreach(S57RelationshipChild member in (s57Obj as S57Collection).Members)
												{
													if(member.TableName == strTableName)
													{
														member.FeatureMapMember = standaloneTable;
													}
												}
											}
										}
									}
									// break after modifying the collection if the found connection string matches
									break;
								}
							}
						}
					}
				});
			}
		}

		private void OnStandaloneTableRemoved(StandaloneTableEventArgs obj)
		{
			if(S57GdbRelationships != null)
			{
				QueuedTask.Run(() =>
				{
					// Unlinks collection nodes from each removed PLTS_COLLECTIONS table. The loop
					// runs in a QueuedTask that is not awaited.
					foreach(StandaloneTable standaloneTable in obj.Tables)
					{
						// Here the raw layer name is compared, not the parsed table name. Only the
						// geodatabase entry whose collection nodes use this table gets unlinked.
						if(standaloneTable.Name.ToUpper() == "PLTS_COLLECTIONS")
						{
							foreach(S57GdbRelationships rel in S57GdbRelationships)
							{
								// A root is skipped unless one of its collections groups holds a
								// collection linked to this very table instance.
								if(!rel.RelationshipGroups.Any(group => group.MemberType == RelationshipGroup.GroupType.eCollectionsGroup &&
									group.Relationships.Any(s57 => s57.FeatureMapMember == standaloneTable)))
								{
									continue;
								}

								foreach(RelationshipGroup relGroup in rel.RelationshipGroups)
								{
									if(relGroup.MemberType == RelationshipGroup.GroupType.eCollectionsGroup)
									{
										foreach(S57ObjectBase s57Obj in relGroup.Relationships)
										{
											// Every collection in the group is unlinked, matching
											// how OnStandaloneTableAdded links all of them to one
											// table.
											s57Obj.FeatureMapMember = null;
											foreach(S57RelationshipChild member in (s57Obj as S57Collection).Members)
											{
												if(member.FeatureMapMember == standaloneTable)
												{
													member.FeatureMapMember = null;
												}
											}
										}
									}
								}
								// Only the first matching root is unlinked for each removed table.
								break;
							}
						}
					}
				});
			}
		}

		#endregion

		#region Commands
		private RelayCommand _refreshCmd;

		/// <summary>
		/// A refresh started by the user passes false, so an invalid nautical workspace is
		/// reported. Refreshes started by undo, redo or a discard use the default and suppress that
		/// dialog.
		/// </summary>
		public ICommand RefreshCommand
		{
			get
			{
				return _refreshCmd ??
					   (_refreshCmd = new RelayCommand(() =>
					   {
						   return RefreshRelationshipsAsync(false);
					   }, true));
			}
		}

		private RelayCommand _removeRelationshipCmd;

		/// <summary>
		/// Accepts any S57ObjectBase, but RemoveRelationshipAsync acts only on S57RelationshipChild
		/// nodes. For other nodes only the counters are reset.
		/// </summary>
		public ICommand RemoveRelationshipCommand
		{
			get
			{
				return _removeRelationshipCmd ?? (_removeRelationshipCmd = new RelayCommand(async (param) =>
					   {
						   RelationshipCreationCount = 0;
						   AddRelationshipCompleted = false;

						   if(param is S57ObjectBase)
						   {
							   await RemoveRelationshipAsync(param);
						   }
					   }, () => { return true; }, true, true));
			}
		}

		private RelayCommand _removeAllSlavesCmd;

		/// <summary>
		/// Deletes every PLTS_FREL row that links a master to its slaves in one undoable operation,
		/// then offers the former slaves to all masters as candidates. The command is enabled only
		/// for a master with at least one slave.
		/// </summary>
		public ICommand RemoveAllSlavesCommand
		{
			get
			{
				return _removeAllSlavesCmd ?? (_removeAllSlavesCmd = new RelayCommand(async (param) =>
					   {
						   SetBusy(true);
						   RelationshipCreationCount = 0;
						   AddRelationshipCompleted = false;

						   try
						   {
							   EditOperation removeAllOP = new EditOperation();

							   if(param is S57Master)
							   {
								   S57Master master = (param as S57Master);

								   // A master without a root gives a null key, which makes
								   // TryGetValue throw into the outer catch and its error box.
								   if(!m_mapFRELTables.TryGetValue(master.ParentS57GdbRelationships?.ConnectionString, out Table frelTable))
								   {
									   DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteAllEquipment, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
									   return;
								   }

								   // The undo and redo callbacks rebuild the whole tree, because
								   // the in-place changes below are not reversed by the operation.
								   removeAllOP.Name = RelationshipManagerRes.RemoveAllEquipment;
								   removeAllOP.SetOnUndone(async () => await RefreshRelationshipsAsync());
								   removeAllOP.SetOnRedone(async () => await RefreshRelationshipsAsync());

								   foreach(S57RelationshipChild child in master.Slaves)
								   {
									   // RemoveRelationshipAsync sets -1 after deleting a row, and
									   // a child with a negative row ObjectID queues no delete.
									   if(child.RelationshipRowOID >= 0)
									   {
										   removeAllOP.Delete(frelTable, child.RelationshipRowOID);
									   }
								   }

								   try
								   {
									   SetBusy(true);

									   // ExecuteAsync returning false means nothing was written,
									   // so the return leaves the tree unchanged.
									   if(!await removeAllOP.ExecuteAsync())
									   {
										   DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteRelationship, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
										   return;
									   }
								   }
								   catch(Exception err)
								   {
									   MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
									   return;
								   }
								   finally
								   {
									   SetBusy(false);
								   }

								   // The local tree is updated only after the operation has executed.
								   lock(_lockObj)
								   {
									   // The slaves are copied before ClearSlaves empties the
									   // master's list, so they can still be handed on below.
									   List<S57RelationshipChild> orphanedSlaves = master.Slaves.ToList();
									   master.ClearSlaves();
									   // With ShowOnlyExistingRelationships set, the now empty
									   // master leaves the tree, matching the filter a refresh
									   // applies.
									   if(ShowOnlyExistingRelationships)
									   {
										   master.ParentS57GdbRelationships.RemoveMaster(master);
									   }

									   // The freed slaves become candidates of every remaining
									   // master, their former master too when it stays in the
									   // tree. Expanded masters refilter their candidates in the
									   // background, and a failure is only written to the debug
									   // output.
									   foreach(S57Master master2 in master.ParentS57GdbRelationships.Masters)
									   {
										   foreach(S57RelationshipChild child in orphanedSlaves)
										   {
											   master2.AddCandidateSlave(child);
										   }
										   if(master2.IsExpanded)
										   {
											   master2.FilterCandidateSlavesAsync().ContinueWith(t => System.Diagnostics.Debug.WriteLine(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
										   }
									   }
								   }
							   }
						   }
						   catch(Exception err)
						   {
							   MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
						   }
						   finally
						   {
							   SetBusy(false);
						   }
					   }, (javaObj) => javaObj is S57Master && (javaObj as S57Master).Slaves.Any(), true, true));
			}
		}

		private RelayCommand _addToCollectionCmd;

		/// <summary>
		/// Adds the selected features to an existing collection. The command is enabled whenever
		/// the stored selection has at least one entry, and the work is done by
		/// AddSelectedToCollectionAsync.
		/// </summary>
		public ICommand AddSelectedToCollectionCommand
		{
			get
			{
				return _addToCollectionCmd ?? (_addToCollectionCmd = new RelayCommand(async (param) =>
					   {
						   SetBusy(true);
						   RelationshipCreationCount = 0;
						   AddRelationshipCompleted = false;

						   try
						   {
							   if(param is S57Collection)
							   {
								   await AddSelectedToCollectionAsync(param);
								   AddRelationshipCompleted = true;
							   }
						   }
						   catch(Exception err)
						   {
							   MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
						   }
						   finally
						   {
							   SetBusy(false);
						   }
					   }, () => (m_mapSelection != null && m_mapSelection.Count > 0), true, true));
			}
		}

		private RelayCommand _createCollectionCmd;

		/// <summary>
		/// Creates an aggregation or association row in PLTS_COLLECTIONS for a collections group,
		/// then fills it with the selected features. If no member row can be created, the new row
		/// is undone again and its redo entry removed, so no empty collection remains.
		/// </summary>
		public ICommand CreateCollectionCommand
		{
			get
			{
				return _createCollectionCmd ?? (_createCollectionCmd = new RelayCommand(async (param) =>
					   {
						   SetBusy(true);
						   RelationshipCreationCount = 0;
						   AddRelationshipCompleted = false;

						   try
						   {
							   if(param is RelationshipGroup)
							   {
								   RelationshipGroup relGroup = param as RelationshipGroup;

								   EditOperation addCollectionOp = new EditOperation();

								   bool bIsAggregation = (relGroup.MemberType == RelationshipGroup.GroupType.eAggregationsGroup);
								   // These subtype names are matched against the collections
								   // table's subtypes below, and a refresh uses the same names to
								   // set the kind of each collection row.
								   string sSubtype = (bIsAggregation ? "C_AGGR_Aggregation" : "C_ASSO_Association");

								   // Stays -1 if the table has no subtype with the chosen name.
								   // That -1 is then written as the subtype of the new row.
								   int iSubtype = -1;
								   string sNewCollectionLNAM = "";
								   MapMember collectionTableMapMember = null;
								   RowToken token = null;
								   bool bCollectionMembersAdded = false;

								   S57Collection.CollectionType collectionType = (relGroup.MemberType == RelationshipGroup.GroupType.eAggregationsGroup) ?
									   S57Collection.CollectionType.eAggregation : S57Collection.CollectionType.eAssociation;

								   uint iCurrentCompScale = 0;
								   // The node is filled in only after the row exists, from the
								   // token and the values gathered in the queued task.
								   S57Collection newCollection = new S57Collection()
								   {
									   ParentS57GdbRelationships = relGroup.ParentS57GdbRelationships,
									   S57CollectionType = collectionType,
									   Subtype = sSubtype
								   };

								   // adding the selection into the collection
								   // and prep for the construction of the 
								   // new S57Collection object
								   await QueuedTask.Run(() =>
								   {
									   string strConnectionString = relGroup.ParentS57GdbRelationships?.ConnectionString;
									   // Returning here leaves token null, so nothing more happens
									   // after the await.
									   if(!m_mapCollectionTables.TryGetValue(strConnectionString, out Table collectionTable))
									   {
										   string strMsg = string.Format(RelationshipManagerRes.InvalidTargetWorkspace, strConnectionString);
										   DialogManager.ShowMessageBox(strMsg, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
										   return;
									   }

									   IReadOnlyList<Subtype> collectionSubtypes = collectionTable.GetDefinition().GetSubtypes();
									   foreach(Subtype collectionSubtype in collectionSubtypes)
									   {
										   if(collectionSubtype.GetName() == sSubtype)
										   {
											   iSubtype = collectionSubtype.GetCode();
											   break;
										   }
									   }

									   // The current compilation scale is stamped on the
									   // collection row and kept on the node.
									   // AddSelectedToCollectionAsync later copies it to the
									   // member rows through collection.CompilationScale.
									   iCurrentCompScale = (uint)S57CompilationScale.GetInstance().Result.CompilationScale;
									   addCollectionOp.Name = bIsAggregation ? RelationshipManagerRes.CreateAggregation : RelationshipManagerRes.CreateAssociation;
									   addCollectionOp.SetOnUndone(async () => await RefreshRelationshipsAsync());
									   addCollectionOp.SetOnRedone(async () => await RefreshRelationshipsAsync());

									   // Besides the subtype and scale, NIS_PRODUCTS is fixed at
									   // 1.
									   Dictionary<string, object> attrs = new Dictionary<string, object>();
									   attrs.Add(collectionTable.GetDefinition().GetSubtypeField(), iSubtype);
									   attrs.Add("PLTS_COMP_SCALE", iCurrentCompScale);
									   attrs.Add("NIS_PRODUCTS", 1);

									   // CreateEx returns a token whose ObjectID and GlobalID
									   // become usable once the operation has executed.
									   token = addCollectionOp.CreateEx(collectionTable, attrs);
									   // Execute runs synchronously on this thread, so the row
									   // exists before it is read back. This operation holds only
									   // the collection row; the member rows go in a second
									   // operation.
									   if(!addCollectionOp.Execute())
									   {
										   token = null;
										   DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorCreateCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
										   return;
									   }

									   // LNAM is not among the attributes set above, so it is read
									   // back from the stored row by its GlobalID, formatted in
									   // the braced "B" style and upper-cased.
									   string strWhereClause = collectionTable.GetDefinition().GetGlobalIDField() + " = '" + token.GlobalID.Value.ToString("B").ToUpper() + "'";
									   QueryFilter queryFilter = new QueryFilter() { WhereClause = strWhereClause, SubFields = "LNAM" };
									   using(RowCursor rowCursor = collectionTable.Search(queryFilter, true))
									   {
										   if(rowCursor.MoveNext())
										   {
											   sNewCollectionLNAM = (string)rowCursor.Current["LNAM"];
										   }
									   }

									   // The collection's map member comes from an existing
									   // collection in the group or, failing that, from a
									   // standalone table named exactly PLTS_COLLECTIONS in the
									   // same geodatabase. It stays null when neither exists.
									   if(relGroup.Relationships.Count > 0)
									   {
										   collectionTableMapMember = relGroup.Relationships[0].FeatureMapMember;
									   }
									   else
									   {
										   IReadOnlyList<StandaloneTable> standaloneTables = MapView.Active?.Map?.StandaloneTables;
										   foreach(StandaloneTable stblDefinition in standaloneTables)
										   {
											   Table table = stblDefinition.GetTable();
											   if(table.GetName() == "PLTS_COLLECTIONS")
											   {
												   using(Datastore datastore = table.GetDatastore())
												   {
													   if(datastore.GetConnectionString() == relGroup.ParentS57GdbRelationships.ConnectionString)
													   {
														   collectionTableMapMember = stblDefinition;
														   break;
													   }
												   }
											   }
										   }
									   }
								   });

								   // A null token means the table was missing or the create
								   // failed, and the dialogs have already been shown.
								   if(token != null)
								   {
									   newCollection.FeatureMapMember = collectionTableMapMember;
									   newCollection.LNAM = sNewCollectionLNAM;
									   newCollection.GUID = token.GlobalID.Value;
									   newCollection.OID = token.ObjectID.Value;
									   newCollection.FCSubtype = iSubtype;
									   newCollection.CompilationScale = iCurrentCompScale;
									   // AddSelectedToCollectionAsync opens its own QueuedTask and
									   // creates the member rows. It returns true only if at least
									   // one row was written.
									   await QueuedTask.Run(async () =>
									   {
										   bCollectionMembersAdded = await AddSelectedToCollectionAsync(newCollection);
									   });

									   if(bCollectionMembersAdded == true)
									   {
										   // The collection joins the tree only once it has
										   // members, so the tree never shows an empty new
										   // collection.
										   lock(_lockObj)
										   {
											   newCollection.ParentS57GdbRelationships.AddCollection(newCollection);
										   }
									   }
									   else
									   {
										   // if no members were added the undo the empty collection
										   await OperationManager.UndoAsync();

										   // find and remove the undone operation so we don't end up with a NOP in the redo.
										   List<Operation> undoneCreateEquipmentOps = OperationManager.FindRedoOperations(op => op.Name == addCollectionOp.Name);
										   // Only the first redo entry with this operation's name
										   // is removed.
										   if(undoneCreateEquipmentOps.Count > 0)
										   {
											   OperationManager.RemoveRedoOperation(undoneCreateEquipmentOps[0]);
										   }
									   }
								   }
							   }
						   }
						   catch(Exception err)
						   {
							   MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
						   }
						   finally
						   {
							   SetBusy(false);
						   }
					   }, () => (m_mapSelection != null && m_mapSelection.Count > 0), true, true));
			}
		}

		private RelayCommand _deleteCollectionCmd;

		/// <summary>
		/// Deletes the collection row and the PLTS_FREL row of each member in one operation, then
		/// drops the collection from the tree. The command is enabled only for collections with an
		/// ObjectID above 0.
		/// </summary>
		public ICommand DeleteCollectionCommand
		{
			get
			{
				return _deleteCollectionCmd ?? (_deleteCollectionCmd = new RelayCommand(async (param) =>
					   {
						   SetBusy(true);
						   RelationshipCreationCount = 0;
						   AddRelationshipCompleted = false;

						   try
						   {
							   EditOperation deleteCollectionOP = new EditOperation();

							   if(param is S57Collection)
							   {
								   S57Collection collection = param as S57Collection;

								   // Both tables must be cached for this geodatabase. A miss on
								   // either one stops the command before any delete is queued.
								   if(!m_mapFRELTables.TryGetValue(collection.ParentS57GdbRelationships?.ConnectionString, out Table frelTable))
								   {
									   DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
									   return;
								   }
								   if(!m_mapCollectionTables.TryGetValue(collection.ParentS57GdbRelationships?.ConnectionString, out Table collectionTable))
								   {
									   DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
									   return;
								   }

								   // The undo and redo callbacks rebuild the tree, so an undo
								   // brings the collection and its members back from the database.
								   deleteCollectionOP.Name = RelationshipManagerRes.DeleteCollection;
								   deleteCollectionOP.SetOnUndone(async () => await RefreshRelationshipsAsync());
								   deleteCollectionOP.SetOnRedone(async () => await RefreshRelationshipsAsync());

								   // Member rows are deleted by their stored RelationshipRowOID,
								   // with no check for a negative value here.
								   deleteCollectionOP.Delete(collectionTable, collection.OID);
								   foreach(S57RelationshipChild child in collection.Members)
								   {
									   deleteCollectionOP.Delete(frelTable, child.RelationshipRowOID);
								   }

								   try
								   {
									   SetBusy(true);

									   // A false result leaves both the data and the tree
									   // unchanged.
									   if(!await deleteCollectionOP.ExecuteAsync())
									   {
										   DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
										   return;
									   }
								   }
								   catch(Exception err)
								   {
									   MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
									   return;
								   }
								   finally
								   {
									   SetBusy(false);
								   }

								   lock(_lockObj)
								   {
									   // The tree changes only after the delete has executed.
									   collection.ParentS57GdbRelationships.RemoveCollection(collection);
								   }
							   }
						   }
						   catch(Exception err)
						   {
							   MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
						   }
						   finally
						   {
							   SetBusy(false);
						   }
					   }, (javaObj) =>
					   {
						   if(javaObj is S57Collection && (javaObj as S57Collection).OID > 0)
						   {
							   return true;
						   }

						   return false;
					   }, true, true));
			}
		}

		private RelayCommand _addSelectedSlavesCmd;

		/// <summary>
		/// Pairs selected masters with selected slave-type features by geometry and writes one
		/// PLTS_FREL row for each unambiguous pair. Only selections from the geodatabase of the
		/// group passed as the parameter are used, and a selection spanning two geodatabases stops
		/// the command with an error.
		/// </summary>
		public ICommand AddSelectedSlavesCommand
		{
			get
			{
				return _addSelectedSlavesCmd ?? (_addSelectedSlavesCmd = new RelayCommand(async (param) =>
					   {
						   SetBusy(true);
						   RelationshipCreationCount = 0;
						   AddRelationshipCompleted = false;

						   // Stays empty when the parameter is not a RelationshipGroup. Then no
						   // layer passes the connection-string check below, and the command ends
						   // with the invalid-selection message.
						   string sTargetConnectionString = "";

						   if(param is RelationshipGroup)
						   {
							   RelationshipGroup relGroup = param as RelationshipGroup;
							   sTargetConnectionString = relGroup.ParentS57GdbRelationships.ConnectionString;
						   }

						   try
						   {
							   EditOperation insertOp = new EditOperation();

							   string sConnectionString = "";
							   MasterSlaveConfiguration msConfig = null;
							   Table frelTable = null;
							   S57GdbRelationships selectedS57GdbRelationship = null;
							   List<S57Master> listSelectedMasters = new List<S57Master>();
							   List<S57RelationshipChild> listSelectedCandidateSlaves = new List<S57RelationshipChild>();
							   List<Tuple<S57Master, S57RelationshipChild, RowToken>> listNewRelationshipsToCreate = new List<Tuple<S57Master, S57RelationshipChild, RowToken>>();
							   // Collects slaves that intersect more than one selected master, so
							   // they can be reported after the queued task.
							   List<S57RelationshipChild> listAmbiguousSlaves = new List<S57RelationshipChild>();
							   bool bInsertFailed = false;

							   // Everything up to Execute runs on the main CIM thread. The lists
							   // declared above carry the results back to the code after the
							   // await.
							   await QueuedTask.Run(() =>
							   {
								   foreach(KeyValuePair<MapMember, List<long>> pair in m_mapSelection)
								   {
									   if(pair.Key is FeatureLayer)
									   {
										   FeatureLayer featLayer = pair.Key as FeatureLayer;
										   Table featureTable = featLayer.GetTable();
										   if(featureTable != null)
										   {
											   using(Datastore selectedDatastore = featureTable.GetDatastore())
											   {
												   // The table part of the name, without schema, is
												   // what nodes store for masters and slaves here.
												   var (_, _, strTableNoSchema) = selectedDatastore.GetSQLSyntax().ParseTableName(featureTable.GetName());
												   string strSelectedTable = strTableNoSchema;
												   string strSelectedConnectionString = selectedDatastore.GetConnectionString();

												   // The first selected layer fixes the geodatabase
												   // and, with it, the root node and the PLTS_FREL
												   // table for the whole command.
												   if(sConnectionString.Length == 0)
												   {
													   sConnectionString = strSelectedConnectionString;
													   try
													   {
														   // First throws when no root has this connection
														   // string, for example when the layer was not part of
														   // the last refresh. That layer is then skipped.
														   selectedS57GdbRelationship =
															   S57GdbRelationships.Where(gdbRel => gdbRel.ConnectionString == sConnectionString).First();
													   }
													   catch
													   {
														   continue;
													   }

													   if(!m_mapFRELTables.TryGetValue(sConnectionString, out frelTable))
													   {
														   DialogManager.ShowMessageBox(
															   string.Format(RelationshipManagerRes.FailedToGetFRELTable, sConnectionString), 
															   RelationshipManagerRes.Error,
															   MessageBoxButton.OK, MessageBoxImage.Error);
														   return;
													   }
								   				   }
												   else if(sConnectionString != strSelectedConnectionString)
												   {
													   MessageBox.Show(RelationshipManagerRes.MultipleGeodatabaseError,
														   RelationshipManagerRes.Error,
														   MessageBoxButton.OK, MessageBoxImage.Error);
													   return;
												   }

												   if(sConnectionString != sTargetConnectionString)
												   {
													   continue;
												   }

												   // Each selected ObjectID is first looked up among
												   // the nodes of the last refresh. A known master
												   // joins listSelectedMasters, a known slave is
												   // ignored, and an unparented candidate slave joins
												   // listSelectedCandidateSlaves. IDs not found are
												   // read from the layer below.
												   List<long> missingOIDs = new List<long>();
												   foreach (long selectedOID in pair.Value)
												   {
													   bool bFound = false;
													   foreach (S57Master master in selectedS57GdbRelationship.Masters)
													   {
														   if (master.TableName == strSelectedTable &&
															   master.OID == selectedOID)
														   {
															   bFound = true;
															   listSelectedMasters.Add(master);
															   break;
														   }

														   foreach (S57RelationshipChild slave in master.Slaves)
														   {
															   if (slave.TableName == strSelectedTable &&
																   slave.OID == selectedOID)
															   {
																   bFound = true;
																   break;
															   }
														   }

														   if (!bFound)
														   {
															   foreach (S57RelationshipChild candidateSlave in master.CandidateSlaves)
															   {
																   if (candidateSlave.TableName == strSelectedTable &&
																	   candidateSlave.OID == selectedOID)
																   {
																	   bFound = true;
																	   // A candidate that already has a parent counts as
																	   // found but is not added, so it is neither read
																	   // again nor paired.
																	   if (candidateSlave.Parent != null)
																	   {
																		   break;
																	   }

																	   listSelectedCandidateSlaves.Add(candidateSlave);
																	   break;
																   }
															   }
														   }
														   if (bFound)
														   {
															   break;
														   }
													   }

													   if (!bFound)
													   {
														   missingOIDs.Add(selectedOID);
													   }
												   }

												   // Selected features that the last refresh did not
												   // load, such as those outside the extent it used,
												   // are read now. The master-slave configuration of
												   // their subtype classifies them.
												   if(missingOIDs.Count > 0)
												   {
													   QueryFilter queryFilter = new QueryFilter()
													   {
														   ObjectIDs = missingOIDs
													   };

													   // The configuration is fetched once per command,
													   // from the first table that needs it. A geodatabase
													   // without one stops the command.
													   if(msConfig == null)
													   {
														   msConfig = MasterSlaveConfiguration.GetInstance(featureTable);
														   if(msConfig == null)
														   {
															   MessageBox.Show(

																   string.Format(RelationshipManagerRes.InvalidNauticalWorkspace, sConnectionString),
																   RelationshipManagerRes.Error, 
																   MessageBoxButton.OK, MessageBoxImage.Error);
															   return;
														   }
													   }
													   // Subtype names are needed for the SRC_SUB and
													   // DEST_SUB columns, so a class without subtypes is
													   // skipped.
													   IReadOnlyList<Subtype> selectedSubtypes = featLayer.GetFeatureClass().GetDefinition().GetSubtypes();
													   if(selectedSubtypes.Count == 0)
													   {
														   continue;
													   }
													   using(RowCursor rowCursor = featLayer.Search(queryFilter))
													   {
														   while(rowCursor != null && rowCursor.MoveNext())
														   {
															   using(Feature feature = (Feature)rowCursor.Current)
															   {
																   // The subtype is read from a field named FCSubtype,
																   // not from the field the class defines as its
																   // subtype field.
																   int iFCSubtype = (int)feature["FCSubtype"];
																   MasterSlaveConfiguration.RIND rind = msConfig.GetRIND(
																	   strSelectedTable, iFCSubtype);

																   // Features whose subtype maps to neither Master nor
																   // Slave are ignored.
																   if(rind == MasterSlaveConfiguration.RIND.Master)
																   {
																	   // selection should be associated with a master
																	   S57Master justFetchedMaster = new S57Master()
																	   {
																		   FCSubtype = iFCSubtype,
																		   CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
																		   FeatureMapMember = pair.Key,
																		   GUID = feature.GetGlobalID(),
																		   TableName = strSelectedTable,
																		   OID = feature.GetObjectID(),
																		   IsConflate = ((int?)feature["IS_CONFLATE"] == -1),
																		   LNAM = (string)feature["LNAM"],
																		   Subtype = selectedSubtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
																		   NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
																		   ParentS57GdbRelationships = selectedS57GdbRelationship,
																		   Geometry = feature.GetShape()
																	   };
																	   // This new node is not in the tree yet. AddMaster
																	   // after the operation attaches it if it takes part
																	   // in a pair.
																	   listSelectedMasters.Add(justFetchedMaster);
																   }
																   else if(rind == MasterSlaveConfiguration.RIND.Slave)
																   {
																	   // selection should be associated with a slave
																	   S57RelationshipChild justFetchedSlave = new S57RelationshipChild()
																	   {
																		   AllowedSlave = true,
																		   TableName = strSelectedTable,
																		   FCSubtype = iFCSubtype,
																		   Subtype = selectedSubtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
																		   FeatureMapMember = featLayer,
																		   GUID = feature.GetGlobalID(),
																		   OID = feature.GetObjectID(),
																		   CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
																		   IsConflate = ((int?)feature["IS_CONFLATE"] == -1),
																		   LNAM = (string)feature["LNAM"],
																		   NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
																		   ParentS57GdbRelationships = selectedS57GdbRelationship,
																		   Geometry = feature.GetShape()
																	   };
																	   listSelectedCandidateSlaves.Add(justFetchedSlave);
																   }
															   }
														   }
													   }
												   }
											   }
										   }
									   }

									   // loop through the listSelectedCandidates
									   // to see if each geometry falls within ONLY one 
									   // Master in the listSelectedMasters
									   // listSelectedCandidateSlaves

									   // establish relationship where appropriate
									   // adding it to the newly created relationship list
									   // and adding it as a candidate Slave if it's really new
									   // and not just preexisting in the FREL
								   }

								   // Each candidate is paired only with a selected master whose
								   // geometry intersects it. A candidate intersecting no master is
								   // left out. One intersecting several keeps the first as a match
								   // and is added to listAmbiguousSlaves once for each further
								   // master; for example, over M1 and M2 it matches M1, and M2
								   // sets bSkip.
								   foreach(S57RelationshipChild candidateSlave in listSelectedCandidateSlaves)
								   {
									   S57Master matchingMaster = null;
									   bool bSkip = false;
									   foreach(S57Master master in listSelectedMasters)
									   {
										   if(GeometryEngine.Instance.Intersects(master.Geometry, candidateSlave.Geometry))
										   {
											   if(matchingMaster != null)
											   {
												   bSkip = true;
												   listAmbiguousSlaves.Add(candidateSlave);
											   }
											   else
											   {
												   matchingMaster = master;
											   }
										   }
									   }

									   // An ambiguous candidate creates no row, even though
									   // matchingMaster was set by the first intersecting master.
									   if(!bSkip && matchingMaster != null)
									   {
										   // The token slot stays null until CreateEx fills it
										   // below.
										   listNewRelationshipsToCreate.Add(
											   new Tuple<S57Master, S57RelationshipChild, RowToken>(
												   matchingMaster, candidateSlave, null));
									   }
								   }

								   // if some relationships are about to be created
								   // then create them, otherwise fall out of the op
								   // if there were no relationships to create
								   if(listNewRelationshipsToCreate.Count > 0)
								   {
									   insertOp.Name = RelationshipManagerRes.CreateStructureEquipment;
									   insertOp.SetOnUndone(async () => await RefreshRelationshipsAsync());
									   insertOp.SetOnRedone(async () => await RefreshRelationshipsAsync());
									   // Each token is stored back into its tuple, so the row
									   // ObjectIDs can be copied onto the slave nodes after
									   // Execute.
									   for(int i = 0; i < listNewRelationshipsToCreate.Count; i++)
									   {
										   Tuple<S57Master, S57RelationshipChild, RowToken> pair = listNewRelationshipsToCreate[i];

										   // add the relationship record
										   S57Master newRelMaster = pair.Item1;
										   S57RelationshipChild newRelSlave = pair.Item2;
										   Dictionary<string, object> attrs = new Dictionary<string, object>();
										   // The source columns describe the master and the
										   // destination columns the slave. The scale, conflation
										   // flag and products all come from the master.
										   attrs.Add("RIND", RIND_SLAVE);
										   attrs.Add("SRC_UID", newRelMaster.GUID);
										   attrs.Add("SRC_FC", newRelMaster.TableName);
										   attrs.Add("SRC_SUB", newRelMaster.Subtype);
										   attrs.Add("SRC_LNAM", newRelMaster.LNAM);
										   attrs.Add("DEST_UID", newRelSlave.GUID);
										   attrs.Add("DEST_FC", newRelSlave.TableName);
										   attrs.Add("DEST_SUB", newRelSlave.Subtype);
										   attrs.Add("DEST_LNAM", newRelSlave.LNAM);
										   attrs.Add("PLTS_COMP_SCALE", newRelMaster.CompilationScale);
										   attrs.Add("IS_CONFLATE", newRelMaster.IsConflate);
										   attrs.Add("NIS_PRODUCTS", newRelMaster.NISProductType);

										   RowToken token = insertOp.CreateEx(frelTable, attrs);
										   listNewRelationshipsToCreate[i] = new Tuple<S57Master, S57RelationshipChild, RowToken>(pair.Item1, pair.Item2, token);
									   }

									   // Execute runs synchronously inside the queued task and
									   // writes every new row as one undoable operation.
									   if(!insertOp.Execute())
									   {
										   DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddEquipment, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
										   // Returning inside the lambda does not stop the
										   // command, so the flag tells the code after the await
										   // not to read ObjectIDs from tokens that were never
										   // executed.
										   bInsertFailed = true;
										   return;
									   }
								   }
								   else
								   {
									   // Reached when no candidate intersects exactly one selected
									   // master, or when no selection belonged to the target
									   // geodatabase.
									   DialogManager.ShowMessageBox(RelationshipManagerRes.CreateMasterSlaveInvalidSelection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
									   return;
								   }
							   });

							   // Ambiguous slaves are reported even when other pairs were created,
							   // each listed by LNAM and subtype.
							   if(listAmbiguousSlaves.Count > 0)
							   {
								   string strMsg = RelationshipManagerRes.AmbiguousMasterMessage;
								   foreach(S57RelationshipChild slave in listAmbiguousSlaves)
								   {
									   strMsg += "\n" + slave.LNAM + " (" + slave.Subtype + ")";
								   }
								   MessageBox.Show(strMsg, @"", MessageBoxButton.OK, MessageBoxImage.Exclamation);
							   }

							   if(bInsertFailed)
							   {
								   return;
							   }

							   // Nodes change only after a successful Execute, so a failed insert
							   // leaves the tree matching the database.
							   lock(_lockObj)
							   {
								   foreach(Tuple<S57Master, S57RelationshipChild, RowToken> pair in listNewRelationshipsToCreate)
								   {
									   pair.Item1.AddSlave(pair.Item2);
									   // The row ObjectID lets RemoveRelationshipAsync delete this
									   // link later.
									   pair.Item2.RelationshipRowOID = pair.Item3.ObjectID.Value;
									   // AddMaster runs for every created pair, including masters
									   // read from the layer during this command, which were not
									   // in the tree yet.
									   selectedS57GdbRelationship.AddMaster(pair.Item1);
								   }
								   RelationshipCreationCount = listNewRelationshipsToCreate.Count;
								   AddRelationshipCompleted = true;
							   }
						   }
						   catch(Exception err)
						   {
							   MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
						   }
						   finally
						   {
							   SetBusy(false);
						   }
					   }, () => 
					   {
						   // The command needs at least two selected features. For example, one
						   // layer with OIDs {5} gives false, while one layer with {5, 9}, or two
						   // layers with one OID each, gives true.
						   if(m_mapSelection == null)
						   {
							   return false;
						   }
						   return (m_mapSelection.Count > 1 || (m_mapSelection.Count == 1 && m_mapSelection.First().Value.Count > 1));
					   }, true, true));
			}
		}

		private RelayCommand _addSlaveCmd;

		/// <summary>
		/// Links one candidate slave to one master. The parameter is a two-element array with the
		/// candidate first and the master second, and any other shape does nothing. The command is
		/// enabled when the first element is a child that HasRelationship reports as unlinked.
		/// </summary>
		public ICommand AddSlaveCommand
		{
			get
			{
				return _addSlaveCmd ?? (_addSlaveCmd = new RelayCommand(async (param) =>
					   {
						   SetBusy(true);
						   RelationshipCreationCount = 0;
						   AddRelationshipCompleted = false;

						   try
						   {
							   if(param is Object[])
							   {
								   Object[] paramList = param as Object[];

								   if(paramList.Length != 2)
								   {
									   return;
								   }

								   S57RelationshipChild candidateSlave = paramList[0] as S57RelationshipChild;
								   S57Master master = paramList[1] as S57Master;

								   if(candidateSlave != null && master != null)
								   {
									   EditOperation addSlaveOp = new EditOperation();
									   RowToken token = null;

									   await QueuedTask.Run(() =>
									   {
										   // The table is looked up through the candidate's root,
										   // so the candidate and the master are expected to come
										   // from the same geodatabase.
										   if(!m_mapFRELTables.TryGetValue(candidateSlave.ParentS57GdbRelationships?.ConnectionString, out Table frelTable))
										   {
											   DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddEquipment, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
											   return;
										   }

										   addSlaveOp.Name = RelationshipManagerRes.AddEquipment;
										   addSlaveOp.SetOnUndone(async () => await RefreshRelationshipsAsync());
										   addSlaveOp.SetOnRedone(async () => await RefreshRelationshipsAsync());

										   // The row has the same layout as those written by
										   // AddSelectedSlavesCommand, with the master as source
										   // and the candidate as destination.
										   Dictionary<string, object> attrs = new Dictionary<string, object>();
										   attrs.Add("RIND", RIND_SLAVE);
										   attrs.Add("SRC_UID", master.GUID);
										   attrs.Add("SRC_FC", master.TableName);
										   attrs.Add("SRC_SUB", master.Subtype);
										   attrs.Add("SRC_LNAM", master.LNAM);
										   attrs.Add("DEST_UID", candidateSlave.GUID);
										   attrs.Add("DEST_FC", candidateSlave.TableName);
										   attrs.Add("DEST_SUB", candidateSlave.Subtype);
										   attrs.Add("DEST_LNAM", candidateSlave.LNAM);
										   attrs.Add("PLTS_COMP_SCALE", master.CompilationScale);
										   attrs.Add("IS_CONFLATE", master.IsConflate);
										   attrs.Add("NIS_PRODUCTS", master.NISProductType);

										   token = addSlaveOp.CreateEx(frelTable, attrs);

										   try
										   {
											   SetBusy(true);

											   // Execute runs synchronously inside the queued task,
											   // so the token's ObjectID is set when the task
											   // returns.
											   if(!addSlaveOp.Execute())
											   {
												   token = null;
												   DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddEquipment, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
												   return;
											   }
										   }
										   catch(Exception err)
										   {
											   token = null;
											   MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
										   }
										   finally
										   {
											   SetBusy(false);
										   }
									   });

									   // On failure or exception the token is cleared, and a null
									   // token here means the tree is not touched.
									   if(token != null)
									   {
										   lock(_lockObj)
										   {
											   candidateSlave.RelationshipRowOID = token.ObjectID.Value;
											   master.AddSlave(candidateSlave);
											   RelationshipCreationCount = 1;
											   AddRelationshipCompleted = true;

											   // A linked slave is taken out of the candidate lists
											   // of all other masters in its root.
											   foreach(S57Master master2 in master.ParentS57GdbRelationships.Masters)
											   {
												   if(master2 != master)
												   {
													   master2.RemoveCandidateSlave(candidateSlave);
												   }
											   }
										   }
									   }
								   }
							   }
						   }
						   catch(Exception err)
						   {
							   MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
						   }
						   finally
						   {
							   SetBusy(false);
						   }
					   }, (javaObj) =>
					   {
						   if(javaObj is Object[])
						   {
							   Object[] paramList = javaObj as Object[];
							   if(paramList.Length > 0)
							   {
								   if(paramList[0] is S57RelationshipChild)
								   {
									   return !(paramList[0] as S57RelationshipChild).HasRelationship;
								   }
							   }
						   }
						   return false;
					   }, true, true));
			}
		}

		private RelayCommand _selectCmd;

		/// <summary>
		/// Replaces the map selection with the node's feature, after checking that its ObjectID
		/// still exists in the table. A missing row shows FailedToFindFeature instead.
		/// </summary>
		public ICommand SelectCommand
		{
			get
			{
				return _selectCmd ?? (_selectCmd = new RelayCommand(async (param) =>
					   {
						   await QueuedTask.Run(() =>
						   {
							   MapMember featLayer = null;
							   long OID = -1;
							   S57ObjectBase s57Obj = param as S57ObjectBase;
							   if(s57Obj != null)
							   {
								   featLayer = s57Obj.FeatureMapMember;
								   OID = s57Obj.OID;
							   }

							   // Nodes without a layer link, or with a negative ObjectID such as
							   // stubs built from PLTS_FREL rows, are not selected.
							   if(featLayer == null || OID < 0)
							   {
								   return;
							   }

							   Table featTable = null;
							   TableDefinition featTableDefn = null;
							   if(featLayer is FeatureLayer)
							   {
								   featTable = (featLayer as FeatureLayer).GetTable();
								   featTableDefn = featTable.GetDefinition();
							   }
							   else if(featLayer is StandaloneTable)
							   {
								   featTable = (featLayer as StandaloneTable).GetTable();
								   featTableDefn = featTable.GetDefinition();
							   }
							   else
							   {
								   return;
							   }
							   if(featTableDefn != null)
							   {
								   // Only the ObjectID field is fetched, since the query only has
								   // to show that the row exists.
								   QueryFilter queryFilter = new QueryFilter()
								   {
									   SubFields = featTableDefn.GetObjectIDField(),
									   WhereClause = String.Format("{0} = {1}", featTableDefn.GetObjectIDField(), OID)
								   };

								   using(RowCursor rowCursor = featTable.Search(queryFilter, true))
								   {
									   if(rowCursor != null && rowCursor.MoveNext())
									   {
										   // SelectionCombinationMethod.New drops any earlier
										   // selection.
										   MapView.Active.Map.SetSelection(
											new Dictionary<MapMember, List<long>>() { { featLayer, new List<long>() { OID } } },
											SelectionCombinationMethod.New);
									   }
									   else
									   {
										   DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToFindFeature,
										RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
									   }
								   }
							   }
						   });
					   }, (param) =>
					   {
						   // The command is enabled for a node on a visible, selectable feature
						   // layer of the active map, or on a selectable standalone table. A node
						   // whose layer exists but is hidden falls through to the
						   // standalone-table branch and stays disabled.
						   S57ObjectBase s57Obj = param as S57ObjectBase;
						   if(s57Obj != null && s57Obj.FeatureMapMember != null)
						   {
							   Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where((lyr) => lyr == s57Obj.FeatureMapMember).FirstOrDefault();
							   if(layer != null && layer.IsVisible)
							   {
								   FeatureLayer featureLayer = layer as FeatureLayer;
								   if(featureLayer != null && featureLayer.IsVisible)
								   {
									   return (featureLayer.IsSelectable);
								   }
							   }
							   else
							   {
								   StandaloneTable standaloneTable =
								  MapView.Active?.Map?.StandaloneTables.Where((sal) => sal == s57Obj.FeatureMapMember).FirstOrDefault();
								   if(standaloneTable != null)
								   {
									   return (standaloneTable.IsSelectable);
								   }
							   }
						   }
						   return false;
					   }, true, true));
			}
		}

		private RelayCommand _addToSelectionCmd;

		/// <summary>
		/// Works like SelectCommand but adds the feature to the current selection instead of
		/// replacing it.
		/// </summary>
		public ICommand AddToSelectionCommand
		{
			get
			{
				return _addToSelectionCmd ?? (_addToSelectionCmd = new RelayCommand(async (param) =>
					   {
						   await QueuedTask.Run(() =>
						   {
							   MapMember featLayer = null;
							   long OID = -1;
							   S57ObjectBase s57Obj = param as S57ObjectBase;
							   if(s57Obj != null)
							   {
								   featLayer = s57Obj.FeatureMapMember;
								   OID = s57Obj.OID;
							   }

							   if(featLayer == null || OID < 0)
							   {
								   return;
							   }

							   Table featTable = null;
							   TableDefinition featTableDefn = null;
							   if(featLayer is FeatureLayer)
							   {
								   featTable = (featLayer as FeatureLayer).GetTable();
								   featTableDefn = featTable.GetDefinition();
							   }
							   else if(featLayer is StandaloneTable)
							   {
								   featTable = (featLayer as StandaloneTable).GetTable();
								   featTableDefn = featTable.GetDefinition();
							   }
							   else
							   {
								   return;
							   }
							   if(featTableDefn != null)
							   {
								   QueryFilter queryFilter = new QueryFilter()
								   {
									   SubFields = featTableDefn.GetObjectIDField(),
									   WhereClause = String.Format("{0} = {1}", featTableDefn.GetObjectIDField(), OID)
								   };

								   using(RowCursor rowCursor = featTable.Search(queryFilter, true))
								   {
									   if(rowCursor != null && rowCursor.MoveNext())
									   {
										   MapView.Active.Map.SetSelection(
											new Dictionary<MapMember, List<long>>() { { featLayer, new List<long>() { OID } } },
											SelectionCombinationMethod.Add);
									   }
									   else
									   {
										   DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToFindFeature,
										RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
									   }
								   }
							   }
						   });
					   }, (param) =>
					   {
						   // Unlike SelectCommand, a layer that is found only has to be visible,
						   // not selectable.
						   S57ObjectBase s57Obj = param as S57ObjectBase;
						   if(s57Obj != null && s57Obj.FeatureMapMember != null)
						   {
							   Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where((lyr) => lyr == s57Obj.FeatureMapMember).FirstOrDefault();
							   if(layer != null)
							   {
								   return layer.IsVisible;
							   }
							   else
							   {
								   StandaloneTable standaloneTable =
								  MapView.Active?.Map?.StandaloneTables.Where((sal) => sal == s57Obj.FeatureMapMember).FirstOrDefault();
								   if(standaloneTable != null)
								   {
									   return standaloneTable.IsSelectable;
								   }
							   }
						   }
						   return false;
					   }, true, true));
			}
		}

		private RelayCommand _addAllToSelectionCmd;

		/// <summary>
		/// Adds a master or collection, and each of its slaves or members with an ObjectID above 0,
		/// to the selection, one SetSelection call per feature. Any other node adds only itself.
		/// </summary>
		public ICommand AddAllToSelectionCommand
		{
			get
			{
				return _addAllToSelectionCmd ?? (_addAllToSelectionCmd = new RelayCommand(async (param) =>
					   {
						   await QueuedTask.Run(() =>
						   {
							   IEnumerable<S57ObjectBase> selectionList = null;
							   if(param is S57Master)
							   {
								   S57Master master = param as S57Master;
								   selectionList = master.Slaves;

								   if(master.FeatureMapMember != null && master.OID > 0)
								   {
									   MapView.Active.Map.SetSelection(
										new Dictionary<MapMember, List<long>>() { { master.FeatureMapMember, new List<long>() { master.OID } } },
										SelectionCombinationMethod.Add);
								   }
							   }
							   else if(param is S57Collection)
							   {
								   S57Collection collection = param as S57Collection;
								   selectionList = collection.Members;

								   if(collection.FeatureMapMember != null && collection.OID > 0)
								   {
									   MapView.Active.Map.SetSelection(
										new Dictionary<MapMember, List<long>>() { { collection.FeatureMapMember, new List<long>() { collection.OID } } },
										SelectionCombinationMethod.Add);
								   }
							   }
							   else if(param is S57ObjectBase)
							   {
								   S57ObjectBase s57 = param as S57ObjectBase;
								   if(s57.FeatureMapMember != null && s57.OID > 0)
								   {
									   MapView.Active.Map.SetSelection(
										new Dictionary<MapMember, List<long>>() { { s57.FeatureMapMember, new List<long>() { s57.OID } } },
										SelectionCombinationMethod.Add);
								   }
							   }

							   if(selectionList != null)
							   {
								   foreach(S57ObjectBase member in selectionList)
								   {
									   if(member != null && member.FeatureMapMember != null && member.OID > 0)
									   {
										   MapView.Active.Map.SetSelection(
											new Dictionary<MapMember, List<long>>() { { member.FeatureMapMember, new List<long>() { member.OID } } },
											SelectionCombinationMethod.Add);
									   }
								   }
							   }
						   });
					   }, (param) =>
					   {
						   // The command is enabled if the node itself, or any of its slaves or
						   // members, lies on a visible selectable feature layer or on a
						   // selectable standalone table.
						   S57ObjectBase s57Obj = param as S57ObjectBase;
						   if(s57Obj != null && s57Obj.FeatureMapMember != null)
						   {
							   Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where((lyr) => lyr == s57Obj.FeatureMapMember).FirstOrDefault();
							   if(layer != null && layer.IsVisible)
							   {
								   FeatureLayer featureLayer = layer as FeatureLayer;
								   if(featureLayer != null && featureLayer.IsSelectable)
								   {
									   return true;
								   }
							   }
							   else
							   {
								   StandaloneTable standaloneTable =
								  MapView.Active?.Map?.StandaloneTables.Where((sal) => sal == s57Obj.FeatureMapMember).FirstOrDefault();
								   if(standaloneTable != null && standaloneTable.IsSelectable)
								   {
									   return true;
								   }
							   }
						   }

						   IEnumerable<S57ObjectBase> selectionList = null;
						   if(param is S57Master)
						   {
							   selectionList = (param as S57Master).Slaves;
						   }
						   else if(param is S57Collection)
						   {
							   selectionList = (param as S57Collection).Members;
						   }

						   if(selectionList != null)
						   {
							   IReadOnlyList<Layer> layerList = MapView.Active.Map.GetLayersAsFlattenedList();
							   ReadOnlyObservableCollection<StandaloneTable> standaloneTableList = MapView.Active.Map.StandaloneTables;

							   foreach(S57ObjectBase member in selectionList)
							   {
								   if(member != null && member.FeatureMapMember != null)
								   {
									   Layer layer =
										   layerList.Where((lyr) => lyr == member.FeatureMapMember).FirstOrDefault();
									   if(layer != null && layer.IsVisible)
									   {
										   FeatureLayer featureLayer = layer as FeatureLayer;
										   if(featureLayer != null && featureLayer.IsSelectable)
										   {
											   return true;
										   }
									   }
									   else
									   {
										   StandaloneTable standaloneTable =
											   standaloneTableList.Where((sal) => sal == member.FeatureMapMember).FirstOrDefault();
										   if(standaloneTable != null && standaloneTable.IsSelectable)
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

		private RelayCommand _selectAllCmd;

		/// <summary>
		/// Works like AddAllToSelectionCommand but clears the map selection first. Only masters and
		/// collections are handled, so any other node just clears the selection.
		/// </summary>
		public ICommand SelectAllCommand
		{
			get
			{
				return _selectAllCmd ?? (_selectAllCmd = new RelayCommand(async (param) =>
					   {
						   await QueuedTask.Run(() =>
						   {
							   MapView.Active.Map.ClearSelection();

							   IEnumerable<S57ObjectBase> selectionList = null;
							   if(param is S57Master)
							   {
								   S57Master master = param as S57Master;
								   selectionList = master.Slaves;

								   if(master.FeatureMapMember != null && master.OID > 0)
								   {
									   MapView.Active.Map.SetSelection(
										new Dictionary<MapMember, List<long>>() { { master.FeatureMapMember, new List<long>() { master.OID } } },
										SelectionCombinationMethod.Add);
								   }
							   }
							   else if(param is S57Collection)
							   {
								   S57Collection collection = param as S57Collection;
								   selectionList = collection.Members;

								   if(collection.FeatureMapMember != null && collection.OID > 0)
								   {
									   MapView.Active.Map.SetSelection(
										new Dictionary<MapMember, List<long>>() { { collection.FeatureMapMember, new List<long>() { collection.OID } } },
										SelectionCombinationMethod.Add);
								   }
							   }

							   if(selectionList != null)
							   {
								   foreach(S57ObjectBase member in selectionList)
								   {
									   if(member != null && member.FeatureMapMember != null)
									   {
										   MapView.Active.Map.SetSelection(
											new Dictionary<MapMember, List<long>>() { { member.FeatureMapMember, new List<long>() { member.OID } } },
											SelectionCombinationMethod.Add);
									   }
								   }
							   }
						   });
					   }, (param) =>
					   {
						   // Only the children are checked. A master or collection whose children
						   // are all on hidden or unselectable layers is disabled, even if its own
						   // feature is selectable.
						   IEnumerable<S57ObjectBase> selectionList = null;
						   if(param is S57Master)
						   {
							   selectionList = (param as S57Master).Slaves;
						   }
						   else if(param is S57Collection)
						   {
							   selectionList = (param as S57Collection).Members;
						   }

						   IReadOnlyList<Layer> layerList = MapView.Active.Map.GetLayersAsFlattenedList();
						   ReadOnlyObservableCollection<StandaloneTable> standaloneTableList = MapView.Active.Map.StandaloneTables;

						   if(selectionList != null)
						   {
							   foreach(S57ObjectBase member in selectionList)
							   {
								   if(member != null && member.FeatureMapMember != null)
								   {
									   Layer layer =
										   layerList.Where((lyr) => lyr == member.FeatureMapMember).FirstOrDefault();
									   if(layer != null && layer.IsVisible)
									   {
										   FeatureLayer featureLayer = layer as FeatureLayer;
										   if(featureLayer != null && featureLayer.IsSelectable)
										   {
											   return true;
										   }
									   }
									   else
									   {
										   StandaloneTable standaloneTable =
											   standaloneTableList.Where((sal) => sal == member.FeatureMapMember).FirstOrDefault();
										   if(standaloneTable != null && standaloneTable.IsSelectable)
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

		private RelayCommand _zoomToCmd;

		/// <summary>
		/// Zooms to a node's feature, or to the combined extent of a collection's members.
		/// </summary>
		public ICommand ZoomToCommand
		{
			get
			{
				return _zoomToCmd ?? (_zoomToCmd = new RelayCommand(async (param) =>
					   {
						   await QueuedTask.Run(() =>
						   {
							   Geometry relationshipGeometry = null;
							   if(param is S57Collection)
							   {
								   S57Collection collection = param as S57Collection;
								   // Members without a cached geometry, such as stubs built from
								   // PLTS_FREL rows, are skipped. If none of them has one, the
								   // not-found message is shown.
								   Envelope envelope = null;
								   foreach(S57RelationshipChild member in collection.Members)
								   {
									   if(member.Geometry == null)
									   {
										   continue;
									   }
									   if(envelope == null)
									   {
										   envelope = member.Geometry.Extent;
									   }
									   else
									   {
										   envelope = envelope.Union(member.Geometry.Extent);
									   }
								   }

								   if(envelope != null)
								   {
									   relationshipGeometry = envelope;
								   }
							   }
							   else if(param is S57ObjectBase)
							   {
								   S57ObjectBase s57Obj = param as S57ObjectBase;
								   if(s57Obj.Geometry != null)
								   {
									   relationshipGeometry = s57Obj.Geometry;
								   }
								   else if(s57Obj.FeatureMapMember != null && s57Obj.OID >= 0)
								   {
									   FeatureLayer featureLayer = (FeatureLayer)s57Obj.FeatureMapMember;
									   FeatureClassDefinition featDefn = featureLayer.GetFeatureClass().GetDefinition();
									   QueryFilter queryFilter = new QueryFilter()
									   {
										   SubFields = featDefn.GetObjectIDField() + ", " + featDefn.GetShapeField(),
										   WhereClause = String.Format("{0} = {1}", featDefn.GetObjectIDField(), s57Obj.OID)
									   };

									   using(RowCursor rowCursor = featureLayer.Search(queryFilter))
									   {
										   if(rowCursor != null && rowCursor.MoveNext())
										   {
											   using(Row row = rowCursor.Current)
											   {
												   relationshipGeometry = row[featDefn.GetShapeField()] as Geometry;
												   s57Obj.Geometry = relationshipGeometry;
											   }
										   }
									   }
								   }
							   }

							   if(relationshipGeometry == null)
							   {
								   DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToFindFeature, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
								   return;
							   }

							   Envelope envGeometry = relationshipGeometry.Extent;
							   // The center is the midpoint of the extent; for example, XMin 10
							   // and XMax 30 give X 20.
							   MapPoint mapPointGeometry = MapPointBuilder.CreateMapPoint(
								   envGeometry.XMin + (envGeometry.XMax - envGeometry.XMin) / 2.0,
								   envGeometry.YMin + (envGeometry.YMax - envGeometry.YMin) / 2.0, relationshipGeometry.SpatialReference);

							   Envelope mapViewEnvelope = MapView.Active.Extent;
							   try
							   {
								   // The center is projected into the view's spatial reference,
								   // because CenterAt takes plain X and Y values.
								   if(!mapPointGeometry.SpatialReference.IsEqual(mapViewEnvelope.SpatialReference))
								   {
									   mapPointGeometry = (MapPoint)GeometryEngine.Instance.Project(mapPointGeometry, mapViewEnvelope.SpatialReference);
								   }

								   Envelope expandedEnvelope = null;
								   // A point scales the current view to 20% of its size, so a view
								   // 1000 units wide becomes 200. Any other shape gets its own
								   // extent enlarged by 10%, so 50 units become 55.
								   if((int)GeometryType.Point == (int)relationshipGeometry.GeometryType)
								   {
									   // this is a point, only zoom a bit
									   expandedEnvelope = mapViewEnvelope.Expand(0.2, 0.2, true);
								   }
								   else
								   {
									   // this is a line or polygon, zoom to the feature
									   expandedEnvelope = envGeometry.Expand(1.1, 1.1, true);
								   }
								   expandedEnvelope = expandedEnvelope.CenterAt(mapPointGeometry.X, mapPointGeometry.Y);

								   // The zoom is animated over 500 milliseconds.
								   MapView.Active.ZoomTo(expandedEnvelope, TimeSpan.FromMilliseconds(500), false);
							   }
							   catch
							   {
								   DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToZoomTo, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							   }
						   });
					   }, (param) =>
					   {
						   // A collection is enabled if any member has a cached geometry on a
						   // visible layer. Any other node needs its own cached geometry and a
						   // visible layer.
						   S57Collection collection = param as S57Collection;
						   if(collection != null)
						   {
							   foreach(S57RelationshipChild child in collection.Members)
							   {
								   S57ObjectBase s57Obj = child as S57ObjectBase;
								   if(s57Obj != null && s57Obj.FeatureMapMember != null && s57Obj.Geometry != null)
								   {
									   Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where((lyr) => lyr == s57Obj.FeatureMapMember).FirstOrDefault();
									   if(layer != null && layer.IsVisible)
									   {
										   return true;
									   }
								   }
							   }
						   }
						   else
						   {
							   S57ObjectBase s57Obj = param as S57ObjectBase;
							   if(s57Obj != null && s57Obj.FeatureMapMember != null && s57Obj.Geometry != null)
							   {
								   Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where((lyr) => lyr == s57Obj.FeatureMapMember).FirstOrDefault();
								   if(layer == null)
								   {
									   return false;
								   }

								   return (layer.IsVisible);
							   }
						   }
						   return false;
					   }, true, true));
			}
		}

		private RelayCommand _panToCmd;

		/// <summary>
		/// Uses the same geometry lookup as ZoomToCommand but keeps the view's current size and
		/// only moves its center.
		/// </summary>
		public ICommand PanToCommand
		{
			get
			{
				return _panToCmd ?? (_panToCmd = new RelayCommand(async (param) =>
					   {
						   await QueuedTask.Run(() =>
						   {
							   Geometry relationshipGeometry = null;
							   if(param is S57Collection)
							   {
								   S57Collection collection = param as S57Collection;

								   Envelope envelope = null;
								   foreach(S57RelationshipChild member in collection.Members)
								   {
									   if(member.Geometry == null)
									   {
										   continue;
									   }
									   if(envelope == null)
									   {
										   envelope = member.Geometry.Extent;
									   }
									   else
									   {
										   envelope = envelope.Union(member.Geometry.Extent);
									   }
								   }

								   if(envelope != null)
								   {
									   relationshipGeometry = envelope;
								   }
							   }
							   else if(param is S57ObjectBase)
							   {
								   S57ObjectBase s57Obj = param as S57ObjectBase;
								   if(s57Obj.Geometry != null)
								   {
									   relationshipGeometry = s57Obj.Geometry;
								   }
								   else if(s57Obj.FeatureMapMember != null && s57Obj.OID >= 0)
								   {
									   FeatureLayer featureLayer = (FeatureLayer)s57Obj.FeatureMapMember;
									   FeatureClassDefinition featDefn = featureLayer.GetFeatureClass().GetDefinition();
									   QueryFilter queryFilter = new QueryFilter()
									   {
										   SubFields = featDefn.GetObjectIDField() + ", " + featDefn.GetShapeField(),
										   WhereClause = String.Format("{0} = {1}", featDefn.GetObjectIDField(), s57Obj.OID)
									   };

									   using(RowCursor rowCursor = featureLayer.Search(queryFilter))
									   {
										   if(rowCursor != null && rowCursor.MoveNext())
										   {
											   using(Row row = rowCursor.Current)
											   {
												   relationshipGeometry = row[featDefn.GetShapeField()] as Geometry;
												   s57Obj.Geometry = relationshipGeometry;
											   }
										   }
									   }
								   }
							   }

							   if(relationshipGeometry == null)
							   {
								   DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToFindFeature, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
								   return;
							   }

							   Envelope envGeometry = relationshipGeometry.Extent;
							   MapPoint mapPointGeometry = MapPointBuilder.CreateMapPoint(
								   envGeometry.XMin + (envGeometry.XMax - envGeometry.XMin) / 2.0,
								   envGeometry.YMin + (envGeometry.YMax - envGeometry.YMin) / 2.0, relationshipGeometry.SpatialReference);

							   Envelope mapViewEnvelope = MapView.Active.Extent;
							   try
							   {
								   if(!mapPointGeometry.SpatialReference.IsEqual(mapViewEnvelope.SpatialReference))
								   {
									   mapPointGeometry = (MapPoint)GeometryEngine.Instance.Project(mapPointGeometry, mapViewEnvelope.SpatialReference);
								   }

								   // The current view extent is only recentered, so the scale
								   // stays the same.
								   Envelope expandedEnvelope = mapViewEnvelope.CenterAt(mapPointGeometry.X, mapPointGeometry.Y);

								   MapView.Active.ZoomTo(expandedEnvelope, TimeSpan.FromMilliseconds(500), false);
							   }
							   catch
							   {
								   DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToZoomTo, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							   }
						   });
					   }, (param) =>
					   {
						   S57Collection collection = param as S57Collection;
						   if(collection != null)
						   {
							   foreach(S57RelationshipChild child in collection.Members)
							   {
								   S57ObjectBase s57Obj = child as S57ObjectBase;
								   if(s57Obj != null && s57Obj.FeatureMapMember != null && s57Obj.Geometry != null)
								   {
									   Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where((lyr) => lyr == s57Obj.FeatureMapMember).FirstOrDefault();
									   if(layer != null && layer.IsVisible)
									   {
										   return true;
									   }
								   }
							   }
						   }
						   else
						   {
							   S57ObjectBase s57Obj = param as S57ObjectBase;
							   if(s57Obj != null && s57Obj.FeatureMapMember != null && s57Obj.Geometry != null)
							   {
								   Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where((lyr) => lyr == s57Obj.FeatureMapMember).FirstOrDefault();
								   if(layer == null)
								   {
									   return false;
								   }

								   return (layer.IsVisible);
							   }
						   }
						   return false;
					   }, true, true));
			}
		}

		#endregion

		/// <summary>
		/// Rebuilds the tree from scratch on the main CIM thread in five passes. It loads the
		/// features of visible layers in Nautical feature datasets, loads every collection row,
		/// resolves each PLTS_FREL row into a parent-child link, offers unlinked slave-type nodes
		/// to each master as candidates, and optionally drops masters without slaves. The new roots
		/// then take over expansion and selection state from the old tree under _lockObj.
		/// </summary>
		private async Task RefreshRelationshipsAsync(bool bSuppressDialogs = true)
		{
			SetBusy(true);
			IsRefreshing = true;

			try
			{
				Dictionary<string, S57GdbRelationships> relationshipLookup =
					new Dictionary<string, S57GdbRelationships>();

				// Both lookups are rebuilt from nothing, so nodes from an earlier refresh are not
				// reused.
				m_relationshipObjectLookup.Clear();
				m_mapFeaturesToDisplay.Clear();

				// With no active map the refresh stops here, and the finally block still clears
				// the busy flags.
				m_activeMap = MapView.Active?.Map;
				if(m_activeMap == null)
				{
					return;
				}

				int iS57LayerProcessedCount = 0;
				// The extent is read before switching threads and is the spatial filter for every
				// layer.
				Geometry currentExtent = MapView.Active.Extent;
				await QueuedTask.Run(() =>
				{
					// The key is the connection string, class name and definition query. A second
					// layer with the same three values is skipped, while layers over the same
					// class with different queries are each read.
					HashSet<Tuple<string, string, string>> layersProcessed =
						new HashSet<Tuple<string, string, string>>();

					// A working copy of the selected ObjectIDs for each feature layer. Each ID met
					// in the extent search is removed, so what remains for a layer are its
					// selected features outside the extent.
					Dictionary<MapMember, List<long>> dictSelection = new Dictionary<MapMember, List<long>>();
					if(m_mapSelection != null)
					{
						dictSelection = new Dictionary<MapMember, List<long>>(
							m_mapSelection.Where(pair => pair.Key is FeatureLayer)
								.ToDictionary(pair => pair.Key, pair => new List<long>(pair.Value)));
					}

					HashSet<string> setBadConnectionStrings = new HashSet<string>();

					// go through a set of non-duplicate layers and construct the 
					// S57GdbRelationships object as the key to a list of masters. 
					foreach(FeatureLayer featLayer in
						m_activeMap.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(
							fl => fl.IsVisible).ToList())
					{
						using(Datastore featLayerDatastore = featLayer?.GetTable()?.GetDatastore())
						{
							// Only layers stored in a geodatabase are used. Other datastores, and
							// a null datastore, fail the pattern and are skipped.
							if(!(featLayerDatastore is Geodatabase geodatabase))
							{
								continue;
							}

							SQLSyntax sqlSyntax = geodatabase.GetSQLSyntax();
							string strConnectionString = geodatabase.GetConnectionString();
							string strFeatTableLayerName = featLayer.GetFeatureClass().GetName();
							var layerKey = Tuple.Create(strConnectionString, strFeatTableLayerName,
								(featLayer.DefinitionQuery != null ? featLayer.DefinitionQuery : ""));
							if(!layersProcessed.Add(layerKey))
							{
								continue;
							}

							FeatureDataset featDataset = featLayer.GetFeatureClass().GetFeatureDataset();
							if(featDataset == null)
							{
								continue;
							}

							string strDatasetName = featDataset.GetName();
							var (_, _, strNoSchemaDataset) = sqlSyntax.ParseTableName(strDatasetName);
							// Only classes in a feature dataset named exactly Nautical count as
							// S-57 layers; the name is compared without schema and with case.
							if(strNoSchemaDataset != "Nautical")
							{
								continue;
							}

							// Counts layers that passed the dataset check, even if they are
							// skipped later. A count of zero ends the refresh with
							// NoS57LayersFound.
							iS57LayerProcessedCount++;

							string strDataset;
							string strTableNoSchema;

							(strDataset, strTableNoSchema, _) = sqlSyntax.ParseTableName(strFeatTableLayerName);
							string strCatalogPath = strDataset;
							string strLayerName = strTableNoSchema;

							// One root per connection string, shared by every layer of that
							// geodatabase.
							if(!relationshipLookup.TryGetValue(strConnectionString, out S57GdbRelationships relationship))
							{
								relationship = new S57GdbRelationships()
								{
									ConnectionString = strConnectionString,
									IsExpanded = true
								};
								relationshipLookup[strConnectionString] = relationship;
							}

							// Each table is opened once per connection string and cached. If it
							// cannot be opened, the layer is skipped and the next layer of that
							// geodatabase tries again.
							if(!m_mapFRELTables.TryGetValue(strConnectionString, out Table frelTable))
							{
								try
								{
									frelTable = geodatabase.OpenDataset<Table>(
										sqlSyntax.QualifyTableName(strCatalogPath, strLayerName, "PLTS_FREL"));
								}
								catch
								{
								}

								if(frelTable == null)
								{
									continue;
								}
								else
								{
									m_mapFRELTables[strConnectionString] = frelTable;
								}
							}

							if(!m_mapCollectionTables.TryGetValue(strConnectionString, out Table collectionsTable))
							{
								try
								{
									collectionsTable = geodatabase.OpenDataset<Table>(
										sqlSyntax.QualifyTableName(strCatalogPath, strLayerName, "PLTS_COLLECTIONS"));
								}
								catch
								{
								}

								if(collectionsTable == null)
								{
									continue;
								}
								else
								{
									m_mapCollectionTables[strConnectionString] = collectionsTable;
								}
							}

							Table layerTable = featLayer.GetTable();
							if(layerTable == null)
							{
								continue;
							}

							TableDefinition targetFeatureTableDefn = layerTable.GetDefinition();
							if(targetFeatureTableDefn == null)
							{
								continue;
							}
							IReadOnlyList<Subtype> subtypes = targetFeatureTableDefn.GetSubtypes();
							if(subtypes.Count == 0)
							{
								continue;
							}

							// The configuration maps a table name and FCSubtype to a RIND. Without
							// one, the geodatabase is reported once per refresh through
							// setBadConnectionStrings, and all of its layers are skipped.
							MasterSlaveConfiguration msConfig =
								MasterSlaveConfiguration.GetInstance(layerTable);
							if(msConfig == null)
							{
								if(setBadConnectionStrings.Add(strConnectionString))
								{
									if(bSuppressDialogs == false)
									{
										MessageBox.Show(
											string.Format(RelationshipManagerRes.InvalidNauticalWorkspace, strConnectionString),
											RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
									}
								}
								continue;
							}

							// The layer's definition query is applied, so the nodes match what the
							// layer draws.
							SpatialQueryFilter spatialQueryFilter = new SpatialQueryFilter();
							if(featLayer.DefinitionQuery?.Length > 0)
							{
								spatialQueryFilter.WhereClause = featLayer.DefinitionQuery;
							}

							spatialQueryFilter.FilterGeometry = currentExtent;
							spatialQueryFilter.SpatialRelationship = SpatialRelationship.Intersects;

							using(RowCursor rowCursor = featLayer.Search(spatialQueryFilter))
							{
								while(rowCursor != null && rowCursor.MoveNext())
								{
									using(Feature feature = (Feature)rowCursor.Current)
									{
										Guid featureGuid = feature.GetGlobalID();
										long oid = feature.GetObjectID();
										// This ID was met in the extent search, so it needs no
										// second query below.
										if(dictSelection.ContainsKey(featLayer))
										{
											dictSelection[featLayer].Remove(oid);
										}

										bool bDisplayFeature = true;
										// In SelectedSet mode the node is still built, so
										// relationship rows can resolve it, but it is shown only
										// if it is selected.
										if(SelectionMethod == SelectionMethodEnum.SelectedSet)
										{
											if (m_mapSelection == null || !m_mapSelection.TryGetValue(featLayer, out List<long> layerOIDs) ||
												!layerOIDs.Contains(oid))
											{
												bDisplayFeature = false;
                                            }
										}

										if(bDisplayFeature)
										{
											m_mapFeaturesToDisplay[featureGuid] =
												new Tuple<FeatureLayer, long>(featLayer,
													feature.GetObjectID());
										}

										MasterSlaveConfiguration.RIND rind = msConfig.GetRIND(
											layerTable.GetName(),
											(int)feature["FCSubtype"]);
										// Master-type features become masters. Every other RIND
										// becomes a child, with AllowedSlave true only for the
										// Slave RIND, which later decides whether the child can be
										// a candidate.
										if(rind == MasterSlaveConfiguration.RIND.Master)
										{
											S57Master newMaster = new S57Master()
											{
												TableName = layerTable.GetName(),
												FCSubtype = (int)feature["FCSubtype"],
												FeatureMapMember = featLayer,
												GUID = featureGuid,
												OID = oid,
												CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
												IsConflate = ((int?)feature["IS_CONFLATE"] == -1),
												LNAM = (string)feature["LNAM"],
												Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
												NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
												ParentS57GdbRelationships = relationship,
												Geometry = feature.GetShape()
											};

											// A feature already read through another layer over the
											// same class keeps its first node, since Dictionary.Add
											// throws on a duplicate GlobalID.
											if(!m_relationshipObjectLookup.TryAdd(featureGuid, newMaster))
											{
												newMaster = (S57Master)m_relationshipObjectLookup[featureGuid];
											}

											// Only shown masters join the root's master list.
											if(bDisplayFeature)
											{
												relationship.AddMaster(newMaster);
											}
										}
										else
										{
											S57RelationshipChild newSlave = new S57RelationshipChild()
											{
												AllowedSlave = (rind == MasterSlaveConfiguration.RIND.Slave),
												TableName = layerTable.GetName(),
												FCSubtype = (int)feature["FCSubtype"],
												Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
												FeatureMapMember = featLayer,
												GUID = featureGuid,
												OID = oid,
												CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
												IsConflate = ((int?)feature["IS_CONFLATE"] == -1),
												LNAM = (string)feature["LNAM"],
												NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
												ParentS57GdbRelationships = relationship,
												Geometry = feature.GetShape()
											};

											// A duplicate GlobalID keeps the first child that was
											// built for it.
											m_relationshipObjectLookup.TryAdd(featureGuid, newSlave);
										}
									}
								}

								if(dictSelection.ContainsKey(featLayer) && dictSelection[featLayer].Count == 0)
								{
									dictSelection.Remove(featLayer);
								}
							}

							// In SelectedSet mode, selected features outside the extent are read
							// by ObjectID and added as shown nodes; for example, OIDs 12 and 40
							// give "<ObjectID field> IN (12, 40)".
							if(SelectionMethod == SelectionMethodEnum.SelectedSet)
							{
								if (dictSelection.ContainsKey(featLayer) && dictSelection[featLayer].Count > 0)
								{
									List<long> layerOIDs = dictSelection[featLayer];

									QueryFilter queryFilter = new QueryFilter();
									string whereClause = targetFeatureTableDefn.GetObjectIDField() + " IN (";
									whereClause += layerOIDs[0].ToString();
									for (int i = 1; i < layerOIDs.Count; i++)
									{
										whereClause += ", " + layerOIDs[i].ToString();
									}
									whereClause += ")";
									queryFilter.WhereClause = whereClause;

									using (RowCursor rowCursor = featLayer.Search(queryFilter))
									{
										while (rowCursor != null && rowCursor.MoveNext())
										{
											using (Feature feature = (Feature)rowCursor.Current)
											{
												Guid featureGuid = feature.GetGlobalID();
												long oid = feature.GetObjectID();

												// Features found by this query are always shown,
												// since they are selected by construction.
												m_mapFeaturesToDisplay[featureGuid] =
													new Tuple<FeatureLayer, long>(featLayer,
														feature.GetObjectID());

												MasterSlaveConfiguration.RIND rind = msConfig.GetRIND(
													layerTable.GetName(),
													(int)feature["FCSubtype"]);
												if (rind == MasterSlaveConfiguration.RIND.Master)
												{
													S57Master newMaster = new S57Master()
													{
														TableName = layerTable.GetName(),
														FCSubtype = (int)feature["FCSubtype"],
														FeatureMapMember = featLayer,
														GUID = featureGuid,
														OID = oid,
														CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
														IsConflate = ((int?)feature["IS_CONFLATE"] == -1),
														LNAM = (string)feature["LNAM"],
														Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
														NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
														ParentS57GdbRelationships = relationship,
														Geometry = feature.GetShape()
													};

													if(!m_relationshipObjectLookup.TryAdd(featureGuid, newMaster))
													{
														newMaster = (S57Master)m_relationshipObjectLookup[featureGuid];
													}
													relationship.AddMaster(newMaster);
												}
												else
												{
													S57RelationshipChild newSlave = new S57RelationshipChild()
													{
														AllowedSlave = (rind == MasterSlaveConfiguration.RIND.Slave),
														TableName = layerTable.GetName(),
														FCSubtype = (int)feature["FCSubtype"],
														Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
														FeatureMapMember = featLayer,
														GUID = featureGuid,
														OID = oid,
														CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
														IsConflate = ((int?)feature["IS_CONFLATE"] == -1),
														LNAM = (string)feature["LNAM"],
														NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
														ParentS57GdbRelationships = relationship,
														Geometry = feature.GetShape()
													};

													m_relationshipObjectLookup.TryAdd(featureGuid, newSlave);
												}
											}
										}

										if (dictSelection[featLayer].Count == 0)
										{
											dictSelection.Remove(featLayer);
										}
									}
								}
							}
						}
					}

					// This message is shown whatever bSuppressDialogs says.
					if(iS57LayerProcessedCount == 0)
					{
						// No S57 layers in the map ... nothing else to do!
						MessageBox.Show(RelationshipManagerRes.NoS57LayersFound, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}


					// PLTS_COLLECTIONS standalone tables of the map, by connection string. They
					// become the map member of the collection nodes, so those can be selected.
					Dictionary<string, StandaloneTable> mapRelationshipInfoLayers = new Dictionary<string, StandaloneTable>();
					foreach(StandaloneTable relationshipLayer in MapView.Active.Map.StandaloneTables)
					{
						Table relationshipLayerTable = relationshipLayer.GetTable();
						using(Datastore relationshipLayerDatastore = relationshipLayerTable.GetDatastore())
						{
							var (_, _, strTableNoSchema) = relationshipLayerDatastore.GetSQLSyntax().ParseTableName(relationshipLayerTable.GetName());
							if(strTableNoSchema.ToUpper() == "PLTS_COLLECTIONS")
							{
								mapRelationshipInfoLayers[relationshipLayerDatastore.GetConnectionString()] = relationshipLayer;
							}
						}
					}

					QueryFilter allRowsFilter = new QueryFilter();
					// Every cached collections table is read, but only for geodatabases met in
					// this refresh. Collection rows are not filtered by extent or selection, and
					// each row becomes a node in the lookup but is not yet added to its root.
					foreach(KeyValuePair<string, Table> connectionStringToTableMap in m_mapCollectionTables)
					{
						Table collectionsTable = connectionStringToTableMap.Value;
						if(collectionsTable != null)
						{
							string strCollectionGDBConnectionString = "";
							using(Datastore tableGeodatabase = collectionsTable.GetDatastore())
							{
								strCollectionGDBConnectionString = tableGeodatabase.GetConnectionString();
								if(!relationshipLookup.TryGetValue(strCollectionGDBConnectionString, out S57GdbRelationships relationship))
								{
									continue;
								}

								TableDefinition collectionFeatureTableDefn = collectionsTable.GetDefinition();
								if(collectionFeatureTableDefn == null)
								{
									continue;
								}

								IReadOnlyList<Subtype> subtypes = collectionFeatureTableDefn.GetSubtypes();

								using(RowCursor rowCursor = collectionsTable.Search(allRowsFilter, true))
								{
									while(rowCursor != null && rowCursor.MoveNext())
									{
										using(Row row = rowCursor.Current)
										{
											S57Collection newCollection = new S57Collection()
											{
												TableName = collectionsTable.GetName(),
												FCSubtype = (int)row["FCSubtype"],
												Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)row["FCSubtype"]).FirstOrDefault().GetName(),
												GUID = row.GetGlobalID(),
												OID = row.GetObjectID(),
												CompilationScale = Convert.ToUInt32(row["PLTS_COMP_SCALE"]),
												IsConflate = ((int?)row["IS_CONFLATE"] == -1),
												LNAM = (string)row["LNAM"],
												NISProductType = Convert.ToUInt32(row["NIS_PRODUCTS"]),
												ParentS57GdbRelationships = relationship,
												Members = new ObservableCollection<S57RelationshipChild>()
											};

											S57Collection s57Collection = newCollection;
											if(mapRelationshipInfoLayers.ContainsKey(strCollectionGDBConnectionString))
											{
												s57Collection.FeatureMapMember = mapRelationshipInfoLayers[strCollectionGDBConnectionString];
											}

											// The subtype name decides the kind. A row with any
											// other subtype keeps the kind its constructor set.
											if(s57Collection.Subtype == "C_AGGR_Aggregation")
											{
												s57Collection.S57CollectionType = S57Collection.CollectionType.eAggregation;
											}
											else if(s57Collection.Subtype == "C_ASSO_Association")
											{
												s57Collection.S57CollectionType = S57Collection.CollectionType.eAssociation;
											}

											// Unlike the TryAdd calls above, Add throws on a
											// GlobalID already in the lookup, and the exception
											// ends the refresh in the outer catch.
											m_relationshipObjectLookup.Add(row.GetGlobalID(), s57Collection);
										}
									}
								}
							}
						}
					}

					// Each PLTS_FREL row links SRC_UID to DEST_UID, and rows whose ids do not
					// parse as GUIDs are skipped. The resolved source decides the case: a
					// collection, a master, or a child that is promoted to master.
					foreach(KeyValuePair<string, Table> connectionStringToTableMap in m_mapFRELTables)
					{
						string strGDBConnectionString = "";
						using(Datastore tableGeodatabase = connectionStringToTableMap.Value.GetDatastore())
						{
							strGDBConnectionString = tableGeodatabase.GetConnectionString();
							if(!relationshipLookup.TryGetValue(strGDBConnectionString, out S57GdbRelationships relationship))
							{
								continue;
							}

							using(RowCursor rowCursor = connectionStringToTableMap.Value.Search(allRowsFilter, true))
							{
								while(rowCursor != null && rowCursor.MoveNext())
								{
									using(Row row = rowCursor.Current)
									{
										if(!Guid.TryParse((string)row["SRC_UID"], out Guid guidMaster))
										{
											continue;
										}
										if(!Guid.TryParse((string)row["DEST_UID"], out Guid guidSlave))
										{
											continue;
										}
										// Either side may be missing from the lookup. A missing
										// source drops the row, and a missing destination becomes
										// a stub.
										m_relationshipObjectLookup.TryGetValue(guidMaster, out S57ObjectBase mobj);
										m_relationshipObjectLookup.TryGetValue(guidSlave, out S57ObjectBase slave);
										if(mobj != null)
										{
											if(mobj is S57Collection)
											{
												S57Collection collection = mobj as S57Collection;
												if(slave != null)
												{
													// Members are copies of the looked-up child, each
													// carrying this row's ObjectID for later deletion.
													S57RelationshipChild rSlave = new S57RelationshipChild(slave);
													collection.Members.Add(rSlave);
													rSlave.Parent = collection;
													rSlave.ParentS57GdbRelationships = collection.ParentS57GdbRelationships;
													rSlave.RelationshipRowOID = row.GetObjectID();

													// A collection is added to its root the first time
													// one of its members is shown. The placeholder entry
													// then keeps it from being added again.
													if(m_mapFeaturesToDisplay.ContainsKey(slave.GUID) && !m_mapFeaturesToDisplay.ContainsKey(mobj.GUID))
													{
														m_mapFeaturesToDisplay[mobj.GUID] =
														   new Tuple<FeatureLayer, long>(null, -1);

														relationship.AddCollection(collection);
													}
												}
												else
												{
													// A destination that is not among the loaded nodes
													// becomes a stub built from the row's DEST columns,
													// without ObjectID, layer or geometry.
													S57RelationshipChild rSlave = new S57RelationshipChild()
													{
														CompilationScale = Convert.ToUInt32(row["PLTS_COMP_SCALE"]),
														Subtype = (string)row["DEST_SUB"],
														GUID = guidSlave,
														LNAM = (string)row["DEST_LNAM"],
														Parent = collection,
														ParentS57GdbRelationships = collection.ParentS57GdbRelationships,
														RelationshipRowOID = row.GetObjectID(),
														TableName = (string)row["DEST_FC"]
													};
													collection.Members.Add(rSlave);

													m_mapFeaturesToDisplay[rSlave.GUID] =
														new Tuple<FeatureLayer, long>(null, -1);
												}
											}
											else
											{
												S57Master master = null;
												if(mobj is S57Master)
												{
													master = mobj as S57Master;
												}
												else if(mobj is S57RelationshipChild)
												{
													// A feature classified as a child that is the source
													// of a row becomes a master node. Its lookup entry
													// is replaced, so later rows from the same source
													// reuse the new master.
													S57RelationshipChild rSlave = mobj as S57RelationshipChild;
													S57Master newMaster = new S57Master()
													{
														TableName = rSlave.TableName,
														FCSubtype = rSlave.FCSubtype,
														FeatureMapMember = rSlave.FeatureMapMember,
														GUID = rSlave.GUID,
														OID = rSlave.OID,
														CompilationScale = rSlave.CompilationScale,
														IsConflate = rSlave.IsConflate,
														LNAM = rSlave.LNAM,
														Subtype = rSlave.Subtype,
														NISProductType = rSlave.NISProductType,
														ParentS57GdbRelationships = relationship,
														Geometry = rSlave.Geometry
													};
													m_relationshipObjectLookup[guidMaster] = newMaster;

													master = newMaster;

													if(m_mapFeaturesToDisplay.ContainsKey(guidMaster))
													{
														// The promoted master is added to the tree only if
														// its feature is shown.
														relationship.AddMaster(newMaster);
													}
												}
												else
												{
													continue;
												}

												if(slave != null)
												{
													// The destination is cast to a child. If the
													// destination resolved to a master or a collection,
													// rSlave is null and the row is skipped.
													S57RelationshipChild rSlave = slave as S57RelationshipChild;
													if(rSlave == null)
													{
														continue;
													}
													// The row ObjectID set on the slave lets the remove
													// commands delete this link.
													master.AddSlave(rSlave);
													rSlave.Parent = master;
													rSlave.ParentS57GdbRelationships = master.ParentS57GdbRelationships;
													rSlave.RelationshipRowOID = row.GetObjectID();

													// When the slave is shown but its master is not, the
													// master is recorded as shown with its own layer and
													// ObjectID.
													if(m_mapFeaturesToDisplay.ContainsKey(slave.GUID) && !m_mapFeaturesToDisplay.ContainsKey(mobj.GUID) && m_relationshipObjectLookup.TryGetValue(mobj.GUID, out S57ObjectBase mobjObj))
													{
														m_mapFeaturesToDisplay[mobj.GUID] =
														   new Tuple<FeatureLayer, long>(mobjObj.FeatureMapMember as FeatureLayer, mobjObj.OID);
													}
												}
												else
												{
													// A slave not loaded by this refresh becomes a stub
													// from the row's DEST columns and takes the master's
													// compilation scale.
													S57RelationshipChild rSlave = new S57RelationshipChild()
													{
														AllowedSlave = true,
														CompilationScale = master.CompilationScale,
														Subtype = (string)row["DEST_SUB"],
														GUID = Guid.Parse((string)row["DEST_UID"]),
														LNAM = (string)row["DEST_LNAM"],
														Parent = master,
														ParentS57GdbRelationships = master.ParentS57GdbRelationships,
														RelationshipRowOID = row.GetObjectID(),
														TableName = (string)row["DEST_FC"]
													};
													master.AddSlave(rSlave);

													m_mapFeaturesToDisplay[rSlave.GUID] =
														new Tuple<FeatureLayer, long>(null, -1);
												}
											}
										}
									}
								}
							}
						}
					}

					// Every allowed-slave child of the same root that has no parent, other than
					// the master itself, is offered to every master in the root. The work grows
					// with the number of masters times the size of the lookup.
					foreach(S57GdbRelationships relationship in relationshipLookup.Values)
					{
						foreach(S57Master master in relationship.Masters)
						{
							foreach(KeyValuePair<Guid, S57ObjectBase> slavePair in m_relationshipObjectLookup)
							{
								if(slavePair.Value is S57RelationshipChild &&
									(slavePair.Value as S57RelationshipChild).AllowedSlave &&
									slavePair.Value.ParentS57GdbRelationships != null &&
									slavePair.Value.ParentS57GdbRelationships == relationship &&
									master.GUID != slavePair.Key &&
									(slavePair.Value as S57RelationshipChild).Parent == null)
								{
									master.AddCandidateSlave(slavePair.Value as S57RelationshipChild);
								}
							}
						}
					}

					if(ShowOnlyExistingRelationships)
					{
						foreach(S57GdbRelationships relationship in relationshipLookup.Values)
						{
							// Masters are gathered first and removed afterwards, so the groups are
							// not changed while they are being iterated.
							List<S57Master> mastersToRemove = new List<S57Master>();
							foreach(RelationshipGroup relGroup in relationship.RelationshipGroups)
							{
								if(relGroup.MemberType == RelationshipGroup.GroupType.eMastersGroup)
								{
									foreach(S57ObjectBase obj in relGroup.Relationships)
									{
										S57Master master = obj as S57Master;
										// The cast assumes that a masters group holds only
										// S57Master nodes.
										if(!master.Slaves.Any())
										{
											mastersToRemove.Add(master);
										}
									}
								}
							}
							foreach(S57Master masterToRemove in mastersToRemove)
							{
								relationship.RemoveMaster(masterToRemove);
							}
						}
					}
				});

				// Under the lock, expansion and selection state is copied from the old roots by
				// connection string, and from old masters and collections by GlobalID. The
				// collection is then replaced in one assignment.
				lock(_lockObj)
				{
					if(S57GdbRelationships != null)
					{
						foreach(KeyValuePair<string, S57GdbRelationships> pair in relationshipLookup)
						{
							foreach(S57GdbRelationships rel in S57GdbRelationships)
							{
								if(rel.ConnectionString == pair.Value.ConnectionString)
								{
									pair.Value.IsExpanded = rel.IsExpanded;
									pair.Value.IsSelected = rel.IsSelected;
									break;
								}
							}
						}

						// Only shown nodes take over old state, and each is matched against every
						// old root.
						foreach(KeyValuePair<Guid, Tuple<FeatureLayer, long>> pair in m_mapFeaturesToDisplay)
						{
							if(m_relationshipObjectLookup.TryGetValue(pair.Key, out var s57Obj))
							{
								foreach(S57GdbRelationships rel in S57GdbRelationships)
								{
									if(s57Obj is S57Master)
									{
										foreach(S57Master master in rel.Masters)
										{
											if(s57Obj.GUID == master.GUID)
											{
												s57Obj.IsExpanded = master.IsExpanded;
												s57Obj.IsSelected = master.IsSelected;
											}
										}
									}
									else if(s57Obj is S57Collection)
									{
										S57Collection collection = s57Obj as S57Collection;
										if(collection.S57CollectionType == S57Collection.CollectionType.eAggregation)
										{
											foreach(S57Collection aggregation in rel.Aggregations)
											{
												if(s57Obj.GUID == aggregation.GUID)
												{
													s57Obj.IsExpanded = aggregation.IsExpanded;
													s57Obj.IsSelected = aggregation.IsSelected;
												}
											}
										}
										else if(collection.S57CollectionType == S57Collection.CollectionType.eAssociation)
										{
											foreach(S57Collection association in rel.Associations)
											{
												if(s57Obj.GUID == association.GUID)
												{
													s57Obj.IsExpanded = association.IsExpanded;
													s57Obj.IsSelected = association.IsSelected;
												}
											}
										}
									}
								}
							}
						}
					}

					// Replacing the property raises its change notification, so the view rebinds
					// to the new roots.
					S57GdbRelationships = new ObservableCollection<S57GdbRelationships>(relationshipLookup.Values.ToList());
				}
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			finally
			{
				IsRefreshing = false;
				SetBusy(false);
			}
		}

		/// <summary>
		/// removes the master slave relationship.
		/// </summary>
		/// <remarks>if the parent is a collection then collection is deleted if count &lt;= 2.</remarks>
		private async Task RemoveRelationshipAsync(Object param)
		{
			// Only child nodes are handled; any other parameter does nothing.
			S57RelationshipChild childNode = param as S57RelationshipChild;
			if(childNode != null)
			{
				bool bDeleteParentCollection = false;
				S57Collection parentCollection = childNode.Parent as S57Collection;
				// Removing one of two members would leave a collection of one, so the user is
				// asked whether to delete the whole collection. Any answer other than Yes cancels
				// without changes.
				if(parentCollection != null && parentCollection.Members.Count <= 2)
				{
					// show dialog 
					if(DialogManager.ShowMessageBox(RelationshipManagerRes.AutoDeleteCollection, RelationshipManagerRes.AutoDeleteCollectionCaption, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
					{
						return;
					}

					bDeleteParentCollection = true;
				}

				// Needs the cached PLTS_FREL table and a row ObjectID of 0 or more. The
				// collections table is required as well, even when the parent is a master.
				if(!m_mapFRELTables.TryGetValue(childNode.ParentS57GdbRelationships?.ConnectionString, out Table frelTable) || childNode.RelationshipRowOID < 0)
				{
					DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteRelationship, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				if(!m_mapCollectionTables.TryGetValue(childNode.ParentS57GdbRelationships?.ConnectionString, out Table collectionTable))
				{
					DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				EditOperation deleteRelationshipOP = new EditOperation();
				deleteRelationshipOP.SetOnUndone(async () => await RefreshRelationshipsAsync());
				deleteRelationshipOP.SetOnRedone(async () => await RefreshRelationshipsAsync());
				// Deleting the collection removes every member's row and then the collection row,
				// all in one operation.
				if(bDeleteParentCollection)
				{
					deleteRelationshipOP.Name = RelationshipManagerRes.DeleteCollection;

					foreach(S57RelationshipChild child in parentCollection.Members)
					{
						deleteRelationshipOP.Delete(frelTable, child.RelationshipRowOID);
					}
					deleteRelationshipOP.Delete(collectionTable, parentCollection.OID);
				}
				else
				{
					deleteRelationshipOP.Name = RelationshipManagerRes.DeleteFeatureRelationship;
					deleteRelationshipOP.Delete(frelTable, childNode.RelationshipRowOID);
				}

				try
				{
					SetBusy(true);

					if(!await deleteRelationshipOP.ExecuteAsync())
					{
						DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteRelationship, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}
				}
				catch(Exception err)
				{
					MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				finally
				{
					SetBusy(false);
				}

				// The tree is updated only after the operation has executed.
				lock(_lockObj)
				{
					// The tree changes only after the delete has executed.
					if(bDeleteParentCollection)
					{
						parentCollection.Members.Clear();
						parentCollection.ParentS57GdbRelationships.RemoveCollection(parentCollection);
					}
					else
					{
						// -1 marks the child as no longer backed by a row, and selecting its
						// parent keeps the focus in the same branch.
						childNode.RelationshipRowOID = -1;
						childNode.Parent.IsSelected = true;
						if(childNode.Parent is S57Collection)
						{
							(childNode.Parent as S57Collection).Members.Remove(childNode);
						}
						else
						{
							S57Master parentMaster = childNode.Parent as S57Master;
							parentMaster.RemoveSlave(childNode);
							// The freed child becomes a candidate of every master in the root, its
							// former master included.
							foreach(S57Master master in parentMaster.ParentS57GdbRelationships.Masters)
							{
								master.AddCandidateSlave(childNode);
								if(master.IsExpanded)
								{
									master.FilterCandidateSlavesAsync().ContinueWith(t => System.Diagnostics.Debug.WriteLine(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// removes all Slaves from the masters, also removes the corresponding collections
		/// </summary>
		private async Task RemoveAllRelationshipsAsync(Object param)
		{
			// Deletes a master's slave rows, or a collection's member rows together with its own
			// row, in one operation. The tree is changed only after the operation succeeds, and
			// any parameter other than a master is taken to be a collection.
			EditOperation deleteRelationshipOP = new EditOperation();
			if(param is S57Master)
			{
				S57Master master = param as S57Master;

				if(!m_mapFRELTables.TryGetValue(master.ParentS57GdbRelationships?.ConnectionString, out Table frelTable))
				{
					DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteAllEquipment, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				deleteRelationshipOP.Name = RelationshipManagerRes.RemoveAllEquipment;
				deleteRelationshipOP.SetOnUndone(async () => await RefreshRelationshipsAsync());
				deleteRelationshipOP.SetOnRedone(async () => await RefreshRelationshipsAsync());

				foreach(S57RelationshipChild child in master.Slaves)
				{
					deleteRelationshipOP.Delete(frelTable, child.RelationshipRowOID);
				}

				try
				{
					SetBusy(true);

					if(!await deleteRelationshipOP.ExecuteAsync())
					{
						DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteRelationship, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}
				}
				catch(Exception err)
				{
					MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				finally
				{
					SetBusy(false);
				}

				lock(_lockObj)
				{
					// With ShowOnlyExistingRelationships set, the now empty master is also removed
					// from its root.
					master.ClearSlaves();
					if(ShowOnlyExistingRelationships)
					{
						master.ParentS57GdbRelationships.RemoveMaster(master);
					}
				}
			}
			else
			{
				S57Collection collection = param as S57Collection;

				if(!m_mapFRELTables.TryGetValue(collection.ParentS57GdbRelationships?.ConnectionString, out Table frelTable))
				{
					DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				if(!m_mapCollectionTables.TryGetValue(collection.ParentS57GdbRelationships?.ConnectionString, out Table collectionTable))
				{
					DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				deleteRelationshipOP.Name = RelationshipManagerRes.DeleteCollection;
				deleteRelationshipOP.SetOnUndone(async () => await RefreshRelationshipsAsync());
				deleteRelationshipOP.SetOnRedone(async () => await RefreshRelationshipsAsync());

				// The member rows and the collection row are queued in one operation, so an undo
				// restores all of them together.
				foreach(S57RelationshipChild member in collection.Members)
				{
					deleteRelationshipOP.Delete(frelTable, member.RelationshipRowOID);
				}
				deleteRelationshipOP.Delete(collectionTable, collection.OID);

				try
				{
					SetBusy(true);

					if(!await deleteRelationshipOP.ExecuteAsync())
					{
						DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}
				}
				catch(Exception err)
				{
					MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				finally
				{
					SetBusy(false);
				}

				lock(_lockObj)
				{
					collection.Members.Clear();
					collection.ParentS57GdbRelationships.RemoveCollection(collection);
				}
			}
		}

		/// <summary>
		/// creates the relationships between the member and the items selected from the currently selected layers
		/// </summary>
		private async Task<bool> AddSelectedToCollectionAsync(object param)
		{
			if(param is S57Collection)
			{
				S57Collection collection = param as S57Collection;
				int iRelationshipCreationCount = 0; // running tally of the relationships that are about to be created in the edit operation

				EditOperation insertOp = new EditOperation();
				// Pairs each queued token with the node that will stand for it. The nodes enter
				// the tree only after Execute succeeds.
				List<Tuple<RowToken, S57RelationshipChild>> newMemberList = new List<Tuple<RowToken, S57RelationshipChild>>();

				await QueuedTask.Run(() =>
				{
					// A collection without a root gives a null key, which makes TryGetValue throw.
					string strConnectionString = collection.ParentS57GdbRelationships?.ConnectionString;
					if(!m_mapFRELTables.TryGetValue(strConnectionString, out Table frelTable))
					{
						string strMsg = string.Format(RelationshipManagerRes.FailedToGetFRELTable, strConnectionString);
						DialogManager.ShowMessageBox(strMsg, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}

					using(Datastore collectionDatastore = frelTable.GetDatastore())
					{
						// The SQL syntax of the PLTS_FREL geodatabase is used to parse feature
						// dataset names below. It is null if that datastore is not a geodatabase.
						SQLSyntax sqlSyntax = (collectionDatastore as Geodatabase)?.GetSQLSyntax();

						insertOp.Name = RelationshipManagerRes.AddCollectionMember;
						insertOp.SetOnUndone(async () => await RefreshRelationshipsAsync());
						insertOp.SetOnRedone(async () => await RefreshRelationshipsAsync());

						foreach(KeyValuePair<MapMember, List<long>> pair in m_mapSelection)
						{
							Table featTable = null;
							if(pair.Key is FeatureLayer)
							{
								FeatureLayer fl = pair.Key as FeatureLayer;
								featTable = fl.GetTable();

								// need to filter out collection tables since the collection tables are Standalone tables. 
								// standalone tables are always included in the selection list even though the were no
								// selection rows in the table... as such they are passed down to the selection.
								FeatureDataset fcDataset = fl.GetFeatureClass()?.GetFeatureDataset();
								if(fcDataset == null)
								{
									continue;
								}

								var (_, _, strNoSchemaName) = sqlSyntax.ParseTableName(fcDataset.GetName());
								// Only feature layers in a Nautical dataset can become members;
								// the name is compared here in upper case.
								if(strNoSchemaName.ToUpper() != "NAUTICAL")
								{
									continue;
								}
							}
							else if(pair.Key is StandaloneTable)
							{
								featTable = (pair.Key as StandaloneTable).GetTable();

								// need to filter out non-PLTS_Collections standalone tables. 
								// standalone tables are always included in the selection list even though the were no
								// selection rows in the table... as such they are passed down to the selection.
								if(!(featTable.GetName().ToUpper().EndsWith("PLTS_COLLECTIONS")))
								{
									continue;
								}
							}
							else
							{
								continue;
							}

							TableDefinition targetFeatureTableDefn = featTable.GetDefinition();
							// A candidate table needs an LNAM field plus ObjectID, GlobalID and
							// subtype fields, which the query and the attributes below read.
							if(!(targetFeatureTableDefn.FindField("LNAM") >= 0 &&
								targetFeatureTableDefn.GetObjectIDField().Length != 0 &&
								targetFeatureTableDefn.GetGlobalIDField().Length != 0 &&
								targetFeatureTableDefn.GetSubtypeField().Length != 0))
							{
								continue;
							}

							string strDestTableNoSchema = "";
							using(Datastore featureDatastore = featTable.GetDatastore())
							{
								strDestTableNoSchema = featureDatastore.GetSQLSyntax()
									.ParseTableName(featTable.GetName()).Item3;
								// Features from a geodatabase other than the collection's are
								// skipped.
								if(featureDatastore.GetConnectionString() != collection.ParentS57GdbRelationships.ConnectionString)
								{
									continue;
								}

							}

							IReadOnlyList<Subtype> subtypes = targetFeatureTableDefn.GetSubtypes();
							// The selected ObjectIDs form one IN list; for example, 4 and 7 give
							// "<ObjectID field> IN (4,7)".
							string strWhereClause = targetFeatureTableDefn.GetObjectIDField() + " IN (";
							bool bFirst = true;

							// build the where clause of all the selected OBJECTIDs
							foreach(long selectedOID in pair.Value)
							{
								int iOID = (int)selectedOID;
								if(bFirst == false)
								{
									strWhereClause += string.Format(",{0}", iOID);
								}
								else
								{
									bFirst = false;
									strWhereClause += string.Format("{0}", iOID);
								}
							}
							strWhereClause += ")";

							QueryFilter queryFilter = new QueryFilter()
							{
								WhereClause = strWhereClause,
								SubFields = targetFeatureTableDefn.GetObjectIDField() + ", " +
								targetFeatureTableDefn.GetGlobalIDField() + ", " +
								targetFeatureTableDefn.GetSubtypeField() + ", LNAM"
							};

							// some FC table definitions will have a shape fields to add to the
							// subfields
							FeatureClassDefinition fcDefn = targetFeatureTableDefn as FeatureClassDefinition;
							// Shapes are fetched only from feature classes, so members from
							// standalone tables get no geometry.
							if(fcDefn != null)
							{
								queryFilter.SubFields += ", " + fcDefn.GetShapeField();
							}

							using(RowCursor rowCursor = featTable.Search(queryFilter, true))
							{
								while(rowCursor != null && rowCursor.MoveNext())
								{
									using(Row row = rowCursor.Current)
									{
										// if an LNAM is null then skip this row
										string oidLNAM = (string)row["LNAM"];
										if(oidLNAM == null || oidLNAM.Length < 0)
										{
											continue;
										}

										// if row returned by the search is the same as the collection
										// then skip it
										if(collection.LNAM == oidLNAM)
										{
											continue;
										}

										// if the row is already a member of the collection then
										// skip this row
										bool bContinue = false;
										// Existing members are matched by LNAM, so selecting a
										// member again adds no second row.
										foreach(S57RelationshipChild slave in collection.Members)
										{
											if(slave.LNAM == oidLNAM)
											{
												bContinue = true;
												break;
											}

										}

										if(bContinue)
										{
											continue;
										}

										Dictionary<string, object> attrs = new Dictionary<string, object>();
										// RIND_PEER marks a collection-to-member row. NIS_PRODUCTS
										// is fixed at 1 and the scale comes from the collection.
										attrs.Add("RIND", RIND_PEER);
										attrs.Add("SRC_UID", collection.GUID);
										attrs.Add("SRC_FC", collection.TableName);
										attrs.Add("SRC_SUB", collection.Subtype);
										attrs.Add("SRC_LNAM", collection.LNAM);
										attrs.Add("DEST_UID", (string)row[targetFeatureTableDefn.GetGlobalIDField()]);
										attrs.Add("DEST_FC", strDestTableNoSchema);
										// A subtype code with no matching subtype gives a null
										// DEST_SUB.
										string strSubtype =
											subtypes.Where(subtype =>
												subtype.GetCode() == (int)row[targetFeatureTableDefn.GetSubtypeField()])
												.FirstOrDefault()?.GetName();
										attrs.Add("DEST_SUB", strSubtype);
										attrs.Add("DEST_LNAM", oidLNAM);
										attrs.Add("PLTS_COMP_SCALE", collection.CompilationScale);
										attrs.Add("NIS_PRODUCTS", 1);

										RowToken token = insertOp.CreateEx(frelTable, attrs);

										// The member node keeps the selection's map member, so it
										// can be selected and zoomed to.
										S57RelationshipChild newMember = new S57RelationshipChild()
										{
											ParentS57GdbRelationships = collection.ParentS57GdbRelationships,
											Parent = collection,
											NISProductType = 1,
											FCSubtype = (int)row["FCSubtype"],
											FeatureMapMember = pair.Key,
											GUID = Guid.Parse((string)row[targetFeatureTableDefn.GetGlobalIDField()]),
											LNAM = oidLNAM,
											OID = Convert.ToInt64(row[targetFeatureTableDefn.GetObjectIDField()]),
											Subtype = strSubtype,
											TableName = strDestTableNoSchema
										};
										if(fcDefn != null)
										{
											newMember.Geometry = (Geometry)row[fcDefn.GetShapeField()];
										}
										newMemberList.Add(new Tuple<RowToken, S57RelationshipChild>(token, newMember));
										iRelationshipCreationCount++;
									}
								}
							}
						}
					}

					// All member rows go in one synchronous Execute. A failure or exception sets
					// the count to 0, which keeps the nodes out of the tree and makes the method
					// return false.
					if(iRelationshipCreationCount > 0)
					{
						try
						{
							SetBusy(true);

							if(!insertOp.Execute())
							{
								iRelationshipCreationCount = 0;
								DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddMember, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							}
						}
						catch(Exception err)
						{
							iRelationshipCreationCount = 0;
							MessageBox.Show(err.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
						}
						finally
						{
							SetBusy(false);
						}
					}
					else
					{
						// No eligible row was found; for example, every selected feature was
						// already a member.
						DialogManager.ShowMessageBox(RelationshipManagerRes.CreateCollectionInvalidSelection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
					}
				});

				if(iRelationshipCreationCount > 0)
				{
					lock(_lockObj)
					{
						foreach(Tuple<RowToken, S57RelationshipChild> pair in newMemberList)
						{
							// Members are added to the tree only when the count is positive. The
							// count is reset above when the insert fails.
							pair.Item2.RelationshipRowOID = pair.Item1.ObjectID.Value;
							collection.Members.Add(pair.Item2);
						}
						// Reports how many member rows this call created.
						RelationshipCreationCount = iRelationshipCreationCount;
						AddRelationshipCompleted = true;
					}
					return true;
				}
			}

			// False tells CreateCollectionCommand to undo the collection row it just created.
			return false;
		}
	}
}
