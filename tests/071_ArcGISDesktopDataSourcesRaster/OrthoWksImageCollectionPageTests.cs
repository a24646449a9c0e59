using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class OrthoWksImageCollectionPageTests
  {
    /// <summary>The ortho workspace wizard's data, as the wizard holds it.</summary>
    internal interface IOrthoWizardData : IOrthoWorkspaceWizardData, IWizardData
    {
    }

    /// <summary>Answers each getter with the value given or last set.</summary>
    public class Holder : DispatchProxy
    {
      public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

      protected override object Invoke(MethodInfo targetMethod, object[] args)
      {
        if (targetMethod.Name.StartsWith("set_"))
        {
          Values[targetMethod.Name.Substring(4)] = args[0];
          return null;
        }
        if (Values.TryGetValue(targetMethod.Name.Replace("get_", ""), out var result))
          return result;
        return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
      }
    }

    // The satellite sub-page of the workspace's image collection page: its raster type reaches the
    // wizard data, and the sub-page becomes valid and tells its host so.
    [Fact]
    public async Task SatelliteRasterTypeReachesTheWizard()
    {
      var wizardData = DispatchProxy.Create<IOrthoWizardData, Holder>();
      var values = ((Holder)(object)wizardData).Values;
      var wizard = DispatchProxy.Create<IWizard, Holder>();
      ((Holder)(object)wizard).Values["WizardData"] = wizardData;

      // The collection page itself starts with the drone sub-page, whose commands need WPF; the
      // sub-page is hosted here by the wizard's options page, another page of the same wizard.
      var host = new OrthoWksImageCollectionOptionsViewModel(wizard);
      var satellite = new SatelliteImageCollectionViewModel();
      var states = new List<object>();
      await satellite.InitializeAsync(host, (name, value) => states.Add(value));

      dynamic settings = satellite.Settings;
      settings.RasterType = "WorldView-3";
      Assert.Equal("WorldView-3", values["RasterType"]);
      Assert.True(satellite.IsValid);
      Assert.Equal(true, states[^1]);
      Assert.True(satellite.IsDirty);
    }
  }
}
