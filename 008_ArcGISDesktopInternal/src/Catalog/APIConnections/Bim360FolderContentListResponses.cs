/*
 * Mapping classes for the attributes, links, relationships and warnings inside each record of a
 * list response, filled by Newtonsoft.Json when a FromJson call reads the response. Every member
 * is internal, so it binds only because of its JsonProperty attribute, which gives the JSON key
 * (mostly camelCase, PascalCase in Warning). Nested links such as DatumLinks.Next and
 * Relationships.Projects.Links.Related each end in a Link whose href is read into a Uri.
 */
using System;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    /// <summary>
    /// Both timestamps are nullable, so a missing or null time stays null, while an absent count or
    /// flag falls back to 0 or false.
    /// </summary>
    internal class Attributes
    {
        [JsonProperty("name")]
        internal string Name { get; set; }

        [JsonProperty("displayName")]
        internal string DisplayName { get; set; }

        [JsonProperty("createTime")]
        internal DateTimeOffset? CreateTime { get; set; }

        [JsonProperty("createUserId")]
        internal string CreateUserId { get; set; }

        [JsonProperty("createUserName")]
        internal string CreateUserName { get; set; }

        [JsonProperty("lastModifiedTime")]
        internal DateTimeOffset? LastModifiedTime { get; set; }

        [JsonProperty("lastModifiedUserId")]
        internal string LastModifiedUserId { get; set; }

        [JsonProperty("lastModifiedUserName")]
        internal string LastModifiedUserName { get; set; }

        [JsonProperty("objectCount")]
        internal long ObjectCount { get; set; }

        [JsonProperty("hidden")]
        internal bool Hidden { get; set; }

        [JsonProperty("extension")]
        internal Extension Extension { get; set; }

        [JsonProperty("region")]
        internal string Region { get; set; }
    }

    internal class Extension
    {
        [JsonProperty("type")]
        internal string Type { get; set; }

        [JsonProperty("version")]
        internal string Version { get; set; }

        [JsonProperty("schema")]
        internal Link Schema { get; set; }

        [JsonProperty("data")]
        internal Data Data { get; set; }
    }

    /// <summary>
    /// Has no members, so whatever the extension's data object holds is dropped while reading,
    /// since the shared settings leave missing-member handling at its default.
    /// </summary>
    internal class Data
    {
    }

    internal class Link
    {
        [JsonProperty("href")]
        internal Uri Href { get; set; }
    }

    /// <summary>
    /// Paging and navigation links of a response or a record; Next feeds
    /// Bim360ListResponse.GetNextLink and Self feeds Datum.GetSelfLink.
    /// </summary>
    internal class DatumLinks
    {
        [JsonProperty("self")]
        internal Link Self { get; set; }

        [JsonProperty("first")]
        internal Link First { get; set; }

        [JsonProperty("prev")]
        internal Link Prev { get; set; }

        [JsonProperty("next")]
        internal Link Next { get; set; }

        [JsonProperty("webView")]
        internal Link WebView { get; set; }
    }

    internal class Relationships
    {
        [JsonProperty("projects")]
        internal Projects Projects { get; set; }
    }

    internal class Projects
    {
        [JsonProperty("links")]
        internal ProjectsLinks Links { get; set; }
    }

    internal class ProjectsLinks
    {
        [JsonProperty("related")]
        internal Link Related { get; set; }
    }

    internal class Jsonapi
    {
        [JsonProperty("version")]
        internal string Version { get; set; }
    }

    /// <summary>
    /// Keys here are PascalCase apart from meta; HttpStatusCode arrives as a string that
    /// ParseStringConverter turns into a long, while Id, AboutLink, Source and Meta take any JSON
    /// value as object.
    /// </summary>
    internal class Warning
    {
        [JsonProperty("Id")]
        internal object Id { get; set; }

        [JsonProperty("HttpStatusCode")]
        [JsonConverter(typeof(ParseStringConverter))]
        internal long HttpStatusCode { get; set; }

        [JsonProperty("ErrorCode")]
        internal string ErrorCode { get; set; }

        [JsonProperty("Title")]
        internal string Title { get; set; }

        [JsonProperty("Detail")]
        internal string Detail { get; set; }

        [JsonProperty("AboutLink")]
        internal object AboutLink { get; set; }

        [JsonProperty("Source")]
        internal object[] Source { get; set; }

        [JsonProperty("meta")]
        internal object[] Meta { get; set; }
    }
}
