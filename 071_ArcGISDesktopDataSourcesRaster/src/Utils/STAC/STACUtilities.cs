using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
  /// <summary>
  /// Reading the JSON of STAC catalogs, collections and items (as dictionaries, arrays as lists):
  /// their links by relation, asset addresses resolved against the document's address and asset
  /// roles; and the cache files that search results are written to.
  /// </summary>
  internal static class STACUtilities
  {
    /// <summary>The member's text; false when the member is missing or no text.</summary>
    public static bool TryGetValueAsString(this IDictionary<string, object> dictionary, string key, out string value)
    {
      value = null;
      if (dictionary == null || key == null || !dictionary.TryGetValue(key, out var raw) || raw is not string text)
        return false;
      value = text;
      return true;
    }

    /// <summary>
    /// The links of the document whose relation is rel (case ignored), as their addresses resolved
    /// against the document's address and their titles (empty where a link has none).
    /// </summary>
    public static List<Tuple<string, string>> GetLinksFromCatalogJSON(IDictionary<string, object> json, string rel, Uri baseUri)
    {
      var result = new List<Tuple<string, string>>();
      if (json == null || !json.TryGetValue("links", out var links) || links is not IEnumerable<object> items)
        return result;
      foreach (var link in items.OfType<IDictionary<string, object>>())
      {
        if (!link.TryGetValueAsString("rel", out var linkRel) || !string.Equals(linkRel, rel, StringComparison.OrdinalIgnoreCase))
          continue;
        if (!link.TryGetValueAsString("href", out var href) || string.IsNullOrEmpty(href))
          continue;
        link.TryGetValueAsString("title", out var title);
        result.Add(Tuple.Create(ResolveHref(href, baseUri), title ?? string.Empty));
      }
      return result;
    }

    /// <summary>The address of the first link of that relation, empty when there is none.</summary>
    public static string GetHrefOfRel(string rel, List<object> links)
    {
      var link = links?.OfType<IDictionary<string, object>>()
        .FirstOrDefault(l => l.TryGetValueAsString("rel", out var linkRel) && string.Equals(linkRel, rel, StringComparison.OrdinalIgnoreCase));
      return link != null && link.TryGetValueAsString("href", out var href) ? href : string.Empty;
    }

    /// <summary>The address of an item as its self link gives it, resolved against the address it was read from.</summary>
    public static string GetStacItemHref(List<object> links, Uri baseUri)
    {
      var self = GetHrefOfRel("self", links);
      return string.IsNullOrEmpty(self) ? baseUri?.ToString() ?? string.Empty : ResolveHref(self, baseUri);
    }

    /// <summary>The address without its query string.</summary>
    public static string GetUrlWithoutParams(string url)
    {
      if (string.IsNullOrEmpty(url))
        return string.Empty;
      int query = url.IndexOf('?');
      return query < 0 ? url : url.Substring(0, query);
    }

    /// <summary>
    /// The collection's name when the address is that of a collection (its path ends in
    /// collections/&lt;name&gt;).
    /// </summary>
    public static bool TryGetCollectionNameIfCollectionUrl(string url, out string collectionName)
    {
      collectionName = null;
      if (!Uri.TryCreate(GetUrlWithoutParams(url), UriKind.Absolute, out var uri))
        return false;
      var segments = uri.AbsolutePath.Trim('/').Split('/');
      if (segments.Length < 2 || !string.Equals(segments[segments.Length - 2], "collections", StringComparison.OrdinalIgnoreCase))
        return false;
      collectionName = Uri.UnescapeDataString(segments[segments.Length - 1]);
      return !string.IsNullOrEmpty(collectionName);
    }

    /// <summary>The asset's address resolved against the document's address; empty when it has none.</summary>
    public static string GetAbsoluteHref(this IDictionary<string, object> asset, Uri baseUri)
    {
      return asset.TryGetValueAsString("href", out var href) ? ResolveHref(href, baseUri) : string.Empty;
    }

    /// <summary>The addresses of the asset's alternates (its "alternate" member), resolved; null when it has none.</summary>
    public static List<string> GetAlternatePaths(this IDictionary<string, object> asset, Uri baseUri)
    {
      if (asset == null || !asset.TryGetValue("alternate", out var raw) || raw is not IDictionary<string, object> alternates)
        return null;
      var paths = alternates.Values.OfType<IDictionary<string, object>>()
        .Select(alternate => alternate.GetAbsoluteHref(baseUri)).Where(path => !string.IsNullOrEmpty(path)).ToList();
      return paths.Count > 0 ? paths : null;
    }

    /// <summary>The asset's role: the first of its "roles" that names an AssetRole (case ignored); Unknown when none does.</summary>
    public static AssetRole GetAssetRole(this IDictionary<string, object> asset)
    {
      if (asset.TryGetMemberArray<string>("roles", out var roles))
        foreach (var role in roles)
          if (Enum.TryParse(role, true, out AssetRole parsed) && Enum.IsDefined(parsed))
            return parsed;
      return AssetRole.Unknown;
    }

    /// <summary>Adds the key with its value unless the set has it already.</summary>
    public static void TryAddKeyValue(this INativePropertySet propertySet, string key, object value)
    {
      if (propertySet != null && key != null && !propertySet.ContainsKey(key))
        propertySet.AddKeyValue(key, value);
    }

    /// <summary>Writes the JSON to a new file of the cache folder (under the temporary folder); empty when it can't be written.</summary>
    public static string SaveStacItemsJson(string json, string cacheFolderName, string extension)
    {
      try
      {
        var folder = Path.Combine(Path.GetTempPath(), cacheFolderName ?? "STAC");
        Directory.CreateDirectory(folder);
        var path = Path.Combine(folder, Guid.NewGuid().ToString("N") + extension);
        File.WriteAllText(path, json ?? string.Empty);
        return path;
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(STACUtilities), nameof(SaveStacItemsJson), ex);
        return string.Empty;
      }
    }

    private static string ResolveHref(string href, Uri baseUri)
    {
      // An address with a scheme is taken as it is; any other is relative to the document's.
      if (href.Contains("://"))
        return href;
      if (baseUri != null && Uri.TryCreate(baseUri, href, out var resolved))
        return resolved.ToString();
      return href;
    }
  }

  /// <summary>Whether a request to a STAC server succeeded, and the server's error where it did not.</summary>
  internal sealed class ResponseStatus
  {
    public ResponseStatus(bool success, string errorMessage)
    {
      Success = success;
      ErrorMessage = errorMessage ?? string.Empty;
    }

    public bool Success { get; }

    public string ErrorMessage { get; }
  }

  /// <summary>A request to a STAC server: the address and the body to post (null for a plain get).</summary>
  internal sealed class RequestParam
  {
    public RequestParam(string url, object body)
    {
      Url = url;
      Body = body;
    }

    public string Url { get; }

    public object Body { get; }
  }
}
