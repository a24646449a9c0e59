using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.UpdateProperties;
using ArcGIS.Desktop.Workflow.Client.Models;
using Xunit;

namespace Tests.WorkflowClient
{
  public class UpdatePropertiesContentViewModelTests
  {
    // Job: the update-properties step builds its rows; the job owner is always required, so an empty owner is flagged.
    [Fact]
    public void AnEmptyOwnerRowIsFlaggedAsRequired()
    {
      var owner = new UpdatePropertiesStepDetails("jobs.owned_by", "Owner", false, "", DataType.String, null, 0);

      var step = new UpdatePropertiesContentViewModel("job1", "prompt", new[] { owner }, null, null, null, default(StepMode),
        new List<LookUpTableEntry>(), new List<LookUpTableEntry>());

      Assert.True(step.UpdatePropertiesStepProperties[0].Required);
      Assert.True(step.UpdatePropertiesStepProperties[0].HasError);
      Assert.NotNull(step.UpdatePropertiesStepProperties[0].Error);
    }
  }
}
