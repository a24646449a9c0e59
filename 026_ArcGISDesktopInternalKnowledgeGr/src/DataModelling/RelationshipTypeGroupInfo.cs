/*
 * Groups relationship types that share one name into a single entry. Shared state (name, colours,
 * system flag, modified flag) is pushed down to every member, and member state (selection,
 * new/deleted/modified, orphaned) is folded back up. AddRelationship and RemoveRelationship edit
 * the member list under one lock, hook or unhook each member's PropertyChanged and recompute
 * selection. Relationship_PropertyChanged then reacts to member edits and spreads a deletion
 * change to all members. Property and index items are hooked one by one, so their edits come out
 * as the group's own events, and removals or error changes raise TypeValidationRequested.
 * RemoveRelationship never empties the group: it orphans the last member instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
    public class RelationshipTypeGroupInfo : PropertyChangedBase, ISupportTypeProperties, ISupportCreationStates, ISupportTypeIndexes, ISupportNameInfo, ISupportErrorInfo
    {
        /// <summary>
        /// Raised with this group and false whenever a member's IsSelected changes; the only raise
        /// site passes false.
        /// </summary>
        public event Action<object, bool> SelectionChanged;
        /// <summary>
        /// Raised by Name and SetTypeName, on removal of a property or index, and when a property
        /// or index reports a ShowError change.
        /// </summary>
        public event Action<object> TypeValidationRequested;
        /// <summary>
        /// Carries every PropertyChanged from a property or index of the group, with the group as
        /// sender instead of the item.
        /// </summary>
        public event Action<object, PropertyChangedEventArgs> RelationshipPropertyChanged;
        /// <summary>
        /// Re-raised from each hooked property's TypePropertyChanged, with the group as sender.
        /// </summary>
        public event Action<object, TypePropertyChangedEventArgs> TypePropertyChanged;
        /// <summary>
        /// Re-raised from each hooked index's TypeIndexChanged, with the group as sender.
        /// </summary>
        public event Action<object, TypeIndexChangedEventArgs> TypeIndexChanged;
        /// <summary>
        /// Raised only by the Name setter when the text actually differs; SetTypeName changes the
        /// name without raising it.
        /// </summary>
        public event Action<object, TypeNameChangedEventArgs> TypeNameChanged;

        /// <summary>
        /// Both item collections are subscribed here so that items added to them later get hooked.
        /// Members of _relationships are hooked one by one in AddRelationship instead.
        /// </summary>
        public RelationshipTypeGroupInfo(string name)
        {
            _name = name;
            _properties.CollectionChanged += Properties_CollectionChanged;
            _indexes.CollectionChanged += Indexes_CollectionChanged;
        }

        #region Members

        /// <summary>
        /// Edits go through _relationshipSync, and each member in the list carries a subscription
        /// to Relationship_PropertyChanged.
        /// </summary>
        private ObservableCollection<RelationshipTypeInfo> _relationships = new();
        private ObservableCollection<TypePropertyInfo> _properties = new();
        private ObservableCollection<TypeIndexInfo> _indexes = new();
        private string _name;
        /// <summary>
        /// The group-level new flag is copied into each member when it is added and drives the
        /// asterisk in NameFormatted. Setting IsNew later does not reach existing members.
        /// </summary>
        private bool _isNew;
        private bool _isDeleted;
        private bool _isModified;
        private bool _isSelected;
        /// <summary>
        /// The system flag and the four colours below are copied into each member by
        /// AddRelationship and pushed to all current members by the matching setters.
        /// </summary>
        private bool _isSystemMaintained = false;
        private bool _useCustomColors = false;
        private bool _showError = false;
        private Color _itemColor = Colors.CornflowerBlue;
        private Color _textColor = Colors.White;
        private Color _defaultItemColor = Colors.CornflowerBlue;
        private Color _defaultTextColor = Colors.White;
        private string _errorMessage = String.Empty;
        /// <summary>
        /// The lock is taken around edits and most iterations of _relationships. C# locks are
        /// reentrant, so CheckSelection can take it again from inside AddRelationship and
        /// RemoveRelationship.
        /// </summary>
        private object _relationshipSync = new();
        /// <summary>
        /// Re-entrancy guard: while a deletion change is being spread to all members, their own
        /// IsDeleted notifications come back into Relationship_PropertyChanged and are ignored.
        /// </summary>
        private bool _isProcessingPropertyChanges = false;

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the whole set: the list is cleared first and each item then goes through
        /// AddRelationship, so every one picks up the group's colours and flags. Handlers on the
        /// cleared items are detached.
        /// </summary>
        public void AddRelationships(List<RelationshipTypeInfo> relationships)
        {
            // Clear the existing if present.
            lock (_relationshipSync)
            {
                // Without unsubscribing, the cleared members would keep feeding selection and
                // deletion changes into this group.
                foreach (var rel in _relationships)
                {
                    rel.PropertyChanged -= Relationship_PropertyChanged;
                }

                _relationships.Clear();
            }

            // Associate the full set of relationships.
            foreach (RelationshipTypeInfo relationship in relationships)
            {
                AddRelationship(relationship);
            }

            // ItemsCount is announced once more after the batch; each AddRelationship call has
            // already announced it per item.
            NotifyPropertyChanged("ItemsCount");
        }

        /// <summary>
        /// Returns the orphan it displaced, or null. Example: a group holding only orphan X gets Y;
        /// X is unhooked and dropped, Y is added and hooked, and X is returned to the caller.
        /// </summary>
        public RelationshipTypeInfo? AddRelationship(RelationshipTypeInfo relationship)
        {
            RelationshipTypeInfo? clearedOrphan = null; // If this relationship group was selected from the UI as a bad relationship, we want to get this back in order to clear it from the selected bad relationship collection that it is in. 
            // When future edits happen to the relationship we need the latest style and state
            relationship.ItemColor = _itemColor;
            // The styling and flags are copied even when the relationship is already a member, so
            // re-adding a member resets it to the group's values.
            relationship.TextColor = _textColor;
            relationship.DefaultItemColor = _defaultItemColor;
            relationship.DefaultTextColor = _defaultTextColor;
            relationship.UseCustomColors = _useCustomColors;
            relationship.IsNew = _isNew;
            relationship.IsSystemMaintained = _isSystemMaintained;

            // Associate the relationship.
            lock (_relationshipSync)
            {
                // If we are replacing an 'orphaned' relationship, then we want to clear it out and not treat it as a new addition.
                if (_relationships.Count == 1 && _relationships[0].IsOrphaned)
                {
                    clearedOrphan = _relationships[0];
                    clearedOrphan.PropertyChanged -= Relationship_PropertyChanged;
                    _relationships.Clear();
                }

                // RelationshipTypeInfo does not override Equals, so this is a reference check.
                // Adding the same instance twice neither duplicates it nor subscribes its handler
                // twice.
                if (!_relationships.Contains(relationship))
                {
                    _relationships.Add(relationship);
                    relationship.PropertyChanged += Relationship_PropertyChanged;
                }

                // The group becomes selected if the added member is already selected.
                CheckSelection();
            }

            NotifyPropertyChanged("ItemsCount");

            return clearedOrphan;
        }

        /// <summary>
        /// Removes a member, except the last one, which is kept and turned into an orphan with
        /// cleared endpoints. Example: with members A and B, removing B leaves [A]. Removing A then
        /// still leaves [A], but with empty endpoint ids, so ItemsCount drops to 0 and the group's
        /// IsOrphaned becomes true. A relationship that is not a member changes nothing, though
        /// both notifications still fire.
        /// </summary>
        public void RemoveRelationship(RelationshipTypeInfo relationship)
        {
            // Remove the relationship.
            lock (_relationshipSync)
            {
                if (_relationships.Contains(relationship))
                {
                    if (_relationships.Count == 1)
                    {
                        // We are removing an ACTUAL relationship, we cannot completely remove it, we must instead 'orphan' it so that it can still be accessed by the underlying framework.
                        relationship.HasActualEndpoints = false;
                        relationship.OriginEntityTypeId = Guid.Empty;
                        relationship.OriginEntityType = null;
                        relationship.DestinationEntityTypeId = Guid.Empty;
                        relationship.DestinationEntityType = null;
                        relationship.IsCollapsable = false;
                        relationship.IsOrphaned = true;
                    }
                    else
                    {
                        // The handler is detached so later changes on the removed relationship no
                        // longer reach this group.
                        _relationships.Remove(relationship);
                        relationship.PropertyChanged -= Relationship_PropertyChanged;
                    }

                    CheckSelection();
                }
            }

            NotifyPropertyChanged("ItemsCount");
            // IsOrphaned is re-announced because orphaning the last member changes the group's
            // value.
            NotifyPropertyChanged("IsOrphaned");
        }

        /// <summary>
        /// Matches by content rather than by instance: same name and the same origin and
        /// destination entity type objects, compared with ==. A distinct relationship describing
        /// the same link therefore counts as contained, and so do two relationships with the same
        /// name and null endpoints.
        /// </summary>
        public bool ContainsRelationship(RelationshipTypeInfo relationship)
        {
            bool contains = false;

            lock (_relationshipSync)
            {
                contains = _relationships.FirstOrDefault(rel => (rel.Name == relationship.Name && rel.OriginEntityType == relationship.OriginEntityType && rel.DestinationEntityType == relationship.DestinationEntityType)) != null;
            }

            return contains;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setting the name renames every member and requests validation even when the text is
        /// unchanged. TypeNameChanged fires only on a real change. Example: "A" to "B" raises it
        /// with FormerTypeName "A" and NewTypeName "B".
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                var oldName = _name;
                var newName = value;
                
                _name = value;
                NotifyPropertyChanged("Name");
                NotifyPropertyChanged("NameFormatted");

                lock (_relationshipSync)
                {
                    foreach (var rel in _relationships)
                    {
                        rel.Name = value;
                    }
                }

                OnTypeValidationRequested();

                if (oldName != newName)
                {
                    OnTypeNameChanged(oldName, newName);
                }
            }
        }

        /// <summary>
        /// Reads the group's own _isNew field, not the IsNew getter, so a group whose members are
        /// all new but whose own flag is false shows no asterisk. Example: "Knows" with _isNew true
        /// shows "*Knows".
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

        /// <summary>
        /// Each colour setter stores the value and pushes it to every current member; members added
        /// later get it from AddRelationship.
        /// </summary>
        public Color ItemColor
        {
            get { return _itemColor; }
            set
            {
                _itemColor = value;
                NotifyPropertyChanged("ItemColor");

                lock (_relationshipSync)
                {
                    foreach (var rel in _relationships)
                    {
                        rel.ItemColor = value;
                    }
                }
            }
        }

        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                _textColor = value;
                NotifyPropertyChanged("TextColor");

                lock (_relationshipSync)
                {
                    foreach (var rel in _relationships)
                    {
                        rel.TextColor = value;
                    }
                }
            }
        }

        public Color DefaultItemColor
        {
            get { return _defaultItemColor; }
            set
            {
                _defaultItemColor = value;
                NotifyPropertyChanged("DefaultItemColor");

                lock (_relationshipSync)
                {
                    foreach (var rel in _relationships)
                    {
                        rel.DefaultItemColor = value;
                    }
                }
            }
        }

        public Color DefaultTextColor
        {
            get { return _defaultTextColor; }
            set
            {
                _defaultTextColor = value;
                NotifyPropertyChanged("DefaultTextColor");

                lock (_relationshipSync)
                {
                    foreach (var rel in _relationships)
                    {
                        rel.DefaultTextColor = value;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the default colour unless UseCustomColors is on. Example: custom off, ItemColor
        /// red, DefaultItemColor CornflowerBlue gives CornflowerBlue.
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

        /// <summary>
        /// Also re-announces both Current colours, since their resolved values depend on this flag.
        /// </summary>
        public bool UseCustomColors
        {
            get { return _useCustomColors; }
            set
            {
                _useCustomColors = value;
                NotifyPropertyChanged("UseCustomColors");
                NotifyPropertyChanged("CurrentItemColor");
                NotifyPropertyChanged("CurrentTextColor");

                lock (_relationshipSync)
                {
                    foreach (var rel in _relationships)
                    {
                        rel.UseCustomColors = value;
                    }
                }
            }
        }

        /// <summary>
        /// Assigning selection does not touch the members, but it clears the aggregated property
        /// and index lists on every assignment. CheckSelection writes the field directly, so
        /// selection changes driven by members skip that clearing.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
                ClearAggregatedProperties();
                ClearAggregatedIndexes();
            }
        }

        public bool IsSystemMaintained
        {
            get { return _isSystemMaintained; }
            set
            {
                _isSystemMaintained = value;
                NotifyPropertyChanged("IsSystemMaintained");

                lock (_relationshipSync)
                {
                    foreach (var rel in _relationships)
                    {
                        rel.IsSystemMaintained = value;
                    }
                }
            }
        }

        /// <summary>
        /// True if the group flag is set or every member is new. All is true on an empty list, so
        /// an empty group reports new. The setter changes only the group flag.
        /// </summary>
        public bool IsNew
        {
            get
            {
                if (_relationships.All(rel => rel.IsNew) == true || _isNew == true)
                {
                    return true;
                }

                return false;
            }
            set
            {
                _isNew = value;
                NotifyPropertyChanged("IsNew");
            }
        }

        /// <summary>
        /// Same pattern as IsNew, and an empty group also reports deleted. The setter changes only
        /// the group flag; spreading a deletion to the members happens in
        /// Relationship_PropertyChanged.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                if (_relationships.All(rel => rel.IsDeleted) == true || _isDeleted == true)
                {
                    return true;
                }

                return false;
            }
            set
            {
                _isDeleted = value;
                NotifyPropertyChanged("IsDeleted");
            }
        }

        /// <summary>
        /// Unlike IsNew and IsDeleted, this setter pushes the flag down to every member. Each
        /// member then raises IsModified, which comes back through Relationship_PropertyChanged and
        /// re-announces the group flags.
        /// </summary>
        public bool IsModified
        {
            get
            {
                if (_relationships.All(rel => rel.IsModified) == true || _isModified == true)
                {
                    return true;
                }

                return false;
            }
            set
            {
                _isModified = value;
                NotifyPropertyChanged("IsModified");

                lock (_relationshipSync)
                {
                    foreach (var rel in _relationships)
                    {
                        rel.IsModified = _isModified;
                    }
                }
            }
        }

        /// <summary>
        /// True only when the single remaining member is an orphan, the state RemoveRelationship
        /// leaves behind. Any count other than one gives false.
        /// </summary>
        public bool IsOrphaned
        {
            get
            {
                bool isOrphaned = false;

                lock (_relationshipSync)
                {
                    isOrphaned = (_relationships.Count == 1 && _relationships[0].IsOrphaned == true);
                }

                return isOrphaned;
            }
        }

        /// <summary>
        /// Returned live: callers' additions and removals pass through
        /// Properties_CollectionChanged, which hooks or unhooks each item.
        /// </summary>
        public ObservableCollection<TypePropertyInfo> Properties
        {
            get { return _properties; }
        }

        public bool HasProperties
        {
            get
            {
                return (_properties.Count > 0);
            }
        }

        public ObservableCollection<TypeIndexInfo> Indexes
        {
            get { return _indexes; }
            // Replacing the collection moves the CollectionChanged subscription to the new
            // collection, so its later changes are tracked.
            set
            {
                _indexes.CollectionChanged -= Indexes_CollectionChanged;
                _indexes = value;
                _indexes.CollectionChanged += Indexes_CollectionChanged;
                NotifyPropertyChanged("Indexes");
            }
        }

        public bool HasIndexes
        {
            get
            {
                return (_indexes.Count > 0);
            }
        }

        /// <summary>
        /// Copies the service's capability flags onto every index of the group. It iterates a
        /// snapshot, so the collection is not enumerated while the indexes react.
        /// </summary>
        public void ConfigureIndexes(bool serviceSupportsDescendingIndexes, bool serviceSupportsRelationshipIndexes, bool serviceSupportsRelationshipsUniqueConstraints)
        {
            _indexes.ToList().ForEach(idx =>
            {
                idx.ServiceSupportsDescendingIndexes = serviceSupportsDescendingIndexes;
                idx.ServiceSupportsRelationshipIndexes = serviceSupportsRelationshipIndexes;
                idx.ServiceSupportsRelationshipUniqueConstraints = serviceSupportsRelationshipsUniqueConstraints;
            });
        }

        /// <summary>
        /// Returned live. Editing it directly bypasses the lock, the handler subscriptions and the
        /// styling copy done by AddRelationship and RemoveRelationship.
        /// </summary>
        public ObservableCollection<RelationshipTypeInfo> Relationships
        {
            get { return _relationships; }
        }

        /// <summary>
        /// Counts only members with both endpoint ids set, so an orphaned member is not counted.
        /// Example: member A with both ids set plus orphan O gives 1.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                return _relationships.Where(rel => rel.OriginEntityTypeId != Guid.Empty && rel.DestinationEntityTypeId != Guid.Empty).Count();
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        public bool ShowError
        {
            get { return _showError; }
            set
            {
                _showError = value;
                NotifyPropertyChanged("ShowError");
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Renames the group and every member and requests validation like the Name setter, but
        /// never raises TypeNameChanged.
        /// </summary>
        public void SetTypeName(string name)
        {
            _name = name;
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("NameFormatted");

            lock (_relationshipSync)
            {
                foreach (var rel in _relationships)
                {
                    rel.Name = _name;
                }
            }

            OnTypeValidationRequested();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Folds member changes back into the group. A selection change recomputes IsSelected and
        /// raises SelectionChanged. New, deleted and modified changes re-announce the group
        /// aggregates and the formatted name. A deleted change is then copied to every member and
        /// to the group. Everything is ignored while _isProcessingPropertyChanges is set.
        /// </summary>
        private void Relationship_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_isProcessingPropertyChanges == false)
            {
                if (e.PropertyName == "IsSelected")
                {
                    CheckSelection();

                    if (SelectionChanged != null)
                    {
                        SelectionChanged(this, false);
                    }
                }
                else if (e.PropertyName == "IsNew" || e.PropertyName == "IsDeleted" || e.PropertyName == "IsModified")
                {
                    NotifyPropertyChanged("IsNew");
                    NotifyPropertyChanged("IsDeleted");
                    NotifyPropertyChanged("IsModified");
                    NotifyPropertyChanged("NameFormatted");

                    // If one of the relationships is set to be deleted, then we need to determine if all the relationships are in this state. If so, then we need to set the whole relationship group to be deleted.
                    // If the group's deletion state was changed, then we need to update all the relationships below it.
                    if (e.PropertyName == "IsDeleted")
                    {
                        // Only a member relationship can carry a deletion state to spread; any
                        // other sender skips the spread.
                        RelationshipTypeInfo rel = sender as RelationshipTypeInfo;

                        if (rel != null)
                        {
                            // The guard must be set before the loop: each r.IsDeleted assignment
                            // raises IsDeleted back into this handler, which would otherwise start
                            // the spread again.
                            _isProcessingPropertyChanges = true;

                            // Between them, the listed endpoint, observed and orphan cases cover
                            // every combination of those three flags, so each member that reports
                            // a deletion change reaches the spread below.
                            if (rel.HasActualEndpoints == true || rel.IsOrphaned == true ||
                                ((rel.HasActualEndpoints == false && rel.IsObserved == true && rel.IsOrphaned == false) ||
                                (rel.HasActualEndpoints == false && rel.IsObserved == false && rel.IsOrphaned == false)))                            
                            {
                                // Example: members A, B and C; A becomes deleted, so B and C are
                                // set deleted and the group flag is set. Undeleting any member
                                // undeletes all of them. A system-maintained member keeps its
                                // stored flag because its setter ignores the value.
                                if (rel.IsDeleted == true)
                                {
                                    lock (_relationshipSync)
                                    {
                                        foreach (var r in _relationships)
                                        {
                                            r.IsDeleted = true;
                                        }
                                    }

                                    this.IsDeleted = true;
                                }
                                else
                                {
                                    lock (_relationshipSync)
                                    {
                                        foreach (var r in _relationships)
                                        {
                                            r.IsDeleted = false;
                                        }
                                    }

                                    this.IsDeleted = false;
                                }
                            }

                            _isProcessingPropertyChanges = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The group counts as selected while any member is; an empty group is unselected. The
        /// field is written directly, so the IsSelected setter's clearing of aggregated lists is
        /// not triggered.
        /// </summary>
        private void CheckSelection()
        {
            lock (_relationshipSync)
            {
                this._isSelected = _relationships.Any(rel => rel.IsSelected); ;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Asks each property to drop its aggregated list; this runs on every IsSelected
        /// assignment.
        /// </summary>
        internal void ClearAggregatedProperties()
        {
            foreach (TypePropertyInfo prop in _properties)
            {
                prop.ClearAggregatedProperties();
            }
        }

        /// <summary>
        /// Asks each index to drop its aggregated list; this also runs on every IsSelected
        /// assignment.
        /// </summary>
        internal void ClearAggregatedIndexes()
        {
            foreach (TypeIndexInfo idx in _indexes)
            {
                idx.ClearAggregatedIndexes();
            }
        }

        /// <summary>
        /// Asks each member to drop the relationships aggregated with it, which also ends deletion
        /// cascades through them.
        /// </summary>
        internal void ClearAggregatedRelationships()
        {
            foreach (RelationshipTypeInfo rel in _relationships)
            {
                rel.ClearAggregatedRelationships();
            }
        }

        /// <summary>
        /// Hooks both events of each added property and unhooks removed ones. Only Add and Remove
        /// actions are handled, and a removal also requests validation so the type is rechecked
        /// without that property.
        /// </summary>
        private void Properties_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var newItems = e.NewItems;

                if (newItems != null)
                {
                    foreach (var newProp in newItems.OfType<TypePropertyInfo>())
                    {
                        newProp.PropertyChanged += Property_PropertyChanged;
                        newProp.TypePropertyChanged += Property_TypePropertyChanged;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var oldItems = e.OldItems;

                if (oldItems != null)
                {
                    foreach (var oldProp in oldItems.OfType<TypePropertyInfo>())
                    {
                        oldProp.PropertyChanged -= Property_PropertyChanged;
                        oldProp.TypePropertyChanged -= Property_TypePropertyChanged;
                    }

                    OnTypeValidationRequested();
                }
            }
        }

        /// <summary>
        /// Same hooking as for properties, applied to indexes. A removal also requests validation.
        /// </summary>
        private void Indexes_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var newItems = e.NewItems;

                if (newItems != null)
                {
                    foreach (var newIdx in newItems.OfType<TypeIndexInfo>())
                    {
                        newIdx.PropertyChanged += Index_PropertyChanged;
                        newIdx.TypeIndexChanged += Property_TypeIndexChanged;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var oldItems = e.OldItems;

                if (oldItems != null)
                {
                    foreach (var oldIdx in oldItems.OfType<TypeIndexInfo>())
                    {
                        oldIdx.PropertyChanged -= Index_PropertyChanged;
                        oldIdx.TypeIndexChanged -= Property_TypeIndexChanged;
                    }

                    OnTypeValidationRequested();
                }
            }
        }

        /// <summary>
        /// Re-raises the item's event with the group as sender, so listeners subscribe once to the
        /// group rather than to every item.
        /// </summary>
        private void Property_TypePropertyChanged(object sender, TypePropertyChangedEventArgs args)
        {
            OnTypePropertyChanged(args);
        }

        private void Property_TypeIndexChanged(object sender, TypeIndexChangedEventArgs args)
        {
            OnTypeIndexChanged(args);
        }

        /// <summary>
        /// Any change on a property makes every index validate itself again before the change is
        /// forwarded. A ShowError change also requests type validation.
        /// </summary>
        private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is TypePropertyInfo)
            {
                _indexes.ToList().ForEach(idx =>
                {
                    idx.Validate();
                });

                if (e.PropertyName == "ShowError")
                {
                    OnTypeValidationRequested();
                }

                OnRelationshipPropertyChanged(e);
            }
        }

        /// <summary>
        /// Index changes are forwarded the same way but trigger no revalidation of other items.
        /// </summary>
        private void Index_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is TypeIndexInfo)
            {
                if (e.PropertyName == "ShowError")
                {
                    OnTypeValidationRequested();
                }
                
                OnRelationshipPropertyChanged(e);
            }
        }

        /// <summary>
        /// Each On helper raises its event only when it has subscribers.
        /// </summary>
        private void OnTypeValidationRequested()
        {
            if (TypeValidationRequested != null)
            {
                TypeValidationRequested(this);
            }
        }

        private void OnRelationshipPropertyChanged(PropertyChangedEventArgs e)
        {
            if (RelationshipPropertyChanged != null)
            {
                RelationshipPropertyChanged(this, e);
            }
        }

        private void OnTypePropertyChanged(TypePropertyChangedEventArgs args)
        {
            if (TypePropertyChanged != null)
            {
                TypePropertyChanged(this, args);
            }
        }

        private void OnTypeIndexChanged(TypeIndexChangedEventArgs args)
        {
            if (TypeIndexChanged != null)
            {
                TypeIndexChanged(this, args);
            }
        }

        /// <summary>
        /// The args carry the former and new names and the group itself as Type.
        /// </summary>
        private void OnTypeNameChanged(string formerName, string newName)
        {
            if (TypeNameChanged != null)
            {
                TypeNameChangedEventArgs args = new TypeNameChangedEventArgs()
                {
                    FormerTypeName = formerName,
                    NewTypeName = newName,
                    Type = this
                };
                TypeNameChanged(this, args);
            }
        }

        #endregion
    }
}
