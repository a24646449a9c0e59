/*
 * Provides free integer entry bound to one int property of the fields. Its only source value is a
 * single 0, so with no fields the starting selection falls back to 0.
 * SDCXTools.DefaultIntegerValue stands for differing field values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base;
using System;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable
{
    internal class IntegerValueViewModel : ValueSetViewModelBase<int>
    {
        public IntegerValueViewModel(
            CIMStatisticalDataCollectionField[] sourceFields,
            Expression<Func<CIMStatisticalDataCollectionField, int>> valueProperty,
            string title) : base(
            sourceFields,
            valueProperty,
            new int[1],
            title,
            SDCXTools.DefaultIntegerValue
            )
        {
        }

        public int Value
        {
            get => IsDefaultValue ? SDCXTools.DefaultIntegerValue : SelectedValue;
            set
            {
                SelectedValue = value;
                // The base class notifies SelectedValue only, so Value needs its own notification
                // to refresh bindings to it.
                NotifyPropertyChanged(nameof(Value));
            }
        }

        public bool IsDefaultValue => SelectedValue.Equals(SDCXTools.DefaultIntegerValue);
    }
}
