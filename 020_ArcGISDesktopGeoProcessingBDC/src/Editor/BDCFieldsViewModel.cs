/*
 * Lets the user review and edit the field list of a dataset whose BDCDatasetProperties arrive as
 * the first item of Data. InitializeAsync points the page's list at that object's own FieldsList,
 * so edits to the items change the dataset properties directly. It also sets whether names and
 * types are editable from FileFormat, rewrites type text to match the choice list, and hooks every
 * field's PropertyChanged. Each change to a field then recomputes IsValid. The data type choices
 * are rebuilt from FileFormat each time they are read, so InitializeAsync must have set
 * _datasetProperties first.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.BDC.Editor.Models;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
    internal class BDCFieldsViewModel : Page
    {
        /// <summary>
        /// A new RelayCommand is created on every read; it opens a fixed help topic, and its
        /// can-execute check always returns true.
        /// </summary>
        public ICommand LearnMoreCmd => new RelayCommand(() =>
        {
            FrameworkApplication.ShowHelpTopic("120002733");
        }, () => { return true; });

        private BDCDatasetProperties _datasetProperties;

        /// <summary>
        /// After InitializeAsync this is the same collection instance as
        /// _datasetProperties.FieldsList, not a copy.
        /// </summary>
        private ObservableCollection<DatasetField> _datasetFieldsListView;
        public ObservableCollection<DatasetField> DatasetFieldsListView
        {
            get => _datasetFieldsListView;
            set
            {
                if (_datasetFieldsListView != value)
                {
                    _datasetFieldsListView = value;
                }
            }
        }

        private bool _isNameColumnEnabled;
        private bool _isDatatypeColumnEnabled;

        /// <summary>
        /// Rebuilt on every read, so it reflects the current FileFormat; reading it before
        /// InitializeAsync succeeds dereferences a null _datasetProperties.
        /// </summary>
        public ObservableCollection<string> DataTypesChoiceList => LoadDataTypesChoiceList();

        public bool IsDatatypeColumnEnabled
        {
            get => _isDatatypeColumnEnabled;
            set
            {
                _isDatatypeColumnEnabled = value;
                NotifyPropertyChanged(nameof(IsDatatypeColumnEnabled));
            }
        }

        public bool IsNameColumnEnabled
        {
            get => _isNameColumnEnabled;
            set
            {
                _isNameColumnEnabled = value;
                NotifyPropertyChanged(nameof(IsNameColumnEnabled));
            }
        }

        /// <summary>
        /// Counts visible fields and returns true only when every field is visible; for example 3
        /// fields with 2 visible gives false. An empty list gives true, because 0 equals 0. With no
        /// properties or a null list the result is false.
        /// </summary>
        public bool AllVisible
        {
            get
            {
                var count = 0;

                if (_datasetProperties is null)
                    return false;

                if (_datasetProperties.FieldsList is null)
                    return false;

                var total = _datasetProperties.FieldsList.Count;

                foreach (var @field in _datasetProperties.FieldsList)
                {
                    if (@field.IsVisible)
                        count++;
                }

                if (total == count)
                    return true;

                return false;
            }
            set
            {
                // Writes IsVisible on each item; since this list shares its instance with
                // FieldsList, the getter sees the new values at once.
                foreach (var @field in DatasetFieldsListView)
                {
                    @field.IsVisible = value;
                }
            }
        }

        protected override Task InitializeAsync()
        {
            // Any other type, or a null, makes the page return false without setting the list or
            // the column flags.
            _datasetProperties = Data[0] as BDCDatasetProperties;

            if (_datasetProperties is null)
            {
                return Task.FromResult(false);
            }

            _datasetFieldsListView = _datasetProperties.FieldsList;

            // For shapefile, parquet and orc, both the name and the type columns are read-only;
            // every other format allows editing. The backing fields are written directly, so no
            // change notification is raised here.
            if (_datasetProperties.FileFormat == "shapefile" ||
                _datasetProperties.FileFormat == "parquet" ||
                _datasetProperties.FileFormat == "orc")
            {
                _isNameColumnEnabled = false;
                _isDatatypeColumnEnabled = false;
            }
            else
            {
                _isNameColumnEnabled = true;
                _isDatatypeColumnEnabled = true;
            }

            foreach (var field in _datasetFieldsListView)
            {
                field.IsNameColumnEnabled = _isNameColumnEnabled;
                field.IsDatatypeColumnEnabled = _isDatatypeColumnEnabled;

                // Underscores become spaces, so a stored "Big_Integer" reads "Big Integer" and
                // matches the entry in DataTypesChoiceList.
                field.Type = field.Type.Replace("_", " ");

                field.PropertyChanged += DatasetFieldItems_PropertyChanged;
            }

            return Task.FromResult(true);
        }

        private void DatasetFieldItems_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not DatasetField df)
                return;


            // Only the sender's name must be non-blank, but duplicates are checked across the
            // whole list with case-sensitive equality. For example, names "a", "b", "a" give 2
            // distinct values out of 3, so IsValid becomes false.
            var nameFieldPopulated = df.Name is not null && !string.IsNullOrWhiteSpace(df.Name);
            var containsDuplicatedFields = DatasetFieldsListView.Select(i => i.Name).Distinct().Count() < DatasetFieldsListView.Count();

            this.IsValid = nameFieldPopulated && !containsDuplicatedFields;
        }

        private ObservableCollection<string> LoadDataTypesChoiceList()
        {
            _dataTypesChoiceList = new ObservableCollection<string>();
            _dataTypesChoiceList.Add("Short");
            _dataTypesChoiceList.Add("Long");
            _dataTypesChoiceList.Add("Big Integer");
            _dataTypesChoiceList.Add("Float");
            _dataTypesChoiceList.Add("Double");

            // The order is the numeric types, then Date only for shapefile, then String, then BLOB
            // only for parquet or orc. A csv dataset gets Short, Long, Big Integer, Float, Double,
            // String.
            if (_datasetProperties.FileFormat == "shapefile")
                _dataTypesChoiceList.Add("Date"); // supported for shapefile only 

            _dataTypesChoiceList.Add("String");

            if (_datasetProperties.FileFormat == "parquet" ||
                _datasetProperties.FileFormat == "orc")
                _dataTypesChoiceList.Add("BLOB");

            return _dataTypesChoiceList;
        }

        private ObservableCollection<string> _dataTypesChoiceList;
    }
}
