using ArcGIS.Desktop.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

// OVERVIEW:
// 1. We want to be able to dynamically select/create DataTemplates based on ItemVM
// 2. If no corresponding template is found, it will fallback on the template specified on the Selector (like a normal DataTemplate).

namespace ArcGIS.Desktop.Internal.Core
{
    /// <summary>
    /// Chooses a template per item view model and falls back to the default template when no match
    /// is found.
    /// </summary>
    class ViewItemTemplateSelector : DataTemplateSelector
    {
        #region Private members

        private string _viewName;
        private string _defaultTemplateSource;
        private string _defaultTemplateKey;
        private DataTemplate _defaultDataTemplate;
        private Dictionary<Tuple<string, string>, DataTemplate> _templateList = new Dictionary<Tuple<string, string>, DataTemplate>(); // key is tuple of template source, key

        #endregion Private members

        #region Constructors

        public ViewItemTemplateSelector()
        {
        }

        public ViewItemTemplateSelector(string viewName, string defaultTemplateSource, string defaultTemplateKey)
        {
            this._viewName = viewName;
            this._defaultTemplateSource = defaultTemplateSource;
            this._defaultTemplateKey = defaultTemplateKey;
            if (defaultTemplateSource != null && defaultTemplateKey != null)
                this._defaultDataTemplate = ViewItemTemplateSelector.GetTemplate(Tuple.Create(defaultTemplateSource, defaultTemplateKey));
        }


        /// <summary>
        /// The viewName argument is not stored, so ViewName stays null unless it is set afterwards.
        /// </summary>
        public ViewItemTemplateSelector(string viewName, DataTemplate defaultDataTemplate)
        {
            this._defaultDataTemplate = defaultDataTemplate;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Sets to view name
        /// </summary>
        public string ViewName
        {
            get
            {
                return this._viewName;
            }
            set
            {
                this._viewName = value;
            }
        }

        #endregion Properties

        #region Static Core utility functions

        /// <summary>
        /// Item1 is the resource dictionary URI and Item2 the template key. The dictionary is
        /// loaded again on every call, so callers cache the result.
        /// </summary>
        public static DataTemplate GetTemplate(Tuple<string, string> templateFileInfo)
        {
            // Build the URI & key
            var source = templateFileInfo.Item1;
            var key = templateFileInfo.Item2;

            // Load the dictionary...
            var resDictSource = new Uri(source);
            ResourceDictionary resDict = new ResourceDictionary();
            resDict.Source = resDictSource;

            // Get the template...
            if (resDict.Contains(key))
                return resDict[key] as DataTemplate;
            
            return null;

        }

        #endregion

        public override DataTemplate SelectTemplate(object itemVM, DependencyObject container)
        {
            var vm = itemVM as ItemBaseVM;

            // Fallback if item wasn't an ArcGIS.Desktop.Core.ItemBaseVM
            if (vm == null || vm.GraphItem == null || vm.GraphItem.CacheItem == null)
                return _defaultDataTemplate;

            // IProjectItemCustom is deprecated in 2.9. No one should be using this, but if they are it is supported.
            #region Obsolete code for IProjectItemCustom.

            var projectItemCustom = vm.GraphItem.CacheItem as IProjectItemCustom;
            if (projectItemCustom is not null)
            {
                var templateInfo = projectItemCustom.DataTemplateInfo(this.ViewName);

                if (templateInfo != null)
                {
                    DataTemplate dataTemplate;
                    if (this._templateList.ContainsKey(templateInfo)) // use cached version if it exists.
                        dataTemplate = this._templateList[templateInfo];
                    else
                    {
                        dataTemplate = ViewItemTemplateSelector.GetTemplate(templateInfo);
                        // A null result is cached as well, so a template that is missing is not
                        // reloaded on each selection.
                        this._templateList.Add(templateInfo, dataTemplate);
                    }

                    if (dataTemplate is not null)
                        return dataTemplate;
                }
            }
            #endregion
            else 
            {
                // We don't want to use classname + viewname to get the templates. We want to use the viewModel type + viewname.
                // The ItemBaseVM now tells us the item type it handles and that is important.
                // Also we want the lookup to work whether or not the ViewModel inherits or directly implements TableItemVM.

                // 1. Get type information
                Type vmType = itemVM.GetType();
                // Only an attribute on the runtime type or one it inherits is found. The class
                // name passed on is not used for the lookup by attribute.
                var theAtt = Attribute.GetCustomAttribute(vmType, typeof(ProjectViewDataTemplateAttribute)) as ProjectViewDataTemplateAttribute;

                if (theAtt is not null)
                {
                    var template = DataTemplateRegistryItem.GetTemplate(itemVM.GetType().FullName, theAtt);
                    if (template is not null)
                        return template;
                }
            }
            // We failed to find a template. Return the default dataTemplate.
            return _defaultDataTemplate;
        }
    }
}
