/*
 * Loads the workflow part's Config.daml from the repository into the framework's shared
 * customization registry. For each id the part's code uses, it checks that the registry finds a
 * record of the expected kind.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Workflow.Client;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.WorkflowClient
{
  // The configuration as the part's code reads it: the module under WorkflowConstants.MODULE_ID, the workflow and open
  // app panes under their ids, the define location tab and the job diagram's context menu.
  [Collection("Framework model")]
  public class WorkflowClientConfigurationTests
  {
    /// <summary>
    /// CallerFilePath gives this source file's path as recorded at build time. Two levels up from
    /// its folder is the folder that holds the parts, so the test needs the sources present where
    /// they were built.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheIdsTheCodeLooksUp()
    {
      // Reset clears records that earlier tests loaded into the static model. The collection
      // attribute keeps tests that share this model from running at the same time.
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "043_ArcGISDesktop", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, typeof(WorkflowClientModule).Assembly.Location);

      // Find returns null when no record of that kind has the id, and NotNull turns that into a
      // failure.
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, WorkflowConstants.MODULE_ID));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, WorkflowConstants.WORKFLOW_PANE_ID));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePane, WorkflowConstants.OPEN_APP_PANE_ID));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeTab, "esri_workflow_defineLocationTab"));
      Assert.NotNull(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_workflow_workflowDiagramTabContextMenu"));
    }
  }
}
