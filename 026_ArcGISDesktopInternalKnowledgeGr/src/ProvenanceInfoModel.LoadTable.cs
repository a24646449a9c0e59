/*
 * Holds the state of one provenance row in the load table. Its four built-in fields each carry a
 * value, a value source, an expression, an expression error flag and an editing flag. Its custom
 * properties are rebuilt whenever the configurations are set. Every setter that HasError or
 * SourceFormatted reads calls NotifyValidation, so those computed properties refresh in the view.
 * CreateProvenanceFromConfiguration rebuilds a row from a saved data loading entity, and it sets
 * the column names before the configurations because each custom property copies the column list
 * when it is made.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using DataLoadingEntity = ArcGIS.Core.CIM.CIMKnowledgeGraphDataLoadingEntity;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A provenance of the load table: its source, source type, source name and comment, each a value typed
  /// in, a column of the table or an expression over a row, and its custom provenance properties (one a
  /// configured custom property, at the configuration's index). A real provenance needs a source; a
  /// column must be among the table's columns and an expression must parse.
  /// </summary>
  public partial class ProvenanceInfoModel
  {
    /// <summary>
    /// Set once in the constructor and never replaced.
    /// </summary>
    private readonly LoadTableViewModel _parent;
    /// <summary>
    /// A placeholder row is exempt from every check in HasError.
    /// </summary>
    private bool _isPlaceholder;
    /// <summary>
    /// Replaced wholesale through its setter, never edited in place.
    /// </summary>
    private List<ProvenancePropertyConfiguration> _customProvenancePropertyConfigurations = new List<ProvenancePropertyConfiguration>();
    /// <summary>
    /// HasError checks column-sourced values against this list by exact, case-sensitive membership.
    /// </summary>
    private ObservableCollection<string> _availableColumnNames = new ObservableCollection<string>();

    public ProvenanceInfoModel(LoadTableViewModel parent)
    {
      _parent = parent;
    }

    public LoadTableViewModel Parent => _parent;

    public bool IsPlaceholder
    {
      get => _isPlaceholder;
      // Validation is re-raised on every set, because HasError returns false outright for a
      // placeholder.
      set { SetProperty(ref _isPlaceholder, value); NotifyValidation(); }
    }

    /// <summary>The source as the provenance lists show it: "?" while there is none.</summary>
    public string SourceFormatted => string.IsNullOrEmpty(_source) ? "?" : _source;

    public ObservableCollection<string> AvailableColumnNames
    {
      get => _availableColumnNames;
      set
      {
        // Null becomes an empty collection, so the Contains check in HasError never sees null; a
        // null list makes every named column count as missing.
        _availableColumnNames = value ?? new ObservableCollection<string>();
        NotifyPropertyChanged(nameof(AvailableColumnNames));
        // Custom properties already built keep the names copied when they were made; only rows
        // built afterwards see this list.
        NotifyValidation();
      }
    }

    /// <summary>The custom provenance properties' configurations; setting them makes a property for each.</summary>
    public List<ProvenancePropertyConfiguration> CustomProvenancePropertyConfigurations
    {
      get => _customProvenancePropertyConfigurations;
      set
      {
        // Null becomes an empty list, which clears all custom properties.
        _customProvenancePropertyConfigurations = value ?? new List<ProvenancePropertyConfiguration>();
        CustomProvenanceProperties.Clear();
        // Properties are created in ascending Index order whatever the list order; for example,
        // configurations with indexes 2, 0 and 1 produce properties ordered 0, 1, 2.
        foreach (var configuration in _customProvenancePropertyConfigurations.OrderBy(c => c.Index))
        {
          var property = new ProvenancePropertyInfoModel
          {
            Name = configuration.Name,
            Index = configuration.Index,
            FieldType = configuration.FieldType,
            IsRequired = configuration.IsRequired,
          };
          // Each property gets its own copy of the current column names, which later changes to
          // AvailableColumnNames do not reach.
          foreach (var columnName in _availableColumnNames)
            property.AvailableColumnNames.Add(columnName);
          CustomProvenanceProperties.Add(property);
        }
        NotifyPropertyChanged(nameof(CustomProvenancePropertyConfigurations));
      }
    }

    /// <summary>
    /// Get-only, so bindings always hold the same collection instance, which the configurations
    /// setter clears and refills.
    /// </summary>
    public ObservableCollection<ProvenancePropertyInfoModel> CustomProvenanceProperties { get; } = new ObservableCollection<ProvenancePropertyInfoModel>();

    private bool _useDocumentName;

    /// <summary>The source name is the name of the document the source picks (read when one is picked).</summary>
    public bool UseDocumentName
    {
      get => _useDocumentName;
      // Changing it raises no validation, as HasError does not read it.
      set => SetProperty(ref _useDocumentName, value);
    }

    /// <summary>
    /// A real provenance errs without a source, with a column not among the table's columns, or with an
    /// expression that does not parse.
    /// </summary>
    public bool HasError => !_isPlaceholder && (string.IsNullOrEmpty(_source)
      || new[] { (_sourceValueSource, _source), (_sourceTypeValueSource, _sourceType), (_sourceNameValueSource, _sourceName), (_commentValueSource, _comment) }
           .Any(f => f.Item1 == PropertyValueSourceType.IsColumn && !string.IsNullOrEmpty(f.Item2) && !_availableColumnNames.Contains(f.Item2))
      || _hasSourceExpressionError || _hasSourceTypeExpressionError || _hasSourceNameExpressionError || _hasCommentExpressionError);

    /// <summary>
    /// HasError and SourceFormatted have no backing fields, so every setter they read calls this to
    /// refresh both in the view.
    /// </summary>
    private void NotifyValidation()
    {
      NotifyPropertyChanged(nameof(HasError));
      NotifyPropertyChanged(nameof(SourceFormatted));
    }

    #region Source
    private string _source;
    private PropertyValueSourceType _sourceValueSource;
    private ExpressionInfoModel _sourceExpression;
    private bool _hasSourceExpressionError;
    private bool _isSourceEditing;

    public string Source
    {
      get => _source;
      // An empty source makes a real row err, and SourceFormatted shows "?" for it.
      set { SetProperty(ref _source, value); NotifyValidation(); }
    }

    public PropertyValueSourceType SourceValueSource
    {
      get => _sourceValueSource;
      set
      {
        // The three flags below derive from this one value, so each is re-raised along with it.
        SetProperty(ref _sourceValueSource, value);
        NotifyPropertyChanged(nameof(SourceIsValue));
        NotifyPropertyChanged(nameof(SourceIsColumn));
        NotifyPropertyChanged(nameof(SourceIsExpression));
        // The column check in HasError applies only to column-sourced values; for example, a
        // source "Doc" not among the columns errs after switching to IsColumn but not while it is
        // IsValue.
        NotifyValidation();
      }
    }

    /// <summary>
    /// IsTypeLookup makes all three flags false.
    /// </summary>
    public bool SourceIsValue => _sourceValueSource == PropertyValueSourceType.IsValue;
    public bool SourceIsColumn => _sourceValueSource == PropertyValueSourceType.IsColumn;
    public bool SourceIsExpression => _sourceValueSource == PropertyValueSourceType.IsExpression;

    /// <summary>The expression that gives the source (when SourceIsExpression).</summary>
    public ExpressionInfoModel SourceExpression
    {
      get => _sourceExpression;
      // Setting the expression does not re-validate; expression problems reach HasError only
      // through HasSourceExpressionError.
      set => SetProperty(ref _sourceExpression, value);
    }

    public bool HasSourceExpressionError
    {
      get => _hasSourceExpressionError;
      // HasError reads this flag directly, so it re-raises validation.
      set { SetProperty(ref _hasSourceExpressionError, value); NotifyValidation(); }
    }

    public bool IsSourceEditing
    {
      get => _isSourceEditing;
      set => SetProperty(ref _isSourceEditing, value);
    }
    #endregion Source

    #region SourceType
    private string _sourceType;
    private PropertyValueSourceType _sourceTypeValueSource;
    private ExpressionInfoModel _sourceTypeExpression;
    private bool _hasSourceTypeExpressionError;
    private bool _isSourceTypeEditing;

    public string SourceType
    {
      get => _sourceType;
      // Unlike the source, an empty source type never errs; it is checked only as a column name
      // when column-sourced.
      set { SetProperty(ref _sourceType, value); NotifyValidation(); }
    }

    public PropertyValueSourceType SourceTypeValueSource
    {
      get => _sourceTypeValueSource;
      set
      {
        // Same pattern as the source: the three flags and the column check depend on this value.
        SetProperty(ref _sourceTypeValueSource, value);
        NotifyPropertyChanged(nameof(SourceTypeIsValue));
        NotifyPropertyChanged(nameof(SourceTypeIsColumn));
        NotifyPropertyChanged(nameof(SourceTypeIsExpression));
        NotifyValidation();
      }
    }

    public bool SourceTypeIsValue => _sourceTypeValueSource == PropertyValueSourceType.IsValue;
    public bool SourceTypeIsColumn => _sourceTypeValueSource == PropertyValueSourceType.IsColumn;
    public bool SourceTypeIsExpression => _sourceTypeValueSource == PropertyValueSourceType.IsExpression;

    /// <summary>The expression that gives the source type (when SourceTypeIsExpression).</summary>
    public ExpressionInfoModel SourceTypeExpression
    {
      get => _sourceTypeExpression;
      // As with the source, setting the expression raises no validation.
      set => SetProperty(ref _sourceTypeExpression, value);
    }

    public bool HasSourceTypeExpressionError
    {
      get => _hasSourceTypeExpressionError;
      // HasError reads this flag directly.
      set { SetProperty(ref _hasSourceTypeExpressionError, value); NotifyValidation(); }
    }

    public bool IsSourceTypeEditing
    {
      get => _isSourceTypeEditing;
      set => SetProperty(ref _isSourceTypeEditing, value);
    }
    #endregion SourceType

    #region SourceName
    private string _sourceName;
    private PropertyValueSourceType _sourceNameValueSource;
    private ExpressionInfoModel _sourceNameExpression;
    private bool _hasSourceNameExpressionError;
    private bool _isSourceNameEditing;

    public string SourceName
    {
      get => _sourceName;
      // An empty source name never errs; it is checked only as a column name.
      set { SetProperty(ref _sourceName, value); NotifyValidation(); }
    }

    public PropertyValueSourceType SourceNameValueSource
    {
      get => _sourceNameValueSource;
      set
      {
        SetProperty(ref _sourceNameValueSource, value);
        NotifyPropertyChanged(nameof(SourceNameIsValue));
        NotifyPropertyChanged(nameof(SourceNameIsColumn));
        NotifyPropertyChanged(nameof(SourceNameIsExpression));
        // Switching to or from IsColumn can change whether this name is checked against the
        // columns.
        NotifyValidation();
      }
    }

    public bool SourceNameIsValue => _sourceNameValueSource == PropertyValueSourceType.IsValue;
    public bool SourceNameIsColumn => _sourceNameValueSource == PropertyValueSourceType.IsColumn;
    public bool SourceNameIsExpression => _sourceNameValueSource == PropertyValueSourceType.IsExpression;

    /// <summary>The expression that gives the source name (when SourceNameIsExpression).</summary>
    public ExpressionInfoModel SourceNameExpression
    {
      get => _sourceNameExpression;
      set => SetProperty(ref _sourceNameExpression, value);
    }

    public bool HasSourceNameExpressionError
    {
      get => _hasSourceNameExpressionError;
      // HasError reads this flag directly.
      set { SetProperty(ref _hasSourceNameExpressionError, value); NotifyValidation(); }
    }

    public bool IsSourceNameEditing
    {
      get => _isSourceNameEditing;
      set => SetProperty(ref _isSourceNameEditing, value);
    }
    #endregion SourceName

    #region Comment
    private string _comment;
    private PropertyValueSourceType _commentValueSource;
    private ExpressionInfoModel _commentExpression;
    private bool _hasCommentExpressionError;
    private bool _isCommentEditing;

    public string Comment
    {
      get => _comment;
      // An empty comment never errs; it is checked only as a column name.
      set { SetProperty(ref _comment, value); NotifyValidation(); }
    }

    public PropertyValueSourceType CommentValueSource
    {
      get => _commentValueSource;
      set
      {
        SetProperty(ref _commentValueSource, value);
        NotifyPropertyChanged(nameof(CommentIsValue));
        NotifyPropertyChanged(nameof(CommentIsColumn));
        NotifyPropertyChanged(nameof(CommentIsExpression));
        // Switching to or from IsColumn can change whether the comment is checked against the
        // columns.
        NotifyValidation();
      }
    }

    public bool CommentIsValue => _commentValueSource == PropertyValueSourceType.IsValue;
    public bool CommentIsColumn => _commentValueSource == PropertyValueSourceType.IsColumn;
    public bool CommentIsExpression => _commentValueSource == PropertyValueSourceType.IsExpression;

    /// <summary>The expression that gives the comment (when CommentIsExpression).</summary>
    public ExpressionInfoModel CommentExpression
    {
      get => _commentExpression;
      set => SetProperty(ref _commentExpression, value);
    }

    public bool HasCommentExpressionError
    {
      get => _hasCommentExpressionError;
      // HasError reads this flag directly.
      set { SetProperty(ref _hasCommentExpressionError, value); NotifyValidation(); }
    }

    public bool IsCommentEditing
    {
      get => _isCommentEditing;
      set => SetProperty(ref _isCommentEditing, value);
    }
    #endregion Comment

    /// <summary>
    /// A provenance as a saved data loading configuration gives it: its properties by the provenance type's
    /// names (source, sourceType, sourceName, comment, and the custom ones), each a column, a fixed value or
    /// an expression. The columns it may name are the table's (the given names, else the table's fields).
    /// </summary>
    internal static ProvenanceInfoModel CreateProvenanceFromConfiguration(LoadTableViewModel parent, DataLoadingEntity configuredProvenance,
      List<ProvenancePropertyConfiguration> customProvenancePropertyConfigurations, List<string> columnNames, DETable sourceTableDefinition)
    {
      // The columns are set before the configurations, so the custom properties built next copy
      // the full column list.
      var provenance = new ProvenanceInfoModel(parent);
      // A non-null columnNames is used even when empty; only a null list falls back to the table's
      // field names, and an absent table or field array gives an empty list, which makes every
      // column-sourced value count as missing.
      provenance.AvailableColumnNames = new ObservableCollection<string>(columnNames
        ?? sourceTableDefinition?.Fields?.FieldArray?.Select(field => field.Name).ToList() ?? new List<string>());
      // Null configurations leave no custom properties, so custom entries read below are ignored.
      provenance.CustomProvenancePropertyConfigurations = customProvenancePropertyConfigurations;
      // A null entity or null property array yields a row with default values, which errs as a
      // real row since it has no source.
      foreach (var property in configuredProvenance?.Properties ?? new ArcGIS.Core.CIM.CIMKnowledgeGraphProperty[0])
      {
        var (source, text, expression) = ReadValue(property.Value);
        // Names are matched exactly and case-sensitively; "Source" would fall through to the
        // custom lookup.
        switch (property.Name)
        {
          case "source":
            (provenance.SourceValueSource, provenance.Source, provenance.SourceExpression) = (source, text, expression);
            break;
          case "sourceType":
            (provenance.SourceTypeValueSource, provenance.SourceType, provenance.SourceTypeExpression) = (source, text, expression);
            break;
          case "sourceName":
            (provenance.SourceNameValueSource, provenance.SourceName, provenance.SourceNameExpression) = (source, text, expression);
            break;
          case "comment":
            (provenance.CommentValueSource, provenance.Comment, provenance.CommentExpression) = (source, text, expression);
            break;
          default:
            // The first custom property with this exact name takes the value; names matching no
            // custom property are ignored.
            var custom = provenance.CustomProvenanceProperties.FirstOrDefault(p => p.Name == property.Name);
            if (custom != null)
            {
              custom.ValueValueSource = source;
              custom.ValueExpression = expression;
              custom.Value = text;
            }
            break;
        }
      }
      return provenance;
    }

    /// <summary>How a configured value is given, as shown (a column's name, the value, an expression's title) and its expression.</summary>
    private static (PropertyValueSourceType Source, string Text, ExpressionInfoModel Expression) ReadValue(ArcGIS.Core.CIM.CIMKnowledgeGraphPropertyValue value)
    {
      // Cases are tried in order; an expression value with a null Expression matches no case and
      // lands in the default.
      switch (value)
      {
        case ArcGIS.Core.CIM.CIMKnowledgeGraphFieldPropertyValue field:
          return (PropertyValueSourceType.IsColumn, field.FieldName, null);
        case ArcGIS.Core.CIM.CIMKnowledgeGraphExpressionPropertyValue expression when expression.Expression != null:
          var info = expression.Expression;
          // The shown text is the expression's title, not its code; the code lives in the
          // ExpressionInfoModel.
          return (PropertyValueSourceType.IsExpression, info.Title, new ExpressionInfoModel(info.Title, info.Name, info.Expression, info.ReturnType));
        case ArcGIS.Core.CIM.CIMKnowledgeGraphFixedPropertyValue fixedValue:
          return (PropertyValueSourceType.IsValue, fixedValue.FixedValue, null);
        default:
          // A null value or an unknown value kind reads as a value typed in with no text and no
          // expression.
          return (PropertyValueSourceType.IsValue, null, null);
      }
    }
  }
}
