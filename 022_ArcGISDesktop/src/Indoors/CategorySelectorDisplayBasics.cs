/*
 * Parses a category's JSON into four string properties and turns them into a Guid and a bitmap on
 * demand. DeserializeJSON must run first, because GetGuid and GetImage read only what it stored.
 */
using System;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal class CategorySelectorDisplayBasics
  {
    public string ItemType
    {
      get;
      set;
    }

    public string Name
    {
      get;
      set;
    }

    public string Id
    {
      get;
      set;
    }

    public string EncodedPNG
    {
      get;
      set;
    }

    /// <summary>
    /// Returns false as soon as "type", "id" or "name" is missing, and properties read before that
    /// stay set. A missing "largeIcon" only leaves EncodedPNG empty. Text that is not valid JSON
    /// makes JObject.Parse throw.
    /// </summary>
    public bool DeserializeJSON(string categoryJson)
    {
      JObject properties = JObject.Parse(categoryJson);
      JToken token;

      if (properties.TryGetValue("type", out token))
        ItemType = token.ToString();
      else
        return false;

      if (properties.TryGetValue("id", out token))
        Id = token.ToString();
      else
        return false;

      if (properties.TryGetValue("name", out token))
        Name = token.ToString();
      else
        return false;

      if (properties.TryGetValue("largeIcon", out token))
        EncodedPNG = token.ToString();
      else
        EncodedPNG = string.Empty;

      return true;
    }

    public Guid GetGuid()
    {
      // Guid.Parse throws when Id is null or is not a GUID string.
      return Guid.Parse(Id);
    }

    public BitmapSource GetImage()
    {
      BitmapSource image = null;
      try
      {
        // An empty EncodedPNG and a failed conversion both give null; a failure is only logged.
        if (!string.IsNullOrEmpty(EncodedPNG))
          image = CategoryBase.GetEncodedBitmap(Name, EncodedPNG);
      }
      catch (Exception e)
      {
        Logger.Error("Error converting encoded icon to a bitmap: " + e.Message);
      }

      return image;
    }

    public string GetItemType()
    {
      return ItemType;
    }

    public string GetName()
    {
      return Name;
    }

    public string GetId()
    {
      return Id;
    }

    public string GetEncodedPNG()
    {
      return EncodedPNG;
    }
  }
}
