using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// The query builder view: edits its expression's SQL text. The public query builder control and
  /// the rule pages host it.
  /// </summary>
  public class QueryBuilderControlInternal : UserControl
  {
    public static readonly DependencyProperty QueryBuilderExpressionProperty = DependencyProperty.Register(nameof(QueryBuilderExpression),
      typeof(QueryBuilderExpression), typeof(QueryBuilderControlInternal), new PropertyMetadata(null, OnQueryBuilderExpressionChanged));

    public QueryBuilderControlInternal()
    {
      var text = new TextBox() { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap };
      text.SetBinding(TextBox.TextProperty, new Binding(nameof(QueryBuilderExpression.Text))
      {
        Mode = BindingMode.TwoWay,
        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
      });
      Content = text;
    }

    public QueryBuilderExpression QueryBuilderExpression
    {
      get => (QueryBuilderExpression)GetValue(QueryBuilderExpressionProperty);
      set => SetValue(QueryBuilderExpressionProperty, value);
    }

    internal QueryBuilderViewModel QueryBuilderViewModel { get; private set; } = new QueryBuilderViewModel(null);

    private static void OnQueryBuilderExpressionChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
      if (source is not QueryBuilderControlInternal control)
        return;
      var expression = e.NewValue as QueryBuilderExpression;
      control.QueryBuilderViewModel = new QueryBuilderViewModel(expression);
      control.DataContext = expression;
    }
  }

  /// <summary>
  /// The query builder view's model: the expression being edited.
  /// </summary>
  internal class QueryBuilderViewModel : ViewModelBase
  {
    public QueryBuilderViewModel(QueryBuilderExpression expression)
    {
      ExpressionViewModel = new QueryBuilderExpressionViewModel(expression);
    }

    public QueryBuilderExpressionViewModel ExpressionViewModel { get; }
  }

  /// <summary>
  /// What the query builder view does with its expression: clear it and check it.
  /// </summary>
  internal class QueryBuilderExpressionViewModel : ViewModelBase
  {
    private readonly QueryBuilderExpression _expression;

    public QueryBuilderExpressionViewModel(QueryBuilderExpression expression)
    {
      _expression = expression;
    }

    public void ClearExpression()
    {
      _expression?.Clear();
    }

    /// <summary>
    /// The expression can be checked while it is not being initialized or checked already.
    /// </summary>
    public bool CanVerifyExpression()
    {
      return _expression != null && _expression.State != QueryBuilderState.Initializing && _expression.State != QueryBuilderState.Validating;
    }

    /// <summary>
    /// Checks the expression; with updateText the given text becomes its text first.
    /// </summary>
    public Task<bool> ValidateExpressionAsync(VerifyAction verifyAction, bool updateText, string text, Progressor progressor)
    {
      if (_expression == null)
        return Task.FromResult(false);
      if (updateText && text != null && text != _expression.Text)
        _expression.Text = text;
      return _expression.ValidateExpressionAsync(verifyAction, progressor);
    }
  }
}
