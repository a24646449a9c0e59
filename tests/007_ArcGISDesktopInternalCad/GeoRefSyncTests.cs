/*
 * Checks that the CAD module hands the georeferencing service an IGeoRefSync as it starts. The
 * test loads the module's configuration into a reset framework model and registers a proxy service
 * that records what Advise receives. It then looks the module up by its id and expects the
 * recorded object to be a sync.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Cad;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopInternalCad
{
  /// <summary>
  /// xUnit never runs tests of one collection in parallel, so tests that reset the shared static
  /// framework model cannot overlap.
  /// </summary>
  [Collection("Framework model")]
  public class GeoRefSyncTests
  {
    /// <summary>
    /// DispatchProxy.Create needs one interface, so this one joins both, letting the proxy stand in
    /// as IGeoRefService and still receive Advise.
    /// </summary>
    public interface IRegisteringGeoRefService : IGeoRefService, IDesktopServiceRegisterSync { }

    // Keeps what the module advises the service of.
    public class RegisteringGeoRefService : DispatchProxy
    {
      /// <summary>
      /// Static because DispatchProxy makes the instance itself, leaving the test no reference to
      /// read it from.
      /// </summary>
      internal static object Advised;
      protected override object Invoke(MethodInfo method, object[] args)
      {
        // Every other call is ignored and returns null.
        if (method.Name == nameof(IDesktopServiceRegisterSync.Advise))
          Advised = args[0];
        return null;
      }
    }

    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: when the CAD module starts, the engine's georeferencing service gets the sync it reports placement problems through.
    [Fact]
    public void StartingTheModuleAdvisesTheServiceOfItsSync()
    {
      Model.Reset();
      // Cleared first so a value left by an earlier run cannot satisfy the assertion.
      RegisteringGeoRefService.Advised = null;
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "007_ArcGISDesktopInternalCad", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Cad.dll"));
      ServiceManager.Register<IGeoRefService>(DispatchProxy.Create<IRegisteringGeoRefService, RegisteringGeoRefService>());
      try
      {
        Assert.IsType<CadModule>(Model.FindModule("esri_cad_module"));
        Assert.IsAssignableFrom<IGeoRefSync>(RegisteringGeoRefService.Advised);
      }
      finally
      {
        // Registering null removes the proxy so later tests do not find it.
        ServiceManager.Register<IGeoRefService>(null);
      }
    }
  }
}
