using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>
  /// An expression written over the fields of a map member, with the title it is shown under.
  /// </summary>
  internal class BasicExpressionViewModel : PropertyChangedBase
  {
    private string _expression;
    private string _title;
    private readonly string _originalExpression;
    private readonly string _originalTitle;

    public BasicExpressionViewModel(MapMember mapMember, string expression, string title)
    {
      MapMember = mapMember;
      _expression = _originalExpression = expression ?? string.Empty;
      _title = _originalTitle = title ?? string.Empty;
    }

    /// <summary>
    /// An expression written in expressionEngine (one of the engines the caller offers); the editor's
    /// display options (the flags) are not shown by this editor.
    /// </summary>
    public BasicExpressionViewModel(MapMember mapMember, string expression, string title,
      List<LabelExpressionEngine> expressionEngines, LabelExpressionEngine expressionEngine, params bool[] editorOptions)
      : this(mapMember, expression, title)
    {
      LabelExpressionEngine = expressionEngine;
    }

    /// <summary>An expression written over the fields that a data connection (no map member) gives.</summary>
    public BasicExpressionViewModel(CIMDataConnection dataConnection, string expression, string title,
      List<LabelExpressionEngine> expressionEngines, LabelExpressionEngine expressionEngine, params bool[] editorOptions)
      : this((MapMember)null, expression, title)
    {
      DataConnection = dataConnection;
      LabelExpressionEngine = expressionEngine;
    }

    /// <summary>The data connection whose fields the expression reads, when no map member is given.</summary>
    public CIMDataConnection DataConnection { get; }

    /// <summary>The engine the expression is written in.</summary>
    public LabelExpressionEngine LabelExpressionEngine { get; set; }

    /// <summary>The expression or its title differs from the one the editor started with.</summary>
    public bool ExpressionChanged => _expression != _originalExpression || _title != _originalTitle;

    /// <summary>The map member whose fields the expression reads.</summary>
    public MapMember MapMember { get; }

    public string Expression
    {
      get => _expression;
      set => SetProperty(ref _expression, value, () => Expression);
    }

    public string Title
    {
      get => _title;
      set => SetProperty(ref _title, value, () => Title);
    }
  }
}
