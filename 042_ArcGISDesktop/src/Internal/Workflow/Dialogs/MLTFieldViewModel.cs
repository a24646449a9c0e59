/*
 * View model for one level of a multi-level field picker: it offers key/label pairs to choose
 * from, holds the chosen pair, and reports an error message through WPF validation. The item list
 * is changed only through ClearFieldItems and AddFieldItems, which run on the UI dispatcher, and
 * each change re-raises IsEditable.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    internal class MLTFieldViewModel : PropertyChangedBase, IDataErrorInfo
    {
        private string fieldName;
        /// <summary>
        /// Nullable, so "nothing selected" is distinct from a default pair.
        /// </summary>
        private KeyValuePair<object, string>? selectedField;
        private string errorInfo;

        public ReadOnlyObservableCollection<KeyValuePair<object, string>> FieldItems
        {
            get
            {
                // Builds the read-only wrapper once, over the underlying list, and reuses it.
                return this.readOnlyFieldItems ?? (this.readOnlyFieldItems = new ReadOnlyObservableCollection<KeyValuePair<object, string>>(this.fieldItems)); 
            }
        }

        private ReadOnlyObservableCollection<KeyValuePair<object, string>> readOnlyFieldItems;

        private ObservableCollection<KeyValuePair<object, string>> fieldItems = new ObservableCollection<KeyValuePair<object, string>>();

        public string FieldName
        {
            get { return this.fieldName; }
            set { SetProperty(ref this.fieldName, value, () => FieldName); }
        }

        public KeyValuePair<object, string>? SelectedField
        {
            get { return this.selectedField; }
            set { SetProperty(ref this.selectedField, value, () => SelectedField); }
        }

        /// <summary>
        /// False while the list is empty, so a bound editor can be disabled.
        /// </summary>
        public bool IsEditable
        {
            get { return this.FieldItems.Count > 0; }
        }

        /// <summary>
        /// The setter raises a change for SelectedField, so a binding that validates through
        /// IDataErrorInfo re-reads the indexer and shows or clears the message.
        /// </summary>
        internal string ErrorInfo
        {
            get { return this.errorInfo; }
            set
            {
                errorInfo = value;
                NotifyPropertyChanged(() => SelectedField);
            }
        }

        public MLTFieldViewModel()
        {
            fieldItems.CollectionChanged += delegate
            {
                NotifyPropertyChanged(() => IsEditable);
            };
        }

        public void ClearFieldItems()
        {
            // Dispatcher.Invoke runs the change on the UI thread, because the list is bound, and
            // blocks the caller until it is done.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                fieldItems.Clear();
            });
        }

        public void AddFieldItems(List<KeyValuePair<object, string>> kvps)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Each Add raises CollectionChanged, so IsEditable is notified once per added
                // item.
                kvps.ForEach(kvp =>
                {
                    fieldItems.Add(kvp);
                });
            });
        }

        #region IDataErrorInfo Members

        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the same ErrorInfo for any column name; null means no error.
        /// </summary>
        public string this[string columnName]
        {
            get { return ErrorInfo; }
        }

        #endregion
    }
}
