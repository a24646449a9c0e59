/*
 * Base for the preference models: it takes either a stored preference or a JSON string with a
 * description and object id. It keeps the raw JSON and exposes it parsed as JSONObj for the
 * derived classes' loaders. GetPreferenceType maps the type names found in JSON, with several
 * alternative names per type, to PreferenceType values. AddArrayToCollection copies a JSON array
 * of strings into a list.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.Models.PreferenceModels
{
    internal class PreferenceModel
    {
        #region Constuctors
        /// <summary>
        /// With no preference, the object id is -1 and the strings are empty. A blank JSON string
        /// gives an empty JObject, so derived loaders never get a null JSONObj from this
        /// constructor, while invalid JSON makes JObject.Parse throw here.
        /// </summary>
        public PreferenceModel(Preference preference)
        {
            TagsCollection = new List<string>();
            if (preference != null)
            {
                _ObjectID = preference.ObjectID;
                _Name = preference.Name;
                _Description = preference.Description;
                _JSON = preference.JSON;
                _Type = preference.Type;
            }
            else
            {
                _ObjectID = -1;
                _Name = string.Empty;
                _Description = string.Empty;
                _JSON = string.Empty;
            }

            JSONObj = string.IsNullOrWhiteSpace(_JSON) ? new JObject() : JObject.Parse(_JSON);
        }

        public PreferenceModel(string json, string description, int oid)
        {
            // Any exception from parsing, reading or the type lookup is caught and ignored, and
            // the steps after the failing one are skipped. With invalid JSON, JSONObj stays null
            // and the name, tags, version, id, description and type keep their defaults.
            try
            {
                TagsCollection = new List<string>();
                _JSON = json;

                JSONObj = JObject.Parse(json);

                _Name = JSONObj.Value<string>("name");
                AddArrayToCollection(JSONObj, "tags", TagsCollection);
                // Tags are joined with semicolons; for example, ["a","b"] becomes "a;b".
                _Tags = string.Join(";", TagsCollection.ToArray());
                _Version = JSONObj.Value<int>("version");

                _ObjectID = oid;
                _Description = description;
                string t = JSONObj.Value<string>("type");
                _Type = GetPreferenceType(t);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Several names map to each of four types, so "GenerateAirspaceArea" and "AirspaceArea"
        /// both give PreferenceType.AirspaceArea. Any other string goes to Enum.Parse, which is
        /// case-sensitive and throws for null or for a name that is not a PreferenceType member.
        /// </summary>
        public static PreferenceType GetPreferenceType(string typeString)
        {
            switch (typeString)
            {
                case "GenerateAirspaceLines":
                case "AirspaceLines":
                    return PreferenceType.AirspaceLines;
                case "GenerateAirspaceAreas":
                case "GenerateAirspaceArea":
                case "AirspaceArea":
                    return PreferenceType.AirspaceArea;
                case "ReportChartChanges":
                case "ChangeReporter":
                    return PreferenceType.ChangeReporter;
                case "ProcessATSRoutes":
                case "ProcessRoute":
                    return PreferenceType.ProcessRoute;
                default:
                    return (PreferenceType)Enum.Parse(typeof(PreferenceType), typeString);
            }
        }

        #endregion

        #region Properties

        public int _ObjectID { get; set; }

        public string _Name { get; set; }

        public string _Description { get; set; }

        public string _JSON { get; set; }

        public string _Tags { get; set; }

        public List<string> TagsCollection { get; set; }

        public PreferenceType _Type { get; set; }

        public int _Version { get; set; }

        public JObject JSONObj { get; private set; }

        #endregion

        /// <summary>
        /// The key must hold an array; a missing key gives a null array and the foreach throws.
        /// With a null list the elements are walked but nothing is stored. Each element is added
        /// through ToString, which for a string value gives the bare text.
        /// </summary>
        internal void AddArrayToCollection(JObject jObject, string key, List<string> ipListString = null)
        {
            JArray j = jObject.Value<JArray>(key);
            foreach (JToken token in j)
            {
                if (ipListString != null)
                    ipListString.Add(token.ToString());
            }
        }
    }
}
