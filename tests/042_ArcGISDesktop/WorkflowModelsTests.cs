/*
 * Exercises the workflow models. WorkflowXMLParser turns a job's workflow diagram XML into steps,
 * the paths leaving each step and annotations, and returns null after logging when a path names a
 * step it never read. JobHistoryParser ties each history item to its activity type through the
 * type's GUID. JobsManager.CloseJobsAsync runs against a proxy job service registered under a
 * path. Logger.SetLogger and ServiceRegistry.SetService are static calls made before the code
 * under test runs, so that code picks up what they set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties.Logging;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using Xunit;

namespace Tests.Workflow
{
  public class WorkflowModelsTests
  {
    // A job's workflow diagram as the job service hands it over: steps first, paths attach to them by id.
    const string WorkflowXml =
      "<Workflow>" +
      "<Step StepId='1' Label='Define LOI' StepType='10' Width='80' Height='40' Shape='0' Color='255'><Coordinates X='10' Y='20'/></Step>" +
      "<Step StepId='2' Label='Edit Data' StepType='11' Width='80' Height='40' Shape='1'><Coordinates X='10' Y='120'/></Step>" +
      "<Path SrcId='1' DesId='2' Label='Done'><Coordinates X='50' Y='60'/><Coordinates X='50' Y='120'/></Path>" +
      "<Annotation Label='Note' Width='30' Height='10'><Coordinates X='200' Y='20'/></Annotation>" +
      "</Workflow>";

    [Fact]
    public void AJobsWorkflowDiagramIsReadIntoStepsJoinedByTheirPaths()
    {
      JobWorkflow workflow = new WorkflowXMLParser().ParseWorkflowXML(WorkflowXml);

      Assert.Equal(new[] { "Define LOI", "Edit Data" }, workflow.Steps.Select(s => s.Name));
      // Step 1's path to step 2 sits in step 1's NextSteps. NextStep is the target id, and there
      // is one point per Coordinates element of the Path.
      StepPath path = Assert.Single(workflow.Steps[0].NextSteps);
      Assert.Equal("2", path.NextStep);
      Assert.Equal(2, path.Points.Count);
      // Step 2 is only a path's target, so it has no outgoing path.
      Assert.Empty(workflow.Steps[1].NextSteps);
      // The color's low byte is red; a step without one takes the default green.
      Assert.Equal((255, 0, 0), (workflow.Steps[0].Color.R, workflow.Steps[0].Color.G, workflow.Steps[0].Color.B));
      Assert.Equal((170, 219, 164), (workflow.Steps[1].Color.R, workflow.Steps[1].Color.G, workflow.Steps[1].Color.B));
      Assert.Equal("Note", Assert.Single(workflow.Annotations).Text);
    }

    [Fact]
    public void ADiagramWithAPathFromAnUnknownStepIsRejectedAndLogged()
    {
      // The part's own file logger reads its folder from the Windows registry; here the lines are kept.
      var log = new LinesLogger();
      // The logger is handed over as a factory, so the parser's error line ends up in log.Lines.
      Logger.SetLogger(() => log);
      // Moving the path's source to id 9, which no step has, leaves the path with nothing to
      // attach to.
      string xml = WorkflowXml.Replace("SrcId='1'", "SrcId='9'");

      // The whole diagram is rejected, not just the bad path, and exactly one line is logged for
      // it.
      Assert.Null(new WorkflowXMLParser().ParseWorkflowXML(xml));
      Assert.Contains("Missing data in Workflow XML", Assert.Single(log.Lines));
    }

    class LinesLogger : ILogger
    {
      public List<string> Lines { get; } = new List<string>();
      public int LogLevel => 5;
      public void WriteLine(string line) => Lines.Add(line);
      public void Dispose() { }
    }

    [Fact]
    public void AJobsHistoryIsReadWithEachRecordsActivityType()
    {
      string xml =
        "<History>" +
        "<ActivityType GUID='{A}'><ID>3</ID><Name>Comment</Name></ActivityType>" +
        "<ActivityType GUID='{B}'><ID>7</ID><Name>StepExecuted</Name></ActivityType>" +
        "<Item1><Date>2024-01-05T10:15:30</Date><User>editor</User><Message>started</Message><ActivityType GUID='{B}'/></Item1>" +
        "<Item2><Date>2024-01-06T08:00:00</Date><User>lead</User><Message>looks fine</Message><ActivityType GUID='{A}'/></Item2>" +
        "</History>";

      // Each record's Type and TypeID come from the ActivityType whose GUID matches the item's, so
      // Item1's {B} gives StepExecuted and 7, and Item2's {A} gives Comment and 3.
      ActivityRecord[] records = JobHistoryParser.Parse(xml).ToArray();

      Assert.Equal(new[] { "StepExecuted", "Comment" }, records.Select(r => r.Type));
      Assert.Equal(new[] { 7, 3 }, records.Select(r => r.TypeID));
      Assert.Equal("editor", records[0].User);
      Assert.Equal(new System.DateTime(2024, 1, 6, 8, 0, 0), records[1].Date);
    }

    [Fact]
    public async Task AJobDeletedBeforeItIsClosedComesBackAsNotClosed()
    {
      // The job service finds no job under the id any more, and closes whatever it is sent.
      ServiceRegistry.SetService<ServiceContracts.IJobService>("closing.jtc", () => DispatchProxy.Create<ServiceContracts.IJobService, DeletedJobService>());
      // Setting Path through the internal interface pairs the manager with the service registered
      // above under the same path.
      var manager = new JobsManager();
      ((IInternalWorkflowManager)manager).Path = "closing.jtc";

      // With GetJob answering null, id 12 comes back in the list of jobs left unclosed, even
      // though every other call answers an empty array.
      Assert.Equal(new[] { "12" }, await manager.CloseJobsAsync(new[] { "12" }));
    }

    public class DeletedJobService : DispatchProxy
    {
      /// <summary>
      /// Every call on the proxy lands here. GetJob gets a completed task with a null job, and any
      /// other method gets a completed task with an empty string array.
      /// </summary>
      protected override object Invoke(MethodInfo method, object[] args) =>
        method.Name == "GetJob" ? Task.FromResult<Job>(null) : Task.FromResult(new string[0]);
    }
  }
}
