/*
 * Edits the suggestion template of an indoors category, which is text holding {field} tokens.
 * Initialize loads the field infos for the category's layer, builds a name-sorted list of the
 * allowed fields with a "None" entry at index 0, and loads the current template. Text edits and
 * AddToTemplate both go through the TemplateText setter, which marks the parent dirty and
 * revalidates. ValidateRunnable sets the parent's valid and runnable state, and ExecuteAsync saves
 * the text through the category manager. The _settingDefaults flag keeps the loading steps from
 * counting as user edits.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
  class EditCategorySuggestionTemplateViewModel : EditCategoryPropertyBaseViewModel
  {
    public EditCategorySuggestionTemplateViewModel(CategoryBase item)
      : base(item)
    {
    }

    public override void Dispose()
    {
      base.Dispose();
    }

    /// <summary>
    /// While true, the TemplateText setter leaves IsDirty alone and ValidateRunnable returns true
    /// at once, so loading defaults neither dirties nor flags the tab.
    /// </summary>
    private bool _settingDefaults = false;
    /// <summary>
    /// Set at the end of Initialize on both the success and failure paths, so later calls return
    /// immediately.
    /// </summary>
    private bool _initialized = false;
    /// <summary>
    /// Because this is async void, callers such as the view's Loaded handler do not wait, and the
    /// field list is filled only after GetFieldInfos completes.
    /// </summary>
    public override async void Initialize()
    {
      if (_categoryItem == null || _initialized)
        return;

      base.Initialize();

      this._settingDefaults = true;
      //For TabItemViewModel Title
      this.ParentVM.Title = ConfigureCategoriesRes.TItleEditSuggestionTemplate;
      //UnsavedEdits prompt message
      this.ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_SuggestionTemplate;

      IndoorsCategory category = _categoryItem as IndoorsCategory;
      bool success = category != null;
      if (success)
        success = await GetFieldInfos(category.LayerUri);
      if (success)
      {
        this.TemplateField = null;
        this.TemplateText = string.Empty;

        //populate fields list
        this.TemplateFields = _fieldInfos.Where(fi => CreateCategorySuggestionsViewModel.IsAllowableTemplateFieldType(fi.DataType))
          .OrderBy(f => f.Name).Select(f => f).ToList();

        //add "None" item
        this.TemplateFields.Insert(0, new FieldNameInfo() { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = ArcGIS.Core.Data.FieldType.String });

        // This is assigned while _settingDefaults is still true, so the loaded template does not
        // mark the tab dirty.
        this.TemplateText = category.SuggestionTemplate;
        NotifyPropertyChanged(() => TemplateFields);
        NotifyPropertyChanged(() => EnableAddButton);

        // Validation runs against the loaded text; with IsDirty then reset to false, IsRunnable
        // stays false until the user edits.
        this._settingDefaults = false;
        //reset
        ValidateRunnable();
        this.ParentVM.IsDirty = false;
      }
      else
      {
        this.ParentVM.IsDirty = false;
        this.ParentVM.IsValid = false;
        this.ParentVM.ValidationMessage = ConfigureCategoriesRes.UnableToGetFieldInfo;

        ShowValidationMessage(ValidationMessageType.Error, this.ParentVM.ValidationMessage);
      }

      _initialized = true;
    }

    #region Properties
    public string InstructionalText
    {
      get { return CreateCategoryWizardRes.InstructionText_SuggestionsTemplate; }
    }

    private List<FieldNameInfo> _templateFields = new List<FieldNameInfo>();
    public List<FieldNameInfo> TemplateFields
    {
      get { return _templateFields; }
      set { SetProperty(ref _templateFields, value, () => TemplateFields); }
    }

    private FieldNameInfo _templateField = null;
    public FieldNameInfo TemplateField
    {
      get { return _templateField; }
      set
      {
        _templateField = value;
        NotifyPropertyChanged(() => TemplateField);
        NotifyPropertyChanged(() => EnableAddButton);
      }
    }

    private int _selectedFieldIndex = -1;
    public int SelectedFieldIndex
    {
      get { return _selectedFieldIndex; }
      set { SetProperty(ref _selectedFieldIndex, value, () => SelectedFieldIndex); }
    }

    /// <summary>
    /// True only when a real field, not the "None" entry, is selected.
    /// </summary>
    public bool EnableAddButton
    {
      get { return this.TemplateField != null && this.TemplateField.Name != CreateCategoryWizardRes.None; }
    }

    private string _templateText = string.Empty;
    public string TemplateText
    {
      get { return _templateText; }
      set
      {
        this._templateText = value;
        NotifyPropertyChanged(() => TemplateText);
        if (!this._settingDefaults)
          this.ParentVM.IsDirty = true;

        ValidateRunnable();
      }
    }
    #endregion

    /// <summary>
    /// For example, "Room " with fieldName NAME becomes "Room {NAME}"; the setter has already
    /// dirtied and validated before the picker resets.
    /// </summary>
    public void AddToTemplate(string fieldName)
    {
      this.TemplateText = this.TemplateText + "{" + fieldName + "}";
      //reset to "Select a field" option
      this.SelectedFieldIndex = 0;
      this.ParentVM.IsDirty = true;
      ValidateRunnable();
    }

    #region IActionExecute implementation
    /// <summary>
    /// Any exception from the update is logged and reported as false instead of propagating.
    /// </summary>
    public override async Task<bool> ExecuteAsync()
    {
      try
      {
        var ic = _categoryItem as IndoorsCategory;
        await CategoryManager.GetCategoryManager().UpdateSuggestionTemplateAsync(ic.Id, this.TemplateText);
      }
      catch (System.Exception ex)
      {
        Logger.Error(ex);
        return false;
      }
      return true;
    }
    #endregion

    public override bool ValidateRunnable()
    {
      if (this._settingDefaults)
        return true;

      ClearValidationMessage();
      ParentVM.IsValid = true;

      if (string.IsNullOrEmpty(this.TemplateText))
      {
        ParentVM.IsValid = false;
        ParentVM.ValidationMessage = CreateCategoryWizardRes.MissingSuggestionTemplate;
      }
      else
      {
        // A template containing a double quote character is rejected.
        if (this.TemplateText.IndexOf('"') != -1)
        {
          ParentVM.IsValid = false;
          ParentVM.ValidationMessage = CreateCategoryWizardRes.NoEmbeddedDoubleQuote;
        }
      }

      if (ParentVM.IsValid)
      {
        int found = 0;

        //better be enclosed with {...}; also make sure the field name actually exists
        int bracket1 = this.TemplateText.IndexOf('{');
        int bracket2 = this.TemplateText.IndexOf('}', bracket1 + 1);
        while (bracket1 != -1 && bracket2 != -1 && (bracket2 > bracket1))
        {
          //found one
          int length = bracket2 - bracket1 - 1;
          var fieldName = this.TemplateText.Substring(bracket1 + 1, length);
          // A result of -1 (no match) or 0 (matching only "None") is invalid; scanning continues,
          // but the message stays.
          if (this.TemplateFields.FindLastIndex(f => f.Name.Equals(fieldName)) <= 0)
          {
            ParentVM.IsValid = false;
            ParentVM.ValidationMessage = CreateCategoryWizardRes.InvalidFieldParameter;
          }
          else
          {
            found++;
          }

          // The next '{' is searched for from the closing brace just handled.
          bracket1 = this.TemplateText.IndexOf('{', bracket2);
          bracket2 = bracket1 == -1 ? -1 : this.TemplateText.IndexOf('}', bracket1 + 1);
        }

        //left bracket, but no right, or other...
        if (ParentVM.IsValid && bracket1 != -1 && bracket2 == -1)
        {
          ParentVM.IsValid = false;
          ParentVM.ValidationMessage = CreateCategoryWizardRes.InvalidFieldParameter;
        }

        // Text with no complete token, such as plain words, counts as a missing template.
        if (ParentVM.IsValid && found == 0)
        {
          //didn't find anything (probably no {...} at all
          ParentVM.IsValid = false;
          ParentVM.ValidationMessage = CreateCategoryWizardRes.MissingSuggestionTemplate;
        }
      }

      //having a little validation jingle
      if (!ParentVM.IsValid && !string.IsNullOrEmpty(ParentVM.ValidationMessage))
        ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);

      // Saving requires the text to be both valid and changed, so an unchanged template is never
      // runnable.
      ParentVM.IsRunnable = ParentVM.IsValid && this.ParentVM.IsDirty;

      return ParentVM.IsRunnable; // Indicate the run state back to the framework
    }
  }
}
