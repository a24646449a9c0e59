/*
 * Lets the user choose which fields of an indoors category's layer are searchable. Initialize
 * reads the layer's fields through GetFieldInfos, keeps those of searchable types sorted by name,
 * pre-checks the ones already in the category's search list, and then watches each field's
 * IsSearchable flag. While _settingDefaults is set, checkbox changes neither mark the pane dirty
 * nor revalidate. ExecuteAsync sends the names of the checked fields to the category manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Indoors
{
    internal class EditCategorySearchFieldsViewModel : EditCategoryPropertyBaseViewModel
    {
        #region Member Variables
        /// <summary>
        /// True while Initialize is loading; it suppresses dirty marking and validation. It is
        /// cleared only when the field read succeeds.
        /// </summary>
        private bool _settingDefaults = false;
        private bool _initialized = false;
        private List<SearchableFieldInfo> _candidateFields = new List<SearchableFieldInfo>();
        #endregion

        #region Constructor
        public EditCategorySearchFieldsViewModel(CategoryBase item) : base(item)
        {
        }
        #endregion

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Being async void, this returns to the Loaded handler at the first await. _initialized is
        /// set only after the field read and the list build have finished.
        /// </summary>
        public override async void Initialize()
        {
            if (_categoryItem == null || _initialized)
                return;

            base.Initialize();

            _settingDefaults = true;

            this.ParentVM.Title = ConfigureCategoriesRes.TitleEditSearchFields;
            this.ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_SearchFields;

            // A category that is not an IndoorsCategory skips the field read and falls into the
            // error branch below.
            bool getInfoOK = _categoryItem is IndoorsCategory;
            if (getInfoOK)
            {
                getInfoOK = await GetFieldInfos(((IndoorsCategory)_categoryItem).LayerUri);
            }

            if (getInfoOK)
            {
                // Example: fields Zone, Name and a non-searchable type give candidates Name and
                // Zone in that order, each with a simple type string for display.
                var fieldNS = from fi in _fieldInfos
                              where CreateCategorySearchFieldsViewModel.IsSearchableDataType(fi.DataType)
                              orderby fi.Name
                              select new SearchableFieldInfo
                              {
                                  Name = fi.Name,
                                  Alias = fi.Alias,
                                  DataType = CreateCategorySearchFieldsViewModel.GetSimpleDataTypeString(fi.DataType)
                              };
                this.CandidateFields = fieldNS.ToList();

                foreach (var field in this.CandidateFields)
                {
                    // Pre-checking happens while _settingDefaults is still true, so these
                    // assignments do not mark the pane dirty.
                    if (((IndoorsCategory)_categoryItem).SearchFields.Contains(field.Name))
                        field.IsSearchable = true;

                    field.PropertyChanged += Field_PropertyChanged;
                }
                _settingDefaults = false;
                ValidateRunnable();
            }
            else
            {
                // In this branch _settingDefaults stays true. Later ValidateRunnable calls return
                // true at once, and checkbox changes are ignored.
                this.ParentVM.IsDirty = false;
                this.ParentVM.IsValid = false;
                this.ParentVM.ValidationMessage = ConfigureCategoriesRes.UnableToGetFieldInfo;
                ShowValidationMessage(ValidationMessageType.Error, this.ParentVM.ValidationMessage);
            }

            _initialized = true;
        }

        /// <summary>
        /// Only an IsSearchable change made after loading counts as an edit. It sets IsDirty and
        /// revalidates.
        /// </summary>
        private void Field_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // raised by SearchableFieldInfo when IsSearchable changes
            var field = sender as SearchableFieldInfo;
            if (field != null && e != null && e.PropertyName == "IsSearchable")
            {
                if (!_settingDefaults)
                {
                    this.ParentVM.IsDirty = true;
                    ValidateRunnable();
                }
            }
        }

        public string InstructionalText
        {
            get
            {
                return CreateCategoryWizardRes.InstructionText_SearchFields;
            }
        }

        public List<SearchableFieldInfo> CandidateFields
        {
            get { return _candidateFields; }
            set
            {
                SetProperty(ref _candidateFields, value, () => CandidateFields);
            }
        }

        /// <summary>
        /// The names are sent in candidate order, which is sorted by name. Any exception, including
        /// one from a category that is not an IndoorsCategory, is logged, and false is returned.
        /// </summary>
        public override async Task<bool> ExecuteAsync()
        {

            try
            {
                var indoorsCategory = _categoryItem as IndoorsCategory;
                List<string> fields = new List<string>();
                foreach (var field in CandidateFields)
                {
                    if (field.IsSearchable)
                    {
                        fields.Add(field.Name);
                    }
                }
                await CategoryManager.GetCategoryManager().UpdateSearchFieldsAsync(indoorsCategory.Id, fields);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: no checked fields gives IsValid false and the SelectSearchField error. Two
        /// checked fields with no change since loading gives IsValid true but IsRunnable false.
        /// </summary>
        public override bool ValidateRunnable()
        {
            if (_settingDefaults)
                return true;

            ClearValidationMessage();
            this.ParentVM.IsValid = true;


            int numSearchable = 0;
            foreach (var f in this.CandidateFields)
            {
                if (f.IsSearchable)
                    numSearchable++;
            }

            this.ParentVM.IsValid = numSearchable > 0 ? true : false;

            if (!this.ParentVM.IsValid)
            {
                this.ParentVM.ValidationMessage = CreateCategoryWizardRes.SelectSearchField;
                ShowValidationMessage(ValidationMessageType.Error, this.ParentVM.ValidationMessage);
            }

            this.ParentVM.IsRunnable = ((this.ParentVM.IsValid && this.ParentVM.IsDirty) ? true : false);
            return this.ParentVM.IsRunnable;
        }
    }
}
