using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class NewExpressionCommandTests
  {
    private sealed class Editor : IExpressionsPageItemEditor
    {
      internal NewExpressionItemViewModel Item;
      internal bool? EnabledWhileAdding;
      internal int Added;

      public void AddNewExpression()
      {
        Added++;
        EnabledWhileAdding = Item.NewExpressionCmd.CanExecute(null);
      }

      public void EditExpression(ExpressionViewModel expressionVM) { }

      public void RemoveExpression(ExpressionViewModel expressionVM) { }
    }

    // Job: the popup expressions page's "new expression" command adds one through the page's editor; it is single use
    // while it runs (the editor can't start it again then) and enabled again once it has run.
    [Fact]
    public void NewExpressionIsDisabledWhileItRuns()
    {
      var editor = new Editor();
      editor.Item = new NewExpressionItemViewModel(editor);

      Assert.True(editor.Item.NewExpressionCmd.CanExecute(null));
      editor.Item.NewExpressionCmd.Execute(null);

      Assert.Equal(1, editor.Added);
      Assert.False(editor.EnabledWhileAdding);
      Assert.True(editor.Item.NewExpressionCmd.CanExecute(null));
    }
  }
}
