/*
 * Tests the segmentation profile viewer and the profile file loader with profile documents written
 * to temporary files as CIM XML. A proxy for the engine's data source service names the data
 * source's segmentation system and describes three clusters, whose IDs are 1A, 1B and 1C.
 * Switching the proxy's static system name between Tapestry and another value shows whether the
 * viewer matches segments to the profile or warns.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  [Collection("BA engine services")]
  public class SegmentationProfileTests
  {
    /// <summary>The engine's data source service: a data source of the Tapestry segmentation with three segments.</summary>
    public class Engine : DispatchProxy
    {
      /// <summary>
      /// Static because the proxy is built by DispatchProxy.Create with no arguments; each test
      /// sets it before creating a viewer.
      /// </summary>
      internal static string System = "Tapestry";

      protected override object Invoke(MethodInfo method, object[] args)
      {
        switch (method.Name)
        {
          case "GetSegmentationSystem":
            return System;
          case "GetSegmentationClustersInfo":
            // Cluster info is answered by another Engine proxy, whose get_Count and GetClusterInfo
            // below describe the clusters.
            return typeof(DispatchProxy).GetMethod(nameof(DispatchProxy.Create), 2, Type.EmptyTypes)
              .MakeGenericMethod(method.ReturnType, typeof(Engine)).Invoke(null, null);
          case "get_Count":
            return 3L;
          case "GetClusterInfo":
            object cluster = Activator.CreateInstance(method.ReturnType);
            // The index offsets the letter from 'A': index 0 gives 1A, 1 gives 1B, 2 gives 1C.
            method.ReturnType.GetField("Id").SetValue(cluster, "1" + (char)('A' + (long)args[0]));
            method.ReturnType.GetField("Name").SetValue(cluster, "Segment " + args[0]);
            return cluster;
        }
        // Any other call gets null, including calls with value-type results.
        return null;
      }
    }

    // Job: the profile viewer lists the profile's segments, largest count first, with their IDs and shares.
    [Fact]
    public async Task TheViewerListsTheSegmentsByCountWithTheirShares()
    {
      var document = new CIMSegmentationProfileDocument
      {
        Profile = new CIMSegmentationProfile { SegmentationSystem = "Tapestry", Counts = new[] { 30, 50, 20 }, VolumetricValues = new[] { 1.0, 2.0, 1.0 } }
      };
      string path = Path.GetTempFileName();
      ServiceManager.Register<IDataSourceService>(DispatchProxy.Create<IDataSourceService, Engine>());
      try
      {
        File.WriteAllText(path, document.ToXml());
        Engine.System = "Tapestry";
        // A default DataSourceInfo is enough here, since the proxy ignores its arguments.
        var viewer = await SegProfileViewerViewModel.Create(path, new DataSourceInfo());
        Assert.False(viewer.ShowSegmentationWarning);
        // Ordered by count, descending: 50 for 1B, 30 for 1A, 20 for 1C.
        Assert.Equal(new[] { "1B", "1A", "1C" }, viewer.SegmentDescriptions.Select(d => d.SegmentID));
        Assert.Equal(0.5, viewer.SegmentDescriptions[0].Percent);

        // A data source of another segmentation warns and numbers the segments instead.
        Engine.System = "Mosaic";
        viewer = await SegProfileViewerViewModel.Create(path, new DataSourceInfo());
        Assert.True(viewer.ShowSegmentationWarning);
        // Only the absence of the engine's IDs is checked, not the numbers used in their place.
        Assert.DoesNotContain(viewer.SegmentDescriptions, d => d.SegmentID == "1B");
      }
      finally
      {
        ServiceManager.Register<IDataSourceService>(null);
        File.Delete(path);
      }
    }

    // Job: a segmentation profile file (its CIM XML document, as the profile list checks it loads) reads back
    // into the profile's segment counts.
    [Fact]
    public void AProfileFileReadsBackIntoItsDocument()
    {
      var document = new CIMSegmentationProfileDocument
      {
        Profile = new CIMSegmentationProfile { Name = "Customers", SegmentationSystem = "Tapestry", Counts = new[] { 12, 0, 7 } }
      };
      string path = Path.GetTempFileName();
      try
      {
        File.WriteAllText(path, document.ToXml());
        // Reads back the document written above; the counts keep their zero entry and their order.
        CIMSegmentationProfileDocument loaded = SegmentationProfile.LoadDocumentFromFile(path);
        Assert.Equal("Tapestry", loaded.Profile.SegmentationSystem);
        Assert.Equal(new[] { 12, 0, 7 }, loaded.Profile.Counts);
      }
      finally
      {
        File.Delete(path);
      }
    }
  }
}
