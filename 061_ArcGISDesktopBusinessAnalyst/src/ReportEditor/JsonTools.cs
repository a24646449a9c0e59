/*
 * Defines plain data classes for Newtonsoft.Json, whose public property and field names are the
 * JSON keys. They cover report templates, data collections with their variables and metadata, and
 * a data-version configuration. Static helpers wrap JsonConvert. Callers bind JSON text to these
 * classes with Deserialize<T>, which returns default(T) instead of throwing on bad input.
 * Serialize or SerializeIgnoreNullValues turns objects back into text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
    internal class ReportTemplateJSON
    {
        public class Metadata
        {
            // item metadata
            public string name { get; set; }
            
            public string title { get; set; }
            
            public string type { get; set; }
            
            public string boundaryVintage { get; set; }
            
            public string boundaryVintageDescription { get; set; }
            
            public string dataVintage { get; set; }
            
            public string dataVintageDescription { get; set; }
            
            public string coverage { get; set; }
            
            public string description { get; set; }
            
            public string shortDescription { get; set; }
            
            public string longDescription { get; set; }
            
            public string author { get; set; }
            
            public string[] categories { get; set; }
            
            public string dataset { get; set; }
            
            public string hierarchy { get; set; }
            
            public string countries { get; set; }
            
            public string creationDate { get; set; }
            
            public string lastRevisionDate { get; set; }
            
            public string keywords { get; set; }
        }

        public string reportID { get; set; }

        public Metadata metadata { get; set; }

        public string[] headers { get; set; }

        public string[] formats { get; set; }

    }

    /// <summary>
    /// A key absent from the JSON leaves messages as an empty array, so callers can iterate it
    /// without a null check. reports has no initializer and stays null when its key is missing.
    /// </summary>
    internal class ReportTemplatesJSON
    {
        // message
        public string[] messages = new string[0];
        public ReportTemplateJSON[] reports;
    }

    internal class DataCollectionDataJSON
    {
        internal class FilteringTagJson
        {
            public string id { get; set; }

            public string name { get; set; }

            public string value { get; set; }
        }
        public string alias { get; set; }

        public string definition { get; set; }

        public string derivative { get; set; }

        public string description { get; set; }

        public string fieldCategory { get; set; }

        public FilteringTagJson[] filteringTags { get; set; }

        public bool hideInDataBrowser { get; set; }

        public string id { get; set; }

        public string averageBase { get; set; }

        public string averageBaseAlias { get; set; }

        public string percentBase { get; set; }

        public string percentBaseAlias { get; set; }

        /// <summary>
        /// popularity and precision are non-nullable ints, so a missing key reads as 0 and
        /// SerializeIgnoreNullValues still writes them.
        /// </summary>
        public int popularity { get; set; }

        public int precision { get; set; }

        public string type { get; set; }

        public string units { get; set; }

        public string variableType { get; set; }

        public string vintage { get; set; }

        public double similarity { get; set; }

        public string marginOfError { get; set; }

        public bool newAndNotable { get; set; }

        /// <summary>
        /// Starts as NaN, so an object whose JSON lacked indexBase can be told apart from one
        /// carrying 0. Detect it with double.IsNaN, not ==, because NaN never equals itself.
        /// </summary>
        public double indexBase { get; set; } = double.NaN;
    }

    internal class DataCollectionMetadataJSON
    {

        internal class CategoryJson
        {
            public string alias;
            public string description;
            public string displayOrder;
            public string id;
            public string name;

        }

        internal class FilterJson
        {
            public string aliasname;
            public string enumValues;
            public string id;
            public string name;
            public string type;
            /// <summary>
            /// Both bounds read as 0 when their keys are missing, so a filter without a range binds
            /// as 0 to 0.
            /// </summary>
            public int rangeMax;
            public int rangeMin;
        }

        public string id { get; set; }

        public string name { get; set; }

        public string title { get; set; }

        public string shortDescription { get; set; }

        public string longDescription { get; set; }

        public CategoryJson[] categories { get; set; }

        public FilterJson[] filters { get; set; }

        public string countries { get; set; }

        public string datasets { get; set; }

        public string hierarchies { get; set; }
    }

    internal class StandardDataCollectionJSON
    {
        public DataCollectionDataJSON[] data;

        public DataCollectionMetadataJSON metadata;

        public string dataCollectionID;
    }

    internal class StandardDataCollectionsJSON
    {
        public StandardDataCollectionJSON[] DataCollections;
    }

    internal class DataVersionConfigJSON
    {
        internal class DataItemJSON
        {
            public string id { get; set; }
            public string previous { get; set; }
            public string current { get; set; }
        }

        public string version { get; set; }
        public DataItemJSON[] data { get; set; }
        /// <summary>
        /// JSON that omits skipDialog yields true, whereas a bool without this initializer would
        /// yield false.
        /// </summary>
        public bool skipDialog { get; set; } = true;

    }

    internal static class JsonTools
    {
        /// <summary>
        /// Omits every member whose value is null, but value-type members such as bool, int and
        /// double are still written. For example, a ReportTemplateJSON with null metadata
        /// serializes with no metadata key.
        /// </summary>
        public static string SerializeIgnoreNullValues(object input)
        {
            return JsonConvert.SerializeObject(input, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });
        }

        public static string Serialize(object input)
        {
            return JsonConvert.SerializeObject(input, new JsonSerializerSettings());
        }

        /// <summary>
        /// Returns an untyped result (JObject, JArray or a primitive value), and unlike
        /// Deserialize&lt;T&gt; it lets parse errors propagate to the caller.
        /// </summary>
        public static object DeserializeObject(string inString)
        {
            return JsonConvert.DeserializeObject(inString, new JsonSerializerSettings());
        }

        /// <summary>
        /// Any exception from parsing or binding is swallowed and default(T) returned, which is
        /// null for reference types, so callers must null-check rather than catch.
        /// </summary>
        public static T Deserialize<T>(string inString)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(inString, new JsonSerializerSettings());
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Nested objects and arrays come back as JObject and JArray values, not as nested
        /// dictionaries; malformed text yields null through Deserialize&lt;T&gt;.
        /// </summary>
        public static Dictionary<string, object> DeserializeJsonObject(string inString)
        {
            return Deserialize<Dictionary<string, object>>(inString);
        }
    }
}
