/*
 * Edit model for an Indoors category's suggestion template, a text in which layer field names
 * appear in braces. Initialize loads the layer's field infos, keeps the fields of allowed template
 * types sorted by name behind a leading None entry, and loads the stored template. Adding a chosen
 * field appends a {Name} token, and every text change marks the parent pane dirty outside
 * initialization and revalidates. ValidateRunnable checks for quotes, unclosed braces and unknown
 * field names and sets the pane's IsValid and IsRunnable flags. ExecuteAsync stores the text
 * through the category manager.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    internal class EditCategorySuggestionTemplateViewModel : EditCategoryPropertyBaseViewModel
    {
        #region private members

        /// <summary>
        /// True while Initialize loads the stored template, so setting TemplateText does not mark
        /// the pane dirty and ValidateRunnable returns early.
        /// </summary>
        private bool _settingDefaults = false;
        private bool _initialized;
        private FieldNameInfo _templateField = null;
        private List<FieldNameInfo> _templateFields = new List<FieldNameInfo>();
        private int _selectedFieldIndex = -1;
        private string _templateText = string.Empty;

        #endregion private members

        #region ctor

        public EditCategorySuggestionTemplateViewModel(CategoryBase item) : base(item)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion ctor

        #region Initializations

        /// <summary>
        /// Because this is async void, callers cannot await it, and it runs only once per instance.
        /// On failure the pane is marked invalid with an error, and TemplateFields stays empty.
        /// </summary>
        public override async void Initialize()
        {
            if (_categoryItem == null || _initialized)
            {
                return;
            }
            base.Initialize();

            _settingDefaults = true;

            ParentVM.Title = ConfigureCategoriesRes.TItleEditSuggestionTemplate;
            ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_SuggestionTemplate;

            IndoorsCategory category = (_categoryItem as IndoorsCategory);
            bool success = category != null;
            if (success)
            {
                success = await GetFieldInfos(category.LayerUri);
            }
            if (success)
            {
                TemplateField = null;
                TemplateText = string.Empty;
                TemplateFields = _fieldInfos.Where(fi => CreateCategorySuggestionsViewModel.IsAllowableTemplateFieldType(fi.DataType))
                                            .OrderBy(f => f.Name)
                                            .Select(f => f)
                                            .ToList();
                // The list is changed after TemplateFields was assigned, so the explicit
                // notification below is what lets bindings see the None entry. That entry sits at
                // index 0, which ValidateRunnable and AddToTemplate rely on.
                TemplateFields.Insert(0, new FieldNameInfo()
                {
                    Alias = CreateCategoryWizardRes.None,
                    Name = CreateCategoryWizardRes.None,
                    DataType = FieldType.String
                });
                // This still runs inside defaults, so loading the stored text neither dirties the
                // pane nor validates it.
                TemplateText = category.SuggestionTemplate;
                this.NotifyPropertyChanged(() => TemplateFields);
                this.NotifyPropertyChanged(() => EnableAddButton);

                // Validation now runs on the loaded text, so an error in the stored template is
                // shown. IsDirty is cleared afterwards so that the unchanged template is not
                // treated as an edit.
                _settingDefaults = false;
                ValidateRunnable();
                ParentVM.IsDirty = false;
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

        #endregion Initializations

        #region UI members

        public string InstructionalText
        {
            get
            {
                return CreateCategoryWizardRes.InstructionText_SuggestionsTemplate;
            }
        }

        public List<FieldNameInfo> TemplateFields
        {
            get
            {
                return _templateFields;
            }
            set
            {
                SetProperty(ref _templateFields, value, () => TemplateFields);
            }
        }

        public FieldNameInfo TemplateField
        {
            get
            {
                return _templateField;
            }
            set
            {
                _templateField = value;
                this.NotifyPropertyChanged(() => TemplateField);
                this.NotifyPropertyChanged(() => EnableAddButton);
            }
        }

        public int SelectedFieldIndex
        {
            get
            {
                return _selectedFieldIndex;
            }
            set
            {
                SetProperty(ref _selectedFieldIndex, value, () => SelectedFieldIndex);
            }
        }

        /// <summary>
        /// False when nothing is selected or the None entry is selected; the comparison is by name.
        /// </summary>
        public bool EnableAddButton
        {
            get
            {
                return (TemplateField != null && TemplateField.Name != CreateCategoryWizardRes.None);
            }
        }

        /// <summary>
        /// Every assignment calls ValidateRunnable, including during defaults, where it returns at
        /// once.
        /// </summary>
        public string TemplateText
        {
            get
            {
                return _templateText;
            }
            set
            {
                _templateText = value;
                this.NotifyPropertyChanged(() => TemplateText);
                if (!_settingDefaults)
                {
                    ParentVM.IsDirty = true;
                }
                ValidateRunnable();
            }
        }

        /// <summary>
        /// Appends a brace token; for example, text "Room " and field Name give "Room {Name}".
        /// Setting TemplateText already marks the pane dirty and validates, and the selection goes
        /// back to index 0, the None entry.
        /// </summary>
        public void AddToTemplate(string fieldName)
        {
            TemplateText = TemplateText + "{" + fieldName + "}";
            SelectedFieldIndex = 0;
            ParentVM.IsDirty = true;
            ValidateRunnable();
        }

        #endregion UI members

        #region Command Implementations

        /// <summary>
        /// The text is stored exactly as typed. Any exception is logged and returns false, so the
        /// edit view stays open.
        /// </summary>
        public override async Task<bool> ExecuteAsync()
        {
            try
            {
                IndoorsCategory category = _categoryItem as IndoorsCategory;
                await CategoryManager.GetCategoryManager().UpdateSuggestionTemplateAsync(category.Id, TemplateText);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The rules are checked in order: the text is non-empty, has no double quote, every
        /// {token} names a layer field, no { is left unclosed after the last pair, and at least one
        /// token exists. Example: in "Room {Name} on {Floor}", where only Name is a field, the
        /// first pair spans 5 to 10 and yields Name (count 1). The next { at 15 and } at 21 yield
        /// Floor, which fails, so the pane becomes invalid.
        /// </summary>
        public override bool ValidateRunnable()
        {
            if (_settingDefaults)
            {
                return true;
            }

            ClearValidationMessage();

            ParentVM.IsValid = true;
            if (string.IsNullOrEmpty(TemplateText))
            {
                ParentVM.IsValid = false;
                ParentVM.ValidationMessage = CreateCategoryWizardRes.MissingSuggestionTemplate;
            }
            else if (TemplateText.IndexOf('"') != -1)
            {
                ParentVM.IsValid = false;
                ParentVM.ValidationMessage = CreateCategoryWizardRes.NoEmbeddedDoubleQuote;
            }

            if (ParentVM.IsValid)
            {
                int totalValues = 0;
                int startIndex = TemplateText.IndexOf('{');
                int endIndex = TemplateText.IndexOf('}', startIndex + 1);
                // The loop scans brace pairs from left to right. Text after a failed token is
                // still scanned but cannot make the template valid again. A nested {a{b} yields
                // the token a{b, which matches no field.
                while (startIndex != -1 && endIndex != -1 && endIndex > startIndex)
                {
                    string fieldName = TemplateText.Substring(startIndex + 1, endIndex - startIndex - 1);
                    // The match is exact and case-sensitive, so {name} is rejected when the field
                    // is Name. The "None" entry at index 0 is not a layer field and does not
                    // count as a match.
                    if (TemplateFields.FindLastIndex(f => f.Name.Equals(fieldName)) <= 0)
                    {
                        ParentVM.IsValid = false;
                        ParentVM.ValidationMessage = CreateCategoryWizardRes.InvalidFieldParameter;
                    }
                    else
                    {
                        totalValues++;
                    }
                    // The next search starts at the closing brace just used, so a pair that has
                    // been read is never revisited.
                    startIndex = TemplateText.IndexOf('{', endIndex);
                    endIndex = startIndex == -1 ? -1 : TemplateText.IndexOf('}', startIndex + 1);
                }

                // Catches a trailing opening brace with no closing one, as in {Name} {Floor, and
                // also a } that comes before the first {.
                if (ParentVM.IsValid && startIndex != -1 && endIndex == -1)
                {
                    ParentVM.IsValid = false;
                    ParentVM.ValidationMessage = CreateCategoryWizardRes.InvalidFieldParameter;
                }

                // Text with no tokens at all, such as plain Room, counts as a missing template.
                if (ParentVM.IsValid && totalValues == 0)
                {
                    ParentVM.IsValid = false;
                    ParentVM.ValidationMessage = CreateCategoryWizardRes.MissingSuggestionTemplate;
                }
            }

            // The error is shown only when validation failed and a message was set.
            if (!ParentVM.IsValid && !string.IsNullOrEmpty(ParentVM.ValidationMessage))
            {
                ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);
            }

            // The pane is runnable only with both a valid template and a user edit.
            ParentVM.IsRunnable = ParentVM.IsValid && ParentVM.IsDirty;
            return ParentVM.IsRunnable;
        }

        #endregion Command Implementations
    }
}
