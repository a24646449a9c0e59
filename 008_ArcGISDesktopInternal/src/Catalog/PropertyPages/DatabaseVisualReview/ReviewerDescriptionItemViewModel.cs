using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview
{
  /// <summary>
  /// One error description of a visual review rule on the database's data reviewer page. The rule keeps its
  /// descriptions as JSON (text, error type, enabled, default); the category, selection and validation state are
  /// the page's own. An edit of the text or of the enabled box tells the page.
  /// </summary>
  internal class ReviewerDescriptionItemViewModel : ViewModelBase
  {
    private readonly DataReviewerDefinitionDatabaseViewModel _baseVM;
    private string _descriptionString;
    private bool _isEnabled;
    private bool _isSelected;
    private bool _isValid = true;
    private string _validationError = string.Empty;

    [JsonConstructor]
    private ReviewerDescriptionItemViewModel() { }

    public ReviewerDescriptionItemViewModel(DataReviewerDefinitionDatabaseViewModel vm, string descriptionString, esriVisualReviewErrorType errorType,
      esriVisualReviewRuleCategory vrRuleCategory, bool isEnabled, bool isDefault)
    {
      _baseVM = vm;
      _descriptionString = descriptionString;
      ErrorType = errorType;
      VrRuleCategory = vrRuleCategory;
      _isEnabled = isEnabled;
      IsDefault = isDefault;
    }

    public string DescriptionString
    {
      get { return _descriptionString; }
      set
      {
        if (SetProperty(ref _descriptionString, value, () => DescriptionString))
          _baseVM?.UpdateViewModelProperties(this);
      }
    }

    public esriVisualReviewErrorType ErrorType { get; set; }

    public bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        if (SetProperty(ref _isEnabled, value, () => IsEnabled))
          _baseVM?.UpdateViewModelProperties(this);
      }
    }

    /// <summary>A default description cannot be deleted.</summary>
    public bool IsDefault { get; set; }

    [JsonIgnore]
    public esriVisualReviewRuleCategory VrRuleCategory { get; }

    [JsonIgnore]
    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }

    [JsonIgnore]
    public bool IsValid
    {
      get { return _isValid; }
      set { SetProperty(ref _isValid, value, () => IsValid); }
    }

    [JsonIgnore]
    public string ValidationError
    {
      get { return _validationError; }
      set { SetProperty(ref _validationError, value, () => ValidationError); }
    }
  }
}
