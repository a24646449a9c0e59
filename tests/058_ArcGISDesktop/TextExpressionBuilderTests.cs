/*
 * Builds a text expression view model with two listed fields and one custom field group, opens the
 * builder on it and checks the fields it offers. A second test checks the changed flag of a basic
 * expression and how the tool's expression kinds line up with the engine's.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class TextExpressionBuilderTests
  {
    [Fact]
    public async Task TheBuilderOffersTheListedFieldsAndTheCustomNames()
    {
      var expression = new TextExpressionViewModel("CalcField")
      {
        Fields = new Fields { FieldArray = new[] { new Field { Name = "POP", AliasName = "Population" }, new Field { Name = "NAME" } } }
      };
      // The custom name comes after the listed fields in the builder's list.
      expression.InsertCustomFields("Task variables", new[] { "Step1" });

      using var builder = new TextExpressionBuilderViewModel(expression);
      await builder.InitializeExpressionAsync();

      // A field with an alias is shown by its alias (POP as Population), and one without is shown
      // by its name, while Name keeps POP.
      Assert.Equal(new[] { "Population", "NAME", "Step1" }, builder.FieldCollection.Select(f => f.DisplayName));
      Assert.Equal("POP", builder.FieldCollection[0].Name);
    }

    [Fact]
    public void EditingTheExpressionMarksItChangedAndTheToolsKindsKeepTheEnginesValues()
    {
      var expression = new BasicExpressionViewModel(null, "$feature.A", "Title");
      Assert.False(expression.ExpressionChanged);
      expression.Expression = "$feature.B";
      Assert.True(expression.ExpressionChanged);

      Assert.Equal(ServiceContracts.ExpressionType.CalcField, ServiceContracts.ExpressionType.TEXT_EXPRESSION);
      Assert.Equal(ServiceContracts.ExpressionType.ModelBuilder, new ModelBuilderExpressionViewModel("", "").ExpressionType);
    }
  }
}
