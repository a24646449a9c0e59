using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Models
{
  /// <summary>
  /// Provides helper methods to search for AGO content.
  /// </summary>
  public class ArcGISOnline
  {
    static string _defaultUrl = "https://www.arcgis.com/sharing/rest/";
    static string _url = _defaultUrl;
    private static IAGOSignOnService _signInNativeService;

    internal static IAGOSignOnService SignOnNativeService
    {
      get {
        if (_signInNativeService == null) {
          _signInNativeService = ServiceManager.Find<IAGOSignOnService>();
        }
        return _signInNativeService;
      }
    }

    /// <summary>
    /// Gets or sets the URL to use for the current host.
    /// </summary>
    static public string Url
    {
      get { return _url; }
      private set { _url = value; }
    }

    /// <summary>
    /// Query for basemaps.
    /// </summary>
    /// <returns>A collection of basemap content items or null if anything went wrong.</returns>
    static public async Task<ContentSearchResult> QueryBasemaps()
    {
      string queryString;

      try {
        string[] defaults = null;
        string token = null;
        Stream contentsStream = null;
        using (WebClient wc = new WebClient()) {

          //First, retrieve the basemap gallery group ID
          //If necessary, prompt the user to sign into AGO
          Stream groupStream = await QueuedTask.Run(() => {
            // It is possible that no index has been loaded, but initiate it anyway when the call is done on a user selection!
            try {
              defaults = SignOnNativeService.GetURITokenBasemapQueryID(true);
            }
            catch { }
            // A missing result, or one with a different length, is treated as "not signed in / no
            // gallery" and the whole query returns null.
            if (defaults == null || defaults.Length != 3)
              return null;

            if (!String.IsNullOrEmpty(defaults[1]))
              token = "?token=" + defaults[1];

            // defaults holds three entries here: [0] is the portal base URL ending in "/", [1] is
            // the token and [2] is the gallery group query. A null or empty token still adds
            // "&token=" with nothing after it.
            string groupsQueryString = defaults[0] + "sharing/rest/community/groups?f=json&q=" + defaults[2] + "&token=" + defaults[1];
            Stream s = null;
            try {
              s = wc.OpenRead(groupsQueryString);
            }
            catch { }
            return s;
          });
          if (groupStream == null)
            return null;

          GroupSearchResult groupResult = null;
          try {
            // The JSON is parsed on the UI thread through the Dispatcher. An exception in the
            // parse is caught here and leaves groupResult null.
            System.Windows.Application.Current.Dispatcher.Invoke(() => {
              groupResult = WebUtil.ReadObject<GroupSearchResult>(groupStream);
            });
          }
          catch { }
          groupStream.Dispose();
          // Only the first group found is used. If Items is empty, Items[0] throws, and the outer
          // catch returns null.
          if (groupResult == null || groupResult.Items[0] == null)
            return null;

          //Now get the basemaps
          queryString = String.Format("group:{0} type:\"Web Map\" -type:\"Web Mapping Application\"&sortField=name",
                                        groupResult.Items[0].Id);

          string contentsSearchString = defaults[0] + "sharing/rest/search?q=" + queryString + "&f=json&num=100&token=" + defaults[1];
          try {
            contentsStream = wc.OpenRead(contentsSearchString);
          }
          catch { }               
          if (contentsStream == null)
            return null;
        }

        //Set the url used when downloading items
        Url = defaults[0] + "sharing/rest/";

        ContentSearchResult result = null;
        try {
          System.Windows.Application.Current.Dispatcher.Invoke(() => {
            result = WebUtil.ReadObject<ContentSearchResult>(contentsStream);
          });
        }
        catch { }
        contentsStream.Dispose();
        // The token is added to thumbnail links only when one was issued. Links that already carry
        // "?token=" or "?TOKEN=" are left as they are.
        if (result != null && result.Items != null && token != null) {
          foreach (ContentItem item in result.Items) {
            if (item.Thumbnail != null) {
              BitmapImage m = null;
              try {
                m = item.Thumbnail as BitmapImage;
              }
              catch { }
              if (m != null) {
                string absoluteUri = m.UriSource.AbsoluteUri;
                if (!absoluteUri.Contains("?token=") && !absoluteUri.Contains("?TOKEN=")) {
                  // token always starts with "?", so a thumbnail URI that already has a query
                  // string ends up with a second "?".
                  absoluteUri += token;
                  item.Thumbnail = new BitmapImage(new Uri(absoluteUri));
                }
              }

            }
          }
        }

        //Restore default url
        Url = _defaultUrl;
        return result;
      }
      catch {
      }
      return null;
    }

    /// <summary>
    /// Performs an asynchronous search request.
    /// </summary>
    /// <returns>A task. The task result is a collection of content results, or null if the search could not be performed.</returns>
    static public Task<ContentSearchResult> SearchAsync(string searchText)
    {
      try {
        //Set up the search query.
        string queryString = Url + "search?q=" + searchText + "&f=json&num=100";

        string token = null;
        string[] defaults = null;
        // It is possible that no index has been loaded, but initiate it anyway when the call is done on a user selection!
        try {
          defaults = SignOnNativeService.GetURITokenBasemapQueryID(false);
        }
        catch { }
        // With false, the sign-on service is expected to return two entries: [0] the portal base
        // URL and [1] the token. Any other shape leaves the query without a token, searching the
        // current Url.
        if (defaults != null && defaults.Length == 2) {
          queryString += "&token=" + defaults[1];
          if (!String.IsNullOrEmpty(defaults[1]))
            token = "?token=" + defaults[1];
        }

        Stream responseStream = null;
        //Create and run a task to perform the query
        return QueuedTask.Run(() => {
          try {
            //Download the search result
            using (WebClient webClient = new WebClient()) {
              // responseStream is used after the WebClient is disposed. The continuation reads it
              // later, so it must stay readable once the client is gone.
              responseStream = webClient.OpenRead(queryString);
            }
          }
          catch (WebException) { }
        }).ContinueWith<ContentSearchResult>((Task r) => {
          if (responseStream == null)
            return null;

          // Url is switched to the signed-in portal during parsing because Group and ContentItem
          // thumbnails may build their links from ArcGISOnline.Url. It is restored to _defaultUrl
          // before the result is returned.
          if (defaults != null && !String.IsNullOrEmpty(defaults[0]))
            ArcGISOnline.Url = defaults[0] + "sharing/rest/";
          ContentSearchResult result = null;
          try {
            result = WebUtil.ReadObject<ContentSearchResult>(responseStream);
          }
          catch { }
          responseStream.Dispose();
          if (result != null && result.Items != null && token != null) {
            //If there is a token, the thumbnail url has to carry it as well.
            foreach (ContentItem item in result.Items) {
              if (item.Thumbnail != null) {
                BitmapImage m = null;
                try {
                  m = item.Thumbnail as BitmapImage;
                }
                catch { }
                if (m != null) {
                  string absoluteUri = m.UriSource.AbsoluteUri;
                  if (!absoluteUri.Contains("?token=") && !absoluteUri.Contains("?TOKEN=")) {
                    absoluteUri += token;
                    item.Thumbnail = new BitmapImage(new Uri(absoluteUri));
                  }
                }

              }
            }
          }
          
          //Restore default url
          ArcGISOnline.Url = _defaultUrl;
          return result;
        }, QueuedTask.UIScheduler);

      }
      catch {
      }
      return null;
    }

    /// <summary>
    /// Searches for groups.
    /// </summary>
    /// <param name="query">The groups search query.</param>
    /// <returns>A group search result collection task.</returns>
    static public Task<GroupSearchResult> SearchGroupsAsync(string query)
    {
      try {

        string queryString = Url + "community/groups?q=" + query + "&sortField=title&f=json&num=12";
        // The tick count makes each request URL unique, so caches do not return an earlier result.
        queryString += "&tickCount="+Environment.TickCount.ToString();

        //Create the request uri.
        Uri uri = new Uri(queryString);

        //Create and run a task to perform the query
        return QueuedTask.Run(() =>
        {
          Stream responseStream = null;
          try {
            //Download the search result
            using (WebClient webClient = new WebClient()) {
              responseStream = webClient.OpenRead(uri);
            }
          }
          catch (WebException) {
            // A failed download gives a null task result. An exception thrown while parsing is not
            // caught here and faults the task.
            return null;
          }

          //Deserialize the Json search result
          using (responseStream)
            return WebUtil.ReadObject<GroupSearchResult>(responseStream);

        });
      }
      catch {
      }
      return null;
    }

    /// <summary>
    /// Queries an item's json data.
    /// </summary>
    static public async Task<string> GetItemDataAsync(ContentItem item)
    {
      try {
        //Set up the search query.

        string[] defaults = null;
        try {
          await QueuedTask.Run(() =>
          {
            defaults = SignOnNativeService.GetURITokenBasemapQueryID(false);
          });
        }
        catch { }

        string queryString = null;
        // When no sign-in data is available, the URL is built from the current Url without a
        // token. Url already ends with "sharing/rest/", so "content/items/" is added after it.
        if (defaults == null || defaults.Length != 2) {
          queryString = Url + "content/items/" + item.Id + "/data?tickCount=" + Environment.TickCount.ToString();
        }
        else
          queryString = defaults[0] + "sharing/rest/content/items/" + item.Id + "/data?tickCount=" + Environment.TickCount.ToString() + "&f=json&token=" + defaults[1];

        string retString = null;
        await QueuedTask.Run(() =>
        {
          using (WebClient wc = new WebClient()) {
            wc.Encoding = Encoding.UTF8;
            // The item data is returned as a UTF-8 string. Any failure, including a download error
            // inside the queued task, makes the method return null.
            retString = wc.DownloadString(queryString);
          }
        });

        return retString;
      }
      catch {
      }
      return null;
    }
  }

  /// <summary>
  ///  Represents a search result, including some metadata.
  /// </summary>
  [DataContract]
  public class SearchResult
  {
    /// <summary>
    /// Gets or sets the query.
    /// </summary>
    [DataMember(Name = "query")]
    public string Query { get; set; }
    /// <summary>
    /// Gets or sets the total count.
    /// </summary>
    [DataMember(Name = "total")]
    public int TotalCount { get; set; }
    /// <summary>
    /// Gets or sets the start index.
    /// </summary>
    [DataMember(Name = "start")]
    public int StartIndex { get; set; }
    /// <summary>
    /// Gets or sets the item count.
    /// </summary>
    [DataMember(Name = "num")]
    public int Count { get; set; }
    /// <summary>
    /// Gets or sets the next start.
    /// </summary>
    [DataMember(Name = "nextStart")]
    public int NextStart { get; set; }
  }

  /// <summary>
  /// Represents a collection of content items as search results.
  /// </summary>
  [DataContract]
  public class ContentSearchResult : SearchResult
  {
    /// <summary>
    /// Gets or sets the sort.
    /// </summary>
    public string Sort { get; set; }
    /// <summary>
    /// Gets or sets the collection of content items.
    /// </summary>
    [DataMember(Name = "results")]
    public ContentItem[] Items { get; set; }
    /// <summary>
    /// Gets the default results content type.
    /// </summary>
    public string ContentType { get; set; }
  }

  /// <summary>
  /// Represents a collection of groups as search results.
  /// </summary>
  [DataContract()]
  public class GroupSearchResult : SearchResult
  {
    /// <summary>
    /// Gets or sets the collection of groups.
    /// </summary>
    [DataMember(Name = "results")]
    public Group[] Items { get; set; }
  }

  /// <summary>
  /// Represents a group.
  /// </summary>
  [DataContract]
  public class Group
  {
    ImageSource _thumbnail;
    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    [DataMember(Name = "id")]
    public string Id { get; set; }
    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    [DataMember(Name = "title")]
    public string Title { get; set; }
    /// <summary>
    /// Gets or sets the owner.
    /// </summary>
    [DataMember(Name = "owner")]
    public string Owner { get; set; }
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    [DataMember(Name = "description")]
    public string Description { get; set; }
    /// <summary>
    /// Gets or sets the content thumbnail path.
    /// </summary>
    [DataMember(Name = "thumbnail")]
    public string ThumbnailPath { get; set; }
    /// <summary>
    /// Gets or sets the create date.
    /// </summary>
    [DataMember(Name = "created")]
    public long Date { get; set; }
    /// <summary>
    /// Gets or sets the summary.
    /// </summary>
    [DataMember(Name = "snippet")]
    public string Summary { get; set; }
    /// <summary>
    /// Gets or sets the featured items id.
    /// </summary>
    [DataMember(Name = "featuredItemsId")]
    public string FeaturedItemsId { get; set; }
    /// <summary>
    /// Gets or sets if is published.
    /// </summary>
    [DataMember(Name = "isPublic")]
    public bool IsPublic { get; set; }
    /// <summary>
    /// Gets or sets if is invitation only.
    /// </summary>
    [DataMember(Name = "isInvitationOnly")]
    public bool IsInvitationOnly { get; set; }
    /// <summary>
    /// Gets or sets the tags.
    /// </summary>
    [DataMember(Name="tags")]
    public string[] Tags { get; set; }

    /// <summary>
    /// Gets the group thumbnail image.
    /// </summary>
    public ImageSource Thumbnail
    {
      get
      {
        // The image is created once, on first access, and cached. After that, a change to Url or
        // ThumbnailPath no longer affects it. An empty path gives null.
        if (_thumbnail == null)
        {
          if (!string.IsNullOrEmpty(ThumbnailPath))
          {
            // The link is built from ArcGISOnline.Url at the moment of first access. That is the
            // signed-in portal only while a search is parsing, and _defaultUrl otherwise.
            string thumbnailUrl = ArcGISOnline.Url + "community/groups/" + Id + "/info/" + ThumbnailPath;
            _thumbnail = new BitmapImage(new Uri(thumbnailUrl));
          }
        }
        return _thumbnail;
      }
    }
    
    /// <summary>
    /// Gets the tags as a list.
    /// </summary>
    public string TagList
    {
      get
      {
        string result = "";
        // Tags is not checked for null, so a group whose JSON has no "tags" throws here. For
        // example, ["a","b"] gives "a, b".
        foreach (string tag in Tags)
        {
          if (result.Length > 0)
            result += ", ";
          result += tag;
        }
        return result;
      }
    }

  }

  public class GPSerializer : ArcGIS.Core.Internal.XsdSerializer
  {
    public GPSerializer()
      : base("Geoprocessing.xsd")
    {

    }
  }
}

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  /// <summary>
  /// Json serializer.
  /// </summary>
  public class JsonSerializer
  {
    /// <summary>
    /// Instantiates a new Json serializer.
    /// </summary>
    public JsonSerializer()
    {
      TypeLookup = new Dictionary<string, Type>();
    }

    /// <summary>
    /// Gets the type-lookup table for loading derived types from Json objects.
    /// </summary>
    public Dictionary<string, Type> TypeLookup { get; private set; }

    /// <summary>
    /// Serializes the specified object into Json.
    /// </summary>
    public string SaveObject(object obj)
    {
      XElement el = SaveObject(obj, "root");
      MemoryStream stream = new MemoryStream();
      XmlDictionaryWriter jsonWriter = JsonReaderWriterFactory.CreateJsonWriter(stream);
      el.Save(jsonWriter);
      jsonWriter.Flush();
      byte[] buffer = stream.ToArray();
      return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
    }

    #region SaveObject implementation
    private XElement SaveObject(object obj, string name)
    {
      // The type checks run in order. string is tested before IList, and only byte, int, double
      // and long count as numbers. Other numeric types, such as float or decimal, fall through to
      // the object branch and are written as property bags.
      if (obj == null)
        return new XElement(name, new XAttribute("type", "null"));
      else if (obj is string)
        return new XElement(name, obj, new XAttribute("type", "string"));
      else if (obj is byte || obj is int || obj is double || obj is long)
        return new XElement(name, obj, new XAttribute("type", "number"));
      else if (obj is bool)
        return new XElement(name, obj, new XAttribute("type", "boolean"));
      else if (obj is Enum)
        return new XElement(name, (int)obj, new XAttribute("type", "number")); // We do not have the generic numbertype, here

      else if (obj is IList)
      {
        XElement el = new XElement(name, new XAttribute("type", "array"));
        foreach (object item in obj as IList)
          el.Add(SaveObject(item, "item"));
        return el;
      }
      else if (obj is Dictionary<string, object>)
      {
        XElement el = new XElement(name, new XAttribute("type", "object"));
        Dictionary<string, object> dict = obj as Dictionary<string, object>;
        foreach (string pname in dict.Keys)
          el.Add(SaveObject(dict[pname], pname));
        return el;
      }
      else
      {
        XElement el = new XElement(name, new XAttribute("type", "object"));

        Type type = obj.GetType();
        // Null property values are left out of the JSON. On load they keep whatever the
        // constructor set.
        foreach (PropertyInfo property in type.GetProperties())
        {
          if (IsPersistentProperty(type, property))
          {
            object value = property.GetValue(obj, null);
            if (value != null)
              el.Add(SaveObject(value, GetPersistentPropertyName(property)));
          }
        }
        return el;
      }
    }
    #endregion

    #region LoadObject implementation
    /// <summary>
    /// Deserializes an object of the specified type parameter from Json.
    /// </summary>
    public T LoadObject<T>(Stream jsonStream) where T : class
    {
      // The caller's stream is read to the end and then rewound to where it started, so the caller
      // can read the same JSON again. This needs a seekable stream.
      long startPosition = jsonStream.Position;
      StreamReader sr = new StreamReader(jsonStream);
      string json = sr.ReadToEnd();
      // Tabs are turned into spaces before parsing. The JSON text is re-encoded as UTF-8 for the
      // JSON reader, whatever encoding the StreamReader detected.
      json = json.Replace('\t', ' ');
      jsonStream.Seek(startPosition, SeekOrigin.Begin);

      using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(
          new MemoryStream(Encoding.UTF8.GetBytes(json)), XmlDictionaryReaderQuotas.Max))
      {
        reader.Read();
        // ReadOuterXml moves the reader past the root, so the whole document is taken as one
        // string and parsed into an XElement tree that the recursive LoadObject walks.
        XElement element = XElement.Parse(string.Copy(reader.ReadOuterXml()));
        return (T)LoadObject(element, typeof(T));
      }
    }

    /// <summary>
    /// Deserializes an object from Json.
    /// </summary>
    private object LoadObject(XElement el, Type type)
    {
      if (type == typeof(string))
        return el.Value;
      else if (type == typeof(byte))
        return byte.Parse(el.Value);
      else if (type == typeof(int))
        return int.Parse(el.Value);
      else if (type == typeof(long))
        return long.Parse(el.Value);
      else if (type == typeof(double))
        return double.Parse(el.Value, CultureInfo.InvariantCulture);
      else if (type == typeof(bool))
        return bool.Parse(el.Value);
      else if (type.IsEnum)
        return Enum.Parse(type, el.Value, true);

      else if (type.IsArray)
      {
        List<XElement> nodes = new List<XElement>();
        foreach (XElement node in el.Elements())
          nodes.Add(node);

        Type elementType = type.GetElementType();
        // Array types have a constructor that takes the length, so this allocates a T[] of
        // nodes.Count, and each slot is filled in document order.
        IList arr = (type.GetConstructor(new Type[] { typeof(int) })).Invoke(new object[] { nodes.Count }) as IList;
        for (int i = 0; i < nodes.Count; i++)
          arr[i] = LoadObject(nodes[i], elementType);

        return arr;
      }
      else
      {
        // Every element written by the JSON reader carries a "type" attribute. A JSON null becomes
        // a null reference for any non-array, non-primitive type.
        if (el.Attribute("type").Value == "null")
          return null;

        object obj = CreateObject(type, el);

        if (obj == null)
          return null;

        else if (obj is Dictionary<string, object>)
        {
          Dictionary<string, object> dict = obj as Dictionary<string, object>;
          foreach (XElement pel in el.Elements())
            dict.Add(pel.Name.LocalName, GetValue(pel));
          return dict;
        }
        // Collections are derived from IList
        else if (obj is IList)
        {
          IList list = obj as IList;
          // A collection is filled only if a generic type appears in its hierarchy, and the first
          // generic argument is taken as the element type. A non-generic IList comes back empty.
          Type baseType = GetGenericBaseType(type);
          if (baseType != null)
          {
            Type[] genericParams = baseType.GetGenericArguments();
            foreach (XElement pel in el.Elements())
              list.Add(LoadObject(pel, genericParams[0]));
          }
          return list;
        }
        else
        {
          foreach (XElement pel in el.Elements())
          {
            // JSON members with no matching persistent property are skipped.
            PropertyInfo pinfo = FindPersistentProperty(obj.GetType(), pel.Name.LocalName);
            if (pinfo != null)
              pinfo.SetValue(obj, LoadObject(pel, pinfo.PropertyType), null);
          }

          MethodInfo method = FindMethodWithAttribute(type, typeof(OnDeserializedAttribute));
          if (method != null)
            method.Invoke(obj, new object[1]);

          return obj;
        }
      }
    }

    /// <summary>
    /// Instantiates an object of the given type to be deserialized from Json.
    /// </summary>
    /// <param name="type">The type of object to be created.</param>
    /// <param name="el">The object Json data.</param>
    /// <returns>An instance of the given type, or null.</returns>
    private object CreateObject(Type type, XElement el)
    {
      //First, try instantiating type.
      try
      {
        // The type itself is tried first. Abstract types, interfaces and types without a public
        // parameterless constructor throw here, and the code falls back to KnownType attributes.
        return Activator.CreateInstance(type);
      }
      catch
      {
      }

      {
        // Second, try all known types.
        List<Type> knownTypes = new List<Type>();
        foreach (object attr in type.GetCustomAttributes(true))
        {
          if (attr is KnownTypeAttribute)
            knownTypes.Add((attr as KnownTypeAttribute).Type);
        }

        foreach (Type knownType in knownTypes)
        {
          // The first known type that has a persistent property for every JSON member wins. A JSON
          // object with no members matches the first known type.
          if (PropertiesMatchType(el, knownType))
            return Activator.CreateInstance(knownType);
        }
      }

      //Third, look for a type hint and, if present, try looking up the type in the 
      //type look-up table.
      foreach (XAttribute attr in el.Attributes())
      {
        // "__type" is the type-hint attribute. It only resolves when the hint string was
        // registered in TypeLookup beforehand.
        if (attr.Name.LocalName == "__type" && TypeLookup.ContainsKey(attr.Value))
          return Activator.CreateInstance(TypeLookup[attr.Value]);
      }

      return null;
    }

    private bool PropertiesMatchType(XElement el, Type type)
    {
      foreach (XElement subEl in el.Elements())
      {
        if (FindPersistentProperty(type, subEl.Name.LocalName) == null)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Converts a Json element to a primitive value.
    /// </summary>
    private object GetValue(XElement el)
    {
      if (el.Attribute("type").Value == "string")
        return el.Value;
      else if (el.Attribute("type").Value == "boolean")
        return bool.Parse(el.Value);
      // This must go after boolean, as boolen is _not_ numeric
      // We have to distinguish int/long/double
      else if (el.Attribute("type").Value == "number")
      {
        int x = 0;
        long y = 0;
        // The smallest fitting type is chosen: 5 becomes an int, 3000000000 a long, and 1.5 a
        // double. A "null" type, or an array or object, gives null.
        if (Int32.TryParse(el.Value, out x))
          return x;
        if (Int64.TryParse(el.Value, out y))
          return y;
        return Double.Parse(el.Value, CultureInfo.InvariantCulture);
      }
      return null;
    }

    /// <summary>
    /// Walks the inheritance hierarchy of the specifed type until it finds
    /// a generic type.
    /// </summary>
    /// <param name="type">The type whose inheritance hierarchy is to be searched.</param>
    /// <returns>The first generic type in the hierarchy, or null.</returns>
    private Type GetGenericBaseType(Type type)
    {
      Type baseType = type;
      while (baseType != null)
      {
        if (baseType.IsGenericType)
          return baseType;
        baseType = baseType.BaseType;
      }
      return null;
    }

    /// <summary>
    /// Gets the Json name of the specified property.
    /// </summary>
    private string GetPersistentPropertyName(PropertyInfo property)
    {
      foreach (object attribute in property.GetCustomAttributes(true))
      {
        if (attribute is DataMemberAttribute)
        {
          DataMemberAttribute att = (attribute as DataMemberAttribute);
          // A [DataMember] without a Name falls back to the CLR property name.
          if (att.Name != null)
            return att.Name;
        }
      }
      return property.Name;
    }

    /// <summary>
    /// Determines whether the specified property has a DataMemberAttribute attribute.
    /// </summary>
    private bool IsPersistentProperty(Type type, PropertyInfo property)
    {
      bool isDataContract = false;
      foreach (object attribute in type.GetCustomAttributes(true))
      {
        if (attribute is DataContractAttribute)
          isDataContract = true;
      }
      // On a type without [DataContract], every public property is persisted. On a type with it,
      // only properties marked [DataMember] are persisted, so Sort and ContentType on
      // ContentSearchResult are skipped.
      if (!isDataContract)
        return true;

      foreach (object attribute in property.GetCustomAttributes(true))
      {
        if (attribute is DataMemberAttribute)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Searches the properties in the specified type for a persistent property with the specified Json name.
    /// </summary>
    private PropertyInfo FindPersistentProperty(Type type, string propertyName)
    {
      foreach (PropertyInfo property in type.GetProperties())
        if (IsPersistentProperty(type, property) && GetPersistentPropertyName(property) == propertyName)
          return property;
      return null;
    }

    /// <summary>
    /// Searches the methods in the specified type for a method with the specified attribute.
    /// </summary>
    private MethodInfo FindMethodWithAttribute(Type type, Type attributeType)
    {
      foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
      {
        foreach (object attribute in method.GetCustomAttributes(true))
        {
          // An exact type match is needed, so attributes derived from attributeType are not found.
          // Public and non-public methods are searched.
          if (attribute.GetType() == attributeType)
            return method;
        }
      }
      return null;
    }
    #endregion
  }
}
