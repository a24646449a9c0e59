/*
 * Models one column in the create-feature-class wizard: its name, its data type, a list of
 * editable settings (alias, nullability, default, length and more) and the validity flags that
 * decide whether the column is acceptable. The settings come from fresh defaults, from a native
 * property set read from an existing column, or from another Field being copied. Changing
 * DataType, or editing the default or length setting through the subscribed handler, re-runs
 * ValidateFieldProperties. PropertyView filters the settings list down to those that apply to the
 * current type. When the column is written, GenerateAddFieldGPArgList and
 * GenerateAssignDefaultValueGPArgList turn the name, type and settings into positional string
 * argument lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Data;

using ArcGIS.Core.Internal.CIM;
using fieldPropertyDataType = ArcGIS.Core.CIM.esriFieldType;
using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass
{
	internal class Field : PropertyChangedBase
	{
        private string _name;
        /// <summary>
        /// Holds the user's name while the type is GlobalID, so that switching to another type can
        /// restore it.
        /// </summary>
        private string _oldName;
        private ObservableCollection<FieldProperty> _properties;
        private bool _isReadOnly;
        private bool _isNameReadOnly;
        private bool _isRequiredField;
        /// <summary>
        /// The three validity flags start true and are combined by IsValid; each one can be set on
        /// its own.
        /// </summary>
        private bool _isValid = true;
        private bool _isNameValid = true;
        private bool _arePropertiesValid = true;
        private fieldPropertyDataType _dataType;
	    /// <summary>
	    /// Built once, on the first read of PropertyView, from the Properties collection current at
	    /// that time.
	    /// </summary>
	    private ICollectionView _collectionFilter;
	    private string _validationError = String.Empty;
        /// <summary>
        /// Per-instance list of the types a user may pick, filled by InitializeDataTypeList.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, fieldPropertyDataType>> _dataTypeList;

        public Field(string name, fieldPropertyDataType dataType, string alias = "", string geometry = "")
        {
            this.InitializeDataTypeList();

            // Name goes through its setter, so a name longer than 32 characters is not stored and
            // _name stays null.
            this.Name = name;
            // The type is stored in the field rather than through DataType, so no validation,
            // GlobalID renaming or filter refresh runs during construction.
            _dataType = dataType;
            this.Properties = this.CreateProperties(dataType, alias, geometry);
            // OID and geometry columns are read-only; every other type starts editable.
            if (dataType == fieldPropertyDataType.esriFieldTypeOID
                || dataType == fieldPropertyDataType.esriFieldTypeGeometry)
            {
                this.IsReadOnly = true;
            }
            else
            {
                this.IsReadOnly = false;
            }
        }

        /// <summary>
        /// A default column of the annotation, dimension and catalog dataset wizards: its alias,
        /// nullability, length (a negative length keeps the type's default), default value and
        /// domain are set as given.
        /// </summary>
        public Field(string name, fieldPropertyDataType dataType, string alias, string geometry, bool allowNull, int length, object defaultValue, string domain)
            : this(name, dataType, alias, geometry)
        {
            // These are the column's starting values, as the settings of a new column are: they are
            // set before the watched settings are validated, so no validation runs here.
            foreach (FieldProperty fieldProperty in this._properties)
            {
                // Removing the handler first keeps the assignments below from calling
                // ValidateFieldProperties; for entries other than default and length it was never
                // attached, so the removal does nothing.
                fieldProperty.PropertyChanged -= FieldProperty_PropertyChanged;
                switch (fieldProperty.FieldPropertyType)
                {
                    case fieldPropertyType.fpAllowNull:
                        fieldProperty.PropertyValue = allowNull;
                        break;
                    case fieldPropertyType.fpLength:
                        // For example, a length of -1 on a text column leaves the 255 that
                        // CreateProperties set.
                        if (length >= 0)
                            fieldProperty.PropertyValue = length;
                        break;
                    case fieldPropertyType.fpDefault:
                        if (defaultValue != null)
                            fieldProperty.PropertyValue = defaultValue;
                        break;
                }
                // Only default and length are watched again, matching the subscriptions that
                // CreateProperties makes.
                if (fieldProperty.FieldPropertyType == fieldPropertyType.fpDefault || fieldProperty.FieldPropertyType == fieldPropertyType.fpLength)
                    fieldProperty.PropertyChanged += FieldProperty_PropertyChanged;
            }
            // The domain entry is appended last, and its kind is not among those the PropertyView
            // filter shows.
            if (domain != null)
                this._properties.Add(new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Domain, domain, 0, fieldPropertyType.fpDomain));
        }

        /// <summary>
        /// A copy of a default column for the wizard of the given item: the name, type, settings
        /// and flags are copied, so the wizard's edits leave the shared default lists unchanged.
        /// </summary>
        public Field(Field field, Item projectItem)
        {
            this.InitializeDataTypeList();

            // _name is assigned directly, so the 32-character check is skipped and no change is
            // raised.
            this._name = field._name;
            this._dataType = field._dataType;
            this.Properties = new ObservableCollection<FieldProperty>();
            foreach (FieldProperty fieldProperty in field._properties)
            {
                // Each setting becomes a new FieldProperty, so edits to this copy's entries do not
                // reach the source column's entries; the value object itself is passed on as it
                // is.
                var copy = new FieldProperty(fieldProperty.PropertyName, fieldProperty.PropertyValue, fieldProperty.DisplayTrigger, fieldProperty.FieldPropertyType);
                // Only the copies of the default and length entries are watched, as in
                // CreateProperties.
                if (fieldProperty.FieldPropertyType == fieldPropertyType.fpDefault || fieldProperty.FieldPropertyType == fieldPropertyType.fpLength)
                    copy.PropertyChanged += FieldProperty_PropertyChanged;
                this._properties.Add(copy);
            }
            // Validation flags and _oldName are not copied, so the copy starts valid with no saved
            // name.
            this.IsReadOnly = field.IsReadOnly;
            this.IsNameReadOnly = field.IsNameReadOnly;
            this.IsRequiredField = field.IsRequiredField;
        }

        public Field(string name, INativePropertySet fieldInfo)
        {
            this.InitializeDataTypeList();

            this.Name = name;
            // Without a FIELD_TYPE key, the type stays at the enum's default value.
            if (fieldInfo.ContainsKey("FIELD_TYPE"))
            {
                this._dataType = (fieldPropertyDataType)Convert.ToInt32(fieldInfo.GetValue("FIELD_TYPE"));
            }
            // Settings are read from the property set; wherever a key is missing, they fall back
            // to the same defaults a new column gets.
            this.Properties = this.CreateProperties(this._dataType, fieldInfo);
            if (this._dataType == fieldPropertyDataType.esriFieldTypeOID
                || this._dataType == fieldPropertyDataType.esriFieldTypeGeometry)
            {
                this.IsReadOnly = true;
            }
            else
            {
                this.IsReadOnly = false;
            }
        }

        /// <summary>
        /// A new user-added column: text type, the localized default name and default settings.
        /// </summary>
        public Field()
        {
            this.InitializeDataTypeList();

            this.IsReadOnly = false;
            this.Name = LocalResources.CreateFeatureClassWizardRes.Field;
            this._dataType = fieldPropertyDataType.esriFieldTypeString;
            this.Properties = this.CreateProperties(fieldPropertyDataType.esriFieldTypeString);
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                // A name over 32 characters is not stored. The change notification is still
                // raised, so bound views read back the current name; for example, a 40-character
                // entry reverts to the previous name.
                if (value.Length > 32)
                {
                    this.NotifyPropertyChanged(() => Name);
                }
                else
                {
                    this.SetProperty(ref this._name, value, () => Name);
                }
            }
        }

        public ObservableCollection<FieldProperty> Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                this.SetProperty(ref _properties, value, () => Properties);
            }
        }

        public ICollectionView PropertyView
        {
            get
            {
                // The view is cached before UpdateCollectionFilter runs. That method reads
                // PropertyView again, and the non-null field keeps it from building the view a
                // second time.
                if (_collectionFilter == null)
                {
                    _collectionFilter = CollectionViewSource.GetDefaultView(Properties);
                    UpdateCollectionFilter();
                }
                return _collectionFilter;
            }
        }

        public fieldPropertyDataType DataType
        {
            get
            {
                return _dataType;
            }
            set
            {
                if (_dataType != value)
                {
                    _dataType = value;
                    // Validation runs only when the name is valid; ValidateFieldProperties also
                    // checks the same flag itself.
                    if (IsNameValid)
                    {
                        ValidateFieldProperties();
                    }
                    // Picking GlobalID saves the user's name and replaces both name and alias with
                    // the localized GlobalID values; for example, the name "Owner" is swapped out
                    // and kept in _oldName.
                    if (value == fieldPropertyDataType.esriFieldTypeGlobalID)
                    {
                        _oldName = _name;
                        _name = LocalResources.CreateFeatureClassWizardRes.GlobalIDName;
                        SetAlias(LocalResources.CreateFeatureClassWizardRes.GlobalID);
                        IsNameReadOnly = true;
                    }
                    else if (!String.IsNullOrEmpty(_oldName))
                    {
                        // Leaving GlobalID restores the saved name, so "Owner" comes back. It also
                        // clears the alias, unlocks the name and empties _oldName so the restore
                        // happens only once.
                        _name = _oldName;
                        SetAlias("");
                        IsNameReadOnly = false;
                        _oldName = String.Empty;
                    }
                    else
                    {
                        // Any other type change only unlocks the name.
                        IsNameReadOnly = false;
                    }
                    // _name was set directly above, so Name has to be raised by hand; resetting
                    // the filter makes the settings list show the entries the new type allows.
                    NotifyPropertyChanged(() => DataType);
                    NotifyPropertyChanged(() => Name);
                    UpdateCollectionFilter();
                }
            }
        }

        public String DataTypeName
        {
            get
            {
                switch (_dataType)
                {
                    case fieldPropertyDataType.esriFieldTypeOID:      return LocalResources.CreateFeatureClassWizardRes.ObjectID;
                    case fieldPropertyDataType.esriFieldTypeGeometry: return LocalResources.CreateFeatureClassWizardRes.Shape;
                    case fieldPropertyDataType.esriFieldTypeSmallInteger: return LocalResources.CreateFeatureClassWizardRes.Short;
                    case fieldPropertyDataType.esriFieldTypeInteger: return LocalResources.CreateFeatureClassWizardRes.Long;
                    case fieldPropertyDataType.esriFieldTypeGUID: return LocalResources.CreateFeatureClassWizardRes.GUID;
                    case fieldPropertyDataType.esriFieldTypeGlobalID: return LocalResources.CreateFeatureClassWizardRes.GlobalID;
                    case fieldPropertyDataType.esriFieldTypeSingle: return LocalResources.CreateFeatureClassWizardRes.Float;
                    case fieldPropertyDataType.esriFieldTypeDouble: return LocalResources.CreateFeatureClassWizardRes.Double;
                    case fieldPropertyDataType.esriFieldTypeDate: return LocalResources.CreateFeatureClassWizardRes.Date;
                    case fieldPropertyDataType.esriFieldTypeString: return LocalResources.CreateFeatureClassWizardRes.Text;
                    case fieldPropertyDataType.esriFieldTypeRaster: return LocalResources.CreateFeatureClassWizardRes.Raster;
                    // Types with no case here, such as blob, give null.
                    default:
                        return null;
                }
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return this._isReadOnly;
            }
            set
            {
                this.SetProperty(ref this._isReadOnly, value, () => IsReadOnly);
            }
        }

        /// <summary>
        /// A column that the kind of feature class requires: it is kept when the wizard checks the
        /// column list, and is created as required.
        /// </summary>
        public bool IsRequiredField
        {
            get
            {
                return this._isRequiredField;
            }
            set
            {
                this.SetProperty(ref this._isRequiredField, value, () => IsRequiredField);
            }
        }

        public bool IsNameReadOnly
        {
            get
            {
                return this._isNameReadOnly;
            }
            set
            {
                this.SetProperty(ref this._isNameReadOnly, value, () => IsNameReadOnly);
            }
        }

        public bool IsValid
        {
            get
            {
                // True only when all three flags are true; the setter changes only _isValid.
                return _isValid && _isNameValid && _arePropertiesValid;
            }
            set
            {
                this.SetProperty(ref this._isValid, value, () => IsValid);
            }
        }

        public bool IsNameValid
        {
            get
            {
                return _isNameValid;
            }
            set
            {
                // Raises a change for IsValid rather than IsNameValid, so views bound to IsValid
                // re-read the combined flag.
                this.SetProperty(ref _isNameValid, value, () => IsValid);
            }
        }

        internal bool ArePropertiesValid
        {
            get
            {
                return _arePropertiesValid;
            }
            set
            {
                // Also raised as IsValid, so the combined flag is re-read when the settings'
                // validity changes.
                this.SetProperty(ref _arePropertiesValid, value, () => IsValid);
            }
        }

        public string ValidationError
        {
            get
            {
                return this._validationError;
            }
            set
            {
                this.SetProperty(ref this._validationError, value, () => ValidationError);
            }
        }

        public string FieldNameMask
        {
            get
            {
                // Regular expression for a column name. The first character may not be a digit,
                // whitespace or any listed punctuation. Each of up to 1000 further characters may
                // be a digit but none of the others. The hyphen is excluded and the underscore is
                // allowed.
                return @"[^0-9@~""`#$%\^&\*\(\)\+=\|\\,<>\?/\{\}\.!'\]\[:;\s\u1680\u180e\u2000-\u200a\u202f\u205f\u3000\u2028\u2029\u0009-\u000d\u0085\u00a0\-][^@~""`#$%\^&\*\(\)\+=\|\\,<>\?/\{\}\.!'\]\[:;\s\u1680\u180e\u2000-\u200a\u202f\u205f\u3000\u2028\u2029\u0009-\u000d\u0085\u00a0\-]{0,1000}";
            }
        }

        public ObservableCollection<KeyValuePair<string, fieldPropertyDataType>> DataTypes
        {
            get { return this._dataTypeList; }
        }

        public void ValidateFieldProperties()
        {
            // With an invalid name, ArePropertiesValid and ValidationError are left as they were.
            if (!IsNameValid)
            {
                return;
            }

            // Only text columns have setting rules; every other type ends with ArePropertiesValid
            // set to true.
            if (_dataType == fieldPropertyDataType.esriFieldTypeString)
            {
                string strLength = GetPropertyValue(fieldPropertyType.fpLength);
                if (String.IsNullOrEmpty(strLength))
                {
                    ArePropertiesValid = false;
                    ValidationError = LocalResources.CreateFeatureClassWizardRes.Validation_FieldLengthDoesNotExist;
                    return;
                }
              
                // The length text comes from ToString of the stored number. Example: with length
                // 10, the default "north-east" (10 characters) passes, while "north-eastern" (13)
                // fails.
                int length = Convert.ToInt32(strLength);
                // A missing default entry gives an empty string, which never exceeds the length.
                string defaultValue = GetPropertyValue(fieldPropertyType.fpDefault);
                if (defaultValue.Length > length)
                {
                    ArePropertiesValid = false;
                    ValidationError = LocalResources.CreateFeatureClassWizardRes.Validation_DefaultTextValueTooLong;
                    return;
                }
            }

            ArePropertiesValid = true;
        }

        private void InitializeDataTypeList()
        {
            // Nine choices in this display order. OID, geometry and blob are not offered, so those
            // types arrive only through the constructors.
            this._dataTypeList = new ObservableCollection<KeyValuePair<string, fieldPropertyDataType>>();
            this._dataTypeList.Add(new KeyValuePair<string, fieldPropertyDataType>(LocalResources.CreateFeatureClassWizardRes.Short,
                       fieldPropertyDataType.esriFieldTypeSmallInteger));
            _dataTypeList.Add(new KeyValuePair<string, fieldPropertyDataType>(LocalResources.CreateFeatureClassWizardRes.Long,
                       fieldPropertyDataType.esriFieldTypeInteger));
            _dataTypeList.Add(new KeyValuePair<string, fieldPropertyDataType>(LocalResources.CreateFeatureClassWizardRes.Float,
                       fieldPropertyDataType.esriFieldTypeSingle));
            _dataTypeList.Add(new KeyValuePair<string, fieldPropertyDataType>(LocalResources.CreateFeatureClassWizardRes.Double,
                       fieldPropertyDataType.esriFieldTypeDouble));
            _dataTypeList.Add(new KeyValuePair<string, fieldPropertyDataType>(LocalResources.CreateFeatureClassWizardRes.Date,
                       fieldPropertyDataType.esriFieldTypeDate));
            _dataTypeList.Add(new KeyValuePair<string, fieldPropertyDataType>(LocalResources.CreateFeatureClassWizardRes.Text,
                       fieldPropertyDataType.esriFieldTypeString));
            _dataTypeList.Add(new KeyValuePair<string, fieldPropertyDataType>(LocalResources.CreateFeatureClassWizardRes.GUID,
                       fieldPropertyDataType.esriFieldTypeGUID));
            _dataTypeList.Add(new KeyValuePair<string, fieldPropertyDataType>(LocalResources.CreateFeatureClassWizardRes.GlobalID,
                       fieldPropertyDataType.esriFieldTypeGlobalID));
            _dataTypeList.Add(new KeyValuePair<string, fieldPropertyDataType>(LocalResources.CreateFeatureClassWizardRes.Raster,
                       fieldPropertyDataType.esriFieldTypeRaster));
        }

        private void UpdateCollectionFilter()
        {
            // Assigning Filter makes the view re-evaluate its items. The lambda reads _dataType
            // when it runs, but the view re-filters only when this method is called again after a
            // type change.
            this.PropertyView.Filter = o =>
            {
                FieldProperty property = (FieldProperty)o;
                switch (_dataType)
                {
                    // Identifier types show only their alias.
                    case fieldPropertyDataType.esriFieldTypeOID:
                    case fieldPropertyDataType.esriFieldTypeGUID:
                    case fieldPropertyDataType.esriFieldTypeGlobalID:
                        return property.FieldPropertyType == fieldPropertyType.fpAlias;
                    case fieldPropertyDataType.esriFieldTypeGeometry:
                        switch (property.FieldPropertyType)
                        {
                            case fieldPropertyType.fpAlias:
                            case fieldPropertyType.fpAllowNull:
                            case fieldPropertyType.fpGeometry:
                                return true;
                            default:
                                return false;
                        }
                    case fieldPropertyDataType.esriFieldTypeSmallInteger:
                    case fieldPropertyDataType.esriFieldTypeInteger:
                    case fieldPropertyDataType.esriFieldTypeSingle:
                    case fieldPropertyDataType.esriFieldTypeDouble:
                    case fieldPropertyDataType.esriFieldTypeDate:
                        switch (property.FieldPropertyType)
                        {
                            case fieldPropertyType.fpAlias:
                            case fieldPropertyType.fpAllowNull:
                            case fieldPropertyType.fpDefault:
                                return true;
                            default:
                                return false;
                        }
                    case fieldPropertyDataType.esriFieldTypeString:
                        switch (property.FieldPropertyType)
                        {
                            case fieldPropertyType.fpAlias:
                            case fieldPropertyType.fpAllowNull:
                            case fieldPropertyType.fpDefault:
                            case fieldPropertyType.fpLength:
                                return true;
                            default:
                                return false;
                        }
                    // Blob is reachable only through the constructors, since DataTypes does not
                    // list it.
                    case fieldPropertyDataType.esriFieldTypeBlob:
                        switch (property.FieldPropertyType)
                        {
                            case fieldPropertyType.fpAlias:
                            case fieldPropertyType.fpAllowNull:
                            case fieldPropertyType.fpLength:
                                return true;
                            default:
                                return false;
                        }
                    case fieldPropertyDataType.esriFieldTypeRaster:
                        switch (property.FieldPropertyType)
                        {
                            case fieldPropertyType.fpAlias:
                                return true;
                            default:
                                return false;
                        }
                    // Description and managed-by-GDB entries are shown under no type, and neither
                    // is the domain entry.
                    default:
                        return false;
                }
            };
        }

        internal ObservableCollection<FieldProperty> CreateProperties(fieldPropertyDataType datatype, string alias = "", string geometry = "")
        {
            // Builds seven entries: alias, allow-null (true), geometry text, default (empty),
            // length (255 for text, 0 otherwise), description and managed-by-GDB (true). The third
            // argument is DisplayTrigger: 2 for the geometry entry and for the alias of OID and
            // geometry columns, 1 for the two boolean entries, and 0 otherwise.
            ObservableCollection<FieldProperty> newFieldProperties = new ObservableCollection<FieldProperty>{
                new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Alias, alias, datatype == fieldPropertyDataType.esriFieldTypeOID || datatype == fieldPropertyDataType.esriFieldTypeGeometry ? 2 : 0, fieldPropertyType.fpAlias),
                new FieldProperty(LocalResources.CreateFeatureClassWizardRes.AllowNullValues, true, 1, fieldPropertyType.fpAllowNull),
                new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Geometry, geometry, 2, fieldPropertyType.fpGeometry)};
			FieldProperty defaultField = new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Default, "", 0, fieldPropertyType.fpDefault);
			FieldProperty lengthField = new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Length,
					datatype == fieldPropertyDataType.esriFieldTypeString ? 255 : 0, 0, 
                    fieldPropertyType.fpLength);
            // Only default and length are watched, since they are the only inputs to
            // ValidateFieldProperties.
            defaultField.PropertyChanged += FieldProperty_PropertyChanged;
			lengthField.PropertyChanged += FieldProperty_PropertyChanged;
			newFieldProperties.Add(defaultField);
			newFieldProperties.Add(lengthField);
            newFieldProperties.Add(new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Description, "", 0, fieldPropertyType.fpDescription));
            newFieldProperties.Add(new FieldProperty(LocalResources.CreateFeatureClassWizardRes.ManagedByGDB, true, 1, fieldPropertyType.fpManagedByGDB));

            return newFieldProperties;
        }

        internal ObservableCollection<FieldProperty> CreateProperties(fieldPropertyDataType datatype, INativePropertySet fieldInfo)
        {
            if (fieldInfo == null)
            {
                return null;
            }
            // Reads ALIAS, IS_NULLABLE, DEFAULT_VALUE and LENGTH, using the other overload's
            // defaults for any missing key, and yields six entries; no geometry entry is added
            // here.
            ObservableCollection<FieldProperty> newFieldProperties = new ObservableCollection<FieldProperty>();
            if (fieldInfo.ContainsKey("ALIAS"))
            {
                string alias = Convert.ToString(fieldInfo.GetValue("ALIAS"));
                newFieldProperties.Add(new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Alias, alias,
                    datatype == fieldPropertyDataType.esriFieldTypeOID || datatype == fieldPropertyDataType.esriFieldTypeGeometry ? 2 : 0,
                    fieldPropertyType.fpAlias));
            }
            else
            {
                newFieldProperties.Add(new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Alias, "",
                    datatype == fieldPropertyDataType.esriFieldTypeOID || datatype == fieldPropertyDataType.esriFieldTypeGeometry ? 2 : 0,
                    fieldPropertyType.fpAlias));
            }
            if (fieldInfo.ContainsKey("IS_NULLABLE"))
            {
                bool nullable = Convert.ToBoolean(fieldInfo.GetValue("IS_NULLABLE"));
                newFieldProperties.Add(new FieldProperty(LocalResources.CreateFeatureClassWizardRes.AllowNullValues, nullable, 1, fieldPropertyType.fpAllowNull));
            }
            else
            {
                newFieldProperties.Add(new FieldProperty(LocalResources.CreateFeatureClassWizardRes.AllowNullValues, true, 1, fieldPropertyType.fpAllowNull));
            }
            FieldProperty defaultField = null;
            // A DBNull default, or a default on a type other than text, number or date, falls back
            // to an empty default.
            if (fieldInfo.ContainsKey("DEFAULT_VALUE")
                && !Convert.IsDBNull(fieldInfo.GetValue("DEFAULT_VALUE")))
            {
                if (datatype == fieldPropertyDataType.esriFieldTypeString)
                {
                    // Text defaults are stored as a string, which ValidateFieldProperties measures
                    // against the length.
                    string defaultText = Convert.ToString(fieldInfo.GetValue("DEFAULT_VALUE"));
                    defaultField = new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Default, defaultText, 0, fieldPropertyType.fpDefault);
                }
                else if (datatype == fieldPropertyDataType.esriFieldTypeSmallInteger ||
                    datatype == fieldPropertyDataType.esriFieldTypeInteger ||
                    datatype == fieldPropertyDataType.esriFieldTypeSingle ||
                    datatype == fieldPropertyDataType.esriFieldTypeDouble ||
                    datatype == fieldPropertyDataType.esriFieldTypeDate)
                {
                    // Numeric and date defaults keep the stored value as it is.
                    object defaultValue = fieldInfo.GetValue("DEFAULT_VALUE");
                    defaultField = new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Default, defaultValue, 0, fieldPropertyType.fpDefault);
                }
            }
            if (defaultField == null)
            {
                defaultField = new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Default, "", 0, fieldPropertyType.fpDefault);
            }
            defaultField.PropertyChanged += FieldProperty_PropertyChanged;
            newFieldProperties.Add(defaultField);
            FieldProperty lengthField = null;
            if (fieldInfo.ContainsKey("LENGTH"))
            {
                // The length is boxed here as a long rather than an int; GetPropertyValue turns
                // either into the same digits.
                long length = Convert.ToInt64(fieldInfo.GetValue("LENGTH"));
                lengthField = new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Length, length, 0, fieldPropertyType.fpLength);
            }
            if (lengthField == null)
            {
				lengthField = new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Length,
                    datatype == fieldPropertyDataType.esriFieldTypeString ? 255 : 0, 0, 
                    fieldPropertyType.fpLength);
            }
            lengthField.PropertyChanged += FieldProperty_PropertyChanged;
			newFieldProperties.Add(lengthField);
            newFieldProperties.Add(new FieldProperty(LocalResources.CreateFeatureClassWizardRes.Description, "", 0, fieldPropertyType.fpDescription));
            newFieldProperties.Add(new FieldProperty(LocalResources.CreateFeatureClassWizardRes.ManagedByGDB, true, 1, fieldPropertyType.fpManagedByGDB));

            return newFieldProperties;
        }

        private string GetPropertyValue(fieldPropertyType property)
        {
            // Returns the first entry of the requested kind as text: allow-null becomes NULLABLE
            // or NON_NULLABLE; alias, length and default go through ToString; any other kind gives
            // an empty string, as does a missing entry.
            foreach (FieldProperty fieldProperty in _properties)
            {
                if (property == fieldProperty.FieldPropertyType)
                {
                    switch (property)
                    {
                        case fieldPropertyType.fpAllowNull:
                            return ((bool)fieldProperty.PropertyValue ? "NULLABLE" : "NON_NULLABLE");
                        case fieldPropertyType.fpAlias:
                        case fieldPropertyType.fpLength:
                            return fieldProperty.PropertyValue.ToString();
                        case fieldPropertyType.fpDefault:
                            return fieldProperty.PropertyValue.ToString();
                        default:
                            return "";
                    }
                }
            }
            
            return "";
        }

		private void SetAlias(string alias)
		{
			// Alias entries are not watched, so this raises a change on the entry but runs no
			// validation.
			foreach (FieldProperty fieldProperty in this._properties)
			{
				if (fieldPropertyType.fpAlias == fieldProperty.FieldPropertyType)
				{
					fieldProperty.PropertyValue = alias;
				}
			}
		}

		private void FieldProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var model = sender as FieldProperty;
			// Only PropertyValue changes on the watched default and length entries re-run
			// validation; other notifications are ignored.
			if (model == null || e == null || String.IsNullOrEmpty(e.PropertyName))
				return;

			if (e.PropertyName == Utilities.GetPropertyName(() => model.PropertyValue))
			{
				ValidateFieldProperties();
			}
		}

        public List<String> GenerateAddFieldGPArgList(string path, string tableName)
        {
            // Positional arguments, in this order: dataset as path\table, name, type keyword, two
            // empty strings, length, alias, nullability. For example, path "Data.gdb", table
            // "Roads" and a text column "Label" of length 50 with no alias give Data.gdb\Roads,
            // Label, TEXT, "", "", 50, "", NULLABLE.
            List<String> AddField_GP_ArgsList = new List<string>();
            AddField_GP_ArgsList.Add(path + @"\" + tableName);
            AddField_GP_ArgsList.Add(this._name);
            switch (this._dataType)
            {
                case fieldPropertyDataType.esriFieldTypeString:
                    AddField_GP_ArgsList.Add("TEXT");
                    break;
                case fieldPropertyDataType.esriFieldTypeSingle:
                    AddField_GP_ArgsList.Add("FLOAT");
                    break;
                case fieldPropertyDataType.esriFieldTypeDouble:
                    AddField_GP_ArgsList.Add("DOUBLE");
                    break;
                case fieldPropertyDataType.esriFieldTypeSmallInteger:
                    AddField_GP_ArgsList.Add("Short");
                    break;
                case fieldPropertyDataType.esriFieldTypeInteger:
                    AddField_GP_ArgsList.Add("LONG");
                    break;
                case fieldPropertyDataType.esriFieldTypeDate:
                    AddField_GP_ArgsList.Add("DATE");
                    break;
                case fieldPropertyDataType.esriFieldTypeBlob:
                    AddField_GP_ArgsList.Add("BLOB");
                    break;
                case fieldPropertyDataType.esriFieldTypeGUID:
                    AddField_GP_ArgsList.Add("GUID");
                    break;
                case fieldPropertyDataType.esriFieldTypeGlobalID:
                    // GlobalID columns cannot go through this list; the caller gets an
                    // ArgumentException.
                    throw new ArgumentException("GlobalID is not a supported field type for Add Fields.");
                case fieldPropertyDataType.esriFieldTypeRaster:
                    AddField_GP_ArgsList.Add("RASTER");
                    break;
                default:
                    // OID, geometry and any unlisted type give null instead of a list, so callers
                    // must check for null.
                    return null;
            }
            AddField_GP_ArgsList.Add("");
            AddField_GP_ArgsList.Add("");
            AddField_GP_ArgsList.Add(GetPropertyValue(fieldPropertyType.fpLength));
            AddField_GP_ArgsList.Add(GetPropertyValue(fieldPropertyType.fpAlias));
            AddField_GP_ArgsList.Add(GetPropertyValue(fieldPropertyType.fpAllowNull));
            return AddField_GP_ArgsList;
        }

        public List<String> GenerateAssignDefaultValueGPArgList(string path, string tableName)
        {
            // A column with no default, or an empty one, gives null and no default-value step.
            // Otherwise the list is dataset, name and the default as text, e.g. Data.gdb\Roads,
            // Speed, 50.
            string defaultValue = GetPropertyValue(fieldPropertyType.fpDefault);
            if (String.IsNullOrEmpty(defaultValue))
            {
                return null;
            }
            List<String> AssignDefaultValue_GP_ArgsList = new List<string>();
            String datasetToolBuffer = path +  @"\" + tableName;          
            AssignDefaultValue_GP_ArgsList.Add(datasetToolBuffer);
            AssignDefaultValue_GP_ArgsList.Add(this._name);
            AssignDefaultValue_GP_ArgsList.Add(defaultValue);

            return AssignDefaultValue_GP_ArgsList;
        }
    }
}
