/*
 * View model for one component of a filtered find-paths configuration, exposing its id, type,
 * display name and edit and mode flags to the UI through change notifications. It owns an
 * observable list of property filters that starts with a placeholder row. UpdatePropertyInfosAsync
 * loads the type's non-geometry properties on the queued task, can rebuild the filters from text
 * saved earlier by RestorePropertyFilters(string), and then pushes the property names and types
 * into every filter. Changes to the list, or to a filter's editing or error state, re-run
 * validation and raise the error notifications through the virtual CheckError, which subclasses
 * override along with the error and warning members.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths
{
    using ArcGIS.Core.CIM;
    using ArcGIS.Desktop.Framework.Contracts;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Media;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

    public class ConfigurationComponentInfoModel : PropertyChangedBase, ISupportMultiStepItemSelection, ISupportTypeUpdate, ISupportPropertyFilters
    {
        private object _id;
        private long _oid;
        private string _displayName;
        private string _type;
        private bool _isSelected;
        private bool _isInitialized;

        private bool _isTypeEditing;
        private bool _isNameEditing;
        private bool _isTypeEditable;
        private bool _isNameEditable;
        private bool _isEditingEnabled = true;
        private bool _isInSearchMode;
        private bool _isInTypeMode;
        private bool _isInInstanceMode;

        /// <summary>
        /// Passed to the data model queries that list the type's properties.
        /// </summary>
        protected readonly CIMWorkspaceConnection WorkspaceConnection;
        protected string DisplayPropertyName;
        protected string ObjectIdPropertyName;

        protected bool IsTypeInvalid;    // True if the type does not have a valid selection
        protected bool IsInstanceInvalid;    // True if the instance does not have a valid selection

        /// <summary>
        /// Non-placeholder rows are the real filters; HasPropertyFilters, HasPropertyFilterErrors
        /// and GetPropertyFilters all skip the placeholder.
        /// </summary>
        private ObservableCollection<PropertyFilterInfoModel> _propertyFilters = new ObservableCollection<PropertyFilterInfoModel>();
        /// <summary>
        /// Guards _propertyInfos, which is rewritten on the queued task and read from other
        /// threads.
        /// </summary>
        private object _propertySync = new object();
        private List<quaraRel.IGraphProperty> _propertyInfos = new List<quaraRel.IGraphProperty>();

        /// <summary>
        /// Serialized filters kept until UpdatePropertyInfosAsync is called with restore enabled.
        /// </summary>
        private string _propertyFiltersText = string.Empty;

        /// <summary>
        /// The handler is attached after the placeholder is added, so that row raises no
        /// CollectionChanged here and its own property changes are never forwarded to this model.
        /// _type stays null until Type is set.
        /// </summary>
        public ConfigurationComponentInfoModel(CIMWorkspaceConnection workspaceConnection)
        {
            WorkspaceConnection = workspaceConnection;
            PropertyFilterInfoModel.AddPlaceholderRow(_propertyFilters);
            _propertyFilters.CollectionChanged += PropertyFilters_CollectionChanged;
        }

        public ConfigurationComponentInfoModel(CIMWorkspaceConnection workspaceConnection, string type)
        {
            WorkspaceConnection = workspaceConnection;
            _type = type;

            PropertyFilterInfoModel.AddPlaceholderRow(_propertyFilters);
            _propertyFilters.CollectionChanged += PropertyFilters_CollectionChanged;
        }

        /// <summary>
        /// Fixed to Entity here, and the setter discards the value; InitializeTypeInfosAsync uses
        /// it to choose entity or relationship properties.
        /// </summary>
        public virtual ItemType ItemType { get => ItemType.Entity; set { } }

        /// <summary>
        /// Setting an Id clears the instance-invalid flag before CheckError re-raises the error
        /// notifications.
        /// </summary>
        public object Id
        {
            get => _id;
            set
            {
                _id = value;
                NotifyPropertyChanged(nameof(Id));
                IsInstanceInvalid = false;
                CheckError();
            }
        }

        public long OId
        {
            get => _oid;
            set
            {
                _oid = value;
                NotifyPropertyChanged(nameof(OId));
            }
        }

        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                NotifyPropertyChanged(nameof(DisplayName));
            }
        }

        public virtual string Description => string.Empty;

        /// <summary>
        /// Changing the type does not reload PropertyInfos; that only happens in
        /// UpdatePropertyInfosAsync, which reads _type.
        /// </summary>
        public string Type
        {
            get => _type;
            set
            {
                _type = value;
                NotifyPropertyChanged(nameof(Type));
                IsTypeInvalid = false;
                CheckError();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Raises no change notification, unlike the other flags.
        /// </summary>
        public bool IsInitialized { get => _isInitialized; set => _isInitialized = value; }

        public bool IsTypeEditing
        {
            get => _isTypeEditing;
            set
            {
                _isTypeEditing = value;
                NotifyPropertyChanged(nameof(IsTypeEditing));
            }
        }

        public bool IsNameEditing
        {
            get => _isNameEditing;
            set
            {
                _isNameEditing = value;
                NotifyPropertyChanged(nameof(IsNameEditing));
            }
        }

        public bool IsTypeEditable
        {
            get => _isTypeEditable;
            set
            {
                _isTypeEditable = value;
                NotifyPropertyChanged(nameof(IsTypeEditable));
            }
        }

        public bool IsNameEditable
        {
            get => _isNameEditable;
            set
            {
                _isNameEditable = value;
                NotifyPropertyChanged(nameof(IsNameEditable));
            }
        }

        /// <summary>
        /// Each mode setter also calls CheckError, so the error members are re-read whenever a mode
        /// changes.
        /// </summary>
        public bool IsInSearchMode
        {
            get => _isInSearchMode;
            set
            {
                _isInSearchMode = value;
                NotifyPropertyChanged(nameof(IsInSearchMode));
                CheckError();
            }
        }

        public bool IsInTypeMode
        {
            get => _isInTypeMode;
            set
            {
                _isInTypeMode = value;
                NotifyPropertyChanged(nameof(IsInTypeMode));
                CheckError();
            }
        }

        public bool IsInInstanceMode
        {
            get => _isInInstanceMode;
            set
            {
                _isInInstanceMode = value;
                NotifyPropertyChanged(nameof(IsInInstanceMode));
                CheckError();
            }
        }

        public bool IsEditingEnabled
        {
            get => _isEditingEnabled;
            set
            {
                _isEditingEnabled = value;
                NotifyPropertyChanged(nameof(IsEditingEnabled));
            }
        }

        public virtual ImageSource DisplayIcon => Utilities.GetImage(@"Entity16");

        public ObservableCollection<PropertyFilterInfoModel> PropertyFilters
        {
            get => _propertyFilters;
            set
            {
                _propertyFilters = value;
                NotifyPropertyChanged(nameof(PropertyFilters));
            }
        }
        /// <summary>
        /// With the placeholder plus two filters the count is 2, so this is true; a list holding
        /// only the placeholder gives false.
        /// </summary>
        public bool HasPropertyFilters => _propertyFilters.Count(pf => !pf.IsPlaceholder) > 0;

        public bool HasPropertyFilterErrors => _propertyFilters.Any(pf => !pf.IsPlaceholder && pf.ShowError);

        public virtual string AllInstancesCaption => string.Empty;

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while a reload clears
        /// and refills the shared list.
        /// </summary>
        public List<quaraRel.IGraphProperty> PropertyInfos
        {
            get
            {
                lock (_propertySync)
                {
                    return _propertyInfos.ToList();
                }
            }
        }

        public virtual bool ShowError => false;

        public virtual string ErrorSummary => string.Empty;

        public virtual string ErrorMessage => string.Empty;

        public virtual bool ShowWarning => false;

        public virtual string WarningSummary => string.Empty;

        /// <summary>
        /// The base version ignores both arguments and only raises the two warning notifications
        /// for subclass overrides to answer.
        /// </summary>
        public virtual void SetWarningState(bool state, string warningMessage)
        {
            NotifyPropertyChanged(nameof(WarningSummary));
            NotifyPropertyChanged(nameof(ShowWarning));
        }

        /// <summary>
        /// Throws, citing the first failing filter's summary, if any real filter shows an error;
        /// otherwise it returns the real filters in list order.
        /// </summary>
        public List<PropertyFilterInfoModel> GetPropertyFilters()
        {
            var properties = _propertyFilters.Where(pf => !pf.IsPlaceholder).ToList();
            if (properties.Any(pf => pf.ShowError))
            {
                // Cannot create PropertyFilterPredicate as some filters are in an error state
                throw new System.Exception("Some property filters are not valid: " + properties.Where(pf => pf.ShowError).Select(pf => pf.ErrorSummary).FirstOrDefault());
            }
            return properties;
        }

        /// <summary>
        /// Only stores the text; parsing waits for UpdatePropertyInfosAsync with restore enabled,
        /// because it needs the loaded property names and types.
        /// </summary>
        public void RestorePropertyFilters(string propertyFiltersText)
        {
            _propertyFiltersText = propertyFiltersText;
        }

        /// <summary>
        /// Reloads property infos, snapshots them as name and type pairs under the lock, and
        /// rebuilds the list only when restore is requested and saved text exists. It then passes
        /// the snapshot to every row, with the inverse of the restore flag, and finally re-raises
        /// the error state.
        /// </summary>
        public async Task UpdatePropertyInfosAsync(bool restorePropertyFilters)
        {
            await InitializeTypeInfosAsync();

            List<System.Tuple<string, esriFieldType>> properties;
            lock (_propertySync)
            {
                properties = _propertyInfos.Select(pi => new System.Tuple<string, esriFieldType>(pi.Name, (esriFieldType)pi.Type)).ToList();
            }
            if (restorePropertyFilters && !string.IsNullOrEmpty(_propertyFiltersText))
            {
                // The list is cleared and the placeholder re-added first, so restored filters join
                // a fresh list exactly as after construction.
                _propertyFilters.Clear();
                PropertyFilterInfoModel.AddPlaceholderRow(_propertyFilters);
                RestorePropertyFilters(properties);
            }

            // Update property names and types in all property filters
            foreach (var pf in _propertyFilters)
                pf.UpdatePropertyInfos(properties, !restorePropertyFilters);

            CheckError();
        }

        /// <summary>
        /// Runs on the queued task and holds the lock across the query, so PropertyInfos readers
        /// wait for the refill. Geometry properties are dropped, and if a query throws the list is
        /// left empty.
        /// </summary>
        private async Task InitializeTypeInfosAsync()
        {
            await QueuedTask.Run(() =>
            {
                lock (_propertySync)
                {
                    _propertyInfos.Clear();
                    List<quaraRel.IGraphProperty> updatedProps = null;
                    if (ItemType == ItemType.Entity)
                        updatedProps = new List<quaraRel.IGraphProperty>(DataModelHelper.GetEntityPropertiesNameAndType(_type, WorkspaceConnection, false).Where(ep => ep.Type != quaraRel.esriFieldType.esriFieldTypeGeometry).ToList());
                    else
                        updatedProps = new List<quaraRel.IGraphProperty>(DataModelHelper.GetRelationshipPropertiesNameAndType(_type, WorkspaceConnection).Where(ep => ep.Type != quaraRel.esriFieldType.esriFieldTypeGeometry).ToList());
                    _propertyInfos.AddRange(updatedProps);
                }
            });
        }

        /// <summary>
        /// Raises the four error-related notifications so bindings re-read the virtual members;
        /// overrides can add their own checks.
        /// </summary>
        protected virtual void CheckError()
        {
            NotifyPropertyChanged(nameof(ShowError));
            NotifyPropertyChanged(nameof(ErrorMessage));
            NotifyPropertyChanged(nameof(ErrorSummary));
            NotifyPropertyChanged(nameof(HasPropertyFilterErrors));
        }

        /// <summary>
        /// Any change, including a reorder, re-validates the whole list and refreshes its
        /// summaries. Rows are subscribed when added and unsubscribed when removed, while a Move
        /// skips that step because the same rows stay in the list.
        /// </summary>
        private void PropertyFilters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PropertyFilterInfoModel.ValidatePropertyFilters(_propertyFilters);
            CheckError();
            NotifyPropertyChanged(nameof(HasPropertyFilters));
            NotifyPropertyChanged(nameof(AllInstancesCaption));

            if (e.Action != NotifyCollectionChangedAction.Move)
            {
                if (e.NewItems != null)
                {
                    foreach (var newItem in e.NewItems.OfType<PropertyFilterInfoModel>())
                        newItem.PropertyChanged += PropertyFilter_PropertyChanged;
                }
                if (e.OldItems != null)
                {
                    foreach (var oldItem in e.OldItems.OfType<PropertyFilterInfoModel>())
                        oldItem.PropertyChanged -= PropertyFilter_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Only ending an edit (the flag going false) or a ShowError change triggers CheckError;
        /// starting an edit or other property changes do not.
        /// </summary>
        private void PropertyFilter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is PropertyFilterInfoModel pf)
            {
                // If any PropertyFilterInfoModel has any of these properties changed then update the state of this parent model
                if ((e.PropertyName == nameof(PropertyFilterInfoModel.IsPropertyEditing) && pf.IsPropertyEditing == false) ||
                    (e.PropertyName == nameof(PropertyFilterInfoModel.IsValueEditing) && pf.IsValueEditing == false) ||
                    (e.PropertyName == nameof(PropertyFilterInfoModel.IsFilterEditing) && pf.IsFilterEditing == false) ||
                    (e.PropertyName == nameof(PropertyFilterInfoModel.ShowError)))
                {
                    CheckError();
                }
            }
        }

        /// <summary>
        /// Parses the saved text against the loaded properties and appends the restored filters to
        /// the current list.
        /// </summary>
        private void RestorePropertyFilters(List<System.Tuple<string, esriFieldType>> properties)
        {
            PropertyFilterInfoModel.TryRestorePropertyFilters(properties, _propertyFiltersText, _propertyFilters);
        }
    }
}
