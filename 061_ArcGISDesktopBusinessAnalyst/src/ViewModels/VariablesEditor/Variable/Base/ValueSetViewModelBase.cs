/*
 * Gives the variables editor a picker bound to one property shared by a set of fields, where
 * TValue is the shown value and TPropertyValue the stored one. The constructor turns the property
 * expression into a PropertyInfo, and reads and writes then go through reflection on every source
 * field. Subclasses supply the conversions between the two types, unless an alias dictionary
 * overrides the read. The starting selection is the fields' common value, and DefaultValue when
 * they differ. SaveToSource writes the selection to every field unless it still equals
 * DefaultValue.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base
{
    internal abstract partial class ValueSetViewModelBase<TValue, TPropertyValue> : ValueViewModelBase
    {
        /// <summary>
        /// The options exposed through Values, and the fallback selection when no field supplies a
        /// value.
        /// </summary>
        protected TValue[] SourceValues { get; }

        private readonly PropertyInfo _valuePropertyInfo;
        /// <summary>
        /// Optional predicate, consulted only when GetDefaultValue is asked to consider valid
        /// values only.
        /// </summary>
        private Func<TValue, bool> _validateFunc;

        /// <summary>
        /// When set, it maps shown values to stored ones, and GetValueFromField matches on ToString
        /// text instead of calling PropertyValueToValue.
        /// </summary>
        private Dictionary<TValue, TPropertyValue> _aliases;
        protected ValueSetViewModelBase(
            CIMStatisticalDataCollectionField[] sourceFields,
            Expression<Func<CIMStatisticalDataCollectionField, TPropertyValue>> valueProperty,
            TValue[] sourceValues,
            string title,
            TValue defaultValue,
            Dictionary<TValue, TPropertyValue> aliases = null) : base(sourceFields, title)
        {

            SourceValues = sourceValues;
            _aliases = aliases;

            // The expression body must be a direct property access such as f => f.Prop. Any other
            // shape fails these casts.
            MemberExpression memberExpression = (MemberExpression)valueProperty.Body;
            _valuePropertyInfo = (PropertyInfo)memberExpression.Member;
            // DefaultValue has to be assigned before GetDefaultValue runs, because that method may
            // return it.
            DefaultValue = defaultValue;
            // Sets the value without change events. No validation predicate exists yet, so all
            // source values are treated as valid.
            InitValue(GetDefaultValue(false));
        }

        protected IEnumerable<TValue> GetSourceValues()
        {
            // Yields one value per field, duplicates included. Callers that need distinct values
            // apply Distinct themselves.
            return SourceFields.Select(GetValueFromField);
        }

        protected void SetValueToField(CIMStatisticalDataCollectionField field, TPropertyValue value)
        {
            _valuePropertyInfo.SetValue(field, value);
        }

        protected TValue GetValueFromField(CIMStatisticalDataCollectionField field)
        {
            var valueProperty = (TPropertyValue)_valuePropertyInfo.GetValue(field);
            // we need aliases fake solution but will work 
            if (_aliases!=null)
            {
                // When no alias matches, this yields the default key, which is null for a string
                // TValue.
                return _aliases.FirstOrDefault(k => k.Value.ToString().Equals(valueProperty?.ToString())).Key;
            }
            return PropertyValueToValue(valueProperty);
        }

        protected abstract TPropertyValue ValueToPropertyValue(TValue field);

        protected abstract TValue PropertyValueToValue(TPropertyValue field);

        public sealed override void SaveToSource()
        {
            if (SelectedValueBase == null ) { return; }
            // A selection still equal to DefaultValue leaves every field untouched, so fields with
            // different values keep them.
            if (!SelectedValueBase.Equals(DefaultValue))
            {
                var propertyValue = ValueToPropertyValue(SelectedValue);
                foreach (var field in SourceFields)
                {
                    SetValueToField(field, propertyValue);
                }
            }
        }

        public TValue SelectedValue
        {
            get => (TValue)SelectedValueBase;
            set => SelectedValueBase = value;
        }

        public TValue DefaultValue
        {
            get => (TValue)DefaultValueBase;
            set => DefaultValueBase = value;
        }

        public string SelectedValueText => SelectedValue?.ToString();
        /// <summary>
        /// Validate runs first, so error bindings are refreshed before SelectedValueChanged
        /// listeners run.
        /// </summary>
        protected sealed override void OnSelectedValueChanged()
        {
            Validate();
            base.OnSelectedValueChanged();
        }

        /// <summary>
        /// Replaces any earlier predicate. With setDefaultValue, it recomputes the selection from
        /// valid values only, then refreshes the error state.
        /// </summary>
        public void AddValidateFunc(Func<TValue, bool> validateFunc, bool setDefaultValue = false)
        {
            _validateFunc = validateFunc;
            if (setDefaultValue)
            {
                TrySetDefaultValue(true);
            }
            Validate();
        }

        /// <summary>
        /// It picks the common value when at most one distinct value passes the filter, and
        /// otherwise returns DefaultValue. For example, fields holding {A, A} give A, and {A, B}
        /// gives DefaultValue. With no fields, it falls back to the first qualifying SourceValues
        /// entry. For a value type such as int, an empty options list yields 0, which is never
        /// null, so 0 is returned.
        /// </summary>
        private TValue GetDefaultValue(bool onlyFromValidValues)
        {
            var useValidation = onlyFromValidValues && _validateFunc != null;
            var options = GetSourceValues().Distinct().ToArray();
            if (options.Where(value => !useValidation || _validateFunc(value)).Count() <= 1)
            {
                var firstValid = options.FirstOrDefault(
                           value => !useValidation || _validateFunc(value)
                       );
                if (firstValid != null)
                {
                    return firstValid;
                }
                return SourceValues.FirstOrDefault(value => !useValidation || _validateFunc(value));
            }
            return DefaultValue;
        }

        /// <summary>
        /// Always returns true. The new selection goes through the setter, so it raises change
        /// events and validation.
        /// </summary>
        public bool TrySetDefaultValue(bool onlyFromValidValues = false)
        {
            SelectedValue = GetDefaultValue(onlyFromValidValues);
            return true;
        }


        /// <summary>
        /// Raises the notifications bindings need to re-read SelectedValue, Error and HasError,
        /// then raises ErrorChanged.
        /// </summary>
        protected void Validate()
        {
            NotifyPropertyChanged(() => SelectedValue);
            NotifyPropertyChanged(() => SelectedValueBase);
            NotifyPropertyChanged(() => Error);
            NotifyPropertyChanged(() => HasError);
            OnErrorChanged();
        }

        public override IEnumerable Values => SourceValues;
        /// <summary>
        /// Error is whatever the indexer reports for SelectedValue.
        /// </summary>
        public sealed override string Error => this[nameof(SelectedValue)];
    }

    /// <summary>
    /// Version for a property stored as the same type it is shown as, so both conversions return
    /// their argument.
    /// </summary>
    internal abstract class ValueSetViewModelBase<TValue> : ValueSetViewModelBase<TValue, TValue>
    {
        protected ValueSetViewModelBase(
            CIMStatisticalDataCollectionField[] sourceFields,
            Expression<Func<CIMStatisticalDataCollectionField, TValue>> valueProperty,
            TValue[] sourceValues,
            string title,
            TValue defaultValue)
            : base(sourceFields, valueProperty, sourceValues, title, defaultValue)
        {
        }

        protected sealed override TValue PropertyValueToValue(TValue field)
        {
            return field;
        }

        protected sealed override TValue ValueToPropertyValue(TValue field)
        {
            return field;
        }
    }
}
