using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class ImageCollectionLoaderOptionsTests
  {
    /// <summary>The ortho workspace wizard's data, as the wizard holds it.</summary>
    internal interface IOrthoWizardData : IOrthoWorkspaceWizardData, IWizardData
    {
    }

    public class Answerer : DispatchProxy
    {
      public Dictionary<string, object> Results { get; } = new Dictionary<string, object>();

      protected override object Invoke(MethodInfo targetMethod, object[] args)
      {
        if (Results.TryGetValue(targetMethod.Name, out var result))
          return result;
        return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
      }
    }

    private static T Answer<T>(params (string Name, object Value)[] results)
    {
      var proxy = DispatchProxy.Create<T, Answerer>();
      foreach (var (name, value) in results)
        ((Answerer)(object)proxy).Results[name] = value;
      return proxy;
    }

    // The options sub-page of the ortho workspace wizard writes its choices into the wizard's
    // loader options: an elevation source into the geometric parameters, and the panel reflectance
    // factors once every band of a reflectance collection has one (the page is invalid till then).
    [Fact]
    public async Task ChoicesReachTheLoaderOptions()
    {
      var loaderOptions = new ObservableDynamicObject();
      var geometric = new ObservableDynamicObject();
      loaderOptions["GeometricFxParameters"] = geometric;
      var wizardData = Answer<IOrthoWizardData>(("get_ImageCollectionLoaderOptions", loaderOptions), ("get_RasterType", "Altum"));
      var host = new OrthoWksImageCollectionOptionsViewModel(Answer<IWizard>(("get_WizardData", wizardData)));
      var page = new ImageCollectionLoaderOptionsViewModel(esriOrthoWksType.Drone);
      var states = new List<object>();
      await page.InitializeAsync(host, (name, value) => states.Add(value));
      dynamic settings = page.Settings;

      settings.ElevationSourceType = esriElevationSrcType.DEM;
      Assert.True((bool)settings.ShowDEMParameters);
      Assert.Equal(esriElevationSrcType.DEM, geometric["ElevationSourceType"]);

      settings.RadiometricQuantityType = 2;
      settings.CalibrateUsingPanels = true;
      Assert.True((bool)settings.ShowBandReflectanceFactorsGrid);
      Assert.False(page.IsValid);
      var rows = (ObservableCollection<ObservableDynamicObject>)settings.CalibrationReflectanceFactors;
      Assert.Equal(4, rows.Count);
      foreach (var row in rows)
        row["ReflectanceFactor"] = 0.5;
      Assert.Equal("0.5 0.5 0.5 0.5", loaderOptions["PanelReflectanceFactors"]);
      Assert.True(page.IsValid);
      Assert.True(page.IsDirty);

      // Reflectance alone allows panels: another quantity turns the grid off and drops the factors.
      settings.RadiometricQuantityType = 1;
      Assert.False((bool)settings.ShowBandReflectanceFactorsGrid);
      Assert.Equal("", settings.PanelReflectanceFactors);
      Assert.True(page.IsValid);
    }
  }
}
