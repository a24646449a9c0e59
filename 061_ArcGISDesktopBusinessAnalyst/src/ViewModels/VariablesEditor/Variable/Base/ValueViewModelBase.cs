/*
 * Holds a picker's selected and default values as untyped objects with change notification, for
 * views that do not know the value type. The SelectedValueBase setter ignores an assignment equal
 * to the current value. Otherwise it notifies and calls OnSelectedValueChanged, which subclasses
 * extend. Error reporting follows IDataErrorInfo: subclasses supply Error and the indexer, and
 * HasError is derived from Error.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using System;
using System.Collections;
using System.ComponentModel;

namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base
{
    internal abstract class ValueViewModelBase : DefaultViewModelBase, IValueViewModelBase, IDataErrorInfo
    {
        #region Values

        protected readonly CIMStatisticalDataCollectionField[] SourceFields;
        private object _selectedValue;
        private object _defaultValue;

        public abstract IEnumerable Values { get; }

        public object SelectedValueBase
        {
            get => _selectedValue;
            set
            {
                // The static Equals also handles nulls, so setting null twice, or an equal boxed
                // value, raises nothing.
                if (Equals(_selectedValue, value))
                {
                    return;
                }
                _selectedValue = value;
                NotifyPropertyChanged(nameof(SelectedValueBase));
                OnSelectedValueChanged();
            }
        }

        public object DefaultValueBase
        {
            get => _defaultValue;
            set
            {
                if (Equals(_defaultValue, value))
                {
                    return;
                }
                _defaultValue = value;
                NotifyPropertyChanged(nameof(DefaultValueBase));
            }
        }

        /// <summary>
        /// Sets the selection with no notification or event, for use while the object is still
        /// being built.
        /// </summary>
        protected void InitValue(object value)
        {
            _selectedValue = value;
        }

        public abstract void SaveToSource();
        #endregion
        public string Title { get; }

        private bool _allowSelect = true;

        protected ValueViewModelBase(CIMStatisticalDataCollectionField[] sourceFields, string title)
        {
            Title = title;
            SourceFields = sourceFields;
        }

        public bool AllowSelect
        {
            get => _allowSelect;
            set => SetProperty(ref _allowSelect, value, nameof(AllowSelect));
        }

        /// <summary>
        /// Any non-empty Error text counts as an error.
        /// </summary>
        public bool HasError => !string.IsNullOrEmpty(Error);

        public abstract string this[string columnName] { get; }

        public abstract string Error { get; }
        /// <summary>
        /// Raised only when a subclass calls OnErrorChanged, not on every Error read.
        /// </summary>
        public event Action<ValueViewModelBase> ErrorChanged;
        public event Action<ValueViewModelBase> SelectedValueChanged;
        protected void OnErrorChanged()
        {
            ErrorChanged?.Invoke(this);
        }

        protected virtual void OnSelectedValueChanged()
        {
            SelectedValueChanged?.Invoke(this);
        }

    }
}
