/*
 * Describes one relationship type between an origin and a destination entity type: its name,
 * colours, endpoints, and its new, deleted, modified, orphan and selection flags. Each of these
 * flags raises a property change that a parent group can react to. Setting IsNew or IsDeleted to
 * true clears IsModified. IsDeleted also carries the same value to the relationships aggregated
 * with this one, unless SetDeletionState switches that off for one call. Clone copies the state
 * into a new instance with the same Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
    public class RelationshipTypeInfo : PropertyChangedBase, ISupportSelection, ISupportCreationStates, ISupportNameInfo
    {
        #region Members

        /// <summary>
        /// Each instance gets a fresh id; only Clone overwrites it, so a clone shares its source's
        /// identity.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private string _name;
        private Color _itemColor = Colors.CornflowerBlue;
        private Color _textColor = Colors.White;
        private Color _defaultItemColor = Colors.CornflowerBlue;
        private Color _defaultTextColor = Colors.White;
        /// <summary>
        /// Empty ids mean no endpoint, which is the state an orphaned relationship is put into; the
        /// group's ItemsCount skips such relationships.
        /// </summary>
        private Guid _originEntityTypeId = Guid.Empty;
        private Guid _destinationEntityTypeId = Guid.Empty;
        private EntityTypeInfo _originEntityType;
        private EntityTypeInfo _destinationEntityType;
        private bool _isNew;
        private bool _isSelected;
        private bool _isDeleted;
        private bool _isModified;
        private bool _isSystemMaintained = false;
        private bool _isOrphaned = false;
        private bool _isObserved = false;
        private bool _useCustomColors = false;
        /// <summary>
        /// Starts true; the group sets it false when it orphans its last member.
        /// </summary>
        private bool _hasActualEndpoints = true;
        private bool _isAffectedByEntityDeletion = false;
        private List<RelationshipTypeInfo> _aggregatedRelationships = new List<RelationshipTypeInfo>(); // The other relationships that this relationship was grouped together with.
        /// <summary>
        /// One-call switch, set by SetDeletionState, that stops the IsDeleted setter from reaching
        /// aggregated relationships.
        /// </summary>
        private bool _skipAggregatedRelationships = false;

        #endregion

        #region Methods

        public RelationshipTypeInfo()
        {
        }

        #endregion

        #region Properties

        public Guid Id
        {
            get { return _id; }
            private set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
                NotifyPropertyChanged("NameFormatted");
            }
        }

        /// <summary>
        /// Prefixes "*" for a new relationship, so "Rel" shows "*Rel"; the IsNew setter
        /// re-announces it.
        /// </summary>
        public string NameFormatted
        {
            get
            {
                if (_isNew == true)
                {
                    return ("*" + _name);
                }

                return _name;
            }
        }

        public string DetailedNameFormatted
        {
            get
            {
                return NameFormatted;
            }
        }

        public Color ItemColor
        {
            get { return _itemColor; }
            set
            {
                _itemColor = value;
                NotifyPropertyChanged("ItemColor");
            }
        }

        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                _textColor = value;
                NotifyPropertyChanged("TextColor");
            }
        }

        public Color DefaultItemColor
        {
            get { return _defaultItemColor; }
            set
            {
                _defaultItemColor = value;
                NotifyPropertyChanged("DefaultItemColor");
            }
        }

        public Color DefaultTextColor
        {
            get { return _defaultTextColor; }
            set
            {
                _defaultTextColor = value;
                NotifyPropertyChanged("DefaultTextColor");
            }
        }

        /// <summary>
        /// Falls back to the default colours unless UseCustomColors is on; UseCustomColors
        /// re-announces both Current colours.
        /// </summary>
        public Color CurrentItemColor
        {
            get
            {
                if (_useCustomColors == false)
                {
                    return _defaultItemColor;
                }

                return _itemColor;
            }
        }

        public Color CurrentTextColor
        {
            get
            {
                if (_useCustomColors == false)
                {
                    return _defaultTextColor;
                }

                return _textColor;
            }
        }

        public bool UseCustomColors
        {
            get { return _useCustomColors; }
            set
            {
                _useCustomColors = value;
                NotifyPropertyChanged("UseCustomColors");
                NotifyPropertyChanged("CurrentItemColor");
                NotifyPropertyChanged("CurrentTextColor");
            }
        }

        public Guid OriginEntityTypeId
        {
            get { return _originEntityTypeId; }
            set
            {
                _originEntityTypeId = value;
                NotifyPropertyChanged("OriginEntityTypeId");
            }
        }

        public Guid DestinationEntityTypeId
        {
            get { return _destinationEntityTypeId; }
            set
            {
                _destinationEntityTypeId = value;
                NotifyPropertyChanged("DestinationEntityTypeId");
            }
        }

        public EntityTypeInfo OriginEntityType
        {
            get { return _originEntityType; }
            set
            { 
                _originEntityType = value;
                NotifyPropertyChanged("OriginEntityType");
            }
        }

        public EntityTypeInfo DestinationEntityType
        {
            get { return _destinationEntityType; }
            set
            {
                _destinationEntityType = value;
                NotifyPropertyChanged("DestinationEntityType");
            }
        }

        /// <summary>
        /// A new relationship is not also modified, so setting true clears IsModified; setting
        /// false leaves it alone.
        /// </summary>
        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                _isNew = value;
                NotifyPropertyChanged("IsNew");
                NotifyPropertyChanged("NameFormatted");

                if (_isNew == true)
                {
                    this.IsModified = false;
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// For a system-maintained relationship the value is not stored, yet the change is still
        /// announced and still passed on to the aggregated relationships. Example: a normal
        /// relationship set to true stores true, sets true on each aggregated relationship and
        /// clears IsModified.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
            set
            {
                if (this._isSystemMaintained == false)
                {
                    _isDeleted = value;
                }

                NotifyPropertyChanged("IsDeleted");

                if (_skipAggregatedRelationships == false)
                {
                    // A snapshot is iterated so the list can change while the cascade runs. Each
                    // aggregated relationship's own setter cascades further through its own list.
                    foreach (RelationshipTypeInfo rel in _aggregatedRelationships.ToList())
                    {
                        rel.IsDeleted = value;
                    }
                }

                // Reads the stored field, so a system-maintained relationship that stayed
                // undeleted keeps its modified flag.
                if (_isDeleted == true)
                {
                    this.IsModified = false;
                }
            }
        }
        
        public bool IsModified
        {
            get
            {
                return _isModified;
            }
            set
            {
                _isModified = value;
                NotifyPropertyChanged("IsModified");
            }
        }

        public bool IsSystemMaintained
        {
            get { return _isSystemMaintained; }
            set
            {
                _isSystemMaintained = value;
                NotifyPropertyChanged("IsSystemMaintained");
            }
        }

        public bool IsOrphaned
        {
            get { return _isOrphaned; }
            set
            {
                _isOrphaned = value;
                NotifyPropertyChanged("IsOrphaned");
            }
        }

        public bool IsObserved
        {
            get { return _isObserved; }
            set
            {
                _isObserved = value;
                NotifyPropertyChanged("IsObserved");
            }
        }

        public bool HasActualEndpoints
        {
            get { return _hasActualEndpoints; }
            set
            {
                _hasActualEndpoints = value;
                NotifyPropertyChanged("HasActualEndpoints");
            }
        }

        public bool IsCollapsable
        {
            get; set;
        }

        public bool IsCollapsed
        {
            get; set;
        }

        /// <summary>
        /// Keyed by name, so relationships with the same name give equal keys.
        /// </summary>
        public object Key
        {
            get 
            {
                return this._name;
            }
        }

        public bool IsAffectedByEntityDeletion
        {
            get { return _isAffectedByEntityDeletion; }
            set
            {
                _isAffectedByEntityDeletion = value;
                NotifyPropertyChanged("IsAffectedByEntityDeletion");
            }
        }

        public bool HasAggregatedRelationships
        {
            get
            {
                return _aggregatedRelationships.Count > 0;
            }
        }

        /// <summary>
        /// All returns true for an empty list, so with no aggregated relationships every predicate
        /// passes.
        /// </summary>
        public bool QueryAllAggregatedRelationships(Predicate<RelationshipTypeInfo> predicate)
        {
            return _aggregatedRelationships.All(prop => { return predicate(prop); });
        }

        /// <summary>
        /// Appends without a duplicate check; ClearAggregatedRelationships is the only way entries
        /// are dropped.
        /// </summary>
        public void AddAggregatedRelationships(List<RelationshipTypeInfo> aggregatedRelationships)
        {
            foreach (var rel in aggregatedRelationships)
            {
                _aggregatedRelationships.Add(rel);
            }
        }

        public void ClearAggregatedRelationships()
        {
            _aggregatedRelationships.Clear();
        }

        public bool ContainsAggregatedRelationship(RelationshipTypeInfo relationship)
        {
            return _aggregatedRelationships.Contains(relationship);
        }

        /// <summary>
        /// With includeAggregatedRelationships false, only this relationship changes. The skip flag
        /// is reset right after, so later IsDeleted assignments cascade again.
        /// </summary>
        public void SetDeletionState(bool newDeletionState, bool includeAggregatedRelationships)
        {
            if (includeAggregatedRelationships == false)
            {
                _skipAggregatedRelationships = true;
            }

            this.IsDeleted = newDeletionState;
            _skipAggregatedRelationships = false;
        }

        /// <summary>
        /// Copies through the property setters, so initializer order matters. IsNew and IsDeleted
        /// may clear IsModified, but IsModified is copied after them. IsSystemMaintained comes
        /// after IsDeleted, so the copied deletion state is stored rather than ignored. Aggregated
        /// relationships, selection, IsCollapsable, IsCollapsed and IsAffectedByEntityDeletion are
        /// not copied, and the entity type objects are shared.
        /// </summary>
        public RelationshipTypeInfo Clone()
        {
            return new RelationshipTypeInfo()
            {
                Id = this._id,
                Name = this._name,
                ItemColor = this._itemColor,
                TextColor = this._textColor,
                DefaultItemColor = this._defaultItemColor,
                DefaultTextColor = this._defaultTextColor,
                UseCustomColors = this._useCustomColors,
                OriginEntityTypeId = this._originEntityTypeId,
                OriginEntityType = this._originEntityType,
                DestinationEntityTypeId = this._destinationEntityTypeId,
                DestinationEntityType = this._destinationEntityType,
                IsNew = this._isNew,
                IsDeleted = this._isDeleted,
                IsModified = this._isModified,
                IsSystemMaintained = this._isSystemMaintained,
                IsOrphaned = this._isOrphaned,
                IsObserved = this._isObserved,
                HasActualEndpoints = this._hasActualEndpoints
            };
        }

        /// <summary>
        /// Same effect as assigning IsSelected: stores the flag and raises IsSelected, which a
        /// parent group handles.
        /// </summary>
        public void SetSelection(bool isSelected)
        {
            _isSelected = isSelected;
            NotifyPropertyChanged("IsSelected");
        }

        public override string ToString()
        {
            return this.Name;
        }

        #endregion
    }
}
