/*
 * Edits a query parameter that accepts several values as a list of checkable entries together with
 * a comma-separated text form, keeping the two in step. The list starts from the variable's bound
 * values, all checked, followed by any default values not already present. When nothing is bound,
 * those defaults start checked. Checking an entry rebuilds the text through ItemSelected. Typed
 * text is parsed by ValidateAndApplyValues, and a clean parse rebuilds the list from the original
 * values with the parsed values checked. _internalChange brackets bulk updates so that these two
 * paths do not trigger each other while the list or text is being rewritten.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
#nullable enable
    internal class MultiValueQueryParameterViewModel : QueryParameterViewModel, IMultiValueQueryParameterManager, IDataErrorInfo
    {
        private ObservableCollection<MultiValueQueryParameterValueViewModel> _values;
        /// <summary>
        /// Bound values captured by the constructor; ApplyNewValues rebuilds the list from these
        /// and not from the current entries.
        /// </summary>
        private object[]? _originalValues;
        private object[] _defaultValues;
        /// <summary>
        /// While its Value reads true, ItemSelected and ValidateAndApplyValues return early, so
        /// changes made in code do not re-enter the text and parsing logic.
        /// </summary>
        private RefCountBool _internalChange;
        /// <summary>
        /// Last text that went through parsing; ValidateAndApplyValues skips text equal to it, and
        /// it is also the key for reusing _lastValidatedErrorText.
        /// </summary>
        private string? _lastValidatedValuesText;
        private string? _lastValidatedErrorText;

        public MultiValueQueryParameterViewModel(IQueryParameterManager parameterManager, CIMDiscreteVariable variable) : base(parameterManager, variable)
        {
            if (!variable.AllowMultiple)
                throw new ArgumentOutOfRangeException(nameof(variable.AllowMultiple), variable.AllowMultiple, "Multiple value parameters have to allow mutiple values.");
            // Only an empty default array is rejected here.
            if (variable.DefaultValue?.Length < 1)
                throw new ArgumentOutOfRangeException(nameof(variable.DefaultValue), variable.DefaultValue, "The default value is required.");

            _internalChange = new RefCountBool();
            LoadValues(FromCIM(variable.BoundValue, _dataType), FromCIM(variable.DefaultValue, _dataType), isConstructor: true);
            // The initial text equals the last validated text, so the first read of ValueText does
            // not trigger a parse.
            _valueText = GetValuesText();
            _lastValidatedValuesText = _valueText;
            _lastValidatedErrorText = string.Empty;
        }

        /// <summary>
        /// Example: values [1, 2] and defaults [2, 3] give entries 1 checked, 2 checked and 3
        /// unchecked. With null or empty values, every default is added checked. The default list
        /// comes from _defaultValues, which is set only when isConstructor is true.
        /// </summary>
        internal void LoadValues(object[]? values, object[]? defaultValues, bool isConstructor = false)
        {
            if (isConstructor)
            {
                _originalValues = values;
                _defaultValues = defaultValues;
            }
            if (_values == null)
                _values = new ObservableCollection<MultiValueQueryParameterValueViewModel>();
            else
                _values.Clear();

            bool isSelected = true;
            if (values != null && values.Length > 0)
            {
                isSelected = false;
                foreach (var value in values)
                {
                    _values.Add(new MultiValueQueryParameterValueViewModel(this, value, _dataType, true));
                }
            }

            foreach (var value in _defaultValues)
            {
                // If a value is both specified and the default then don't add it twice.
                if (values == null || !values.Contains(value))
                    _values.Add(new MultiValueQueryParameterValueViewModel(this, value, _dataType, isSelected));
            }
        }

        public override string ToString()
        {
            return GetValuesText();
        }

        /// <summary>
        /// Checks exactly the entries whose value is a default; entries added from bound or typed
        /// values become unchecked but stay in the list. The text is then rebuilt from the new
        /// selection.
        /// </summary>
        public override void ResetDefaults()
        {
            _internalChange.SetValue(true);

            var defaultValues = _defaultValues ?? new object[0];

            foreach (var value in _values)
            {
                value.IsSelected = defaultValues.Contains(value.Value);
            }
            ResetValueText();

            IsModified = true;
            _internalChange.SetValue(false);
        }

        /// <summary>
        /// Assigning the freshly generated text while it equals _lastValidatedValuesText (and under
        /// _internalChange) skips parsing and clears any error state.
        /// </summary>
        public void ResetValueText()
        {
            _internalChange.SetValue(true);
            _lastValidatedErrorText = string.Empty;
            _lastValidatedValuesText = GetValuesText();
            ValueText = _lastValidatedValuesText;
            IsError = false;
            IsModified = true;
            _internalChange.SetValue(false);
        }

        public override object[] GetValues() 
        {
            // Counts entries that are non-default, or default but unchecked. Zero means only
            // defaults exist and all are checked, so an empty array is returned. Otherwise the
            // checked values are converted to their CIM form.
            if (_values.Where(v => _defaultValues.Contains(v.Value) ? !v.IsSelected : true).Count() <= 0)
                return new object[0];

            return _values?
                .Where(v => v.IsSelected)
                .Select(v => ToCIM(v.Value, _dataType))
                .ToArray();
        }

        public ObservableCollection<MultiValueQueryParameterValueViewModel> Values
        {
            get => _values;
            set => SetProperty(ref _values, value);
        }

        /// <summary>
        /// Stores the text, then parses it and may rebuild Values through ApplyNewValues, marks the
        /// parameter modified and raises the change notification.
        /// </summary>
        public override string? ValueText
        {
            get => _valueText;
            set
            {
                if (_valueText != value)
                {
                    _valueText = value;
                    ValidateAndApplyValues();
                    IsModified = true;
                    NotifyPropertyChanged(nameof(ValueText));
                }
            }
        }

        /// <summary>
        /// Joins the checked entries that have non-empty text. Text values are quote-encoded and
        /// wrapped in single quotes: checked "a" and "b" give 'a', 'b', while integers 1 and 2 give
        /// 1, 2.
        /// </summary>
        internal string GetValuesText()
        {
            var sb = new StringBuilder();
            foreach (var v in _values)
            {
                if (v is not null && v.IsSelected)
                {
                    string? text = v.ToString();
                    if (!string.IsNullOrEmpty(text))
                    {
                        if (_dataType == BindVariableType.Text)
                        {
                            text = BindVariableUtil.QuoteEncodeText(text);
                            sb.Append(sb.Length > 0 ? $", '{text}'" : $"'{text}'");
                        }
                        else
                        {
                            sb.Append(sb.Length > 0 ? $", {text}" : text);
                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// A null or empty list leaves the entries untouched. Example: originals [1], defaults [2,
        /// 3] and parsed [3, 5] reload 1, 2 and 3, check only 3, then append 5 as checked.
        /// </summary>
        internal void ApplyNewValues(List<object>? values)
        {
            if (values?.Count > 0)
            {
                _internalChange.SetValue(true);

                LoadValues(_originalValues, _defaultValues);
                // ToArray forces the Select, whose lambda is what sets each entry's IsSelected;
                // without it, no selection would be applied.
                var existingValues = _values
                    .Select(v =>
                    {
                        v.IsSelected = values.Contains(v.Value);
                        return v.Value;
                    }).ToArray();

                // Add any new values that don't exist already, as selected.
                foreach (var newValue in values)
                {
                    if (!existingValues.Contains(newValue))
                        _values.Add(new MultiValueQueryParameterValueViewModel(this, newValue, _dataType, true));
                }

                _internalChange.SetValue(false);
            }
        }

        internal bool IsDefaultValue(object value)
        {
            return _defaultValues.Contains(value);
        }

        /// <summary>
        /// Outside internal changes, checking an entry turns the new selection into text. That text
        /// is then parsed by ValidateAndApplyValues, which may rebuild the collection.
        /// </summary>
        void IMultiValueQueryParameterManager.ItemSelected()
        {
            if (_internalChange.Value)
                return;
            ValueText = GetValuesText();
        }

        string IDataErrorInfo.Error { get { return String.Empty; } }

        /// <summary>
        /// Only the ValueText column reports an error, taken from the last parse; every other
        /// column gets an empty string.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                var result = String.Empty;
                if ("ValueText" == columnName)//Validate property  
                {
                    result = _lastValidatedErrorText;
                }
                return result;
            }
        }

        /// <summary>
        /// Parses only text not seen before and not being set internally. A parse error sets
        /// IsError and leaves the entries unchanged; otherwise the parsed values are applied.
        /// </summary>
        internal void ValidateAndApplyValues()
        {
            if (!_internalChange.Value && _lastValidatedValuesText != _valueText)
            {
                _lastValidatedValuesText = _valueText;

                var result = BindVariableUtil.ParseValuesText(_valueText, _dataType);
                _lastValidatedErrorText = result.Item1;

                IsError = !string.IsNullOrEmpty(_lastValidatedErrorText);
                if (!IsError)
                    ApplyNewValues(result.Item2);
            }
        }
    }
}
