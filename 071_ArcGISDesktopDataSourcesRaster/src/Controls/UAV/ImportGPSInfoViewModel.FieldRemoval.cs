/*
 * Removes the six standard-deviation fields (StdX through StdKappa) from the field mappings and
 * the sample record when standard-deviation info is not being loaded, and can add a sample record
 * entry by name. All members work on the collections held by OrientationParameters and find
 * entries through GetItemFromCollection.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Each name is removed from both collections independently, so a name absent from one
        /// collection is still removed from the other.
        /// </summary>
        private void RemoveStdFields()
        {
            if (OrientationParameters.LoadStdInfo)
                return;
            List<string> stdFields = new List<string> { "StdX", "StdY", "StdZ", "StdOmega", "StdPhi", "StdKappa" };
            stdFields?.ForEach(rec =>
            {
                RemoveFieldMappingFields(rec);
                RemoveSampleRecordFields(rec);
            });
        }

        /// <summary>
        /// Adds nothing when an entry with this name is already found, so repeated calls do not
        /// create duplicates.
        /// </summary>
        private void AddSampleRecordFields(string name)
        {
            var collection = OrientationParameters.SampleRecord as ObservableCollection<object>;
            // Also returns when SampleRecord is null or is not an ObservableCollection<object>.
            if (collection == null)
                return;

            if (GetItemFromCollection(collection, name) == null)
                collection.Add(CreateSampleRecord(name));
        }

        private void RemoveFieldMappingFields(string name)
        {
            var collection = OrientationParameters.FieldMappings as ObservableCollection<object>;
            if (collection == null)
                return;

            // Only the single item returned by the lookup is removed.
            var itemRef = GetItemFromCollection(collection, name);
            if (itemRef != null)
                collection.Remove(itemRef);
        }

        private void RemoveSampleRecordFields(string name)
        {
            var collection = OrientationParameters.SampleRecord as ObservableCollection<object>;
            if (collection == null)
                return;

            var itemRef = GetItemFromCollection(collection, name);
            if (itemRef != null)
                collection.Remove(itemRef);
        }
    }
}
