/*
 * Keeps a named pair of active file choices that can be copied through its JSON form, and
 * snapshotted and later rolled back. Copying, updateValues and resetValues each end by setting
 * IsDirty to false, whatever the property setters did along the way.
 */
using System.Collections;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// A named set of extract locations settings. updateValues keeps the current values as the saved
    /// ones; resetValues brings the saved ones back. Both leave the template clean.
    /// </summary>
    class SettingsTemplate : DirtySelectEditBase
    {
        public SettingsTemplate() { }

        /// <summary>
        /// The source is serialized and the new object populated from that JSON, so only what
        /// Json.NET serializes is copied. The new template does not share the source's saved
        /// snapshot.
        /// </summary>
        public SettingsTemplate(SettingsTemplate st) : this(JsonConvert.SerializeObject(st)) { }

        public SettingsTemplate(string json)
        {
            // PopulateObject runs the property setters, and each of them raises a change
            // notification. IsDirty is cleared only after all of them have run, so a freshly built
            // template starts clean.
            JsonConvert.PopulateObject(json, this);
            IsDirty = false;
        }

        private string _name;
        public string Name { get { return _name; } set { _name = value; NotifyPropertyChanged(); } }

        private string _customAttributesActiveFile;
        public string CustomAttributesActiveFile { get { return _customAttributesActiveFile; } set { _customAttributesActiveFile = value; NotifyPropertyChanged(); } }

        private string _customLocationsActiveFile;
        public string CustomLocationsActiveFile { get { return _customLocationsActiveFile; } set { _customLocationsActiveFile = value; NotifyPropertyChanged(); } }

        protected override IList ExcludedPropertyNames { get; } = new[] { nameof(Name) };

        private string _savedValues;

        public void updateValues()
        {
            // _savedValues is a private field, so Json.NET leaves it out of the JSON it writes.
            // The snapshot holds Name as well, so resetValues also brings Name back.
            _savedValues = JsonConvert.SerializeObject(this);
            IsDirty = false;
        }

        public void resetValues()
        {
            // Before the first updateValues nothing has been saved. In that case reset only clears
            // the dirty flag and keeps the current values.
            if (_savedValues != null)
                JsonConvert.PopulateObject(_savedValues, this);
            IsDirty = false;
        }
    }
}
