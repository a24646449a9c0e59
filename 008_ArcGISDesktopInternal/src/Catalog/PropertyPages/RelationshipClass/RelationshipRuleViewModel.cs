using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using static ArcGIS.Desktop.Internal.Catalog.PropertyPages.RelationshipClass.RulesViewModel;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.RelationshipClass
{
  /// <summary>
  /// One rule row of the relationship class's rules page: the origin and destination subtypes with their cardinality
  /// bounds, and whether the rule is to be kept (added) or removed. A change after the initial load marks it Modified.
  /// </summary>
  internal class RelationshipRuleViewModel : PropertyChangedBase, IGPOperationItem
  {
    private string _originName, _originSubtype, _originMin, _originMax;
    private string _destinationName, _destinationSubtype, _destinationMin, _destinationMax, _cardinality;
    private bool _addRule;

    /// <summary>While true the fields are being filled from the stored rule and changes are not edits.</summary>
    public bool InitialLoad { get; set; }
    public EditState EditState { get; private set; } = EditState.Unchanged;

    public string OriginName { get => _originName; set => Set(ref _originName, value); }
    public string OriginSubtype { get => _originSubtype; set => Set(ref _originSubtype, value); }
    public string OriginMin { get => _originMin; set => Set(ref _originMin, value); }
    public string OriginMax { get => _originMax; set => Set(ref _originMax, value); }
    public string DestinationName { get => _destinationName; set => Set(ref _destinationName, value); }
    public string DestinationSubtype { get => _destinationSubtype; set => Set(ref _destinationSubtype, value); }
    public string DestinationMin { get => _destinationMin; set => Set(ref _destinationMin, value); }
    public string DestinationMax { get => _destinationMax; set => Set(ref _destinationMax, value); }
    public string Cardinality { get => _cardinality; set => Set(ref _cardinality, value); }
    public bool AddRule { get => _addRule; set => Set(ref _addRule, value); }

    // The update tool's messages for this rule (the page reads HasCommitError after the tool runs).
    public bool HasValidationError => !string.IsNullOrEmpty(ValidationError);
    public string ValidationError { get; set; }
    public bool HasCommitError => !string.IsNullOrEmpty(CommitError);
    public string CommitError { get; set; }
    public bool HasCommitWarning => !string.IsNullOrEmpty(CommitWarning);
    public string CommitWarning { get; set; }

    private void Set<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string name = "")
    {
      if (!InitialLoad && !Equals(field, value))
        EditState = EditState.Modified;
      SetProperty(ref field, value, name);
    }
  }
}
