/*
 * Wraps each item in a CheckWrapper with IsChecked and CanCheck flags, and keeps CheckedItems in
 * step by listening for IsChecked changes on each wrapper. Add(T, ...) is the path that attaches
 * this listener; wrappers added through the base Add(CheckWrapper) are not tracked. A wrapper also
 * re-raises the wrapped value's property notifications as its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
    internal class CheckWrapper<T> : PropertyChangedBase
    {
        private readonly CheckableObservableCollection<T> _parent;
        private T _value;
        private bool _isChecked;
        private bool _canCheck = true;

        public CheckWrapper(CheckableObservableCollection<T> parent)
        {
            _parent = parent;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (!SetProperty(ref _value, value, () => Value))
                    return;

                // When the value is a PropertyChangedBase, its notifications are re-raised from
                // the wrapper with the same arguments, so listeners on the wrapper see the inner
                // property names.
                if(_value is PropertyChangedBase)
                    (_value as PropertyChangedBase).PropertyChanged += (object o, System.ComponentModel.PropertyChangedEventArgs e) =>
                    {     
                        NotifyPropertyChanged(e);
                    };
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // While CanCheck is false, assignments are ignored silently, unchecking included.
                if (CanCheck)
                {
                    SetProperty(ref _isChecked, value, () => IsChecked);
                }
            }
        }

        public bool CanCheck
        {
            get { return _canCheck; }
            internal set { SetProperty(ref _canCheck, value, () => CanCheck); }
        }
    }

    internal class CheckableObservableCollection<T> : ObservableCollection<CheckWrapper<T>>
    {
        public ObservableCollection<T> CheckedItems { get; } = new ObservableCollection<T>();

        internal CheckableObservableCollection()
        { }

        internal CheckableObservableCollection(IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }

        public bool HasCheckedItems { get { return this.Items.Any(a => a.IsChecked); } }
        public void Add(T item, bool isChecked = false, bool canCheck = true)
        {
            // The initializer sets Value, then IsChecked, then CanCheck, so isChecked takes effect
            // even when canCheck is false. The listener is attached after that, so the first check
            // is not reported, which is why the item is added to CheckedItems by hand below.
            var wrapper = new CheckWrapper<T>(this) { Value = item, IsChecked = isChecked, CanCheck = canCheck };
            Add(wrapper);
            wrapper.PropertyChanged += WrapperOnPropertyChanged;

            if (isChecked)
            {
                CheckedItems.Add(item);
            }
        }

        private void WrapperOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsChecked"))
            {
                var checkWrapper = sender as CheckWrapper<T>;
                if (checkWrapper == null)
                    return;

                if (checkWrapper.IsChecked)
                {
                    // Equal values each get an entry, and Remove takes out only the first equal
                    // one.
                    CheckedItems.Add(checkWrapper.Value);
                }
                else
                {
                    CheckedItems.Remove(checkWrapper.Value);
                }
            }
        }

        /// <summary>
        /// Wrappers whose CanCheck is false keep their state; ClearAll below behaves the same way.
        /// </summary>
        public void SelectAll()
        {
            if(this.Items != null)
                foreach (var item in this.Items)
                {
                    item.IsChecked = true;
                }
        }

        public void ClearAll()
        {
            if (this.Items != null)
                foreach (var item in this.Items)
                {
                    item.IsChecked = false;
                }
        }
    }
}
