using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class BindVariableEditorTests
  {
    // Job: a query parameter's value typed as text in expression mode comes back typed as the value it started from.
    [Fact]
    public void ExpressionModeEditorReadsTypedTextBack()
    {
      var editor = new SingleValueEditorViewModel(5, BindVariableType.Double, allowExpressions: true);
      int changes = 0;
      editor.ValueChanged += (s, e) => changes++;
      Assert.Equal(BindVariableType.Text, editor.DataType);
      Assert.Equal("5", editor.StringValue);

      editor.StringValue = "7";
      Assert.Equal(7, editor.Value);
      Assert.Equal(1, changes);

      // Text that reads as neither the value's type nor the declared one stays text (an expression).
      editor.StringValue = "POPULATION * 2";
      Assert.Equal("POPULATION * 2", editor.Value);
    }
  }
}
