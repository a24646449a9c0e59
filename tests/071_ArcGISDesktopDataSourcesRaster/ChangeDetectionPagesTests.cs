using System;
using System.Collections.Generic;
using System.Reflection;
using ArcGIS.Desktop.DataSourcesRaster.ChangeDetection;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class ChangeDetectionPagesTests
  {
    /// <summary>The change detection wizard's data, as the wizard holds it.</summary>
    internal interface ICDWizardData : IChangeDetectionWizardData, IWizardData
    {
    }

    public class Answerer : DispatchProxy
    {
      public Dictionary<string, object> Results { get; } = new Dictionary<string, object>();

      protected override object Invoke(MethodInfo targetMethod, object[] args)
      {
        if (targetMethod.Name.StartsWith("set_"))
        {
          Results["get_" + targetMethod.Name.Substring(4)] = args[0];
          return null;
        }
        if (Results.TryGetValue(targetMethod.Name, out var result))
          return result;
        return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
      }
    }

    internal static T Answer<T>(params (string Name, object Value)[] results)
    {
      var proxy = DispatchProxy.Create<T, Answerer>();
      foreach (var (name, value) in results)
        ((Answerer)(object)proxy).Results[name] = value;
      return proxy;
    }

    // The band difference page follows the change detection method chosen in the wizard: spectral
    // change compares spectra (by angle at first), categorical change skips the page.
    [Fact]
    public void TheBandDifferencePageFollowsTheChosenMethod()
    {
      var data = Answer<ICDWizardData>();
      var page = new BandDifferenceViewModel(Answer<IWizard>(("get_WizardData", data)));

      data.ChangeDetectionMethod = ChangeDetectionMethod.SpectralChange;
      page.OnWizardDataChanged();
      Assert.True(page.Applies);
      Assert.True((bool)page.Settings.IsSpectralDifference);
      Assert.Equal(3, (int)page.Settings.SelectedDifferenceType);

      data.ChangeDetectionMethod = ChangeDetectionMethod.CategoricalChange;
      page.OnWizardDataChanged();
      Assert.False(page.Applies);
      Assert.Equal(0, (int)page.Settings.SelectedDifferenceType);
    }

    // Job: on the change detection wizard's configuration page the chosen method goes into the wizard's
    // data with what it implies (classifying the difference is off for the two colour view), and the
    // page is valid once both rasters are given.
    [Fact]
    public void TheChosenMethodGoesIntoTheWizardsData()
    {
      var data = Answer<ICDWizardData>();
      var wizard = Answer<IWizard>(("get_WizardData", data));
      var page = new CDWizardConfigurationViewModel(wizard);

      page.Settings.SelectedMethod = ChangeDetectionMethod.CategoricalChange;
      Assert.Equal(ChangeDetectionMethod.CategoricalChange, data.ChangeDetectionMethod);
      Assert.True((bool)page.Settings.IsCategoricalChange);
      Assert.True(data.IsClassifyDifferenceEnabled);

      page.Settings.SelectedMethod = ChangeDetectionMethod.TwoColorViewChange;
      Assert.True((bool)page.Settings.IsPixelValueChange);
      Assert.False(data.IsClassifyDifferenceEnabled);
      Assert.False(page.IsValid);

      data.FromRaster = "C:\\data\\before.tif";
      page.Settings.ToRaster = "C:\\data\\after.tif";
      Assert.Equal("C:\\data\\after.tif", data.ToRaster);
      Assert.True(page.IsValid);
    }
  }
}
