using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>
  /// An expression written over the fields of a map member, with the title it is shown under.
  /// </summary>
  internal partial class BasicExpressionViewModel : TextExpressionViewModel
  {
    private string _title;

    public BasicExpressionViewModel(MapMember mapMember, string expression, string title)
      : base(mapMember, expression)
    {
      _title = title ?? string.Empty;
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
      : base(dataConnection, expression)
    {
      _title = title ?? string.Empty;
      LabelExpressionEngine = expressionEngine;
    }

    /// <summary>An expression over fields set afterwards (no map member or data connection gives them).</summary>
    public BasicExpressionViewModel(string expression, string title,
      List<LabelExpressionEngine> expressionEngines, LabelExpressionEngine expressionEngine, params bool[] editorOptions)
      : this((MapMember)null, expression, title, expressionEngines, expressionEngine, editorOptions)
    {
    }

    public string Title
    {
      get => _title;
      set
      {
        if (SetProperty(ref _title, value, () => Title))
          ExpressionChanged = true;
      }
    }
  }
}
