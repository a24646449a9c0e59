using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class AttributeDrivenExpressionTests
  {
    // Job: a field picked for an attribute-driven property is stored as the expression that reads it, in the
    // language held so far (VBScript while no Arcade expression is held); None clears both expressions.
    [Fact]
    public void PickedFieldBecomesTheExpressionInTheLanguageHeld()
    {
      var vb = new AttributeDrivenVM(null, AttributeType.Double, "[OLD]", null, RendererTarget.Default);
      vb.SelectedField = "POP";
      Assert.Equal("[POP]", vb.Expression);
      Assert.Null(vb.ExpressionInfo);

      var arcade = new AttributeDrivenVM(null, AttributeType.Double, null, new CIMExpressionInfo { Expression = "$feature.OLD" }, RendererTarget.Default);
      arcade.SelectedField = "POP";
      Assert.Equal("$feature.POP", arcade.ExpressionInfo.Expression);
      Assert.Equal(string.Empty, arcade.Expression);

      arcade.SelectedField = SymbolizerAttributeDrivenViewModel.NONE;
      Assert.Null(arcade.ExpressionInfo);
      Assert.Equal(string.Empty, arcade.Expression);
    }

    // An expression that reads one field names it (so a field the layer lacks is still shown); one that does more names none.
    [Fact]
    public void OnlySingleFieldExpressionsNameAField()
    {
      Assert.Equal("GONE", SymbolizerUtils.CheckForInvalidFieldNameInVBExpression(" [GONE] "));
      Assert.Null(SymbolizerUtils.CheckForInvalidFieldNameInVBExpression("[A] & [B]"));
      Assert.Equal("GONE", SymbolizerUtils.CheckForInvalidFieldNameInArcadeExpression("$feature['GONE']"));
      Assert.Null(SymbolizerUtils.CheckForInvalidFieldNameInArcadeExpression("$feature.A + $feature.B"));
    }

    // Job: a transparency driven by a field is edited as the expression that reads it; an edited expression is
    // what the page shows when it is opened again.
    [Fact]
    public async System.Threading.Tasks.Task EditedTransparencyExpressionIsKept()
    {
      CIMVisualVariable transparency = new CIMTransparencyVisualVariable { Field = "POP" };
      var field = new TransparencyFieldViewModel(null, "Transparency", true, false);
      await field.Initialize(transparency);
      Assert.Equal("$feature.POP", field.ExpressionInfo.Expression);

      field.ExpressionInfo = new CIMExpressionInfo { Expression = "$feature.POP / 2" };
      Assert.True(field.UpdateVisualVariableProperties(ref transparency));

      var reopened = new TransparencyFieldViewModel(null, "Transparency", true, false);
      await reopened.Initialize(transparency);
      Assert.Equal("$feature.POP / 2", reopened.ExpressionInfo.Expression);
    }
  }
}
