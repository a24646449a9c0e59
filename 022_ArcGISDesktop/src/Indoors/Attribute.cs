/*
 * Holds one field's metadata and its editable current value as a bindable object: name, alias,
 * type, nullability, length, domain, and sorted lookups for subtypes and coded values. Initialize
 * assigns the descriptive values through the property setters, so each one raises a change
 * notification. It then builds the two lookup tables and seeds CurrentValue from the default value
 * when a usable one is given. IsValid checks CurrentValue against the field's nullability rule.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    internal class Attribute : PropertyChangedBase
    {
        #region Private fields
        private string _fieldName;
        private string _fieldAlias;
        private FieldType _fieldType;
        private bool _isNullable;
        private bool _allowManualSetToNull;
        private Domain _domain;
        private object _currentValue;
        private Subtype _currentSubtype; 
        private int _fieldIndex;
        private int _length;
        #endregion Private fields

        #region Public Properties
        public string FieldName
        {
            get { return _fieldName; }
            set 
            {
                SetProperty(ref _fieldName, value, () => FieldName);
            }
        }

        public string FieldAlias
        {
            get { return _fieldAlias; }
            set 
            { 
                SetProperty(ref _fieldAlias, value, () => FieldAlias);
            }
        }

        public FieldType FieldType
        { 
            get { return _fieldType; }
            set 
            {
                // FieldTypeName is computed from _fieldType and has no setter, so its notification
                // is raised here, and only when SetProperty reports that the type really changed.
                if (SetProperty(ref _fieldType, value, () => FieldType))
                {
                    NotifyPropertyChanged(() => FieldTypeName);
                }
            }
        }

        public string FieldTypeName
        { 
            // Returns the enum member's name as text, for example FieldType.String gives "String".
            get { return _fieldType.ToString(); }
        }

        public bool IsNullable
        { 
            get { return _isNullable; }
            set 
            {
                SetProperty(ref _isNullable, value, () => IsNullable);
            }
        }

        public bool AllowManualSetToNull
        {
            get { return _allowManualSetToNull; }
            set
            {
                SetProperty(ref _allowManualSetToNull, value, () => AllowManualSetToNull);
            }
        }

        internal Domain Domain
        { 
            get { return _domain; }
            set 
            { 
                SetProperty(ref _domain, value, () => Domain); 
            }
        }

        public object CurrentValue
        { 
            get { return _currentValue; }
            set 
            { 
                SetProperty(ref _currentValue, value, () => CurrentValue); 
            }
        }

        public Subtype CurrentSubtype
        {
            get { return _currentSubtype; }
            set
            {
                SetProperty(ref _currentSubtype, value, () => CurrentSubtype);
            }
        }
      
        public int FieldIndex
        {
            get { return _fieldIndex; }
            set
            {
                SetProperty(ref _fieldIndex, value, () => FieldIndex);
            }
        }

        public int Length
        {
            get { return _length; }
            set
            {
                SetProperty(ref _length, value, () => Length);
            }
        }

        private string _defaultValueString;
        /// <summary>
        /// The setter assigns the field directly instead of going through SetProperty, so bindings
        /// get no change notification when this text is set.
        /// </summary>
        public string DefaultValueString
        {
            get { return _defaultValueString; }
            set 
            {  
                _defaultValueString = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// A nullable field always passes. A non-nullable field fails when its value is null or
        /// DBNull. A non-nullable string field also fails on empty text: "" fails, but " " passes,
        /// because only null-or-empty is tested.
        /// </summary>
        public bool IsValid()
        {
            if (!IsNullable)
            {
                // DBNull.Value is a single shared instance, so the reference comparison on object
                // finds it.
                if (CurrentValue == null || CurrentValue == DBNull.Value)
                {
                    return false;
                }
                else if (FieldType == FieldType.String && String.IsNullOrEmpty(CurrentValue.ToString()))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Public Methods

        #region AE related

        /// <summary>
        /// Maps each subtype name to its code, kept sorted by name; null when Initialize received
        /// no subtype collection.
        /// </summary>
        internal SortedList<string, int> Subtypes { get; set; }
        /// <summary>
        /// Maps each coded value to its description; null unless the domain passed to Initialize is
        /// a CodedValueDomain.
        /// </summary>
        internal SortedList<object, string> CodedValueDomainPairs { get; set; }

        /// <summary>
        /// Call this before reading Subtypes or CodedValueDomainPairs, since both are rebuilt or
        /// reset to null here on every call.
        /// </summary>
        internal void Initialize(string fieldName, string fieldAlias, int fieldIndex, FieldType fieldType, bool isNullable, int fieldLength, bool hasDefaultValue,
          object defaultValue, Domain domain, ObservableCollection<Subtype> subtypes)
        {
            FieldName = fieldName;
            FieldAlias = fieldAlias;
            FieldIndex = fieldIndex;                
            FieldType = fieldType;
            IsNullable = isNullable;
            Length = fieldLength;
            Domain = domain;

            if (subtypes != null)
            {
                Subtypes = new SortedList<string, int>();
                foreach (var subtype in subtypes)
                {
                    // SortedList.Add throws ArgumentException if two subtypes share a name, which
                    // stops Initialize partway through.
                    Subtypes.Add(subtype.GetName(), subtype.GetCode());
                }
            }
            else
            {
                Subtypes = null;
            }

            var coded = domain as CodedValueDomain;
            // The explicit cast throws InvalidCastException if GetCodedValuePairs returns a type
            // other than SortedList<object, string>.
            CodedValueDomainPairs = (coded != null) ? (SortedList<object, string>)coded.GetCodedValuePairs() : null;

            // When there is no default, or the default is null or DBNull, CurrentValue and
            // DefaultValueString are left as they were. A reused instance therefore keeps its
            // earlier values.
            if (hasDefaultValue)
            {
                if (defaultValue != null && defaultValue != DBNull.Value)
                {
                    //set the default value
                    CurrentValue = defaultValue;
                    DefaultValueString = defaultValue.ToNullableString();
                }
            }
        }
        #endregion
    }
}
