/*
 * Gives the online browse service's JSON replies a shape for Newtonsoft deserialization, which
 * matches keys to these property names regardless of case. One class covers several reply kinds:
 * paged results with aggregations, folders, groups, service datasets, sublayers, features and
 * helper services. A given reply fills only some of these properties. OnlineLivingAtlas calls
 * Validate first, which turns an error object into an exception, and then reads the paging fields
 * and Results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class OnlineResponse
  {
    #region Construction
    /// <summary>
    /// Every collection and nested object starts non-null, so a key missing from the JSON leaves an
    /// empty list instead of null. Aggregations and Error are not set here and stay null when
    /// absent, which is why callers null-check Aggregations.
    /// </summary>
    public OnlineResponse()
    {
      this.Results = new List<OnlineItemDeserializeObject>();
      this.Folders = new List<OnlineItemDeserializeObject>();
      this.Items = new List<OnlineItemDeserializeObject>();
      this.FeaturedGroups = new List<OnlineItemDeserializeObject>();
      this.Groups = new List<OnlineItemDeserializeObject>();
      this.CurrentFolder = new CurrentFolder();
      this.HelperServices = new HelperServices();
      this.Datasets = new List<OnlineItemDeserializeCatalogServiceItem>();
      this.Children = new List<OnlineItemDeserializeCatalogServiceItem>();
      this.Layers = new List<OnlineItemDeserializeSubLayerItem>();
      this.Tables = new List<OnlineItemDeserializeSubLayerItem>();
      this.ObjectIDs = new List<int>();
      this.SubLayerIDs = new List<int>();
      this.Features = new List<AttributesWrapper>();
      this.ControllerDatasetLayers = new ControllerDatasetLayers();
      this.Tasks = new List<string>();
    }
    #endregion

    #region Properties
    public int Total { get; set; }
    public int Start { get; set; }
    public int Num { get; set; }
    /// <summary>
    /// OnlineLivingAtlas copies this and Total onto the browsing item to drive its paging.
    /// </summary>
    public int NextStart { get; set; }
    public HelperServices HelperServices { get; set; }
    public CurrentFolder CurrentFolder { get; set; }
    public List<OnlineItemDeserializeObject> Results { get; set; }
    public OnlineTags Aggregations { get; set; }
    public List<OnlineItemDeserializeObject> Groups { get; set; }
    public List<OnlineItemDeserializeObject> FeaturedGroups { get; set; }
    public string HomePageFeaturedContent { get; set; }
    public string LivingAtlasGroupQuery { get; set; }
    public List<OnlineItemDeserializeObject> Items { get; set; }
    public List<OnlineItemDeserializeObject> Folders { get; set; }
    public List<OnlineItemDeserializeCatalogServiceItem> Datasets { get; set; }
    public List<OnlineItemDeserializeCatalogServiceItem> Children { get; set; }
    public List<OnlineItemDeserializeSubLayerItem> Layers { get; set; }
    public List<OnlineItemDeserializeSubLayerItem> Tables { get; set; }
    public IDictionary Error { get; set; }
    public string OrgID { get; set; }
    public string FavGroupID { get; set; }
    public List<int> ObjectIDs { get; set; }
    public List<int> SubLayerIDs { get; set; }
    public List<AttributesWrapper> Features { get; set; }
    public ControllerDatasetLayers ControllerDatasetLayers { get; set; }
    public List<string> Tasks { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Does nothing when no error object was received. Otherwise it throws HttpRequestException
    /// with the error's "message" entry appended as text, or with a generic text when that key is
    /// absent.
    /// </summary>
    public void Validate()
    {
      if (this.Error != null)
      {
        StringBuilder sb = new StringBuilder();
        if (this.Error.Contains("message"))
        {
          sb.Append(this.Error["message"]);
        }
        else
        {
          sb.Append("OnlineResponse Error");
        }
        throw new HttpRequestException(sb.ToString());
      }
    }
    #endregion
  }

  internal class CurrentFolder
  {
    #region Properties
    public string Username { get; set; }
    public string ID { get; set; }
    public string Title { get; set; }
    #endregion
  }

  internal class AttributesWrapper
  {
    public OnlineItemDeserializeSubLayerItem Attributes { get; set; }
  }

  internal class ControllerDatasetLayers
  {
    /// <summary>
    /// These IDs start at -1 and keep that value when the reply omits them; the topology array
    /// stays null when omitted.
    /// </summary>
    int _unID = -1;
    int _parcelID = -1;
    int[] _topologyIDs;

    #region Properties
    public int UtilityNetworkLayerId
    {
      get { return _unID; }
      set { _unID = value; }
    }
    public int ParcelLayerId
    {
      get { return _parcelID; }
      set { _parcelID = value; }
    }
    public int[] TopologyLayerIds
    {
      get { return _topologyIDs; }
      set { _topologyIDs = value; }
    }
    #endregion
  }

  internal class HelperServices
  {
    #region Construction
    /// <summary>
    /// Both lists start empty, so a reply without these keys still leaves them non-null.
    /// </summary>
    public HelperServices()
    {
      this.DefaultElevationLayers = new List<OnlineItemDeserializeObject>();
      this.Geocode = new List<GeocodeDeserializeObject>();
    }
    #endregion

    #region Properties
    public List<OnlineItemDeserializeObject> DefaultElevationLayers { get; set; }
    public List<GeocodeDeserializeObject> Geocode { get; set; }
    #endregion
  }

  internal class GeocodeDeserializeObject
  {
    #region Fields
    /// <summary>
    /// Batch starts true and keeps that value unless the reply sets it, unlike Suggest and
    /// Placefinding, which default to false.
    /// </summary>
    private bool _batch = true;
    #endregion

    #region Properties
    public string Url { get; set; }
    public string NorthLat { get; set; }
    public string SouthLat { get; set; }
    public string EastLon { get; set; }
    public string WestLon { get; set; }
    public string Name { get; set; }
    public bool Suggest { get; set; }
    public string SingleLineFieldName { get; set; }
    public string Placeholder { get; set; }
    public bool Placefinding { get; set; }
    public bool Batch
    {
      get { return _batch; }
      set { _batch = value; }
    }
    public int ZoomScale { get; set; }
    #endregion
  }
}
