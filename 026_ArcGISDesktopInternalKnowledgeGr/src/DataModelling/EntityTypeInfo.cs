/*
 * Models one entity type of a data model design and relays edits made anywhere inside it to the
 * type's own listeners. The constructor subscribes to the property and index collections; each
 * added item then has its PropertyChanged and typed change events hooked, and those are re-raised
 * as TypePropertyChanged or TypeIndexChanged with this type as sender. TypeValidationRequested is
 * raised on every name set, on each removal from either collection, and when a child's ShowError
 * changes, so a listener can re-check the whole type. The IsNew, IsDeleted and IsModified setters
 * interlock: turning on new or deleted state clears the modified flag, and SetDiagramPosition
 * marks only existing, undeleted types as modified.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
    /// <summary>
    /// An entity type of a data model design: its name, colours, creation state flags, diagram
    /// position, properties and indexes. Edits of its properties, indexes, name and position are
    /// passed on to the listeners (the design records them to undo them).
    /// </summary>
    public partial class EntityTypeInfo : PropertyChangedBase, ISupportSelection, ISupportTypeProperties, ISupportCreationStates, ISupportTypeIndexes, ISupportNameInfo, ISupportErrorInfo
    {
        /// <summary>
        /// Carries only the sender, so listeners must inspect the type themselves to decide whether
        /// it is valid.
        /// </summary>
        public event Action<object> TypeValidationRequested;
        /// <summary>
        /// Raised only from SetDiagramPosition, and only when notifyChange is set and at least one
        /// coordinate actually moved.
        /// </summary>
        public event Action<object, DiagramPositionChangedEventArgs> DiagramPositionChanged;
        public event Action<object, TypePropertyChangedEventArgs> TypePropertyChanged;
        public event Action<object, TypeIndexChangedEventArgs> TypeIndexChanged;
        public event Action<object, TypeNameChangedEventArgs> TypeNameChanged;

        /// <summary>
        /// The collections are initialised with their fields, so they exist here; subscribing now
        /// means every item added later through Properties or Indexes gets its handlers attached.
        /// </summary>
        public EntityTypeInfo()
        {
            _properties.CollectionChanged += Properties_CollectionChanged;
            _indexes.CollectionChanged += Indexes_CollectionChanged;
        }

        #region Members

        /// <summary>
        /// Each new instance gets its own id; Clone keeps an id by writing it through the private
        /// setter.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private string _name;
        private ObservableCollection<TypePropertyInfo> _properties = new();
        private ObservableCollection<TypeIndexInfo> _indexes = new();
        /// <summary>
        /// Custom and default colours start equal, so switching UseCustomColors on changes nothing
        /// visible until a custom colour is set.
        /// </summary>
        private Color _itemColor = Colors.CornflowerBlue;
        private Color _textColor = Colors.White;
        private Color _defaultItemColor = Colors.CornflowerBlue;
        private Color _defaultTextColor = Colors.White;
        private bool _useCustomColors = false;
        private bool _isNew;
        private bool _isDeleted;
        private bool _isModified;
        private bool _isSelected;
        private bool _isSystemMaintained = false;
        private bool _isDataModelOnly = false;
        private bool _showError = false;
        private string _errorMessage = String.Empty;
        private double _xDiagramPosition;
        private double _yDiagramPosition;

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
            // Validation is requested on each set; TypeNameChanged is raised only when the value
            // actually differs.
            set
            {
                var oldName = _name;
                _name = value;
                NotifyPropertyChanged("Name");
                NotifyPropertyChanged("NameFormatted");

                OnTypeValidationRequested();

                // String inequality compares by value: setting "A" over "A" still notifies and
                // requests validation, but raises no TypeNameChanged.
                if (oldName != value)
                {
                    OnTypeNameChanged(oldName, value);
                }
            }
        }

        public string NameFormatted
        {
            get
            {
                // A new type named Person shows as "*Person"; notifications for this value come
                // from both the Name and IsNew setters.
                if (_isNew == true)
                {
                    return ("*" + _name);
                }

                return _name;
            }
        }

        public string DetailedNameFormatted
        {
            get { return NameFormatted; }
        }

        public Color ItemColor
        {
            get { return _itemColor; }
            set
            {
                _itemColor = value;
                NotifyPropertyChanged("ItemColor");
                NotifyPropertyChanged("CurrentItemColor");
            }
        }

        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                _textColor = value;
                NotifyPropertyChanged("TextColor");
                NotifyPropertyChanged("CurrentTextColor");
            }
        }

        public Color DefaultItemColor
        {
            get { return _defaultItemColor; }
            set
            {
                _defaultItemColor = value;
                NotifyPropertyChanged("DefaultItemColor");
                NotifyPropertyChanged("CurrentItemColor");
            }
        }

        public Color DefaultTextColor
        {
            get { return _defaultTextColor; }
            set
            {
                _defaultTextColor = value;
                NotifyPropertyChanged("DefaultTextColor");
                NotifyPropertyChanged("CurrentTextColor");
            }
        }

        /// <summary>
        /// Custom colours apply only while UseCustomColors is set; otherwise the defaults are shown.
        /// </summary>
        public Color CurrentItemColor
        {
            get { return _useCustomColors ? _itemColor : _defaultItemColor; }
        }

        public Color CurrentTextColor
        {
            get { return _useCustomColors ? _textColor : _defaultTextColor; }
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

        public bool IsSelected
        {
            get { return _isSelected; }
            // Selection also resets the aggregated state on the type's properties and indexes.
            set
            {
                // Aggregated state on properties and indexes is cleared whether the type is being
                // selected or deselected; SetSelection changes selection without this reset.
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
                ClearAggregatedProperties();
                ClearAggregatedIndexes();
            }
        }

        /// <summary>
        /// The key is the current name, not the Id, so it changes after a rename and is null while
        /// no name is set.
        /// </summary>
        public object Key
        {
            get { return _name; }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                // Clearing IsNew leaves IsModified as it is; only setting it to true resets the
                // modified flag.
                _isNew = value;
                NotifyPropertyChanged("IsNew");
                NotifyPropertyChanged("NameFormatted");

                // A new entity type is never also marked modified.
                if (_isNew == true)
                {
                    this.IsModified = false;
                }
            }
        }

        public bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                // System-maintained entity types keep their deletion state.
                if (_isSystemMaintained == false)
                {
                    _isDeleted = value;
                }

                NotifyPropertyChanged("IsDeleted");

                // A deleted entity type is never also marked modified.
                if (_isDeleted == true)
                {
                    this.IsModified = false;
                }
            }
        }

        public bool IsModified
        {
            get { return _isModified; }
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

        /// <summary>
        /// The type stands in the service's data model but not in the design (it has no saved
        /// position, so the layout places it).
        /// </summary>
        public bool IsDataModelOnly
        {
            get { return _isDataModelOnly; }
            set
            {
                _isDataModelOnly = value;
                NotifyPropertyChanged("IsDataModelOnly");
            }
        }

        private bool _hasInstances;

        /// <summary>Whether the knowledge graph holds instances of the type (the designer counts them).</summary>
        public bool HasInstances
        {
            get { return _hasInstances; }
            set
            {
                _hasInstances = value;
                NotifyPropertyChanged("HasInstances");
            }
        }

        public ObservableCollection<TypePropertyInfo> Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// Computed from the count; Properties_CollectionChanged raises its change notification
        /// after every collection change.
        /// </summary>
        public bool HasProperties
        {
            get { return (_properties.Count > 0); }
        }

        public ObservableCollection<TypeIndexInfo> Indexes
        {
            get { return _indexes; }
        }

        public bool HasIndexes
        {
            get { return (_indexes.Count > 0); }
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

        public double XDiagramPosition
        {
            get { return _xDiagramPosition; }
        }

        public double YDiagramPosition
        {
            get { return _yDiagramPosition; }
        }

        #endregion

        #region Methods

        public void ConfigureIndexes(bool serviceSupportsDescendingIndexes, bool serviceSupportsRelationshipIndexes, bool serviceSupportsRelationshipsUniqueConstraints)
        {
            // Writes the service capability flags onto each index present now; indexes added
            // afterwards keep their own values until this is called again.
            _indexes.ToList().ForEach(idx =>
            {
                idx.ServiceSupportsDescendingIndexes = serviceSupportsDescendingIndexes;
                idx.ServiceSupportsRelationshipIndexes = serviceSupportsRelationshipIndexes;
                idx.ServiceSupportsRelationshipUniqueConstraints = serviceSupportsRelationshipsUniqueConstraints;
            });
        }

        /// <summary>
        /// Places the type on the diagram. With notifyChange the move is reported to the
        /// DiagramPositionChanged listeners (the design records it to undo it); with markModified
        /// an existing type counts as modified.
        /// </summary>
        public void SetDiagramPosition(double x, double y, bool notifyChange, bool markModified)
        {
            // The former coordinates are kept before overwriting so the event can report both
            // positions, enough for a listener to restore the old place.
            double formerX = _xDiagramPosition;
            double formerY = _yDiagramPosition;

            _xDiagramPosition = x;
            _yDiagramPosition = y;
            NotifyPropertyChanged("XDiagramPosition");
            NotifyPropertyChanged("YDiagramPosition");

            // Mirrors the IsNew and IsDeleted setters: a new or deleted type is never flagged as
            // modified by a move.
            if (markModified && !_isNew && !_isDeleted)
            {
                IsModified = true;
            }

            // Moving from (10, 20) to (10, 25) raises the event with FormerY 20 and NewY 25;
            // setting (10, 20) again raises only the PropertyChanged notifications above.
            if (notifyChange && (formerX != x || formerY != y))
            {
                DiagramPositionChanged?.Invoke(this, new DiagramPositionChangedEventArgs()
                {
                    EntityType = this,
                    FormerX = formerX,
                    FormerY = formerY,
                    NewX = x,
                    NewY = y
                });
            }
        }

        /// <summary>
        /// Works like the Name setter but never raises TypeNameChanged, for renames that listeners
        /// should not treat as a user rename.
        /// </summary>
        public void SetTypeName(string name)
        {
            // No old value is kept and nothing is compared, so no TypeNameChanged is raised even
            // when the name differs.
            _name = name;
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("NameFormatted");

            OnTypeValidationRequested();
        }

        /// <summary>
        /// Unlike the IsSelected setter, this leaves the aggregated state of properties and indexes
        /// untouched.
        /// </summary>
        public void SetSelection(bool isSelected)
        {
            _isSelected = isSelected;
            NotifyPropertyChanged("IsSelected");
        }

        internal void ClearAggregatedProperties()
        {
            foreach (TypePropertyInfo prop in _properties)
            {
                prop.ClearAggregatedProperties();
            }
        }

        internal void ClearAggregatedIndexes()
        {
            foreach (TypeIndexInfo idx in _indexes)
            {
                idx.ClearAggregatedIndexes();
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only Add and Remove attach or detach item handlers; adding requests no validation, while
        /// any removal does, and HasProperties is announced for every action.
        /// </summary>
        private void Properties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                foreach (var newProp in e.NewItems.OfType<TypePropertyInfo>())
                {
                    newProp.PropertyChanged += Property_PropertyChanged;
                    newProp.TypePropertyChanged += Property_TypePropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (var oldProp in e.OldItems.OfType<TypePropertyInfo>())
                {
                    oldProp.PropertyChanged -= Property_PropertyChanged;
                    oldProp.TypePropertyChanged -= Property_TypePropertyChanged;
                }

                // Removing a property can change whether the type is valid.
                OnTypeValidationRequested();
            }

            NotifyPropertyChanged("HasProperties");
        }

        /// <summary>
        /// Follows the same pattern as the property handler: hook on add, unhook and request
        /// validation on remove, then announce HasIndexes.
        /// </summary>
        private void Indexes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                foreach (var newIdx in e.NewItems.OfType<TypeIndexInfo>())
                {
                    newIdx.PropertyChanged += Index_PropertyChanged;
                    newIdx.TypeIndexChanged += Index_TypeIndexChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (var oldIdx in e.OldItems.OfType<TypeIndexInfo>())
                {
                    oldIdx.PropertyChanged -= Index_PropertyChanged;
                    oldIdx.TypeIndexChanged -= Index_TypeIndexChanged;
                }

                OnTypeValidationRequested();
            }

            NotifyPropertyChanged("HasIndexes");
        }

        /// <summary>
        /// Every index is revalidated on any property change, including ShowError itself, before
        /// the type-level validation request is considered.
        /// </summary>
        private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A property change can break an index that refers to it, so every index is
            // revalidated.
            _indexes.ToList().ForEach(idx => idx.Validate());

            if (e.PropertyName == "ShowError")
            {
                OnTypeValidationRequested();
            }
        }

        /// <summary>
        /// Only a change of the index's ShowError affects the type's validity, so other index
        /// changes request nothing.
        /// </summary>
        private void Index_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ShowError")
            {
                OnTypeValidationRequested();
            }
        }

        /// <summary>
        /// Re-raised with this entity type as sender while passing the property's own arguments
        /// through, so listeners learn which type owns the edited property.
        /// </summary>
        private void Property_TypePropertyChanged(object sender, TypePropertyChangedEventArgs args)
        {
            TypePropertyChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Passes the index's arguments through unchanged, with this entity type as sender.
        /// </summary>
        private void Index_TypeIndexChanged(object sender, TypeIndexChangedEventArgs args)
        {
            TypeIndexChanged?.Invoke(this, args);
        }

        private void OnTypeValidationRequested()
        {
            TypeValidationRequested?.Invoke(this);
        }

        private void OnTypeNameChanged(string formerName, string newName)
        {
            // The arguments carry both names and the type, so a listener can reverse the rename.
            TypeNameChanged?.Invoke(this, new TypeNameChangedEventArgs()
            {
                FormerTypeName = formerName,
                NewTypeName = newName,
                Type = this
            });
        }

        #endregion
    }
}
