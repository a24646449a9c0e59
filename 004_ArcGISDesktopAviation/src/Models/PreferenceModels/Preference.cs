/*
 * Plain serializable records of a stored preference. Preference copies name, description, JSON,
 * tags and type from a view model. PreferenceLite carries just JSON and a description, both
 * defaulting to empty strings.
 */
using ArcGIS.Desktop.Aviation.ViewModels;
using System;

namespace ArcGIS.Desktop.Aviation.Models.PreferenceModels
{
    [Serializable]
    internal class Preference
    {
        public int ObjectID;
        public string Name;
        public string Description;
        public string JSON;
        public string Tags;
        public PreferenceType Type;

        public Preference(PreferenceVM preference = null)
        {
            if (preference != null)
            {
                // A copy from a view model always gets object id -1. With no view model every
                // field keeps its default, so the id is 0.
                ObjectID = -1;
                Name = preference.Name;
                Description = preference.Description;
                JSON = preference.JSON;
                Tags = preference.Tags;
                Type = preference.Type;
            }
        }
    }

    [Serializable]
    internal class PreferenceLite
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
