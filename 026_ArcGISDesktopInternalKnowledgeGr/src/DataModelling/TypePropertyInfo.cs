/*
 * Holds one property definition of an entity or relationship type, with its settings, its creation
 * state flags, its edit permissions and its validation error. Every setting setter goes through
 * SetSetting, which stores the value, revalidates, notifies bindings, copies the value to each
 * aggregated property, marks an existing property modified and raises TypePropertyChanged. The
 * IsNew, IsDeleted and IsModified flags cascade to the aggregated properties and mark an existing,
 * undeleted parent as modified. SetPropertyValue is the undo and redo path: it writes the field
 * directly, with no cascade and no event. CheckError picks the single error message shown for the
 * current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
	/// <summary>
	/// A property definition of an entity or relationship type. Its edits are reported with their
	/// old values (so they can be undone) and fan out to the aggregated properties, which mirror
	/// their system-maintained parent property.
	/// </summary>
	public partial class TypePropertyInfo : PropertyChangedBase, ISupportCreationStates, ISupportNameInfo, ISupportErrorInfo
	{
		#region Events

		/// <summary>
		/// Raised only when a setting's value actually changes, with one entry for this property
		/// plus one per aggregated property; every entry carries this property's old value and
		/// modification state.
		/// </summary>
		public event Action<object, TypePropertyChangedEventArgs> TypePropertyChanged;

		#endregion

		#region Members

		/// <summary>
		/// Checked case-insensitively by CheckError unless the property is system-maintained; never
		/// null after construction.
		/// </summary>
		private readonly List<string> _systemReservedPropertyNames;
		/// <summary>
		/// An empty list places no restriction, because CheckError only tests the geometry type
		/// when the list has entries.
		/// </summary>
		private readonly List<SupportedMitaDorType> _supportedGeometryTypes;
		private string _name;
		private string _aliasName;
		private SupportedEsriFieldType _fieldType = SupportedEsriFieldType.String;
		private SupportedMitaDorType _geometryType = SupportedMitaDorType.None;
		private bool _isNullable = true;
		private bool _editable = true;
		private bool _defaultVisibility = true;
		private object _defaultValue;
		private bool _isNew;
		private bool _isDeleted;
		private bool _isModified;
		/// <summary>
		/// The modification state saved when the property is deleted, so that undeleting it brings
		/// the state back.
		/// </summary>
		private bool _wasModified;
		private bool _isNameEditing;
		private bool _isSystemMaintained;
		private bool _canEditName = true;
		private bool _canEditFieldType = true;
		private bool _canEditAliasName = true;
		private bool _canEditDefaultVisibility = true;
		private bool _canEditNullability = true;
		private bool _canEditEditability = true;
		private bool _canEditDefaultValue = true;
		private bool _showError;
		private string _errorMessage = string.Empty;
		private ISupportTypeProperties _parent;
		/// <summary>
		/// Set only for the length of SetDeletionState, to stop IsDeleted from cascading.
		/// </summary>
		private bool _skipAggregatedProperties;
		/// <summary>
		/// Every setting and state flag written here is copied to these properties.
		/// </summary>
		private List<TypePropertyInfo> _aggregatedProperties = new List<TypePropertyInfo>();

		#endregion

		#region Construction

		/// <summary>
		/// Null lists become empty ones, so the Contains and Count calls in CheckError need no null
		/// checks.
		/// </summary>
		public TypePropertyInfo(List<string> systemReservedPropertyNames, List<SupportedMitaDorType> supportedGeometryTypes)
		{
			_systemReservedPropertyNames = systemReservedPropertyNames ?? new List<string>();
			_supportedGeometryTypes = supportedGeometryTypes ?? new List<SupportedMitaDorType>();
		}

		#endregion

		#region Properties

		public string Name
		{
			get { return _name; }
			// Each setter passes a lambda so that an aggregated property gets the value through
			// its own setter, which validates it, passes it on to its own aggregated properties
			// and raises its own event.
			set { SetSetting(nameof(Name), ref _name, value, p => p.Name = value); }
		}

		public string NameFormatted
		{
			// New properties are shown with a leading star, for example "*Owner"; renames and
			// IsNew changes both notify this property.
			get { return _isNew ? "*" + _name : _name; }
		}

		public string DetailedNameFormatted
		{
			get { return NameFormatted; }
		}

		public string AliasName
		{
			get { return _aliasName; }
			set { SetSetting(nameof(AliasName), ref _aliasName, value, p => p.AliasName = value); }
		}

		public SupportedEsriFieldType FieldType
		{
			get { return _fieldType; }
			set { SetSetting(nameof(FieldType), ref _fieldType, value, p => p.FieldType = value); }
		}

		public SupportedMitaDorType GeometryType
		{
			get { return _geometryType; }
			set { SetSetting(nameof(GeometryType), ref _geometryType, value, p => p.GeometryType = value); }
		}

		public bool IsNullable
		{
			get { return _isNullable; }
			set { SetSetting(nameof(IsNullable), ref _isNullable, value, p => p.IsNullable = value); }
		}

		public bool Editable
		{
			get { return _editable; }
			set { SetSetting(nameof(Editable), ref _editable, value, p => p.Editable = value); }
		}

		public bool DefaultVisibility
		{
			get { return _defaultVisibility; }
			set { SetSetting(nameof(DefaultVisibility), ref _defaultVisibility, value, p => p.DefaultVisibility = value); }
		}

		public object DefaultValue
		{
			get { return _defaultValue; }
			set { SetSetting(nameof(DefaultValue), ref _defaultValue, value, p => p.DefaultValue = value); }
		}

		/// <summary>
		/// True for the shape property of a spatial type.
		/// </summary>
		public bool IsGeometryProperty
		{
			get { return _fieldType == SupportedEsriFieldType.eSupportedFieldTypeGeometry; }
		}

		public bool IsNew
		{
			get { return _isNew; }
			set
			{
				_isNew = value;
				NotifyPropertyChanged("IsNew");
				NotifyPropertyChanged("NameFormatted");
				foreach (TypePropertyInfo aggregatedProperty in _aggregatedProperties)
				{
					aggregatedProperty.IsNew = _isNew;
				}
				// Name and field type stay editable only while the property is new and not
				// system-maintained.
				UpdateEditability();
				// A new property is never also modified.
				if (_isNew)
				{
					IsModified = false;
				}
				// A new or deleted parent is left alone, since its own state already covers this
				// change.
				if (_parent != null && _isNew && !_parent.IsNew && !_parent.IsDeleted)
				{
					_parent.IsModified = true;
				}
				CheckError();
			}
		}

		public bool IsDeleted
		{
			get { return _isDeleted; }
			set
			{
				_isDeleted = value;
				NotifyPropertyChanged("IsDeleted");
				if (!_skipAggregatedProperties)
				{
					// A copy, because removing a new property clears the aggregated list.
					foreach (TypePropertyInfo aggregatedProperty in _aggregatedProperties.ToList())
					{
						// Cascades through the setter, so each aggregated property also leaves its
						// parent if it is new.
						aggregatedProperty.IsDeleted = value;
					}
				}
				if (_isDeleted && _isNew)
				{
					// A new property leaves its parent; an existing one is kept until the deletion
					// is persisted.
					_parent?.Properties.Remove(this);
					ClearAggregatedProperties();
				}
				if (_isDeleted)
				{
					// Deleted properties are not marked as modified; the previous state comes back
					// when the deletion is undone.
					bool wasModified = IsModified;
					// The IsModified setter resets _wasModified, so the saved state has to be
					// written after it. For example, deleting a modified property leaves
					// IsModified false and _wasModified true; undeleting it sets IsModified back
					// to true.
					IsModified = false;
					_wasModified = wasModified;
				}
				else
				{
					IsModified = _wasModified;
				}
				if (_parent != null && _isDeleted && !_parent.IsNew && !_parent.IsDeleted)
				{
					_parent.IsModified = true;
				}
				CheckError();
			}
		}

		public bool IsModified
		{
			get { return _isModified; }
			set
			{
				_isModified = value;
				NotifyPropertyChanged("IsModified");
				// Any explicit modification state discards the state saved by a deletion.
				_wasModified = false;
				foreach (TypePropertyInfo aggregatedProperty in _aggregatedProperties)
				{
					aggregatedProperty.IsModified = value;
				}
				// Only marks the parent as modified; setting this flag to false never clears the
				// parent's flag.
				if (_parent != null && _isModified && !_parent.IsNew && !_parent.IsDeleted)
				{
					_parent.IsModified = true;
				}
			}
		}

		public bool IsSystemMaintained
		{
			get { return _isSystemMaintained; }
			set
			{
				_isSystemMaintained = value;
				NotifyPropertyChanged(nameof(IsSystemMaintained));
				foreach (TypePropertyInfo aggregatedProperty in _aggregatedProperties)
				{
					aggregatedProperty.IsSystemMaintained = _isSystemMaintained;
				}
				// A system-maintained property has every edit permission turned off.
				UpdateEditability();
				CheckError();
			}
		}

		public bool IsNameEditing
		{
			get { return _isNameEditing; }
			set
			{
				_isNameEditing = value;
				NotifyPropertyChanged("IsNameEditing");
			}
		}

		public bool CanEditName
		{
			get { return _canEditName; }
			set
			{
				_canEditName = value;
				NotifyPropertyChanged(nameof(CanEditName));
			}
		}

		public bool CanEditFieldType
		{
			get { return _canEditFieldType; }
			set
			{
				_canEditFieldType = value;
				NotifyPropertyChanged(nameof(CanEditFieldType));
			}
		}

		public bool CanEditAliasName
		{
			get { return _canEditAliasName; }
			set
			{
				_canEditAliasName = value;
				NotifyPropertyChanged(nameof(CanEditAliasName));
			}
		}

		public bool CanEditDefaultVisibility
		{
			get { return _canEditDefaultVisibility; }
			set
			{
				_canEditDefaultVisibility = value;
				NotifyPropertyChanged(nameof(CanEditDefaultVisibility));
			}
		}

		public bool CanEditNullability
		{
			get { return _canEditNullability; }
			set
			{
				_canEditNullability = value;
				NotifyPropertyChanged(nameof(CanEditNullability));
			}
		}

		public bool CanEditEditability
		{
			get { return _canEditEditability; }
			set
			{
				_canEditEditability = value;
				NotifyPropertyChanged(nameof(CanEditEditability));
			}
		}

		public bool CanEditDefaultValue
		{
			get { return _canEditDefaultValue; }
			set
			{
				_canEditDefaultValue = value;
				NotifyPropertyChanged(nameof(CanEditDefaultValue));
			}
		}

		public ISupportTypeProperties Parent
		{
			get { return _parent; }
			set
			{
				_parent = value;
				NotifyPropertyChanged(nameof(Parent));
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

		public bool HasAggregatedProperties
		{
			get { return _aggregatedProperties.Count > 0; }
		}

		#endregion

		#region Methods

		public bool QueryAllAggregatedProperties(Predicate<TypePropertyInfo> predicate)
		{
			// Returns true when there are no aggregated properties.
			return _aggregatedProperties.All(prop => predicate.Invoke(prop));
		}

		public void AddAggregatedProperties(List<TypePropertyInfo> aggregatedProperties)
		{
			// Duplicates are not filtered out, so a property added twice receives each setting
			// twice.
			_aggregatedProperties.AddRange(aggregatedProperties);
		}

		public void ClearAggregatedProperties()
		{
			_aggregatedProperties.Clear();
		}

		public bool ContainsAggregatedProperty(TypePropertyInfo property)
		{
			return _aggregatedProperties.Contains(property);
		}

		public List<TypePropertyInfo> GetAggregatedProperties()
		{
			// A copy, so callers cannot change the internal list.
			return _aggregatedProperties.ToList();
		}

		public void SetDeletionState(bool newDeletionState, bool includeAggregatedProperties)
		{
			if (!includeAggregatedProperties)
			{
				// When this is false, only the cascade to aggregated properties is skipped; parent
				// removal, the modification state and validation still run.
				_skipAggregatedProperties = true;
			}
			IsDeleted = newDeletionState;
			_skipAggregatedProperties = false;
		}

		/// <summary>
		/// Compares the persisted definition: name (case-insensitive), alias, types, nullability,
		/// editability, visibility and default value.
		/// </summary>
		public bool HasSameData(TypePropertyInfo other)
		{
			return other != null &&
				   String.Equals(_name, other.Name, StringComparison.CurrentCultureIgnoreCase) &&
				   _aliasName == other.AliasName &&
				   _fieldType == other.FieldType &&
				   _geometryType == other.GeometryType &&
				   _isNullable == other.IsNullable &&
				   _editable == other.Editable &&
				   _defaultVisibility == other.DefaultVisibility &&
				   Equals(_defaultValue, other.DefaultValue);
		}

		/// <summary>
		/// Revalidates the current property info.
		/// </summary>
		public void Validate()
		{
			CheckError();
		}

		/// <summary>
		/// Sets a single setting without forwarding it to the aggregated properties or reporting
		/// it, and optionally sets the modification state (undo and redo).
		/// </summary>
		public void SetPropertyValue((string PropertyName, object Value, bool? IsModified) propertyValueInfo)
		{
			// An unknown name changes no field but still raises a notification and revalidates; a
			// value of the wrong type throws on the cast.
			switch (propertyValueInfo.PropertyName)
			{
				case nameof(Name): _name = (string)propertyValueInfo.Value; NotifyPropertyChanged("NameFormatted"); break;
				case nameof(AliasName): _aliasName = (string)propertyValueInfo.Value; break;
				case nameof(FieldType): _fieldType = (SupportedEsriFieldType)propertyValueInfo.Value; break;
				case nameof(GeometryType): _geometryType = (SupportedMitaDorType)propertyValueInfo.Value; break;
				case nameof(IsNullable): _isNullable = (bool)propertyValueInfo.Value; break;
				case nameof(Editable): _editable = (bool)propertyValueInfo.Value; break;
				case nameof(DefaultVisibility): _defaultVisibility = (bool)propertyValueInfo.Value; break;
				case nameof(DefaultValue): _defaultValue = propertyValueInfo.Value; break;
			}
			NotifyPropertyChanged(propertyValueInfo.PropertyName);
			// Null leaves the modification state as it is.
			if (propertyValueInfo.IsModified.HasValue)
			{
				IsModified = propertyValueInfo.IsModified.Value;
			}
			CheckError();
		}

		public override string ToString()
		{
			return _name;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Sets one setting, passes it on to the aggregated properties, marks an existing property
		/// as modified (a rename of an existing property does not count) and reports the change
		/// when the value differs.
		/// </summary>
		private void SetSetting<T>(string setting, ref T field, T value, Action<TypePropertyInfo> setAggregated)
		{
			T oldValue = field;
			field = value;
			CheckError();
			// Captured before IsModified can be set below, so the event records the state the undo
			// needs to restore.
			bool isModifiedOldValue = _isModified;
			// Bindings and the aggregated properties are updated even when the value has not
			// changed; only the event and the modified flag depend on a real change.
			NotifyPropertyChanged(setting);
			if (setting == nameof(Name))
			{
				NotifyPropertyChanged("NameFormatted");
			}
			if (setting == nameof(FieldType))
			{
				NotifyPropertyChanged(nameof(IsGeometryProperty));
			}
			var changedProperties = new List<(TypePropertyInfo ChangedProperty, string ChangedSetting, bool IsModifiedOldValue, object OldValue, object NewValue)>
			{
				(this, setting, isModifiedOldValue, oldValue, value)
			};
			foreach (TypePropertyInfo aggregatedProperty in _aggregatedProperties)
			{
				setAggregated(aggregatedProperty);
				// Each entry records this property's old value and modification state, not the
				// aggregated property's own.
				changedProperties.Add((aggregatedProperty, setting, isModifiedOldValue, oldValue, value));
			}
			// The values are compared with object.Equals after boxing, so setting AliasName from
			// "A" to "A" neither marks the property modified nor raises the event.
			if (!_isNew && setting != nameof(Name) && !Equals(oldValue, value))
			{
				IsModified = true;
			}
			if (!Equals(oldValue, value))
			{
				TypePropertyChanged?.Invoke(this, new TypePropertyChangedEventArgs() { ChangedProperties = changedProperties });
			}
		}

		private void UpdateEditability()
		{
			// Name and field type also require the property to be new, while the other settings
			// only require it to not be system-maintained.
			CanEditName = !_isSystemMaintained && _isNew;
			CanEditFieldType = !_isSystemMaintained && _isNew;
			CanEditAliasName = !_isSystemMaintained;
			CanEditNullability = !_isSystemMaintained;
			CanEditEditability = !_isSystemMaintained;
			CanEditDefaultVisibility = !_isSystemMaintained;
			CanEditDefaultValue = !_isSystemMaintained;
		}

		/// <summary>
		/// Checks run in order and only the first failing rule is shown.
		/// </summary>
		private async void CheckError()
		{
			// Captured before the await so that a rename made while the keyword check runs can be
			// detected.
			string checkedName = _name;
			// Deleted existing properties show no error, while deleted new ones are still checked.
			if (!_isNew && _isDeleted)
			{
				_errorMessage = string.Empty;
				ShowError = false;
			}
			else if (String.IsNullOrEmpty(_name))
			{
				_errorMessage = Resources.DataModel_PropertyNameEmptyErrorMessage;
				ShowError = true;
			}
			else if (!_isSystemMaintained && _systemReservedPropertyNames.Contains(_name, StringComparer.CurrentCultureIgnoreCase))
			{
				_errorMessage = Resources.DataModel_SystemReservedPropertyNameErrorMessage;
				ShowError = true;
			}
			else if (!_isSystemMaintained && await Utilities.ValidateIsSqlKeywordAsync(checkedName))
			{
				// A result for a former name is dropped; the check for the current name sets the error.
				if (checkedName != _name)
					return;
				_errorMessage = Resources.DataModel_NameKeywordWarning;
				ShowError = true;
			}
			else if (Utilities.ValidateTypeName(_name, 31) && !_isSystemMaintained)
			{
				_errorMessage = Resources.Validation_PropertyInvalidName;
				ShowError = true;
			}
			else if (_parent != null && _parent.Properties.Any(prop => !ReferenceEquals(prop, this) && !prop.IsDeleted && String.Equals(prop.Name, _name, StringComparison.CurrentCultureIgnoreCase)))
			{
				_errorMessage = Resources.DataModel_PropertyNameAlreadyExistsErrorMessage;
				ShowError = true;
			}
			else if (IsGeometryProperty && _geometryType != SupportedMitaDorType.None && _supportedGeometryTypes.Count > 0 && !_supportedGeometryTypes.Contains(_geometryType))
			{
				_errorMessage = Resources.DataModel_GeometryTypeNotSupportedMessage;
				ShowError = true;
			}
			else
			{
				_errorMessage = string.Empty;
				ShowError = false;
			}
			// ErrorMessage has no setter, so it is announced here once, whichever branch ran.
			NotifyPropertyChanged("ErrorMessage");
		}

		#endregion
	}
}
