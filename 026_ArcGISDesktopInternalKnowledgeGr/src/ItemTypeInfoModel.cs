using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The type of a load table entity or relationship: its name, where the name comes from (a value
  /// typed in, a column, an expression or a multiple type lookup) with the expression or the lookup
  /// that gives it, and the property that identifies the rows.
  /// </summary>
  public class ItemTypeInfoModel : PropertyChangedBase
  {
    private string _name;
    private PropertyValueSourceType _nameValueSource;
    private ExpressionInfoModel _nameExpression;
    private bool _hasExpressionError;
    private MultipleTypeLookupInfoModel _multipleTypeLookup;
    private bool _hasTypeLookupError;
    private string _idProperty;

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    public PropertyValueSourceType NameValueSource
    {
      get => _nameValueSource;
      set
      {
        _nameValueSource = value;
        NotifyPropertyChanged(nameof(NameValueSource));
        NotifyPropertyChanged(nameof(NameIsValue));
        NotifyPropertyChanged(nameof(NameIsColumn));
        NotifyPropertyChanged(nameof(NameIsExpression));
        NotifyPropertyChanged(nameof(NameIsTypeLookup));
      }
    }

    public bool NameIsValue => _nameValueSource == PropertyValueSourceType.IsValue;

    public bool NameIsColumn => _nameValueSource == PropertyValueSourceType.IsColumn;

    public bool NameIsExpression => _nameValueSource == PropertyValueSourceType.IsExpression;

    public bool NameIsTypeLookup => _nameValueSource == PropertyValueSourceType.IsTypeLookup;

    /// <summary>The expression that gives the name (when <see cref="NameIsExpression"/>).</summary>
    public ExpressionInfoModel NameExpression
    {
      get => _nameExpression;
      set => SetProperty(ref _nameExpression, value);
    }

    public bool HasExpressionError
    {
      get => _hasExpressionError;
      set => SetProperty(ref _hasExpressionError, value);
    }

    /// <summary>The lookup that gives the type of each row (when <see cref="NameIsTypeLookup"/>).</summary>
    public MultipleTypeLookupInfoModel MultipleTypeLookup
    {
      get => _multipleTypeLookup;
      set => SetProperty(ref _multipleTypeLookup, value);
    }

    public bool HasTypeLookupError
    {
      get => _hasTypeLookupError;
      set => SetProperty(ref _hasTypeLookupError, value);
    }

    /// <summary>The name of the property that identifies the rows.</summary>
    public string IDProperty
    {
      get => _idProperty;
      set => SetProperty(ref _idProperty, value);
    }
  }
}
