/*
 * Backs an editable grid of optional connection parameters, where each row is a Record holding a
 * parameter name and a value. Rows come from a comma-separated "name=value" string through
 * AddRecords or ReplaceRecords, or from the grid's new-row template through
 * INewRowTemplateConsumer, which allows new rows only while the property is enabled. A parameter
 * name that matches an entry in the supplied default list, in any case, is stored in that entry's
 * spelling. Outside test mode, a deletion removes the selected row and then calls the registered
 * grid callback so the view can update its state.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Behaviors;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal class OptionalProperty : ConnectionPropertyBase, INewRowTemplateConsumer
    {
        private Record _selectedRecord = null;
        private Action<System.Collections.Specialized.NotifyCollectionChangedEventArgs> _dataGridViewCallback = null;
        private bool _showOptionalProperties = false;

        private bool _isEnabled = true;
        private ObservableCollection<Record> _records = new ObservableCollection<Record>();
        private ObservableCollection<string> _defaultParameters = new ObservableCollection<string>();

        /// <summary>
        /// The list always starts with one blank row, so it is never empty before any records are
        /// loaded.
        /// </summary>
        public OptionalProperty(OptionalPropertyInfo o, bool isEnabled = true)
        {
            if (o != null)
                _defaultParameters = o.DefaultOptionalProperties;
            IsEnabled = isEnabled;
            AddRecords(string.Empty);
        }

        #region Overrides

        public override bool HasValue
        {
            // The optional list never blocks a connection: it counts as filled even when every row
            // is blank.
            get { return true; }
        }

        public override bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    this.NotifyPropertyChanged("IsEnabled");
                }
            }
        }
        #endregion

        internal class Record : PropertyChangedBase
        {
            private ObservableCollection<string> _defaultParameters = new ObservableCollection<string>();
            private string _parameter = string.Empty;
            private string _value = string.Empty;

            public Record(ObservableCollection<string> defaultParameters, string parameter, string value = "")
            {
                this.DefaultParameters = defaultParameters;

                // Matches the given name against the defaults while ignoring case, and keeps the
                // default's spelling. With defaults {"Timeout"}, "timeout" is stored as "Timeout",
                // and a name not in the list is stored as given.
                string defaultParam = defaultParameters.FirstOrDefault(p => p.Equals(parameter, StringComparison.InvariantCultureIgnoreCase));
                if (!string.IsNullOrEmpty(defaultParam))
                    this.Parameter = defaultParam;
                else
                    this.Parameter = parameter;

                this.Value = value;
            }

            /// <summary>
            /// Leaves an empty default list, and an empty name and value, from the field
            /// initializers.
            /// </summary>
            public Record() { }

            public ObservableCollection<string> DefaultParameters
            {
                get
                {
                    return _defaultParameters;
                }
                set
                {
                    _defaultParameters = value ?? new ObservableCollection<string>();
                    NotifyPropertyChanged("DefaultParameters");
                }
            }

            public string Parameter
            {
                get
                {
                    return _parameter;
                }
                set
                {
                    _parameter = value ?? string.Empty;
                    NotifyPropertyChanged("Parameter");
                }
            }

            public string Value
            {
                get
                {
                    return _value;
                }
                set
                {
                    _value = value ?? string.Empty;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        public ObservableCollection<Record> Records
        {
            get { return _records; }
            private set
            {
                _records = value ?? new ObservableCollection<Record>();
                this.NotifyPropertyChanged("Records");
            }
        }

        public Record SelectedRecord
        {
            get { return _selectedRecord; }
            set
            {
                _selectedRecord = value;
                this.NotifyPropertyChanged("SelectedRecord");
            }
        }

        /// <summary>
        /// Holds only one callback, so a later registration replaces the earlier one.
        /// </summary>
        public void registerDataGridCallback(Action<System.Collections.Specialized.NotifyCollectionChangedEventArgs> dataGridViewCallback)
        {
            this._dataGridViewCallback = dataGridViewCallback;
        }

        public virtual ICommand OnDelete
        {
            // Returns a new command on each read. When executed, it deletes whichever row is
            // selected at that moment.
            get { return new RelayCommand(() => OnDeleteImpl(), true); }
        }

        public bool ShowOptionalProperties
        {
            get { return _showOptionalProperties; }
            set
            {
                if (_showOptionalProperties != value)
                {
                    _showOptionalProperties = value;
                    this.NotifyPropertyChanged("ShowOptionalProperties");
                }
            }
        }

        /// <summary>
        /// The grid may add a row only while the property is enabled.
        /// </summary>
        bool INewRowTemplateConsumer.CanCreateNewRow()
        {
            return _isEnabled;
        }

        void INewRowTemplateConsumer.CreateNewRow()
        {
            AddRecords(string.Empty);
        }

        /// <summary>
        /// Clears all rows before parsing, so passing an empty string leaves exactly one blank row.
        /// </summary>
        public void ReplaceRecords(string records)
        {
            Records.Clear();
            AddRecords(records);
        }

        private void OnDeleteImpl()
        {
            if(SelectedRecord == null)
            {
                return;
            }
            // Outside test mode, the removal is queued on the UI dispatcher. In test mode, it runs
            // at once and no callback is made.
            if (!FrameworkApplication.TestMode)
            {
                // Captures the selection now, so a change of selection before the queued removal
                // runs cannot change which row is deleted.
                Record recordToDelete = SelectedRecord;
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Records.Remove(recordToDelete);
                    //Trigger callback to update ui after Delete, so required icon state is displayed accordingly

                    _dataGridViewCallback(null);
                }));
            }
            else
            {
                Records.Remove(SelectedRecord);
            }

        }

        private void AddRecords(string records)
        {
            // Empty input adds one blank row and leaves ShowOptionalProperties unchanged. Any
            // other input turns the section on before parsing.
            if (string.IsNullOrEmpty(records))
            {
                Record record = new Record(_defaultParameters, string.Empty);
                Records.Add(record);
                return;
            }
            ShowOptionalProperties = true;
            // Splits on every comma, so a value cannot itself contain a comma.
            var tokens = records.Split(',');
            foreach (var token in tokens)
            {
                var idx = token.IndexOf('=');
                // The check idx > 0 skips tokens with no '=' or with a leading '='. For example,
                // "a=1,=x,b=" yields a row a with value 1 and a row b with an empty value.
                if (idx > 0 && idx <= token.Length - 1)
                {
                    var parameter = token.Substring(0, idx);
                    var value = string.Empty;
                    // When '=' is the last character, the value stays empty. Otherwise everything
                    // after the first '=' is the value, so "k=v=w" gives parameter "k" and value
                    // "v=w".
                    if (idx < token.Length - 1)
                        value = token.Substring(idx + 1, token.Length - idx - 1);

                    Record record = new Record(_defaultParameters, parameter, value);
                    Records.Add(record);
                }
            }
        }
    }
}
