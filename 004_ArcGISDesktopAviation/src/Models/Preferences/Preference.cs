/*
 * Serializable preference records: Preference copies name, description, tags and type out of a
 * PreferenceViewModel, and PreferenceLite carries only JSON text and a description.
 */
using ArcGIS.Desktop.Aviation.ViewModels;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
    [Serializable]
    class Preference
    {
        public long ObjectID;
        public string Name;
        public string Description;
        public string JSON;
        public List<string> Tags;
        public PreferenceType Type;

        public Preference(PreferenceViewModel preference = null)
        {
            if (preference != null)
            {
                // -1 marks a record built from a view model. Built without one, every field keeps
                // its default: ObjectID 0 and the rest null. JSON is not filled on either path.
                ObjectID = -1;
                Name = preference.Name;
                Description = preference.Description;
                // Tags are copied into a new list so later edits to the view model's list do not
                // change this record.
                Tags = new List<string>(preference.Tags);
                Type = preference.Type;
            }
        }
    }

    [Serializable]
    class PreferenceLite
    {
        public string JSON;
        public string Description;

        public PreferenceLite()
        {
            JSON = string.Empty;
            Description = string.Empty;
        }
        public PreferenceLite(string json, string description)
        {
            JSON = json;
            Description = description;
        }
    }
}
