/*
 * Drives the map's timeline dynamic menu against a reset framework model loaded with the part's
 * configuration, changing intelligence capabilities and checking the menu's items after each
 * change. Popup is called again after every change before Items is read, so the items are expected
 * to follow the capabilities at popup time.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Intelligence.Timelines.Controls;
using ArcGIS.Desktop.Internal.Core;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop.Intelligence
{
  /// <summary>
  /// The class joins the collection of tests that reset the global framework model, so xUnit does
  /// not run them in parallel.
  /// </summary>
  [Collection("Framework model")]
  public class TimelineMenuCapabilityTests
  {
    /// <summary>
    /// CallerFilePath fills in this source file's path; two levels above its folder is the
    /// repository folder that holds the configuration.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: the map's timeline menu offers to open a timeline only while the data store capability is on.
    [Fact]
    public void MappingTimelineMenu_OffersTheTimelineOnlyWithTheDatastoreCapability()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(Path.Combine(RepositoryFolder(), "023_ArcGISDesktop", "src", "Config.daml"),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Intelligence.dll"));
      var menu = new MappingTimelineLayerDynamicMenu();

      menu.Popup();
      Assert.Empty(menu.Items);

      var capabilities = IntelCapabilitiesCheckModule.InstanceCapabilitiesCheckModule;
      // TimeSeries alone still gives no item; only Datastore adds one.
      capabilities.EnableCapabilities(IntelligenceCapabilitiesFlags.TimeSeries);
      menu.Popup();
      Assert.Empty(menu.Items);

      capabilities.EnableCapabilities(IntelligenceCapabilitiesFlags.Datastore);
      menu.Popup();
      Assert.Equal("esri_intel_controls_openTimelineNextGenButton", menu.Items.Single().ReferenceID);

      // Turning Datastore off again empties the menu, so the capability is checked at each popup,
      // not once.
      capabilities.DisableCapabilities(IntelligenceCapabilitiesFlags.Datastore);
      menu.Popup();
      Assert.Empty(menu.Items);
    }
  }
}
