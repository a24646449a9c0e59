/*
 * Checks that a task built straight from XML gathers its map and layer resources from the map
 * members its steps name, and that renaming a selection set and a resource reaches both the
 * top-level step and the step inside the palette. The static symbol table is swapped for a
 * two-entry dictionary for the whole test and put back in a finally block. Resources and selection
 * sets are read before the renames, so the later assertions only see renamed values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class StepResourcesTests
  {
    [Fact]
    public async System.Threading.Tasks.Task ATasksResourcesAndSelectionSetsComeFromItsSteps()
    {
      var task = new TaskAssistantTask(XElement.Parse(
        "<task name=\"Split parcel\">"
        + "<step name=\"Select\"><execSelection type=\"AttributeSelection\" inputSet=\"current\" outputSet=\"parcels\"><mapMember>Map/Parcels</mapMember></execSelection>"
        + "<mapsSettings><map name=\"Map\"><layersSettings visible=\"true\"><mapMember>Map/Parcels</mapMember></layersSettings></map></mapsSettings></step>"
        + "<palette name=\"Edit\"><step name=\"Copy\"><execCopyAttribute inputSet=\"parcels\" layer=\"Map/Parcels\"><attribute fieldName=\"OWNER\" attributeSet=\"owner\"/></execCopyAttribute></step></palette>"
        + "</task>"));
      // The two entries differ in their last constructor argument, and the assertions below expect
      // the map resource whole and the layer resource broken.
      var symbols = new Dictionary<string, TaskAssistantParameter>
      {
        ["Map"] = new TaskAssistantParameter("Map", "esriDTMap", "CIMPATH=Map.xml", "Map", "", true),
        ["Map/Parcels"] = new TaskAssistantParameter("Map/Parcels", "esriDTLayer", "CIMPATH=Map/Parcels.xml", "Parcels", "", false),
      };
      // CurrentSymbols is static state that other tests also see, so the earlier table is kept and
      // restored in the finally block.
      var previous = TaskAssistantSymbolTable.CurrentSymbols;
      TaskAssistantSymbolTable.CurrentSymbols = symbols;
      try
      {
        var resources = await task.GetResources(new List<ResourceItemViewModel>());
        // Map/Parcels is named three times in the task, yet exactly one map and one layer are
        // expected, in this order.
        Assert.Equal(new[] { ParameterType.Map, ParameterType.Layer }, resources.Select(r => r.ResourceType));
        Assert.False(resources[0].IsBroken);
        Assert.True(resources[1].IsBroken);

        var step = (TaskAssistantStep)task.Items[0];
        // Only the selection's outputSet is expected here, not its inputSet "current".
        Assert.Equal(new[] { "parcels" }, step.GetNamedSelectionSets());

        // Both renames go through the task; the checks below reach into the palette's nested step
        // and into the first step's layer settings.
        task.ChangeNamedSelectionSet("parcels", "lots");
        task.ChangeResource("Map/Parcels", "Map/Lots", true);

        var copy = ((TaskAssistantPalette)task.Items[1]).Items.Single().ExecCopyAttributes.Single();
        Assert.Equal("lots", copy.SelectionName);
        Assert.Equal("Map/Lots", copy.MapMemberKey);
        // Renaming the selection set leaves the attribute set name from the same action as it was.
        Assert.Equal(new[] { "owner" }, task.Items[1].GetNamedAttributeSets());
        Assert.Equal(new[] { "Map/Lots" }, step.Contents.Single().Maps.Single().Layers.Single().MapMembers);
      }
      finally
      {
        TaskAssistantSymbolTable.CurrentSymbols = previous;
      }
    }
  }
}
