using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class StepContentsTests
  {
    [Fact]
    public void TheLayerSettingsSetInTheContentsPanelAreSavedWithTheStepAndShownAgain()
    {
      var step = new TaskAssistantStep("Edit parcels");
      var panel = new StepContentsViewModel { Item = step, MapName = "Map" };
      var parcels = new MapMemberItemViewModel("Map/Parcels", "Parcels", isFeatureLayer: true);
      var imagery = new MapMemberItemViewModel("Map/Imagery", "Imagery", isFeatureLayer: false);
      panel.MapMembers.Add(parcels);
      panel.MapMembers.Add(imagery);
      parcels.AssignSettings(true, true, true, false, false, true);
      imagery.AssignSettings(true, null, null, null, null, null);

      step.Contents.Add(panel.PopulateMapContentsFromUI());
      var saved = new TaskAssistantStep(XElement.Parse(step.AsXElement().ToString()));

      var reopened = new StepContentsViewModel { Item = saved };
      var parcelsAgain = new MapMemberItemViewModel("Map/Parcels", "Parcels", isFeatureLayer: true);
      var imageryAgain = new MapMemberItemViewModel("Map/Imagery", "Imagery", isFeatureLayer: false);
      reopened.MapMembers.Add(parcelsAgain);
      reopened.MapMembers.Add(imageryAgain);
      reopened.PopulateUIFromMapContents(saved.GetActiveMapContents);

      Assert.Equal("Map", Assert.Single(saved.GetActiveMapContents.Maps).Name);
      Assert.True(parcelsAgain.IsMapMemberVisible && parcelsAgain.IsMapMemberSelectable && parcelsAgain.IsMapMemberEditable && parcelsAgain.IsMapMemberLabelled);
      Assert.False(parcelsAgain.IsMapMemberSnappable || parcelsAgain.IsMapMemberHighlighted);
      Assert.True(imageryAgain.IsMapMemberVisible);
      Assert.False(imageryAgain.IsMapMemberSelectable);
    }

    [Fact]
    public void AStepsCentreAndScaleChoiceIsSavedWithItsViews()
    {
      var step = new TaskAssistantStep("Open maps") { CenterAndScaleViews = true };
      step.Contents.Add(new TaskAssistantMapContents(new System.Collections.Generic.List<string> { "Map", "Map1" }, true));

      var saved = new TaskAssistantStep(step.AsXElement());

      Assert.True(saved.CenterAndScaleViews);
      Assert.False(saved.CenterViews);
      Assert.Equal(2, Assert.Single(saved.Contents).Maps.Count);
      Assert.True(saved.Contents[0].Open);
    }
  }
}
