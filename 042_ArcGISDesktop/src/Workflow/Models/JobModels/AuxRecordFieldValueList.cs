using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// A field whose value is picked from a list: a coded value domain (DomainName) or a table
    /// list (TableListName, shown by DisplayField, stored by StoreField). The pick's key is the
    /// stored value.
    /// </summary>
    internal class AuxRecordFieldValueList : AuxRecordFieldValueText
    {
        protected KeyValuePair<object, string>? displayVal;

        public string DomainName { get; set; }

        public string TableListName { get; set; }

        public string DisplayField { get; set; }

        public string StoreField { get; set; }

        public virtual KeyValuePair<object, string>? DisplayValue
        {
            get { return displayVal; }
            set
            {
                displayVal = value;
                PropValue = value.HasValue && value.Value.Key != null ? value.Value.Key.ToString() : null;
                PropertyChangeHelper(nameof(DisplayValue));
            }
        }

        /// <summary>
        /// After PropValue was set back to a stored value, shows the list entry whose key is that
        /// value (none when no entry has it); PropValue is left as it is.
        /// </summary>
        internal virtual Task Revert()
        {
            displayVal = null;
            if (DomainValues != null && !string.IsNullOrEmpty(PropValue))
            {
                object stored = EsriFieldTypeConverter.StringToObject(PropValue, DataType);
                int index = DomainValues.FindIndex(x => x.Key != null && x.Key.Equals(stored));
                if (index >= 0)
                    displayVal = DomainValues[index];
            }
            PropertyChangeHelper(nameof(DisplayValue));
            return Task.CompletedTask;
        }
    }
}
