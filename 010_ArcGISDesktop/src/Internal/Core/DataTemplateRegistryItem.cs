/*
 * Builds a static lookup from view-model name plus optional view name to a data template held in a
 * XAML resource dictionary. The static constructor fills that lookup once from the
 * "esri_core_dataTemplates" component elements. The string-based GetTemplate reads the lookup and
 * loads each resource file at most once through a second cache keyed by file path. The
 * attribute-based GetTemplate bypasses both caches: it parses its own "file#key" URL and loads a
 * fresh dictionary on every call.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core
{
  class DataTemplateRegistryItem
  {
    #region Private members

    private string _resourceFile; // path to the resource dictionary from which to fetch data templates
    private string _resourceKey; // data template key (within the resource dictionary)
        private static Dictionary<string, DataTemplateRegistryItem> _registry;
    private static Dictionary<string, ResourceDictionary> _resourceDictRegistry;

    #endregion Private members

    #region Constructor & static initializer

        /// <summary>
        /// Runs once, before the first static access, so both caches exist before either
        /// GetTemplate overload uses them. A duplicate key throws ArgumentException here, which the
        /// runtime reports as TypeInitializationException on every later use of the type.
        /// </summary>
        static DataTemplateRegistryItem() // static initializer - only ever gets initialized once
    {
      _registry = new Dictionary<string, DataTemplateRegistryItem>();
      _resourceDictRegistry = new Dictionary<string, ResourceDictionary>();

      ///Load templates from the Categories, only once. 
      var _componentElements = Categories.GetComponentElements("esri_core_dataTemplates");

      if (_componentElements != null)
      {
        foreach (ComponentElement componentElement in _componentElements)
        {
          XElement xCAElement = componentElement.GetContent();

          XAttribute resourceFileAttr = xCAElement.Attribute("resourceFile");

          // A component without a usable resourceFile is skipped as a whole, because every
          // template entry in it would need that file.
          if ((resourceFileAttr == null) || string.IsNullOrWhiteSpace(resourceFileAttr.Value)) continue;

          XNamespace customNs = @"http://schemas.esri.com/DADF/Registry";

          IEnumerable<XElement> elements = xCAElement.Elements(customNs + "template");
          if (elements == null) continue;

          foreach (XElement element in elements)
          {
            XAttribute templateResKeyAttr = element.Attribute("resourceKey");
            XAttribute viewNameAttr = element.Attribute("viewName");
            XAttribute viewModelAttr = element.Attribute("viewModel");
            
            // An entry needs both a resourceKey and a viewModel, while viewName is optional;
            // entries missing either required attribute are silently ignored.
            if ((templateResKeyAttr != null) && !string.IsNullOrWhiteSpace(templateResKeyAttr.Value) &&
                (viewModelAttr != null) && !string.IsNullOrWhiteSpace(viewModelAttr.Value))
            {
              // A missing or blank viewName becomes empty, so the entry matches lookups made
              // without a view name.
              var viewName = string.IsNullOrWhiteSpace(viewNameAttr?.Value) ? string.Empty : viewNameAttr.Value;
              var item = new DataTemplateRegistryItem(resourceFileAttr.Value, templateResKeyAttr.Value);
              string key = DataTemplateRegistryItem.CreateKey(viewModelAttr.Value, viewName);

              // Two entries for the same view model and view name, even from different components,
              // are rejected rather than overwritten.
              if (_registry.ContainsKey(key))
                throw new ArgumentException(string.Format("Key {0} already exists in data template registry!", key));

              _registry.Add(key, item);
            }
          }
        }
      }
    }

    public DataTemplateRegistryItem(string resourceFile, string resourceKey)
    {
      _resourceFile = resourceFile;
      _resourceKey = resourceKey;
    }

    #endregion Constructor & static initializer

    #region Static Core utility functions

        /// <summary>
        /// Example: ("My.VM", "Grid") gives "My.VM_Grid", and ("My.VM", "") or a whitespace view
        /// name gives "My.VM_", so the trailing underscore is always present.
        /// </summary>
        private static string CreateKey(string className, string viewName)
        {
            return string.Format("{0}_{1}", className, string.IsNullOrWhiteSpace(viewName) ? string.Empty : viewName);
        }

        /// <summary>
        /// Retrieves a data template based on attribute parameters.
        /// </summary>
        public static DataTemplate GetTemplate(string className, ProjectViewDataTemplateAttribute att)
        {
            // "file.xaml#MyTemplate" splits into two parts; a URL with no '#' or with more than
            // one yields null.
            string[] templateUrlParts = att.TemplateUrl.Split('#');
            if (templateUrlParts.Length != 2)
                return null;

            // Build the URI & key
            string dictionaryPath = templateUrlParts[0];
            string templateKey = templateUrlParts[1];

            // Load the dictionary...
            var resDictSource = new Uri(dictionaryPath);
            // Assigning Source is what loads the dictionary, and this happens on every call
            // because nothing here is cached.
            var resDict = new ResourceDictionary();
            resDict.Source = resDictSource;

            // Get the template...
            if (resDict.Contains(templateKey))
                return resDict[templateKey] as DataTemplate;
            
            return null;            
        }

        /// <summary>
        /// Retrieves a data template based on parameters.
        /// </summary>
        public static DataTemplate GetTemplate(string className, string viewName = "")
        {
            // Null is normalized so it builds the same key as an empty view name.
            if (viewName == null)
                viewName = string.Empty;

            string key = DataTemplateRegistryItem.CreateKey(className, viewName);
            if (_registry.ContainsKey(key))
            {
                DataTemplateRegistryItem item = _registry[key];
                ResourceDictionary dict;
                // The first lookup for a file loads and stores its dictionary, and later lookups
                // for any template in that file reuse it.
                if (!_resourceDictRegistry.ContainsKey(item._resourceFile))
                {
                    var resDictSource = new Uri(item._resourceFile);
                    var resDict = new ResourceDictionary();
                    resDict.Source = resDictSource;
                    _resourceDictRegistry.Add(item._resourceFile, resDict);
                }
                dict = _resourceDictRegistry[item._resourceFile];

                // Get the template...
                if (dict.Contains(item._resourceKey))
                    return dict[item._resourceKey] as DataTemplate;
                
                // A registered key whose resource is absent or not a DataTemplate also yields
                // null, the same as an unregistered key.
                return null;
            }
            return null;
        }

#endregion
    }
}
