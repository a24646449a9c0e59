/*
 * Shared base for query parameter rows built from a CIMDiscreteVariable. It holds the name, alias,
 * data type, value text and error flag, and it stores the modified flag on the shared
 * IQueryParameterManager instead of per row. Create chooses the single- or multi-value subclass
 * from AllowMultiple. Static helpers convert date values between OLE Automation doubles, as stored
 * in the CIM, and DateTime, as edited; all other types pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
#nullable enable
    internal abstract class QueryParameterViewModel : PropertyChangedBase
    {
        protected string _name;
        protected string _alias;
        protected BindVariableType _dataType;
        protected string? _valueText;
        protected bool _isError;
        protected IQueryParameterManager _parameterManager;

        public abstract void ResetDefaults();
        public abstract object[] GetValues();

        public QueryParameterViewModel(IQueryParameterManager parameterManager, CIMDiscreteVariable variable)
        {
            _parameterManager = parameterManager;
            Variable = variable;

            _name = variable.VariableName;
            _alias = variable.Alias;
            // A blank or whitespace-only alias falls back to the variable name, so Alias always
            // has display text when the name does.
            if (string.IsNullOrWhiteSpace(_alias))
                _alias = _name;
            _dataType = variable.DataType;

            _isError = false;
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Alias
        {
            get => _alias;
            set => SetProperty(ref _alias, value);
        }

        public BindVariableType DataType
        {
            get => _dataType;
            set => SetProperty(ref _dataType, value);
        }

        public virtual string? ValueText
        {
            get => _valueText;
            set
            {
                if (SetProperty(ref _valueText, value))
                    IsModified = true;
            }
        }

        public bool IsError
        {
            get => _isError;
            set
            {
                if (SetProperty(ref _isError, value))
                    IsModified = true;
            }
        }

        public CIMDiscreteVariable Variable { get; }

        /// <summary>
        /// Reads and writes the manager's flag, so a change to any parameter row marks the whole
        /// set as modified.
        /// </summary>
        public bool IsModified
        {
            get => _parameterManager.IsModified;
            set => _parameterManager.IsModified = value;
        }

        public static QueryParameterViewModel Create(IQueryParameterManager parameterManager, CIMDiscreteVariable variable)
        {
            if (variable.AllowMultiple)
                return new MultiValueQueryParameterViewModel(parameterManager, variable);
            return new SingleValueQueryParameterViewModel(parameterManager, variable);
        }

        #region Data conversion

        /// <summary>
        /// Dates stored as double are read as OLE Automation dates, where the whole part counts
        /// days and the fraction is the time of day (.5 is noon). Any other type goes through
        /// Convert.ToDateTime.
        /// </summary>
        public static object FromCIM(object cimValue, BindVariableType dataType)
        {
            switch (dataType)
            {
                case BindVariableType.Date:
#pragma warning disable CA1416
                    if (cimValue.GetType() == typeof(double))
                        return DateTime.FromOADate((double)cimValue);
                    else
                        return Convert.ToDateTime(cimValue);
#pragma warning restore CA1416
                default:
                    return cimValue;
            }
        }

        /// <summary>
        /// Returns null for null input; otherwise it returns a new array with each element
        /// converted in the same order.
        /// </summary>
        public static object[]? FromCIM(object[]? cimValues, BindVariableType dataType)
        {
            if (cimValues == null)
                return null;

            var managedValues = new List<object>();

            foreach (var value in cimValues)
            {
                managedValues.Add(FromCIM(value, dataType));
            }
            return managedValues.ToArray();
        }

        /// <summary>
        /// A Date value must already be a DateTime, or the cast throws; it is written back as an
        /// OLE Automation double.
        /// </summary>
        public static object ToCIM(object managedValue, BindVariableType dataType)
        {
            switch (dataType)
            {
                case BindVariableType.Date:
#pragma warning disable CA1416
                    var date = (DateTime)managedValue;
                    return date.ToOADate();
#pragma warning restore CA1416
                default:
                return managedValue;
            }
        }
        #endregion Data conversion
    }
}
