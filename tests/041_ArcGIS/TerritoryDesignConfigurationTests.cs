/*
 * Checks that the territory design Config.daml, added to a reset framework model, registers the
 * module id and the three dock pane ids that the part looks up by string.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.TerritoryDesign;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.TerritoryDesign
{
    // The territory design configuration as the part's code finds it: the module and the dock panes it opens by id.
    [Collection("Framework model")]
    public class TerritoryDesignConfigurationTests
    {
        /// <summary>
        /// CallerFilePath gives this source file's path, and two folders up is the folder that
        /// holds 041_ArcGIS.
        /// </summary>
        private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

        [Fact]
        public void ConfigurationDeclaresTheIdsTheCodeLooksUp()
        {
            Model.Reset();
            var config = XDocument.Load(Path.Combine(RepositoryFolder(), "041_ArcGIS", "src", "Config.daml"));
            // The assembly location of the module's type goes with the configuration as its
            // source.
            Model.CustomizationRegistry.AddConfiguration(config, typeof(TerritoryDesignModule).Assembly.Location);

            Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_territorydesign_module"));
            // Each pane id is built as "esri_territorydesign_" plus the pane's name, so a changed
            // prefix in the DAML fails all three.
            foreach (string pane in new[] { "ModifyTerritories_Dockpane", "ReassignTerritory_Dockpane", "CreateTerritory_Dockpane" })
                Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_territorydesign_" + pane));
        }
    }
}
