/*
 * Backs a raster type property page that lets the user pick which table fields supply the raster
 * source, name, group and tag. InitializeAsync reads the stored field choices, plus an optional
 * semicolon-separated catalog field list, from the property set held by
 * RasterTypePropertiesManager. The four Active* properties carry the user's edits and mark the
 * page modified. CommitAsync writes all four choices back only when something changed. The
 * *FieldNames properties feed the pickers: they share the catalog list when one was loaded, and
 * otherwise each offers just its current choice.
 */
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    internal class TableViewModel : RasterTypePropertyPageBase
    {
        /// <summary>
        /// These defaults are used when the property set has no stored value for a field. For
        /// example, with no TableTagField entry, the tag picker offers and commits "Tag".
        /// </summary>
        private string _activeRasterSourceFieldName = "Raster";
        private string _activeTagFieldName = "Tag";
        private string _activeGroupFieldName = "GroupName";
        private string _activeNameFieldName = "Name";
        /// <summary>
        /// Shared option list parsed from TableCatalogFields. It stays null when that entry is
        /// missing or empty, and then each picker falls back to its own single-entry list below.
        /// </summary>
        private ReadOnlyObservableCollection<KeyValuePair<string, string>> _mdFieldNames;
        private ReadOnlyObservableCollection<KeyValuePair<string, string>> _rasterSourceFieldNames;
        private ReadOnlyObservableCollection<KeyValuePair<string, string>> _nameFieldNames;
        private ReadOnlyObservableCollection<KeyValuePair<string, string>> _groupFieldNames;
        private ReadOnlyObservableCollection<KeyValuePair<string, string>> _tagFieldNames;

        /// <summary>
        /// Stored values are read through the public setters, and IsModified is cleared after loading
        /// so a later commit writes nothing unless the user changed something.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Without a manager or a property set the method stops early, so the per-field option
            // lists stay null and the pickers get no items.
            if (RasterTypePropertiesManager == null)
                return;

            INativePropertySet pset = RasterTypePropertiesManager.GetRasterTypeProperties();

            if (pset == null)
                return;

            object catalogFields = pset.GetValue("TableCatalogFields");
            if (catalogFields != null)
                InitFieldNames(catalogFields);

            // Each stored value is assigned through its public setter. A stored value that is not
            // a string becomes null through 'as' and replaces the default.
            object rasterSourceFieldNameObj = pset.GetValue("TableRasterSourceField");
            if (rasterSourceFieldNameObj != null)
                ActiveRasterSourceFieldName = rasterSourceFieldNameObj as string;

            object tagFieldNameObj = pset.GetValue("TableTagField");
            if (tagFieldNameObj != null)
                ActiveTagFieldName = tagFieldNameObj as string;

            object groupFieldNameObj = pset.GetValue("TableGroupField");
            if (groupFieldNameObj != null)
                ActiveGroupFieldName = groupFieldNameObj as string;

            object nameFieldNameObj = pset.GetValue("TableNameField");
            if (nameFieldNameObj != null)
                ActiveNameFieldName = nameFieldNameObj as string;
            IsModified = false;

            // Each fallback list holds one entry: the loaded or default name, used as both key and
            // display text. A picker therefore still shows the current choice when no catalog list
            // exists, and these lists are built after loading so they reflect the stored values.
            List<KeyValuePair<string, string>> rasterSourcePairs = new List<KeyValuePair<string, string>>();
            rasterSourcePairs.Add(new KeyValuePair<string, string>(ActiveRasterSourceFieldName, ActiveRasterSourceFieldName));
            _rasterSourceFieldNames = new ReadOnlyObservableCollection<KeyValuePair<string, string>>(new ObservableCollection<KeyValuePair<string, string>>(rasterSourcePairs));

            List<KeyValuePair<string, string>> tagPairs = new List<KeyValuePair<string, string>>();
            tagPairs.Add(new KeyValuePair<string, string>(ActiveTagFieldName, ActiveTagFieldName));
            _tagFieldNames = new ReadOnlyObservableCollection<KeyValuePair<string, string>>(new ObservableCollection<KeyValuePair<string, string>>(tagPairs));

            List<KeyValuePair<string, string>> namePairs = new List<KeyValuePair<string, string>>();
            namePairs.Add(new KeyValuePair<string, string>(ActiveNameFieldName, ActiveNameFieldName));
            _nameFieldNames = new ReadOnlyObservableCollection<KeyValuePair<string, string>>(new ObservableCollection<KeyValuePair<string, string>>(namePairs));

            List<KeyValuePair<string, string>> groupPairs = new List<KeyValuePair<string, string>>();
            groupPairs.Add(new KeyValuePair<string, string>(ActiveGroupFieldName, ActiveGroupFieldName));
            _groupFieldNames = new ReadOnlyObservableCollection<KeyValuePair<string, string>>(new ObservableCollection<KeyValuePair<string, string>>(groupPairs));
        }

        protected override Task CommitAsync()
        {
            // An unmodified page writes nothing and leaves PropertiesModified untouched.
            // Task.FromResult(0) returns an already completed task, as no work here is
            // asynchronous.
            if (!IsModified || RasterTypePropertiesManager == null)
                return Task.FromResult(0);

            INativePropertySet pset = RasterTypePropertiesManager.GetRasterTypeProperties();
            if (pset != null)
            {
                // All four fields are written together, even if only one changed, because
                // IsModified is a single flag for the whole page.
                pset.SetValue("TableNameField", _activeNameFieldName);
                pset.SetValue("TableGroupField", _activeGroupFieldName);
                pset.SetValue("TableTagField", _activeTagFieldName);
                pset.SetValue("TableRasterSourceField", _activeRasterSourceFieldName);

                // Setting PropertiesModified on the manager records that this page changed the
                // property set. It is not set when GetRasterTypeProperties returns null.
                RasterTypePropertiesManager.PropertiesModified = true;
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Turns the stored catalog value into picker options by splitting on ';', with each name
        /// becoming both key and display text. For example, "Raster;Name;Tag" gives three options.
        /// An empty string leaves _mdFieldNames null, so the per-field fallbacks stay in use.
        /// </summary>
        private void InitFieldNames(object fieldNames)
        {
            string searchObj = fieldNames as string;
            if (searchObj.Length > 0)
            {
                string[] names = searchObj.Split(';');
                List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
                foreach (string name in names)
                {
                    pairs.Add(new KeyValuePair<string, string>(name, name));
                }
                _mdFieldNames = new ReadOnlyObservableCollection<KeyValuePair<string, string>>(new ObservableCollection<KeyValuePair<string, string>>(pairs));
            }
        }

        public ReadOnlyObservableCollection<KeyValuePair<string, string>> RasterSourceFieldNames
        {
            get
            {
                // When a catalog list exists, all four pickers bind to this same collection
                // instance, so each can choose any catalog field.
                if (_mdFieldNames != null)
                    return _mdFieldNames;

                return _rasterSourceFieldNames;
            }
        }
        public ReadOnlyObservableCollection<KeyValuePair<string, string>> NameFieldNames
        {
            get
            {
                if (_mdFieldNames != null)
                    return _mdFieldNames;

                return _nameFieldNames;
            }
        }
        public ReadOnlyObservableCollection<KeyValuePair<string, string>> GroupFieldNames
        {
            get
            {
                if (_mdFieldNames != null)
                    return _mdFieldNames;

                return _groupFieldNames;
            }
        }
        public ReadOnlyObservableCollection<KeyValuePair<string, string>> TagFieldNames
        {
            get
            {
                if (_mdFieldNames != null)
                    return _mdFieldNames;

                return _tagFieldNames;
            }
        }
        public string ActiveRasterSourceFieldName
        {
            get { return _activeRasterSourceFieldName; }
            set
            {
                SetProperty(ref _activeRasterSourceFieldName, value, () => ActiveRasterSourceFieldName);
                // IsModified is set on every assignment, even one that repeats the current value,
                // so any write through the setter makes CommitAsync save.
                IsModified = true;
            }
        }

        public string ActiveTagFieldName
        {
            get { return _activeTagFieldName; }
            set
            {
                SetProperty(ref _activeTagFieldName, value, () => ActiveTagFieldName);
                IsModified = true;
            }
        }

        public string ActiveGroupFieldName
        {
            get { return _activeGroupFieldName; }
            set
            {
                SetProperty(ref _activeGroupFieldName, value, () => ActiveGroupFieldName);
                IsModified = true;
            }
        }

        public string ActiveNameFieldName
        {
            get { return _activeNameFieldName; }
            set
            {
                SetProperty(ref _activeNameFieldName, value, () => ActiveNameFieldName);
                IsModified = true;
            }
        }

    }
}
