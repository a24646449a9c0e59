/*
 * Fills the change-detection settings with choice lists: three fixed filter methods, and from- and
 * to-class lists built from class info queried for a raster item in the current project. The
 * filter list is built only once, while each class-list setup replaces its list and sets IsDirty
 * whenever the query succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
    internal partial class ClassConfigurationViewModel : ChangeDetectionContentsProviderBase
    {
        private void SetupFilterMethods()
        {
            // Returning early keeps an existing list and the user's selection when this runs
            // again.
            if (Settings.FilterMethods != null)
                return;
            // Each option is an ExpandoObject with Title, Desc and Value; Value is the number that
            // SelectedFilterMethod stores.
            var methods = new List<dynamic>();
            dynamic method = new System.Dynamic.ExpandoObject();
            method.Title = ChangeDetectionResources.KeepAll;
            method.Desc = ChangeDetectionResources.KeepAllDesc;
            method.Value = 0;
            methods.Add(method);
            method = new System.Dynamic.ExpandoObject();
            method.Title = ChangeDetectionResources.KeepChanged;
            method.Desc = ChangeDetectionResources.KeepChangedDesc;
            method.Value = 1;
            methods.Add(method);
            method = new System.Dynamic.ExpandoObject();
            method.Title = ChangeDetectionResources.KeepUnchanged;
            method.Desc = ChangeDetectionResources.KeepUnchangedDesc;
            method.Value = 2;
            methods.Add(method);
            Settings.FilterMethods = methods.AsReadOnly();
            // The default selection is Value 1, the KeepChanged entry.
            Settings.SelectedFilterMethod = 1;
        }

        private async Task SetupFromClassesListAsync(string fromRasterURI, string classNameField, bool isMultidimensional = false)
        {
            var iteminfo_urn = await GetItemInfoValueAsync(fromRasterURI);
            // Without an item info value, the settings and IsDirty are left untouched.
            if (iteminfo_urn == null || !iteminfo_urn.HasValue)
                return;
            var classInfo = await DataSourcesRasterModule.QueryClassInfoAsync(ArcGIS.Desktop.Core.Project.Current.GetID(), iteminfo_urn.Value, classNameField);
            if (classInfo == null)
                return;
            Settings.FromClasses = CreateClassesList(classInfo, true);
            // A multidimensional raster takes its to-class list from the same class info as its
            // from-class list.
            if (isMultidimensional)
                Settings.ToClasses = CreateClassesList(classInfo, false);
            IsDirty = true;
        }

        private async Task SetupToClassesListAsync(string toRasterURI, string classNameField)
        {
            var iteminfo_urn = await GetItemInfoValueAsync(toRasterURI);
            if (iteminfo_urn == null || !iteminfo_urn.HasValue)
                return;
            var classInfo = await DataSourcesRasterModule.QueryClassInfoAsync(ArcGIS.Desktop.Core.Project.Current.GetID(), iteminfo_urn.Value, classNameField);
            Settings.ToClasses = CreateClassesList(classInfo, false);
            IsDirty = true;
        }
    }
}
