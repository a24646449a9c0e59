using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// Keeps the most recently used CIM paths by URL and collects the ones that were pushed out.
  /// </summary>
  internal class ContentCache
  {
    #region Private members

    /// <summary>
    /// At most 10 URLs are kept; adding an eleventh evicts the least recently used one.
    /// </summary>
    private const int _capacity = 10;

    private Dictionary<string, string> _cimpathsByURL = new Dictionary<string, string>(_capacity);
    private List<string> _sortedURLs = new List<string>(_capacity);
    private List<string> _trimList = new List<string>();

    #endregion

    #region Public methods

    /// <summary>
    /// Adds or replaces the CIM path for the url and moves the url to the front.
    /// </summary>
    /// <returns>true if the url was already cached.</returns>
    public bool Add(string url, string cimpath)
    {
      // A repeated url is removed from the order list first, so it never appears twice.
      bool exists = _cimpathsByURL.ContainsKey(url);
      if (exists)
        _sortedURLs.Remove(url);
      _cimpathsByURL[url] = cimpath;
      _sortedURLs.Insert(0, url);
      // Size can exceed capacity by at most one here, so one eviction is enough.
      if (Size > _capacity)
        TrimLast();
      return exists;
    }

    /// <summary>
    /// Checks whether the url is cached and, if so, moves it to the front.
    /// </summary>
    public bool Contains(string url)
    {
      string cimpath = string.Empty;
      // A hit also counts as a use, so Contains changes the eviction order.
      bool found = _cimpathsByURL.TryGetValue(url, out cimpath);
      if (found)
      {
        _sortedURLs.Remove(url);
        _sortedURLs.Insert(0, url);
      }
      return found;
    }

    public int Size
    {
      get { return _cimpathsByURL.Count; }
    }

    /// <summary>
    /// Returns the CIM paths pushed out of the cache since the last call and resets the list.
    /// </summary>
    public IList<string> Trim()
    {
      // Hands over the current list and starts a new one, so each evicted path is returned exactly
      // once.
      List<string> trimmed = _trimList;
      _trimList = new List<string>();
      return trimmed;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Evicts the url at the end of the list, which is the least recently added or checked.
    /// </summary>
    private void TrimLast()
    {
      string lastURL = _sortedURLs[_sortedURLs.Count - 1];
      string cimpath = _cimpathsByURL[lastURL];
      _cimpathsByURL.Remove(lastURL);
      _sortedURLs.RemoveAt(_sortedURLs.Count - 1);
      // Newest evictions go first in the trimmed list.
      _trimList.Insert(0, cimpath);
    }

    #endregion
  }
}
