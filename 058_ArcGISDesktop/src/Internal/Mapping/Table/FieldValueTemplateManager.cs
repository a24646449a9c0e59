/*
 * Supplies a WPF DataTemplate for a field type from component elements registered under one
 * framework category. GetFieldValueTemplate first checks a static cache keyed by the enum's name.
 * On a miss it asks FindFieldValueTemplate to scan the elements. Only non-null results are cached,
 * so a type with no template is searched again on each call.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Table
{
  public static class FieldValueTemplateManager
  {
    private const string CategoryID = @"esri_mapping_fieldValueTemplate";

    /// <summary>
    /// Static cache, so entries are shared by all callers and kept for the life of the process.
    /// </summary>
    private static Dictionary<string, DataTemplate> _templateLookup = new Dictionary<string, DataTemplate>();

    public static DataTemplate GetFieldValueTemplate(esriFieldType fieldType)
    {
      String key = fieldType.ToString();
      DataTemplate result = null;
      if (!_templateLookup.TryGetValue(key, out result))
      {
        result = FindFieldValueTemplate(key);
        if (result != null)
          _templateLookup.Add(key, result);
      }

      return result;
    }

    private static DataTemplate FindFieldValueTemplate(string key)
    {
      // An element counts only if its content has non-blank resourceFile and resourceKey
      // attributes. The first such element whose dictionary contains its key ends the search. If
      // that entry is not a DataTemplate, the as cast returns null.
      System.Collections.ObjectModel.Collection<ComponentElement> elements = Categories.GetComponentElements(CategoryID);
      if (elements != null)
      {
        foreach (var elem in elements)
        {
          var xcontent = elem.GetContent();
          if (xcontent != null)
          {
            var resourceFile = xcontent.Attribute("resourceFile");
            var resourceKey = xcontent.Attribute("resourceKey");
            if ((resourceFile != null) && (!String.IsNullOrWhiteSpace(resourceFile.Value)) &&
                (resourceKey != null) && (!String.IsNullOrWhiteSpace(resourceKey.Value)))
            {
              var dict = new ResourceDictionary();
              // Setting Source loads the dictionary from the file URI, and a new dictionary is
              // built for each element checked.
              dict.Source = new Uri(resourceFile.Value);

              if (dict.Contains(resourceKey.Value))
              {
                return (dict[resourceKey.Value] as DataTemplate);
              }
            }
          }
        }
      }

      return null;
    }
  }
}
