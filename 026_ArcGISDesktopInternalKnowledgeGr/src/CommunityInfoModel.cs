/*
 * Represents one community row: its key, partition and id, its member entities, and per-column
 * highlight state for keyboard moves. AllEntities keeps every member, while Entities holds only
 * the visible subset, at most five unless ShowAllItems is on. AddEntity fills the visible list on
 * the dispatcher, and UpdateFilters rebuilds it from the filter text, the type filter and the sort
 * direction. The highlight methods step through Partition, Id, entity count, entity names and
 * entity types in that order, and skip Partition when it is hidden. EntitySelectionChanged is
 * raised only through OnEntitySelectionChanged.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using QuaneniaSoftware.Windows.Extensions;
    using ArcGIS.Desktop.Framework.Contracts;

    public class CommunityInfoModel : PropertyChangedBase, ISupportSelection, ISupportPropertyHighlighting, ISupportItemIndex, ISupportIsCurrentItem
    {
        /// <summary>
        /// Column positions returned by GetHighlightedItemIndex, in the same order the highlight
        /// moves step through.
        /// </summary>
        public const int PartitionIndex = 0;
        public const int IdIndex = 1;
        public const int EntitiesCountIndex = 2;
        public const int EntityNamesIndex = 3;
        public const int EntityTypesIndex = 4;

        /// <summary>
        /// How many entities Entities shows before overflow; HasOverflowItems is true only when
        /// there are more than this many.
        /// </summary>
        private const int OverflowLimit = 5;

        private long _key;

        /// <summary>
        /// Full member list; it is never filtered or trimmed, and it is the source for
        /// EntitiesCount and UpdateFilters.
        /// </summary>
        private List<CommunityEntityInfoModel> _allEntities = new List<CommunityEntityInfoModel>();

        private int _index;
        private long _partition;
        private long _id;

        private ObservableCollection<CommunityEntityInfoModel> _entities = new ObservableCollection<CommunityEntityInfoModel>();
        private bool _hasOverflowItems;
        private bool _showAllItems;
        /// <summary>
        /// Whether the Partition column exists; fixed at construction, and both highlight moves use
        /// it to skip that column.
        /// </summary>
        private bool _showPartition;

        private bool _isSelected;

        private bool _isPartitionHighlighted;
        private bool _isIdHighlighted;
        private bool _isEntitiesCountHighlighted;
        private bool _isEntityNamesHighlighted;
        private bool _isEntityTypesHighlighted;
        private bool _isMoreEntityNamesHighlighted;
        private bool _isMoreEntityTypesHighlighted;

        private string _entityFilter = string.Empty;
        /// <summary>
        /// Null means no type filter; an empty array filters out every entity.
        /// </summary>
        private string[] _entityTypeFilter;
        private ListSortDirection _entitySortDirection;

        private int _lastEntitySelectionIndex;
        private int _lastEntityTypeSelectionIndex;

        private bool _isCurrentItem;

        public event Action<CommunityInfoModel> EntitySelectionChanged;

        /// <summary>
        /// Lock object registered with WPF for Entities, so the bound collection can be changed
        /// from other threads.
        /// </summary>
        private object _sync = new object();

        public CommunityInfoModel(long key, long partition, long id, bool showPartition)
        {
            _key = key;
            _partition = partition;
            _id = id;

            _showPartition = showPartition;

            // Bound views then read Entities under _sync whenever it changes on a thread other
            // than the UI thread.
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_entities, _sync);
        }

        /// <summary>
        /// The long key is returned boxed as object.
        /// </summary>
        public object Key => _key;

        public int Index
        {
            get
            {
                return _index;
            }

            set
            {
                _index = value;

                NotifyPropertyChanged(() => Index);
            }
        }

        public long Partition => _partition;

        public long Id => _id;

        public bool HasOverflowItems
        {
            get
            {
                return _hasOverflowItems;
            }

            set
            {
                _hasOverflowItems = value;

                NotifyPropertyChanged(() => HasOverflowItems);
            }
        }

        public bool ShowAllItems
        {
            get
            {
                return _showAllItems;
            }

            set
            {
                _showAllItems = value;

                NotifyPropertyChanged(() => ShowAllItems);

                UpdateFilters();
            }
        }

        public ObservableCollection<CommunityEntityInfoModel> Entities => _entities;

        public List<CommunityEntityInfoModel> AllEntities => _allEntities;

        /// <summary>
        /// Counts every member, not only the ones visible in Entities.
        /// </summary>
        public int EntitiesCount => _allEntities.Count;

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                _isSelected = value;

                NotifyPropertyChanged(() => IsSelected);
            }
        }

        public bool IsPartitionHighlighted
        {
            get
            {
                return _isPartitionHighlighted;
            }

            set
            {
                _isPartitionHighlighted = value;

                NotifyPropertyChanged(() => IsPartitionHighlighted);
            }
        }

        public bool IsIdHighlighted
        {
            get
            {
                return _isIdHighlighted;
            }

            set
            {
                _isIdHighlighted = value;

                NotifyPropertyChanged(() => IsIdHighlighted);
            }
        }

        public bool IsEntitiesCountHighlighted
        {
            get
            {
                return _isEntitiesCountHighlighted;
            }

            set
            {
                _isEntitiesCountHighlighted = value;

                NotifyPropertyChanged(() => IsEntitiesCountHighlighted);
            }
        }

        public bool IsEntityNamesHighlighted
        {
            get
            {
                return _isEntityNamesHighlighted;
            }

            set
            {
                _isEntityNamesHighlighted = value;

                NotifyPropertyChanged(() => IsEntityNamesHighlighted);

                // Turning the names column off clears the per-entity name highlights and the
                // more-names marker; turning it on changes nothing else.
                if (!_isEntityNamesHighlighted)
                {
                    foreach (var entInfo in _allEntities)
                    {
                        entInfo.IsEntityNameHighlighted = false;
                    }

                    IsMoreEntityNamesHighlighted = false;
                }
            }
        }

        public bool IsEntityTypesHighlighted
        {
            get
            {
                return _isEntityTypesHighlighted;
            }

            set
            {
                _isEntityTypesHighlighted = value;

                NotifyPropertyChanged(() => IsEntityTypesHighlighted);

                if (!_isEntityTypesHighlighted)
                {
                    // Unlike the names column, this also clears keyboard selection on each entity.
                    foreach (var entInfo in _allEntities)
                    {
                        entInfo.IsEntityTypeHighlighted = false;
                        entInfo.IsKeyboardSelected = false;
                    }

                    IsMoreEntityTypesHighlighted = false;
                }
            }
        }

        public bool IsMoreEntityNamesHighlighted
        {
            get
            {
                return _isMoreEntityNamesHighlighted;
            }

            set
            {
                _isMoreEntityNamesHighlighted = value;

                NotifyPropertyChanged(() => IsMoreEntityNamesHighlighted);
            }
        }

        public bool IsMoreEntityTypesHighlighted
        {
            get
            {
                return _isMoreEntityTypesHighlighted;
            }

            set
            {
                _isMoreEntityTypesHighlighted = value;

                NotifyPropertyChanged(() => IsMoreEntityTypesHighlighted);
            }
        }

        public int LastEntitySelectionIndex
        {
            get
            {
                return _lastEntitySelectionIndex;
            }

            set
            {
                _lastEntitySelectionIndex = value;

                NotifyPropertyChanged(() => LastEntitySelectionIndex);
            }
        }

        public int LastEntityTypeSelectionIndex
        {
            get
            {
                return _lastEntityTypeSelectionIndex;
            }

            set
            {
                _lastEntityTypeSelectionIndex = value;

                NotifyPropertyChanged(() => LastEntityTypeSelectionIndex);
            }
        }

        #region ISupportIsCurrentItem Members

        public bool IsCurrentItem
        {
            get
            {
                return _isCurrentItem;
            }

            set
            {
                _isCurrentItem = value;

                NotifyPropertyChanged(() => IsCurrentItem);
            }
        }

        #endregion

        public void AddEntity(CommunityEntityInfoModel entity)
        {
            // Every entity goes into the full list, but the visible list gets it only while it has
            // fewer than five items.
            _allEntities.Add(entity);

            // Add to the observable collection only if needed, i.e. in small communities,
            // to avoid delays on large chart with thousands of entities
            if (_entities.Count < OverflowLimit)
            {
                // Invoke runs the add on the UI thread and waits for it, so Count is current when
                // the next AddEntity checks it.
                System.Windows.Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        _entities.Add(entity);
                    },
                    System.Windows.Threading.DispatcherPriority.Normal);
            }

            // Example: a sixth entity makes the count 6, which is more than 5, so HasOverflowItems
            // turns true while Entities stays at five; AddEntity applies no filter or sort.
            HasOverflowItems = _allEntities.Count > OverflowLimit;
        }

        public string EntityFilter
        {
            get
            {
                return _entityFilter;
            }

            set
            {
                _entityFilter = value;

                NotifyPropertyChanged(() => EntityFilter);
            }
        }

        public string[] EntityTypeFilter
        {
            get
            {
                return _entityTypeFilter;
            }

            set
            {
                _entityTypeFilter = value;

                NotifyPropertyChanged(() => EntityTypeFilter);
            }
        }

        public ListSortDirection EntitySortDirection
        {
            get
            {
                return _entitySortDirection;
            }

            set
            {
                _entitySortDirection = value;

                NotifyPropertyChanged(() => EntitySortDirection);
            }
        }

        public void UpdateFilters()
        {
            // Works on a copy, so AllEntities keeps its insertion order and all of its members.
            var entList = new List<CommunityEntityInfoModel>(_allEntities);

            if (!string.IsNullOrEmpty(_entityFilter))
            {
                // Case-insensitive substring match on DisplayName; DisplayName must be non-null
                // whenever a filter text is set.
                entList = entList.Where(ent => ent.DisplayName.Contains(_entityFilter, StringComparison.OrdinalIgnoreCase)).ToList();
            }

            if (_entityTypeFilter != null)
            {
                // Exact, case-sensitive match of TypeName against the array entries.
                entList = entList.Where(ent => _entityTypeFilter.Contains(ent.TypeName)).ToList();
            }

            if (_entitySortDirection == ListSortDirection.Ascending)
            {
                // OrderBy uses the default string comparer, which is culture-sensitive.
                entList = entList.OrderBy(ent => ent.DisplayName).ToList();
            }
            else
            {
                entList = entList.OrderByDescending(ent => ent.DisplayName).ToList();
            }

            _entities.Clear();
            // Overflow is judged after filtering, so a filter that leaves five or fewer matches
            // clears HasOverflowItems even in a large community.
            HasOverflowItems = entList.Count > OverflowLimit;

            if (_showAllItems)
            {
                // With ShowAllItems on every match is shown; otherwise only the first five after
                // sorting, so 12 matches show 5.
                _entities.AddRange(entList);
            }
            else
            {
                _entities.AddRange(entList.Take(OverflowLimit));
            }
        }

        #region ISupportPropertyHighlighting Members

        /// <summary>
        /// Returns false only when the last column, entity types, is already highlighted; otherwise
        /// it moves one column right, or starts at the first column that is present.
        /// </summary>
        public bool MoveHighlightingForward()
        {
            var result = true;

            // Highlighting forward move logic
            if (!_isPartitionHighlighted &&
                !_isIdHighlighted &&
                !_isEntitiesCountHighlighted &&
                !_isEntityNamesHighlighted &&
                !_isEntityTypesHighlighted)
            {
                // No property is highlighted
                // Check whether the Partition column is present
                if (_showPartition)
                {
                    IsPartitionHighlighted = true;
                }
                else
                {
                    IsIdHighlighted = true; // jump over the Partition column if it's not present
                }
            }
            else if (_isPartitionHighlighted)
            {
                IsPartitionHighlighted = false;
                IsIdHighlighted = true;
            }
            else if (_isIdHighlighted)
            {
                IsIdHighlighted = false;
                IsEntitiesCountHighlighted = true;
            }
            else if (_isEntitiesCountHighlighted)
            {
                IsEntitiesCountHighlighted = false;
                IsEntityNamesHighlighted = true;
            }
            else if (_isEntityNamesHighlighted)
            {
                // Setting names to false also clears the per-entity name highlights and the
                // more-names marker through that setter.
                IsEntityNamesHighlighted = false;
                IsEntityTypesHighlighted = true;
            }
            else if (_isEntityTypesHighlighted)
            {
                // The last property is highlighted
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Mirrors the forward move: from no highlight it starts at entity types, and it returns
        /// false at Partition, or at Id when Partition is hidden.
        /// </summary>
        public bool MoveHighlightingBackward()
        {
            var result = true;

            // Highlighting backward move logic
            if (!_isPartitionHighlighted &&
                !_isIdHighlighted &&
                !_isEntitiesCountHighlighted &&
                !_isEntityNamesHighlighted &&
                !_isEntityTypesHighlighted)
            {
                // No property is highlighted
                IsEntityTypesHighlighted = true;
            }
            else if (_isPartitionHighlighted)
            {
                // The first property is highlighted
                result = false;
            }
            else if (_isIdHighlighted)
            {
                if (_showPartition)
                {
                    IsIdHighlighted = false;
                    IsPartitionHighlighted = true;
                }
                else
                {
                    // There is no property before Id
                    result = false;
                }
            }
            else if (_isEntitiesCountHighlighted)
            {
                IsEntitiesCountHighlighted = false;
                IsIdHighlighted = true;
            }
            else if (_isEntityNamesHighlighted)
            {
                IsEntityNamesHighlighted = false;
                IsEntitiesCountHighlighted = true;
            }
            else if (_isEntityTypesHighlighted)
            {
                IsEntityTypesHighlighted = false;
                IsEntityNamesHighlighted = true;
            }

            return result;
        }

        /// <summary>
        /// Clearing the names and types flags also clears per-entity highlights and keyboard
        /// selection through their setters.
        /// </summary>
        public void ResetHighlighting()
        {
            IsPartitionHighlighted = false;
            IsIdHighlighted = false;
            IsEntitiesCountHighlighted = false;
            IsEntityNamesHighlighted = false;
            IsEntityTypesHighlighted = false;
        }

        /// <summary>
        /// Copies another row's highlighted column onto this row; any other implementation of the
        /// interface is ignored.
        /// </summary>
        public void SynchronizeHighlighting(ISupportPropertyHighlighting propertyHighlighter)
        {
            if (propertyHighlighter is CommunityInfoModel communityInfo)
            {
                IsPartitionHighlighted = communityInfo.IsPartitionHighlighted;
                IsIdHighlighted = communityInfo.IsIdHighlighted;
                IsEntitiesCountHighlighted = communityInfo.IsEntitiesCountHighlighted;
                IsEntityNamesHighlighted = communityInfo.IsEntityNamesHighlighted;
                IsEntityTypesHighlighted = communityInfo.IsEntityTypesHighlighted;
            }
        }

        /// <summary>
        /// Returns the index constant of the first highlighted column in Partition-to-types order,
        /// or -1 when none is highlighted.
        /// </summary>
        public int GetHighlightedItemIndex()
        {
            var itemIndex = -1;

            if (_isPartitionHighlighted)
            {
                itemIndex = PartitionIndex;
            }
            else if (_isIdHighlighted)
            {
                itemIndex = IdIndex;
            }
            else if (_isEntitiesCountHighlighted)
            {
                itemIndex = EntitiesCountIndex;
            }
            else if (_isEntityNamesHighlighted)
            {
                itemIndex = EntityNamesIndex;
            }
            else if (_isEntityTypesHighlighted)
            {
                itemIndex = EntityTypesIndex;
            }

            return itemIndex;
        }
        #endregion

        /// <summary>
        /// Raises EntitySelectionChanged with this community; nothing happens when no handler is
        /// attached.
        /// </summary>
        public void OnEntitySelectionChanged()
        {
            EntitySelectionChanged?.Invoke(this);
        }
    }
}
