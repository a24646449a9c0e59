/*
 * Builds the workflow client's ConfigurationManager, JobsManager and NotificationManager on a
 * Module whose Factory hands out one Routes object whenever a routes api is asked for. As a
 * result, every server answer these managers read comes from JSON written inside Routes. Module
 * also carries a PortalHelper with fixed org, user and token, and a settable message handler that
 * only the notification test fills. Routes counts GetUser calls, so a test can see whether
 * repeated user lookups reach the server. Each test makes its own Module, so no counter or edited
 * JSON carries over between tests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using Newtonsoft.Json;
using Xunit;

namespace Tests.WorkflowClient
{
  // The workflow item's configuration as the job details, the assignment step and the pane read it: the server's
  // answers (as the routes api reads them from JSON) become the assignable users and groups, the signed-in user
  // and the lookup tables, each asked of the server once; and its saved searches as the jobs manager lists them.
  public class ConfigurationManagerTests
  {
    /// <summary>
    /// Implements IRoutesApi with only the reads these tests need. The workflow item, job template
    /// and job creation calls throw NotSupportedException, so any manager that reaches them fails
    /// its test.
    /// </summary>
    internal sealed class Routes : IRoutesApi
    {
      /// <summary>
      /// Raised by every GetUser call; the first test expects exactly one call after several user
      /// lookups.
      /// </summary>
      public int UserCalls;
      public Configuration Configuration { get; set; }
      public ExceptionFactory ExceptionFactory { get; set; }
      public string GetBasePath() => "server/";
      /// <summary>
      /// Two users, with only ann assignable and only ann given a full name, so the assignable list
      /// and the full user map can be told apart.
      /// </summary>
      public UserDescriptions GetUsers(string orgId, string itemId, string token = null) =>
        JsonConvert.DeserializeObject<UserDescriptions>("{\"users\":[{\"username\":\"ann\",\"fullName\":\"Ann\",\"isAssignable\":true},{\"username\":\"bob\",\"isAssignable\":false}]}");
      /// <summary>
      /// g2 sends no isAssignable flag, and the test expects it outside the assignable groups but
      /// inside the full group list.
      /// </summary>
      public Groups GetWorkflowGroups(string orgId, string itemId, string token = null) =>
        JsonConvert.DeserializeObject<Groups>("{\"groups\":[{\"id\":\"g1\",\"name\":\"Editors\",\"isAssignable\":true},{\"id\":\"g2\",\"name\":\"Viewers\"}]}");
      /// <summary>
      /// Returns a new user object on each call, so the later Assert.Same check only passes if the
      /// manager keeps the first answer.
      /// </summary>
      public EsriWorkflowModelsRestUser GetUser(string username, string orgId, string itemId, string token = null)
      {
        UserCalls++;
        return new EsriWorkflowModelsRestUser { Username = username, Privileges = new() { "jobCreate" } };
      }
      /// <summary>
      /// Codes arrive with High before Low; the test sorts by code itself, so the order of the
      /// returned table is not what is checked.
      /// </summary>
      public Lookups GetLookups(string lookupType, string orgId, string itemId, string token = null) =>
        JsonConvert.DeserializeObject<Lookups>("{\"lookups\":[{\"lookupType\":\"priority\",\"code\":2,\"value\":\"High\"},{\"lookupType\":\"priority\",\"code\":0,\"value\":\"Low\"}]}");
      /// <summary>
      /// A public field, so a test can swap the JSON before a jobs manager asks for saved searches.
      /// The default holds one search with a full definition.
      /// </summary>
      public string SavedSearchesJson = "{\"searches\":[{\"searchId\":\"s1\",\"name\":\"Mine\",\"folder\":\"Team\",\"sortIndex\":2,\"definition\":" +
          "{\"q\":\"assignedTo=ann\",\"fields\":[\"jobName\"],\"displayNames\":[\"Job Name\"],\"sortFields\":[{\"fieldName\":\"dueDate\",\"sortOrder\":\"Asc\"}]}}]}";
      public SavedSearches GetSavedSearches(string orgId, string itemId, string token = null, string searchType = null) =>
        JsonConvert.DeserializeObject<SavedSearches>(SavedSearchesJson);
      public EsriWorkflowModelsRestItemDetails GetWorkflowItem(string orgId, string itemId, string token = null) => throw new NotSupportedException();
      public EsriWorkflowModelsRestJobTemplate GetJobTemplate(string jobTemplateId, string orgId, string itemId, string token = null) => throw new NotSupportedException();
      public JobTemplateDescriptions GetJobTemplates(string orgId, string itemId, string token = null) => throw new NotSupportedException();
      public EsriWorkflowModelsRestCreateJobsResponse CreateJobs(string jobTemplateId, string orgId, string itemId, string token = null, CreateJobOverrides createJobOverrides = null) => throw new NotSupportedException();
    }

    // The routes come from the stand-in above; the other apis are made by the caller for the server at Url.
    internal sealed class Factory : ISwaggerApiFactory
    {
      public Routes Routes = new Routes();
      public string Url { get; set; } = "server/";
      /// <summary>
      /// When T is an api type that Routes implements, this returns Routes. For any other type the
      /// as cast gives null, and the caller's factory builds the api for Url.
      /// </summary>
      public T GetApi<T>(Func<string, T> apiFactory) where T : class, IApiAccessor => Routes as T ?? apiFactory(Url);
    }

    internal sealed class PortalHelper : IWorkflowPortalHelper
    {
      public string OrgId => "org";
      public Task Initialize() => Task.CompletedTask;
      public string GetCurrentUsername() => "ann";
      public string GetToken() => "token";
      public bool IsValidPortal() => true;
    }

    /// <summary>
    /// Implements the client module with fixed ids and urls. The map locker and workflow pane are
    /// null, and the connection methods finish at once without doing anything.
    /// </summary>
    internal sealed class Module : IWorkflowClientModule
    {
      public IWorkflowPortalHelper PortalHelper { get; } = new PortalHelper();
      public ISwaggerApiFactory SwaggerApiFactory { get; } = new Factory();
      /// <summary>
      /// Settable, so the notification test can put in the Handler below; the other tests leave it
      /// null.
      /// </summary>
      public IWebSocketHandler MessageHandler { get; set; }
      public IMapLocker MapLocker => null;
      public WorkflowPaneViewModel WorkflowPane => null;
      public bool IsConnectedInternal => true;
      public string ItemIdInternal => "item";
      public string ServerUrlInternal => "server/";
      public string PortalUrl => "portal/";
      public string LastOpenedPortal { get; set; }
      public string LastUserSignedOnUsername { get; set; }
      public int[] CurrentSchemaVersion { get; set; }
      public OnlineProjectOpenType? ProjectOpenedFromFlag { get; set; }
      public string GetActivePortal() => PortalUrl;
      public string GetToken() => "token";
      public Task<bool> TryReconnect() => Task.FromResult(true);
      public Task<WorkflowConnectionInfo> GetProjectConnectionInfo(IInternalProject p) => Task.FromResult<WorkflowConnectionInfo>(null);
      public Task SetProjectConnectionInfo(IInternalProject p, WorkflowConnectionInfo connInfo) => Task.CompletedTask;
      public Task ActivateConnection(WorkflowConnectionInfo connInfo, bool setDirty) => Task.CompletedTask;
      public void MessageSubscribed() { }
      public void MessageUnsubscribed() { }
      public void SetPortalAvailability(bool availability) { }
      public event EventHandler<PortalAvailabilityChangedEventArgs> PortalAvailabilityChanged { add { } remove { } }
    }

    [Fact]
    public void TheItemsUsersGroupsSignedInUserAndLookupsComeFromTheServerOnce()
    {
      var module = new Module();
      var configuration = new ConfigurationManager(module);

      // Only ann is assignable, while the full user map still gives her FullName from the same
      // server answer.
      Assert.Equal(new[] { "ann" }, configuration.GetAssignableUsers().Keys);
      Assert.Equal("Ann", configuration.GetUsers()["ann"].FullName);
      Assert.Equal(new[] { "g1" }, configuration.GetAssignableGroups().Keys);
      // Both groups count here, assignable or not.
      Assert.Equal(2, configuration.GetGroups().Count);

      Assert.Equal("ann", configuration.GetCurrentUser().Username);
      // GetCurrentUser and GetUser("ann") must return the same object while UserCalls stays at 1,
      // so one server answer serves both lookups.
      Assert.Same(configuration.GetCurrentUser(), configuration.GetUser("ann"));
      Assert.Equal(1, ((Factory)module.SwaggerApiFactory).Routes.UserCalls);

      // Sorting by the numeric code puts Low (0) before High (2). Each entry carries the lookup's
      // value text as LookUpName and its code as Value.
      var priorities = configuration.GetLookUpTable("priority").OrderBy(entry => entry.Value).ToList();
      Assert.Equal(new[] { "Low", "High" }, priorities.Select(entry => entry.LookUpName));
      Assert.Equal(new[] { 0, 2 }, priorities.Select(entry => entry.Value));
    }

    [Fact]
    public void TheItemsSavedSearchesAreListedWithTheirQueryFieldsAndSort()
    {
      // JobsManager reads saved searches through the same kind of Module, so
      // Routes.GetSavedSearches supplies them.
      var search = Assert.Single(new JobsManager(new Module()).GetSavedSearches());

      // Name, folder, searchId and sortIndex carry straight across from the JSON. The definition's
      // q becomes SearchQuery, its displayNames become DisplayNames, and its sortFields become
      // SortFields, with the text Asc read as SortOrder.Asc.
      Assert.Equal(("Mine", "Team", "s1", 2), (search.Name, search.Folder, search.SearchId, search.SearchIndex));
      Assert.Equal("assignedTo=ann", search.SearchQuery);
      Assert.Equal(new[] { "Job Name" }, search.DisplayNames);
      var sort = Assert.Single(search.SortFields);
      Assert.Equal(("dueDate", SortOrder.Asc), (sort.FieldName, sort.SortOrder));
    }

    // A saved search that the server sends without a definition is still listed, with no query.
    [Fact]
    public void ASavedSearchWithoutADefinitionIsListedWithoutAQuery()
    {
      // The JSON is swapped before JobsManager is built, so the manager sees a search with only an
      // id and a name.
      var module = new Module();
      ((Factory)module.SwaggerApiFactory).Routes.SavedSearchesJson = "{\"searches\":[{\"searchId\":\"s2\",\"name\":\"Open\"}]}";

      var search = Assert.Single(new JobsManager(module).GetSavedSearches());
      Assert.Equal(("Open", "s2"), (search.Name, search.SearchId));
      // The missing definition leaves SearchQuery null, and the search is still listed.
      Assert.Null(search.SearchQuery);
    }

    /// <summary>
    /// Implements the message socket handler with calls that report success and do nothing, so
    /// NotificationManager can subscribe without a real connection.
    /// </summary>
    private sealed class Handler : IWebSocketHandler
    {
      public bool Open(string baseAddress, string orgId, string itemId, Func<string> generateToken, Func<string, string, ArcGIS.Desktop.Internal.Core.Web.IWebSocket> wsFactory = null) => true;
      public void TryReconnectWebSocket() { }
      public void Subscribe(System.Collections.Generic.List<string> jobIds, string senderId = null) { }
      public void Unsubscribe(string subscriberId, System.Collections.Generic.List<string> jobIds) { }
      public void UnsubscribeAll() { }
      public bool SendStepResponse(object response) => true;
      public bool IsMessageTooComplexForWebSocket(object response) => false;
      public void Close() { }
    }

    // After unsubscribing from all jobs, the notification manager lists no subscribed jobs.
    [Fact]
    public void UnsubscribingFromAllJobsLeavesNoSubscribedJobs()
    {
      var notifications = new NotificationManager(new Module { MessageHandler = new Handler() });
      // Two job ids are subscribed first, so the clearing below has entries to remove.
      notifications.SubscribeToJobs(new() { "j1", "j2" });

      notifications.UnsubscribeFromAllJobs();
      Assert.Empty(notifications.GetSubscribedJobIds());
    }
  }
}
