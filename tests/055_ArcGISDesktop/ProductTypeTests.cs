using ArcGIS.Desktop.Internal.Framework;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop
{
  [Collection("Framework model")]
  public class ProductTypeTests
  {
    [Fact]
    public void TheProductIsToldByTheProductIDAndTheOtherNamesOfAProductAgree()
    {
      string saved = Model.ProductID;
      try
      {
        Model.ProductID = "Drone2Map";
        Assert.True(Model.IsRunningAsProProductType(ProProductType.Drone2Map));
        Assert.True(Model.IsRunningAsProProductType(ProProductType.DroneToMap));
        Assert.False(Model.IsRunningAsProProductType(ProProductType.Pro));
        Assert.False(Model.IsRunningAsProProductType(ProProductType.ArcGISAllSource));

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
