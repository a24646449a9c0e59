/*
 * Query parameter with one value, taken from the first bound value if there is one and otherwise
 * from the first default. Changing Value rewrites the value text and marks the parameter modified.
 * GetValues returns an empty array while the value is the default object itself.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
#nullable enable
    internal class SingleValueQueryParameterViewModel : QueryParameterViewModel
    {
        private object _value;
        private object _defaultValue;

        public SingleValueQueryParameterViewModel(IQueryParameterManager parameterManager, CIMDiscreteVariable variable) : base(parameterManager, variable)
        {
            if (variable.AllowMultiple)
                throw new ArgumentOutOfRangeException(nameof(variable.AllowMultiple), variable.AllowMultiple, "Single value parameters don't allow mutiple values.");
            if (variable.DefaultValue?.Length < 1)
                throw new ArgumentOutOfRangeException(nameof(variable.DefaultValue), variable.DefaultValue, "The default value is required.");

            // The null-forgiving first element assumes a non-empty default array; the constructor
            // throws only when that array is empty.
            _defaultValue = FromCIM(variable.DefaultValue!.First(), _dataType);
            _value = variable.BoundValue?.Length > 0
                ? FromCIM(variable.BoundValue!.First(), _dataType)
                : _defaultValue;
            _valueText = BindVariableUtil.ToString(_value, _dataType);
        }

        public override string? ToString()
        {
            return BindVariableUtil.ToString(_value, _dataType);
        }

        public override void ResetDefaults()
        {
            Value = DefaultValue;
        }

        public override object[] GetValues()
        {
            // The comparison is on object references. After construction without a bound value, or
            // after ResetDefaults, _value holds the default object, and an empty array is
            // returned.
            if (_value != _defaultValue)
            {
                var cimValue = ToCIM(_value, _dataType);
                return new object[] { cimValue };
            }
            else
            {
                return new object[] { };
            }
        }

        public object Value
        {
            get => _value;
            set
            {
                // Only a real change rewrites ValueText, which goes through the base setter and
                // also marks the parameter modified.
                if (SetProperty(ref _value, value))
                {
                    ValueText = BindVariableUtil.ToString(_value, _dataType);
                    IsModified = true;
                }
            }
        }

        public object DefaultValue
        {
            get => _defaultValue;
            set => SetProperty(ref _defaultValue, value);
        }
    }
}
