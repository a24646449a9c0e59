using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Represent field information for relevant user-specified fields to search by.
  /// </summary>
  public class SearchableFieldInfo : PropertyChangedBase
  {
    #region Data Members

    private Boolean _isSearchable;

    #endregion

    #region Properties

    /// <summary>
    /// Gets and sets the Name property.
    /// </summary>
    public String Name { get; set; }

    /// <summary>
    /// Gets and sets the Alias property.
    /// </summary>
    public String Alias { get; set; }

    /// <summary>
    /// Gets and sets the DataType property.
    /// </summary>
    public String DataType { get; set; }

    /// <summary>
    /// Gets and sets the IsSearchable property.
    /// </summary>
    public Boolean IsSearchable
    {
        get { return _isSearchable; }
        set { SetProperty(ref _isSearchable, value, () => IsSearchable); }
    }

    // These properties are used for dynamically constructing DataGrid and Narrator accessibility strings.
    public String AutomationId
    {
        // Strips every character that is not an ASCII letter or digit from Name. For example,
        // "ROOM_NAME 2" gives the suffix "ROOMNAME2". Name must be set before this is read.
        get { return $"{CreateCategoryWizardRes.AutomationId_SearchFieldsDatagridRow}_{Regex.Replace(Name, "[^0-9a-zA-Z]+", "")}"; }
    }

    public string NarratorText
    {
        get { return string.Format(CreateCategoryWizardRes.NarratorCheckBoxToggleSearchField, Name); }
    }

    #endregion
  }

  /// <summary>
  /// Represent view model for CreateCategory wizard.
  /// </summary>
  internal class CreateCategorySearchFieldsViewModel : CreateCategoryWizardPageViewModelBase
  {
    #region Data Members

    private string _validationErrorMessage = String.Empty;
    private List<SearchableFieldInfo> _candidateFields = new List<SearchableFieldInfo>();

    #endregion

    #region Constructor

    public CreateCategorySearchFieldsViewModel()
    {
      // Page stays invalid until at least one field is marked searchable.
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
      CreateCategoryWizardModel content = sender as CreateCategoryWizardModel;
      if (content == null)
        return;

      // reaction to user changing feature layer
      if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => content.SelectedLayer) && content.SelectedLayer == null
          || e.PropertyName == "ActiveMap")
      {
        this.IsValid = false;
        this.SetValidationToolTip();

        this.CandidateFields = new List<SearchableFieldInfo>();
      }
      else if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => content.FieldInfos)) // reaction to receiving updated field info
      {
        // Only String fields become candidates, sorted by name. New rows start with IsSearchable
        // false, so the UpdateSearchFields call below leaves the page invalid until the user ticks
        // a field.
        this.CandidateFields = content.FieldInfos.Where(fi => IsSearchableDataType(fi.DataType))
                                          .OrderBy(f => f.Name).Select(f => 
                                            new SearchableFieldInfo
                                            {
                                              Name = f.Name,
                                              Alias = f.Alias,
                                              DataType = GetSimpleDataTypeString(f.DataType),
                                            }).ToList();

        // Each new row is subscribed so that ticking or unticking it re-runs UpdateSearchFields.
        foreach (SearchableFieldInfo field in CandidateFields)
        {
          field.PropertyChanged += Field_PropertyChanged;
        }
        UpdateSearchFields();
      }
    }

    private void Field_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      SearchableFieldInfo fieldInfo = sender as SearchableFieldInfo;
      if (fieldInfo != null && e != null && e.PropertyName == "IsSearchable")
      {
        UpdateSearchFields();
      }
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
        return CreateCategoryWizardRes.InstructionText_SearchFields;
      }
    }

    /// <summary>
    /// Stores user-specified list of searchable fields for the sub type layer.
    /// </summary>
    public List<SearchableFieldInfo> CandidateFields
    {
      get { return this._candidateFields; }
      set
      {
        this.SetProperty(ref _candidateFields, value, () => CandidateFields);
      }
    }

    /// <summary> 
    /// Gets the error message of the data item at the specified column and row index. 
    /// </summary>
    /// <returns> Error message </returns>
    public string Error { get { return String.Empty; } }

    #endregion

    #region Methods

    /// <summary>
    /// Compares the given dataType with pre-defined searchable field data types.
    /// </summary>
    /// <param name="dataType"></param>
    internal static bool IsSearchableDataType(FieldType dataType)
    {
      return dataType == FieldType.String;
    }

    /// <summary>
    /// Gets a simple display name for the given data type.
    /// </summary>
    /// <param name="dataType"></param>
    internal static string GetSimpleDataTypeString(FieldType dataType)
    {
      // Some types get short display names, e.g. Single becomes "Float"; any other type shows its
      // enum name. Since candidates are filtered to String, "Text" is what appears here.
      switch (dataType)
      {
        case FieldType.Single:
          return "Float";
        case FieldType.SmallInteger:
          return "Short";
        case FieldType.Integer:
          return "Long";
        case FieldType.String:
          return "Text";
        default:
          return dataType.ToString();
      }
    }

    /// <summary>
    /// Used to generate an appropriate tooltip for the current operation
    /// </summary>
    protected override void SetValidationToolTip()
    {
      var validationMessage = CreateCategoryWizardRes.ToolTip_SearchFieldsPage;
      if (!IsValid)
        validationMessage = $"{validationMessage}\n{_validationErrorMessage}";

      Tooltip = validationMessage;
    }

    /// <summary>
    /// Updates the content model's searchable field list to match current state of user's selection.
    /// </summary>
    private void UpdateSearchFields()
    {
      // The model's SearchFields keeps the order of CandidateFields, which is sorted by name.
      List<string> tempSearchFields = new List<string>();
      foreach (SearchableFieldInfo info in CandidateFields)
      {
        if (info.IsSearchable)
          tempSearchFields.Add(info.Name);
      }

      if (tempSearchFields.Count == 0)
      {
        IsValid = false;
        _validationErrorMessage = CreateCategoryWizardRes.SelectSearchField;
        // Clears the model's list in place. If fields were ticked earlier, this is the same list
        // that was assigned in the branch below.
        this.CategoryWizardContent.SearchFields.Clear();
      }
      else
      {
        IsValid = true;
        _validationErrorMessage = String.Empty;
        this.CategoryWizardContent.SearchFields = tempSearchFields;
      }

      SetValidationToolTip();
      NotifyPropertyChanged(() => IsValid);
    }

    #endregion
  }
}
