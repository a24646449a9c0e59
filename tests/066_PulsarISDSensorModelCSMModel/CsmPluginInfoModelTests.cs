using System.Collections.Generic;
using PulsarISD.SensorModel.CSM.Model;
using Xunit;

namespace Tests.PulsarISDSensorModelCSMModel
{
  public class CsmPluginInfoModelTests
  {
    [Fact]
    public void A_plugin_keeps_trimmed_values_and_hands_out_copies_of_its_model_names()
    {
      var info = new CsmPluginInfoModel();
      Assert.True(info.SetPluginName("  SAR plugin "));
      Assert.True(info.SetSensorModelNames(new List<string> { " m1 ", "m2" }));
      info.GetAllSensorModelNames().Add("changed");

      Assert.Equal("SAR plugin", info.GetPluginName());
      Assert.Equal(new[] { "m1", "m2" }, info.GetAllSensorModelNames());
      Assert.Equal(ISDModelCnst.StrUpperUnknown(), info.GetSensorType());

      info.Cleanup();
      Assert.Equal(0, info.GetNumOfSensorModels());
      Assert.Empty(info.GetAllSensorModelNames());
    }

    [Fact]
    public void Blank_values_are_refused_each_by_its_own_rule()
    {
      var info = new CsmPluginInfoModel();
      Assert.False(info.SetSensorModelNames(new List<string> { "a", " ", "b" }));
      Assert.Equal(new[] { "a" }, info.GetAllSensorModelNames());

      Assert.True(info.SetSensorCategory("SAR"));
      Assert.False(info.SetSensorCategory("  "));
      Assert.Equal("SAR", info.GetSensorCategory());

      Assert.False(info.SetLibraryName("  "));
      Assert.Equal(string.Empty, info.GetLibraryName());
      Assert.True(info.SetDescription("  "));
      Assert.Null(info.GetDescription());
    }
  }
}
