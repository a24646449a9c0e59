/*
 * View model for one editable property in an update-properties step. It holds the property's value
 * as text and validates it against its data type and required flag. Choosing a domain value or
 * lookup-table entry copies that entry's value into Value. The Value setter validates it and sets
 * HasError and the error text that IDataErrorInfo returns for every property. RestValue gives the
 * text to send out, converting date-times to UTC, and GetIdentifierParts splits the identifier
 * into owner and table name once and caches the result.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Steps.UpdateProperties
{
    class UpdatePropertiesStepDetails : ViewModelBase, IDataErrorInfo
    {
        private KeyValuePair<string, string> selectedDomainValue;
        private string placeholderDomainText;
        private LookUpTableEntry selectedLookUpTableEntry;
        private string placeholderLookUpTableText;
        /// <summary>
        /// Static, so every instance shares one two-item list of localized true and false labels.
        /// </summary>
        private static readonly List<KeyValuePair<string, bool>> booleanOptions = new List<KeyValuePair<string, bool>>()
        {
            new KeyValuePair<string, bool>(Resources.True, true),
            new KeyValuePair<string, bool>(Resources.False, false)
        };

        private string item;
        private string validateError;

        #region Properties

        public string Identifier { get; private set; }

        private Tuple<string, string> IdentifierParts { get; set; }

        public string DisplayName { get; internal set; }

        public string Alias { get; private set; }

        public bool Required { get; private set; }

        public bool HasError { get; internal set; }

        //GlobalID is used in lieu of OID in case of versioned DB since OID's are not guaranteed to be stable while editing.
        public string UniqueId { get; set; }

        public List<KeyValuePair<string, bool>> BooleanOptions => booleanOptions;

        public List<KeyValuePair<string, string>> DomainValues { get; internal set; }

        public KeyValuePair<string, string> SelectedDomainValue
        {
            get => selectedDomainValue;
            set
            {
                // Selecting an entry also assigns its value to Value, which runs validation, and
                // shows its key as the placeholder text.
                SetProperty(ref selectedDomainValue, value, () => SelectedDomainValue);
                Value = value.Value;
                PlaceholderDomainText = value.Key;
            }
        }

        public string PlaceholderDomainText
        {
            get => placeholderDomainText;
            set => SetProperty(ref placeholderDomainText, value, () => PlaceholderDomainText);
        }

        public List<LookUpTableEntry> LookUpTable { get; internal set; }

        public LookUpTableEntry SelectedLookUpTableEntry
        {
            get => selectedLookUpTableEntry;
            set
            {
                // As with a domain selection, the entry's Value goes through the validating Value
                // setter and its LookUpName becomes the placeholder.
                SetProperty(ref selectedLookUpTableEntry, value, () => SelectedLookUpTableEntry);
                Value = value.Value;
                PlaceholderLookUpTableText = value.LookUpName;
            }
        }

        public string PlaceholderLookUpTableText
        {
            get => placeholderLookUpTableText;
            set => SetProperty(ref placeholderLookUpTableText, value, () => PlaceholderLookUpTableText);
        }


        public string Value
        {
            get => item;
            set
            {
                // Assigning an unchanged value is ignored unless the current value is null or
                // empty, so re-assigning empty still re-runs validation and updates HasError.
                if (item != value || string.IsNullOrEmpty(item))
                {
                    SetProperty(ref item, value, () => Value);
                    HasError = !IsValueValid(value);
                }
            }
        }

        public string RestValue
        {
            get
            {
                // Unspecified and Local kinds both end up in UTC before formatting, with
                // Unspecified first treated as local time. DateTime.Parse uses the current culture
                // and throws on text it cannot read. Non-date types and empty text are returned
                // exactly as stored.
                if (DataType == DataType.DateTime && !string.IsNullOrEmpty(item))
                {
                    DateTime parsedDateTime = DateTime.Parse(item);

                    if (parsedDateTime.Kind == DateTimeKind.Unspecified)
                    {
                        parsedDateTime = DateTime.SpecifyKind(parsedDateTime, DateTimeKind.Local).ToUniversalTime();
                    }
                    else if (parsedDateTime.Kind == DateTimeKind.Local)
                    {
                        parsedDateTime = parsedDateTime.ToUniversalTime();
                    }

                    return parsedDateTime.ToRfc3339String();
                }
                return item;
            }
        }

        public DataType DataType { get; set; }

        public DomainType? DomainType { get; set; }

        public int Order { get; set; }

        #endregion Properties

        internal UpdatePropertiesStepDetails(string identifier,
                                                string alias,
                                                bool required,
                                                string value,
                                                DataType dataType,
                                                DomainType? domainType,
                                                int order,
                                                string uniqueId = null)
        {
            Identifier = identifier;
            Alias = alias;
            Required = required;
            DataType = dataType;
            // Value is assigned after Required and DataType because its setter validates against
            // both; DomainType and Order play no part in validation.
            Value = value;
            DomainType = domainType;
            Order = order;
            UniqueId = uniqueId;
        }

        /// <summary>
        /// Splits at the last dot: "owner.schema.parcels" gives ("owner.schema", "parcels"),
        /// "parcels" gives (null, "parcels"), and a null Identifier gives (null, null). The result
        /// is cached in IdentifierParts, which stays valid because Identifier is set only by the
        /// constructor.
        /// </summary>
        internal Tuple<string, string> GetIdentifierParts()
        {
            if (IdentifierParts != null)
            {
                return IdentifierParts;
            }

            if (Identifier == null)
            {
                IdentifierParts = new Tuple<string, string>(null, null);
            }
            else
            {
                var tableName = Identifier;
                string databaseUser = null;
                var items = Identifier.Split('.');
                if (items.Length >= 2)
                {
                    var databaseUserItems = items.Take(items.Length - 1).ToArray();
                    databaseUser = string.Join(".", databaseUserItems);
                    tableName = items[items.Length - 1];
                }
                IdentifierParts = new Tuple<string, string>(databaseUser, tableName);
            }
            return IdentifierParts;
        }

        /// <summary>
        /// Checks run in order: empty and optional is valid; empty and required fails with the
        /// required message; otherwise the text must convert to DataType. Each outcome is also
        /// stored in validateError for IDataErrorInfo.
        /// </summary>
        protected virtual bool IsValueValid(string value)
        {
            // If value is not required and empty, not very tough!
            if (!Required && string.IsNullOrEmpty(value))
            {
                validateError = null;
                return true;
            }

            // If value is required and empty, not very tough!
            if (Required && string.IsNullOrEmpty(value))
            {
                validateError = Resources.ErrorInputRequired;
                return false;
            }

            try
            {
                DataTypeConverter.StringToObject(value, DataType);
                validateError = null;
            }
            catch (Exception)
            {
                // Any conversion exception becomes a message naming the DataType member.
                var s = string.Format(Resources.ErrorInputData, Enum.GetName(typeof(DataType), DataType));
                validateError = s;
                return false;
            }
            
            return true;
        }

        #region IDataErrorInfo Implementation

        /// <summary>
        /// Both members return the same last validation message, whatever property is asked about.
        /// </summary>
        public string Error => validateError;

        public string this[string propertyName] => validateError;

        #endregion
    }
}
