using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// The expression a query builder edits: a where clause built from clauses (each joined to the
  /// one before it by AND or OR) or written as SQL text, the sources its fields come from, and the
  /// messages its last check gave. While it has clauses its text is their SQL; text set directly
  /// replaces them.
  /// </summary>
  public partial class QueryBuilderExpression : PropertyChangedBase, IDisposable
  {
    private string _text = string.Empty;
    private string _initialText = string.Empty;
    private QueryBuilderMode _mode = QueryBuilderMode.Normal;
    private QueryBuilderState _state = QueryBuilderState.UnInitialized;
    private bool _isEditingClause;
    private bool _isModified;
    private bool _isInvalidSource;
    private bool _updatingFromClauses;
    private object[] _sourceItems = Array.Empty<object>();

    public QueryBuilderExpression()
    {
      Clauses.CollectionChanged += Clauses_CollectionChanged;
      Errors.CollectionChanged += Errors_CollectionChanged;
    }

    #region Properties

    /// <summary>
    /// The expression's SQL text.
    /// </summary>
    public string Text
    {
      get => _text;
      set
      {
        value ??= string.Empty;
        if (!SetProperty(ref _text, value))
          return;
        IsModified = true;
        // Text written directly no longer matches the clauses, so they go.
        if (!_updatingFromClauses && Clauses.Count > 0 && value != BuildTextFromClauses())
          ClearClauses();
      }
    }

    /// <summary>
    /// The text the expression was initialized with.
    /// </summary>
    public string InitialText
    {
      get => _initialText;
      private set => SetProperty(ref _initialText, value);
    }

    /// <summary>
    /// The expression was edited since it was initialized.
    /// </summary>
    public bool IsModified
    {
      get => _isModified;
      set => SetProperty(ref _isModified, value);
    }

    public QueryBuilderMode Mode
    {
      get => _mode;
      set => SetProperty(ref _mode, value);
    }

    public QueryBuilderState State
    {
      get => _state;
      set
      {
        if (SetProperty(ref _state, value))
          NotifyPropertyChanged(nameof(IsValid));
      }
    }

    /// <summary>
    /// The expression is ready and its last check gave no error.
    /// </summary>
    public bool IsValid => State == QueryBuilderState.Ready && !HasErrors;

    public ObservableCollection<QueryBuilderMessage> Errors { get; } = new ObservableCollection<QueryBuilderMessage>();

    internal ObservableCollection<QueryBuilderExpressionClause> Clauses { get; } = new ObservableCollection<QueryBuilderExpressionClause>();

    /// <summary>
    /// The sources (map members, data connections, fields) the expression was initialized with.
    /// </summary>
    public object[] SourceItems
    {
      get => _sourceItems;
      private set => SetProperty(ref _sourceItems, value);
    }

    /// <summary>
    /// The expression has no source to take fields from, so it can only be written as text.
    /// </summary>
    public bool IsInvalidSource
    {
      get => _isInvalidSource;
      private set => SetProperty(ref _isInvalidSource, value);
    }

    public bool IsEditingClause
    {
      get => _isEditingClause;
      set => SetProperty(ref _isEditingClause, value);
    }

    public bool LimitUniqueValuesByDefQuery { get; set; }

    /// <summary>
    /// The expression is checked only when asked to, not on every change.
    /// </summary>
    public bool IsManualValidation { get; set; }

    /// <summary>
    /// The expression compares fields of its source with fields of another source.
    /// </summary>
    public bool IsFieldComparisonExpression { get; set; }

    /// <summary>
    /// A field comparison expression whose last check gave an error.
    /// </summary>
    public bool IsComparisonExpressionError => IsFieldComparisonExpression && HasErrors;

    private bool HasErrors => Errors.Any(message => message.MessageType == QueryBuilderMessageType.Error);

    #endregion

    #region Methods

    /// <summary>
    /// Starts the expression over on the given sources and text: no clauses, no messages, not
    /// modified.
    /// </summary>
    public Task InitializeAsync(object[] sourceItems, string expression, Progressor progressor, bool heterogenousSources = false)
    {
      State = QueryBuilderState.Initializing;
      Errors.Clear();
      ClearClauses();
      SourceItems = sourceItems?.Where(item => item != null).ToArray() ?? Array.Empty<object>();
      IsInvalidSource = SourceItems.Length == 0;
      InitialText = expression ?? string.Empty;
      Text = InitialText;
      IsEditingClause = false;
      IsModified = false;
      State = QueryBuilderState.Ready;
      return Task.CompletedTask;
    }

    /// <summary>Starts the expression over on the sources and text, with no progress shown.</summary>
    public Task InitializeAsync(object[] sourceItems, string expression) => InitializeAsync(sourceItems, expression, Progressor.None);

    /// <summary>
    /// Starts a field comparison expression over: fields of the sources compared with fields of the
    /// second source.
    /// </summary>
    public Task InitializeAsync(object[] sourceItems, object comparisonSource, Progressor progressor, bool heterogenousSources, string expression)
    {
      ComparisonSource = comparisonSource;
      IsFieldComparisonExpression = comparisonSource != null;
      return InitializeAsync(sourceItems, expression, progressor, heterogenousSources);
    }

    /// <summary>The source whose fields a field comparison expression compares with.</summary>
    public object ComparisonSource { get; private set; }

    /// <summary>The names of the only fields the expression offers (all fields when null).</summary>
    public string[] FieldNameFilter { get; set; }

    /// <summary>
    /// Ends the editing of a clause; the text is the SQL of the clauses.
    /// </summary>
    public Task ApplyEdits(Progressor progressor)
    {
      IsEditingClause = false;
      if (Clauses.Count > 0)
        UpdateTextFromClauses();
      return Task.CompletedTask;
    }

    /// <summary>
    /// Removes every clause and the text.
    /// </summary>
    public void Clear()
    {
      ClearClauses();
      Text = string.Empty;
      Errors.Clear();
      IsEditingClause = false;
    }

    /// <summary>
    /// Checks the expression: it needs a source to be checked against, and each clause a field, a
    /// predicate and the value its predicate needs. Running the expression against its data (the
    /// full check) is the engine's query builder service's; these rules are all that a check
    /// without it can apply. Returns whether no error was found.
    /// </summary>
    public Task<bool> ValidateExpressionAsync(VerifyAction verifyAction, Progressor progressor)
    {
      State = QueryBuilderState.Validating;
      Errors.Clear();
      if (IsInvalidSource)
        Errors.Add(new QueryBuilderMessage(QueryBuilderRes.IsInvalidSource, QueryBuilderMessageType.Error));
      if (Clauses.Any(clause => !clause.IsComplete))
        Errors.Add(new QueryBuilderMessage(QueryBuilderRes.ExpressionParseError, QueryBuilderMessageType.Error));
      State = HasErrors ? QueryBuilderState.ErrorValidating : QueryBuilderState.Ready;
      return Task.FromResult(!HasErrors);
    }

    /// <summary>
    /// The SQL of the complete clauses, each after the first one joined by its boolean operator.
    /// </summary>
    internal string BuildTextFromClauses()
    {
      var sql = new StringBuilder();
      foreach (var clause in Clauses.Where(clause => clause != null && clause.IsComplete))
      {
        if (sql.Length > 0)
          sql.Append(clause.BooleanOperator == QueryClauseBooleanOperator.Or ? " OR " : " AND ");
        sql.Append(clause.SqlText);
      }
      return sql.ToString();
    }

    public void Dispose()
    {
      ClearClauses();
      Clauses.CollectionChanged -= Clauses_CollectionChanged;
      Errors.CollectionChanged -= Errors_CollectionChanged;
    }

    private void UpdateTextFromClauses()
    {
      _updatingFromClauses = true;
      try
      {
        Text = BuildTextFromClauses();
      }
      finally
      {
        _updatingFromClauses = false;
      }
    }

    private void ClearClauses()
    {
      foreach (var clause in Clauses)
        clause.PropertyChanged -= Clause_PropertyChanged;
      Clauses.CollectionChanged -= Clauses_CollectionChanged;
      Clauses.Clear();
      Clauses.CollectionChanged += Clauses_CollectionChanged;
    }

    private void Clauses_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      foreach (QueryBuilderExpressionClause clause in e.OldItems ?? Array.Empty<object>())
        clause.PropertyChanged -= Clause_PropertyChanged;
      foreach (QueryBuilderExpressionClause clause in e.NewItems ?? Array.Empty<object>())
        clause.PropertyChanged += Clause_PropertyChanged;
      UpdateTextFromClauses();
    }

    private void Clause_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      UpdateTextFromClauses();
    }

    private void Errors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      NotifyPropertyChanged(nameof(IsValid));
    }

    #endregion
  }
}
