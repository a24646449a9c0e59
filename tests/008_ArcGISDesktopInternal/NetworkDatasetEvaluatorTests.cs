/*
 * Tests how evaluator data, a dictionary of named values, becomes a typed evaluator model through
 * EvaluatorBase.Factory, which picks the model from a GUID looked up per EvaluatorType. They then
 * check how those models compare by value and reset for a data type. They also check how the
 * element script view model writes its expression back into the model, and how it finds and
 * renames the attribute names quoted inside AttributeValueByName calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using Xunit;

namespace Tests.Catalog
{
  public class NetworkDatasetEvaluatorTests
  {
    /// <summary>
    /// Gets the GUID that Factory and AreEquivalent choose a model by, so no test writes a GUID
    /// out.
    /// </summary>
    private static Guid GuidOf(EvaluatorType type) => NetworkDatasetSchemaProps.QuerySupportedGuidValue(type);

    [Fact]
    public void EvaluatorDataIsReadIntoTheModelOfItsTypeAndComparedByValue()
    {
      // Version is stored as a short and the constant as a double; the same two entries are built
      // again below, so AreEquivalent compares two separate dictionaries by their values.
      var constantData = new Dictionary<string, object> { { "Version", (short)1 }, { "ConstantValue", 2.5 } };

      var constant = Assert.IsType<ConstantEvaluator>(EvaluatorBase.Factory(GuidOf(EvaluatorType.Constant), constantData));
      Assert.Equal(EvaluatorType.Constant, constant.EvaluatorType);
      Assert.Equal(2.5, constant.ConstantValue);

      Assert.True(EvaluatorBase.AreEquivalent(GuidOf(EvaluatorType.Constant), esriNetworkAttributeDataType.esriNADTDouble,
        constantData, new Dictionary<string, object> { { "Version", (short)1 }, { "ConstantValue", 2.5 } }));
      // Same GUID and data type, but 2.5 against 3.0, so the two are not equivalent.
      Assert.False(EvaluatorBase.AreEquivalent(GuidOf(EvaluatorType.Constant), esriNetworkAttributeDataType.esriNADTDouble,
        constantData, new Dictionary<string, object> { { "Version", (short)1 }, { "ConstantValue", 3.0 } }));

      // No evaluator, and an evaluator that the pages do not know, keep their own models.
      Assert.IsType<NoneEvaluator>(EvaluatorBase.Factory(Guid.Empty, new Dictionary<string, object>()));
      // A random GUID matches no supported evaluator type, so Factory gives a model whose type is
      // Unsupported rather than failing.
      var unknown = Guid.NewGuid();
      Assert.Equal(EvaluatorType.Unsupported, EvaluatorBase.Factory(unknown, new Dictionary<string, object>()).EvaluatorType);
    }

    [Fact]
    public void ResettingAFunctionEvaluatorPicksTheOperatorOfTheDataType()
    {
      // The data is built for Boolean, and the reset below switches the data type on the same
      // model.
      var function = Assert.IsType<FunctionEvaluator>(EvaluatorBase.Factory(GuidOf(EvaluatorType.Function), FunctionEvaluator.CreateDefaultData(esriNetworkAttributeDataType.esriNADTBoolean)));

      // The operator follows the data type given to ResetData: "<" for Boolean, "*" for Double,
      // and the first argument is cleared to null.
      function.ResetData(esriNetworkAttributeDataType.esriNADTBoolean);
      Assert.Equal("<", function.Operator);
      function.ResetData(esriNetworkAttributeDataType.esriNADTDouble);
      Assert.Equal("*", function.Operator);
      Assert.Null(function.Arg1AttributeNameOrConstantValue);
    }

    [Fact]
    public void ElementScriptViewModelEditsItsModelAndRenamesTheAttributesItReads()
    {
      var model = Assert.IsType<ElementScriptEvaluator>(EvaluatorBase.Factory(GuidOf(EvaluatorType.ElementScript),
        ScriptEvaluatorBase.CreateDefaultData(esriNetworkAttributeDataType.esriNADTDouble)));
      var viewModel = new ElementScriptEvaluatorViewModel(model, null);

      // One name is in single quotes and one in double quotes; both are found, in the order they
      // appear.
      viewModel.Expression = "e.AttributeValueByName('Minutes') + e.AttributeValueByName(\"Miles\")";
      Assert.Equal(viewModel.Expression, model.Expression);
      Assert.Equal(viewModel.Expression, viewModel.DisplayValue);
      Assert.True(viewModel.IsModified);
      Assert.Equal(new[] { "Minutes", "Miles" }, viewModel.DependsOnAttributeNames.ToArray());

      // Only the quoted name that matches is rewritten, its quote style is kept, and the change
      // lands in the model's Expression.
      viewModel.SubstituteDependsOnAttributeName("Minutes", "TravelTime");
      Assert.Equal("e.AttributeValueByName('TravelTime') + e.AttributeValueByName(\"Miles\")", model.Expression);
    }

    [Fact]
    public void AnUnquotedAttributeCallDoesNotHideAQuotedOneLaterOnTheLine()
    {
      var model = Assert.IsType<ElementScriptEvaluator>(EvaluatorBase.Factory(GuidOf(EvaluatorType.ElementScript),
        ScriptEvaluatorBase.CreateDefaultData(esriNetworkAttributeDataType.esriNADTDouble)));
      var viewModel = new ElementScriptEvaluatorViewModel(model, null);

      // `name` is not a quoted literal, so it gives no attribute name; the scan still goes on and
      // finds 'Miles' after it.
      viewModel.Expression = "e.AttributeValueByName(name) + e.AttributeValueByName('Miles')";
      Assert.Equal(new[] { "Miles" }, viewModel.DependsOnAttributeNames.ToArray());

      viewModel.SubstituteDependsOnAttributeName("Miles", "Kilometers");
      Assert.Equal("e.AttributeValueByName(name) + e.AttributeValueByName('Kilometers')", model.Expression);
    }
  }
}
