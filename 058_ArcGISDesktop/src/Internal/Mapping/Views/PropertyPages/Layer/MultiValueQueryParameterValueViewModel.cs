/*
 * One checkable value in a multi-value query parameter list. Its text comes from BindVariableUtil
 * formatted for the parameter's data type, and each change of its selection is reported to the
 * owning manager.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
#nullable enable
    internal class MultiValueQueryParameterValueViewModel : PropertyChangedBase
    {
        private object? _value;
        private bool _isSelected;
        private BindVariableType _dataType;
        private IMultiValueQueryParameterManager? _multiValueManager;

        public MultiValueQueryParameterValueViewModel(IMultiValueQueryParameterManager? multiValueManager, object? value, BindVariableType dataType,
            bool isSelected)
        {
            _multiValueManager = multiValueManager;
            _value = value;
            _dataType = dataType;
            _isSelected = isSelected;
        }

        public override string? ToString()
        {
            return BindVariableUtil.ToString(_value, _dataType);
        }

        public object? Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // ItemSelected runs only when the value really changes; the selection passed to
                // the constructor sets the field directly and reports nothing.
                if (SetProperty(ref _isSelected, value))
                    _multiValueManager!.ItemSelected();
            }
        }
    }
}
