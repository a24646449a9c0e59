/*
 * Checks that setting the current template through the template manager updates
 * EditingTemplate.Current and raises ActiveTemplateChangedEvent once per actual change. The model
 * is reset and the current template cleared first, so the first change reports no outgoing
 * template. Each recorded change pairs the incoming template with the outgoing one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopEditing
{
  [Collection("Framework model")]
  public class TemplateManagerTests
  {
    // Job: a template made current is the one the create tools read, and the subscribers hear each change once.
    [Fact]
    public async Task ATemplateMadeCurrentIsTheCurrentOneAndItsChangeIsToldOnce()
    {
      Model.Reset();
      // Clearing to null first makes roads' change report null as the outgoing template.
      await EditingModuleInternal.TemplateManager.SetCurrentTemplateAsync(null, null, false);
      var layer = new FeatureLayer();
      // Both templates share a layer and a tool and differ only by name.
      var roads = new EditingFeatureTemplate(layer, new CIMRowTemplate { Name = "Roads" }, "esri_editing_SketchLineTool");
      var paths = new EditingFeatureTemplate(layer, new CIMRowTemplate { Name = "Paths" }, "esri_editing_SketchLineTool");
      var changes = new List<(EditingTemplate In, EditingTemplate Out)>();
      var token = ActiveTemplateChangedEvent.Subscribe(args => changes.Add((args.IncomingTemplate, args.OutgoingTemplate)), true);
      try
      {
        await EditingModuleInternal.TemplateManager.SetCurrentTemplateAsync(roads, null, true);
        await EditingModuleInternal.TemplateManager.SetCurrentTemplateAsync(paths, null, true);
        // Setting paths again raises no event, so changes keeps two entries.
        await EditingModuleInternal.TemplateManager.SetCurrentTemplateAsync(paths, null, true);

        Assert.Same(paths, EditingTemplate.Current);
        Assert.Equal("Paths", EditingTemplate.Current.Name);
        Assert.Same(layer, EditingTemplate.Current.Layer);
        // Each tuple is (incoming, outgoing): roads replaced nothing, then paths replaced roads.
        Assert.Equal(new (EditingTemplate, EditingTemplate)[] { (roads, null), (paths, roads) }, changes);
      }
      finally
      {
        // Unsubscribing in finally keeps later tests' template changes out of this list.
        ActiveTemplateChangedEvent.Unsubscribe(token);
      }
    }
  }
}
