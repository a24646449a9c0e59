/*
 * Holds the editable visual configuration of one knowledge graph service's data model: observable
 * lists of entity types, relationship types and relationship type groups, plus color-coding
 * switches and default colors. The lists are created on the WPF UI thread, and each is paired with
 * its own lock object registered with BindingOperations, so every add, remove, clear and query
 * here takes that lock before touching the list. Adding an item gives it a background and text
 * color pair from a palette, chosen by name through a color index lookup, along with the default
 * colors and the current color-coding switch. Each add, remove and clear sets HasChanges, which
 * raises a property change and calls OnConfigurationStateChanged; ResetChangedStates clears it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class DataModelVisualizationConfiguration: PropertyChangedBase
    {
        /// <summary>
        /// Created inside the constructor's dispatcher call and read or changed here only while
        /// holding _entityTypesLock.
        /// </summary>
        private ObservableCollection<EntityTypeInfo> _entityTypes;

        private ObservableCollection<RelationshipTypeInfo> _relationshipTypes;

        private ObservableCollection<RelationshipTypeGroupInfo> _relationshipTypeGroups;

        /// <summary>
        /// Starts false, so entities added before the switch is turned on get UseCustomColors
        /// false.
        /// </summary>
        private bool _showEntitiesColorCoded = false;

        private bool _showRelationshipsColorCoded = false;

        /// <summary>
        /// Copied into each entity's DefaultItemColor when it is added, so a later change to this
        /// field does not reach entities already in the list.
        /// </summary>
        private Color _defaultEntityColor;

        private Color _defaultEntityTextColor;

        private Color _defaultRelationshipColor;

        private Color _defaultRelationshipTextColor;

        /// <summary>
        /// Backing field for HasChanges; the setter notifies on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        private bool _hasChanges = false;

        private bool _hasErrors = false;

        #region Private fields

        private string _serviceURI = string.Empty;

        /// <summary>
        /// Lock for _entityTypes; the same object is handed to EnableCollectionSynchronization, so
        /// WPF bindings and this class serialize on it.
        /// </summary>
        private object _entityTypesLock = new object();

        private object _relationshipTypesLock = new object();

        private object _relationshipTypeGroupsLock = new object();

        /// <summary>
        /// AddEntityType indexes this list with the value from GetEntityColorIndex, so that index
        /// must fall inside its bounds.
        /// </summary>
        private List<(Color backgroundColor, Color textColor)> _entitiesColorPalette = new List<(Color, Color)>();
        
        private List<int> _usedEntitiesColorIndexes = new List<int>();

        private Dictionary<string, int> _entitiesColorCache = new Dictionary<string, int>();

        private List<(Color backgroundColor, Color textColor)> _relationshipsColorPalette = new List<(Color, Color)>();
       
        private List<int> _usedRelationshipsColorIndexes = new List<int>();

        private Dictionary<string, int> _relationshipsColorCache = new Dictionary<string, int>();

        /// <summary>
        /// The seed is a fixed constant, so this generator produces the same sequence on every run;
        /// both generators share that seed and so produce identical sequences.
        /// </summary>
        private Random _entityIndexRandomizer = new Random((int)(new DateTime(2000, 1, 1)).Ticks);

        private Random _relationshipIndexRandomizer = new Random((int)(new DateTime(2000, 1, 1)).Ticks);

        /// <summary>
        /// The property returns this list itself rather than a copy, so callers that change it
        /// change this configuration directly.
        /// </summary>
        private List<string> _systemReservedPropertyNames = new List<string>();

        private List<SupportedMitaDorType> _supportedGeometryTypes = new List<SupportedMitaDorType>();

        /// <summary>
        /// Keys compare case-insensitively under the current culture, so "Person" and "person"
        /// share one entry.
        /// </summary>
        private Dictionary<string, List<CIMKGRelationshipTypeEndpoint>> _missingEndpointRelationships = new Dictionary<string, List<CIMKGRelationshipTypeEndpoint>>(StringComparer.CurrentCultureIgnoreCase);

        #endregion
        /// <summary>
        /// The service URI is stored as given; it is not checked for null or empty.
        /// </summary>
        public DataModelVisualizationConfiguration(string serviceURI)
        {
            _serviceURI = serviceURI;

            // Invoke is synchronous, so the three collections exist before SetDefaultBrushes and
            // CreateColorPalette run; the UI thread owns them, and the locks let other threads
            // change them.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _entityTypes = new ObservableCollection<EntityTypeInfo>();

                _relationshipTypes = new ObservableCollection<RelationshipTypeInfo>();

                _relationshipTypeGroups = new ObservableCollection<RelationshipTypeGroupInfo>();

                // Registering the lock lets WPF bindings read the collection while other threads
                // modify it, as long as those threads lock the same object.
                BindingOperations.EnableCollectionSynchronization(_entityTypes, _entityTypesLock);

                BindingOperations.EnableCollectionSynchronization(_relationshipTypes, _relationshipTypesLock);

                BindingOperations.EnableCollectionSynchronization(_relationshipTypeGroups, _relationshipTypeGroupsLock);
            }, System.Windows.Threading.DispatcherPriority.Normal);

            SetDefaultBrushes();

            CreateColorPalette();
        }

        public event Action<object, EventArgs, bool> UndoRedoOperationRequested;

        public event Action<object, EventArgs> ConfigurationStateChanged;


        #region Public properties

        public string ServiceURI
        {
            get { return _serviceURI; }
        }

        public ObservableCollection<EntityTypeInfo> EntityTypes
        {
            get { return _entityTypes; }
        }

        public ObservableCollection<RelationshipTypeInfo> RelationshipTypes
        {
            get { return _relationshipTypes; }
        }

        public ObservableCollection<RelationshipTypeGroupInfo> RelationshipTypeGroups
        {
            get { return _relationshipTypeGroups; }
        }

        public bool ShowEntitiesColorCoded
        {
            get { return _showEntitiesColorCoded; }
            // Setting the value pushes it into UseCustomColors of every entity already in the
            // list, under its lock, after the property change is raised.
            set
            {
                _showEntitiesColorCoded = value;
                NotifyPropertyChanged("ShowEntitiesColorCoded");

                lock (_entityTypesLock)
                {
                    foreach (var item in _entityTypes)
                    {
                        item.UseCustomColors = _showEntitiesColorCoded;
                    }
                }
            }
        }

        public bool ShowRelationshipsColorCoded
        {
            get { return _showRelationshipsColorCoded; }
            set
            {
                _showRelationshipsColorCoded = value;
                NotifyPropertyChanged("ShowRelationshipsColorCoded");

                // This setter updates each item in the relationship type groups list; items in
                // RelationshipTypes are not visited here.
                lock (_relationshipTypeGroupsLock)
                {
                    foreach (var item in _relationshipTypeGroups)
                    {
                        item.UseCustomColors = _showRelationshipsColorCoded;
                    }
                }
            }
        }

        public Color DefaultEntityColor
        {
            get { return _defaultEntityColor; }
        }

        public Color DefaultRelationshipColor
        {
            get { return _defaultRelationshipColor; }
        }

        /// <summary>
        /// Every add, remove and clear below assigns true here; ResetChangedStates assigns false.
        /// </summary>
        public bool HasChanges
        {
            get { return _hasChanges; }
            set
            {
                _hasChanges = value;
                NotifyPropertyChanged("HasChanges");
                // Runs on every assignment, so a bulk add triggers this once per item.
                OnConfigurationStateChanged();
            }
        }

        public bool HasErrors
        {
            get { return _hasErrors; }
        }

        public List<string> SystemReservedPropertyNames
        {
            get { return _systemReservedPropertyNames; }
        }

        public List<SupportedMitaDorType> SupportedGeometryTypes
        {
            get { return _supportedGeometryTypes; }
        }
        #endregion

        #region Configuration CRUD Operations

        /// <summary>
        /// Colors and the color-coding flag are set before the item enters the list, so bound views
        /// never show it without colors.
        /// </summary>
        public void AddEntityType(EntityTypeInfo entityType)
        {
            // The entity's name is passed to GetEntityColorIndex; the returned index selects both
            // the background and the text color from the same palette entry.
            var index = GetEntityColorIndex(entityType.Name);
            entityType.ItemColor = _entitiesColorPalette[index].backgroundColor;
            entityType.TextColor = _entitiesColorPalette[index].textColor;
            entityType.DefaultItemColor = _defaultEntityColor;
            entityType.DefaultTextColor = _defaultEntityTextColor;
            entityType.UseCustomColors = _showEntitiesColorCoded;

            // HasChanges is set inside the lock, so its property-change listeners run while
            // _entityTypesLock is held.
            lock (_entityTypesLock)
            {
                _entityTypes.Add(entityType);
                HasChanges = true;
            }

            // Subscribing happens after the lock is released; RemoveEntityType and
            // ClearEntityTypes undo it with false.
            ManageEntitySubscriptions(entityType, true);
        }

        /// <summary>
        /// Each item goes through AddEntityType, so HasChanges is raised once per item and not at
        /// all for an empty list.
        /// </summary>
        public void AddEntityTypes(List<EntityTypeInfo> entityTypes)
        {
            foreach (var entityType in entityTypes)
            {
                AddEntityType(entityType);
            }
        }

        /// <summary>
        /// Every entity is unsubscribed before the list is emptied; HasChanges becomes true even
        /// when the list was already empty.
        /// </summary>
        public void ClearEntityTypes()
        {
            lock (_entityTypesLock)
            {
                foreach (var item in _entityTypes)
                {
                    ManageEntitySubscriptions(item, false);
                }
                _entityTypes.Clear();
            }
            HasChanges = true;
        }

        /// <summary>
        /// Unsubscribes first, then removes; if the entity is not in the list, Remove does nothing
        /// but HasChanges is still set.
        /// </summary>
        public void RemoveEntityType(EntityTypeInfo entityType)
        {
            lock (_entityTypesLock)
            {
                ManageEntitySubscriptions(entityType, false);
                _entityTypes.Remove(entityType);
            }
            HasChanges = true;
        }

        /// <summary>
        /// The predicate runs under the lock and returns the first match in list order, or null
        /// when none matches.
        /// </summary>
        public EntityTypeInfo QueryEntityType(Predicate<EntityTypeInfo> predicate)
        {
            EntityTypeInfo entity = null;
            lock (_entityTypesLock)
            {
                entity = _entityTypes.FirstOrDefault(ent => predicate(ent));
            }
            return entity;
        }

        /// <summary>
        /// Returns a new list built under the lock, so callers can iterate it without holding the
        /// lock; an empty list means no match.
        /// </summary>
        public List<EntityTypeInfo> QueryEntityTypes(Predicate<EntityTypeInfo> predicate)
        {
            List<EntityTypeInfo> entities = null;
            lock (_entityTypesLock)
            {
                entities = _entityTypes.Where(ent => predicate(ent)).ToList();
            }
            return entities;
        }

        /// <summary>
        /// Returns 0 when the list is empty or nothing matches.
        /// </summary>
        public int GetEntityTypeCount(Predicate<EntityTypeInfo> predicate)
        {
            int count = 0;
            lock (_entityTypesLock)
            {
                count = _entityTypes.Count(ent => predicate(ent));
            }
            return count;
        }

        /// <summary>
        /// Names are copied in list order, so duplicates and nulls in Name appear as they are.
        /// </summary>
        public List<string> GetEntityTypeNames()
        {
            var entityTypeNames = new List<string>();
            lock (_entityTypesLock)
            {
                entityTypeNames.AddRange(_entityTypes.Select(ent => ent.Name));
            }
            return entityTypeNames;
        }

        /// <summary>
        /// Takes its color index from the same relationship palette as the groups; unlike
        /// AddEntityType, no subscription step follows the add.
        /// </summary>
        public void AddRelationshipType(RelationshipTypeInfo relationshipType)
        {
            var index = GetRelationshipColorIndex(relationshipType.Name);
            relationshipType.ItemColor = _relationshipsColorPalette[index].backgroundColor;
            relationshipType.TextColor = _relationshipsColorPalette[index].textColor;
            relationshipType.DefaultItemColor = _defaultRelationshipColor;
            relationshipType.DefaultTextColor = _defaultRelationshipTextColor;
            relationshipType.UseCustomColors = _showRelationshipsColorCoded;
            lock (_relationshipTypesLock)
            {
                _relationshipTypes.Add(relationshipType);
                HasChanges = true;
            }
        }

        /// <summary>
        /// Calls AddRelationshipType per item, raising HasChanges once per item.
        /// </summary>
        public void AddRelationshipTypes(List<RelationshipTypeInfo> relationshipTypes)
        {
            foreach (var relationship in relationshipTypes)
            {
                AddRelationshipType(relationship);
            }
        }

        /// <summary>
        /// Empties the list under its lock and then sets HasChanges, whether or not anything was
        /// removed.
        /// </summary>
        public void ClearRelationshipTypes()
        {
            lock (_relationshipTypesLock)
            {
                _relationshipTypes.Clear();
            }
            HasChanges = true;
        }

        /// <summary>
        /// If the item is absent, the list is unchanged but HasChanges is still set.
        /// </summary>
        public void RemoveRelationshipType(RelationshipTypeInfo relationshipType)
        {
            lock (_relationshipTypesLock)
            {
                _relationshipTypes.Remove(relationshipType);
            }
            HasChanges = true;
        }

        /// <summary>
        /// Returns null when no relationship type matches.
        /// </summary>
        public RelationshipTypeInfo QueryRelationshipType(Predicate<RelationshipTypeInfo> predicate)
        {
            RelationshipTypeInfo relationshipType = null;
            lock (_relationshipTypesLock)
            {
                relationshipType = _relationshipTypes.FirstOrDefault(rel => predicate(rel));
            }
            return relationshipType;
        }

        /// <summary>
        /// The returned list is a snapshot taken under the lock.
        /// </summary>
        public List<RelationshipTypeInfo> QueryRelationshipTypes(Predicate<RelationshipTypeInfo> predicate)
        {
            List<RelationshipTypeInfo> relationshipTypes = null;
            lock (_relationshipTypesLock)
            {
                relationshipTypes = _relationshipTypes.Where(rel => predicate(rel)).ToList();
            }
            return relationshipTypes;
        }

        /// <summary>
        /// Returns 0 when nothing matches.
        /// </summary>
        public int GetRelationshipTypeCount(Predicate<RelationshipTypeInfo> predicate)
        {
            int count = 0;
            lock (_relationshipTypesLock)
            {
                count = _relationshipTypes.Count(rel => predicate(rel));
            }
            return count;
        }

        /// <summary>
        /// Names are returned in list order.
        /// </summary>
        public List<string> GetRelationshipTypeNames()
        {
            var relationshipTypeNames = new List<string>();
            lock (_relationshipTypesLock)
            {
                relationshipTypeNames.AddRange(_relationshipTypes.Select(rel => rel.Name));
            }
            return relationshipTypeNames;
        }

        /// <summary>
        /// Groups draw their colors from the relationship palette by name through
        /// GetRelationshipColorIndex, the same lookup used for relationship types.
        /// </summary>
        public void AddRelationshipTypeGroup(RelationshipTypeGroupInfo relationshipTypeGroup)
        {
            var index = GetRelationshipColorIndex(relationshipTypeGroup.Name);
            relationshipTypeGroup.ItemColor = _relationshipsColorPalette[index].backgroundColor;
            relationshipTypeGroup.TextColor = _relationshipsColorPalette[index].textColor;
            relationshipTypeGroup.DefaultItemColor = _defaultRelationshipColor;
            relationshipTypeGroup.DefaultTextColor = _defaultRelationshipTextColor;
            relationshipTypeGroup.UseCustomColors = _showRelationshipsColorCoded;

            lock (_relationshipTypeGroupsLock)
            {
                _relationshipTypeGroups.Add(relationshipTypeGroup);
                HasChanges = true;
            }

            // Subscription happens after the lock is released; RemoveRelationshipTypeGroup and
            // ClearRelationshipTypeGroups reverse it.
            ManageRelationshipSubscriptions(relationshipTypeGroup, true);
        }

        /// <summary>
        /// Each group passes through AddRelationshipTypeGroup, so colors and subscriptions apply
        /// per item.
        /// </summary>
        public void AddRelationshipTypeGroups(List<RelationshipTypeGroupInfo> relationshipTypeGroups)
        {
            foreach (var relGroup in relationshipTypeGroups)
            {
                AddRelationshipTypeGroup(relGroup);
            }
        }

        /// <summary>
        /// All groups are unsubscribed before the list is cleared.
        /// </summary>
        public void ClearRelationshipTypeGroups()
        {
            lock (_relationshipTypeGroupsLock)
            {
                foreach (var item in _relationshipTypeGroups)
                {
                    ManageRelationshipSubscriptions(item, false);
                }
                _relationshipTypeGroups.Clear();
            }
            HasChanges = true;
        }

        /// <summary>
        /// Unsubscribes before removal; HasChanges is set even if the group was not in the list.
        /// </summary>
        public void RemoveRelationshipTypeGroup(RelationshipTypeGroupInfo relationshipTypeGroup)
        {
            lock (_relationshipTypeGroupsLock)
            {
                ManageRelationshipSubscriptions(relationshipTypeGroup, false);
                _relationshipTypeGroups.Remove(relationshipTypeGroup);
            }
            HasChanges = true;
        }

        /// <summary>
        /// First match in list order, or null.
        /// </summary>
        public RelationshipTypeGroupInfo QueryRelationshipTypeGroup(Predicate<RelationshipTypeGroupInfo> predicate)
        {
            RelationshipTypeGroupInfo relationshipTypeGroup = null;
            lock (_relationshipTypeGroupsLock)
            {
                relationshipTypeGroup = _relationshipTypeGroups.FirstOrDefault(rg => predicate(rg));
            }
            return relationshipTypeGroup;
        }

        /// <summary>
        /// Snapshot list built under the lock.
        /// </summary>
        public List<RelationshipTypeGroupInfo> QueryRelationshipTypeGroups(Predicate<RelationshipTypeGroupInfo> predicate)
        {
            List<RelationshipTypeGroupInfo> relationshipTypeGroups = null;
            lock (_relationshipTypeGroupsLock)
            {
                relationshipTypeGroups = _relationshipTypeGroups.Where(rg=>predicate(rg)).ToList();
            }
            return relationshipTypeGroups;
        }

        /// <summary>
        /// Returns 0 when nothing matches.
        /// </summary>
        public int GetRelationshipTypeGroupCount(Predicate<RelationshipTypeGroupInfo> predicate)
        {
            int count = 0;
            lock (_relationshipTypeGroupsLock)
            {
                count = _relationshipTypeGroups.Count(rg => predicate(rg));
            }
            return count;
        }

        /// <summary>
        /// Copies group names in list order.
        /// </summary>
        public List<string> GetRelationshipTypeGroupNames()
        {
            var relationshipTypeGroupsNames = new List<string>();
            lock (_relationshipTypeGroupsLock)
            {
                relationshipTypeGroupsNames.AddRange(_relationshipTypeGroups.Select(rg => rg.Name));
            }
            return relationshipTypeGroupsNames;
        }

        /// <summary>
        /// Each list is locked in turn and released before the next, so no two locks are held at
        /// once; HasChanges is raised once at the end instead of per list.
        /// </summary>
        public void ClearConfiguration()
        {
            lock (_entityTypesLock)
            {
                foreach (var item in _entityTypes)
                {
                    ManageEntitySubscriptions(item, false);
                }
                _entityTypes.Clear();
            }

            lock (_relationshipTypesLock)
            {
                _relationshipTypes.Clear();
            }

            lock (_relationshipTypeGroupsLock)
            {
                foreach (var item in _relationshipTypeGroups)
                {
                    ManageRelationshipSubscriptions(item, false);
                }
                _relationshipTypeGroups.Clear();
            }

            HasChanges = true;
        }

        /// <summary>
        /// Only entity types have IsModified cleared here; relationship types and groups are left
        /// unchanged before HasChanges is set to false.
        /// </summary>
        public void ResetChangedStates()
        {
            lock (_entityTypesLock)
            {
                _entityTypes.ForEach(ent => ent.IsModified = false);
            }

            HasChanges = false;
        }


        #endregion

    }


}
