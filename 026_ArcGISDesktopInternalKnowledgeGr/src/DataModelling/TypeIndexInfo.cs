using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
	/// <summary>
	/// An index definition of an entity or relationship type. State and edits fan out to aggregated
	/// indexes, which mirror their system-maintained parent index.
	/// </summary>
	public class TypeIndexInfo : PropertyChangedBase, IEquatable<TypeIndexInfo>, ISupportCreationStates, ISupportNameInfo
	{
		#region Events

		// ReSharper disable once MemberCanBePrivate.Global
		public event Action<object, TypeIndexChangedEventArgs> TypeIndexChanged;

		#endregion

		#region Members

		private string _name;
		private bool _isUnique;
		private bool _isAscending = true;
		private List<string> _fields = new List<string>();
		private bool _isNew;
		private bool _isDeleted;
		private bool _isModified;
		private bool _wasModified;
		private bool _isNameEditing;
		private bool _isSystemMaintained;
		private bool _canEditName;
		private bool _canEditIsUnique;
		private bool _canEditIsAscending;
		private bool _canEditFields;
		private bool _showError;
		private string _errorMessage = string.Empty;
		private ISupportTypeIndexes _parent;
		private bool _serviceSupportsDescendingIndexes = true;
		private bool _serviceSupportsRelationshipIndexes = true;
		private bool _serviceSupportsRelationshipUniqueConstraints = true;
		private bool _skipAggregatedIndexes;
		private List<TypeIndexInfo> _aggregatedIndexes = new List<TypeIndexInfo>();

		#endregion

		#region Properties

		public string Name
		{
			get { return _name; }
			set
			{
				string oldValue = _name;
				string newValue = value;
				_name = value;
				CheckError();
				// Captured after the field is set but before NotifyPropertyChanged. For IsUnique,
				// IsAscending and Fields, the notify can set IsModified to true, and listeners
				// need the state from before the edit to restore it.
				bool isModifiedOldValue = _isModified;
				NotifyPropertyChanged("Name");
				NotifyPropertyChanged("NameFormatted");
				List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)> changedIndexes =
					new List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)>();
				changedIndexes.Add((this, nameof(Name), isModifiedOldValue, oldValue, newValue));
				foreach (TypeIndexInfo aggregatedIndex in _aggregatedIndexes)
				{
					// Aggregated indexes always take over the name of their parent system-maintained index. But they do not take over other changes, such as the uniqueness or the field selection.
					aggregatedIndex.Name = _name;
					// Each aggregated entry reports the parent's old and new values and the
					// parent's prior IsModified, not its own.
					changedIndexes.Add((aggregatedIndex, nameof(Name), isModifiedOldValue, oldValue, newValue));
				}
				// The event fires only on an actual change, but aggregated indexes are still
				// assigned and validated on every set.
				if (oldValue != newValue)
				{
					OnTypeIndexChanged(changedIndexes);
				}
			}
		}

		public string NameFormatted
		{
			// New indexes are shown with a leading "*", for example "idx" becomes "*idx".
			get { return _isNew ? "*" + _name : _name; }
		}

		public string DetailedNameFormatted
		{
			get
			{
				return NameFormatted;
			}
		}

		public bool IsUnique
		{
			get { return _isUnique; }
			set
			{
				bool oldValue = _isUnique;
				bool newValue = value;
				_isUnique = value;
				CheckError();
				bool isModifiedOldValue = _isModified;
				NotifyPropertyChanged("IsUnique");
				List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)> changedIndexes =
					new List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)>();
				changedIndexes.Add((this, nameof(IsUnique), isModifiedOldValue, oldValue, newValue));
				foreach (TypeIndexInfo aggregatedIndex in _aggregatedIndexes)
				{
					// Aggregated indexes always take over the uniqueness of their parent system-maintained index.
					aggregatedIndex.IsUnique = _isUnique;
					changedIndexes.Add((aggregatedIndex, nameof(IsUnique), isModifiedOldValue, oldValue, newValue));
				}
				if (oldValue != newValue)
				{
					OnTypeIndexChanged(changedIndexes);
				}
			}
		}

		public bool IsAscending
		{
			get { return _isAscending; }
			set
			{
				bool oldValue = _isAscending;
				bool newValue = value;
				_isAscending = value;
				CheckError();
				bool isModifiedOldValue = _isModified;
				NotifyPropertyChanged("IsAscending");
				List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)> changedIndexes =
					new List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)>();
				changedIndexes.Add((this, nameof(IsAscending), isModifiedOldValue, oldValue, newValue));
				foreach (TypeIndexInfo aggregatedIndex in _aggregatedIndexes)
				{
					// Aggregated indexes always take over the ascending/descending sort-property of their parent system-maintained index.
					aggregatedIndex.IsAscending = _isAscending;
					changedIndexes.Add((aggregatedIndex, nameof(IsAscending), isModifiedOldValue, oldValue, newValue));
				}
				if (oldValue != newValue)
				{
					OnTypeIndexChanged(changedIndexes);
				}
			}
		}

		public List<string> Fields
		{
			get { return _fields; }
			set
			{
				List<string> oldValue = _fields;
				List<string> newValue = value;
				_fields = value;
				CheckError();
				bool isModifiedOldValue = _isModified;
				NotifyPropertyChanged("Fields");
				NotifyPropertyChanged("FieldsFormatted");
				List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)> changedIndexes =
					new List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)>();
				changedIndexes.Add((this, nameof(Fields), isModifiedOldValue, oldValue, newValue));
				foreach (TypeIndexInfo aggregatedIndex in _aggregatedIndexes)
				{
					// Aggregated indexes always take over the field selection of their parent system-maintained index.
					aggregatedIndex.Fields = _fields;
					changedIndexes.Add((aggregatedIndex, nameof(Fields), isModifiedOldValue, oldValue, newValue));
				}
				// Compares list references, so assigning the same list instance again raises no
				// event.
				if (!Equals(oldValue, newValue))
				{
					OnTypeIndexChanged(changedIndexes);
				}
			}
		}

		public string FieldsFormatted
		{
			// Joins with commas, for example ["a","b"] becomes "a,b". Equals and the system-field
			// check compare this string.
			get { return String.Join(',', _fields); }
		}

		/// <summary>
		/// Gets or sets a value indicating if this index is new.
		/// </summary>
		public bool IsNew
		{
			get { return _isNew; }
			set
			{
				_isNew = value;
				NotifyPropertyChanged("IsNew");
				NotifyPropertyChanged("NameFormatted");
				foreach (TypeIndexInfo aggregatedIndex in _aggregatedIndexes)
				{
					// Aggregated indexes always take over the creation-state of their parent system-maintained index.
					aggregatedIndex.IsNew = _isNew;
				}
				// The name stays editable only for new, user-defined indexes. Uniqueness, sort
				// order and fields stay editable for any user-defined index, new or existing.
				CanEditName = !_isSystemMaintained && _isNew;
				CanEditIsUnique = !_isSystemMaintained;
				CanEditIsAscending = !_isSystemMaintained;
				CanEditFields = !_isSystemMaintained;
				// A new index is never also modified. Setting IsNew to false leaves IsModified as
				// it was.
				if (_isNew)
				{
					IsModified = false;
				}
				if (_parent != null && _isNew && !_parent.IsNew && !_parent.IsDeleted)
				{
					_parent.IsModified = true;
				}
				CheckError();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if this index is scheduled to be deleted.
		/// </summary>
		public bool IsDeleted
		{
			get { return _isDeleted; }
			set
			{
				_isDeleted = value;
				NotifyPropertyChanged("IsDeleted");
				if (!_skipAggregatedIndexes)
				{
					// Also update the deletion state for all aggregated indexes. Use a copy of the aggregated index list because it may be cleared while iterating.
					foreach (TypeIndexInfo aggregatedIndex in _aggregatedIndexes.ToList())
					{
						// Aggregated indexes always take over the deletion-state of their parent system-maintained index.
						aggregatedIndex.IsDeleted = value;
					}
				}
				// Removing a new index from its parent drops it from duplicate-name and
				// duplicate-field checks. Clearing the aggregated list afterwards is why the loop
				// above iterates over a copy.
				if (_isDeleted && _isNew)
				{
					// Remove index from its parent if it is new. If it was not new, it needs to be kept until the deletion is persisted.
					_parent?.Indexes.Remove(this);
					ClearAggregatedIndexes();
				}
				if (_isDeleted)
				{
					// Read before the reset below. The IsModified setter clears _wasModified, so
					// the saved state is written back only after that call.
					bool wasModified = IsModified;
					IsModified = false; // Deleted indexes are not marked as modified; the previous state is restored when the deletion is undone.
					_wasModified = wasModified;
				}
				else
				{
					// Undeleting restores the modification state saved when the index was deleted.
					// If it was never saved, _wasModified is false.
					IsModified = _wasModified;
				}
				// Deleting an index of an existing, live parent marks that parent as modified.
				// Parents that are new or deleted are left alone.
				if (_parent != null && _isDeleted && !_parent.IsNew && !_parent.IsDeleted)
				{
					_parent.IsModified = true;
				}
				CheckError();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if this index has been modified.
		/// </summary>
		public bool IsModified
		{
			get { return _isModified; }
			set
			{
				_isModified = value;
				NotifyPropertyChanged("IsModified");
				// Any explicit set discards a saved pre-deletion state, so a later undelete
				// restores the value set here rather than an older one.
				_wasModified = false;
				foreach (TypeIndexInfo aggregatedIndex in _aggregatedIndexes)
				{
					// Aggregated indexes always take over the modification-state of their parent system-maintained index.
					aggregatedIndex.IsModified = value;
				}
				// Modification only propagates upward. Setting false never clears the parent's
				// flag.
				if (_parent != null && _isModified && !_parent.IsNew && !_parent.IsDeleted)
				{
					_parent.IsModified = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if this index is system-maintained.
		/// </summary>
		public bool IsSystemMaintained
		{
			get { return _isSystemMaintained; }
			set
			{
				_isSystemMaintained = value;
				NotifyPropertyChanged(nameof(IsSystemMaintained));
				foreach (TypeIndexInfo aggregatedIndex in _aggregatedIndexes)
				{
					// Aggregated indexes always take over the maintenance-state of their parent system-maintained index.
					aggregatedIndex.IsSystemMaintained = _isSystemMaintained;
				}
				CanEditName = !_isSystemMaintained && _isNew;
				CanEditIsUnique = !_isSystemMaintained;
				CanEditIsAscending = !_isSystemMaintained;
				CanEditFields = !_isSystemMaintained;
				CheckError();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the name of this index is currently being edited.
		/// </summary>
		public bool IsNameEditing
		{
			get { return _isNameEditing; }
			set
			{
				_isNameEditing = value;
				NotifyPropertyChanged("IsNameEditing");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the name of this index can be edited.
		/// </summary>
		public bool CanEditName
		{
			get { return _canEditName; }
			set
			{
				_canEditName = value;
				NotifyPropertyChanged("CanEditName");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the uniqueness of this index can be edited.
		/// </summary>
		public bool CanEditIsUnique
		{
			get { return _canEditIsUnique; }
			set
			{
				_canEditIsUnique = value;
				NotifyPropertyChanged(nameof(CanEditIsUnique));
			}
		}

		/// <summary>
		///  Gets or sets a value indicating whether the sort order of this index can be edited.
		/// </summary>
		public bool CanEditIsAscending
		{
			get { return _canEditIsAscending; }
			set
			{
				_canEditIsAscending = value;
				NotifyPropertyChanged(nameof(CanEditIsAscending));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the index field selection can be edited.
		/// </summary>
		public bool CanEditFields
		{
			get { return _canEditFields; }
			set
			{
				_canEditFields = value;
				NotifyPropertyChanged("CanEditFields");
			}
		}

		/// <summary>
		/// Gets or sets the parent this index belongs to.
		/// </summary>
		public ISupportTypeIndexes Parent
		{
			get { return _parent; }
			set
			{
				_parent = value;
				NotifyPropertyChanged(nameof(Parent));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the service this index belongs to supports descending indexes.
		/// </summary>
		public bool ServiceSupportsDescendingIndexes
		{
			get { return _serviceSupportsDescendingIndexes; }
			set
			{
				_serviceSupportsDescendingIndexes = value;
				NotifyPropertyChanged(nameof(ServiceSupportsDescendingIndexes));
				CheckError();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the service this index belongs to supports indexes on relationships.
		/// </summary>
		public bool ServiceSupportsRelationshipIndexes
		{
			get { return _serviceSupportsRelationshipIndexes; }
			set
			{
				_serviceSupportsRelationshipIndexes = value;
				NotifyPropertyChanged(nameof(ServiceSupportsRelationshipIndexes));
				CheckError();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the service this index belongs to supports unique constraints on relationships.
		/// </summary>
		public bool ServiceSupportsRelationshipUniqueConstraints
		{
			get { return _serviceSupportsRelationshipUniqueConstraints; }
			set
			{
				_serviceSupportsRelationshipUniqueConstraints = value;
				NotifyPropertyChanged(nameof(ServiceSupportsRelationshipUniqueConstraints));
				CheckError();
			}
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
		}

		public bool HasAggregatedIndexes
		{
			get { return _aggregatedIndexes.Count > 0; }
		}

		/// <summary>
		/// Gets a value indicating if this index is built on <see cref="KnowledgeGraphConstants.DefaultSpatialPropertyName"/> or on <see cref="KnowledgeGraphConstants.DefaultSpatialPropertyNameFileKnowledgeGraph"/>.
		/// </summary>
		public bool IsGeometryIndex
		{
			get
			{
				// True only for system-maintained indexes whose name contains either default
				// spatial property name.
				return _isSystemMaintained && (_name.Contains(KnowledgeGraphConstants.DefaultSpatialPropertyName) || _name.Contains(KnowledgeGraphConstants.DefaultSpatialPropertyNameFileKnowledgeGraph));
			}
		}

		#endregion

		#region Construction

		public TypeIndexInfo()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Checks whether every aggregated index matches the specified <paramref name="predicate"/>.
		/// </summary>
		/// <param name="predicate"></param>
		/// <returns></returns>
		public bool QueryAllAggregatedIndexes(Predicate<TypeIndexInfo> predicate)
		{
			// Returns true when there are no aggregated indexes.
			return _aggregatedIndexes.All(prop => predicate.Invoke(prop));
		}

		/// <summary>
		/// Adds additional indexes aggregated into this index.
		/// </summary>
		/// <param name="aggregatedIndexes"></param>
		public void AddAggregatedIndexes(List<TypeIndexInfo> aggregatedIndexes)
		{
			_aggregatedIndexes.AddRange(aggregatedIndexes);
		}

		/// <summary>
		/// Clears all aggregated indexes.
		/// </summary>
		public void ClearAggregatedIndexes()
		{
			_aggregatedIndexes.Clear();
		}

		/// <summary>
		/// Checks if the specified index is aggregated in this index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public bool ContainsAggregatedIndex(TypeIndexInfo index)
		{
			return _aggregatedIndexes.Contains(index);
		}

		/// <summary>
		/// Gets the aggregated indexes of this index.
		/// </summary>
		/// <returns></returns>
		public List<TypeIndexInfo> GetAggregatedIndexes()
		{
			// Returns a copy, so callers cannot change the internal list.
			return _aggregatedIndexes.ToList();
		}

		/// <summary>
		/// Sets the index deletion state.
		/// </summary>
		/// <param name="newDeletionState">The new deletion state.</param>
		/// <param name="includeAggregatedIndexes">Whether the deletion state is also applied to the aggregated indexes.</param>
		public void SetDeletionState(bool newDeletionState, bool includeAggregatedIndexes)
		{
			if (!includeAggregatedIndexes)
			{
				// Reset right after the assignment, so the skip applies to this one IsDeleted call
				// only.
				_skipAggregatedIndexes = true;
			}
			IsDeleted = newDeletionState;
			_skipAggregatedIndexes = false;
		}

		/// <summary>
		/// Parent, IsSystemMaintained and the aggregated indexes are not copied, so the clone is
		/// validated without parent-based checks. Fields shares the same list instance. Initializer
		/// order matters: IsNew before IsModified lets the copied IsModified win over the reset
		/// done by IsNew.
		/// </summary>
		public TypeIndexInfo Clone()
		{
			return new TypeIndexInfo
			{
				Name = _name,
				IsUnique = _isUnique,
				IsAscending = _isAscending,
				Fields = _fields,
				IsNew = _isNew,
				IsDeleted = _isDeleted,
				IsModified = _isModified,
				ServiceSupportsDescendingIndexes = _serviceSupportsDescendingIndexes,
				ServiceSupportsRelationshipIndexes = _serviceSupportsRelationshipIndexes,
				ServiceSupportsRelationshipUniqueConstraints = _serviceSupportsRelationshipUniqueConstraints
			};
		}

		public bool Equals(TypeIndexInfo other)
		{
			bool isEqual = false;
			if (other != null)
			{
				// Unlike HasSameData, this also compares system maintenance and the edit
				// permissions. Names compare case-insensitively, and fields compare as the joined
				// string, so order counts: ["a","b"] differs from ["b","a"].
				isEqual = String.Equals(_name, other.Name, StringComparison.CurrentCultureIgnoreCase) &&
						  _isSystemMaintained == other.IsSystemMaintained &&
						  _isUnique == other.IsUnique &&
						  _isAscending == other.IsAscending &&
						  FieldsFormatted == other.FieldsFormatted &&
						  _canEditIsUnique == other.CanEditIsUnique &&
						  _canEditIsAscending == other.CanEditIsAscending &&
						  _canEditFields == other.CanEditFields;
			}
			return isEqual;
		}

		/// <summary>
		/// Compares only the persisted definition: name (case-insensitive), uniqueness, sort order
		/// and the ordered field list.
		/// </summary>
		public bool HasSameData(TypeIndexInfo other)
		{
			bool isEqual = false;
			if (other != null)
			{
				isEqual = String.Equals(_name, other.Name, StringComparison.CurrentCultureIgnoreCase) &&
						  _isUnique == other.IsUnique &&
						  _isAscending == other.IsAscending &&
						  FieldsFormatted == other.FieldsFormatted;
			}
			return isEqual;
		}

		/// <summary>
		/// Revalidates the current index info.
		/// </summary>
		public void Validate()
		{
			CheckError();
		}

		/// <summary>
		/// Sets a single property value without forwarding it to the aggregated indexes and optionally sets the modification state.
		/// </summary>
		/// <param name="propertyValueInfo">The property name, the new value and the optional modification state.</param>
		public void SetPropertyValue((string PropertyName, object Value, bool? IsModified) propertyValueInfo)
		{
			switch (propertyValueInfo.PropertyName)
			{
				case nameof(Name):
					_name = (string)propertyValueInfo.Value;
					NotifyPropertyChanged("Name");
					NotifyPropertyChanged("NameFormatted");
					break;
				case nameof(IsUnique):
					_isUnique = (bool)propertyValueInfo.Value;
					NotifyPropertyChanged("IsUnique");
					break;
				case nameof(IsAscending):
					_isAscending = (bool)propertyValueInfo.Value;
					NotifyPropertyChanged("IsAscending");
					break;
				case nameof(Fields):
					_fields = (List<string>)propertyValueInfo.Value;
					NotifyPropertyChanged("Fields");
					NotifyPropertyChanged("FieldsFormatted");
					break;
			}
			if (propertyValueInfo.IsModified.HasValue)
			{
				IsModified = propertyValueInfo.IsModified.Value;
			}
			CheckError();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Checks run in order and only the first failing rule is shown. The message is cleared
		/// whenever ShowError is false.
		/// </summary>
		private async void CheckError()
		{
			string checkedName = _name;
			// Deleted indexes that already exist are exempt from validation. New deleted ones are
			// still checked.
			if ((!_isNew && _isDeleted))
			{
				// Don't bother checking deleted indexes.
				_errorMessage = string.Empty;
				ShowError = false;
			}
			else if (String.IsNullOrEmpty(_name))
			{
				_errorMessage = Resources.DataModel_IndexNameEmptyErrorMessage;
				ShowError = true;
			}
			else if (await Utilities.ValidateIsSqlKeywordAsync(checkedName))
			{
				// A result for a former name is dropped; the check for the current name sets the error.
				if (checkedName != _name)
					return;
				_errorMessage = Resources.DataModel_NameKeywordWarning;
				ShowError = true;
			}
			else if (Utilities.ValidateTypeName(_name, 31) && !_isSystemMaintained)
			{
				// System-maintained index names are exempted from the name check because they are known to be legit.
				_errorMessage = Resources.Validation_PropertyInvalidName;
				ShowError = true;
			}
			else if (_parent != null && _parent.Indexes.Any(idx => !ReferenceEquals(idx, this) && String.Equals(idx.Name, _name, StringComparison.CurrentCultureIgnoreCase)))
			{
				_errorMessage = Resources.DataModel_IndexNameAlreadyExistsErrorMessage;
				ShowError = true;
			}
			else if (_fields == null || _fields.Count == 0)
			{
				_errorMessage = Resources.DataModel_IndexPropertiesMissingErrorMessage;
				ShowError = true;
			}
			else if (!_isSystemMaintained && !_isAscending && !_serviceSupportsDescendingIndexes)
			{
				_errorMessage = Resources.DataModel_DescendingIndexesNotSupportedErrorMessage;
				ShowError = true;
			}
			else if (_parent != null && !_isSystemMaintained && !HasEntityParent && !_serviceSupportsRelationshipIndexes)
			{
				_errorMessage = Resources.DataModel_RelationshipIndexesNotSupportedErrorMessage;
				ShowError = true;
			}
			else if (_parent != null && !_isSystemMaintained && !HasEntityParent && _isUnique && !_serviceSupportsRelationshipUniqueConstraints)
			{
				_errorMessage = Resources.DataModel_RelationshipUniqueConstraintsNotSupportedErrorMessage;
				ShowError = true;
			}
			else if (UsesInvalidSystemFields)
			{
				_errorMessage = Resources.DataModel_IndexSystemPropertyErrorMessage;
				ShowError = true;
			}
			else if (UsesInvalidProperties)
			{
				_errorMessage = Resources.DataModel_IndexPropertiesNotExistingErrorMessage;
				ShowError = true;
			}
			else if (HasDuplicatePropertyConfiguration)
			{
				_errorMessage = Resources.DataModel_IndexDuplicatePropertiesErrorMessage;
				ShowError = true;
			}
			else
			{
				_errorMessage = string.Empty;
				ShowError = false;
			}
			NotifyPropertyChanged("ErrorMessage");
		}

		/// <summary>
		/// Listeners get every affected index with its old state, so they can roll back a change
		/// they reject. The list always starts with this index, followed by one entry per
		/// aggregated index.
		/// </summary>
		private void OnTypeIndexChanged(List<(TypeIndexInfo ChangedIndex, string ChangedProperty, bool IsModifiedOldValue, object OldValue, object NewValue)> changedIndexes)
		{
			// Forward changes to listeners to allow for correction if a change is found to be invalid and needs to be rolled back.
			if (TypeIndexChanged != null)
			{
				TypeIndexChangedEventArgs e = new TypeIndexChangedEventArgs
				{
					ChangedIndexes = changedIndexes
				};
				TypeIndexChanged(this, e);
			}
		}

		#endregion

		#region Override methods

		/// <summary>
		/// This override is the only place where edits to an existing index flip IsModified. Every
		/// path that sets IsUnique, IsAscending or Fields through NotifyPropertyChanged, including
		/// SetPropertyValue, marks a non-new index as modified as a side effect.
		/// </summary>
		protected override void NotifyPropertyChanged(string name)
		{
			base.NotifyPropertyChanged(name);

			// Name is not in this list, so renaming never marks the index as modified. Only
			// existing (non-new) indexes are marked, because new ones are persisted whole anyway.
			bool isModified = !_isNew && (name == nameof(IsUnique) || name == nameof(IsAscending) || name == nameof(Fields));
			if (isModified)
			{
				// Changes to the uniqueness, sort order or fields of an existing index mark it as modified.
				IsModified = true;
			}
		}

		#endregion

		#region Additional properties

		private bool HasEntityParent
		{
			get { return _parent is EntityTypeInfo; }
		}

		private bool UsesInvalidSystemFields
		{
			get
			{
				// Null when there is no parent, which turns the whole check off.
				List<string> restrictedPropertyNames = _parent?.Indexes
					.Where(ti => ti.IsSystemMaintained && (ti.Fields.Count == 1)) // Find single-field system-maintained indexes whose fields are reserved.
					.Select(ti => ti.FieldsFormatted)
					.ToList();

				return !_isSystemMaintained					// Only check user-defined indexes. They must not match the field values of system-maintained indexes.
				       && restrictedPropertyNames != null	// Only check when the index belongs to a parent.
				       && _fields.Any(fld => restrictedPropertyNames.Contains(fld, StringComparer.CurrentCultureIgnoreCase))
				       && _fields.Count == 1;       // Compound indexes are allowed.
			}
		}

		private bool UsesInvalidProperties
		{
			get
			{
				bool usesInvalidProperties = false;
				// Every field must name a non-deleted property of the parent, ignoring case.
				// Parents without properties are not checked.
				if (_parent is ISupportTypeProperties typeProperties)
				{
					usesInvalidProperties = !_fields.All(fld => typeProperties.Properties
						.Any(prop => String.Equals(prop.Name, fld, StringComparison.CurrentCultureIgnoreCase) && !prop.IsDeleted));
				}
				return usesInvalidProperties;
			}
		}

		private bool HasDuplicatePropertyConfiguration
		{
			get
			{
				bool hasDuplicatePropertyConfiguration = false;
				if (_parent != null)
				{
					hasDuplicatePropertyConfiguration = _parent.Indexes
						.Where(idx => !ReferenceEquals(idx, this))
						.ToList()
						.Any(idx =>
						{
							// Both lists are sorted first, so field order is ignored. ["b","a"]
							// duplicates ["A","B"] when uniqueness and sort order also match.
							IOrderedEnumerable<string> fieldsThatAreInSameOrder = idx.Fields.OrderBy(f => f);
							IOrderedEnumerable<string> testFieldsInOrder = _fields.OrderBy(f => f);

							return fieldsThatAreInSameOrder.SequenceEqual(testFieldsInOrder, StringComparer.CurrentCultureIgnoreCase) &&
								   idx.IsAscending == _isAscending &&
								   idx.IsUnique == _isUnique;
						});
				}
				return hasDuplicatePropertyConfiguration;
			}
		}

		#endregion
	}
}
