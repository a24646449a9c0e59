/*
 * Turns a native property set into a list of NameValuePairViewModelEx rows for binding.
 * LoadDisplayProperties builds the list with GetDisplayProperties and assigns it through the
 * notifying DisplayProperties setter, replacing the previous collection rather than editing it.
 * Whether a row is editable comes from the list of editable names; its tooltip comes from the name
 * dictionary.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.ParcelDataset
{
    internal class PropertiesViewModelEx : ViewModelBase
    {
        /// <summary>
        /// Starts empty so bindings have a collection before any load; loading a null property set
        /// later replaces it with null.
        /// </summary>
        private ObservableCollection<NameValuePairViewModelEx> _displayProperties = new ObservableCollection<NameValuePairViewModelEx>();

        public ObservableCollection<NameValuePairViewModelEx> DisplayProperties
        {
            get
            {
                return _displayProperties;
            }
            set
            {
                SetProperty(ref _displayProperties, value, () => this.DisplayProperties);
            }
        }

        public void LoadDisplayProperties(INativePropertySet propertySet, IEnumerable<string> editableProperties, Dictionary<string, string> propertyLocaleOriginalNamesDict)
        {
            DisplayProperties = GetDisplayProperties(propertySet, editableProperties, propertyLocaleOriginalNamesDict);
        }

        public ObservableCollection<NameValuePairViewModelEx> GetDisplayProperties(INativePropertySet propertySet, 
            IEnumerable<string> editableProperties, Dictionary<string, string> propertyLocaleOriginalNamesDict)
        {
            if (propertySet == null)
            {
                return null;
            }

            ObservableCollection<NameValuePairViewModelEx> displayProperties = new ObservableCollection<NameValuePairViewModelEx>();
            for (int i = 0; i < propertySet.Count(); i++)
            {
                string name;
                object value;
                propertySet.GetKeyValue(i, out name, out value);
                // Entries with an empty name, a null value or a value whose text form is empty are
                // skipped, so the list can be shorter than the set.
                if ((!string.IsNullOrEmpty(name)) && (value != null) && !(String.IsNullOrEmpty(System.Convert.ToString(value))))
                {
                    // Names must match exactly, case included, to be editable; a null list leaves
                    // every row read-only.
                    bool valueEditable = editableProperties != null && editableProperties.Any(propName => propName == name);
                    // Only a name that the dictionary maps to MaximumParcelCountForRecordShape
                    // gets the resource tooltip; every other row uses its own name as its tooltip.
                    string tooltip = propertyLocaleOriginalNamesDict?.ContainsKey(name) == true && propertyLocaleOriginalNamesDict[name] == ParcelDatasetModel.MaximumParcelCountForRecordShapePropertyName ? 
                        Properties.Resources.MaxParcelCountForRecordShapePropertyTooltip : name;
                    // Doubles are shown in N format with the culture's group separators and
                    // default decimals, so 1234.5 shows as 1,234.50 in en-US. The raw double is
                    // kept as the original, so, not being an int, any text change to such a row
                    // marks it edited with no numeric comparison.
                    if (value is double)
                    {
                        double number = System.Convert.ToDouble(value);
                        displayProperties.Add(new NameValuePairViewModelEx(name, number.ToString("N"), tooltip, value, valueEditable));
                    }
                    else
                    {
                        displayProperties.Add(new NameValuePairViewModelEx(name, System.Convert.ToString(value), tooltip, value, valueEditable));
                    }
                }
            }
            return displayProperties;
        }
    }
}
