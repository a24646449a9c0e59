/*
 * Each read asks the routes api with the module's org id, item id and a token taken per request,
 * converts the answer's swagger models to client models, drops entries without a key, and keys the
 * rest in a dictionary. Results are cached in the fields, so only the first call of each kind
 * reaches the server. The background-thread check runs only when the server is contacted, so
 * cached answers can be returned on any thread.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// The connected workflow item's configuration, read from the server through the routes api with the connection's
  /// org id, item id and a fresh token, and kept once read: its users and groups, the signed-in user, its job templates
  /// (read again when asked to) and lookup tables. Calls are made off the UI thread, as the other managers' are.
  /// </summary>
  internal class ConfigurationManager : WorkflowManager, IConfigurationManager
  {
    /// <summary>
    /// Null until first read; once set, even to an empty dictionary, it is never read again.
    /// </summary>
    private IReadOnlyDictionary<string, UserDescription> users;
    private IReadOnlyDictionary<string, Group> groups;
    private IReadOnlyDictionary<string, JobTemplateDescription> jobTemplates;
    /// <summary>
    /// Only users the server returned are kept, so an unknown username is asked for again on each
    /// call.
    /// </summary>
    private readonly ConcurrentDictionary<string, User> usersByName = new ConcurrentDictionary<string, User>();
    private readonly ConcurrentDictionary<string, List<LookUpTableEntry>> lookups = new ConcurrentDictionary<string, List<LookUpTableEntry>>();

    internal ConfigurationManager(IWorkflowClientModule workflowModule) : base(workflowModule)
    {
    }

    /// <summary>
    /// The factory creates the api for a base url with the given constructor; the module supplies
    /// that url.
    /// </summary>
    private IRoutesApi Routes => WorkflowModuleInstance.SwaggerApiFactory.GetApi<IRoutesApi>(u => new RoutesApi(u));
    private string OrgId => WorkflowModuleInstance.PortalHelper.OrgId;
    private string ItemId => WorkflowModuleInstance.ItemIdInternal;
    private string Token => WorkflowModuleInstance.PortalHelper.GetToken();

    public IReadOnlyDictionary<string, UserDescription> GetUsers()
    {
      ThreadUtilities.EnsureBackgroundThread();
      // A null answer gives an empty dictionary; users without a username are dropped, and for a
      // repeated username the first one wins.
      return users ??= (Routes.GetUsers(OrgId, ItemId, Token)?.Users ?? new List<Swagger.Model.EsriWorkflowModelsPortalUserDescription>())
        .Select(u => u.ToUser()).Where(u => u?.Username != null).GroupBy(u => u.Username).ToDictionary(g => g.Key, g => g.First());
    }

    /// <summary>
    /// Filters the cached users, so it contacts the server only if GetUsers has not yet run.
    /// </summary>
    public IReadOnlyDictionary<string, UserDescription> GetAssignableUsers() =>
      GetUsers().Where(u => u.Value.IsAssignable).ToDictionary(u => u.Key, u => u.Value);

    public IReadOnlyDictionary<string, Group> GetGroups()
    {
      ThreadUtilities.EnsureBackgroundThread();
      // Groups follow the same rule as users, keyed by id.
      return groups ??= (Routes.GetWorkflowGroups(OrgId, ItemId, Token)?.GroupList ?? new List<Swagger.Model.EsriWorkflowModelsRestGroup>())
        .Select(g => g.ToGroup()).Where(g => g?.Id != null).GroupBy(g => g.Id).ToDictionary(g => g.Key, g => g.First());
    }

    public IReadOnlyDictionary<string, Group> GetAssignableGroups() =>
      GetGroups().Where(g => g.Value.IsAssignable).ToDictionary(g => g.Key, g => g.Value);

    public User GetCurrentUser() => GetUser(WorkflowModuleInstance.PortalHelper.GetCurrentUsername());

    public User GetUser(string username)
    {
      if (username == null)
        return null;
      if (usersByName.TryGetValue(username, out User user))
        return user;
      ThreadUtilities.EnsureBackgroundThread();
      // A successful read is stored so the next GetUser for that name skips the server.
      user = Routes.GetUser(username, OrgId, ItemId, Token).ToUser();
      if (user != null)
        usersByName[username] = user;
      return user;
    }

    public JobTemplate GetJobTemplate(string jobTemplateId, bool extProps)
    {
      ThreadUtilities.EnsureBackgroundThread();
      // Not cached: each call reads the template from the server.
      return Routes.GetJobTemplate(jobTemplateId, OrgId, ItemId, Token).ToJobTemplate();
    }

    public IReadOnlyDictionary<string, JobTemplateDescription> GetJobTemplates(bool forceReload)
    {
      // forceReload replaces the cached dictionary with a fresh read.
      if (jobTemplates != null && !forceReload)
        return jobTemplates;
      ThreadUtilities.EnsureBackgroundThread();
      return jobTemplates = (Routes.GetJobTemplates(OrgId, ItemId, Token)?.JobTemplates ?? new List<Swagger.Model.EsriWorkflowModelsRestJobTemplateDescription>())
        .Select(t => t.ToJobTemplateDescription()).Where(t => t?.JobTemplateId != null).GroupBy(t => t.JobTemplateId).ToDictionary(g => g.Key, g => g.First());
    }

    /// <summary>The entries of the lookup table: the value shown, and the code as the number the program sorts by.</summary>
    public IEnumerable<LookUpTableEntry> GetLookUpTable(string lookupType)
    {
      if (lookups.TryGetValue(lookupType, out var table))
        return table;
      ThreadUtilities.EnsureBackgroundThread();
      table = (Routes.GetLookups(lookupType, OrgId, ItemId, Token)?._Lookups ?? new List<Swagger.Model.EsriWorkflowModelsRestLookup>())
        .Select(l => new LookUpTableEntry { LookUpName = l.Value, Value = int.TryParse(l.Code, out int code) ? code : 0 }).ToList();
      // Cached per lookup type, so the table is read once for each type.
      return lookups[lookupType] = table;
    }

    /// <summary>The workflow item answers: its details can be read.</summary>
    public bool CheckStatus()
    {
      try
      {
        // Any exception, such as a failed request, reports false instead of being thrown.
        return Routes.GetWorkflowItem(OrgId, ItemId, Token) != null;
      }
      catch
      {
        return false;
      }
    }
  }
}
