/*
 * Turns an INativePropertySet of video-source properties into read-only lists of dynamic
 * name/value records for display. Flat sets become records through CreateDynamicNameValuePair. A
 * set whose values are themselves sets becomes StreamMetadata entries, one per nested set, and
 * each of those wraps its own flat record list. Both paths share BuildList, which drops blank
 * keys, null values and any entry the record factory turns down by returning null.
 */
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;

namespace ArcGIS.Desktop.Internal.Mapping.MotionImagery
{
    public sealed class DataSourceStandaloneVideoHelper
    {
        /// <summary>
        /// Reads entries by index from 0 to Count()-1. The createRecord callback decides what each
        /// kept pair becomes, and it can reject a pair by returning null.
        /// </summary>
        private static List<T> BuildList<T> (INativePropertySet pSourcePropertySet, Func<string, object, T> createRecord)
        {
            var nameValuePairs = new List<T>();

            for (var i = 0; i<pSourcePropertySet.Count(); i++)
            {
                pSourcePropertySet.GetKeyValue(i, out var key, out var value);

                if (string.IsNullOrWhiteSpace(key) || value is null)
                    continue;

                var nameValuePair = createRecord(key, value);
                if (nameValuePair != null)
                    nameValuePairs.Add(nameValuePair);
            }

            return nameValuePairs;
        }

        private static ReadOnlyCollection<T> BuildCollection<T>(INativePropertySet pSourcePropertySet, Func<string, object, T> createRecord)
        {
            return new ReadOnlyCollection<T>(BuildList(pSourcePropertySet, createRecord));
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private static object CreateDynamicNameValuePair(string key, object value)
        {
            // Nested property sets yield null here, so BuildList leaves them out of a flat list.
            // They are handled only through CreateStreamMetadataRecord.
            if (value is INativePropertySet)
                return null;

            // ExpandoObject lets the record carry the Name, Value, Type and editing flags that
            // binding code reads by property name, without a fixed class. Every record is marked
            // read-only and single-valued.
            dynamic propObj = new ExpandoObject();

            propObj.Name = key;
            propObj.DisplayName = StandaloneVideoResourcesHelper.GetDisplayName(key);
            propObj.Domain = null;
            propObj.Value = value;
            propObj.Type = value?.GetType();
            propObj.IsReadOnly = true;
            propObj.IsMultiValue = false;
            propObj.SecondaryValue = null;
            propObj.Command = null;
            propObj.IsPropEditedInDlg = false;

            return propObj;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static ReadOnlyCollection<object> CreatePropertyCollection(INativePropertySet pPropertySet)
        {
            // A null set gives null rather than an empty collection.
            if (pPropertySet is null)
                return null;

            return BuildCollection(pPropertySet, CreateDynamicNameValuePair);
        }

        public static StreamMetadata CreateStreamMetadataRecord(string key, object streamMetadataInfoObj)
        {
            // Entries whose value is not a nested property set return null, so
            // CreateStreamMetadataRecords keeps only stream entries.
            if (string.IsNullOrWhiteSpace(key) || streamMetadataInfoObj is not INativePropertySet streamMetadataProps)
                return null;

            var idx = key.IndexOf('_', StringComparison.Ordinal); // strip any "_" suffix appended to the key
            // The key is cut only when the underscore is past position 0. For example, "Video_2"
            // becomes "Video", while "_Video" stays unchanged.
            if (idx > 0)
                key = key.Substring(0, idx);

            return new StreamMetadata()
            {
                StreamName = StandaloneVideoResourcesHelper.GetDisplayName(key),
                StreamInfo = BuildCollection(streamMetadataProps, CreateDynamicNameValuePair)
            };
        }

        public static List<StreamMetadata> CreateStreamMetadataRecords(INativePropertySet streamMetadataProps)
        {
            if (streamMetadataProps is null)
                return null;

            // Each entry of the outer set is passed through CreateStreamMetadataRecord, so a set
            // holding two nested stream sets gives a list of two StreamMetadata records.
            return BuildList(streamMetadataProps, CreateStreamMetadataRecord);
        }
    }
}
