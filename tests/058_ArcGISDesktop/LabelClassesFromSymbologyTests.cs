/*
 * Checks how LabelingUtil.SymbologyClasses turns a unique value or class breaks renderer into
 * pairs of class label and SQL where clause.
 */
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LabelClassesFromSymbologyTests
  {
    // Job: the labeling tab makes label classes from a layer's symbology, one per class, each labeling only that class's features.
    [Fact]
    public void EachSymbologyClassGivesItsNameAndTheWhereClauseOfItsFeatures()
    {
      var uniqueValues = new CIMUniqueValueRenderer
      {
        Fields = new[] { "TYPE" },
        Groups = new[]
        {
          new CIMUniqueValueGroup
          {
            Classes = new[]
            {
              new CIMUniqueValueClass { Label = "Main", Values = new[] { new CIMUniqueValue { FieldValues = new[] { "Main" } } } },
              new CIMUniqueValueClass { Label = "King's", Values = new[] { new CIMUniqueValue { FieldValues = new[] { "King's" } }, new CIMUniqueValue { FieldValues = new[] { "Queen's" } } } }
            }
          }
        }
      };
      // Quotes inside values are doubled. A class with several values joins one parenthesized
      // equality per value with OR, and a single value gets no parentheses.
      Assert.Equal(new[] { ("Main", "TYPE = 'Main'"), ("King's", "(TYPE = 'King''s') OR (TYPE = 'Queen''s')") }, LabelingUtil.SymbologyClasses(uniqueValues).ToArray());

      var classBreaks = new CIMClassBreaksRenderer
      {
        Field = "POP", MinimumBreak = 0,
        Breaks = new[] { new CIMClassBreak { Label = "Small", UpperBound = 100 }, new CIMClassBreak { Label = "Large", UpperBound = 1000.5 } }
      };
      // The first break starts at the minimum break with >=, and each later break starts above the
      // previous upper bound with >, so no feature falls into two classes. Decimal bounds such as
      // 1000.5 pass through as written.
      Assert.Equal(new[] { ("Small", "POP >= 0 AND POP <= 100"), ("Large", "POP > 100 AND POP <= 1000.5") }, LabelingUtil.SymbologyClasses(classBreaks).ToArray());

      // A renderer of an expression gives none.
      Assert.Empty(LabelingUtil.SymbologyClasses(new CIMUniqueValueRenderer { Fields = new[] { "TYPE" }, ValueExpressionInfo = new CIMExpressionInfo() }));
    }
  }
}
