/*
 * Edit model for choosing which fields of an Indoors category's layer are searchable. Initialize
 * loads the layer's field infos, keeps the fields whose data type is searchable, sorts them by
 * name, ticks those already in the category's SearchFields and then listens for tick changes. Each
 * change the user makes marks the parent pane dirty and revalidates. ValidateRunnable requires at
 * least one ticked field and sets the pane's IsValid and IsRunnable flags. ExecuteAsync sends the
 * ticked names to the category manager.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    internal class EditCategorySearchFieldsViewModel : EditCategoryPropertyBaseViewModel
    {
        #region private members

        /// <summary>
        /// True while Initialize applies the stored selection, so those changes count neither as
        /// edits nor as validation triggers.
        /// </summary>
        private bool _settingDefaults = false;
        /// <summary>
        /// Set at the end of Initialize, after either success or failure, so any later call returns
        /// at once.
        /// </summary>
        private bool _initialized = false;
        private List<SearchableFieldInfo> _candidateFields = new List<SearchableFieldInfo>();

        #endregion private members

        #region Constructor

        public EditCategorySearchFieldsViewModel(CategoryBase item) : base(item)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion Constructor

        #region Initializations

        /// <summary>
        /// Because this is async void, callers cannot await it, and the list fills in once
        /// GetFieldInfos completes. A category item that is not an IndoorsCategory, or a failed
        /// field lookup, leaves the pane invalid with an error and no candidate fields.
        /// </summary>
        public override async void Initialize()
        {
            if (_categoryItem == null || _initialized)
            {
                return;
            }
            base.Initialize();

            _settingDefaults = true;

            ParentVM.Title = ConfigureCategoriesRes.TitleEditSearchFields;
            ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_SearchFields;

            IndoorsCategory category = (_categoryItem as IndoorsCategory);
            bool success = category != null;
            if (success)
            {
                success = await GetFieldInfos(category.LayerUri);
            }
            if (success)
            {
                CandidateFields = _fieldInfos.Where(fi => CreateCategorySearchFieldsViewModel.IsSearchableDataType(fi.DataType))
                                             .OrderBy(f => f.Name)
                                             .Select(f => new SearchableFieldInfo()
                                             {
                                                 Name = f.Name,
                                                 Alias = f.Alias,
                                                 DataType = CreateCategorySearchFieldsViewModel.GetSimpleDataTypeString(f.DataType),
                                             })
                                             .ToList();

                // The ticks are set before the handler is attached, so applying the stored
                // selection raises no dirty change.
                foreach (SearchableFieldInfo fi in CandidateFields)
                {
                    if (category.SearchFields.Contains(fi.Name))
                    {
                        fi.IsSearchable = true;
                    }
                    fi.PropertyChanged += Field_PropertyChanged;
                }

                _settingDefaults = false;
                ValidateRunnable();
            }
            else
            {
                ParentVM.IsDirty = false;
                ParentVM.IsValid = false;
                ParentVM.ValidationMessage = ConfigureCategoriesRes.UnableToGetFieldInfo;
                ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);
            }
            _initialized = true;
        }

        /// <summary>
        /// Only IsSearchable changes count; any other property notification from a field is
        /// ignored.
        /// </summary>
        private void Field_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SearchableFieldInfo sfi = sender as SearchableFieldInfo;
            if (sfi != null && e != null)
            {
                if (e.PropertyName == "IsSearchable")
                {
                    if (!_settingDefaults)
                    {
                        ParentVM.IsDirty = true;
                        ValidateRunnable();
                    }
                }
            }
        }

        #endregion Initializations

        #region UI members

        public string InstructionalText
        {
            get
            {
                return CreateCategoryWizardRes.InstructionText_SearchFields;
            }
        }

        public List<SearchableFieldInfo> CandidateFields
        {
            get
            {
                return _candidateFields;
            }
            set
            {
                SetProperty(ref _candidateFields, value, () => CandidateFields);
            }
        }

        #endregion UI members

        #region Command Implementations

        /// <summary>
        /// The names are sent in CandidateFields order, which is alphabetical by name. Any
        /// exception is logged and returns false, so the pane stays on the edit view.
        /// </summary>
        public override async Task<bool> ExecuteAsync()
        {
            try
            {
                IndoorsCategory category = _categoryItem as IndoorsCategory;

                List<string> candidates = new List<string>();
                foreach (SearchableFieldInfo fi in CandidateFields)
                {
                    if (fi.IsSearchable)
                    {
                        candidates.Add(fi.Name);
                    }
                }
                await CategoryManager.GetCategoryManager().UpdateSearchFieldsAsync(category.Id, candidates);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// While defaults are being set it returns true without touching the pane. Otherwise the
        /// pane is valid only with at least one ticked field, and runnable only when it is also
        /// dirty. Example: three candidates with none ticked give searchable = 0, an error message
        /// and IsRunnable false.
        /// </summary>
        public override bool ValidateRunnable()
        {
            if (_settingDefaults)
            {
                return true;
            }

            ClearValidationMessage();

            ParentVM.IsValid = true;

            int searchable = 0;
            foreach (SearchableFieldInfo fi in CandidateFields)
            {
                if (fi.IsSearchable)
                {
                    searchable++;
                }
            }

            ParentVM.IsValid = searchable > 0;
            if (!ParentVM.IsValid)
            {
                ParentVM.ValidationMessage = CreateCategoryWizardRes.SelectSearchField;
                ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);
            }
            ParentVM.IsRunnable = ParentVM.IsValid && ParentVM.IsDirty;
            return ParentVM.IsRunnable;
        }

        #endregion Command Implementations
    }
}
