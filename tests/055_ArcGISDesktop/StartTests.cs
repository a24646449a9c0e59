/*
 * Covers start-up steps: unpacking an add-in archive into a cache and adding its configuration,
 * and judging a configuration file's version and validity. It also covers resolving registered
 * extension assemblies into a given load context, and registering drop handlers from
 * configuration. Helpers write a zip holding one Config.daml entry and make a uniquely named temp
 * folder, which each test deletes in finally. Tests that touch the shared framework model reset it
 * first.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Registry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop
{
  [Collection("Framework model")]
  public class StartTests
  {
    public class ArchiveModule : ArcGIS.Desktop.Framework.Contracts.Module
    {
      /// <summary>
      /// Static so the test can count starts of the instance the framework creates; tests set it to
      /// 0 before use.
      /// </summary>
      public static int Started;

      protected internal override bool Initialize()
      {
        Started++;
        return true;
      }
    }

    private static string Archive(string folder, string config)
    {
      string path = Path.Combine(folder, "Sample.esriAddInX");
      // The nested using blocks dispose the writer and then the zip, so the archive is complete on
      // disk before its path is returned.
      using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
      using (var writer = new StreamWriter(zip.CreateEntry("Config.daml").Open()))
        writer.Write(config);
      return path;
    }

    private static string TempFolder()
    {
      // A new GUID in "N" form on each call keeps the folders of separate runs apart.
      string folder = Path.Combine(Path.GetTempPath(), "t055_" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      return folder;
    }

    // An add-in archive is unpacked to the cache; its configuration joins the framework's and
    // the module it declares starts on first use.
    [Fact]
    public void AddInArchive_ConfigurationIsReadAndItsModuleStarts()
    {
      string folder = TempFolder();
      try
      {
        string archive = Archive(folder,
          "<ArcGIS defaultAssembly=\"Sample.dll\"><modules><insertModule id=\"sample_module\" className=\"" +
          typeof(ArchiveModule).FullName + "\" autoLoad=\"false\"/></modules></ArcGIS>");
        Model.Reset();
        ArchiveModule.Started = 0;

        // The cache lies inside the temp folder, so the finally's delete removes it as well.
        var script = new Script(archive, Path.Combine(folder, "cache"));
        XDocument daml = script.XMLDoc();
        Assert.True(File.Exists(Path.Combine(script.CacheFolder, "Config.daml")));
        Model.CustomizationRegistry.AddConfiguration(daml, Path.Combine(script.CacheFolder, "Install", "Sample.dll"));

        Assert.IsType<ArchiveModule>(Model.FindModule("sample_module"));
        // Two lookups return one instance and Started stays at 1: with autoLoad false, the module
        // is created and initialized once, on first lookup.
        Assert.Same(Model.FindModule("sample_module"), Model.FindModule("sample_module"));
        Assert.Equal(1, ArchiveModule.Started);
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }

    // A configuration made for a later major version does not run, and one that doesn't parse is invalid.
    [Fact]
    public void ConfigurationArchive_NewerVersionIsIncompatibleAndBrokenIsInvalid()
    {
      string folder = TempFolder();
      try
      {
        Version running = typeof(Script).Assembly.GetName().Version;
        string Config(string version) => "<ArcGIS><AddInInfo id=\"x\" desktopVersion=\"" + version + "\"/></ArcGIS>";
        string newer = Path.Combine(folder, "newer.daml");
        // The running major plus one, e.g. "4.0" when running 3.x, must be incompatible, while the
        // running major alone, "3.0", is compatible.
        File.WriteAllText(newer, Config((running.Major + 1) + ".0"));
        string same = Path.Combine(folder, "same.daml");
        File.WriteAllText(same, Config(running.Major + ".0"));
        string broken = Path.Combine(folder, "broken.daml");
        // An unclosed root element doesn't parse, so this script is expected to be invalid.
        File.WriteAllText(broken, "<ArcGIS>");

        Assert.False(new Script(newer, null).IsCompatible);
        Assert.True(new Script(same, null).IsCompatible);
        Assert.False(new Script(broken, null).IsValid);
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }

    // The start registers each extension's assembly with its folder; a load by name finds it
    // there. A request for a newer version of an unregistered assembly is not answered.
    [Fact]
    public void AssemblyResolver_LoadsRegisteredExtensionAssemblyFromItsFolder()
    {
      var context = new AssemblyLoadContext("extensions", isCollectible: true);
      try
      {
        // The test framework's assembly stands as the extension because its file is sure to exist
        // on disk.
        string path = typeof(Assert).Assembly.Location;
        var resolver = new AssemblyResolver(new Version(1, 0), context);
        // Registered under a file name ending in .dll; the lookup below asks by simple name and is
        // expected to find it.
        resolver.AddExtensionAssembly("Sample.Extension.dll", path);

        Assembly found = resolver.Resolve(context, new AssemblyName("Sample.Extension"));
        Assert.Equal(path, found.Location);
        Assert.Same(context, AssemblyLoadContext.GetLoadContext(found));
        // Unregistered, and at 2.0 above the resolver's 1.0; a null answer leaves the load
        // unresolved.
        Assert.Null(resolver.Resolve(context, new AssemblyName("Other, Version=2.0.0.0")));
      }
      finally
      {
        // The context is collectible, so unloading it lets the loaded assembly be released.
        context.Unload();
      }
    }

    // A configuration's drop handlers (at the root or in a module) are registered with the data
    // types they take, which DragDrop matches against what is dropped.
    [Fact]
    public void Configuration_RegistersItsDropHandlers()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Parse(
        "<ArcGIS><dropHandlers><insertHandler id=\"any\" className=\"A\" dataType=\"*\"/></dropHandlers>" +
        "<modules><insertModule id=\"m\" className=\"M\"><dropHandlers><insertHandler id=\"layers\" className=\"L\" dataType=\".lyrx|.shp\"/></dropHandlers></insertModule></modules></ArcGIS>"), null);

      var handlers = Model.CustomizationRegistry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeDropHandler);
      // Handlers at the root and inside a module land in one record set; the keys are sorted
      // because the set's own order isn't asserted.
      Assert.Equal(new[] { "any", "layers" }, handlers.Keys.OrderBy(k => k));
      // The dataType text is kept as written, pipes included.
      Assert.Equal(".lyrx|.shp", ((DropHandlerRecord)handlers["layers"]).DataType);
      Assert.Equal("L", handlers["layers"].ClassName);
    }
  }
}
