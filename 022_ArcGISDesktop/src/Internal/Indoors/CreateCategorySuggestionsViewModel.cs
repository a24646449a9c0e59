using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Represent view model for CreateCategory wizard.
  /// </summary>
  internal class CreateCategorySuggestionsViewModel : CreateCategoryWizardPageViewModelBase
  {
    #region Data Members

    private FieldNameInfo _templateField = null;
    private String _validationErrorMessage = String.Empty;
    private List<FieldNameInfo> _templateFields = new List<FieldNameInfo>();
    /// <summary>
    /// -1 means no field is selected.
    /// </summary>
    private Int32 _selectedFieldIndex = -1;
    private String _templateText = String.Empty;

    #endregion

    #region Constructor

    public CreateCategorySuggestionsViewModel()
    {
      IsValid = false;
    }

    protected override void OnInitialize()
    {
      SetValidationToolTip();

      if (this.CategoryWizardContent != null)
      {
        this.CategoryWizardContent.PropertyChanged += CategoryWizardContent_PropertyChanged;
      }
    }

    private void CategoryWizardContent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var content = sender as CreateCategoryWizardModel;
      if (content == null)
        return;

      // && binds tighter than ||, so this reset runs on a cleared layer or on any ActiveMap
      // change.
      if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => content.SelectedLayer) && content.SelectedLayer == null
          || e.PropertyName == "ActiveMap")
      {
        this.TemplateField = null;
        this.SelectedFieldIndex = -1;
        this.TemplateFields = new List<FieldNameInfo>();
        this.TemplateText = String.Empty;
      }
      else if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => content.FieldInfos))
      {
        this.TemplateField = null;
        this.TemplateText = String.Empty;

        TemplateFields = content.FieldInfos.Where(fi => IsAllowableTemplateFieldType(fi.DataType))
                                      .OrderBy(f => f.Name).Select(f =>
                                         f).ToList();

        // A "None" entry is kept at index 0. The Add button is disabled while it is selected, and
        // AddToTemplate selects it again after each insert.
        TemplateFields.Insert(0, new FieldNameInfo { Alias = CreateCategoryWizardRes.None, Name = CreateCategoryWizardRes.None, DataType = FieldType.String});

        // Insert changes the list after the setter has already raised its change, so the binding
        // is notified again.
        NotifyPropertyChanged(() => TemplateFields);
        NotifyPropertyChanged(() => EnableAddButton);
      }

      // Runs on every model property change, including ones not handled above.
      Validate();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Instruction text property, for displaying user instruction text
    /// </summary>
    public string InstructionalText
    {
      get
      {
        return CreateCategoryWizardRes.InstructionText_SuggestionsTemplate;
      }
    }

    /// <summary>
    /// Stores available list of fields to display in search suggestion template.
    /// </summary>
    public List<FieldNameInfo> TemplateFields
    {
      get { return this._templateFields; }
      set
      {
        this.SetProperty(ref _templateFields, value, () => TemplateFields);
      }
    }

    /// <summary>
    /// Store currently selected field from template fields list.
    /// </summary>
    public FieldNameInfo TemplateField
    {
      get { return this._templateField; }
      set
      {
        // Notifies on every assignment, even an unchanged one, so the Add button state is
        // re-evaluated.
        this._templateField = value;
        NotifyPropertyChanged(() => TemplateField);
        NotifyPropertyChanged(() => EnableAddButton);
      }
    }

    /// <summary>
    /// Stores the index of currently selected field
    /// </summary>
    public Int32 SelectedFieldIndex
    {
      get { return _selectedFieldIndex; }
      set
      {
        SetProperty(ref _selectedFieldIndex, value, () => SelectedFieldIndex);
      }
    }

    /// <summary>
    /// Determine the enable state of 'Add Value' button.
    /// </summary>
    public Boolean EnableAddButton
    {
      get
      {
        return (TemplateField != null && TemplateField.Name != CreateCategoryWizardRes.None);
      }
    }
    /// <summary>
    /// Stores the template text representing current search suggestion template.
    /// </summary>
    public String TemplateText
    {
      get { return _templateText; }
      set
      {
        this._templateText = value;
        NotifyPropertyChanged(() => TemplateText);
        // Every edit revalidates, and a valid result is pushed to the model at once.
        Validate();
      }
    }

    /// <summary>
    /// Adds the given field to search suggestion template.
    /// </summary>
    /// <param name="fieldName"></param>
    public void AddToTemplate(String fieldName)
    {
      // Appends a placeholder; "Room " plus field ROOM_ID gives "Room {ROOM_ID}".
      this.TemplateText += "{" + fieldName + "}";

      this.SelectedFieldIndex = 0;

      Validate();
    }

    /// <summary>
    /// Gets the error message of the data item at the specified column and row index.
    /// </summary>
    /// <returns> Error message </returns>
    public string Error {get{return String.Empty;}}

    #endregion

    #region Methods
    /// <summary>
    /// Compares the given dataType with pre-defined allowable template field types.
    /// </summary>
    /// <param name="dataType"></param>
    internal static bool IsAllowableTemplateFieldType(FieldType dataType)
    {
      return dataType == FieldType.String;
    }

    /// <summary>
    /// Compare the current search suggestion template with the searchable fields to check its validity.
    /// </summary>
    public bool Validate()
    {
      IsValid = true;
      _validationErrorMessage = String.Empty;

      // If the text is empty, this check comes first. A double quote is also rejected, but the
      // brace scan below still runs and can overwrite this message.
      if (String.IsNullOrEmpty(TemplateText))
      {
        IsValid = false;
        _validationErrorMessage = CreateCategoryWizardRes.MissingSuggestionTemplate;
      }
      else if (TemplateText.IndexOf('"') != -1)
      {
        IsValid = false;
        _validationErrorMessage = CreateCategoryWizardRes.NoEmbeddedDoubleQuote;
      }

      // Counts the {name} pairs whose name matches a template field exactly, with case-sensitive
      // comparison; the "None" entry at index 0 is not a field. For example, "{NAME} - {FLOOR}"
      // gives 2 when both fields exist.
      int count = 0;
      int firstBraceIndex = TemplateText.IndexOf('{');
      int secondBraceIndex = TemplateText.IndexOf('}', firstBraceIndex + 1);

      while (firstBraceIndex != -1 && secondBraceIndex != -1 && secondBraceIndex > firstBraceIndex)
      {
        var fieldName = TemplateText.Substring(firstBraceIndex + 1, secondBraceIndex - firstBraceIndex - 1);

        if (TemplateFields.FindLastIndex(f => f.Name.Equals(fieldName)) <= 0)
        {
          IsValid = false;
          _validationErrorMessage = CreateCategoryWizardRes.InvalidFieldParameter;
        }
        else
          count++;

        // The search for the next pair resumes at the closing brace just found.
        firstBraceIndex = TemplateText.IndexOf('{', secondBraceIndex);
        secondBraceIndex = firstBraceIndex == -1 ? -1 : TemplateText.IndexOf('}', firstBraceIndex + 1);
      }

      // A trailing "{" with no closing brace, as in "{NAME} {FLO", is rejected, but only when no
      // earlier error was set.
      if (IsValid && firstBraceIndex != -1 && secondBraceIndex == -1)
      {
        IsValid = false;
        _validationErrorMessage = CreateCategoryWizardRes.InvalidFieldParameter;
      }

      // Text without any valid placeholder, such as "Room", is treated like a missing template.
      if (IsValid && count == 0)
      {
        IsValid = false;
        _validationErrorMessage = CreateCategoryWizardRes.MissingSuggestionTemplate;
      }

      SetValidationToolTip();
      NotifyPropertyChanged(() => IsValid);

      // Only a valid template reaches the model, so invalid edits leave the last valid one in
      // place.
      if (IsValid)
      {
        CategoryWizardContent.SuggestionTemplate = TemplateText;
      }

      return IsValid;
    }

    /// <summary>
    /// Used to generate an appropriate tooltip for the current operation
    /// </summary>
    protected override void SetValidationToolTip()
    {
      var validationMessage = CreateCategoryWizardRes.ToolTip_SuggestionsPage;
      if (!IsValid)
        validationMessage = $"{validationMessage}\n{_validationErrorMessage}";

      Tooltip = validationMessage;
    }

    #endregion
  }
}
