using System;
using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A resource dictionary whose source (a pack URI) is loaded once and shared: later dictionaries of the same source
  /// merge the one loaded first.
  /// </summary>
  internal class SharedResourceDictionary : ResourceDictionary
  {
    private static readonly Dictionary<Uri, ResourceDictionary> _shared = new Dictionary<Uri, ResourceDictionary>();

    private Uri _source;

    public new Uri Source
    {
      get => _source;
      set
      {
        _source = value;
        if (!_shared.TryGetValue(value, out var dictionary))
        {
          dictionary = new ResourceDictionary() { Source = value };
          _shared.Add(value, dictionary);
        }
        MergedDictionaries.Add(dictionary);
      }
    }
  }
}
