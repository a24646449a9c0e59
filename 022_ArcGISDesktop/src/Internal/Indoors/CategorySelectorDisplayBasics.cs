using Newtonsoft.Json.Linq;
using System;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Provides a strongly typed wrapper for the json text that is used by the fast find category selector
  /// </summary>
  internal class CategorySelectorDisplayBasics
  {
    /// <summary>
    /// Deserializes and wraps the provided json from a category selector
    /// </summary>
    /// <param name="categoryJson">JSON from an IGPResult encapsulating info about a category</param>
    /// <returns></returns>
    public bool DeserializeJSON(string categoryJson)
    {
      // JObject.Parse throws on malformed text or a non-object root, so bad input raises an
      // exception rather than returning false.
      var parsedCategory = JObject.Parse(categoryJson);

      // type, id and name are required; a missing key returns false, leaving any fields already
      // set from this call in place.
      if (parsedCategory.TryGetValue("type", out JToken tempToken))
        ItemType = tempToken.ToString();
      else
        return false;

      if (parsedCategory.TryGetValue("id", out tempToken))
        Id = tempToken.ToString();
      else
        return false;

      if (parsedCategory.TryGetValue("name", out tempToken))
        Name = tempToken.ToString();
      else
        return false;

      // an encoded png string holding the category icon - this could be empty
      if (parsedCategory.TryGetValue("largeIcon", out tempToken))
        EncodedPNG = tempToken.ToString();
      else
        EncodedPNG = string.Empty;

      // Reaching here means ItemType, Id and Name came from this JSON and EncodedPNG is never
      // null.
      return true;
    }

    /// <summary>
    /// The item type passed from a fast find category selector
    /// </summary>
    public string ItemType { get; set; }

    /// <summary>
    /// The name of the feature category
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The guid id of the feature category
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// An encoded png that represents the icon of the category
    /// </summary>
    public string EncodedPNG { get; set; }

    public Guid GetGuid()
    {
      // Guid.Parse throws when Id is null or not a valid GUID string, so call this only after a
      // successful DeserializeJSON.
      return Guid.Parse(Id);
    }

    public BitmapSource GetImage()
    {
      BitmapSource bmpSrc = null;
      // Conversion failures are logged and yield null, so callers must handle a missing icon.
      try
      {
        // create an image based on the encoded png (if there is one)
        if (!string.IsNullOrEmpty(EncodedPNG))
          bmpSrc = CategoryBase.GetEncodedBitmap(Name, EncodedPNG);
      }
      catch (Exception ex)
      {
        Logger.Error("Error converting encoded icon to a bitmap: " + ex.Message);
      }

      return bmpSrc;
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
