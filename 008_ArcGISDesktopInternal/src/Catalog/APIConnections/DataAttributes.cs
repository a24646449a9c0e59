/*
 * Mapping classes for a richer record shape than Datum: item attributes with reserved state and
 * source file name, relationships to tip, versions, parent and refs, and included records with
 * version number, size, file type and processing states. Newtonsoft.Json fills them by
 * JsonProperty name, and the internal members bind only because of those attributes. Several
 * classes are reused for differently named keys, so a change to Parent, Versions or Derivatives
 * alters every place that uses it.
 */
using System;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    /// <summary>
    /// Unlike Attributes, both timestamps are non-nullable DateTimeOffset: an absent key leaves
    /// default(DateTimeOffset), and an explicit null makes IsoDateTimeConverter throw.
    /// </summary>
    internal class DataAttributes
    {
        [JsonProperty("displayName")]
        internal string DisplayName { get; set; }

        [JsonProperty("createTime")]
        internal DateTimeOffset CreateTime { get; set; }

        [JsonProperty("createUserId")]
        internal string CreateUserId { get; set; }

        [JsonProperty("createUserName")]
        internal string CreateUserName { get; set; }

        [JsonProperty("lastModifiedTime")]
        internal DateTimeOffset LastModifiedTime { get; set; }

        [JsonProperty("lastModifiedUserId")]
        internal string LastModifiedUserId { get; set; }

        [JsonProperty("lastModifiedUserName")]
        internal string LastModifiedUserName { get; set; }

        [JsonProperty("hidden")]
        internal bool Hidden { get; set; }

        [JsonProperty("reserved")]
        internal bool Reserved { get; set; }

        [JsonProperty("extension")]
        internal PurpleExtension Extension { get; set; }
    }

    /// <summary>
    /// Same layout as Extension, but here data carries the source file name instead of being
    /// discarded.
    /// </summary>
    internal class PurpleExtension
    {
        [JsonProperty("type")]
        internal string Type { get; set; }

        [JsonProperty("version")]
        internal string Version { get; set; }

        [JsonProperty("schema")]
        internal Link Schema { get; set; }

        [JsonProperty("data")]
        internal PurpleData Data { get; set; }
    }

    internal class PurpleData
    {
        [JsonProperty("sourceFileName")]
        internal string SourceFileName { get; set; }
    }

    internal class DataLinks
    {
        [JsonProperty("self")]
        internal Link Self { get; set; }
    }

    /// <summary>
    /// Tip and Parent share the Parent type, each a type-and-id pointer plus a related link, while
    /// Versions carries only a related link.
    /// </summary>
    internal class DataRelationships
    {
        [JsonProperty("tip")]
        internal Parent Tip { get; set; }

        [JsonProperty("versions")]
        internal Versions Versions { get; set; }

        [JsonProperty("parent")]
        internal Parent Parent { get; set; }

        [JsonProperty("refs")]
        internal Refs Refs { get; set; }

        [JsonProperty("links")]
        internal RelationshipsLinks Links { get; set; }
    }

    /// <summary>
    /// The JSON nests a links key inside links, so the self href sits at
    /// relationships.links.links.self.href; renaming either JsonProperty breaks that path.
    /// </summary>
    internal class RelationshipsLinks
    {
        [JsonProperty("links")]
        internal DataLinks Links { get; set; }
    }

    internal class Parent
    {
        [JsonProperty("data")]
        internal ParentData Data { get; set; }

        [JsonProperty("links")]
        internal ParentLinks Links { get; set; }
    }

    /// <summary>
    /// Type and id together identify the referenced resource and are kept as raw strings.
    /// </summary>
    internal class ParentData
    {
        [JsonProperty("type")]
        internal string Type { get; set; }

        [JsonProperty("id")]
        internal string Id { get; set; }
    }

    internal class ParentLinks
    {
        [JsonProperty("related")]
        internal Link Related { get; set; }
    }

    internal class Refs
    {
        [JsonProperty("links")]
        internal RefsLinks Links { get; set; }
    }

    internal class RefsLinks
    {
        [JsonProperty("self")]
        internal Link Self { get; set; }

        [JsonProperty("related")]
        internal Link Related { get; set; }
    }

    /// <summary>
    /// Wraps ParentLinks and is reused for IncludedRelationships.DownloadFormats, so both expose
    /// only a related link.
    /// </summary>
    internal class Versions
    {
        [JsonProperty("links")]
        internal ParentLinks Links { get; set; }
    }

    /// <summary>
    /// One entry of an included array, following the same type, id, links and relationships pattern
    /// as a data record but with version-level attributes.
    /// </summary>
    internal class Included
    {
        [JsonProperty("type")]
        internal string Type { get; set; }

        [JsonProperty("id")]
        internal string Id { get; set; }

        [JsonProperty("attributes")]
        internal IncludedAttributes Attributes { get; set; }

        [JsonProperty("links")]
        internal DataLinks Links { get; set; }

        [JsonProperty("relationships")]
        internal IncludedRelationships Relationships { get; set; }
    }

    /// <summary>
    /// Adds version number, storage size and file type to the item fields; the timestamps are
    /// non-nullable, as in DataAttributes.
    /// </summary>
    internal class IncludedAttributes
    {
        [JsonProperty("name")]
        internal string Name { get; set; }

        [JsonProperty("displayName")]
        internal string DisplayName { get; set; }

        [JsonProperty("createTime")]
        internal DateTimeOffset CreateTime { get; set; }

        [JsonProperty("createUserId")]
        internal string CreateUserId { get; set; }

        [JsonProperty("createUserName")]
        internal string CreateUserName { get; set; }

        [JsonProperty("lastModifiedTime")]
        internal DateTimeOffset LastModifiedTime { get; set; }

        [JsonProperty("lastModifiedUserId")]
        internal string LastModifiedUserId { get; set; }

        [JsonProperty("lastModifiedUserName")]
        internal string LastModifiedUserName { get; set; }

        [JsonProperty("versionNumber")]
        internal long VersionNumber { get; set; }

        [JsonProperty("storageSize")]
        internal long StorageSize { get; set; }

        [JsonProperty("fileType")]
        internal string FileType { get; set; }

        [JsonProperty("extension")]
        internal FluffyExtension Extension { get; set; }
    }

    internal class FluffyExtension
    {
        [JsonProperty("type")]
        internal string Type { get; set; }

        [JsonProperty("version")]
        internal string Version { get; set; }

        [JsonProperty("schema")]
        internal Link Schema { get; set; }

        [JsonProperty("data")]
        internal FluffyData Data { get; set; }
    }

    /// <summary>
    /// The four state fields stay raw strings. RevisionDisplayLabel arrives as a string and goes
    /// through ParseStringConverter, so "3" becomes 3, while a non-numeric label throws and fails
    /// the whole read.
    /// </summary>
    internal class FluffyData
    {
        [JsonProperty("processState")]
        internal string ProcessState { get; set; }

        [JsonProperty("extractionState")]
        internal string ExtractionState { get; set; }

        [JsonProperty("splittingState")]
        internal string SplittingState { get; set; }

        [JsonProperty("reviewState")]
        internal string ReviewState { get; set; }

        [JsonProperty("isCompositeDesign")]
        internal bool IsCompositeDesign { get; set; }

        [JsonProperty("revisionDisplayLabel")]
        [JsonConverter(typeof(ParseStringConverter))]
        internal long RevisionDisplayLabel { get; set; }

        [JsonProperty("sourceFileName")]
        internal string SourceFileName { get; set; }
    }

    /// <summary>
    /// Derivatives, thumbnails and storage all map to Derivatives, and download formats map to
    /// Versions, so they share those shapes.
    /// </summary>
    internal class IncludedRelationships
    {
        [JsonProperty("item")]
        internal Parent Item { get; set; }

        [JsonProperty("links")]
        internal RelationshipsLinks Links { get; set; }

        [JsonProperty("refs")]
        internal Refs Refs { get; set; }

        [JsonProperty("downloadFormats")]
        internal Versions DownloadFormats { get; set; }

        [JsonProperty("derivatives")]
        internal Derivatives Derivatives { get; set; }

        [JsonProperty("thumbnails")]
        internal Derivatives Thumbnails { get; set; }

        [JsonProperty("storage")]
        internal Derivatives Storage { get; set; }
    }

    /// <summary>
    /// A type-and-id pointer with meta, whose Link and Warnings carry any extra link and warnings
    /// for that relationship.
    /// </summary>
    internal class Derivatives
    {
        [JsonProperty("data")]
        internal ParentData Data { get; set; }

        [JsonProperty("meta")]
        internal Meta Meta { get; set; }
    }

    /// <summary>
    /// Also serves as the top-level meta of Bim360ListResponse; Warnings stays null when the key is
    /// absent.
    /// </summary>
    internal class Meta
    {
        [JsonProperty("link")]
        internal Link Link { get; set; }

        [JsonProperty("warnings")]
        internal Warning[] Warnings { get; set; }
    }
}
