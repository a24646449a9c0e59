using System;
using System.Windows;

// Written for this repo from its callers (the first commit lacks it): a data template kept in one of the part's
// resource dictionaries (a XAML page named by pack URI), found by its key.
namespace ArcGIS.Desktop.Charts
{
  internal static partial class ChartUtils
  {
    /// <summary>The template under the key in the dictionary at the URI; null when the dictionary holds none.</summary>
    internal static DataTemplate FindDataTemplateFromResourceDictionary(string dictionaryPath, UriKind uriKind, string key)
    {
      var dictionary = new ResourceDictionary { Source = new Uri(dictionaryPath, uriKind) };
      return dictionary[key] as DataTemplate;
    }
  }
}
