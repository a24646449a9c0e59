/*
 * Picks a named field property whose field stores only the Name string. Stored names are matched
 * to the offered SDCFieldProperty options, and an unknown name becomes a placeholder whose name
 * and second argument are both that name, so it can still be shown. The indexer returns the
 * supplied error text when the selection is neither the default nor among the options by Name. For
 * example, a field holding "Q" with no option named "Q" is shown as the placeholder and reports
 * the error.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable
{
    internal class SDCFieldPropertySetViewModel : ValueSetViewModelBase<SDCFieldProperty, string>
    {

        private string _error = string.Empty;
        public SDCFieldPropertySetViewModel(
            CIMStatisticalDataCollectionField[] sourceFields,
            Expression<Func<CIMStatisticalDataCollectionField, string>> valueProperty,
            SDCFieldProperty[] sDCFieldProperties,
            string title,
            string error) : base(
                sourceFields,
                valueProperty,
                sDCFieldProperties,
                title,
                SDCXTools.DefaultSDCFieldPropertySet)
        {
            _error = error;
        }

        /// <summary>
        /// Selects the option for a stored name, or a placeholder when no option has that name.
        /// </summary>
        public void SetSDCFieldProperty(string methodName)
        {
            SelectedValue = PropertyValueToValue(methodName);
        }

        public SDCFieldProperty GetSDCFieldProperty(string methodName)
        {
            return PropertyValueToValue(methodName);
        }

        public override string this[string propertyName]
        {
            get
            {
                // A selection equal to the default is exempt from the membership check.
                if (SelectedValue?.Equals(DefaultValue) != true)
                {
                    if (!SourceValues.Any(x => x.Name == SelectedValue.Name))
                    {
                        return _error;
                    }
                }
                return base[propertyName];
            }
        }

        protected override string ValueToPropertyValue(SDCFieldProperty sDCFieldProperty)
        {
            // Only the Name is written back to the fields.
            return sDCFieldProperty.Name;
        }

        protected override SDCFieldProperty PropertyValueToValue(string methodName)
        {
            // Names are matched with ordinal string equality. Each miss creates a new placeholder
            // object.
            return SourceValues.FirstOrDefault(method => method.Name.Equals(methodName))
                ?? new SDCFieldProperty(methodName, methodName);
        }

    }

}
