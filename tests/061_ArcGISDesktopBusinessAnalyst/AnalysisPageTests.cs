/*
 * Registers one DispatchProxy class as both the data source and the data collection service, then
 * drives the analysis page and the evaluate site wizard against it. The services are set back to
 * null in the finally block.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.Models;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  /// <summary>
  /// Tests in one xUnit collection never run in parallel. Here that covers other classes that
  /// register ServiceManager services.
  /// </summary>
  [Collection("BA engine services")]
  public class AnalysisPageTests
  {
    /// <summary>The engine's data source (a local dataset) and its data collection service with two standard report templates.</summary>
    public class Engine : DispatchProxy
    {
      /// <summary>
      /// Answers calls by member name, both for the two services and for the template list it hands
      /// out.
      /// </summary>
      protected override object Invoke(MethodInfo method, object[] args)
      {
        switch (method.Name)
        {
          case "GetDataSource":
            return new DataSourceInfo { source = CalcSource.Local, datasetID = "USA_2025" };
          case "GetReportTemplates":
          case "GetLocalReportTemplates":
            // The local call must ask for the standard templates of the dataset the data source
            // named.
            Assert.True(method.Name == "GetReportTemplates" || (string)args[0] == "USA_2025" && (LocalReportsType)args[1] == LocalReportsType.Standard);
            // The template list is another proxy of this class, typed to the call's return type.
            // It is found by reflection as the Create overload with two type parameters and no
            // arguments, because the type is only known at run time.
            return typeof(DispatchProxy).GetMethod(nameof(DispatchProxy.Create), 2, Type.EmptyTypes)
              .MakeGenericMethod(method.ReturnType, typeof(Engine)).Invoke(null, null);
          // Both templates come from here: the list reports a count of 2, and index 0 is the
          // executive summary while any other index is the profile.
          case "get_Count":
            return 2L;
          case "GetReportTemplate":
            return (long)args[0] == 0 ? new ReportTemplate { Id = "exec", Name = "Executive Summary" } : new ReportTemplate { Id = "demo", Name = "Demographic Profile" };
        }
        // Any other member returns its type's default: zero values for value types, and null for
        // reference types and void.
        return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
      }
    }

    [Fact]
    public async Task TheAnalysisPageOffersTheDatasetsReportTemplatesAndKeepsTheChosenOnes()
    {
      ServiceManager.Register<IDataSourceService>(DispatchProxy.Create<IDataSourceService, Engine>());
      ServiceManager.Register<IDataCollectionService>(DispatchProxy.Create<IDataCollectionService, Engine>());
      try
      {
        var page = new AnalysisPageModel();
        await page.UpdateDataSourceSettings();
        // Marks "demo" as chosen, and the page gives that id back from GetSelectedTemplates.
        await page.UpdateValuesAsync(new[] { "demo" });

        Assert.False(page.IsOnlineDataSource);
        Assert.Equal(new[] { "Executive Summary", "Demographic Profile" }, page.Values.Select(value => value.Name));
        Assert.Equal(new[] { "demo" }, page.GetSelectedTemplates());

        page.Values[0].SetFilter("profile");
        // "profile" appears nowhere in "Executive Summary", so that value does not match the
        // filter.
        Assert.False(page.Values[0].IsMatch());

        // Infographics are for online sources only: a local source offers none.
        var wizard = new EvaluateSiteWizardModel();
        await wizard.UpdateReportTemplates();
        // The data source is local, so the wizard's infographic list is empty.
        Assert.Empty(await wizard.InfoReportTemplates.ReportTemplates.ValueAsync);
      }
      finally
      {
        ServiceManager.Register<IDataSourceService>(null);
        ServiceManager.Register<IDataCollectionService>(null);
      }
    }
  }
}
