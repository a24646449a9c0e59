/*
 * Runs the Space Planner and Floor Plan Editor readiness checks against an IMapModel stub in which
 * nothing is found and no portal is active, and every layer query answers false or empty. The
 * tests then look for the finding keys in the text reports. The third test calls two symbology
 * checks directly on a search result where every required layer except Units is found. It then
 * reads the optional messages from the status those checks fill.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors.Assistant;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktop.Indoors
{
  public class SpacePlannerReadinessTests
  {
    // An empty map without a portal: every check still runs and the report lists each finding.
    private class EmptyMapModel : IMapModel
    {
      public bool IsFloorAware() => false;
      public string GetMapName() => "Map";
      /// <summary>
      /// Layer and table searches go through the real MapContentsSearch.Find with a lookup that
      /// finds nothing. Every wanted name therefore comes back NotFound, and issueFound is set as
      /// Find decides.
      /// </summary>
      public List<MapContentsSearch.SearchResult<Layer>> FindMapLayers(Dictionary<string, HashSet<string>> searchCriteria, out bool issueFound) =>
        MapContentsSearch.Find<Layer>(out issueFound, null, searchCriteria, (_, _) => new Layer[0], (_, _) => true);
      public List<MapContentsSearch.SearchResult<StandaloneTable>> FindMapTables(Dictionary<string, HashSet<string>> searchCriteria, out bool issueFound) =>
        MapContentsSearch.Find<StandaloneTable>(out issueFound, null, searchCriteria, (_, _) => new StandaloneTable[0], (_, _) => true);
      public string GetLayerConnectionString(Layer layer) => "";
      public string GetTableConnectionString(StandaloneTable table) => "";
      public string[] GetSymbologyFieldsForLayer(Layer layer) => new string[0];
      public bool LayerHasTransparentPointSymbology(Layer layer) => false;
      public bool LayerHasAttributeLabel(Layer layer, string attribute) => false;
      public bool LayerHasExpressionLabel(Layer layer, string expression) => false;
      public bool LayerHasLabelWhereClause(Layer layer, string whereClause) => false;
      public string GetFeatureServiceSpacePlannerReadiness(int layerId) => "";
      public bool LayerIsFromFeatureService(Layer layer) => false;
      public bool TableIsFromFeatureService(StandaloneTable table) => false;
      public bool HasActivePortal() => false;
      public Task<bool> IsActivePortalEnterprise() => Task.FromResult(false);
      public bool LayerIsVersioned(Layer layer) => false;
      public Task<string> GetPortalOrgName() => Task.FromResult("");
      public bool LayerIsFloorAware(Layer layer) => false;
    }

    [Fact]
    public async Task RunSpacePlannerReadiness_ListsRequiredAndOptionalFindings()
    {
      var report = await new SpacePlannerReadiness(new EmptyMapModel()).RunSpacePlannerReadiness();

      // Each finding appears in the report as a "* " bullet followed by its key.
      Assert.Contains("* ActivePortalNotSet", report);
      Assert.Contains("* MapNotFloorAware", report);
      Assert.Contains("* MissingLayers", report);
      Assert.Contains("* AreaRolesMissing", report);
      Assert.Contains("spaceplanner_agol", report);
    }

    [Fact]
    public async Task RunFloorPlanEditorReadiness_ReportsMissingLayers()
    {
      var report = await new FloorPlanEditorReadiness(new EmptyMapModel()).RunFloorPlanEditorReadiness();

      Assert.Contains("* MissingLayers", report);
      Assert.Contains("* OptionalSitesLayer", report);
      Assert.Contains("floorplaneditor_agol", report);
    }

    // Without a Units layer the search lists Units last; each symbology check still reads its own layer.
    [Fact]
    public void FloorPlanEditorSymbology_ChecksTheNamedLayers()
    {
      // The lookup returns a new FeatureLayer for every required name except Units, which gets an
      // empty array.
      var layers = MapContentsSearch.Find<Layer>(out _, null, FloorPlanEditorReadiness.RequiredLayers,
        (_, name) => name == "Units" ? new Layer[0] : new Layer[] { new FeatureLayer() }, (_, _) => true);
      var check = new FloorPlanEditorReadiness(new EmptyMapModel());
      // The status collects messages under the required and optional headings passed here. The
      // checks take it by ref, and the test reads its optional messages afterwards.
      var status = new AssistantCheckStatus("Required", "Optional");
      check.CheckUnitsSymbology(ref status, layers);
      check.CheckDetailsSymbology(ref status, layers);

      var report = status.OptionalMessages.GenerateMessage();
      // With Units missing, no UnitsFPESymbology finding is expected, while the found Details
      // layer does yield DetailsSymbology.
      Assert.DoesNotContain("UnitsFPESymbology", report);
      Assert.Contains("DetailsSymbology", report);
    }
  }
}
