using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  internal partial class BasicExpressionViewModel
  {
    /// <summary>
    /// An expression over a map member's fields, the hidden fields offered or not (the report's text and
    /// expression pages; like the editor's display options, the choice is not shown by this editor).
    /// </summary>
    public BasicExpressionViewModel(MapMember mapMember, string expression, string title,
      List<LabelExpressionEngine> expressionEngines, LabelExpressionEngine expressionEngine, bool showHiddenFields)
      : this(mapMember, expression, title, expressionEngines, expressionEngine, new[] { showHiddenFields })
    {
    }

    /// <summary>An expression over a data connection's fields, the hidden fields offered or not.</summary>
    public BasicExpressionViewModel(CIMDataConnection dataConnection, string expression, string title,
      List<LabelExpressionEngine> expressionEngines, LabelExpressionEngine expressionEngine, bool showHiddenFields)
      : this(dataConnection, expression, title, expressionEngines, expressionEngine, new[] { showHiddenFields })
    {
    }

    /// <summary>Whether the expression is shown with its name (a report's named expressions).</summary>
    public bool ShowName { get; set; }

    /// <summary>Checks the name given to the expression (the report's expressions page, whose names are unique).</summary>
    public IExpressionNameValidator NameValidator { get; set; }

    /// <summary>Whether the fields are a feature reduction's (clusters or bins) rather than the member's own.</summary>
    public bool IsFeatureReductionTable { get; set; }
  }
}
