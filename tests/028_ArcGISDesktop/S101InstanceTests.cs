/*
 * Tests how S-101 feature attributes track edits and how mandatory attributes are populated. Each
 * edit test builds an attribute holding one SimpleInstance and calls SetCachedValue to record the
 * current value as the clean baseline. It then assigns a new value and reads EditState. The last
 * test lets a Feature create instances for a binding with a lower bound.
 */
using System.Linq;
using ArcGIS.Desktop.Maritime;
using ArcGIS.Desktop.Maritime.S101;
using Xunit;

namespace Tests.Maritime
{
  public class S101InstanceTests
  {
    /// <summary>
    /// A binding whose referenced definition has the Integer value type; no code or multiplicity is
    /// set.
    /// </summary>
    private static Attribute<SimpleInstance> IntegerAttribute() =>
      new Attribute<SimpleInstance>(new AttributeBindingDefinition
      {
        RefAttributeDefinition = new SimpleAttributeDefinition { ValueType = AttrValueTypes.Integer }
      });

    [Fact]
    public void AChangedValueMarksTheInstanceAndItsAttributeModified()
    {
      var attribute = IntegerAttribute();
      var instance = new SimpleInstance(attribute, 3);
      // The instance is placed in its attribute's Instances, the same setup under which the
      // attribute's own EditState is checked.
      attribute.Instances.Add(instance);
      // The baseline is 3, and the instance reads Clean straight after caching.
      instance.SetCachedValue();
      Assert.Equal(EditState.Clean, instance.EditState);

      // The string "5" differs from the cached integer 3, so both the instance and its attribute
      // turn Modified.
      instance.Value = "5";

      Assert.Equal(EditState.Modified, instance.EditState);
      Assert.Equal(EditState.Modified, attribute.EditState);
    }

    [Fact]
    public void RestoringTheCachedValueMakesItCleanAgain()
    {
      var attribute = IntegerAttribute();
      var instance = new SimpleInstance(attribute, 3);
      attribute.Instances.Add(instance);
      instance.SetCachedValue();
      instance.Value = 4;

      // The value goes 3, then 4, then "3". Coming back to the cached value, even as a string,
      // makes the instance Clean again.
      instance.Value = "3";

      Assert.Equal(EditState.Clean, instance.EditState);
    }

    [Fact]
    public void ChangingANegativeRealToAnotherMarksTheInstanceModified()
    {
      var attribute = new Attribute<SimpleInstance>(new AttributeBindingDefinition
      {
        RefAttributeDefinition = new SimpleAttributeDefinition { ValueType = AttrValueTypes.Real }
      });
      // Real values are checked with negatives: -1.0 is cached, then -2.0 must still count as a
      // change.
      var instance = new SimpleInstance(attribute, -1.0);
      attribute.Instances.Add(instance);
      instance.SetCachedValue();

      instance.Value = -2.0;

      Assert.Equal(EditState.Modified, instance.EditState);
    }

    [Fact]
    public void PopulatingMandatoryAttributesFillsAnEmptyAttributeUpToItsLowerBound()
    {
      var depth = new SimpleAttributeDefinition { Code = "depth", ValueType = AttrValueTypes.Real };
      var catalog = new FeatureCatalog();
      catalog.SimpleAttributeDefinitions["depth"] = depth;
      var definition = new FeatureDefinition();
      // The lower bound is 2 and the upper bound is 3. Populating must create exactly the lower
      // bound of 2 instances.
      definition.AttributeBindings.Add(new AttributeBindingDefinition
      {
        RefAttributeCode = "depth",
        RefAttributeDefinition = depth,
        MultiplicityLower = 2,
        MultiplicityUpper = 3
      });
      var feature = new Feature(definition, catalog);

      feature.PopulateMandatoryAttributes();

      var attribute = (Attribute<SimpleInstance>)feature.Attributes.Single();
      // CountInstancesInclNulls counts the created instances, including any without a value. A
      // filled lower bound leaves Errors empty.
      Assert.Equal(2, attribute.CountInstancesInclNulls);
      Assert.Empty(attribute.Errors);
    }
  }
}
