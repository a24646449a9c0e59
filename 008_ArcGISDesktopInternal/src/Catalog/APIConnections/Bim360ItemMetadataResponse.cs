/*
 * Models the item metadata response of the Forge data API and reads details from its first
 * included record. Each getter returns a fallback when that record is missing: null for URLs and
 * version, false for the composite flag, an empty string for the source file,
 * DateTimeOffset.MinValue for the modified time, and true for GetDeleted.
 */
using System;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal class Bim360ItemMetadataResponse
    {
        [JsonProperty("jsonapi")]
        internal Jsonapi Jsonapi { get; set; }

        [JsonProperty("links")]
        internal DataLinks Links { get; set; }

        [JsonProperty("data")]
        internal Bim360ItemMetadata Data { get; set; }
     
        [JsonProperty("included")]
        internal Included[] Included { get; set; }

        internal string GetThumbnailUrl()
        {
            if (Included == null || Included.Length == 0)
            {
                return null;
            }

            // Only the first included entry is read; any further entries are ignored.
            return Included[0]?.Relationships?.Thumbnails?.Meta?.Link?.Href?.AbsoluteUri;
        }

        internal string GetStorageLocation()
        {
            if(Included == null || Included.Length == 0)
            {
                return null;
            }

            return Included[0]?.Relationships?.Storage?.Meta?.Link?.Href?.AbsoluteUri;            
        }

        internal bool GetIsCompositeDesign()
        {
            if (Included == null || Included.Length == 0)
            {
                return false;
            }

            return Included[0]?.Attributes?.Extension?.Data?.IsCompositeDesign ?? false;
        }

        internal string GetSourceFile()
        {
            if (Included == null || Included.Length == 0)
            {
                return string.Empty;
            }

            return Included[0]?.Attributes?.Extension?.Data?.SourceFileName ?? string.Empty;
        }

        internal string GetVersion()
        {
            if (Included == null || Included.Length == 0)
            {
                return null;
            }

            var inc = Included[0];
            if (inc.Attributes == null)
            {
                return null;
            }

            // The version number is returned as text; for example, version 3 gives "3".
            return inc.Attributes.VersionNumber.ToString();
        }

        internal DateTimeOffset GetLastModifiedTime()
        {
            if (Included == null || Included.Length == 0)
            {
                return DateTimeOffset.MinValue;
            }

            return Included[0]?.Attributes?.LastModifiedTime ?? DateTimeOffset.MinValue;
        }

        /// <summary>
        /// Also reports a deletion when there is no included record or the record has no
        /// attributes, so incomplete metadata counts as deleted.
        /// </summary>
        internal bool GetDeleted()
        {
            if (Included == null || Included.Length == 0)
            {
                return true;
            }

            var inc = Included[0];
            if (inc.Attributes == null)
            {
                return true;
            }

            string type = inc.Attributes?.Extension?.Type;
            // Otherwise the item counts as deleted only when its extension type equals the
            // deleted-version type name.
            return !string.IsNullOrWhiteSpace(type) && type == "versions:autodesk.core:Deleted";
        }

        internal static Bim360ItemMetadataResponse FromJson(string json)
        {
            // Uses the shared Forge serializer settings; malformed JSON makes Newtonsoft throw.
            return JsonConvert.DeserializeObject<Bim360ItemMetadataResponse>(json, ForgeJsonConverter.Settings);
        }
    }

    internal class Bim360ItemMetadata
    {
        [JsonProperty("type")]
        internal string Type { get; set; }

        [JsonProperty("id")]
        internal string Id { get; set; }

        [JsonProperty("attributes")]
        internal DataAttributes Attributes { get; set; }

        [JsonProperty("links")]
        internal DataLinks Links { get; set; }

        [JsonProperty("relationships")]
        internal DataRelationships Relationships { get; set; }        
    }
}
