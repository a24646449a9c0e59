using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using MapView = ArcGIS.Desktop.Mapping.MapView;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
    /// <summary>
    /// This is the view model for the common field control
    /// </summary>
    internal class MultiSelectCommonFieldVM : ViewModelBase
    {
        /// <summary>
        /// Constructor of the ViewModel
        /// </summary>
        public MultiSelectCommonFieldVM()
        {
        }

        /// <summary>
        /// Destructor of the ViewModel
        /// </summary>
        ~MultiSelectCommonFieldVM()
        {
        }

        /// <summary>
        /// Checked common fields.
        /// </summary>
        private string[] _selectedCommonFields = null;

        /// <summary>
        /// Initialized to false
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// Gets or sets the current checked common fields
        /// </summary>
        public string[] SelectedCommonFields
        {
            get { return _selectedCommonFields; }
            set 
            {
                // Writes back to the properties only after initialization has finished, so values
                // set while the list is being rebuilt are not pushed out.
                if (SetProperty(ref _selectedCommonFields, value) && _initialized && CommonFieldsProperties != null)
                    CommonFieldsProperties.SelectedFieldNames = SelectedCommonFields;
            }
        }

        /// <summary>
        /// Stores the available field items that can be checked
        /// </summary>
        private ObservableCollection<CommonFieldItem> _fieldsCollection = new ObservableCollection<CommonFieldItem>();
        public ObservableCollection<CommonFieldItem> FieldsCollection
        {
            get { return _fieldsCollection; }
            private set { SetProperty(ref _fieldsCollection, value); }
        }

        /// <summary>
        /// The properties of the shapefield (if applicable) and any current field selections of the view model
        /// </summary>
        private ArcGIS.Internal.Desktop.DataReviewer.Controls.FieldsProperties _commonFieldProperties;

        /// <summary>
        /// Gets or sets the current properties of the view model.
        /// </summary>
        public ArcGIS.Internal.Desktop.DataReviewer.Controls.FieldsProperties CommonFieldsProperties
        {
            get { return _commonFieldProperties; }
            set
            {
                SetProperty(ref _commonFieldProperties, value);
            }
        }

        /// <summary>
        /// Populates the list of common fields from the source tables of the given properties.
        /// If the properties are null or the SourceTables is null or contains 0 items no field list will be available.
        /// </summary>
        public void InitializeAsync(ArcGIS.Internal.Desktop.DataReviewer.Controls.FieldsProperties  commonFieldProperties)
        {
            ObservableCollection<CommonFieldItem> tempFieldsCollection = new ObservableCollection<CommonFieldItem>();
            // Cleared first so that any selection change during the rebuild is not written back to
            // the properties.
            _initialized = false;
            try
            {
                UpdateUIProperties(tempFieldsCollection);
                CommonFieldsProperties = commonFieldProperties;
                if (CommonFieldsProperties == null || CommonFieldsProperties.SourceTables == null || commonFieldProperties.SourceTables.Count < 1)
                {
                    // With no source tables, the selection is cleared and the list is left empty.
                    // This still counts as initialized.
                    SelectedCommonFields = null;
                    UpdateUIProperties(tempFieldsCollection);
                    _initialized = true;
                    return;
                }

                ObservableCollection<Field> fieldList = ReviewerRulesUtilities.GetCommonFieldListMulti(CommonFieldsProperties.SourceTables, commonFieldProperties.FieldTypesToDisplay, commonFieldProperties.ShapeFieldNames);
                if (fieldList == null)
                {
                    // Leaves _initialized false, so later changes to SelectedCommonFields are not
                    // written to the properties.
                    return;
                }

                foreach (Field field in fieldList)
                {
                    // Matches against the real field name, not the alias. With SelectedFieldNames
                    // = ["A"], field "A" with alias "Area" shows as "Area" and is checked.
                    if (CommonFieldsProperties.SelectedFieldNames != null && CommonFieldsProperties.SelectedFieldNames.Contains(field.Name))
                    {
                        // A null or empty alias falls back to the field name.
                        tempFieldsCollection.Add(new CommonFieldItem(field.AliasName == null || field.AliasName == "" ? field.Name : field.AliasName, true));
                    }
                    else
                    {
                        tempFieldsCollection.Add(new CommonFieldItem(field.AliasName == null || field.AliasName == "" ? field.Name : field.AliasName, false));
                    }
                }
                // Items are built in a temporary list first, so the bound collection changes only
                // on the UI thread.
                UpdateUIProperties(tempFieldsCollection);
                _initialized = true;
            }
            catch (Exception ex)
            {
                // Errors are only traced. _initialized stays false, and the list may be left
                // partly cleared.
                Trace.WriteLine("--- MultiSelectCommonFieldVM Error populating field names: " + ex.Message);
            }
        }

        /// <summary>
        /// Helper function to ensure access to the FieldCollection happens on UI thread
        /// </summary>
        /// <param name="fieldsCollection"></param>
        private void UpdateUIProperties(ObservableCollection<CommonFieldItem> fieldsCollection)
        {
            // An ObservableCollection bound to the ListBox can only be changed on the dispatcher
            // thread, so calls from other threads are sent back to it.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke blocks until the UI thread has finished, so _initialized is set only
                // after the list is filled.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UpdateUIProperties(fieldsCollection);
                });
                return;
            }
            // Clearing and refilling the existing collection keeps the ListBox bound to the same
            // instance instead of replacing it.
            FieldsCollection.Clear();
            foreach(CommonFieldItem item in  fieldsCollection)
            {
                FieldsCollection.Add(item);
            }
        }
    }
}
