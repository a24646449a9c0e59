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
  }
}
