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
  }
}
