/*
 * View model for one row of an aggregated relationship result on a details page. It holds the
 * relationship instance, its from and to entities, the direction and the type names. For a new
 * instance it lets the user pick or type relationship and entity type names, marking brand-new
 * types with a trailing '*', and search for a target entity. Type-name setters push each change to
 * Parent, re-select the matching TypeDataHolder from a RelationshipsDetailsPage and start async
 * validation unless IsFinishing is set. Errors are kept per property name and exposed through
 * INotifyDataErrorInfo, so Parent must be assigned before the type-name or entity-type setters
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class AggregatedResultInstance : PropertyChangedBase, System.ComponentModel.INotifyDataErrorInfo, IStyleHelper, ISupportSelection, INewInstanceHelper, ICellEditHelper
	{
		/// <summary>
		/// Registers the two collection instances created by the field initializers with WPF, so
		/// bindings can read them from other threads while holding the matching lock object.
		/// </summary>
		public AggregatedResultInstance()
		{
			System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_availableEntityTypes, _availableEntityTypesLock);
			System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_availableRelationshipTypes, _availableRelationshipTypesLock);
		}

		private DetailsViewPageBase _parent;
		public DetailsViewPageBase Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		/// <summary>
		/// Only rows being created as new instances can be edited in cells.
		/// </summary>
		public bool CanEdit
		{
			get
			{
				if (IsNewInstance)
					return true;
				return false;
			}
		}

		public string FocusedColumnName { get; set; }

		private object _availableRelationshipTypesLock = new object();
		private BulkObservableCollection<TypeDataHolder> _availableRelationshipTypes = new BulkObservableCollection<TypeDataHolder>();

		private object _availableEntityTypesLock = new object();
		public BulkObservableCollection<TypeDataHolder> _availableEntityTypes = new BulkObservableCollection<TypeDataHolder>();

		/// <summary>
		/// When the selected relationship type is new, the name is shown with exactly one trailing
		/// asterisk: "Owns" and "Owns*" both give "Owns*". Trim('*') also strips leading asterisks.
		/// With no selection or an existing type, the stored name is returned as is.
		/// </summary>
		public string NewRelationshipTypeNameFormatted
		{
			get
			{
				if (SelectedRelationshipTypeName != null)
				{
					if (!SelectedRelationshipTypeName.IsNew)
						return _newRelationshipTypeName;
					return _newRelationshipTypeName.Trim('*') + "*";
				}
				return _newRelationshipTypeName;
			}
		}

		/// <summary>
		/// An existing relationship type name takes precedence over the typed new name. Empty is
		/// returned when neither is set.
		/// </summary>
		public string RelationshipTypeNameNewOrExisting
		{
			get
			{
				if (!string.IsNullOrEmpty(RelationshipTypeName))
					return RelationshipTypeName;
				if (!string.IsNullOrEmpty(NewRelationshipTypeNameFormatted))
					return NewRelationshipTypeNameFormatted;
				return string.Empty;
			}
		}

		private string _newRelationshipTypeName;
		public string NewRelationshipTypeName
		{
			get { return _newRelationshipTypeName; }
			// While a new type is selected, the stored name always ends in '*'; a null value
			// becomes "*". After storing, the matching type is re-selected, Parent is told the
			// starred name, and the dependent display properties are refreshed.
			set
			{
				if (_newRelationshipTypeName != value)
				{
					if (SelectedRelationshipTypeName != null && SelectedRelationshipTypeName.IsNew)
					{
						if (value?.EndsWith('*') != true)
							_newRelationshipTypeName = value + "*";
						else
							_newRelationshipTypeName = value;
					}
					else
						_newRelationshipTypeName = value;
					NotifyPropertyChanged(nameof(NewRelationshipTypeName));
					// Clearing the name also clears the selection, which turns
					// HasValidSelectedRelationshipType off.
					if (string.IsNullOrEmpty(_newRelationshipTypeName))
						this.SelectedRelationshipTypeName = null;
					else if (Parent is RelationshipsDetailsPage relPage)
						this.SelectedRelationshipTypeName = relPage.RelationshipTypeNames.FirstOrDefault(prop => prop.Name.Equals(_newRelationshipTypeName.Trim('*')));
					Parent.UpdateRelationshipTypeName(_newRelationshipTypeName);
					NotifyPropertyChanged(nameof(NewRelationshipTypeNameFormatted));
					NotifyPropertyChanged(nameof(RelationshipTypeNameNewOrExisting));
				}
				// Validation runs even when the value did not change, and it is not awaited.
				// IsFinishing suppresses it while the instance is being completed.
				if (!IsFinishing)
					ValidateNewRelationshipTypeNameAsync();
			}
		}

		/// <summary>
		/// Errors are stored under NewRelationshipTypeNameFormatted, the name the view binds to, so
		/// old messages are cleared first. The known type names are null when Parent is not a
		/// RelationshipsDetailsPage. Any result not listed in the switch adds no error.
		/// </summary>
		internal async Task ValidateNewRelationshipTypeNameAsync()
		{
			ClearErrors(nameof(NewRelationshipTypeNameFormatted));
			var relationshipTypes = (Parent as RelationshipsDetailsPage)?.RelationshipTypeNames.Select((o => o.Name)).ToList();

			switch (await Utilities.ValidateTypeNameAsync(Project.Current.ID, Parent.Parent.KnowledgeGraphViewVM.InvestigationCimPath,
				NewRelationshipTypeName, relationshipTypes, Parent.Parent.DataModelDocumentTypeName, Parent.Parent.DataModelHasDocumentTypeName, SelectedRelationshipTypeName?.IsNew ?? false))
			{
				case TypeNameValidationError.EmptyOrWhiteSpaceOrNull:
					AddError(nameof(NewRelationshipTypeNameFormatted),
						Properties.Resources.Validation_RelationshipTypeNameEmpty);
					break;
				case TypeNameValidationError.Invalid:
					AddError(nameof(NewRelationshipTypeNameFormatted), Properties.Resources.Validation_RelationshipTypeInvalid);
					break;
				case TypeNameValidationError.InvalidChars:
					AddError(nameof(NewRelationshipTypeNameFormatted),
						Properties.Resources.Validation_RelationshipTypeInvalidChars);
					break;
				case TypeNameValidationError.TooLong:
					AddError(nameof(NewRelationshipTypeNameFormatted),
						Properties.Resources.Validation_RelationshipTypeNameTooLong);
					break;
				case TypeNameValidationError.TypeDoesNotExist:
					AddError(nameof(NewRelationshipTypeNameFormatted),
						Properties.Resources.Validation_RelationshipTypeNotCreated);
					break;
			}
		}

		public BulkObservableCollection<TypeDataHolder> AvailableRelationshipTypes
		{
			get
			{
				// Each read returns a new copy sorted by Name, so adding to the returned
				// collection does not change the backing list.
				return new BulkObservableCollection<TypeDataHolder>(_availableRelationshipTypes.OrderBy(i => i.Name));
			}

			set
			{
				_availableRelationshipTypes = value;
			}
		}

		public BulkObservableCollection<TypeDataHolder> AvailableEntityTypes
		{
			get
			{
				// The copy is taken under the same lock used by writers and by WPF collection
				// synchronization.
				lock (_availableEntityTypesLock)
				{
					return new BulkObservableCollection<TypeDataHolder>(_availableEntityTypes.OrderBy(i => i.Name));
				}
			}

			set
			{
				_availableEntityTypes = value;
			}
		}

		/// <summary>
		/// The backing list is changed under its lock. The property notification is raised
		/// afterwards so bindings fetch a fresh sorted copy.
		/// </summary>
		public void AddToAvailableEntityTypes(TypeDataHolder newItem)
		{
			lock (_availableEntityTypesLock)
			{
				_availableEntityTypes.Add(newItem);
				_availableEntityTypes.ForceNotification();
			}
			NotifyPropertyChanged(nameof(AvailableEntityTypes));
		}

		internal void UpdateAvailableEntityTypes(TypeDataHolder oldType, TypeDataHolder newType)
		{
			lock (_availableEntityTypesLock)
			{
				// IndexOf uses TypeDataHolder equality. If oldType is not found, nothing is
				// replaced, but the property notification is still raised.
				var updateIndex = _availableEntityTypes.IndexOf(oldType);
				if (updateIndex != -1)
				{
					_availableEntityTypes[updateIndex] = newType;
					_availableEntityTypes.ForceNotification();
				}
			}
			NotifyPropertyChanged(nameof(AvailableEntityTypes));
		}

		public void AddToAvailableRelationshipTypes(TypeDataHolder newItem)
		{
			lock (_availableRelationshipTypesLock)
			{
				_availableRelationshipTypes.Add(newItem);
				_availableRelationshipTypes.ForceNotification();
			}
			NotifyPropertyChanged(nameof(AvailableRelationshipTypes));
		}

		internal void UpdateAvailableRelationshipTypes(TypeDataHolder oldType, TypeDataHolder newType)
		{
			lock (_availableRelationshipTypesLock)
			{
				var updateIndex = _availableRelationshipTypes.IndexOf(oldType);
				if (updateIndex != -1)
				{
					_availableRelationshipTypes[updateIndex] = newType;
					_availableRelationshipTypes.ForceNotification();
				}
			}
			NotifyPropertyChanged(nameof(AvailableRelationshipTypes));
		}

		public string NewEntityTypeNameFormatted
		{
			get
			{
				if (SelectedEntityTypeName != null)
				{
					if (!SelectedEntityTypeName.IsNew)
						return _newEntityTypeName;
					return _newEntityTypeName.Trim('*') + "*";
				}
				return _newEntityTypeName;
			}
		}

		/// <summary>
		/// ToEntity must be non-null here. Its existing type wins over the typed new name, which
		/// already carries the '*' suffix when the type is new.
		/// </summary>
		public string EntityTypeNameNewOrExisting
		{
			get
			{
				if (!string.IsNullOrEmpty(ToEntity.Type))
					return ToEntity.Type;
				if (!string.IsNullOrEmpty(NewEntityTypeName))
					return NewEntityTypeName;
				return string.Empty;
			}
		}

		private string _newEntityTypeName;
		public string NewEntityTypeName
		{
			get { return _newEntityTypeName; }
			// Works like the relationship name setter, except that whitespace-only input also
			// clears the selection. Parent receives the incoming value, not the stored one: typing
			// "Person" for a new type stores "Person*" but passes "Person".
			set
			{
				if (_newEntityTypeName != value)
				{
					if (SelectedEntityTypeName != null && SelectedEntityTypeName.IsNew)
					{
						if (value?.EndsWith('*') != true)
							_newEntityTypeName = value + "*";
						else
							_newEntityTypeName = value;
					}
					else
						_newEntityTypeName = value;
					NotifyPropertyChanged(nameof(NewEntityTypeName));
					if (string.IsNullOrWhiteSpace(_newEntityTypeName))
						this.SelectedEntityTypeName = null;
					else if (Parent is RelationshipsDetailsPage relPage)
						this.SelectedEntityTypeName = relPage.EntityTypeNames.FirstOrDefault(prop => prop.Name.Equals(_newEntityTypeName.Trim('*')));
					Parent.UpdateEntityTypeName(value);
					NotifyPropertyChanged(nameof(NewEntityTypeNameFormatted));
					NotifyPropertyChanged(nameof(EntityTypeNameNewOrExisting));
				}
				if (!IsFinishing)
					ValidateNewEntityTypeNameAsync();
			}
		}

		internal async Task ValidateNewEntityTypeNameAsync()
		{
			ClearErrors(nameof(NewEntityTypeNameFormatted));
			var entityTypesNames = (Parent as RelationshipsDetailsPage)?.EntityTypeNames.Select((o => o.Name)).ToList();
			switch (await Utilities.ValidateTypeNameAsync(Project.Current.ID, Parent.Parent.KnowledgeGraphViewVM.InvestigationCimPath,
				NewEntityTypeName, entityTypesNames, Parent.Parent.DataModelDocumentTypeName, Parent.Parent.DataModelHasDocumentTypeName, SelectedEntityTypeName?.IsNew ?? false))
			{
				case TypeNameValidationError.EmptyOrWhiteSpaceOrNull:
					AddError(nameof(NewEntityTypeNameFormatted), Properties.Resources.Validation_EntityTypeEmpty);
					break;
				case TypeNameValidationError.Invalid:
					AddError(nameof(NewEntityTypeNameFormatted), Properties.Resources.Validation_EntityTypeInvalid);
					break;
				case TypeNameValidationError.InvalidChars:
					AddError(nameof(NewEntityTypeNameFormatted), Properties.Resources.Validation_EntityTypeInvalidChars);
					break;
				case TypeNameValidationError.TooLong:
					AddError(nameof(NewEntityTypeNameFormatted), Properties.Resources.Validation_EntityTypeTooLong);
					break;
				case TypeNameValidationError.TypeDoesNotExist:
					AddError(nameof(NewEntityTypeNameFormatted), Properties.Resources.Validation_EntityTypeNotCreated);
					break;
			}
		}

		private string _newEntitySearchText;
		public string NewEntitySearchText
		{
			get { return _newEntitySearchText; }
			set
			{
				// SetProperty returns true only on a real change, so rewriting the same text does
				// nothing.
				if (SetProperty(ref _newEntitySearchText, value, () => NewEntitySearchText))
				{
					if (string.IsNullOrEmpty(value))
					{
						// Empty text ends searching on the page instead of starting a search.
						if (Parent is RelationshipsDetailsPage relationshipsDetailsPage)
							relationshipsDetailsPage.IsSearching = false;
					}
					else
					{
						// Existing entity types always search. For a new entity type, searchFlag
						// is false right after an entity was selected. In that case the first edit
						// is matched case-insensitively against the current results by display
						// text, and later edits search again because the flag is set below.
						if (!IsNewEntityType || searchFlag)
						{
							Parent.SearchEntities(value);
						}
						else if (Parent is RelationshipsDetailsPage relationshipsDetailsPage && relationshipsDetailsPage.SearchResults.Any())
						{
							SelectedEntity = relationshipsDetailsPage.SearchResults
								.FirstOrDefault(p => p.DisplayExpressionValue.ToLowerInvariant().Equals(_newEntitySearchText.ToLowerInvariant()));
						}
						searchFlag = true;
					}
				}
			}
		}

		private DetailsViewNamedObject _selectedEntity;
		public DetailsViewNamedObject SelectedEntity
		{
			get { return _selectedEntity; }
			set
			{
				// A non-null selection marks the entity as existing and clears searchFlag. Its
				// display text is written to the field directly, so the search text setter's
				// search logic does not run.
				if (SetProperty(ref _selectedEntity, value, () => SelectedEntity))
				{
					if (_selectedEntity is not null)
					{
						IsNewEntity = false;
						searchFlag = false;
						_newEntitySearchText = _selectedEntity.DisplayExpressionValue;
						NotifyPropertyChanged(nameof(NewEntitySearchText));
					}
				}

				// Runs on every assignment, even when the value is unchanged.
				ValidateSelectedEntity();
			}
		}

		/// <summary>
		/// An error is added only when no entity is selected, no new entity is being created and
		/// the instance is not finishing.
		/// </summary>
		internal void ValidateSelectedEntity()
		{
			ClearErrors(nameof(SelectedEntity));
			if (SelectedEntity is null && !IsNewEntity && !IsFinishing)
				AddError(nameof(SelectedEntity), Properties.Resources.Validation_EntityInvalid);
		}

		private TypeDataHolder _selectedRelationshipTypeName;
		public TypeDataHolder SelectedRelationshipTypeName
		{
			get { return _selectedRelationshipTypeName; }
			set
			{
				if (SetProperty(ref _selectedRelationshipTypeName, value, () => SelectedRelationshipTypeName))
				{
					// The validity flag simply mirrors whether a type is selected.
					HasValidSelectedRelationshipType = _selectedRelationshipTypeName is not null;
				}
			}
		}

		/// <summary>
		/// Setting SelectedEntity to null also re-validates it. The search text is reset through
		/// the field so no search or IsSearching change is triggered.
		/// </summary>
		public void ClearEntity()
		{
			SelectedEntity = null;
			_newEntitySearchText = string.Empty;
			NotifyPropertyChanged(nameof(NewEntitySearchText));
		}

		private TypeDataHolder _selectedEntityTypeName;
		public TypeDataHolder SelectedEntityTypeName
		{
			get { return _selectedEntityTypeName; }
			set
			{
				// Changing the entity type resets everything that depends on it: the new-entity
				// flags follow the type's IsNew, the chosen entity and search text are cleared,
				// searchFlag is re-armed and Parent's search results are emptied.
				if (SetProperty(ref _selectedEntityTypeName, value, () => SelectedEntityTypeName))
				{
					HasValidSelectedEntityType = _selectedEntityTypeName is not null;

					if (_selectedEntityTypeName is not null)
					{
						IsNewEntity = IsNewEntityType = _selectedEntityTypeName.IsNew;
					}
					else
					{
						IsNewEntity = IsNewEntityType = false;
					}

					ClearEntity();
					searchFlag = true;
					Parent.ClearEntitySearchResults();
				}
			}
		}

		private bool _isNewEntityType;
		public bool IsNewEntityType { get { return _isNewEntityType; } set { SetProperty(ref _isNewEntityType, value, () => IsNewEntityType); } }

		private bool _canNavigate = true;
		public bool CanNavigate
		{
			get { return _canNavigate; }
			set { SetProperty(ref _canNavigate, value, () => CanNavigate); }
		}

		/// <summary>
		/// Holds the individual relationship, from-entity and to-entity triples aggregated into
		/// this row.
		/// </summary>
		internal List<(DetailsViewNamedObject relationshipInstance, DetailsViewNamedObject fromEntity, DetailsViewNamedObject toEntity)> AggregatedRelationshipInstance;

		private DetailsViewNamedObject _relationshipInstance;
		public DetailsViewNamedObject RelationshipInstance { get { return _relationshipInstance; } set { SetProperty(ref _relationshipInstance, value, () => RelationshipInstance); } }

		private DetailsViewNamedObject _fromEntity;
		public DetailsViewNamedObject FromEntity { get { return _fromEntity; } set { SetProperty(ref _fromEntity, value, () => FromEntity); } }

		private DetailsViewNamedObject _toEntity;
		public DetailsViewNamedObject ToEntity
		{
			get { return _toEntity; }
			set
			{
				// EntityTypeNameNewOrExisting reads ToEntity.Type, so it is refreshed whenever
				// ToEntity changes.
				if (SetProperty(ref _toEntity, value, () => ToEntity))
				{
					NotifyPropertyChanged(nameof(EntityTypeNameNewOrExisting));
				}
			}
		}

		private RelationshipDirection _relationshipDirection;
		public RelationshipDirection RelationshipDirection { get { return _relationshipDirection; } set { SetProperty(ref _relationshipDirection, value, () => RelationshipDirection); } }

		private string _relationshipTypeName;
		public string RelationshipTypeName
		{
			get { return _relationshipTypeName; }
			set
			{
				if (SetProperty(ref _relationshipTypeName, value, () => RelationshipTypeName))
				{
					NotifyPropertyChanged(nameof(RelationshipTypeNameNewOrExisting));
				}
			}
		}

		public bool HasDifferentDirection { get; internal set; }

		private bool _isDirty;
		public bool IsDirty { get { return _isDirty; } set { SetProperty(ref _isDirty, value, () => IsDirty); } }

		private bool _hasValidSelectedEntityType;
		public bool HasValidSelectedEntityType { get { return _hasValidSelectedEntityType; } set { SetProperty(ref _hasValidSelectedEntityType, value, () => HasValidSelectedEntityType); } }

		private bool _hasValidSelectedRelationshipType;
		public bool HasValidSelectedRelationshipType { get { return _hasValidSelectedRelationshipType; } set { SetProperty(ref _hasValidSelectedRelationshipType, value, () => HasValidSelectedRelationshipType); } }

		private bool _isNewInstance;
		public bool IsNewInstance { get { return _isNewInstance; } set { SetProperty(ref _isNewInstance, value, () => IsNewInstance); } }

		private bool _hasFailedCreation;
		public bool HasFailedCreation { get { return _hasFailedCreation; } set { SetProperty(ref _hasFailedCreation, value, () => HasFailedCreation); } }

		private bool _isNewEntity;
		public bool IsNewEntity { get { return _isNewEntity; } set { SetProperty(ref _isNewEntity, value, () => IsNewEntity); } }

		/// <summary>
		/// Starts true, is cleared by selecting an entity and is set again by the next non-empty
		/// search edit or an entity type change.
		/// </summary>
		private bool searchFlag = true;

		/// <summary>
		/// Returns the first message of whichever error entry the dictionary enumerates first, or
		/// null when there are no errors.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				if (!_validationErrors.Any())
					return null;

				var errorsForProperty = _validationErrors.FirstOrDefault().Value;
				return errorsForProperty?.FirstOrDefault();
			}
		}

		/// <summary>
		/// A property counts as having errors only while its key exists. ClearErrors removes the
		/// whole key.
		/// </summary>
		public bool HasErrors => _validationErrors.Count > 0;

		private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

		public event EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;

		private void OnErrorsChanged(string propertyName)
		{
			ErrorsChanged?.Invoke(this, new System.ComponentModel.DataErrorsChangedEventArgs(propertyName));
			NotifyPropertyChanged(nameof(HasErrors));
		}

		/// <summary>
		/// Duplicate messages for the same property are ignored, and ErrorsChanged fires only when
		/// a message is actually added. ErrorMessage is refreshed either way.
		/// </summary>
		internal void AddError(string propertyName, string error)
		{
			if (!_validationErrors.ContainsKey(propertyName))
			{
				_validationErrors[propertyName] = new List<string>();
			}

			if (!_validationErrors[propertyName].Contains(error))
			{
				_validationErrors[propertyName].Add(error);
				OnErrorsChanged(propertyName);
			}

			NotifyPropertyChanged(nameof(ErrorMessage));
		}

		/// <summary>
		/// Removes every message for the property at once. ErrorsChanged fires only if the property
		/// had an entry.
		/// </summary>
		internal void ClearErrors(string propertyName)
		{
			if (_validationErrors.ContainsKey(propertyName))
			{
				_validationErrors.Remove(propertyName);
				OnErrorsChanged(propertyName);
			}

			NotifyPropertyChanged(nameof(ErrorMessage));
		}


		/// <summary>
		/// A null name, which asks for object-level errors, or an unknown name yields an empty
		/// list, never null.
		/// </summary>
		public IEnumerable GetErrors(string propertyName)
		{
			return propertyName is not null && _validationErrors.ContainsKey(propertyName) ? (IEnumerable)_validationErrors[propertyName] : new List<string>();
		}

		/// <summary>
		/// While true, validation of the type names and of the selected entity is skipped.
		/// </summary>
		public bool IsFinishing { get; internal set; }

		private bool _isSelected;
		public bool IsSelected
		{
			get { return _isSelected; }
			set { SetProperty(ref _isSelected, value, () => IsSelected); }
		}
		/// <summary>
		/// The instance itself is its selection key, so selection matches by this object's
		/// identity.
		/// </summary>
		public object Key => this;

		/// <summary>
		/// Clears only the lifecycle flags. Selections, typed names and stored validation errors
		/// stay as they are.
		/// </summary>
		internal void Reset()
		{
			IsFinishing = false;
			IsNewInstance = false;
			IsDirty = false;
		}
	}
}
