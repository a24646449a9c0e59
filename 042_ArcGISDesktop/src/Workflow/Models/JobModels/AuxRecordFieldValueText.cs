using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Properties;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// One field of an extended or linked property record, edited as text. The stored value is
    /// PropValue; each new value is checked (IsValueValid), and a required field without a value has an error.
    /// </summary>
    internal class AuxRecordFieldValueText : PropertyChangedBase, IDataErrorInfo
    {
        private string propValue;
        private bool hasError;

        public string FieldName { get; set; }

        public string DisplayName { get; set; }

        public int DisplayOrder { get; set; }

        public bool IsRequired { get; set; }

        public bool IsEditable { get; set; }

        public FieldType DataType { get; set; }

        public ExtendedPropertiesDisplayType DisplayType { get; set; }

        public string Filter { get; set; }

        public int FieldLength { get; set; }

        public int TextHeight { get; set; }

        public bool IsReturnAcceptable { get; set; }

        public bool VerticalBarVisiblity { get; set; }

        /// <summary>
        /// The table (record container) that the field belongs to.
        /// </summary>
        public string ParentContainer { get; set; }

        /// <summary>
        /// Unique among the fields of one property set; the dialogs track fields by it.
        /// </summary>
        public int auxRecId { get; set; }

        /// <summary>
        /// The coded values or table list values a field is picked from (key stored, text shown);
        /// null for a field typed in.
        /// </summary>
        public List<KeyValuePair<object, string>> DomainValues { get; set; }

        public string PropValue
        {
            get { return propValue; }
            set
            {
                propValue = value;
                IsValueValid(value);
                NotifyPropertyChanged();
            }
        }

        public bool HasError
        {
            get { return hasError; }
            set { SetProperty(ref hasError, value); }
        }

        public bool IsValid => !HasError;

        /// <summary>
        /// Checks a new value and sets HasError from it, so that Error tells of it at once.
        /// </summary>
        protected virtual bool IsValueValid(string value)
        {
            bool valid = !IsRequired || !string.IsNullOrEmpty(value);
            HasError = !valid;
            return valid;
        }

        protected void PropertyChangeHelper(string propertyName)
        {
            NotifyPropertyChanged(propertyName);
        }

        public string Error => HasError ? Resources.EditValidationFailed : null;

        public string this[string columnName] => Error;
    }
}
