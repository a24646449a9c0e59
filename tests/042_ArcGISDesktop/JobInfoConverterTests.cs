using System;
using System.Linq;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopWorkflow
{
  public class JobInfoConverterTests
  {
    // Job: a job the repository hands over (its record and the rows of its current steps) becomes the job that the panes show.
    [Fact]
    public void AJobFromTheRepositoryTakesItsCurrentStepsAssignmentAndDates()
    {
      var info = new JobInfoStruct { id = 12, parentJobID = 3, name = "Survey", assignedType = 1, assignedTo = "ann", createdDate = 45000.5 };

      Job job = info.ToJob(new object[,] { { "4", "Edit roads", "40" }, { "5", "Check roads", "n/a" } });

      Assert.Equal(("12", "3", "Survey"), (job.ID, job.ParentJobID, job.Name));
      Assert.Equal(new[] { "4", "5" }, job.GetCurrentSteps());
      Assert.Equal(new[] { "Edit roads", "Check roads" }, job.GetCurrentStepNames());
      Assert.Equal(new[] { 40.0, 0.0 }, job.CurrentStepInfo.Select(s => s.PercentComplete));
      Assert.All(job.CurrentStepInfo, s => Assert.Equal(("ann", JobAssignmentType.AssignedToUser), (s.AssignedTo, s.AssignedType)));
      Assert.Equal(new DateTime(2023, 3, 15, 12, 0, 0), job.CreatedDate);
      Assert.Null(job.DueDate);
    }

    // A job with no current step (a finished workflow) keeps one placeholder step, so its assignment reads, yet it lists no step.
    [Fact]
    public void AJobWithoutCurrentStepsKeepsItsAssignmentButListsNoStep()
    {
      var info = new JobInfoStruct { id = 8, assignedType = 2, assignedTo = "editors" };

      Job job = info.ToJob((object[,])null);

      Assert.Single(job.CurrentStepInfo);
      Assert.Empty(job.GetCurrentSteps());
      Assert.Equal("editors", job.CurrentStepInfo[0].AssignedTo);
    }
  }
}
