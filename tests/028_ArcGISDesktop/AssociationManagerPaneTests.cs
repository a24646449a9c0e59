/*
 * Loads the maritime Config.daml into a freshly reset framework model and finds the association
 * manager dock pane's record. It then checks that the class named by that record's content element
 * is defined in the assembly holding AssociationManagerVM.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.Maritime.Controls;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Maritime
{
  /// <summary>
  /// Classes in the "Framework model" collection do not run in parallel, because each one resets
  /// and refills the same shared model.
  /// </summary>
  [Collection("Framework model")]
  public class AssociationManagerPaneTests
  {
    /// <summary>
    /// The compiler fills testFile with this source file's path. Going two levels above its folder
    /// gives the folder that holds 028_ArcGISDesktop.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: opening the association manager dock pane shows the association manager view, a class of the maritime part.
    [Fact]
    public void AssociationManagerPane_ShowsTheAssociationManagerView()
    {
      // The model is reset before loading, so the lookup below runs against this configuration
      // alone.
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "028_ArcGISDesktop", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Maritime.dll"));

      var record = Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_associationManagerDockPane");
      // If the record has no content element, or that element has no className, view is null and
      // no type name below can match it.
      string view = (string)record.GetContent().Elements().FirstOrDefault(e => e.Name.LocalName == "content")?.Attribute("className");
      // Read from the part's metadata: the view's WPF base does not load here.
      using var pe = new System.Reflection.PortableExecutable.PEReader(File.OpenRead(typeof(AssociationManagerVM).Assembly.Location));
      // Types are compared by "Namespace.Name", read from the assembly's metadata tables.
      var md = System.Reflection.Metadata.PEReaderExtensions.GetMetadataReader(pe);
      Assert.Contains(md.TypeDefinitions.Select(md.GetTypeDefinition), t => md.GetString(t.Namespace) + "." + md.GetString(t.Name) == view);
    }
  }
}
