/*
 * Tests the network dataset evaluator tools. These are the script builder's inserters for a field
 * script assignment, the check that drops overlapping global turn categories, the Python numeric
 * inserters, and element-script completion of a property. The first test puts three field script
 * assignments on one Boolean attribute: a default, plus one per direction on a Streets edge
 * source. It then reads what the builder offers while the along-digitized one is edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using Xunit;

namespace Tests.Catalog
{
  public class EvaluatorBuilderTests
  {
    /// <summary>
    /// Maps an evaluator type to the guid that EvaluatorBase.Factory takes.
    /// </summary>
    private static Guid GuidOf(EvaluatorType type) => NetworkDatasetSchemaProps.QuerySupportedGuidValue(type);

    /// <summary>
    /// Builds the evaluator model from the field script guid with default Boolean script data, and
    /// wraps it in an evaluator view model tied to a new assignment. It links the assignment back
    /// to the evaluator and adds the assignment to the attribute, so the builder can reach the
    /// other assignments through it.
    /// </summary>
    private static EvaluatorAssignmentViewModel FieldScriptAssignment(EvaluatedNetworkAttributeViewModel attribute, string expression, bool isDefault, NetworkSource source, esriNetworkEdgeDirection direction)
    {
      var model = (FieldScriptEvaluator)EvaluatorBase.Factory(GuidOf(EvaluatorType.FieldScript), ScriptEvaluatorBase.CreateDefaultData(esriNetworkAttributeDataType.esriNADTBoolean));
      var assignment = new EvaluatorAssignmentViewModel
      {
        Attribute = attribute, IsDefault = isDefault, NetworkSourceSubModel = source,
        NetworkElementType = esriNetworkElementType.esriNETEdge, DirectionType = direction
      };
      var evaluator = new FieldScriptEvaluatorViewModel(model, assignment) { Expression = expression, LanguageType = ScriptingLanguageType.Python };
      assignment.Evaluator = evaluator;
      attribute.EvaluatorAssignments.Add(assignment);
      return assignment;
    }

    [Fact]
    public void ScriptBuilderOffersTheDefaultsAndTheOppositeDirectionsScriptsAndTheOnewaySolution()
    {
      // The schema props without their constructor, which reads the open project.
      var schemaProps = (NetworkDatasetSchemaProps)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(NetworkDatasetSchemaProps));
      // Only the two collections the test's objects read are set; every other member keeps its
      // default value.
      schemaProps.NetworkAttributeModels = new NetworkAttribute[0];
      schemaProps.EvaluatorGuidValueSet = new HashSet<Guid>();
      // ??= sets the manager's static props only when none are set yet, so a value left by an
      // earlier test stays.
      NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps ??= schemaProps;
      var attribute = new EvaluatedNetworkAttributeViewModel(new NetworkAttribute { Name = "Oneway", DataType = esriNetworkAttributeDataType.esriNADTBoolean }, schemaProps);
      var streets = new EdgeFeatureSource { Name = "Streets" };
      // The default assignment, with no source and no direction.
      FieldScriptAssignment(attribute, "False", true, null, esriNetworkEdgeDirection.esriNEDNone);
      var along = FieldScriptAssignment(attribute, "!Oneway! == 'TF'", false, streets, esriNetworkEdgeDirection.esriNEDAlongDigitized);
      FieldScriptAssignment(attribute, "!Oneway! == 'FT'", false, streets, esriNetworkEdgeDirection.esriNEDAgainstDigitized);

      // Built from the along-digitized assignment, so its opposite is the against-digitized one.
      var definition = new ScriptEvaluatorDefinition((ScriptEvaluatorViewModelBase)along.Evaluator, true);
      var builder = new ScriptEvaluatorBuilderViewModel(definition);

      // The source name comes from the edited assignment's Streets source.
      Assert.Equal("Streets", definition.SourceName);
      Assert.True(definition.CanApply);
      var inserters = builder.CodeInserters.ToDictionary(i => i.Key);
      // SameAsDefault inserts the default's "False", and SameAsOpposite inserts the
      // against-digitized expression.
      Assert.Equal("False", inserters["SameAsDefault"].BasicInsertText);
      Assert.Equal("!Oneway! == 'FT'", inserters["SameAsOpposite"].BasicInsertText);
      // The oneway solution begins with a membership test of a field placeholder against N, TF and
      // T.
      Assert.StartsWith("!Field! in ('N', 'TF', 'T')", inserters["Oneway"].BasicInsertText);
      Assert.True(builder.HasAnySubsetCodeInserters(CodeInserterCategory.Solution));
      Assert.False(builder.HasAnySubsetCodeInserters(CodeInserterCategory.None));
    }

    [Fact]
    public void TurnCategoriesThatOverlapAnEarlierOneAreDropped()
    {
      // Local helper: only the angle, the from-road category and the delay vary; the to and cross
      // roads are Any.
      TurnCategoryItemViewModel Item(esriNetworkTurnAngleCategory angle, esriNetworkRoadCategory from, double seconds) =>
        new TurnCategoryItemViewModel(new NetworkGlobalTurnDelayCategory
        {
          AngleCategory = angle, FromRoadCategory = from, ToRoadCategory = esriNetworkRoadCategory.RoadCategoryAny,
          CrossRoadCategory = esriNetworkRoadCategory.RoadCategoryAny, Seconds = seconds
        });
      var rightFromAny = Item(esriNetworkTurnAngleCategory.Right, esriNetworkRoadCategory.RoadCategoryAny, 5);
      var rightFromLocal = Item(esriNetworkTurnAngleCategory.Right, esriNetworkRoadCategory.RoadCategoryLocal, 8);
      var leftFromLocal = Item(esriNetworkTurnAngleCategory.Left, esriNetworkRoadCategory.RoadCategoryLocal, 9);

      // rightFromLocal has the same angle as the earlier rightFromAny, whose Any from-road covers
      // Local, so it is dropped. The result is false, and the valid list keeps the first and third
      // items in order.
      Assert.False(TurnCategoryPenaltyEvaluatorViewModel.ValidateTurnCategoryArray(new[] { rightFromAny, rightFromLocal, leftFromLocal }, true, out var valid));
      Assert.Equal(new[] { rightFromAny, leftFromLocal }, valid);

      // Where traffic keeps right, a right turn is the side turn toward the drive side; where it keeps left, away from it.
      Assert.Equal(RelativeTurnType.SideTurnInDirectionOfDriveSideOfRoad, rightFromAny.CreateRelativeTurnCategory(true).RelativeTurnType);
      Assert.Equal(RelativeTurnType.SideTurnInOppositeDirectionOfDriveSideOfRoad, rightFromAny.CreateRelativeTurnCategory(false).RelativeTurnType);
      // The delay carries over unchanged from the item's 5 seconds.
      Assert.Equal(5, rightFromAny.CreateRelativeTurnCategory(true).DelaySeconds);
    }

    [Fact]
    public void ThePythonNumericInsertersOfferTheMathFunctionsAndConstants()
    {
      // The context is a field script on a double attribute named "Minutes" on edges, with no
      // direction.
      var ctxt = new EvaluatorAssignmentContextInfo(EvaluatorType.FieldScript, "Minutes", esriNetworkAttributeDataType.esriNADTDouble,
        true, null, esriNetworkElementType.esriNETEdge, esriNetworkEdgeDirection.esriNEDNone);
      // Only the keys of inserters in the Numeric category are kept.
      var numeric = ScriptEvaluatorCodeInserter.QueryCoreCodeInserters(ScriptingLanguageType.Python, ctxt)
        .Where(i => i.InserterCategory == CodeInserterCategory.Numeric).Select(i => i.Key).ToArray();

      Assert.Contains("math.sqrt", numeric);
      Assert.Contains("math.pi", numeric);
    }

    [Fact]
    public void AnElementScriptCompletesAPropertyWithoutCallParentheses()
    {
      var ctxt = new EvaluatorAssignmentContextInfo(EvaluatorType.ElementScript, "Minutes", esriNetworkAttributeDataType.esriNADTDouble,
        true, null, esriNetworkElementType.esriNETEdge, esriNetworkEdgeDirection.esriNEDNone);
      // Takes the first member of the element object that is not a function.
      var property = ScriptEvaluatorCodeUpdaterUtility.QueryScriptableCommonElementObjectMemberInfos().First(m => !m.isFn).memberName;

      // Finds the Python completer whose text is that property's name.
      var completer = ScriptEvaluatorCodeCompleter.QueryCoreCodeCompleters(ScriptingLanguageType.Python, ctxt).First(c => c.Text == property);

      Assert.False(completer.IsFn);
      // With no function flag and no post text override, no call parentheses follow the property.
      Assert.Null(completer.OverrideAutoCompletePostText);
    }
  }
}
