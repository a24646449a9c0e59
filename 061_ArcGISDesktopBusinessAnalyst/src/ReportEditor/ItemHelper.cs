using System;
using System.Collections.Generic;
using System.IO;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
  /// <summary>
  /// Answers the editor's item requests (the item, its data and resources) for one item that the
  /// part serves from local files, in the portal's JSON forms.
  /// </summary>
  internal abstract class ItemHelper
  {
    protected string id_;
    protected Dictionary<string, object> content_;
    protected BAWebAppMessageJson parameters_;

    public abstract string AddItem();

    public abstract string DeleteItem();

    public abstract string GetAllResourcesJson();

    public abstract string GetItemDataJson();

    public abstract string GetItemJson();

    public abstract string GetItemResourceJson();

    public abstract string UpdateItemJson();

    /// <summary>The item: its content with its id.</summary>
    protected static string CreateItemJson(string id, Dictionary<string, object> content)
    {
      var item = content == null ? new Dictionary<string, object>() : new Dictionary<string, object>(content);
      item["id"] = id;
      return JsonTools.Serialize(item);
    }

    /// <summary>A resource of the item read from a file.</summary>
    protected static string GetItemFileResourceJson(string resourceName, string path)
    {
      return CreateResourceJson(resourceName, File.ReadAllBytes(path));
    }

    /// <summary>A resource: its name and its bytes in base 64.</summary>
    protected static string CreateResourceJson(string resourceName, byte[] bytes)
    {
      return JsonTools.Serialize(new Dictionary<string, object>
      {
        ["resource"] = resourceName,
        ["data"] = Convert.ToBase64String(bytes)
      });
    }
  }
}
