/*
 * Provides free text entry bound to one string property of the fields.
 * SDCXTools.DefaultStringValue stands for differing values and is shown as an empty box.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using System;
using System.Linq.Expressions;
using ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base;

namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable
{
    internal class StringValueViewModel : ValueSetViewModelBase<string>
    {
        public StringValueViewModel(
            CIMStatisticalDataCollectionField[] sourceFields, 
            Expression<Func<CIMStatisticalDataCollectionField, string>> valueProperty, 
            string title) : base(
                sourceFields,
                valueProperty,
                new[] {string.Empty},
                title,
                SDCXTools.DefaultStringValue)
        {
        }

        public string ValueText
        {
            // The marker for differing values never appears in the text box, which shows empty
            // text instead.
            get => IsDefaultValue ? string.Empty : SelectedValue;
            set
            {
                SelectedValue = value;
                // Raised explicitly because the base class notifies SelectedValue, not ValueText.
                NotifyPropertyChanged(nameof(ValueText));
            }
        }

        public bool IsDefaultValue => SelectedValue.Equals(SDCXTools.DefaultStringValue);
    }
}
