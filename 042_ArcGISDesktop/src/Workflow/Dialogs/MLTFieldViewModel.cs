using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
    // need PropertyChanged for notifing of SelectedField changes

    // need IDataErrorInfo for the Style 'ErrorTemplateTextBox' reference it src='{Binding ErrorInfo}'
    // -> ErrorTemplate in ControlTemplates.xaml uses the Tooltip -> Text='{Binding ElementName=AdornedElementPlaceholder, Path=AdornedElement.(Validation.Errors)/ErrorContent, Mode=OneWay})'
    // to display the ToolTip property of AdornedElementPlaceholder
    internal class MLTFieldViewModel : PropertyChangedBase, System.ComponentModel.IDataErrorInfo
    {
        private ObservableCollection<KeyValuePair<object,String>> fieldItems = new ObservableCollection<KeyValuePair<object, String>>();
        private ReadOnlyObservableCollection<KeyValuePair<object, String>> readOnlyFieldItems;
        /// <summary>
        /// Wraps the live list once in a read-only view and reuses it, so callers see later changes but
        /// cannot edit it.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyObservableCollection<KeyValuePair<object, String>> FieldItems => readOnlyFieldItems ?? (readOnlyFieldItems = new ReadOnlyObservableCollection<KeyValuePair<object, String>>(fieldItems));

        public MLTFieldViewModel() : base()
        {
            // IsEditable depends on the item count, so any change to the list must raise its
            // notification.
            fieldItems.CollectionChanged += (s, e) => NotifyPropertyChanged(() => IsEditable);
        }

        public void ClearFieldItems()
        {
            // Runs on the UI thread, because the bound collection may only be changed from the
            // dispatcher that owns it.
            System.Windows.Application.Current.Dispatcher.Invoke(() => { fieldItems.Clear(); });
        }

        public void AddFieldItems(List<KeyValuePair<object, String>> kvps)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => { kvps.ForEach(kvp => fieldItems.Add(kvp)); });
        }

        private string fieldName;
        public String FieldName
        {
            get { return fieldName; }
            set
            {
                // must set for initial value to show up, also covers updating
                this.SetProperty(ref this.fieldName, value, () => FieldName);
            }
        }

        Nullable<KeyValuePair<object, String>> selectedField;
        public Nullable<KeyValuePair<object, String>> SelectedField
        {
            get { return this.selectedField; }
            set
            {
                // must set for initial value to show up, also covers updating
                this.SetProperty(ref this.selectedField, value, () => SelectedField);
            }
        }

        /// <summary>
        /// The field can be edited only once it has at least one choice to offer.
        /// </summary>
        public Boolean IsEditable { get { return this.FieldItems.Count > 0; } }

        string errorInfo;
        internal String ErrorInfo // validation sets this
        {
            get { return this.errorInfo; }
            set
            {
                // The error is shown on the SelectedField binding,
                // so notify that property to have WPF re-validate it.
                this.errorInfo = value;
                NotifyPropertyChanged(() => SelectedField);
            }
        }

        public String Error => null;

        /// <summary>
        /// Every column reports the same error, so the message shows on whatever binding asks,
        /// including SelectedField.
        /// </summary>
        public String this[string columnName] => this.ErrorInfo;
    }
}
