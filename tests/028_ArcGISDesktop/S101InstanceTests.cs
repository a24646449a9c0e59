using ArcGIS.Desktop.Maritime;
using ArcGIS.Desktop.Maritime.S101;
using Xunit;

namespace Tests.Maritime
{
  public class S101InstanceTests
  {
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
      attribute.Instances.Add(instance);
      instance.SetCachedValue();
      Assert.Equal(EditState.Clean, instance.EditState);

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

      instance.Value = "3";

      Assert.Equal(EditState.Clean, instance.EditState);
    }
  }
}
