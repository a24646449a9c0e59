/*
 * Picks one string from a fixed list for a string property of the fields, with
 * SDCXTools.DefaultStringValueSet meaning the fields differ.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base;
using System;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable
{
    internal class StringValueSetViewModel : ValueSetViewModelBase<string>
    {
        /// <summary>
        /// Field values outside the list still become the starting selection, because the starting
        /// value comes from the fields, not from this list.
        /// </summary>
        public StringValueSetViewModel(
            CIMStatisticalDataCollectionField[] sourceFields,
            Expression<Func<CIMStatisticalDataCollectionField, string>> valueProperty,
            string[] values,
            string title) : base(
            sourceFields,
            valueProperty,
            values,
            title,
            SDCXTools.DefaultStringValueSet
        )
        {
        }
    }
}
