/*
 * Converts one attribute index's native property set into values ready for display: the unique,
 * ascending, full-text and sync-on-commit flags become localized Yes/No strings, the FID and
 * Global ID flags stay booleans, and the index's field names are copied in key order into an
 * observable list. All reading happens once, in the AttributeIndexHelper constructor. After that,
 * the properties are plain settable values. CoordValue is a separate holder of a name, a value and
 * units.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
    class CoordValue
    {
        public CoordValue(string name, string value, string units)
        {
            Name = name;
            Value = value;
            Units = units;
        }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Units { get; set; }
    }

    class AttributeIndexHelper
    {
        public AttributeIndexHelper(string indexName, INativePropertySet propertySet)
        {
            // Created before any reading so that FieldList is non-null after construction even
            // when the FIELDS key is absent.
            _fieldList = new ObservableCollection<string>();

            IndexName = indexName;

            // When a key is missing, IsUnique and IsAscending stay null rather than No, unlike
            // IsFullTextIndex, which falls back to No.
            if (propertySet.ContainsKey("IS_UNIQUE"))
                IsUnique = Convert.ToBoolean(propertySet.GetValue("IS_UNIQUE")) ? Properties.Resources.Yes : Properties.Resources.No;
                
            if (propertySet.ContainsKey("IS_ASCENDING"))
                IsAscending = Convert.ToBoolean(propertySet.GetValue("IS_ASCENDING")) ? Properties.Resources.Yes : Properties.Resources.No;

            if (propertySet.ContainsKey("IS_FID_INDEX"))
                IsFIDIndex = Convert.ToBoolean(propertySet.GetValue("IS_FID_INDEX"));

            if (propertySet.ContainsKey("IS_GLOBAL_ID_INDEX"))
                IsGlobalIDIndex = Convert.ToBoolean(propertySet.GetValue("IS_GLOBAL_ID_INDEX"));

            if (propertySet.ContainsKey("FIELDS"))
            {
                // FIELDS holds a nested property set whose keys are the field names. The values
                // read into o are discarded. A value of any other type leaves the list empty.
                INativePropertySet fields = propertySet.GetValue("FIELDS") as INativePropertySet;
                if (fields != null)
                {
                    for (int c = 0; c < fields.Count(); c++)
                    {
                        object o;
                        string fieldName;
                        fields.GetKeyValue(c, out fieldName, out o);
                        _fieldList.Add(fieldName);
                    }
                }
            }
            // IS_SYNC_ON_COMMIT is read only when IS_FULL_TEXT_INDEX exists. An index with no
            // full-text key therefore gets false for both Supports flags and a null
            // IsSyncOnCommit.
            if (propertySet.ContainsKey("IS_FULL_TEXT_INDEX"))
            {
                SupportsFullTextIndex = true;
                IsFullTextIndex = Convert.ToBoolean(propertySet.GetValue("IS_FULL_TEXT_INDEX")) ? Properties.Resources.Yes : Properties.Resources.No;
                if (propertySet.ContainsKey("IS_SYNC_ON_COMMIT"))
                {
                    SupportsFullTextSyncOnCommit = true;
                    IsSyncOnCommit = Convert.ToBoolean(propertySet.GetValue("IS_SYNC_ON_COMMIT")) ? Properties.Resources.Yes : Properties.Resources.No;
                }
                else
                    SupportsFullTextSyncOnCommit = false;
            }
            else
            {
                SupportsFullTextIndex = false;
                SupportsFullTextSyncOnCommit = false;
                IsFullTextIndex = Properties.Resources.No;
            }
        }

        public string IsUnique { get; set; }
        public string IsAscending { get; set; }
        public string IndexName { get; set; }
        public bool IsFIDIndex { get; set; }
        public bool IsGlobalIDIndex { get; set; }
        ObservableCollection<string> _fieldList;
        public ObservableCollection<string> FieldList
        {
            get { return _fieldList; }
            set { _fieldList = value; }
        }

		public bool SupportsFullTextIndex { get; set; }

		public string IsFullTextIndex { get; set; }

		public bool SupportsFullTextSyncOnCommit { get; set; }

		public string IsSyncOnCommit { get; set; }
    }
}
