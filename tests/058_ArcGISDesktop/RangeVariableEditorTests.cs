using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class RangeVariableEditorTests
  {
    // Job: a range parameter edited and accepted comes back with the editor's values; a range offers no text type.
    [Fact]
    public void AcceptedEditorWritesTheRangeVariable()
    {
      var variable = new CIMRangeVariable { DataType = BindVariableType.Text, Optional = true, FieldExpression = "POP" };
      var editor = new RangeVariableEditorViewModel(variable);
      Assert.DoesNotContain("Text", editor.DataTypes);
      Assert.Equal("Int", editor.SelectedDataType);
      Assert.False(editor.IsDirty);

      editor.FieldOrExpression = "POP2020";
      editor.SelectedValueIfMissingString = "1 = 0";
      editor.SelectedDataType = "Double";
      CIMBindVariable dismissed = null;
      editor.EditorDismissed += (s, e) => dismissed = editor.Result;
      editor.Dismiss(true);

      Assert.Same(variable, dismissed);
      Assert.Equal("POP2020", variable.FieldExpression);
      Assert.Equal(BindVariableType.Double, variable.DataType);
      Assert.True(variable.Optional);
      Assert.False(variable.ValueIfMissing);
    }

    // A cancelled editor gives no result and leaves the variable as it was.
    [Fact]
    public void CancelledEditorGivesNoResult()
    {
      var variable = new CIMRangeVariable { DataType = BindVariableType.Int, FieldExpression = "POP" };
      var editor = new RangeVariableEditorViewModel(variable);
      editor.FieldOrExpression = "OTHER";
      editor.Dismiss(false);
      Assert.Null(editor.Result);
      Assert.Equal("POP", variable.FieldExpression);
    }
  }
}
