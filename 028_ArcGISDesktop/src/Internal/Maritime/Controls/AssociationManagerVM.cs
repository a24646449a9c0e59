/*
 * Drives a dock pane that shows, for each geodatabase connection, the map features that have S100
 * codes together with their feature and information associations. From that tree the user can
 * create and delete associations and can select, flash, zoom to or pan to features.
 * RefreshAssociationsAsync rebuilds the tree from either the current selection or the visible
 * extent. While doing so it fills shared lookups that the add and remove commands later read and
 * trim: the association tables, GUID-to-OID pairs and per-feature association sets. Map events
 * keep the selection snapshot and the layer links current. Each edit is an EditOperation whose
 * undo and redo trigger a fresh refresh.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Maritime.S100;
using ArcGIS.Desktop.Maritime;
using Role = ArcGIS.Desktop.Maritime.Controls.Role;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Maritime.Resources;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    ///<summary>Association Manager view model.</summary>
    internal class AssociationManagerVM : DockPane, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Chooses which features a refresh lists. CurrentExtent searches every visible feature
        /// layer for rows that intersect the view extent. SelectedSet reads only the rows selected
        /// in the active map when the refresh runs. In both modes the association rows themselves
        /// are still filtered by the view extent. A selected feature whose association rows lie
        /// outside the view is therefore listed without those associations.
        /// </summary>
        public enum SelectionMethodEnum
        {
            /// <summary>
            /// Default value of the enum, so a new pane lists by view extent until the bound radio
            /// button changes it.
            /// </summary>
            CurrentExtent,
            SelectedSet
        }

        /// <summary>
        /// Root of the bound tree: one GdbRelationships for each trimmed connection string, each
        /// holding one FeatureRelationship node per listed feature. Every node keeps feature
        /// associations in Associations[0] and information associations in Associations[1]. The
        /// code indexes those two slots directly everywhere, so their order must stay fixed.
        /// Refresh builds a new collection and swaps it in through the property setter rather than
        /// editing this one in place.
        /// </summary>
        private ObservableCollection<GdbRelationships> _gdbRelationships;
        private SelectionMethodEnum _selectionMethod;
        /// <summary>
        /// When true, the last stage of a refresh removes every feature node whose two association
        /// lists are both empty, so only features with at least one association remain. When false,
        /// every source feature that has an S100 code stays listed even without associations.
        /// </summary>
        private bool _showOnlyExisting;
        /// <summary>
        /// IsRefreshing and the busy flag are both raised for the whole refresh and reset in its
        /// finally block. They therefore return to false even when the refresh ends early for lack
        /// of an active map or after an error message.
        /// </summary>
        private bool _isRefreshing;
        private bool _isBusy;
        /// <summary>
        /// Add and remove commands reset both of these first. Only an add that creates at least one
        /// row sets the count and then the completion flag, in that order. The message text is
        /// therefore already current when completion is signalled.
        /// </summary>
        private bool _addAssociationCompleted;
        private int _associationCreationCount;
        private string _associationCreatedMsg;
        /// <summary>
        /// Lock shared by every change to the tree collections made in this class, and handed to
        /// the binding helper together with the collection. Background work, such as the
        /// layer-added handler running on QueuedTask, can then change nodes without racing the code
        /// here.
        /// </summary>
        private object _lockObj = new object();
        /// <summary>
        /// Snapshot of the map selection as layer to OID list. It is taken once at initialization
        /// and replaced on every selection change. AddAssociationCommand reads it both for its
        /// candidates and for its enablement, and it stays null until one of those two has run with
        /// an active map.
        /// </summary>
        private Dictionary<MapMember, List<long>> m_mapSelection;        
        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
        /// <summary>
        /// Map whose associations the tree shows. Refresh sets it, and the tree is cleared when a
        /// different map becomes active or when this map closes. It is compared by reference, so
        /// two views of the same map count as one.
        /// </summary>
        private Map m_activeMap;
        /// <summary>
        /// Association feature classes opened once per trimmed connection string, one dictionary
        /// for feature rows and one for information rows. Refresh fills them lazily, and they are
        /// kept across refreshes. Add and remove find their tables only here, so they work only for
        /// geodatabases that an earlier refresh has reached.
        /// </summary>
        private Dictionary<string, FeatureClass> m_setFeatureAssociationTables = new Dictionary<string, FeatureClass>();
        private Dictionary<string, FeatureClass> m_setInfoAssociationTables = new Dictionary<string, FeatureClass>();
        /// <summary>
        /// Maps the global ID of every feature listed by the last refresh to its layer and OID. It
        /// is cleared when each refresh starts. Association rows are kept only when their source
        /// GUID is a key here, and the add command uses it to locate the parent feature of the
        /// clicked collection.
        /// </summary>
        private Dictionary<Guid, Tuple<FeatureLayer, long>> m_mapFeaturesToDisplay = new Dictionary<Guid, Tuple<FeatureLayer, long>>();
        /// <summary>
        /// Global ID to OID lookup for association destinations. CacheGuidToOID fills it one whole
        /// destination class at a time. Refresh does not clear it, so entries stay until Dispose
        /// and later scans overwrite them. This is why a destination class is normally scanned only
        /// once per pane.
        /// </summary>
        private Dictionary<Guid, long> m_mapGuidToOID = new Dictionary<Guid, long>();
        /// <summary>
        /// Nested lookup: connection string, then source GUID, then destination class name, leading
        /// to the set of destination GUIDs. Refresh rebuilds it from feature association rows only.
        /// The add command reads the set size as the number of associations a selected feature
        /// already has toward the parent's class. For example cache[conn][A]["ClassX"] = {B, C}
        /// gives a count of 2. The remove methods take GUIDs out of these sets.
        /// </summary>
        private Dictionary<string, Dictionary<Guid, Dictionary<string, HashSet<Guid>>>> m_associationCache = new Dictionary<string, Dictionary<Guid, Dictionary<string, HashSet<Guid>>>>();
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public AssociationManagerVM()
        {
            // The collection exists before the event subscriptions below, so handlers that fire
            // early find a collection rather than null.
            _gdbRelationships = new ObservableCollection<GdbRelationships>();
            // The collection is registered with _lockObj through the helper. The property setter
            // repeats this for every replacement collection.
            _collectionBindingHelper.EnableCollectionSynchronization(_gdbRelationships, _lockObj);

            //subscribe to events
            MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged);
            // Every subscription here has a matching Unsubscribe in Dispose. Adding a new one
            // means adding its removal there as well, or the handler keeps running after the pane
            // is disposed.
            LayersAddedEvent.Subscribe(OnLayersAdded);
            LayersRemovedEvent.Subscribe(OnLayersRemoved);
            ActiveMapViewChangedEvent.Subscribe(OnMapChanged);
            MapClosedEvent.Subscribe(OnMapClosed);
            EditCompletedEvent.Subscribe(OnEditCompleted);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Bound to the treeview control.
        /// </summary>
        public ObservableCollection<GdbRelationships> GdbRelationships
        {
            get { return _gdbRelationships; }
            set
            {
                // After the base SetProperty raises the change notification, the new instance is
                // registered for synchronization. Refresh always assigns a new collection, so
                // skipping this step would leave the replacement unregistered. The null check
                // covers assignments after Dispose has dropped the helper.
                SetProperty(ref _gdbRelationships, value, () => GdbRelationships);
                _collectionBindingHelper?.EnableCollectionSynchronization(_gdbRelationships, _lockObj);
            }
        }

        /// <summary>
        /// Bound to the radio button control that specifies if the show associations for selected or by extent
        /// </summary>
        public SelectionMethodEnum SelectionMethod
        {
            get { return _selectionMethod; }
            set { SetProperty(ref _selectionMethod, value, () => SelectionMethod); }
        }

        /// <summary>
        /// Bound to the radio button control that specifies the behavior for obtaining relationship records.
        /// If TRUE, only features that have associations are listed.
        /// </summary>
        public bool ShowOnlyExistingRelationships
        {
            get { return _showOnlyExisting; }
            set { SetProperty(ref _showOnlyExisting, value, () => ShowOnlyExistingRelationships); }
        }


        /// <summary>
        /// Determines if the Refresh button is displayed or not.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value, () => IsRefreshing); }
        }

        /// <summary>
        /// IsBusy has only a getter, because the base pane declares it overridable. This private
        /// method is the one way to change it, and it raises the notification for IsBusy through
        /// SetProperty. Busy is set around refreshes, bulk removals, adds and the execute step of
        /// single removals.
        /// </summary>
        private void SetBusy(bool bBusy)
        {
            SetProperty(ref _isBusy, bBusy, () => IsBusy);
        }

        public override bool IsBusy
        {
            get { return _isBusy; }
        }

        public bool AddAssociationCompleted
        {
            get { return _addAssociationCompleted; }
            set { SetProperty(ref _addAssociationCompleted, value, () => AddAssociationCompleted); }
        }

        /// <summary>
        /// Setting the count also rebuilds the display message from the format resource. The value
        /// is passed as format argument 0, so a count of 3 is formatted into the resource text. A
        /// reset to 0 produces the zero-count text too, which keeps message and count in step.
        /// </summary>
        public int AssociationCreationCount
        {
            get { return _associationCreationCount; }
            set
            {
                SetProperty(ref _associationCreationCount, value, () => AssociationCreationCount);
                var createdAssociationsMsg = AssociationManagerRes.CreatedAssociations;
                AssociationCreatedMessage = string.Format(createdAssociationsMsg, value);
            }
        }

        public string AssociationCreatedMessage
        {
            get { return _associationCreatedMsg; }
            set { SetProperty(ref _associationCreatedMsg, value, () => AssociationCreatedMessage); }
        }

        #endregion

        #region Overridden functions

        /// <summary>
        /// Called when [initialized].
        /// </summary>
        /// <returns></returns>
        protected async override Task InitializeAsync()
        {
            // The base initialization runs first. The selection is then read on the QueuedTask
            // thread, where the Pro map API expects such calls to run.
            await base.InitializeAsync();

            // With no active view or no map, the null-conditional chain stores null.
            // AddAssociationCommand then stays disabled until the first selection change fills the
            // snapshot.
            m_mapSelection = await QueuedTask.Run(() => MapView.Active?.Map?.GetSelection()?.ToDictionary());
        }

        /// <summary>
        /// Empties the caches and the tree and drops the binding helper, so later setter calls skip
        /// synchronization. It then removes all six subscriptions made by the constructor, so the
        /// pane no longer reacts to map, layer or edit events.
        /// </summary>
        public void Dispose()
        {
            m_mapSelection?.Clear();
            m_setFeatureAssociationTables.Clear();
            m_setInfoAssociationTables.Clear();
            m_mapFeaturesToDisplay.Clear();
            _gdbRelationships?.Clear();
            m_mapGuidToOID.Clear();
            _collectionBindingHelper = null;

            MapSelectionChangedEvent.Unsubscribe(OnMapSelectionChanged);
            LayersAddedEvent.Unsubscribe(OnLayersAdded);
            LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
            ActiveMapViewChangedEvent.Unsubscribe(OnMapChanged);
            MapClosedEvent.Unsubscribe(OnMapClosed);
            EditCompletedEvent.Unsubscribe(OnEditCompleted);

        }

        /// <summary>
        /// Undo and redo from this pane go to the active map's operation manager, which records the
        /// EditOperations created here. The property returns null when no map view is active.
        /// Because Map is not null-checked, an active view is assumed to have a map.
        /// </summary>
        public override OperationManager OperationManager => MapView.Active?.Map.OperationManager;

        #endregion

        #region Events

        /// <summary>
        /// The snapshot is replaced rather than merged, so AddAssociationCommand always works from
        /// the latest selection. Each entry maps a map member to the OIDs selected in it.
        /// </summary>
        private void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
        {
            m_mapSelection = args.Selection.ToDictionary();
        }

        /// <summary>
        /// Refreshes after any undo in the application, not only after undoing this pane's own
        /// operations. Redo is not handled here; the SetOnRedone callbacks of this pane's
        /// operations refresh after their own redo.
        /// </summary>
        private async Task OnEditCompleted(EditCompletedEventArgs args)
        {
            if (args.CompletedType == EditCompletedType.Undo)
            {
                await RefreshAssociationsAsync();
            }
        }

        /// <summary>
        /// The tree is cleared only when the incoming view shows a different map. Switching between
        /// two views of the same map keeps the tree. A null incoming view, such as when no view is
        /// active, leaves the tree and m_activeMap unchanged.
        /// </summary>
        private void OnMapChanged(ActiveMapViewChangedEventArgs args)
        {
            if (args.IncomingView != null && args.IncomingView.Map != m_activeMap)
            {
                GdbRelationships?.Clear();
                m_activeMap = args.IncomingView.Map;
            }
        }

        /// <summary>
        /// Only closing the map that the tree shows clears it. Closing any other map is ignored,
        /// and m_activeMap is reset so the next view change does not compare against a closed map.
        /// </summary>
        private void OnMapClosed(MapClosedEventArgs args)
        {
            if (args.MapPane.MapView.Map == m_activeMap)
            {
                GdbRelationships?.Clear();
                m_activeMap = null;
            }
        }

        /// <summary>
        /// Removes the nodes whose source layer was removed and unlinks every association whose
        /// destination was that layer. Unlinked items then fail the layer checks of the navigation
        /// commands and show as disabled. Removals are collected during enumeration and applied
        /// afterwards, because an ObservableCollection cannot change while it is being enumerated.
        /// </summary>
        private void OnLayersRemoved(LayerEventsArgs obj)
        {
            if (GdbRelationships != null)
            {
                List<Tuple<GdbRelationships, FeatureRelationship>> listFeatRelationshipsToRemove = new List<Tuple<GdbRelationships, FeatureRelationship>>();
                lock (_lockObj)
                {
                    foreach (FeatureLayer fl in obj.Layers.OfType<FeatureLayer>())
                    {
                        foreach (GdbRelationships gdbRelationship in GdbRelationships)
                        {
                            foreach (FeatureRelationship featureRelationship in gdbRelationship.FeatureRelationships)
                            {
                                // Layers are compared by reference. A node's own associations are
                                // not unlinked when the node itself is removed, because the whole
                                // node leaves the tree.
                                if (featureRelationship.SourceFeatureMapMember == fl)
                                {
                                    listFeatRelationshipsToRemove.Add(Tuple.Create(gdbRelationship, featureRelationship));
                                }
                                else
                                {
                                    foreach (AssociationCollection ac in featureRelationship.Associations)
                                    {
                                        foreach (AssociationBase ai in ac.Items)
                                        {
                                            if (ai.DestinationMapMember == fl)
                                            {
                                                // Only the link is cleared. The association keeps
                                                // its destination OID and class name, so
                                                // OnLayersAdded can link it again when a layer for
                                                // that class returns.
                                                ai.DestinationMapMember = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The collected removals are applied in a second locked pass. Each tuple carries
                // the parent GdbRelationships, so every node is removed from the connection it
                // belongs to.
                if (listFeatRelationshipsToRemove.Count > 0)
                {
                    lock (_lockObj)
                    {
                        foreach (Tuple<GdbRelationships, FeatureRelationship> tuple in listFeatRelationshipsToRemove)
                        {
                            tuple.Item1.FeatureRelationships.Remove(tuple.Item2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links associations again when a layer is added whose class name matches their
        /// destination, restoring links that OnLayersRemoved cleared. The work runs on QueuedTask
        /// because the feature class and datastore calls need it. The task is not awaited, so the
        /// handler returns at once and errors are reported inside the task.
        /// </summary>
        private void OnLayersAdded(LayerEventsArgs obj)
        {
            if (GdbRelationships != null)
            {
                
                QueuedTask.Run(() =>
                {
                    try
                    {
                        foreach (FeatureLayer fl in obj.Layers.OfType<FeatureLayer>())
                        {
                            FeatureClass featureClass = fl.GetFeatureClass();
                            string sTableName = featureClass.GetName();
                            using (Datastore ds = featureClass.GetDatastore())
                            {
                                // Matching uses the trimmed connection string and the bare class
                                // name, because DestinationFeatureClass holds the name without
                                // catalog or owner. For example, a layer whose table name parses
                                // to catalog db, owner sde and class ClassX matches destinations
                                // named ClassX.
                                string sConnectionString = MaritimeUtilities.TrimConnectionString(ds.GetConnectionString());
                                MaritimeUtilities.Deconstruct(ds.GetSQLSyntax().ParseTableName(sTableName), out string _, out string _, out string sFeatureClassName);
                                lock (_lockObj)
                                {
                                    foreach (GdbRelationships relationship in GdbRelationships)
                                    {
                                        // Refresh keys connection nodes by connection string, so
                                        // at most one node can match. The break after handling it
                                        // ends the search.
                                        if (relationship.ConnectionString != sConnectionString)
                                        {
                                            continue;
                                        }

                                        foreach (FeatureRelationship tableId in relationship.FeatureRelationships)
                                        {
                                            foreach (AssociationCollection ac in tableId.Associations)
                                            {
                                                foreach (AssociationBase ai in ac.Items)
                                                {
                                                    if (ai.DestinationFeatureClass == sFeatureClassName)
                                                    {
                                                        // Every matching association in every node of the
                                                        // connection is linked to this layer, including
                                                        // associations already linked to another layer for
                                                        // the same class.
                                                        ai.DestinationMapMember = fl;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Nothing awaits this task, so any failure, such as a layer without a
                        // feature class, is reported here instead of being lost.
                        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                            exc.Message,
                            "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                });
            }
        }
        #endregion

        #region Public Methods & Commands

        /// <summary>
        /// Refresh associations.
        /// </summary>
        private ICommand _refreshCmd;
        /// <summary>
        /// The task returned by RefreshAssociationsAsync is discarded. That method catches its own
        /// errors and resets its busy flags in finally, so nothing is left pending if it fails.
        /// </summary>
        public ICommand RefreshCommand
        {
            get { return _refreshCmd ?? (_refreshCmd = new RelayCommand(() => RefreshAssociationsAsync())); }
        }

        /// <summary>
        /// Remove single Association.
        /// </summary>
        private ICommand _removeAssociationCmd;

        /// <summary>
        /// Chooses the remove path from the runtime type of the tree item. Any other parameter does
        /// nothing beyond resetting the add count and the completion flag. Busy is not set here;
        /// each single-remove method sets it around its execute step.
        /// </summary>
        public ICommand RemoveAssociationCommand
        {
            get
            {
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
                },
                () => { return true; }));
            }
        }

        /// <summary>
        /// Remove all Associations.
        /// </summary>
        private ICommand _removeAllAssociationsCmd;

        /// <summary>
        /// Removes every item of the clicked feature or information collection. Busy stays on for
        /// the whole removal and is cleared in finally. Exceptions that the remove methods let
        /// through become a message box.
        /// </summary>
        public ICommand RemoveAllAssociationsCommand
        {
            get
            {
                return _removeAllAssociationsCmd ?? (_removeAllAssociationsCmd = new RelayCommand(async (param) =>
                {
                    AssociationCollection associationCollection = param as AssociationCollection;
                    if (associationCollection == null)
                        return;

                    SetBusy(true);

                    //reset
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
                    catch (Exception exc)
                    {                        
                        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                            exc.Message,
                            "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    finally
                    {
                        SetBusy(false);
                    }
                },
                (obj) =>
                {
                    // Enabled only for a collection of either kind that has at least one item. Any
                    // other parameter, including a single association or a feature node, keeps the
                    // command disabled.
                    AssociationCollection ac = obj as AssociationCollection;
                    if (ac != null)
                    {
                        if (ac.MemberType == AssociationCollection.AssociationType.eFeature)
                        {
                            if (ac.Items.Cast<FeatureAssociation>().Any())
                            {
                                return true;
                            }
                        }
                        else if (ac.MemberType == AssociationCollection.AssociationType.eInformation)
                        {
                            if (ac.Items.Cast<InformationAssociation>().Any())
                            {
                                return true;
                            }
                        }
                    }       
                    
                    return false;
                }));
            }
        }

        /// <summary>
        /// Select feature.
        /// </summary>
        private ICommand _selectCmd;

        /// <summary>
        /// Makes one feature the whole map selection. An association item uses its destination, and
        /// a feature node uses its source. An unlinked layer (null map member) or the initial OID
        /// of -1 ends the command without changing anything.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return _selectCmd ?? (_selectCmd = new RelayCommand(async (param) =>
                               {
                                   await QueuedTask.Run(() =>
                                   {
                                       MapMember mapMember = null;
                                       long lOID = -1;
                                       AssociationBase association = param as AssociationBase;
                                       if (association != null)
                                       {
                                           mapMember = association.DestinationMapMember;
                                           lOID = association.DestinationOID;
                                       }
                                       else
                                       {
                                           FeatureRelationship relationship = param as FeatureRelationship;
                                           if (relationship != null)
                                           {
                                               mapMember = relationship.SourceFeatureMapMember;
                                               lOID = relationship.SourceOID;
                                           }
                                       }

                                       if (mapMember == null || lOID < 0)
                                       {
                                           return;
                                       }

                                       // The member is cast to FeatureLayer because both the OID
                                       // query and the selection builder work on it.
                                       FeatureLayer featureLayer = (FeatureLayer)mapMember;

                                       FeatureClassDefinition fcDef = featureLayer.GetFeatureClass().GetDefinition();

                                       // Only the OID field is requested, because the query just
                                       // confirms that the row still exists. For OID 42 in a class
                                       // whose OID field is OBJECTID, the where clause is
                                       // "OBJECTID = 42".
                                       QueryFilter qf = new QueryFilter
                                       {
                                           SubFields = fcDef.GetObjectIDField(),
                                           WhereClause = $"{fcDef.GetObjectIDField()} = {lOID}"
                                       };

                                       using (RowCursor cursor = featureLayer.Search(qf))
                                       {
                                           // Selects only when the row was found. A feature
                                           // deleted since the refresh gives the not-found message
                                           // instead of a selection.
                                           if (cursor != null && cursor.MoveNext())
                                           {
                                               SelectionSetBuilder selectionSetBuilder = new SelectionSetBuilder();
                                               selectionSetBuilder.Add(mapMember, lOID);
                                               // SelectionCombinationMethod.New replaces the whole
                                               // map selection, including selections on other
                                               // layers.
                                               MapView.Active.Map.SetSelection(selectionSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.New);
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
                                   // Enabled when the item's layer is still in the map's flattened
                                   // layer list and is visible. A removed layer, a hidden layer or
                                   // no active map disables it. SelectCommand,
                                   // AddToSelectionCommand, FlashCommand, ZoomToCommand and
                                   // PanToCommand each repeat this check.
                                   FeatureRelationship feature = param as FeatureRelationship;
                                   if (feature != null)
                                   {
                                       Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == feature.SourceFeatureMapMember).FirstOrDefault();
                                       if (layer == null)
                                       {
                                           return false;
                                       }

                                       return layer.IsVisible;
                                   }
                                   else
                                   {
                                       AssociationBase association = param as AssociationBase;
                                       if (association != null)
                                       {
                                           Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
                                           if (layer == null)
                                           {
                                               return false;
                                           }

                                           return layer.IsVisible;
                                       }
                                   }

                                   return false;
                               }));
            }
        }

        /// <summary>
        /// Add to feature selection.
        /// </summary>
        private ICommand _addToSelectionCmd;

        /// <summary>
        /// Uses the same lookup and existence check as SelectCommand but combines with Add. The
        /// found feature joins the existing map selection instead of replacing it.
        /// </summary>
        public ICommand AddToSelectionCommand
        {
            get
            {
                return _addToSelectionCmd ?? (_addToSelectionCmd = new RelayCommand(async (param) =>
                               {
                                   await QueuedTask.Run(() =>
                                   {
                                       MapMember mapMember = null;
                                       long lOID = -1;
                                       AssociationBase association = param as AssociationBase;
                                       if (association != null)
                                       {
                                           mapMember = association.DestinationMapMember;
                                           lOID = association.DestinationOID;
                                       }
                                       else
                                       {
                                           if (param is FeatureRelationship relationship)
                                           {
                                               mapMember = relationship.SourceFeatureMapMember;
                                               lOID = relationship.SourceOID;
                                           }
                                       }

                                       if (mapMember == null || lOID < 0)
                                       {
                                           return;
                                       }

                                       FeatureLayer featureLayer = (FeatureLayer)mapMember;

                                       FeatureClassDefinition fcDef = featureLayer.GetFeatureClass().GetDefinition();

                                       QueryFilter qf = new QueryFilter
                                       {
                                           SubFields = fcDef.GetObjectIDField(),
                                           WhereClause = $"{fcDef.GetObjectIDField()} = {lOID}"
                                       };

                                       using (RowCursor cursor = featureLayer.Search(qf))
                                       {
                                           if (cursor != null && cursor.MoveNext())
                                           {
                                               SelectionSetBuilder selectionSetBuilder = new SelectionSetBuilder();
                                               selectionSetBuilder.Add(mapMember, lOID);
                                               // Add keeps whatever is already selected, on this
                                               // layer and on others.
                                               MapView.Active.Map.SetSelection(selectionSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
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
                                   FeatureRelationship feature = param as FeatureRelationship;
                                   if (feature != null)
                                   {
                                       Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == feature.SourceFeatureMapMember).FirstOrDefault();
                                       if (layer == null)
                                       {
                                           return false;
                                       }

                                       return layer.IsVisible;
                                   }
                                   else
                                   {
                                       AssociationBase association = param as AssociationBase;
                                       if (association != null)
                                       {
                                           Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
                                           if (layer == null)
                                           {
                                               return false;
                                           }

                                           return layer.IsVisible;
                                       }
                                   }

                                   return false;
                               }));
            }
        }

        /// <summary>
        /// Select all features.
        /// </summary>
        private ICommand _selectAllCmd;

        /// <summary>
        /// Clears the map selection, then adds each linked destination of the collection one at a
        /// time. Associations whose layer is not in the map (null member) are skipped. Unlike the
        /// single select, the OIDs are not checked against the table first.
        /// </summary>
        public ICommand SelectAllCommand
        {
            get
            {
                return _selectAllCmd ?? (_selectAllCmd = new RelayCommand(async (param) =>
                               {
                                   AssociationCollection associationCollection = param as AssociationCollection;
                                   if (associationCollection != null)
                                   {
                                       await QueuedTask.Run(() =>
                                       {
                                           MapView.Active.Map.ClearSelection();

                                           foreach (AssociationBase va in associationCollection.Items)
                                           {
                                               AssociationBase association = va as AssociationBase;
                                               if (association != null && association.DestinationMapMember != null)
                                               {
                                                   SelectionSetBuilder selectionSetBuilder = new SelectionSetBuilder();
                                                   selectionSetBuilder.Add(association.DestinationMapMember, association.DestinationOID);
                                                   MapView.Active.Map.SetSelection(selectionSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
                                               }
                                           }
                                       });
                                   }
                               },
                               (param) =>
                               {
                                   // Enabled as soon as any one destination layer of the
                                   // collection is in the map and visible. Associations with
                                   // unlinked or hidden layers do not block it.
                                   AssociationCollection associationCollection = param as AssociationCollection;
                                   if (associationCollection != null)
                                   {
                                       foreach (AssociationBase va in associationCollection.Items)
                                       {
                                           AssociationBase association = va as AssociationBase;
                                           if (association != null)
                                           {
                                               Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(lyr => lyr == association.DestinationMapMember).FirstOrDefault();
                                               if (layer != null && layer.IsVisible)
                                               {
                                                   return true;
                                               }
                                           }
                                       }
                                   }

                                   return false;
                               }));
            }
        }

        /// <summary>
        /// Flash dataset feature.
        /// </summary>
        private ICommand _flashCommand;

        public ICommand FlashCommand
        {
            get
            {
                // Unlike the other navigation commands, this one runs on the calling thread
                // without QueuedTask. It does not query the row; it flashes whatever OID the item
                // holds.
                return _flashCommand ?? (_flashCommand = new RelayCommand(async (param) =>
                               {
                                   MapMember mapMember = null;
                                   long lOID = -1;
                                   AssociationBase association = param as AssociationBase;
                                   if (association != null)
                                   {
                                       mapMember = association.DestinationMapMember;
                                       lOID = association.DestinationOID;
                                   }
                                   else
                                   {
                                       if (param is FeatureRelationship relationship)
                                       {
                                           mapMember = relationship.SourceFeatureMapMember;
                                           lOID = relationship.SourceOID;
                                       }
                                   }

                                   // An unlinked layer or the initial OID of -1 ends the command
                                   // before the view is touched.
                                   if (mapMember == null || lOID < 0)
                                   {
                                       return;
                                   }

                                   MapView.Active.FlashFeature((BasicFeatureLayer)mapMember, lOID);
                               },
                               (param) =>
                               {
                                   FeatureRelationship feature = param as FeatureRelationship;
                                   if (feature != null)
                                   {
                                       Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == feature.SourceFeatureMapMember).FirstOrDefault();
                                       if (layer == null)
                                       {
                                           return false;
                                       }

                                       return layer.IsVisible;
                                   }
                                   else
                                   {
                                       AssociationBase association = param as AssociationBase;
                                       if (association != null)
                                       {
                                           Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
                                           if (layer == null)
                                           {
                                               return false;
                                           }

                                           return layer.IsVisible;
                                       }
                                   }

                                   return false;
                               }));
            }
        }

        /// <summary>
        /// Zoom map to dataset feature.
        /// </summary>
        private ICommand _zoomToCmd;

        /// <summary>
        /// Reads the target row's shape, builds the centre of its extent, and zooms the active view
        /// over half a second. Points get a view-relative window, other shapes a window slightly
        /// larger than their extent.
        /// </summary>
        public ICommand ZoomToCommand
        {
            get
            {
                return _zoomToCmd ?? (_zoomToCmd = new RelayCommand(async (param) =>
                               {
                                   await QueuedTask.Run(() =>
                                   {
                                       MapMember mapMember = null;
                                       long lOID = -1;
                                       AssociationBase association = param as AssociationBase;
                                       if (association != null)
                                       {
                                           mapMember = association.DestinationMapMember;
                                           lOID = association.DestinationOID;
                                       }
                                       else
                                       {
                                           FeatureRelationship relationship = param as FeatureRelationship;
                                           if (relationship != null)
                                           {
                                               mapMember = relationship.SourceFeatureMapMember;
                                               lOID = relationship.SourceOID;
                                           }
                                       }

                                       if (mapMember == null || lOID < 0)
                                       {
                                           return;
                                       }

                                       FeatureLayer featureLayer = (FeatureLayer)mapMember;

                                       FeatureClassDefinition fcDef = featureLayer.GetFeatureClass().GetDefinition();

                                       // OID and shape fields are both requested here, because the
                                       // shape is needed for the extent.
                                       QueryFilter qf = new QueryFilter
                                       {
                                           SubFields = fcDef.GetObjectIDField() + ", " + fcDef.GetShapeField(),
                                           WhereClause = $"{fcDef.GetObjectIDField()} = {lOID}"
                                       };

                                       using (RowCursor cursor = featureLayer.Search(qf))
                                       {
                                           if (cursor != null && cursor.MoveNext())
                                           {
                                               using (Row row = cursor.Current)
                                               {
                                                   Geometry shpGeometry = row[fcDef.GetShapeField()] as Geometry;

                                                   // The extent is taken in the feature's own spatial
                                                   // reference before any projection.
                                                   Envelope shpEnv = shpGeometry.Extent;
                                                   // Midpoint of the extent. For example, XMin 10, XMax
                                                   // 30, YMin 0 and YMax 8 give the centre (20, 4) in
                                                   // the shape's spatial reference.
                                                   MapPoint center = MapPointBuilder.CreateMapPoint(shpEnv.XMin + ((shpEnv.XMax - shpEnv.XMin) / 2), shpEnv.YMin + ((shpEnv.YMax - shpEnv.YMin) / 2), shpGeometry.SpatialReference);

                                                   Envelope mapEnv = MapView.Active.Extent;

                                                   try
                                                   {
                                                       // When the references differ, the centre and the
                                                       // extent are both projected into the view's
                                                       // reference, so the expanding and centring below
                                                       // work in view units. Any failure from here on,
                                                       // including projection, shows the zoom failure
                                                       // message.
                                                       if (!center.SpatialReference.IsEqual(mapEnv.SpatialReference))
                                                       {
                                                           center = (MapPoint)GeometryEngine.Instance.Project(center, mapEnv.SpatialReference);
                                                           shpEnv = (Envelope)GeometryEngine.Instance.Project(shpEnv, mapEnv.SpatialReference);
                                                       }

                                                       Envelope env = null;

                                                       // A point's extent has zero width and height, so it
                                                       // cannot be expanded by ratio. For points, the
                                                       // current view extent is scaled to one fifth
                                                       // instead: a view 1000 units wide becomes 200 wide.
                                                       if (shpGeometry.GeometryType == GeometryType.Point)
                                                       {
                                                           env = mapEnv.Expand(0.2, 0.2, true);
                                                       }
                                                       else
                                                       {
                                                           // Other shapes get their extent scaled by 1.1 as a
                                                           // ratio. A 100 by 50 extent becomes 110 by 55,
                                                           // leaving a margin around the feature.
                                                           env = shpEnv.Expand(1.1, 1.1, true);
                                                       }

                                                       // CenterAt moves the envelope so that its centre is
                                                       // the feature's centre while keeping its size.
                                                       env = env.CenterAt(center.X, center.Y);

                                                       MapView.Active.ZoomTo(env, TimeSpan.FromMilliseconds(500));
                                                   }
                                                   catch
                                                   {
                                                       DialogManager.ShowMessageBox(AssociationManagerRes.FailedToZoomTo, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                   }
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
                                   FeatureRelationship feature = param as FeatureRelationship;
                                   if (feature != null)
                                   {
                                       Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == feature.SourceFeatureMapMember).FirstOrDefault();
                                       if (layer == null)
                                       {
                                           return false;
                                       }

                                       return layer.IsVisible;
                                   }
                                   else
                                   {
                                       AssociationBase association = param as AssociationBase;
                                       if (association != null)
                                       {
                                           Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
                                           if (layer == null)
                                           {
                                               return false;
                                           }

                                           return layer.IsVisible;
                                       }
                                   }

                                   return false;
                               }));
            }
        }

        /// <summary>
        /// Point map at dataset feature.
        /// </summary>
        private ICommand _panToCmd;

        /// <summary>
        /// Like ZoomToCommand, but only the view's centre moves. The current extent keeps its size,
        /// so the scale does not change.
        /// </summary>
        public ICommand PanToCommand
        {
            get
            {
                return _panToCmd ?? (_panToCmd = new RelayCommand(async (param) =>
                               {
                                   await QueuedTask.Run(() =>
                                   {
                                       MapMember mapMember = null;
                                       long lOID = -1;
                                       AssociationBase association = param as AssociationBase;
                                       if (association != null)
                                       {
                                           mapMember = association.DestinationMapMember;
                                           lOID = association.DestinationOID;
                                       }
                                       else
                                       {
                                           FeatureRelationship relationship = param as FeatureRelationship;
                                           if (relationship != null)
                                           {
                                               mapMember = relationship.SourceFeatureMapMember;
                                               lOID = relationship.SourceOID;
                                           }
                                       }

                                       if (mapMember == null || lOID < 0)
                                       {
                                           return;
                                       }

                                       FeatureLayer featureLayer = (FeatureLayer)mapMember;

                                       FeatureClassDefinition fcDef = featureLayer.GetFeatureClass().GetDefinition();

                                       QueryFilter qf = new QueryFilter
                                       {
                                           SubFields = fcDef.GetObjectIDField() + ", " + fcDef.GetShapeField(),
                                           WhereClause = $"{fcDef.GetObjectIDField()} = {lOID}"
                                       };

                                       using (RowCursor cursor = featureLayer.Search(qf))
                                       {
                                           if (cursor != null && cursor.MoveNext())
                                           {
                                               using (Row row = cursor.Current)
                                               {
                                                   Geometry shpGeometry = row[fcDef.GetShapeField()] as Geometry;

                                                   Envelope shpEnv = shpGeometry.Extent;
                                                   MapPoint center = MapPointBuilder.CreateMapPoint(shpEnv.XMin + ((shpEnv.XMax - shpEnv.XMin) / 2),
                                                       shpEnv.YMin + ((shpEnv.YMax - shpEnv.YMin) / 2), shpGeometry.SpatialReference);

                                                   Envelope mapEnv = MapView.Active.Extent;

                                                   try
                                                   {
                                                       // Only the centre needs projecting, because the view
                                                       // extent is already in the view's reference.
                                                       if (!center.SpatialReference.IsEqual(mapEnv.SpatialReference))
                                                       {
                                                           center = (MapPoint)GeometryEngine.Instance.Project(center, mapEnv.SpatialReference);
                                                       }

                                                       // Recentres the current view extent. A view spanning
                                                       // 0 to 100 by 0 to 50 and centred on (200, 75)
                                                       // becomes 150 to 250 by 50 to 100.
                                                       Envelope env = mapEnv.CenterAt(center.X, center.Y);

                                                       MapView.Active.ZoomTo(env, TimeSpan.FromMilliseconds(500));
                                                   }
                                                   catch
                                                   {
                                                       DialogManager.ShowMessageBox(AssociationManagerRes.FailedToPanTo, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                   }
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
                                   FeatureRelationship feature = param as FeatureRelationship;
                                   if (feature != null)
                                   {
                                       Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == feature.SourceFeatureMapMember).FirstOrDefault();
                                       if (layer == null)
                                       {
                                           return false;
                                       }

                                       return layer.IsVisible;
                                   }
                                   else
                                   {
                                       AssociationBase association = param as AssociationBase;
                                       if (association != null)
                                       {
                                           Layer layer = MapView.Active?.Map?.GetLayersAsFlattenedList().Where(layer => layer == association.DestinationMapMember).FirstOrDefault();
                                           if (layer == null)
                                           {
                                               return false;
                                           }

                                           return layer.IsVisible;
                                       }
                                   }

                                   return false;
                               }));
            }
        }

        /// <summary>
        /// Associate the selected features with the source feature.
        /// </summary>
        private ICommand _addAssociationCmd;

        /// <summary>
        /// Links every selected record to the parent feature of the clicked collection. Each
        /// candidate is checked against the parent's bindings, the multiplicity upper bound and
        /// existing duplicates. The command then queues the forward row and, when the selected
        /// record's definition binds back, a reverse row. The edit runs only if at least one
        /// forward row was queued. Afterwards the new items receive their row OIDs and are attached
        /// to the tree.
        /// </summary>
        public ICommand AddAssociationCommand
        {
            get
            {
                return _addAssociationCmd ?? (_addAssociationCmd = new RelayCommand(async (param) =>
                               {
                                   AssociationCollection associationCollection = param as AssociationCollection;
                                   if (associationCollection == null)
                                       return;

                                   SetBusy(true);

                                   try
                                   {
                                       AssociationCreationCount = 0;
                                       AddAssociationCompleted = false;

                                       // Counters for the closing message: the number of forward
                                       // rows queued, how many checks found a selected record
                                       // already associated, and whether the parent itself is in
                                       // the selection so it can be left out of the total.
                                       int iAssociationCreationCount = 0;
                                       int iSelectedRecordAlreadyAssociatedCount = 0;
                                       bool bSourceFeatureIncludedInSelection = false;

                                       // Forward items are paired with their insert tokens.
                                       // Reverse items also carry the selected record's GUID so
                                       // they can be attached under that record's node. The
                                       // temporary dictionary holds new nodes for selected records
                                       // that have no node in the tree yet.
                                       List<Tuple<AssociationBase, RowToken>> listSourceFeatureAddedAssociations = new List<Tuple<AssociationBase, RowToken>>();
                                       List<Tuple<AssociationBase, RowToken, Guid>> listTargetFeatureAddedAssociations = new List<Tuple<AssociationBase, RowToken, Guid>>();
                                       Dictionary<Guid, FeatureRelationship> dicFeatureRelationshipTemp = new Dictionary<Guid, FeatureRelationship>();
                                       AssociationCollection sourceFeatureAssociations = null;
                                       string sSourceFeatureConnectionString = "";
                                       // One EditOperation collects every insert, so a single undo
                                       // removes them all. Undo and redo refresh the tree from the
                                       // tables instead of patching it.
                                       EditOperation insertAssociationOp = new EditOperation();

                                       insertAssociationOp.SetOnUndone(async () =>
                                       {
                                           await RefreshAssociationsAsync();
                                       });

                                       insertAssociationOp.SetOnRedone(async () => {
                                           await RefreshAssociationsAsync();
                                       });

                                       await QueuedTask.Run(async () =>
                                       {
                                           // Every row written below takes its two
                                           // compilation-scale values from this one instance, so
                                           // all rows of one add share them.
                                           S100CompilationScaleBand compilationScaleBand = S100CompilationScaleBand.GetInstance();
                                           // get source feature layer props
                                           Guid sourceFeatureGUID = associationCollection.ParentFeatureRelationship.SourceGUID;
                                           // The parent must have been listed by the last refresh.
                                           // If it was not, nothing is queued, the count stays 0
                                           // and one of the closing messages is shown.
                                           if (m_mapFeaturesToDisplay.TryGetValue(sourceFeatureGUID, out Tuple<FeatureLayer, long> sourceFeatureTuple))
                                           {
                                               // The command is enabled only when the snapshot is
                                               // non-null, so it can be read directly. Finding the
                                               // parent's OID in the selection marks the parent for
                                               // exclusion from the closing total.
                                               if (m_mapSelection.TryGetValue(sourceFeatureTuple.Item1, out List<long> selListSource))
                                               {
                                                   if (selListSource.Contains(sourceFeatureTuple.Item2))
                                                   {
                                                       bSourceFeatureIncludedInSelection = true;
                                                   }
                                               }

                                               // The parent is looked up first as a feature
                                               // definition and then as an information definition.
                                               // Either kind lands in the same variable, so the
                                               // binding lookups below work for both.
                                               FeatureOrInformationDefinition sourceFeatOrInfoDefn = await GdbDataSource.GetFeatureDefinitionAsync(sourceFeatureTuple.Item1, sourceFeatureTuple.Item2);
                                               if (sourceFeatOrInfoDefn == null)
                                               {
                                                   sourceFeatOrInfoDefn = await GdbDataSource.GetInformationDefinitionAsync(sourceFeatureTuple.Item1, sourceFeatureTuple.Item2);

                                                   if (sourceFeatOrInfoDefn == null)
                                                   {
                                                       //failed to find source feature or information association definition
                                                       DialogManager.ShowMessageBox(
                                                   AssociationManagerRes.ErrorS100FeatureDefn, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                       return;
                                                   }
                                               }

                                               // The parent's geodatabase gives the connection
                                               // string that keys the association tables, and the
                                               // SQL syntax that every class name below is parsed
                                               // with.
                                               using (Geodatabase sourceFeatureGdb = ((BasicFeatureLayer)sourceFeatureTuple.Item1).GetTable()?.GetDatastore() as Geodatabase)
                                               {
                                                   if (sourceFeatureGdb == null)
                                                   {
                                                       throw new Exception("Failed to obtain geodatabase reference from " + sourceFeatureTuple.Item1.Name + "!");
                                                   }

                                                   sSourceFeatureConnectionString = MaritimeUtilities.TrimConnectionString(sourceFeatureGdb.GetConnectionString());
                                                   SQLSyntax sqlSyntax = sourceFeatureGdb.GetSQLSyntax();
                                                   // The bare class name of the parent is written into
                                                   // the class columns of every row created here.
                                                   MaritimeUtilities.Deconstruct(sqlSyntax.ParseTableName(associationCollection.ParentFeatureRelationship.FeatureClassName), out string _, out string _, out string sSourceFeatureClassName);


                                                   m_setInfoAssociationTables.TryGetValue(sSourceFeatureConnectionString, out FeatureClass infoAssoFC);
                                                   m_setFeatureAssociationTables.TryGetValue(sSourceFeatureConnectionString, out FeatureClass featureAssoFC);

                                                   // Both tables are needed, because a forward row and
                                                   // its reverse row can go to different tables.
                                                   if (infoAssoFC == null || featureAssoFC == null)
                                                   {
                                                       //failed to retrive feature or information association featureclass
                                                       DialogManager.ShowMessageBox(
                                                   AssociationManagerRes.ErrorRetrieveAssociationFC, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                       return;
                                                   }

                                                   // Information branch: the clicked collection holds
                                                   // the parent's information associations, so only
                                                   // selected records that have an information
                                                   // definition bound to the parent qualify.
                                                   if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
                                                   {
                                                       insertAssociationOp.Name = AssociationManagerRes.InsertInformationAssociation;

                                                       sourceFeatureAssociations = associationCollection;

                                                       // Every selected OID of every selected layer is a
                                                       // candidate, except the parent itself.
                                                       foreach (KeyValuePair<MapMember, List<long>> mapMemberOIDListPair in m_mapSelection)
                                                       {
                                                           foreach (long selectedFeatureOID in mapMemberOIDListPair.Value)
                                                           {
                                                               //don't associate a record with itself
                                                               if (selectedFeatureOID == associationCollection.ParentFeatureRelationship.SourceOID && mapMemberOIDListPair.Key == associationCollection.ParentFeatureRelationship.SourceFeatureMapMember)
                                                               {
                                                                   continue;
                                                               }

                                                               // A candidate qualifies only if it has an
                                                               // information definition and the parent's definition
                                                               // has an information binding keyed by that
                                                               // definition's code.
                                                               InformationDefinition infoDef = await GdbDataSource.GetInformationDefinitionAsync(mapMemberOIDListPair.Key, selectedFeatureOID);

                                                               InformationBindingDefinition infoBindingDef = null;
                                                               if (infoDef != null)
                                                               {
                                                                   sourceFeatOrInfoDefn.InformationBindings.TryGetValue(infoDef.Code, out infoBindingDef);
                                                               }

                                                               if (infoDef != null && infoBindingDef != null)
                                                               {
                                                                   // Counts existing and queued associations whose
                                                                   // destination code the binding allows. A match on
                                                                   // this candidate's OID also raises the
                                                                   // already-associated count. A MultiplicityUpper of 0
                                                                   // means no limit. With an upper bound of 2, one
                                                                   // existing and one queued association give 2 >= 2,
                                                                   // so the break skips the rest of this layer's OIDs
                                                                   // and moves to the next layer.
                                                                   int iCurrentInformationBindingMultiplicityRange = 0;
                                                                   foreach (InformationAssociation informationAssociation in sourceFeatureAssociations.Items.Concat(listSourceFeatureAddedAssociations.Select((a) => a.Item1)))
                                                                   {
                                                                       if (infoBindingDef.RefInformationCodes.Contains(informationAssociation.DestinationS100Code))
                                                                       {
                                                                           iCurrentInformationBindingMultiplicityRange++;
                                                                           if (informationAssociation.DestinationOID == selectedFeatureOID)
                                                                           {
                                                                               iSelectedRecordAlreadyAssociatedCount++;
                                                                           }
                                                                       }
                                                                   }
                                                                   if (infoBindingDef.MultiplicityUpper != 0 && iCurrentInformationBindingMultiplicityRange >= infoBindingDef.MultiplicityUpper)
                                                                   {
                                                                       break;
                                                                   }

                                                                   // A duplicate here means an item already in the
                                                                   // clicked collection with the same destination code
                                                                   // and OID. Such a candidate is skipped without
                                                                   // creating anything.
                                                                   bool bDupeInfoAsso = false;
                                                                   foreach (InformationAssociation informationAssociation in sourceFeatureAssociations.Items)
                                                                   {
                                                                       if (informationAssociation.DestinationS100Code == infoDef.Code
                                                                           && informationAssociation.DestinationOID == selectedFeatureOID)
                                                                       {
                                                                           bDupeInfoAsso = true;
                                                                           break;
                                                                       }
                                                                   }

                                                                   if (!bDupeInfoAsso)
                                                                   {
                                                                       BasicFeatureLayer basicFeatureLayer = mapMemberOIDListPair.Key as BasicFeatureLayer;
                                                                       TableDefinition tblDef = basicFeatureLayer.GetTable().GetDefinition();
                                                                       MaritimeUtilities.Deconstruct(sqlSyntax.ParseTableName(((Definition)tblDef).GetName()), out string _, out string _, out string sSelectedFeatureClassName);

                                                                       // A reverse row is stored when the selected record's
                                                                       // definition binds back to the parent's code, either
                                                                       // as an information binding or as a feature binding.
                                                                       // When several feature bindings exist, the first is
                                                                       // taken.
                                                                       bool bStoreReverseAssociation = false;

                                                                       // determine if the reverse association is needed
                                                                       infoDef.InformationBindings.TryGetValue(sourceFeatOrInfoDefn.Code, out InformationBindingDefinition informationBindingDefinition);
                                                                       infoDef.FeatureBindings.TryGetValue(sourceFeatOrInfoDefn.Code, out List<FeatureBindingDefinition> featureBindingDefinition);

                                                                       FeatureBindingDefinition featureBindingDefinitionObj = null;

                                                                       if (featureBindingDefinition != null && featureBindingDefinition.Count > 0)
                                                                       {
                                                                           featureBindingDefinitionObj = featureBindingDefinition.FirstOrDefault();
                                                                       }

                                                                       if (informationBindingDefinition != null || featureBindingDefinitionObj != null)
                                                                       {
                                                                           bStoreReverseAssociation = true;
                                                                       }

                                                                       // The inspector loads the selected row. A missing
                                                                       // geometry or an unreadable global ID shows a
                                                                       // message and ends the QueuedTask body; the code
                                                                       // after the task still runs with what was queued
                                                                       // before.
                                                                       Inspector selectedFeatureInspector = mapMemberOIDListPair.Key.Inspect(selectedFeatureOID);
                                                                       if (!selectedFeatureInspector.HasGeometry)
                                                                       {
                                                                           DialogManager.ShowMessageBox("Failed to get geometry of selected feature!", AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                                           return;
                                                                       }

                                                                       if (!Guid.TryParse((string)selectedFeatureInspector[tblDef.GetGlobalIDField()], out Guid selectedFeatureGUID))
                                                                       {
                                                                           DialogManager.ShowMessageBox($"Failed to obtain Information feature GUID! '{sSelectedFeatureClassName}' OID: {selectedFeatureOID}", AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                                           return;
                                                                       }

                                                                       // Association rows store the selected record's
                                                                       // extent as a polygon. A point's extent has zero
                                                                       // width and height, so it is widened by a small
                                                                       // fixed amount. The false argument makes that amount
                                                                       // an absolute distance rather than a ratio.
                                                                       Geometry selectedFeatureGeometry = selectedFeatureInspector.Shape;
                                                                       Envelope selectedFeatureEnvelope = selectedFeatureGeometry.Extent;

                                                                       if (selectedFeatureGeometry.GeometryType == GeometryType.Point)
                                                                       {
                                                                           selectedFeatureEnvelope = selectedFeatureEnvelope.Expand(0.0000005, 0.0000005, false);
                                                                       }

                                                                       Polygon featureExtentPoly = PolygonBuilder.CreatePolygon(selectedFeatureEnvelope, selectedFeatureGeometry.SpatialReference);

                                                                       if (bStoreReverseAssociation)
                                                                       {
                                                                           // The number of associations from the selected
                                                                           // record to the parent's class, as recorded in the
                                                                           // cache. For example
                                                                           // cache[conn][selected]["ParentClass"] = {X, Y}
                                                                           // gives 2. It stays 0 when the record has no cache
                                                                           // entry.
                                                                           int iCurrentReverseFeatureBindingMultiplicityRange = 0;

                                                                           if (this.m_associationCache.TryGetValue(sSourceFeatureConnectionString, out Dictionary<Guid, Dictionary<string, HashSet<Guid>>> dicAsso))
                                                                           {
                                                                               if (dicAsso.TryGetValue(selectedFeatureGUID, out Dictionary<string, HashSet<Guid>> dicFCAsso))
                                                                               {
                                                                                   if (dicFCAsso.TryGetValue(sSourceFeatureClassName, out HashSet<Guid> setAsso))
                                                                                   {
                                                                                       iCurrentReverseFeatureBindingMultiplicityRange = setAsso.Count;
                                                                                   }
                                                                               }
                                                                           }

                                                                           // The information binding back is tried first. It is
                                                                           // used when it has no limit (0) or the count is
                                                                           // below its limit. If it is missing or full, the
                                                                           // feature binding is tried in the else branch.
                                                                           if (informationBindingDefinition != null && (informationBindingDefinition.MultiplicityUpper == 0
                                                                               || iCurrentReverseFeatureBindingMultiplicityRange < informationBindingDefinition.MultiplicityUpper))
                                                                           {
                                                                               // Reverse information row: the selected record is
                                                                               // the source and the parent the destination. Create
                                                                               // only queues the insert; the returned RowToken
                                                                               // receives the OID after ExecuteAsync.
                                                                               Dictionary<string, object> dictAdd = new Dictionary<string, object>();
                                                                               dictAdd.Add(infoAssoFC.GetDefinition().GetShapeField(), featureExtentPoly);
                                                                               dictAdd.Add("SRC_TABLE", sSelectedFeatureClassName);
                                                                               dictAdd.Add("SRC_S100Code", infoDef.Code);
                                                                               dictAdd.Add("SRC_GUID", selectedFeatureGUID);
                                                                               dictAdd.Add("DST_INFO", sSourceFeatureClassName);
                                                                               dictAdd.Add("DST_S100Code", associationCollection.ParentFeatureRelationship.FeatureS100Code);
                                                                               dictAdd.Add("DST_GUID", sourceFeatureGUID);
                                                                               dictAdd.Add("InformationAssociationCode", informationBindingDefinition.InformationAssociationCode);
                                                                               dictAdd.Add("RoleCode", informationBindingDefinition.RoleCode);
                                                                               dictAdd.Add("minimumCompilationScale", compilationScaleBand.MinimumCompilationScale);
                                                                               dictAdd.Add("compilationScale", compilationScaleBand.CompilationScale);
                                                                               RowToken insertToken = insertAssociationOp.Create(infoAssoFC, dictAdd);

                                                                               //create new source feature information association record 
                                                                               InformationAssociation informationAssociation = new InformationAssociation
                                                                               {
                                                                                   ParentFeatureRelationship = null,
                                                                                   Code = informationBindingDefinition.InformationAssociationCode,
                                                                                   DestinationFeatureClass = sSourceFeatureClassName,
                                                                                   DestinationS100Code = associationCollection.ParentFeatureRelationship.FeatureS100Code,
                                                                                   Role = new Role() { Code = informationBindingDefinition.RoleCode },
                                                                                   DestinationGUID = sourceFeatureGUID,
                                                                                   DestinationMapMember = associationCollection.ParentFeatureRelationship.SourceFeatureMapMember,
                                                                                   DestinationOID = associationCollection.ParentFeatureRelationship.SourceOID,
                                                                               };
                                                                               // The reverse item's parent node is left null until
                                                                               // after execution, when it is known whether the
                                                                               // selected record already has a node in the tree.
                                                                               listTargetFeatureAddedAssociations.Add(Tuple.Create((AssociationBase)informationAssociation, insertToken, selectedFeatureGUID));

                                                                               // Node for the selected record, used only if the
                                                                               // tree has none for it yet. It is keyed by the
                                                                               // selected GUID so the step after execution can find
                                                                               // it.
                                                                               FeatureRelationship featureRelationship = new FeatureRelationship
                                                                               {
                                                                                   SourceGUID = selectedFeatureGUID,
                                                                                   SourceOID = selectedFeatureOID,
                                                                                   FeatureClassName = sSelectedFeatureClassName,
                                                                                   FeatureS100Code = infoDef.Code,
                                                                                   SourceFeatureMapMember = mapMemberOIDListPair.Key
                                                                               };
                                                                               dicFeatureRelationshipTemp.Add(selectedFeatureGUID, featureRelationship);
                                                                           }
                                                                           else
                                                                           {
                                                                               // With no feature binding back, or with that binding
                                                                               // full, continue skips this candidate entirely,
                                                                               // including its forward row. In this branch a
                                                                               // reverse binding therefore has to accept the row
                                                                               // before the forward row is created.
                                                                               if (featureBindingDefinitionObj == null || (featureBindingDefinitionObj.MultiplicityUpper != 0
                                                                                   && iCurrentReverseFeatureBindingMultiplicityRange >= featureBindingDefinitionObj.MultiplicityUpper))
                                                                               {
                                                                                   continue;
                                                                               }

                                                                               // The class name is parsed from the same selected
                                                                               // layer as before, so it matches
                                                                               // sSelectedFeatureClassName.
                                                                               BasicFeatureLayer sourceBasicFeatureLayer = mapMemberOIDListPair.Key as BasicFeatureLayer;
                                                                               TableDefinition sourceTableDef = sourceBasicFeatureLayer.GetTable().GetDefinition();
                                                                               MaritimeUtilities.Deconstruct(sqlSyntax.ParseTableName(((Definition)sourceTableDef).GetName()), out _, out _, out string sSourceFC);

                                                                               // The reverse feature row goes to the feature table,
                                                                               // which names its class columns SRC_FC and DST_FC.
                                                                               // The information table uses SRC_TABLE and DST_INFO
                                                                               // instead.
                                                                               Dictionary<string, object> dictAdd = new Dictionary<string, object>();
                                                                               dictAdd.Add(featureAssoFC.GetDefinition().GetShapeField(), featureExtentPoly);
                                                                               dictAdd.Add("SRC_FC", sSourceFC);
                                                                               dictAdd.Add("SRC_S100Code", infoDef.Code);
                                                                               dictAdd.Add("SRC_GUID", selectedFeatureGUID);
                                                                               dictAdd.Add("DST_FC", sSourceFeatureClassName);
                                                                               dictAdd.Add("DST_S100Code", associationCollection.ParentFeatureRelationship.FeatureS100Code);
                                                                               dictAdd.Add("DST_GUID", sourceFeatureGUID);
                                                                               dictAdd.Add("FeatureAssociationCode", featureBindingDefinitionObj.FeatureAssociationCode);
                                                                               dictAdd.Add("RoleCode", featureBindingDefinitionObj.RoleCode);
                                                                               dictAdd.Add("minimumCompilationScale", compilationScaleBand.MinimumCompilationScale);
                                                                               dictAdd.Add("compilationScale", compilationScaleBand.CompilationScale);
                                                                               RowToken insertToken = insertAssociationOp.Create(featureAssoFC, dictAdd);

                                                                               //create new source feature feature association record 
                                                                               FeatureAssociation featureAssociation = new FeatureAssociation
                                                                               {
                                                                                   ParentFeatureRelationship = null,
                                                                                   Code = featureBindingDefinitionObj.FeatureAssociationCode,
                                                                                   DestinationFeatureClass = sSourceFeatureClassName,
                                                                                   DestinationS100Code = associationCollection.ParentFeatureRelationship.FeatureS100Code,
                                                                                   Role = new Role() { Code = featureBindingDefinitionObj.RoleCode },
                                                                                   DestinationGUID = sourceFeatureGUID,
                                                                                   DestinationMapMember = associationCollection.ParentFeatureRelationship.SourceFeatureMapMember,
                                                                                   DestinationOID = associationCollection.ParentFeatureRelationship.SourceOID,
                                                                               };
                                                                               listTargetFeatureAddedAssociations.Add(Tuple.Create((AssociationBase)featureAssociation, insertToken, selectedFeatureGUID));

                                                                               FeatureRelationship featureRelationship = new FeatureRelationship
                                                                               {
                                                                                   SourceGUID = selectedFeatureGUID,
                                                                                   SourceOID = selectedFeatureOID,
                                                                                   FeatureClassName = sSourceFC,
                                                                                   FeatureS100Code = infoDef.Code,
                                                                                   SourceFeatureMapMember = mapMemberOIDListPair.Key
                                                                               };
                                                                               dicFeatureRelationshipTemp.Add(selectedFeatureGUID, featureRelationship);
                                                                           }
                                                                       }

                                                                       //create new selection information association record 
                                                                       Dictionary<string, object> dict = new Dictionary<string, object>();
                                                                       // Forward row: the parent is the source and the
                                                                       // selected record the destination. It goes into the
                                                                       // information table with the forward binding's
                                                                       // association and role codes.
                                                                       dict.Add(infoAssoFC.GetDefinition().GetShapeField(), featureExtentPoly);
                                                                       dict.Add("SRC_TABLE", sSourceFeatureClassName);
                                                                       dict.Add("SRC_S100Code", associationCollection.ParentFeatureRelationship.FeatureS100Code);
                                                                       dict.Add("SRC_GUID", sourceFeatureGUID);
                                                                       dict.Add("DST_INFO", sSelectedFeatureClassName);
                                                                       dict.Add("DST_S100Code", infoDef.Code);
                                                                       dict.Add("DST_GUID", selectedFeatureGUID);
                                                                       dict.Add("InformationAssociationCode", infoBindingDef.InformationAssociationCode);
                                                                       dict.Add("RoleCode", infoBindingDef.RoleCode);
                                                                       dict.Add("minimumCompilationScale", compilationScaleBand.MinimumCompilationScale);
                                                                       dict.Add("compilationScale", compilationScaleBand.CompilationScale);
                                                                       RowToken token = insertAssociationOp.Create(infoAssoFC, dict);

                                                                       // The forward item gets the clicked collection's
                                                                       // parent node at once, because it will be added to
                                                                       // that collection.
                                                                       InformationAssociation informationAssociationObj = new InformationAssociation
                                                                       {
                                                                           ParentFeatureRelationship = associationCollection.ParentFeatureRelationship,
                                                                           Code = infoBindingDef.InformationAssociationCode,
                                                                           DestinationFeatureClass = sSelectedFeatureClassName,
                                                                           DestinationS100Code = infoDef.Code,
                                                                           Role = new Role() { Code = infoBindingDef.RoleCode },
                                                                           DestinationGUID = selectedFeatureGUID,
                                                                           DestinationMapMember = mapMemberOIDListPair.Key,
                                                                           DestinationOID = selectedFeatureOID
                                                                       };
                                                                       listSourceFeatureAddedAssociations.Add(Tuple.Create((AssociationBase)informationAssociationObj, token));

                                                                       // Only forward rows are counted. Reverse rows never
                                                                       // change the count or start the edit on their own.
                                                                       iAssociationCreationCount++;
                                                                   }
                                                               }
                                                           }
                                                       }
                                                   }
                                                   else if (associationCollection.MemberType == AssociationCollection.AssociationType.eFeature)
                                                   {
                                                       // Feature branch. It follows the information branch,
                                                       // but uses feature definitions, RefFeatureCodes and
                                                       // the feature association table for the forward row.
                                                       insertAssociationOp.Name = AssociationManagerRes.InsertFeatureAssociation;

                                                       sourceFeatureAssociations = associationCollection;

                                                       foreach (KeyValuePair<MapMember, List<long>> mapMemberOIDListPair in m_mapSelection)
                                                       {
                                                           foreach (long selectedFeatureOID in mapMemberOIDListPair.Value)
                                                           {
                                                               //don't associate a record with itself
                                                               if (selectedFeatureOID == associationCollection.ParentFeatureRelationship.SourceOID && mapMemberOIDListPair.Key == associationCollection.ParentFeatureRelationship.SourceFeatureMapMember)
                                                               {
                                                                   continue;
                                                               }

                                                               // A candidate qualifies only if it has a feature
                                                               // definition and the parent's definition has at
                                                               // least one feature binding keyed by that
                                                               // definition's code.
                                                               FeatureDefinition featDef = await GdbDataSource.GetFeatureDefinitionAsync(mapMemberOIDListPair.Key, selectedFeatureOID);

                                                               List<FeatureBindingDefinition> listFeatderDef = null;
                                                               if (featDef != null)
                                                               {
                                                                   sourceFeatOrInfoDefn.FeatureBindings.TryGetValue(featDef.Code, out listFeatderDef);
                                                               }

                                                               if (featDef != null && listFeatderDef != null)
                                                               {
                                                                   FeatureBindingDefinition featBindingDef = null;

                                                                   // A single binding is used as it is. With several
                                                                   // bindings, the one whose role type is ASSOCIATION
                                                                   // (compared in upper case) is chosen. If none has
                                                                   // that role, a message is shown and the task body
                                                                   // ends.
                                                                   if (listFeatderDef.Count == 1)
                                                                   {
                                                                       featBindingDef = listFeatderDef.First();
                                                                   }
                                                                   else
                                                                   {
                                                                       featBindingDef = listFeatderDef.Where(x => x.RoleType.ToUpper() == "ASSOCIATION").FirstOrDefault();
                                                                       if (featBindingDef == null)
                                                                       {
                                                                           DialogManager.ShowMessageBox(
                                                                           $"Failed to determine which role to use to associate between {sourceFeatOrInfoDefn.Name} and {featDef.Name}!", AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                                           return;
                                                                       }
                                                                   }

                                                                   // Same counting as in the information branch,
                                                                   // against RefFeatureCodes. The break on a full
                                                                   // binding skips the rest of this layer's OIDs.
                                                                   int iCurrentFeatureBindingMultiplicityRange = 0;
                                                                   foreach (FeatureAssociation featureAssociation in sourceFeatureAssociations.Items.Concat(listSourceFeatureAddedAssociations.Select(a => a.Item1)))
                                                                   {
                                                                       if (featBindingDef.RefFeatureCodes.Contains(featureAssociation.DestinationS100Code))
                                                                       {
                                                                           iCurrentFeatureBindingMultiplicityRange++;
                                                                           if (featureAssociation.DestinationOID == selectedFeatureOID)
                                                                           {
                                                                               iSelectedRecordAlreadyAssociatedCount++;
                                                                           }
                                                                       }
                                                                   }
                                                                   if (featBindingDef.MultiplicityUpper != 0 && iCurrentFeatureBindingMultiplicityRange >= featBindingDef.MultiplicityUpper)
                                                                   {
                                                                       break;
                                                                   }

                                                                   // A candidate is skipped as a duplicate when the
                                                                   // clicked collection already holds an item with its
                                                                   // code and OID.
                                                                   bool bDupeFeatureAsso = false;
                                                                   foreach (FeatureAssociation featureAssociation in sourceFeatureAssociations.Items)
                                                                   {
                                                                       if (featDef.Code == featureAssociation.DestinationS100Code
                                                                           && featureAssociation.DestinationOID == selectedFeatureOID)
                                                                       {
                                                                           bDupeFeatureAsso = true;
                                                                           break;
                                                                       }
                                                                   }

                                                                   if (!bDupeFeatureAsso)
                                                                   {
                                                                       BasicFeatureLayer basicFeatureLayer = mapMemberOIDListPair.Key as BasicFeatureLayer;
                                                                       TableDefinition tblDef = basicFeatureLayer.GetTable().GetDefinition();
                                                                       MaritimeUtilities.Deconstruct(sqlSyntax.ParseTableName(((Definition)tblDef).GetName()), out string _, out string _, out string sSelectedFeatureClassName);

                                                                       bool bStoreReverseAssociation = false;

                                                                       // determine if the reverse association is needed
                                                                       featDef.FeatureBindings.TryGetValue(sourceFeatOrInfoDefn.Code, out List<FeatureBindingDefinition> reverseFeatureBindingDefinition);
                                                                       featDef.InformationBindings.TryGetValue(sourceFeatOrInfoDefn.Code, out InformationBindingDefinition reverseInformationBindingDefinition);

                                                                       // A reverse row is needed when the selected
                                                                       // definition binds back to the parent's code, in
                                                                       // either the feature or the information bindings.
                                                                       if (reverseFeatureBindingDefinition != null || reverseInformationBindingDefinition != null)
                                                                       {
                                                                           bStoreReverseAssociation = true;
                                                                       }

                                                                       Inspector selectedFeatureInspector = mapMemberOIDListPair.Key.Inspect(selectedFeatureOID);
                                                                       if (!selectedFeatureInspector.HasGeometry)
                                                                       {
                                                                           DialogManager.ShowMessageBox("Failed to get geometry of selected feature!", AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                                           return;
                                                                       }

                                                                       if (!Guid.TryParse((string)selectedFeatureInspector[tblDef.GetGlobalIDField()], out Guid selectedFeatureGUID))
                                                                       {
                                                                           DialogManager.ShowMessageBox($"Failed to obtain feature GUID! '{sSelectedFeatureClassName}' OID: {selectedFeatureOID}", AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                                           return;
                                                                       }

                                                                       Geometry selectedFeatureGeometry = selectedFeatureInspector.Shape;
                                                                       Envelope selectedFeatureEnvelope = selectedFeatureGeometry.Extent;

                                                                       if (selectedFeatureGeometry.GeometryType == GeometryType.Point)
                                                                       {
                                                                           selectedFeatureEnvelope = selectedFeatureEnvelope.Expand(0.0000005, 0.0000005, false);
                                                                       }

                                                                       // Z values are dropped by rebuilding the envelope
                                                                       // from X and Y only, so the stored polygon is
                                                                       // two-dimensional.
                                                                       if (selectedFeatureEnvelope.HasZ)
                                                                       {
                                                                           selectedFeatureEnvelope = EnvelopeBuilderEx.CreateEnvelope(selectedFeatureEnvelope.XMin, selectedFeatureEnvelope.YMin, selectedFeatureEnvelope.XMax, selectedFeatureEnvelope.YMax, selectedFeatureEnvelope.SpatialReference);
                                                                       }

                                                                       Polygon featureExtentPoly = PolygonBuilder.CreatePolygon(selectedFeatureEnvelope, selectedFeatureGeometry.SpatialReference);

                                                                       if (bStoreReverseAssociation)
                                                                       {
                                                                           // The reverse count is read from the cache exactly
                                                                           // as in the information branch.
                                                                           int iCurrentReverseMultiplicityRange = 0;

                                                                           if (this.m_associationCache.TryGetValue(sSourceFeatureConnectionString, out Dictionary<Guid, Dictionary<string, HashSet<Guid>>> dicAsso))
                                                                           {
                                                                               if (dicAsso.TryGetValue(selectedFeatureGUID, out Dictionary<string, HashSet<Guid>> dicFCAsso))
                                                                               {
                                                                                   if (dicFCAsso.TryGetValue(sSourceFeatureClassName, out HashSet<Guid> setAsso))
                                                                                   {
                                                                                       iCurrentReverseMultiplicityRange = setAsso.Count;
                                                                                   }
                                                                               }
                                                                           }

                                                                           // With several reverse feature bindings, the one
                                                                           // whose role type is AGGREGATION is chosen, whereas
                                                                           // the forward side picks ASSOCIATION. If none
                                                                           // matches, a message is shown and the task body
                                                                           // ends.
                                                                           FeatureBindingDefinition featureBindingDefinitionObj = null;
                                                                           if (reverseFeatureBindingDefinition != null)
                                                                           {
                                                                               if (reverseFeatureBindingDefinition.Count == 1)
                                                                               {
                                                                                   featureBindingDefinitionObj = reverseFeatureBindingDefinition.First();
                                                                               }
                                                                               else
                                                                               {
                                                                                   featureBindingDefinitionObj = reverseFeatureBindingDefinition.Where(x => x.RoleType.ToUpper() == "AGGREGATION").FirstOrDefault();
                                                                                   if (featureBindingDefinitionObj == null)
                                                                                   {
                                                                                       DialogManager.ShowMessageBox(
                                                                                       $"Failed to determine which role to use to associate between {featDef.Name} and {sourceFeatOrInfoDefn.Name}!", AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                                                       return;
                                                                                   }
                                                                               }
                                                                           }

                                                                           // Here the feature binding back is tried first and
                                                                           // the information binding is the fallback, the
                                                                           // reverse of the order in the information branch.
                                                                           // The limit rule is the same: 0 means unlimited,
                                                                           // otherwise the count must be below the bound.
                                                                           if (featureBindingDefinitionObj != null && (featureBindingDefinitionObj.MultiplicityUpper == 0
                                                                               || iCurrentReverseMultiplicityRange < featureBindingDefinitionObj.MultiplicityUpper))
                                                                           {
                                                                               Dictionary<string, object> dictAdd = new Dictionary<string, object>();
                                                                               dictAdd.Add(featureAssoFC.GetDefinition().GetShapeField(), featureExtentPoly);
                                                                               dictAdd.Add("SRC_FC", sSelectedFeatureClassName);
                                                                               dictAdd.Add("SRC_S100Code", featDef.Code);
                                                                               dictAdd.Add("SRC_GUID", selectedFeatureGUID);
                                                                               dictAdd.Add("DST_FC", sSourceFeatureClassName);
                                                                               dictAdd.Add("DST_S100Code", associationCollection.ParentFeatureRelationship.FeatureS100Code);
                                                                               dictAdd.Add("DST_GUID", sourceFeatureGUID);
                                                                               dictAdd.Add("FeatureAssociationCode", featureBindingDefinitionObj.FeatureAssociationCode);
                                                                               dictAdd.Add("RoleCode", featureBindingDefinitionObj.RoleCode);
                                                                               dictAdd.Add("minimumCompilationScale", compilationScaleBand.MinimumCompilationScale);
                                                                               dictAdd.Add("compilationScale", compilationScaleBand.CompilationScale);
                                                                               RowToken insertToken = insertAssociationOp.Create(featureAssoFC, dictAdd);

                                                                               //create new source feature feature association record 
                                                                               FeatureAssociation featureAssociation = new FeatureAssociation
                                                                               {
                                                                                   ParentFeatureRelationship = null,
                                                                                   Code = featureBindingDefinitionObj.FeatureAssociationCode,
                                                                                   DestinationFeatureClass = sSourceFeatureClassName,
                                                                                   DestinationS100Code = associationCollection.ParentFeatureRelationship.FeatureS100Code,
                                                                                   Role = new Role() { Code = featureBindingDefinitionObj.RoleCode },
                                                                                   DestinationGUID = sourceFeatureGUID,
                                                                                   DestinationMapMember = associationCollection.ParentFeatureRelationship.SourceFeatureMapMember,
                                                                                   DestinationOID = associationCollection.ParentFeatureRelationship.SourceOID
                                                                               };
                                                                               listTargetFeatureAddedAssociations.Add(Tuple.Create((AssociationBase)featureAssociation, insertToken, selectedFeatureGUID));

                                                                               FeatureRelationship featureRelationship = new FeatureRelationship
                                                                               {
                                                                                   SourceGUID = selectedFeatureGUID,
                                                                                   SourceOID = selectedFeatureOID,
                                                                                   FeatureClassName = sSelectedFeatureClassName,
                                                                                   FeatureS100Code = featDef.Code,
                                                                                   SourceFeatureMapMember = mapMemberOIDListPair.Key
                                                                               };
                                                                               dicFeatureRelationshipTemp.Add(selectedFeatureGUID, featureRelationship);
                                                                           }
                                                                           else
                                                                           {
                                                                               // With no information binding back, or with it full,
                                                                               // continue skips this candidate and its forward row.
                                                                               if (reverseInformationBindingDefinition == null || (reverseInformationBindingDefinition.MultiplicityUpper != 0
                                                                                   && iCurrentReverseMultiplicityRange >= reverseInformationBindingDefinition.MultiplicityUpper))
                                                                               {
                                                                                   continue;
                                                                               }

                                                                               Dictionary<string, object> dictAdd = new Dictionary<string, object>();
                                                                               dictAdd.Add(infoAssoFC.GetDefinition().GetShapeField(), featureExtentPoly);
                                                                               dictAdd.Add("SRC_TABLE", sSelectedFeatureClassName);
                                                                               dictAdd.Add("SRC_S100Code", featDef.Code);
                                                                               dictAdd.Add("SRC_GUID", selectedFeatureGUID);
                                                                               dictAdd.Add("DST_INFO", sSourceFeatureClassName);
                                                                               dictAdd.Add("DST_S100Code", associationCollection.ParentFeatureRelationship.FeatureS100Code);
                                                                               dictAdd.Add("DST_GUID", sourceFeatureGUID);
                                                                               dictAdd.Add("InformationAssociationCode", reverseInformationBindingDefinition.InformationAssociationCode);
                                                                               dictAdd.Add("RoleCode", reverseInformationBindingDefinition.RoleCode);
                                                                               dictAdd.Add("minimumCompilationScale", compilationScaleBand.MinimumCompilationScale);
                                                                               dictAdd.Add("compilationScale", compilationScaleBand.CompilationScale);
                                                                               RowToken insertToken = insertAssociationOp.Create(infoAssoFC, dictAdd);

                                                                               //create new source feature information association record 
                                                                               InformationAssociation informationAssociation = new InformationAssociation
                                                                               {
                                                                                   ParentFeatureRelationship = null,
                                                                                   Code = reverseInformationBindingDefinition.InformationAssociationCode,
                                                                                   DestinationFeatureClass = sSourceFeatureClassName,
                                                                                   DestinationS100Code = associationCollection.ParentFeatureRelationship.FeatureS100Code,
                                                                                   Role = new Role() { Code = reverseInformationBindingDefinition.RoleCode },
                                                                                   DestinationGUID = sourceFeatureGUID,
                                                                                   DestinationMapMember = associationCollection.ParentFeatureRelationship.SourceFeatureMapMember,
                                                                                   DestinationOID = associationCollection.ParentFeatureRelationship.SourceOID,
                                                                               };
                                                                               listTargetFeatureAddedAssociations.Add(Tuple.Create((AssociationBase)informationAssociation, insertToken, selectedFeatureGUID));

                                                                               FeatureRelationship featureRelationship = new FeatureRelationship
                                                                               {
                                                                                   SourceGUID = selectedFeatureGUID,
                                                                                   SourceOID = selectedFeatureOID,
                                                                                   FeatureClassName = sSelectedFeatureClassName,
                                                                                   FeatureS100Code = featDef.Code,
                                                                                   SourceFeatureMapMember = mapMemberOIDListPair.Key
                                                                               };
                                                                               dicFeatureRelationshipTemp.Add(selectedFeatureGUID, featureRelationship);
                                                                           }
                                                                       }

                                                                       //create new selection feature association record 
                                                                       Dictionary<string, object> dict = new Dictionary<string, object>();
                                                                       // Forward feature row: the parent is the source and
                                                                       // the selected record the destination, with the
                                                                       // binding chosen earlier.
                                                                       dict.Add(featureAssoFC.GetDefinition().GetShapeField(), featureExtentPoly);
                                                                       dict.Add("SRC_FC", sSourceFeatureClassName);
                                                                       dict.Add("SRC_GUID", sourceFeatureGUID);
                                                                       dict.Add("SRC_S100Code", associationCollection.ParentFeatureRelationship.FeatureS100Code);
                                                                       dict.Add("DST_FC", sSelectedFeatureClassName);
                                                                       dict.Add("DST_S100Code", featDef.Code);
                                                                       dict.Add("DST_GUID", selectedFeatureGUID);
                                                                       dict.Add("FeatureAssociationCode", featBindingDef.FeatureAssociationCode);
                                                                       dict.Add("RoleCode", featBindingDef.RoleCode);
                                                                       dict.Add("minimumCompilationScale", compilationScaleBand.MinimumCompilationScale);
                                                                       dict.Add("compilationScale", compilationScaleBand.CompilationScale);
                                                                       RowToken token = insertAssociationOp.Create(featureAssoFC, dict);

                                                                       FeatureAssociation featureAssociationObj = new FeatureAssociation
                                                                       {
                                                                           ParentFeatureRelationship = associationCollection.ParentFeatureRelationship,
                                                                           Code = featBindingDef.FeatureAssociationCode,
                                                                           DestinationFeatureClass = sSelectedFeatureClassName,
                                                                           DestinationS100Code = featDef.Code,
                                                                           Role = new Role() { Code = featBindingDef.RoleCode },
                                                                           DestinationGUID = selectedFeatureGUID,
                                                                           DestinationMapMember = mapMemberOIDListPair.Key,
                                                                           DestinationOID = selectedFeatureOID
                                                                       };
                                                                       listSourceFeatureAddedAssociations.Add(Tuple.Create((AssociationBase)featureAssociationObj, token));

                                                                       iAssociationCreationCount++;
                                                                   }
                                                               }
                                                           }
                                                       }
                                                   }
                                               }
                                           }
                                       });

                                       // The edit runs only when forward rows were queued. Reverse
                                       // rows are queued only together with a forward row, so a
                                       // zero count means nothing was queued at all.
                                       if (iAssociationCreationCount > 0)
                                       {
                                           // If the execute fails, the message is shown and the
                                           // tree stays as it was.
                                           if (await insertAssociationOp.ExecuteAsync() == false)
                                           {
                                               //creation of new associations was failed!
                                               DialogManager.ShowMessageBox(
                                           AssociationManagerRes.FailedCreateAssociations, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                               return;
                                           }

                                           if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
                                           {
                                               // Under the lock, each forward item takes the new
                                               // row OID from its token and joins the clicked
                                               // collection.
                                               lock (_lockObj)
                                               {
                                                   foreach (Tuple<AssociationBase, RowToken> associationTuple in listSourceFeatureAddedAssociations)
                                                   {
                                                       InformationAssociation informationAssociation = (InformationAssociation)associationTuple.Item1;
                                                       informationAssociation.RelationshipRowOID = associationTuple.Item2.ObjectID.Value;
                                                       sourceFeatureAssociations.Items.Add(((InformationAssociation)associationTuple.Item1));
                                                   }
                                               }

                                               // The connection node that the parent belongs to.
                                               // Reverse items are attached under the selected
                                               // record's node found there.
                                               GdbRelationships gdbRelationship = GdbRelationships.Where(
                                                   (t) => t.ConnectionString == sSourceFeatureConnectionString).FirstOrDefault();

                                               foreach (Tuple< AssociationBase, RowToken, Guid> tuple in listTargetFeatureAddedAssociations)
                                               {
                                                   if (tuple.Item1 is InformationAssociation)
                                                   {
                                                       InformationAssociation informationAssociation = (InformationAssociation)tuple.Item1;
                                                       informationAssociation.RelationshipRowOID = tuple.Item2.ObjectID.Value;

                                                       // If the selected record is already listed, the
                                                       // reverse item joins its information list.
                                                       FeatureRelationship featureRelationship = gdbRelationship.FeatureRelationships.Where((fr) => fr.SourceGUID == tuple.Item3).FirstOrDefault();
                                                       if (featureRelationship != null)
                                                       {
                                                           informationAssociation.ParentFeatureRelationship = featureRelationship;
                                                           featureRelationship.Associations[1].Items.Add((InformationAssociation)tuple.Item1);
                                                       }
                                                       else
                                                       {
                                                           // If it is not listed, the temporary node is linked
                                                           // to the connection, expanded with its information
                                                           // list open, and added to the tree.
                                                           if (dicFeatureRelationshipTemp.TryGetValue(tuple.Item3, out FeatureRelationship targetFeatureRelationship))
                                                           {
                                                               targetFeatureRelationship.ParentGdbRelationships = gdbRelationship;
                                                               targetFeatureRelationship.IsExpanded = true;
                                                               targetFeatureRelationship.Associations[1].IsExpanded = true;
                                                               targetFeatureRelationship.Associations[1].Items.Add((InformationAssociation)tuple.Item1);
                                                              
                                                               gdbRelationship.FeatureRelationships.Add(targetFeatureRelationship);

                                                               informationAssociation.ParentFeatureRelationship = targetFeatureRelationship;
                                                           }
                                                       }
                                                   }
                                                   else if (tuple.Item1 is FeatureAssociation)
                                                   {
                                                       FeatureAssociation featureAssociation = (FeatureAssociation)tuple.Item1;
                                                       featureAssociation.RelationshipRowOID = tuple.Item2.ObjectID.Value;

                                                       FeatureRelationship featureRelationship = gdbRelationship.FeatureRelationships.Where((fr) => fr.SourceGUID == tuple.Item3).FirstOrDefault();
                                                       if (featureRelationship != null)
                                                       {
                                                           featureAssociation.ParentFeatureRelationship = featureRelationship;
                                                           featureRelationship.Associations[0].Items.Add((FeatureAssociation)tuple.Item1);
                                                       }
                                                       else
                                                       {
                                                           if (dicFeatureRelationshipTemp.TryGetValue(tuple.Item3, out FeatureRelationship targetFeatureRelationship))
                                                           {
                                                               targetFeatureRelationship.ParentGdbRelationships = gdbRelationship;
                                                               targetFeatureRelationship.IsExpanded = true;
                                                               targetFeatureRelationship.Associations[0].IsExpanded = true;
                                                               targetFeatureRelationship.Associations[0].Items.Add((FeatureAssociation)tuple.Item1);

                                                               gdbRelationship.FeatureRelationships.Add(targetFeatureRelationship);

                                                               featureAssociation.ParentFeatureRelationship = targetFeatureRelationship;
                                                           }
                                                       }
                                                   }
                                               }

                                               // The count is set before the completion flag, so
                                               // the message is already current when completion is
                                               // raised.
                                               AssociationCreationCount = iAssociationCreationCount;
                                               AddAssociationCompleted = true;
                                           }
                                           else // eFeature
                                           {
                                               // This branch handles feature collections the same
                                               // way. Only the forward items are cast to
                                               // FeatureAssociation; reverse items may be of either
                                               // kind and are placed by type.
                                               lock (_lockObj)
                                               {
                                                   foreach (Tuple<AssociationBase, RowToken> associationTuple in listSourceFeatureAddedAssociations)
                                                   {
                                                       FeatureAssociation featureAssociation = (FeatureAssociation)associationTuple.Item1;
                                                       featureAssociation.RelationshipRowOID = associationTuple.Item2.ObjectID.Value;
                                                       sourceFeatureAssociations.Items.Add((FeatureAssociation)associationTuple.Item1);
                                                   }
                                               }

                                               GdbRelationships gdbRelationship = GdbRelationships.Where(
                                                   (t) => t.ConnectionString == sSourceFeatureConnectionString).FirstOrDefault();

                                               foreach (Tuple<AssociationBase, RowToken, Guid> tuple in listTargetFeatureAddedAssociations)
                                               {
                                                   if (tuple.Item1 is InformationAssociation)
                                                   {
                                                       InformationAssociation informationAssociation = (InformationAssociation)tuple.Item1;
                                                       informationAssociation.RelationshipRowOID = tuple.Item2.ObjectID.Value;

                                                       FeatureRelationship featureRelationship = gdbRelationship.FeatureRelationships.Where((fr) => fr.SourceGUID == tuple.Item3).FirstOrDefault();
                                                       if (featureRelationship != null)
                                                       {
                                                           informationAssociation.ParentFeatureRelationship = featureRelationship;
                                                           featureRelationship.Associations[1].Items.Add((InformationAssociation)tuple.Item1);
                                                       }
                                                       else
                                                       {
                                                           if (dicFeatureRelationshipTemp.TryGetValue(tuple.Item3, out FeatureRelationship targetFeatureRelationship))
                                                           {
                                                               targetFeatureRelationship.ParentGdbRelationships = gdbRelationship;
                                                               targetFeatureRelationship.IsExpanded = true;
                                                               targetFeatureRelationship.Associations[1].IsExpanded = true;
                                                               targetFeatureRelationship.Associations[1].Items.Add((InformationAssociation)tuple.Item1);

                                                               gdbRelationship.FeatureRelationships.Add(targetFeatureRelationship);

                                                               informationAssociation.ParentFeatureRelationship = targetFeatureRelationship;
                                                           }
                                                       }
                                                   }
                                                   else if (tuple.Item1 is FeatureAssociation)
                                                   {
                                                       FeatureAssociation featureAssociation = (FeatureAssociation)tuple.Item1;
                                                       featureAssociation.RelationshipRowOID = tuple.Item2.ObjectID.Value;

                                                       FeatureRelationship featureRelationship = gdbRelationship.FeatureRelationships.Where((fr) => fr.SourceGUID == tuple.Item3).FirstOrDefault();
                                                       if (featureRelationship != null)
                                                       {
                                                           featureAssociation.ParentFeatureRelationship = featureRelationship;
                                                           featureRelationship.Associations[0].Items.Add((FeatureAssociation)tuple.Item1);
                                                       }
                                                       else
                                                       {
                                                           if (dicFeatureRelationshipTemp.TryGetValue(tuple.Item3, out FeatureRelationship targetFeatureRelationship))
                                                           {
                                                               targetFeatureRelationship.ParentGdbRelationships = gdbRelationship;
                                                               targetFeatureRelationship.IsExpanded = true;
                                                               targetFeatureRelationship.Associations[0].IsExpanded = true;
                                                               targetFeatureRelationship.Associations[0].Items.Add((FeatureAssociation)tuple.Item1);

                                                               gdbRelationship.FeatureRelationships.Add(targetFeatureRelationship);

                                                               featureAssociation.ParentFeatureRelationship = targetFeatureRelationship;
                                                           }
                                                       }
                                                   }
                                               }

                                               AssociationCreationCount = iAssociationCreationCount;
                                               AddAssociationCompleted = true;
                                           }
                                       }
                                       else
                                       {
                                           // Nothing was created, so the closing message is
                                           // chosen. The total counts every selected OID, minus
                                           // one when the parent was selected. For example, 3
                                           // selected records including the parent give 2.
                                           int iTotalSelectionCount = 0;

                                           foreach (KeyValuePair<MapMember, List<long>> mapMemberOIDListPair in m_mapSelection)
                                           {
                                               iTotalSelectionCount += mapMemberOIDListPair.Value.Count();
                                           }

                                           if (bSourceFeatureIncludedInSelection)
                                           {
                                               iTotalSelectionCount--;
                                           }

                                           // If every counted candidate was already associated,
                                           // for example 2 of 2, the already-associated message is
                                           // shown. Any other outcome is reported as a binding
                                           // restriction matching the collection kind.
                                           if (iTotalSelectionCount > 0 && iSelectedRecordAlreadyAssociatedCount == iTotalSelectionCount)
                                           {
                                               // selected feature(s) have already been associated!
                                               DialogManager.ShowMessageBox(
                                           AssociationManagerRes.FeaturesAlreadyAssociated, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                           }
                                           else
                                           {
                                               if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
                                               {
                                                   DialogManager.ShowMessageBox(
                                               AssociationManagerRes.InfoBindingRestriction, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                               }
                                               else
                                               {
                                                   DialogManager.ShowMessageBox(
                                               AssociationManagerRes.FeatureBindingRestriction, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                               }
                                           }
                                       }
                                   }
                                   catch (Exception exc)
                                   {
                                       ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                                           exc.Message,
                                           "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                   }
                                   finally
                                   {
                                       // Busy is cleared in finally, so early returns inside the
                                       // try, such as after a failed execute, still clear it.
                                       SetBusy(false);
                                   }
                               },
                               () => { return (m_mapSelection != null) ? m_mapSelection.Count > 0 : false; }));
            }
        }

        #endregion

        #region Protected/Private Methods

        /// <summary>
        /// Rebuilds the tree on QueuedTask in three stages. First it collects source features with
        /// S100 codes, then it attaches association rows whose source was collected, and finally it
        /// may drop empty nodes. It then copies expanded and selected flags from the old tree and
        /// swaps in the new collection. Building into temporary dictionaries leaves the bound tree
        /// untouched until that swap.
        /// </summary>
        private async Task RefreshAssociationsAsync()
        {
            SetBusy(true);
            IsRefreshing = true;

            try
            {
                // The cache is cleared first, so the counts it gives the add command reflect only
                // the rows read in this run.
                m_associationCache.Clear();

                var gdbRelationships = new Dictionary<string, GdbRelationships>(); //temporary
                var featureRelationships = new Dictionary<Guid, FeatureRelationship>(); //temporary
                m_mapFeaturesToDisplay.Clear();

                // With no active map, the method returns before touching the tree; finally still
                // resets both busy flags.
                m_activeMap = MapView.Active?.Map;
                if (m_activeMap == null)
                {
                    return;
                }

                // The extent is read once, before the background task. The extent search and the
                // association search both use it.
                Envelope currentExtent = MapView.Active.Extent;

                await QueuedTask.Run(async () =>
                {
                    SpatialQueryFilter sqf;
                    // Records, per connection and table name, the OIDs already listed, so a class
                    // shown by several layers is listed only once.
                    Dictionary<Tuple<string, string>, HashSet<long>> processedFeatures = new Dictionary<Tuple<string, string>, HashSet<long>>();

                    if (SelectionMethod == SelectionMethodEnum.SelectedSet)
                    {
                        // The live map selection is read here rather than m_mapSelection.
                        Dictionary<MapMember, List<long>> selection = MapView.Active.Map.GetSelection().ToDictionary();

                        foreach (KeyValuePair<MapMember, List<long>> selectionPair in selection)
                        {
                            FeatureLayer fl = selectionPair.Key as FeatureLayer;
                            // Members that are not feature layers give a null datastore and are
                            // skipped by the geodatabase check below.
                            using (Datastore ds = fl?.GetTable()?.GetDatastore())
                            {
                                Geodatabase gdb = ds as Geodatabase;
                                if (gdb == null)
                                {
                                    continue;
                                }

                                string sConnectionString = MaritimeUtilities.TrimConnectionString(gdb.GetConnectionString());
                                string sLayerTableName = fl.GetFeatureClass().GetName();
                                SQLSyntax sqlSyntax = gdb.GetSQLSyntax();
                                MaritimeUtilities.Deconstruct(sqlSyntax.ParseTableName(sLayerTableName), out string catalog, out string owner, out string featureClassName);
                                // The two association classes are never listed as sources, even
                                // when they are selected.
                                if (featureClassName == "InformationAssociations" || featureClassName == "FeatureAssociations")
                                {
                                    continue;
                                }

                                Tuple<string, string> processedKey = Tuple.Create(sConnectionString, sLayerTableName);
                                if (!processedFeatures.ContainsKey(processedKey))
                                {
                                    processedFeatures[processedKey] = new HashSet<long>();
                                }

                                // Only OIDs not yet handled for this table are queried. Two layers
                                // on one class with selections {1, 2} and {2, 3} query 1 and 2,
                                // then only 3.
                                IEnumerable<long> newOIDs = selectionPair.Value.Except(processedFeatures[processedKey].ToList());
                                if (!newOIDs.Any())
                                {
                                    continue;
                                }

                                processedFeatures[processedKey].UnionWith(newOIDs);

                                FeatureClass infoAssoFC;
                                // Each table is opened once per connection. If either cannot be
                                // opened, the layer is skipped before a connection node is
                                // created, so that geodatabase gets no node from this layer.
                                if (!m_setInfoAssociationTables.TryGetValue(sConnectionString, out infoAssoFC))
                                {
                                    try
                                    {
                                        infoAssoFC = gdb.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(catalog, owner, "InformationAssociations"));
                                    }
                                    catch { }

                                    if (infoAssoFC == null)
                                        continue;

                                    m_setInfoAssociationTables[sConnectionString] = infoAssoFC;
                                }

                                FeatureClass featureAssoFC;
                                if (!m_setFeatureAssociationTables.TryGetValue(sConnectionString, out featureAssoFC))
                                {
                                    try
                                    {
                                        featureAssoFC = gdb.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(catalog, owner, "FeatureAssociations"));
                                    }
                                    catch { }

                                    if (featureAssoFC == null)
                                        continue;

                                    m_setFeatureAssociationTables[sConnectionString] = featureAssoFC;
                                }

                                if (!gdbRelationships.TryGetValue(sConnectionString, out GdbRelationships relationship))
                                {
                                    relationship = new GdbRelationships { ConnectionString = sConnectionString, IsExpanded = true };
                                    gdbRelationships[sConnectionString] = relationship;
                                }

                                TableDefinition tblDef = fl.GetTable()?.GetDefinition();
                                QueryFilter qf = new QueryFilter
                                {
                                    ObjectIDs = newOIDs.ToList()
                                };

                                // Only the OID, global ID and subtype fields are fetched. The
                                // subtype name selects the S100 code when the table has subtypes.
                                string subtypeField = null;
                                bool bHasSubtype = false;
                                if (tblDef != null)
                                {
                                    subtypeField = tblDef.GetSubtypeField();
                                    if (string.IsNullOrEmpty(subtypeField))
                                    {
                                        qf.SubFields = tblDef.GetObjectIDField() + "," + tblDef.GetGlobalIDField();
                                    }
                                    else
                                    {
                                        bHasSubtype = true;
                                        qf.SubFields = tblDef.GetObjectIDField() + "," + tblDef.GetGlobalIDField() + "," + subtypeField;
                                    }
                                }

                                // The layer's feature catalog is awaited before the S100 code
                                // lookups for its rows.
                                await GdbDataSource.GetFeatureCatalogAsync(fl, Progressor.None);

                                using (RowCursor cursor = fl.Search(qf))
                                {
                                    while (cursor != null && cursor.MoveNext())
                                    {
                                        using (Feature row = (Feature)cursor.Current)
                                        {
                                            Guid sourceFeatureGUID = row.GetGlobalID();

                                            string subtypeName = "";
                                            if (bHasSubtype)
                                            {
                                                // Rows with a null subtype are skipped. A code that
                                                // matches no subtype gives a null name.
                                                object subtypeValue = row[subtypeField];
                                                if (subtypeValue == null)
                                                {
                                                    continue;
                                                }

                                                int iSubtype = (int)subtypeValue;
                                                subtypeName = tblDef.GetSubtypes().Where(x => x.GetCode() == iSubtype).FirstOrDefault()?.GetName();
                                            }

                                            // The feature S100 code is tried first, then the
                                            // information code. A row with neither is not listed.
                                            string s100Code = await GdbDataSource.GetFeatureS100CodeAsync(fl, bHasSubtype ? subtypeName : "");
                                            if (string.IsNullOrEmpty(s100Code))
                                            {
                                                s100Code = await GdbDataSource.GetInformationS100CodeAsync(fl, bHasSubtype ? subtypeName : "");
                                            }

                                            if (string.IsNullOrEmpty(s100Code))
                                            {
                                                continue;
                                            }

                                            // Both the display lookup and the node list record the
                                            // feature. Association rows later find their source
                                            // through this lookup.
                                            m_mapFeaturesToDisplay[sourceFeatureGUID] = Tuple.Create(fl, row.GetObjectID());

                                            FeatureRelationship featureRelationship = new FeatureRelationship
                                            {
                                                ParentGdbRelationships = relationship,
                                                FeatureClassName = featureClassName,
                                                FeatureS100Code = s100Code,
                                                SourceFeatureMapMember = fl,
                                                SourceGUID = sourceFeatureGUID,
                                                SourceOID = row.GetObjectID(),
                                            };

                                            featureRelationships.Add(sourceFeatureGUID, featureRelationship);
                                            relationship.FeatureRelationships.Add(featureRelationship);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Extent mode: every visible feature layer in the flattened list,
                        // including layers nested in groups.
                        foreach (FeatureLayer fl in MapView.Active.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where((fl) => fl.IsVisible).ToList())
                        {
                            using (Datastore ds = fl.GetTable()?.GetDatastore())
                            {
                                Geodatabase gdb = ds as Geodatabase;
                                if (gdb == null)
                                {
                                    continue;
                                }

                                string sConnectionString = MaritimeUtilities.TrimConnectionString(gdb.GetConnectionString());
                                SQLSyntax sqlSyntax = gdb.GetSQLSyntax();
                                MaritimeUtilities.Deconstruct(sqlSyntax.ParseTableName(fl.GetTable().GetName()), out string catalog, out string owner, out string featureClassName);
                                if (featureClassName == "InformationAssociations" || featureClassName == "FeatureAssociations")
                                {
                                    continue;
                                }

                                string sLayerTableName = fl.GetFeatureClass().GetName();
                                Tuple<string, string> processedKey = Tuple.Create(sConnectionString, sLayerTableName);
                                if (!processedFeatures.ContainsKey(processedKey))
                                {
                                    processedFeatures[processedKey] = new HashSet<long>();
                                }

                                FeatureClass infoAssoFC;
                                if (!m_setInfoAssociationTables.TryGetValue(sConnectionString, out infoAssoFC))
                                {
                                    try
                                    {
                                        infoAssoFC = gdb.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(catalog, owner, "InformationAssociations"));                                        
                                    }
                                    catch { }                                    

                                    if (infoAssoFC == null)
                                        continue;

                                    m_setInfoAssociationTables[sConnectionString] = infoAssoFC;
                                }

                                FeatureClass featureAssoFC;
                                if (!m_setFeatureAssociationTables.TryGetValue(sConnectionString, out featureAssoFC))
                                {
                                    try
                                    {
                                        featureAssoFC = gdb.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(catalog, owner, "FeatureAssociations"));                                        
                                    }
                                    catch { }                                    

                                    if (featureAssoFC == null)
                                        continue;

                                    m_setFeatureAssociationTables[sConnectionString] = featureAssoFC;
                                }

                                if (!gdbRelationships.TryGetValue(sConnectionString, out GdbRelationships relationship))
                                {
                                    relationship = new GdbRelationships { ConnectionString = sConnectionString, IsExpanded = true };
                                    gdbRelationships[sConnectionString] = relationship;
                                }

                                TableDefinition tblDef = fl.GetTable().GetDefinition();
                                // Tables without a global ID field are skipped, because
                                // associations refer to features by GUID.
                                if (tblDef.FindField(tblDef.GetGlobalIDField()) < 0)
                                {
                                    continue;
                                }

                                // Rows are found by intersecting the extent captured before the
                                // task, fetching the global ID, the OID and any subtype field.
                                sqf = new SpatialQueryFilter
                                {
                                    FilterGeometry = currentExtent
                                };

                                string subtypeField = tblDef.GetSubtypeField();
                                bool bHasSubtype = !string.IsNullOrEmpty(subtypeField);
                                if (bHasSubtype)
                                {
                                    sqf.SubFields = tblDef.GetGlobalIDField() + "," + tblDef.GetObjectIDField() + "," + subtypeField;
                                }
                                else
                                {
                                    sqf.SubFields = tblDef.GetGlobalIDField() + "," + tblDef.GetObjectIDField();
                                }

                                sqf.SpatialRelationship = SpatialRelationship.Intersects;

                                await GdbDataSource.GetFeatureCatalogAsync(fl, Progressor.None);

                                using (RowCursor cursor = fl.Search(sqf))
                                {
                                    while (cursor != null && cursor.MoveNext())
                                    {
                                        using (Feature row = (Feature)cursor.Current)
                                        {
                                            Guid sourceFeatureGUID = row.GetGlobalID();
                                            long sourceOID = row.GetObjectID();

                                            // HashSet.Add returns false for an OID already listed
                                            // through another layer on the same table, and such
                                            // rows are skipped.
                                            if (!processedFeatures[processedKey].Add(sourceOID))
                                            {
                                                continue;
                                            }

                                            string subtypeName = "";
                                            if (bHasSubtype)
                                            {
                                                object subtypeValue = row[subtypeField];
                                                if (subtypeValue == null)
                                                {
                                                    continue;
                                                }

                                                int iSubtype = (int)subtypeValue;
                                                subtypeName = tblDef.GetSubtypes().Where(x => x.GetCode() == iSubtype).FirstOrDefault()?.GetName();
                                            }

                                            string s100Code = await GdbDataSource.GetFeatureS100CodeAsync(fl, bHasSubtype ? subtypeName : "");
                                            if (string.IsNullOrEmpty(s100Code))
                                            {
                                                s100Code = await GdbDataSource.GetInformationS100CodeAsync(fl, bHasSubtype ? subtypeName : "");
                                            }

                                            if (string.IsNullOrEmpty(s100Code))
                                            {
                                                continue;
                                            }

                                            m_mapFeaturesToDisplay[sourceFeatureGUID] = Tuple.Create(fl, sourceOID);

                                            FeatureRelationship featureRelationship = new FeatureRelationship
                                            {
                                                ParentGdbRelationships = relationship,
                                                FeatureClassName = featureClassName,
                                                FeatureS100Code = s100Code,
                                                SourceFeatureMapMember = fl,
                                                SourceGUID = sourceFeatureGUID,
                                                SourceOID = row.GetObjectID(),
                                            };

                                            featureRelationships.Add(sourceFeatureGUID, featureRelationship);
                                            relationship.FeatureRelationships.Add(featureRelationship);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Association rows are read only when at least one source feature was listed.
                    if (m_mapFeaturesToDisplay.Count > 0)
                    {
                        // Association rows are also filtered by the view extent, matched against
                        // the polygon stored in each row.
                        sqf = new SpatialQueryFilter
                        {
                            FilterGeometry = currentExtent,
                            SpatialRelationship = SpatialRelationship.Intersects,
                            SubFields = "ObjectID, SRC_FC, SRC_S100Code, SRC_GUID, DST_FC, DST_S100Code, DST_GUID, FeatureAssociationCode, RoleCode"
                        };

                        // Iterates every connection whose tables were ever opened. Connections
                        // without a node in this run are skipped by the lookup below.
                        foreach (KeyValuePair<string, FeatureClass> kvp in m_setFeatureAssociationTables)
                        {
                            string sConnectionString = "";

                            using (Datastore ds = kvp.Value.GetDatastore())
                            {
                                SQLSyntax sqlSyntax = ds.GetSQLSyntax();
                                sConnectionString = MaritimeUtilities.TrimConnectionString(ds.GetConnectionString());
                                if (!gdbRelationships.TryGetValue(sConnectionString, out GdbRelationships gdbRelationship))
                                {
                                    continue;
                                }

                                if (!m_associationCache.TryGetValue(sConnectionString, out Dictionary<Guid, Dictionary<string, HashSet<Guid>>> dicAssoCache))
                                {
                                    dicAssoCache = new Dictionary<Guid, Dictionary<string, HashSet<Guid>>>();
                                    m_associationCache.Add(sConnectionString, dicAssoCache);
                                }

                                // The true argument requests a recycling cursor, so values are
                                // copied out of each row before the cursor moves.
                                using (RowCursor cursor = kvp.Value.Search(sqf, true))
                                {
                                    while (cursor != null && cursor.MoveNext())
                                    {
                                        using (Feature feature = (Feature)cursor.Current)
                                        {
                                            // Rows whose source GUID cannot be parsed, or whose
                                            // source was not listed, are skipped.
                                            if (!Guid.TryParse((string)feature["SRC_GUID"], out Guid sourceGuid))
                                            {
                                                continue;
                                            }

                                            if (m_mapFeaturesToDisplay.TryGetValue(sourceGuid, out Tuple<FeatureLayer, long> tuple))
                                            {
                                                if (!featureRelationships.TryGetValue(sourceGuid, out FeatureRelationship featureRelationship))
                                                {
                                                    MaritimeUtilities.Deconstruct(sqlSyntax.ParseTableName(tuple.Item1.GetFeatureClass().GetName()), out _, out _, out string sourceFeatureClassName);
                                                    featureRelationship = new FeatureRelationship
                                                    {
                                                        ParentGdbRelationships = gdbRelationship,
                                                        FeatureClassName = sourceFeatureClassName,
                                                        FeatureS100Code = (string)feature["SRC_S100Code"],
                                                        SourceGUID = sourceGuid,
                                                        SourceOID = tuple.Item2,
                                                    };

                                                    featureRelationships.Add(sourceGuid, featureRelationship);
                                                    gdbRelationship.FeatureRelationships.Add(featureRelationship);
                                                }

                                                string sDestinationFC = (string)feature["DST_FC"];

                                                FeatureAssociation featureAssociation = new FeatureAssociation
                                                {
                                                    ParentFeatureRelationship = featureRelationship,
                                                    RelationshipRowOID = feature.GetObjectID(),
                                                    Code = (string)feature["FeatureAssociationCode"],
                                                    DestinationFeatureClass = sDestinationFC,
                                                    DestinationS100Code = (string)feature["DST_S100Code"],
                                                    Role = new Role() { Code = (string)feature["RoleCode"] }
                                                };

                                                if (!Guid.TryParse((string)feature["DST_GUID"], out Guid destGuid))
                                                {
                                                    continue;
                                                }

                                                featureAssociation.DestinationGUID = destGuid;
                                                // The destination layer is the first feature layer
                                                // whose table name equals the class or ends with "."
                                                // plus the class name, so qualified names such as
                                                // db.sde.ClassX match ClassX. It is null when no
                                                // such layer is in the map.
                                                featureAssociation.DestinationMapMember = MapView.Active.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(
                                                    fl => fl.GetFeatureClass().GetName() == sDestinationFC || fl.GetFeatureClass().GetName().EndsWith("." + sDestinationFC)).FirstOrDefault();

                                                // An unknown destination GUID triggers a scan of the
                                                // whole destination class into m_mapGuidToOID. A row
                                                // whose GUID is still unknown afterwards is skipped.
                                                // Later rows for that class find their GUIDs without
                                                // another scan.
                                                if (!m_mapGuidToOID.ContainsKey(destGuid))
                                                {
                                                    // need to search the target layer for the associated feature OID
                                                    CacheGuidToOID(kvp.Value, sDestinationFC);

                                                    if (!m_mapGuidToOID.ContainsKey(destGuid))
                                                    {
                                                        continue;
                                                    }
                                                }
                                                featureAssociation.DestinationOID = m_mapGuidToOID[destGuid];

                                                // store forward association in cache
                                                if (!dicAssoCache.TryGetValue(sourceGuid, out Dictionary<string, HashSet<Guid>> dicTargetFCLookup))
                                                {
                                                    dicTargetFCLookup = new Dictionary<string, HashSet<Guid>>();
                                                    dicAssoCache.Add(sourceGuid, dicTargetFCLookup);
                                                }

                                                if (!dicTargetFCLookup.TryGetValue(sDestinationFC, out HashSet<Guid> setTargetGUIDs))
                                                {
                                                    setTargetGUIDs = new HashSet<Guid>();
                                                    dicTargetFCLookup.Add(sDestinationFC, setTargetGUIDs);
                                                }

                                                // The forward association is recorded as source
                                                // GUID, then destination class, then destination
                                                // GUID. This set is what the add command counts as
                                                // existing reverse associations.
                                                setTargetGUIDs.Add(destGuid);

                                                featureRelationship.Associations[0].Items.Add(featureAssociation);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The same filter is reused with the information table's column names.
                        // Information rows are not added to the cache.
                        sqf.SubFields = "ObjectID, SRC_TABLE, SRC_S100Code, SRC_GUID, DST_INFO, DST_S100Code, DST_GUID, InformationAssociationCode, RoleCode";

                        foreach (KeyValuePair<string, FeatureClass> kvp in m_setInfoAssociationTables)
                        {
                            using (Datastore ds = kvp.Value.GetDatastore())
                            {
                                SQLSyntax sqlSyntax = ds.GetSQLSyntax();
                                string sConnectionString = MaritimeUtilities.TrimConnectionString(ds.GetConnectionString());

                                if (!gdbRelationships.TryGetValue(sConnectionString, out GdbRelationships gdbRelationship))
                                {
                                    continue;
                                }

                                using (RowCursor cursor = kvp.Value.Search(sqf, true))
                                {
                                    while (cursor != null && cursor.MoveNext())
                                    {
                                        using (Feature feature = (Feature)cursor.Current)
                                        {
                                            if (!Guid.TryParse((string)feature["SRC_GUID"], out Guid sourceGuid))
                                            {
                                                continue;
                                            }

                                            if (m_mapFeaturesToDisplay.TryGetValue(sourceGuid, out Tuple<FeatureLayer, long> tuple))
                                            {
                                                if (!featureRelationships.TryGetValue(sourceGuid, out FeatureRelationship featureRelationship))
                                                {
                                                    MaritimeUtilities.Deconstruct(sqlSyntax.ParseTableName(tuple.Item1.GetFeatureClass().GetName()), out _, out _, out string sourceFeatureClassName);
                                                    featureRelationship = new FeatureRelationship
                                                    {
                                                        ParentGdbRelationships = gdbRelationship,
                                                        FeatureClassName = sourceFeatureClassName,
                                                        FeatureS100Code = (string)feature["SRC_S100Code"],
                                                        SourceGUID = sourceGuid,
                                                        SourceOID = tuple.Item2,
                                                    };

                                                    featureRelationships.Add(sourceGuid, featureRelationship);
                                                    gdbRelationship.FeatureRelationships.Add(featureRelationship);
                                                }

                                                string sDestinationInfo = (string)feature["DST_INFO"];

                                                InformationAssociation informationAssociation = new InformationAssociation
                                                {
                                                    ParentFeatureRelationship = featureRelationship,
                                                    RelationshipRowOID = feature.GetObjectID(),
                                                    Code = (string)feature["InformationAssociationCode"],
                                                    DestinationFeatureClass = sDestinationInfo,
                                                    DestinationS100Code = (string)feature["DST_S100Code"],
                                                    Role = new Role() { Code = (string)feature["RoleCode"] }
                                                };

                                                if (!Guid.TryParse((string)feature["DST_GUID"], out Guid destGuid))
                                                {
                                                    continue;
                                                }

                                                informationAssociation.DestinationGUID = destGuid;
                                                informationAssociation.DestinationMapMember = MapView.Active.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(
                                                    fl => fl.GetFeatureClass().GetName() == sDestinationInfo || fl.GetFeatureClass().GetName().EndsWith("." + sDestinationInfo)).FirstOrDefault();

                                                // Destination OIDs are resolved as for feature rows.
                                                // The class name from DST_INFO chooses the table to
                                                // scan.
                                                if (!m_mapGuidToOID.ContainsKey(destGuid))
                                                {
                                                    // need to search the target layer for the associated feature OID
                                                    CacheGuidToOID(kvp.Value, sDestinationInfo);

                                                    if (!m_mapGuidToOID.ContainsKey(destGuid))
                                                    {
                                                        continue;
                                                    }
                                                }                                   
                                                informationAssociation.DestinationOID = m_mapGuidToOID[destGuid];

                                                featureRelationship.Associations[1].Items.Add(informationAssociation);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // With ShowOnlyExistingRelationships on, nodes with no associations of either
                    // kind are collected and removed in a second pass, because a collection cannot
                    // change while it is enumerated.
                    if (this.ShowOnlyExistingRelationships)
                    {
                        foreach (GdbRelationships gdbRelationship in gdbRelationships.Values)
                        {
                            List<FeatureRelationship> itemsToRemove = new List<FeatureRelationship>();
                            foreach (FeatureRelationship fr in gdbRelationship.FeatureRelationships)
                            {
                                if (fr.Associations[0].Items.Count == 0 && fr.Associations[1].Items.Count == 0)
                                {
                                    itemsToRemove.Add(fr);
                                }
                            }

                            foreach (FeatureRelationship fr in itemsToRemove)
                            {
                                gdbRelationship.FeatureRelationships.Remove(fr);
                            }
                        }
                    }
                });

                // restore tree state
                lock (_lockObj)
                {
                    // The old tree is still bound here. Its flags are copied onto the matching new
                    // nodes: connections by connection string, features by source GUID,
                    // associations by destination GUID. New nodes keep their defaults, and
                    // connections start expanded.
                    if (GdbRelationships != null)
                    {
                        // restore node open state
                        foreach (KeyValuePair<string, GdbRelationships> gdb in gdbRelationships)
                        {
                            foreach (GdbRelationships treeGdb in GdbRelationships)
                            {
                                if (treeGdb.ConnectionString == gdb.Value.ConnectionString)
                                {
                                    gdb.Value.IsExpanded = treeGdb.IsExpanded;
                                    gdb.Value.IsSelected = treeGdb.IsSelected;
                                    break;
                                }
                            }
                        }

                        // restore feature relationship open/selected state
                        foreach (FeatureRelationship fr in featureRelationships.Values)
                        {
                            foreach (GdbRelationships treeGdb in GdbRelationships)
                            {
                                foreach (FeatureRelationship treeFr in treeGdb.FeatureRelationships)
                                {
                                    if (fr.SourceGUID == treeFr.SourceGUID)
                                    {
                                        fr.IsExpanded = treeFr.IsExpanded;
                                        fr.IsSelected = treeFr.IsSelected;

                                        //restore association open/selected state
                                        fr.Associations[0].IsExpanded = treeFr.Associations[0].IsExpanded;
                                        fr.Associations[0].IsSelected = treeFr.Associations[0].IsSelected;
                                        fr.Associations[1].IsExpanded = treeFr.Associations[1].IsExpanded;
                                        fr.Associations[1].IsSelected = treeFr.Associations[1].IsSelected;


                                        foreach (FeatureAssociation fa in fr.Associations[0].Items)
                                        {
                                            foreach (FeatureAssociation treeFa in treeFr.Associations[0].Items)
                                            {
                                                if (fa.DestinationGUID == treeFa.DestinationGUID)
                                                {
                                                    fa.IsExpanded = treeFa.IsExpanded;
                                                    fa.IsSelected = treeFa.IsSelected;
                                                }
                                            }
                                        }

                                        foreach (InformationAssociation ia in fr.Associations[1].Items)
                                        {
                                            foreach (InformationAssociation treeIa in treeFr.Associations[1].Items)
                                            {
                                                if (ia.DestinationGUID == treeIa.DestinationGUID)
                                                {
                                                    ia.IsExpanded = treeIa.IsExpanded;
                                                    ia.IsSelected = treeIa.IsSelected;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Assigning through the setter notifies the view and registers the new
                    // collection with the binding helper.
                    GdbRelationships = new ObservableCollection<GdbRelationships>(gdbRelationships.Values.ToList());
                }
            }
            catch (Exception exc)
            {
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                    exc.Message,
                    "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                IsRefreshing = false;
                SetBusy(false);
            }
        }     

        /// <summary>
        /// Deletes one information association row. In the same operation it also deletes the first
        /// row, in either table, that runs the other way, with source and destination GUIDs
        /// swapped. After a successful execute it removes the matching items from the tree and the
        /// cache.
        /// </summary>
        private async Task RemoveInformationAssociationAsync(object param)
        {
            InformationAssociation informationAssociation = param as InformationAssociation;

            if (informationAssociation != null)
            {
                // The table is found through the item's parent node and connection. Without it, a
                // message is shown and nothing is queued.
                if (!m_setInfoAssociationTables.TryGetValue(informationAssociation.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString, out FeatureClass infoAssociationFC))
                {
                    DialogManager.ShowMessageBox(
                AssociationManagerRes.ErrorDeleteFeatureAsso, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                EditOperation deleteFeatureOp = new EditOperation();

                deleteFeatureOp.Name = AssociationManagerRes.DeleteInformationAssociation;

                deleteFeatureOp.SetOnUndone(async () =>
                {
                    await RefreshAssociationsAsync();
                });

                deleteFeatureOp.SetOnRedone(async () => {
                    await RefreshAssociationsAsync();
                });

                bool bDeletedReverseDirection = false;

                try
                {
                    await QueuedTask.Run(() =>
                    {
                        // Deletes are only queued here. Nothing reaches the table until
                        // ExecuteAsync.
                        deleteFeatureOp.Delete(m_setInfoAssociationTables[informationAssociation.ParentFeatureRelationship.ParentGdbRelationships.ConnectionString], informationAssociation.RelationshipRowOID);
                    });

                    // search for and delete matching association in opposite direction
                    await QueuedTask.Run(() =>
                    {
                        QueryFilter qf = new QueryFilter();

                        // GUIDs are written in upper-case braced form, the format the "B"
                        // specifier produces. SRC_GUID is this item's destination and DST_GUID the
                        // parent's source, which finds the reverse row.
                        qf.WhereClause = $"{"SRC_GUID"} = '{informationAssociation.DestinationGUID.ToString("B").ToUpper()}' AND {"DST_GUID"} = '{informationAssociation.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper()}'";

                        qf.SubFields = $"{infoAssociationFC.GetDefinition().GetObjectIDField()}, {"SRC_GUID"}, {"DST_GUID"}";

                        // Only the first match is deleted. Further reverse rows with the same pair
                        // stay in the table.
                        using (RowCursor cursor = infoAssociationFC.Search(qf, true))
                        {
                            if (cursor != null && cursor.MoveNext())
                            {
                                bDeletedReverseDirection = true;
                                deleteFeatureOp.Delete(infoAssociationFC, cursor.Current.GetObjectID());
                            }
                        }

                        // The feature table is searched with the same pair, because a reverse row
                        // created by the add command can be of either kind.
                        if (m_setFeatureAssociationTables.TryGetValue(informationAssociation.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString, out FeatureClass featureAssociationFC))
                        {
                            QueryFilter qfa = new QueryFilter();

                            qfa.WhereClause = $"{"SRC_GUID"} = '{informationAssociation.DestinationGUID.ToString("B").ToUpper()}' AND {"DST_GUID"} = '{informationAssociation.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper()}'";

                            qfa.SubFields = $"{featureAssociationFC.GetDefinition().GetObjectIDField()}, {"SRC_GUID"}, {"DST_GUID"}";   
                            using (RowCursor cursor = featureAssociationFC.Search(qfa, true))
                            {
                                if (cursor != null && cursor.MoveNext())
                                {
                                    bDeletedReverseDirection = true;
                                    deleteFeatureOp.Delete(featureAssociationFC, cursor.Current.GetObjectID());
                                }
                            }
                        }
                    });

                    // Busy is raised only around the execute step and cleared in finally,
                    // including after an error.
                    SetBusy(true);

                    if (await deleteFeatureOp.ExecuteAsync() == false)
                    {
                        // feature deletion was failed!
                        DialogManager.ShowMessageBox(
                    AssociationManagerRes.ErrorDeleteInfoAsso, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
                catch (Exception exc)
                {
                    ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                        exc.Message,
                        "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                finally
                {
                    SetBusy(false);
                }

                // The tree changes only after a successful execute; the failure paths have already
                // returned. The item is removed from its parent's information list, and that list
                // is marked selected.
                lock (_lockObj)
                {
                    informationAssociation.ParentFeatureRelationship.Associations[1].IsSelected = true;
                    informationAssociation.ParentFeatureRelationship.Associations[1].Items.Remove(informationAssociation);

                    // delete feature FC cache
                    if (m_associationCache[informationAssociation.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString].TryGetValue(informationAssociation.ParentFeatureRelationship.SourceGUID, out Dictionary<string, HashSet<Guid>> dicFeatureFCCache))
                    {
                        // The destination GUID is removed from the parent's cache set, if one
                        // exists for the destination class.
                        if (dicFeatureFCCache.ContainsKey(informationAssociation.DestinationFeatureClass))
                        {
                            dicFeatureFCCache[informationAssociation.DestinationFeatureClass].Remove(informationAssociation.DestinationGUID);
                        }
                    }

                    // When a reverse row was deleted, the first item pointing back to the parent
                    // is removed from the destination node's information list and its feature
                    // list. The break after each Remove stops enumeration of a collection that has
                    // just changed.
                    if (bDeletedReverseDirection)
                    {
                        foreach (FeatureRelationship fr in informationAssociation.ParentFeatureRelationship.ParentGdbRelationships.FeatureRelationships)
                        {
                            if (fr.SourceGUID == informationAssociation.DestinationGUID)
                            {
                                foreach (InformationAssociation ia in fr.Associations[1].Items)
                                {
                                    if (ia.DestinationGUID == informationAssociation.ParentFeatureRelationship.SourceGUID)
                                    {
                                        fr.Associations[1].Items.Remove(ia);
                                        break;
                                    }
                                }

                                foreach (FeatureAssociation fa in fr.Associations[0].Items)
                                {
                                    if (fa.DestinationGUID == informationAssociation.ParentFeatureRelationship.SourceGUID)
                                    {
                                        fr.Associations[0].Items.Remove(fa);
                                        break;
                                    }
                                }

                                break;
                            }
                        }

                        // delete destination FC cache
                        if (m_associationCache[informationAssociation.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString].TryGetValue(informationAssociation.DestinationGUID, out Dictionary<string, HashSet<Guid>> dicDestFCCache))
                        {
                            // The parent's GUID is also removed from the destination's cache set
                            // for the parent's class.
                            if (dicDestFCCache.ContainsKey(informationAssociation.ParentFeatureRelationship.FeatureClassName))
                            {
                                dicDestFCCache[informationAssociation.ParentFeatureRelationship.FeatureClassName].Remove(informationAssociation.ParentFeatureRelationship.SourceGUID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every information association of the clicked collection, plus the first reverse
        /// row of each in either table, all in one EditOperation. After a successful execute it
        /// empties the collection, trims the cache and removes the reverse items from the other
        /// nodes.
        /// </summary>
        private async Task RemoveAllInformationAssociationsAsync(object param)
        {
            AssociationCollection associationCollection = param as AssociationCollection;

            if (associationCollection != null)
            {
                if (associationCollection.MemberType == AssociationCollection.AssociationType.eInformation)
                {
                    EditOperation deleteFeatureOp = new EditOperation();

                    deleteFeatureOp.Name = AssociationManagerRes.DeleteAllInformationAssociations;

                    deleteFeatureOp.SetOnUndone(async () =>
                    {
                        await RefreshAssociationsAsync();
                    });

                    deleteFeatureOp.SetOnRedone(async () => {
                        await RefreshAssociationsAsync();
                    });

                    // Each entry records a deleted reverse row as (destination GUID, parent GUID).
                    // If both tables held one, the same pair is recorded twice.
                    List<Tuple<Guid, Guid>> listReverseDeletions = new List<Tuple<Guid, Guid>>();

                    try
                    {
                        // The indexer throws when the table is missing, and the catch below turns
                        // that into a message before anything is queued.
                        FeatureClass infoAssoTable = m_setInfoAssociationTables[associationCollection.ParentFeatureRelationship.ParentGdbRelationships.ConnectionString];

                        await QueuedTask.Run(() =>
                        {
                            foreach (InformationAssociation informationAssociation in associationCollection.Items)
                            {
                                // Each forward row is deleted by the OID stored when the item was
                                // built, and its reverse row is then looked up with swapped GUIDs.
                                deleteFeatureOp.Delete(infoAssoTable, informationAssociation.RelationshipRowOID);

                                // search for and delete matching association in opposite direction
                                QueryFilter qf = new QueryFilter();

                                qf.WhereClause = $"{"SRC_GUID"} = '{informationAssociation.DestinationGUID.ToString("B").ToUpper()}' AND {"DST_GUID"} = '{informationAssociation.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper()}'";

                                qf.SubFields = $"{infoAssoTable.GetDefinition().GetObjectIDField()}, {"SRC_GUID"}, {"DST_GUID"}";

                                using (RowCursor cursor = infoAssoTable.Search(qf, true))
                                {
                                    if (cursor != null && cursor.MoveNext())
                                    {
                                        deleteFeatureOp.Delete(infoAssoTable, cursor.Current.GetObjectID());
                                        listReverseDeletions.Add(Tuple.Create(informationAssociation.DestinationGUID, informationAssociation.ParentFeatureRelationship.SourceGUID));
                                    }
                                }

                                if (m_setFeatureAssociationTables.TryGetValue(associationCollection.ParentFeatureRelationship.ParentGdbRelationships.ConnectionString, out FeatureClass featureAssoTable))
                                {
                                    QueryFilter qfa = new QueryFilter();

                                    qfa.WhereClause = $"{"SRC_GUID"} = '{informationAssociation.DestinationGUID.ToString("B").ToUpper()}' AND {"DST_GUID"} = '{informationAssociation.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper()}'";

                                    qfa.SubFields = $"{featureAssoTable.GetDefinition().GetObjectIDField()}, {"SRC_GUID"}, {"DST_GUID"}"; 
                                    
                                    using (RowCursor cursor = featureAssoTable.Search(qfa, true))
                                    {
                                        if (cursor != null && cursor.MoveNext())
                                        {
                                            deleteFeatureOp.Delete(featureAssoTable, cursor.Current.GetObjectID());
                                            listReverseDeletions.Add(Tuple.Create(informationAssociation.DestinationGUID, informationAssociation.ParentFeatureRelationship.SourceGUID));
                                        }
                                    }
                                }
                            }
                        });

                        // A failed execute shows a message and leaves the tree unchanged.
                        if (await deleteFeatureOp.ExecuteAsync() == false)
                        {
                            DialogManager.ShowMessageBox(
                            AssociationManagerRes.ErrorDeleteInfoAssociations, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                    catch (Exception exc)
                    {
                        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                          exc.Message,
                          "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    lock (_lockObj)
                    {
                        // Cache entries are removed while the items can still be enumerated,
                        // before the list is cleared.
                        foreach (InformationAssociation ia in associationCollection.ParentFeatureRelationship.Associations[1].Items)
                        {
                            if (m_associationCache[ia.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString].TryGetValue(ia.ParentFeatureRelationship.SourceGUID, out Dictionary<string, HashSet<Guid>> dicFeatureFCCache))
                            {
                                if (dicFeatureFCCache.ContainsKey(ia.DestinationFeatureClass))
                                {
                                    dicFeatureFCCache[ia.DestinationFeatureClass].Remove(ia.DestinationGUID);
                                }
                            }
                        }
                        associationCollection.ParentFeatureRelationship.Associations[1].Items.Clear();

                        // cycle backwards associations
                        GdbRelationships rel = associationCollection.ParentFeatureRelationship.ParentGdbRelationships;

                        // For each recorded pair, the first item under the destination node that
                        // points back to the parent is removed from each list.
                        foreach (Tuple<Guid, Guid> associationTuple in listReverseDeletions)
                        {
                            foreach (FeatureRelationship fr in rel.FeatureRelationships)
                            {
                                if (fr.SourceGUID == associationTuple.Item1)
                                {
                                    foreach (InformationAssociation ia in fr.Associations[1].Items)
                                    {
                                        if (ia.DestinationGUID == associationTuple.Item2)
                                        {
                                            fr.Associations[1].Items.Remove(ia);
                                            break;
                                        }
                                    }

                                    foreach (FeatureAssociation fa in fr.Associations[0].Items)
                                    {
                                        if (fa.DestinationGUID == associationTuple.Item2)
                                        {
                                            fr.Associations[0].Items.Remove(fa);
                                            break;
                                        }
                                    }

                                    break;
                                }
                            }

                            // delete target feature FCs
                            if (m_associationCache[associationCollection.ParentFeatureRelationship.ParentGdbRelationships?.ConnectionString].TryGetValue(associationTuple.Item1, out Dictionary<string, HashSet<Guid>> dicTargetFCLookup))
                            {
                                // In the destination's cache, the parent's GUID is removed from
                                // the first class set that contains it.
                                foreach (KeyValuePair<string, HashSet<Guid>> kvp in dicTargetFCLookup)
                                {
                                    if (kvp.Value.Contains(associationTuple.Item2))
                                    {
                                        kvp.Value.Remove(associationTuple.Item2);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one feature association row and the first reverse row found in either table, in
        /// one EditOperation, then updates the tree and the cache as the information variant does.
        /// Errors while queuing are shown, but the method still goes on to the execute step.
        /// </summary>
        private async Task RemoveFeatureAssociationAsync(object param)
        {
            FeatureAssociation featureAsso = param as FeatureAssociation;

            if (featureAsso != null)
            {
                // The feature table for the item's connection must exist; otherwise a message is
                // shown and nothing is queued.
                if (!m_setFeatureAssociationTables.TryGetValue(featureAsso.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString, out FeatureClass featureAssociationFC))
                {
                    DialogManager.ShowMessageBox(
                AssociationManagerRes.ErrorDeleteFeatureAsso, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                EditOperation deleteFeatureOps = new EditOperation();

                deleteFeatureOps.Name = AssociationManagerRes.DeleteFeatureAssociation;

                deleteFeatureOps.SetOnUndone(async () =>
                {
                    await RefreshAssociationsAsync();
                });

                deleteFeatureOps.SetOnRedone(async () => {
                    await RefreshAssociationsAsync();
                });

                await QueuedTask.Run(() =>
                {
                    try
                    {

                        // Only queued. An exception here is shown in a message, and the reverse
                        // search still runs.
                        deleteFeatureOps.Delete(featureAssociationFC, featureAsso.RelationshipRowOID);
                    }
                    catch (Exception exc)
                    {
                        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                            exc.Message,
                            "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                });

                // Set inside the background task and read after it has been awaited, so the tree
                // is trimmed only when a reverse row was actually queued.
                bool bDeletedReverseDirection = false;

                // search for and delete matching association in opposite direction
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        QueryFilter qf = new QueryFilter();

                        // The where clause swaps the GUIDs as in the information variant: this
                        // item's destination is the source and the parent's source the
                        // destination.
                        qf.WhereClause = $"{"SRC_GUID"} = '{featureAsso.DestinationGUID.ToString("B").ToUpper()}' AND {"DST_GUID"} = '{featureAsso.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper()}'";

                        qf.SubFields = $"{featureAssociationFC.GetDefinition().GetObjectIDField()}, {"SRC_GUID"}, {"DST_GUID"}";

                        using (RowCursor cursor = featureAssociationFC.Search(qf, true))
                        {
                            if (cursor != null && cursor.MoveNext())
                            {
                                bDeletedReverseDirection = true;
                                deleteFeatureOps.Delete(featureAssociationFC, cursor.Current.GetObjectID());
                            }
                        }

                        // The information table is searched too, because the reverse row of a
                        // feature association can be of either kind.
                        if (m_setInfoAssociationTables.TryGetValue(featureAsso.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString, out FeatureClass infoAssociationFC))
                        {
                            QueryFilter qfa = new QueryFilter();

                            qfa.WhereClause = $"{"SRC_GUID"} = '{featureAsso.DestinationGUID.ToString("B").ToUpper()}' AND {"DST_GUID"} = '{featureAsso.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper()}'";

                            qfa.SubFields = $"{featureAssociationFC.GetDefinition().GetObjectIDField()}, {"SRC_GUID"}, {"DST_GUID"}";

                            using (RowCursor cursor = infoAssociationFC.Search(qfa, true))
                            {
                                if (cursor != null && cursor.MoveNext())
                                {
                                    bDeletedReverseDirection = true;
                                    deleteFeatureOps.Delete(infoAssociationFC, cursor.Current.GetObjectID());
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                            exc.Message,
                            "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                });

                try
                {
                    SetBusy(true);

                    // The tree and the cache are updated only after a successful execute; failure
                    // and exception both return first.
                    if (await deleteFeatureOps.ExecuteAsync() == false)
                    {
                        // feature deletion was failed!
                        DialogManager.ShowMessageBox(
                    AssociationManagerRes.ErrorDeleteFeatureAsso, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
                catch (Exception exc)
                {
                    ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                        exc.Message,
                        "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                finally
                {
                    SetBusy(false);
                }

                // Removes the item from the parent's feature list, marks that list selected, and
                // removes the destination GUID from the parent's cache set.
                lock (_lockObj)
                {
                    featureAsso.ParentFeatureRelationship.Associations[0].IsSelected = true;
                    featureAsso.ParentFeatureRelationship.Associations[0].Items.Remove(featureAsso);

                    // delete feature FC cache
                    if (m_associationCache[featureAsso.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString].TryGetValue(featureAsso.ParentFeatureRelationship.SourceGUID, out Dictionary<string, HashSet<Guid>> dicFeatureFCCache))
                    {
                        if (dicFeatureFCCache.ContainsKey(featureAsso.DestinationFeatureClass))
                        {
                            dicFeatureFCCache[featureAsso.DestinationFeatureClass].Remove(featureAsso.DestinationGUID);
                        }
                    }

                    // With a reverse row deleted, the first item in each of the destination node's
                    // lists that points back to the parent is removed, and the parent's GUID
                    // leaves the destination's cache set.
                    if (bDeletedReverseDirection)
                    {
                        foreach (FeatureRelationship fr in featureAsso.ParentFeatureRelationship.ParentGdbRelationships.FeatureRelationships)
                        {
                            if (fr.SourceGUID == featureAsso.DestinationGUID)
                            {
                                foreach (FeatureAssociation fa in fr.Associations[0].Items)
                                {
                                    if (fa.DestinationGUID == featureAsso.ParentFeatureRelationship.SourceGUID)
                                    {
                                        fr.Associations[0].Items.Remove(fa);
                                        break;
                                    }
                                }

                                foreach (InformationAssociation ia in fr.Associations[1].Items)
                                {
                                    if (ia.DestinationGUID == featureAsso.ParentFeatureRelationship.SourceGUID)
                                    {
                                        fr.Associations[1].Items.Remove(ia);
                                        break;
                                    }
                                }

                                break;
                            }
                        }

                        // delete destination FC cache
                        if (m_associationCache[featureAsso.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString].TryGetValue(featureAsso.DestinationGUID, out Dictionary<string, HashSet<Guid>> dicDestFCCache))
                        {
                            if (dicDestFCCache.ContainsKey(featureAsso.ParentFeatureRelationship.FeatureClassName))
                            {
                                dicDestFCCache[featureAsso.ParentFeatureRelationship.FeatureClassName].Remove(featureAsso.ParentFeatureRelationship.SourceGUID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every feature association of the clicked collection, plus the first reverse row
        /// of each in either table, in one EditOperation. The tree and the cache are then trimmed
        /// the same way as for information associations.
        /// </summary>
        private async Task RemoveAllFeatureAssociationsAsync(object param)
        {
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

                    deleteFeatureOp.SetOnRedone(async () => {
                        await RefreshAssociationsAsync();
                    });

                    // The table is checked before anything is queued; if it is missing, a message
                    // is shown and nothing changes.
                    if (!m_setFeatureAssociationTables.TryGetValue(associationCollection.ParentFeatureRelationship.ParentGdbRelationships.ConnectionString, out FeatureClass featureAssoTable))
                    {
                        DialogManager.ShowMessageBox(
                    AssociationManagerRes.ErrorDeleteFeatureAsso, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    List<Tuple<Guid, Guid>> listReverseDeletions = new List<Tuple<Guid, Guid>>();
                    // Carries a failure out of the background task, so nothing is executed after
                    // an error while queuing.
                    bool bQueryFailed = false;

                    await QueuedTask.Run(() =>
                    {
                        try
                        {
                            // Deletes queued for items before an exception stay in the operation
                            // but are never executed, because of the flag.
                            foreach (FeatureAssociation featureAssociation in associationCollection.Items)
                            {
                                deleteFeatureOp.Delete(featureAssoTable, featureAssociation.RelationshipRowOID);

                                // search for and delete matching association in opposite direction
                                QueryFilter qf = new QueryFilter();

                                qf.WhereClause = $"{"SRC_GUID"} = '{featureAssociation.DestinationGUID.ToString("B").ToUpper()}' AND {"DST_GUID"} = '{featureAssociation.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper()}'";

                                qf.SubFields = $"{featureAssoTable.GetDefinition().GetObjectIDField()}, {"SRC_GUID"}, {"DST_GUID"}";

                                using (RowCursor cursor = featureAssoTable.Search(qf, true))
                                {
                                    if (cursor != null && cursor.MoveNext())
                                    {
                                        deleteFeatureOp.Delete(featureAssoTable, cursor.Current.GetObjectID());
                                        listReverseDeletions.Add(Tuple.Create(featureAssociation.DestinationGUID, featureAssociation.ParentFeatureRelationship.SourceGUID));
                                    }
                                }

                                if (m_setInfoAssociationTables.TryGetValue(featureAssociation.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString, out FeatureClass infoAssociationFC))
                                {
                                    QueryFilter qfa = new QueryFilter();

                                    qfa.WhereClause = $"{"SRC_GUID"} = '{featureAssociation.DestinationGUID.ToString("B").ToUpper()}' AND {"DST_GUID"} = '{featureAssociation.ParentFeatureRelationship.SourceGUID.ToString("B").ToUpper()}'";

                                    qfa.SubFields = $"{featureAssoTable.GetDefinition().GetObjectIDField()}, {"SRC_GUID"}, {"DST_GUID"}";

                                    using (RowCursor cursor = infoAssociationFC.Search(qfa, true))
                                    {
                                        if (cursor != null && cursor.MoveNext())
                                        {
                                            deleteFeatureOp.Delete(infoAssociationFC, cursor.Current.GetObjectID());
                                            listReverseDeletions.Add(Tuple.Create(featureAssociation.DestinationGUID, featureAssociation.ParentFeatureRelationship.SourceGUID));
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                                exc.Message,
                                "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            bQueryFailed = true;
                        }
                    });

                    if (bQueryFailed)
                        return;

                    // A failed execute shows a message and leaves the tree as it was.
                    if (await deleteFeatureOp.ExecuteAsync() == false)
                    {
                        DialogManager.ShowMessageBox(
                            AssociationManagerRes.ErrorDeleteFeatureAssociations, AssociationManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    lock (_lockObj)
                    {
                        // The cache sets are trimmed before the list is cleared, while the items
                        // are still there to enumerate.
                        foreach (FeatureAssociation fa in associationCollection.ParentFeatureRelationship.Associations[0].Items)
                        {
                            if (m_associationCache[fa.ParentFeatureRelationship?.ParentGdbRelationships?.ConnectionString].TryGetValue(fa.ParentFeatureRelationship.SourceGUID, out Dictionary<string, HashSet<Guid>> dicFeatureFCCache))
                            {
                                if (dicFeatureFCCache.ContainsKey(fa.DestinationFeatureClass))
                                {
                                    dicFeatureFCCache[fa.DestinationFeatureClass].Remove(fa.DestinationGUID);
                                }
                            }
                        }
                        associationCollection.ParentFeatureRelationship.Associations[0].Items.Clear();

                        // cycle backwards associations
                        GdbRelationships rel = associationCollection.ParentFeatureRelationship.ParentGdbRelationships;

                        // Each recorded pair removes the first back-pointing item from the
                        // destination node's lists, and the parent's GUID from the first
                        // destination cache set that holds it.
                        foreach (Tuple<Guid, Guid> associationTuple in listReverseDeletions)
                        {
                            foreach (FeatureRelationship fr in rel.FeatureRelationships)
                            {
                                if (fr.SourceGUID == associationTuple.Item1)
                                {
                                    foreach (FeatureAssociation fa in fr.Associations[0].Items)
                                    {
                                        if (fa.DestinationGUID == associationTuple.Item2)
                                        {
                                            fr.Associations[0].Items.Remove(fa);
                                            break;
                                        }
                                    }

                                    foreach (InformationAssociation ia in fr.Associations[1].Items)
                                    {
                                        if (ia.DestinationGUID == associationTuple.Item2)
                                        {
                                            fr.Associations[1].Items.Remove(ia);
                                            break;
                                        }
                                    }

                                    break;
                                }
                            }

                            // delete target feature FCs
                            if (m_associationCache[associationCollection.ParentFeatureRelationship.ParentGdbRelationships?.ConnectionString].TryGetValue(associationTuple.Item1, out Dictionary<string, HashSet<Guid>> dicTargetFCLookup))
                            {
                                foreach (KeyValuePair<string, HashSet<Guid>> kvp in dicTargetFCLookup)
                                {
                                    if (kvp.Value.Contains(associationTuple.Item2))
                                    {
                                        kvp.Value.Remove(associationTuple.Item2);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the destination class in the same catalog and owner as the association table, then
        /// reads every row's OID and global ID into m_mapGuidToOID. If the class cannot be opened,
        /// the lookup is left unchanged and the calling refresh skips the association.
        /// </summary>
        private void CacheGuidToOID(FeatureClass associationFC, string sTargetFeatureClass)
        {
            FeatureClass targetFeatureClass = null;

            try
            {
                using (Datastore ds = associationFC.GetDatastore())
                {
                    Geodatabase gdb = ds as Geodatabase;
                    if (gdb == null)
                        return;

                    SQLSyntax sqlSyntax = ds.GetSQLSyntax();
                    // Only catalog and owner are kept from the association table's name; the class
                    // name is replaced by the target class.
                    MaritimeUtilities.Deconstruct(sqlSyntax.ParseTableName(associationFC.GetName()), out string catalog, out string owner, out string _);

                    try
                    {
                        // Open failures are swallowed here and show up only as a null class below.
                        targetFeatureClass = gdb.OpenDataset<FeatureClass>(sqlSyntax.QualifyTableName(catalog, owner, sTargetFeatureClass));
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            if (targetFeatureClass == null)
                return;

            TableDefinition tblDef = targetFeatureClass.GetDefinition();
            string objectIdField = tblDef.GetObjectIDField();
            string globalIdField = tblDef.GetGlobalIDField();

            QueryFilter qf = new QueryFilter();

            // Only the two fields the lookup needs are fetched, and with a recycling cursor,
            // because every row of the class is read.
            qf.SubFields = objectIdField + ", " + globalIdField;

            // Disposing the opened class together with the cursor releases it after the scan.
            using (targetFeatureClass)
            using (RowCursor cursor = targetFeatureClass.Search(qf, true))
            {
                if (cursor != null)
                {
                    while (cursor.MoveNext())
                    {
                        using (Feature feature = (Feature)cursor.Current)
                        {
                            // Rows whose global ID cannot be parsed are skipped. For a parsed
                            // GUID, a later scan overwrites the earlier entry.
                            if (!Guid.TryParse((string)feature[globalIdField], out Guid guid))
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

    }
}
