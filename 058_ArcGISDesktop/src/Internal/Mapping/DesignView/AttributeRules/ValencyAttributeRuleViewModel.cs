using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>
  /// The view model of the valency rule, which its view makes: the valency directions (in and out) or the coverage (one
  /// box), the search for missing points only and the comparison rows, written to the rule's check parameters.
  /// </summary>
  internal class ValencyAttributeRuleViewModel : BaseReviewerAttributeRuleViewModel
  {
    /// <summary>The check parameters' keys: in direction, out direction, coverage, missing points only, one box, rule type.</summary>
    private static readonly string[] _checkParameterKeys = { "valencyin", "valencyout", "valencycoverage", "searchonlymissing", "isonebox", "ReviewerRuleType" };

    private object _secondaryAttributeSource;
    private bool _searchOnlyMissing;
    private object _attributeComparisonExpression;
    private object _useAbsoluteDistance;
    private bool _isOneBox;
    private int _valencyInDirection;
    private int _valencyOutDirection;
    private int _valencyCoverage;

    public ValencyAttributeRuleViewModel() : base(null, null)
    {
      ReviewerRuleType = ReviewerRuleType.ValencyRule;
      CheckParameters.Parameters[_checkParameterKeys[0]] = _valencyInDirection;
      CheckParameters.Parameters[_checkParameterKeys[1]] = _valencyOutDirection;
      CheckParameters.Parameters[_checkParameterKeys[2]] = _valencyCoverage;
      CheckParameters.Parameters[_checkParameterKeys[3]] = _searchOnlyMissing;
      CheckParameters.Parameters[_checkParameterKeys[4]] = _isOneBox;
      CheckParameters.Parameters[_checkParameterKeys[5]] = (int)ReviewerRuleType.ValencyRule;
    }

    /// <summary>The sources the secondary layer is chosen among.</summary>
    public ObservableCollection<object> AttributeSources { get; } = new ObservableCollection<object>();

    public object SecondaryAttributeSource
    {
      get => _secondaryAttributeSource;
      set => SetProperty(ref _secondaryAttributeSource, value);
    }

    /// <summary>Report only the points whose valency is missing.</summary>
    public bool SearchOnlyMissing
    {
      get => _searchOnlyMissing;
      set
      {
        if (SetProperty(ref _searchOnlyMissing, value))
          CheckParameters.Parameters[_checkParameterKeys[3]] = value;
      }
    }

    public object AttributeComparisonExpression
    {
      get => _attributeComparisonExpression;
      set => SetProperty(ref _attributeComparisonExpression, value);
    }

    public object UseAbsoluteDistance
    {
      get => _useAbsoluteDistance;
      set => SetProperty(ref _useAbsoluteDistance, value);
    }

    /// <summary>The rule's kind: one box (the coverage) rather than the in and out directions.</summary>
    public bool ValencyRuleType
    {
      get => IsOneBox;
      set => IsOneBox = value;
    }

    public bool IsOneBox
    {
      get => _isOneBox;
      set
      {
        if (SetProperty(ref _isOneBox, value))
        {
          CheckParameters.Parameters[_checkParameterKeys[4]] = value;
          NotifyPropertyChanged(nameof(ValencyRuleType));
        }
      }
    }

    public int ValencyInDirection
    {
      get => _valencyInDirection;
      set
      {
        if (SetProperty(ref _valencyInDirection, value))
          CheckParameters.Parameters[_checkParameterKeys[0]] = value;
      }
    }

    public int ValencyOutDirection
    {
      get => _valencyOutDirection;
      set
      {
        if (SetProperty(ref _valencyOutDirection, value))
          CheckParameters.Parameters[_checkParameterKeys[1]] = value;
      }
    }

    public int ValencyCoverage
    {
      get => _valencyCoverage;
      set
      {
        if (SetProperty(ref _valencyCoverage, value))
          CheckParameters.Parameters[_checkParameterKeys[2]] = value;
      }
    }

    /// <summary>The attribute comparison rows.</summary>
    public ObservableCollection<ValencyRuleProperty> ValencyRuleProperties { get; } = new ObservableCollection<ValencyRuleProperty>();
  }

  /// <summary>A row of the valency rule's attribute comparison: the degrees compared and the relation between them.</summary>
  internal class ValencyRuleProperty : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
  {
    private ReviewerOperator _selectedOperator;

    public string Left { get; set; }
    public string Right { get; set; }
    public string UnsearchedLeft { get; set; }
    public string UnsearchedRight { get; set; }
    /// <summary>The cells' margin, in the markup's thickness form (e.g. "10,0,0,0").</summary>
    public string Margin { get; set; }
    public bool HasUI { get; set; }
    public bool HasAdd { get; set; }
    public bool HasRemove { get; set; }
    public IList<ReviewerOperator> Operators { get; set; }

    public ReviewerOperator SelectedOperator
    {
      get => _selectedOperator;
      set => SetProperty(ref _selectedOperator, value);
    }
  }
}
