/*
 * Checks how the framework model answers product-type queries from the ProductID string it holds.
 * Both tests set the shared static ProductID, assert, and restore the saved value in finally, so
 * later tests in the "Framework model" collection see the original.
 */
using ArcGIS.Desktop.Internal.Framework;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop
{
  [Collection("Framework model")]
  public class ProductTypeTests
  {
    [Fact]
    public void TheProductIsToldByTheProductID()
    {
      string saved = Model.ProductID;
      try
      {
        Model.ProductID = "Drone2Map";
        Assert.True(Model.IsRunningAsProProductType(ProProductType.Drone2Map));
        Assert.False(Model.IsRunningAsProProductType(ProProductType.Pro));

        Model.ProductID = "ArcGISAllSource";
        Assert.True(Model.IsRunningAsProProductType(ProProductType.ProductArcGISAllSource));
        Assert.False(Model.IsRunningAsProProductType(ProProductType.Drone2Map));
      }
      finally
      {
        Model.ProductID = saved;
      }
    }

    [Fact]
    public void LicenceLevelsOfTheMainProductAreFalseInAnotherProduct()
    {
      string saved = Model.ProductID;
      try
      {
        Model.ProductID = "Drone2Map";
        // The license levels of the main product are expected to be false whenever another
        // product's ID is set.
        Assert.False(Model.IsRunningAsProProductType(ProProductType.ProBasic));
        Assert.False(Model.IsRunningAsProProductType(ProProductType.ProStandard));
      }
      finally
      {
        Model.ProductID = saved;
      }
    }
  }
}
