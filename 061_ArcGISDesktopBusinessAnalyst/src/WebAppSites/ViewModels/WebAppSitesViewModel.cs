using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.WebAppSites;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Models;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.ViewModels
{
  /// <summary>
  /// The Web App sites browser: the projects of the active portal (feature storage items tagged as
  /// projects; the user's own first, then those shared with the user), the sites of the chosen
  /// project (the features of its service's layers) to check, and the checked sites added to the
  /// active map.
  /// </summary>
  internal class WebAppSitesViewModel : DefaultViewModelBase
  {
    private readonly Dictionary<string, string> _serviceUrls = new Dictionary<string, string>();
    private IReadOnlyList<WebAppProjectViewModel> _projects = new WebAppProjectViewModel[0];
    private WebAppProjectViewModel _selectedProject;
    private IReadOnlyList<SiteViewModel> _sites = new SiteViewModel[0];
    private string _sitesMessage;

    public IReadOnlyList<WebAppProjectViewModel> Projects
    {
      get => _projects;
      private set => SetProperty(ref _projects, value, nameof(Projects));
    }

    public WebAppProjectViewModel SelectedProject
    {
      get => _selectedProject;
      set
      {
        if (SetProperty(ref _selectedProject, value, nameof(SelectedProject)))
          _ = LoadSitesAsync();
      }
    }

    public IReadOnlyList<SiteViewModel> Sites
    {
      get => _sites;
      private set => SetProperty(ref _sites, value, nameof(Sites));
    }

    /// <summary>
    /// What the site list says in place of sites: none found in the chosen project.
    /// </summary>
    public string SitesMessage
    {
      get => _sitesMessage;
      private set => SetProperty(ref _sitesMessage, value, nameof(SitesMessage));
    }

    /// <summary>
    /// Lists the projects of the active portal; what to say in place of the browser where there is
    /// none to list (no portal signed on, no project found), else null.
    /// </summary>
    public async Task<string> LoadProjectsAsync()
    {
      var (portal, user) = await QueuedTask.Run(() =>
      {
        if (!DataSourceSettingsTools.IsPortalSignedOn())
          return default;
        ArcGISPortal active = ArcGISPortalManager.Current.GetActivePortal();
        return (active, active.GetSignOnUsername());
      });
      if (portal == null)
        return WebAppSitesRes.NotConnectedToPortalMessage;
      var items = new List<PortalItem>();
      var query = new PortalQueryParameters("typekeywords:" + Constants.WebAppSites.FeatureStorageKeyword + " AND tags:" + Constants.WebAppSites.BAProjectTag, 100);
      while (query != null)
      {
        PortalQueryResultSet<PortalItem> results = await portal.SearchForContentAsync(query);
        items.AddRange(results.Results);
        query = results.NextQueryParameters;
      }
      foreach (PortalItem item in items)
        _serviceUrls[item.ItemID] = item.Url;
      Projects = items.OrderBy(item => item.Owner != user)
        .Select(item => new WebAppProjectViewModel(item.ItemID, item.Title, item.Owner == user ? WebAppSitesRes.MyProjectsCaption : WebAppSitesRes.SharedProjectsCaption))
        .ToList();
      return Projects.Count == 0 ? WebAppSitesRes.NoProjectsAvailable : null;
    }

    /// <summary>
    /// Reads the sites of the chosen project: the features of each layer of its service.
    /// </summary>
    public async Task LoadSitesAsync()
    {
      WebAppProjectViewModel project = SelectedProject;
      Sites = new SiteViewModel[0];
      SitesMessage = null;
      if (project == null || !_serviceUrls.TryGetValue(project.Id, out string serviceUrl) || string.IsNullOrEmpty(serviceUrl))
        return;
      var sites = new List<SiteViewModel>();
      var client = new EsriHttpClient();
      JObject service = await ReadAsync(client, serviceUrl + "?f=json");
      foreach (JToken layer in service?["layers"] ?? new JArray())
      {
        int layerId = layer.Value<int>("id");
        string layerUrl = serviceUrl.TrimEnd('/') + "/" + layerId;
        JObject features = await ReadAsync(client, layerUrl + "/query?where=1%3D1&outFields=*&f=json");
        foreach (JToken feature in features?[Constants.WebAppSites.FeaturesSection] ?? new JArray())
          sites.Add(new SiteViewModel(feature[Constants.WebAppSites.AttributesSection]?.ToObject<Attributes>(), default, layerUrl, true, true, null, null, layerId));
      }
      if (project != SelectedProject)
        return;
      Sites = sites;
      SitesMessage = sites.Count == 0 ? WebAppSitesRes.NoItemsFound : null;
    }

    /// <summary>
    /// Adds the checked sites to the active map: a layer of each of their service's layers, showing
    /// the checked features only.
    /// </summary>
    public Task AddCheckedSitesAsync()
    {
      var checkedSites = Sites.Where(site => site.IsChecked == true).ToList();
      return QueuedTask.Run(() =>
      {
        Map map = MapView.Active?.Map;
        if (map == null)
          return;
        foreach (IGrouping<string, SiteViewModel> layerSites in checkedSites.GroupBy(site => site.Url))
        {
          var layer = LayerFactory.Instance.CreateLayer(new Uri(layerSites.Key), map) as BasicFeatureLayer;
          layer?.SetDefinitionQuery(Constants.WebAppSites.ObjectIdFieldName + " IN (" + string.Join(",", layerSites.Select(site => site.Id)) + ")");
        }
      });
    }

    private static async Task<JObject> ReadAsync(EsriHttpClient client, string url)
    {
      EsriHttpResponseMessage response = await QueuedTask.Run(() => client.Get(url));
      return response.IsSuccessStatusCode ? JObject.Parse(await response.Content.ReadAsStringAsync()) : null;
    }
  }
}
