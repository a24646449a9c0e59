/*
 * Plain data holders for the JSON bodies the API sends and receives, read and written through
 * ApiClient's serializer settings. Property names go out in camelCase and null members are
 * omitted, so nullable members are sent only when set, while plain ints, longs, bools, dates and
 * enums are always written. On reading, a missing key leaves the default: null, 0, false,
 * DateTime.MinValue or an enum's first member. Enums marked with StringEnumConverter travel as
 * their member names. Constructors set just the values a request body needs; member-less classes
 * keep nothing of what they read.
 */
using System;
using System.Collections.Generic;

// The request and response bodies of the workflow server's API: the members that the program reads or sets.
namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// Only the "commentId" key of the body is kept; other keys are dropped on reading.
    /// </summary>
    internal class AddJobCommentResponse
    {
        public string CommentId { get; set; }
    }

    /// <summary>
    /// No members: an instance read from a response holds none of its values, and one written out
    /// serializes as {}.
    /// </summary>
    internal class ArcadeExpressionResult
    {
    }

    /// <summary>
    /// Reading into it only checks that the body parses as JSON; nothing is kept.
    /// </summary>
    internal class CreateAutomationsResponse
    {
    }

    /// <summary>
    /// Sent as a request body it always serializes to {}.
    /// </summary>
    internal class CreateJobOverrides
    {
    }

    internal class CreateJobTemplateResponse
    {
    }

    internal class CreateSavedSearchResponse
    {
    }

    internal class CreateTemplateResponse
    {
    }

    internal class DiagramDescriptions
    {
    }

    internal class EsriWorkflowModelsArcadeArcadeExpression
    {
    }

    internal class EsriWorkflowModelsDaDataStoreSettingValue
    {
    }

    internal class EsriWorkflowModelsDaDataStoreSettings
    {
    }

    internal class EsriWorkflowModelsPortalUserDescription
    {
        /// <summary>
        /// Each string member is omitted on write when null and left null when its key is missing.
        /// </summary>
        public string Username { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Thumbnail { get; set; }
        /// <summary>
        /// A plain bool: a body without "isAssignable" reads as false, and a written instance
        /// always includes it.
        /// </summary>
        public bool IsAssignable { get; set; }
    }

    internal class EsriWorkflowModelsRestActiveVersion
    {
        /// <summary>
        /// Every member is a string, so a written instance contains only the members that are set.
        /// </summary>
        public string Name { get; set; }
        public string Url { get; set; }
        public string LayerItemId { get; set; }
        public string VersionId { get; set; }
        public string PrivateUrl { get; set; }
        public string ReplicaId { get; set; }
        public string ReplicaLocation { get; set; }
        public string ReplicaName { get; set; }
    }

    internal class EsriWorkflowModelsRestAssignmentBody
    {
        /// <summary>
        /// Both values are required here; AssignedType is not nullable, so it is always written.
        /// </summary>
        public EsriWorkflowModelsRestAssignmentBody(string assignedTo, EsriWorkflowModelsRestAssignedType assignedType)
        {
            AssignedTo = assignedTo;
            AssignedType = assignedType;
        }

        public string AssignedTo { get; set; }
        public EsriWorkflowModelsRestAssignedType AssignedType { get; set; }
    }

    internal class EsriWorkflowModelsRestAutomationDetails
    {
    }

    internal class EsriWorkflowModelsRestAutomationRequestBody
    {
    }

    internal class EsriWorkflowModelsRestCreateItemResponse
    {
    }

    internal class EsriWorkflowModelsRestCreateJobsResponse
    {
        /// <summary>
        /// Null when the body has no "jobIds" key.
        /// </summary>
        public List<string> JobIds { get; set; }
        /// <summary>
        /// Nullable, so a missing key stays null and can be told apart from false.
        /// </summary>
        public bool? AutoExecuted { get; set; }
    }

    internal class EsriWorkflowModelsRestCreateWorkflowItemParameters
    {
    }

    internal class EsriWorkflowModelsRestCurrentStep
    {
        public string StepId { get; set; }
        public string StepName { get; set; }
        public string AssignedTo { get; set; }
        /// <summary>
        /// The nullable members stay null when the server omits their keys, instead of reading as
        /// the first enum member, false or DateTime.MinValue.
        /// </summary>
        public EsriWorkflowModelsRestAssignedType? AssignedType { get; set; }
        public bool? ManualHold { get; set; }
        public DateTime? HoldScheduledRelease { get; set; }
    }

    internal class EsriWorkflowModelsRestDiagramDiagram
    {
        public string DiagramId { get; set; }
        public string DiagramName { get; set; }
        /// <summary>
        /// A long that is always written; a missing key reads as 0.
        /// </summary>
        public long DiagramVersion { get; set; }
        /// <summary>
        /// Steps and Annotations are null, not empty, when their keys are absent.
        /// </summary>
        public List<EsriWorkflowModelsRestDiagramStep> Steps { get; set; }
        public List<EsriWorkflowModelsRestDiagramAnnotation> Annotations { get; set; }
    }

    internal class EsriWorkflowModelsRestDiagramStep
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string StepTemplateId { get; set; }
        /// <summary>
        /// Shape is an int, so it travels as a JSON number.
        /// </summary>
        public int Shape { get; set; }
        public EsriWorkflowModelsRestDiagramStepAction Action { get; set; }
        public string Color { get; set; }
        public string OutlineColor { get; set; }
        public string LabelColor { get; set; }
        public string Position { get; set; }
        public List<EsriWorkflowModelsRestDiagramStepPath> Paths { get; set; }
    }

    internal class EsriWorkflowModelsRestDiagramStepAction
    {
        public string ActionType { get; set; }
        /// <summary>
        /// Typed object: a JSON object or array here reads as a JObject or JArray and a scalar as
        /// its plain value, so readers must check the runtime type.
        /// </summary>
        public object Args { get; set; }
    }

    internal class EsriWorkflowModelsRestDiagramStepPath
    {
        public string NextStep { get; set; }
        public string Label { get; set; }
        public string AssignedTo { get; set; }
        /// <summary>
        /// Not nullable, unlike CurrentStep's AssignedType, so it is always written and a missing
        /// key reads as the enum's default.
        /// </summary>
        public EsriWorkflowModelsRestAssignedType AssignedType { get; set; }
        public string LineColor { get; set; }
        public string LabelColor { get; set; }
        public List<EsriWorkflowModelsRestDiagramPoint> Points { get; set; }
    }

    internal class EsriWorkflowModelsRestDiagramPoint
    {
        /// <summary>
        /// X and Y are ints and are always written; missing keys read as 0.
        /// </summary>
        public int X { get; set; }
        public int Y { get; set; }
    }

    internal class EsriWorkflowModelsRestDiagramAnnotation
    {
        public string Text { get; set; }
        public string Color { get; set; }
        public string OutlineColor { get; set; }
        public string LabelColor { get; set; }
        public string Position { get; set; }
    }

    internal class EsriWorkflowModelsRestDiagramUpgradedDiagramResponse
    {
    }

    internal class EsriWorkflowModelsRestDiagramWorkflowDiagram
    {
    }

    internal class EsriWorkflowModelsRestExportSettings
    {
    }

    internal class EsriWorkflowModelsRestExtendedPropertyDefinition
    {
        public string PropertyName { get; set; }
        public string PropertyAlias { get; set; }
        /// <summary>
        /// PropertyOrder and FieldLength are longs that read as 0 when absent.
        /// </summary>
        public long PropertyOrder { get; set; }
        public EsriWorkflowModelsRestDataType DataType { get; set; }
        /// <summary>
        /// Typed object, so its runtime type follows the JSON value: text, number, bool or a
        /// JObject.
        /// </summary>
        public object DefaultValue { get; set; }
        public long FieldLength { get; set; }
        /// <summary>
        /// Required, Editable and Visible are plain bools: absent keys read as false and all three
        /// are always written.
        /// </summary>
        public bool Required { get; set; }
        public bool Editable { get; set; }
        public bool Visible { get; set; }
        public EsriWorkflowModelsRestExtendedPropertyDomain Domain { get; set; }
    }

    internal class EsriWorkflowModelsRestExtendedPropertyDomain
    {
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum TypeEnum { CodedValue, Range }

        /// <summary>
        /// Not nullable, so a missing "type" reads as CodedValue, the first member.
        /// </summary>
        public TypeEnum Type { get; set; }
        public List<EsriWorkflowModelsRestCodedValue> CodedValues { get; set; }
    }

    internal class EsriWorkflowModelsRestCodedValue
    {
        public string Name { get; set; }
        public string Code { get; set; }
    }

    internal class EsriWorkflowModelsRestExtendedPropertyTableDefinition
    {
        public string TableName { get; set; }
        public string TableAlias { get; set; }
        /// <summary>
        /// An int that is always written; a missing key reads as 0.
        /// </summary>
        public int TableOrder { get; set; }
        public EsriWorkflowModelsRestRelationshipType RelationshipType { get; set; }
        public EsriWorkflowModelsRestFeatureServiceProperties FeatureServiceProperties { get; set; }
        public List<EsriWorkflowModelsRestExtendedPropertyDefinition> ExtendedPropertyDefinitions { get; set; }
    }

    internal class EsriWorkflowModelsRestFeatureServiceProperties
    {
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum PortalTypeEnum { Current, ArcGISOnline, Other }

        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum ItemTypeEnum { Other, SurveyForm }

        public string ItemId { get; set; }
        /// <summary>
        /// ItemType and PortalType are nullable: unset values are left out of the JSON and missing
        /// keys stay null.
        /// </summary>
        public ItemTypeEnum? ItemType { get; set; }
        public string LayerId { get; set; }
        public PortalTypeEnum? PortalType { get; set; }
        public string PortalUrl { get; set; }
        public string FeatureServiceUniqueId { get; set; }
        /// <summary>
        /// Nullable, so a missing "secure" stays null rather than false.
        /// </summary>
        public bool? Secure { get; set; }
    }

    internal class EsriWorkflowModelsRestGetLogsResponse
    {
    }

    internal class EsriWorkflowModelsRestGroupRoleMembership
    {
    }

    internal class EsriWorkflowModelsRestGroupRoleMembershipChanges
    {
    }

    internal class EsriWorkflowModelsRestHold
    {
        public string JobId { get; set; }
        public string StepId { get; set; }
        public string HoldId { get; set; }
        public string SetBy { get; set; }
        /// <summary>
        /// Not nullable, so a body without "setDate" reads as DateTime.MinValue.
        /// </summary>
        public DateTime SetDate { get; set; }
        /// <summary>
        /// ScheduledRelease and ReleasedDate are nullable and stay null when absent.
        /// </summary>
        public DateTime? ScheduledRelease { get; set; }
        public string ReleasedBy { get; set; }
        public DateTime? ReleasedDate { get; set; }
        public string DependentJobId { get; set; }
        public string DependentStepId { get; set; }
    }

    internal class EsriWorkflowModelsRestJobActionBody
    {
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum TypeEnum { Run, Finish, Stop, RefreshStatus, SetCurrentStep }

        /// <summary>
        /// stepIds defaults to null and is then omitted, so new(TypeEnum.Run) writes
        /// {"type":"Run"}.
        /// </summary>
        public EsriWorkflowModelsRestJobActionBody(TypeEnum type, List<string> stepIds = null)
        {
            Type = type;
            StepIds = stepIds;
        }

        public TypeEnum Type { get; set; }
        public List<string> StepIds { get; set; }
    }

    internal class EsriWorkflowModelsRestJobActionResponse
    {
        /// <summary>
        /// A plain bool, so a body without "success" reads as false.
        /// </summary>
        public bool Success { get; set; }
    }

    internal class EsriWorkflowModelsRestJobAttachmentLinkedBody
    {
        /// <summary>
        /// Both values are stored as passed; a null stepId is left out of the JSON.
        /// </summary>
        public EsriWorkflowModelsRestJobAttachmentLinkedBody(List<EsriWorkflowModelsRestJobAttachmentLinked> attachments, string stepId)
        {
            Attachments = attachments;
            StepId = stepId;
        }

        public List<EsriWorkflowModelsRestJobAttachmentLinked> Attachments { get; set; }
        public string StepId { get; set; }
    }

    /// <summary>An attachment that links to a url, under its name and folder.</summary>
    internal class EsriWorkflowModelsRestJobAttachmentLinked
    {
        /// <summary>
        /// All three strings are stored as passed, and any null one is omitted when written.
        /// </summary>
        public EsriWorkflowModelsRestJobAttachmentLinked(string url, string alias, string folder)
        {
            Url = url;
            Alias = alias;
            Folder = folder;
        }

        public string Url { get; set; }
        public string Alias { get; set; }
        public string Folder { get; set; }
    }

    internal class EsriWorkflowModelsRestJobAttachmentLinkedResult
    {
        public string AttachmentId { get; set; }
        public string Url { get; set; }
    }

    internal class EsriWorkflowModelsRestJobExtendedPropertyTable
    {
        public string TableName { get; set; }
        public EsriWorkflowModelsRestFeatureServiceProperties FeatureServiceProperties { get; set; }
        /// <summary>
        /// Null when the body has no "properties" key.
        /// </summary>
        public List<EsriWorkflowModelsRestJobProperty> Properties { get; set; }
    }

    internal class EsriWorkflowModelsRestJobManageBody
    {
    }

    internal class EsriWorkflowModelsRestJobQuery
    {
        /// <summary>The program passes null for the third, sixth, seventh and tenth values; they are not sent.</summary>
        public EsriWorkflowModelsRestJobQuery(string q, string search, List<string> fields, object arg4, List<EsriWorkflowModelsRestSortField> sortFields,
            object arg6, object arg7, int? start, int? num, object arg10)
        {
            // Only q, search, fields, sortFields, start and num are kept; the other four arguments
            // are not stored, so nothing passed for them is sent.
            Q = q;
            Search = search;
            Fields = fields;
            SortFields = sortFields;
            Start = start;
            Num = num;
        }

        public string Q { get; set; }
        public string Search { get; set; }
        public List<string> Fields { get; set; }
        public List<EsriWorkflowModelsRestSortField> SortFields { get; set; }
        /// <summary>
        /// Start and Num are nullable and are sent only when set.
        /// </summary>
        public int? Start { get; set; }
        public int? Num { get; set; }
    }

    internal class EsriWorkflowModelsRestJobQueryResult
    {
        public string Q { get; set; }
        public List<EsriWorkflowModelsRestQueryResultFieldDefinition> Fields { get; set; }
        /// <summary>
        /// Each inner list holds one row's values as plain objects whose runtime types follow the
        /// JSON values.
        /// </summary>
        public List<List<object>> Results { get; set; }
        public int Start { get; set; }
        public int Num { get; set; }
        /// <summary>
        /// A plain int that reads as 0 when the key is absent.
        /// </summary>
        public int NextStart { get; set; }
    }

    /// <summary>A job's value of one extended property.</summary>
    internal class EsriWorkflowModelsRestJobProperty
    {
        public string PropertyName { get; set; }
        /// <summary>
        /// Typed object, so its runtime type follows the JSON: text, number, bool, null or a
        /// JObject or JArray.
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>One entry (record) of a job's related property table.</summary>
    internal class EsriWorkflowModelsRestRelatedPropertyEntry
    {
        public string Id { get; set; }
        /// <summary>
        /// Not nullable, so a missing "createdDate" reads as DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public List<EsriWorkflowModelsRestJobProperty> Properties { get; set; }
    }

    internal class EsriWorkflowModelsRestJobRelatedPropertyTable
    {
        public string TableName { get; set; }
        public EsriWorkflowModelsRestFeatureServiceProperties FeatureServiceProperties { get; set; }
        public List<EsriWorkflowModelsRestRelatedPropertyEntry> Entries { get; set; }
    }

    internal class EsriWorkflowModelsRestJobStatistics
    {
        /// <summary>
        /// A long that reads as 0 when the body lacks "total".
        /// </summary>
        public long Total { get; set; }
    }

    internal class EsriWorkflowModelsRestJobStatisticsQuery
    {
        /// <summary>
        /// Either value may be null and is then left out, e.g. new(q, null) writes only "q".
        /// </summary>
        public EsriWorkflowModelsRestJobStatisticsQuery(string q, string search)
        {
            Q = q;
            Search = search;
        }

        public string Q { get; set; }
        public string Search { get; set; }
    }

    internal class EsriWorkflowModelsRestJobTemplate
    {
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum StateEnum { Draft, Active, Retired }

        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum JobStartDateTypeEnum { CreationDate, SpecificDate }

        public string JobTemplateId { get; set; }
        public string JobTemplateName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string DiagramName { get; set; }
        public string DiagramId { get; set; }
        /// <summary>
        /// Not nullable, so it is always written and a missing "state" reads as Draft, the first
        /// member.
        /// </summary>
        public StateEnum State { get; set; }
        public string DefaultDescription { get; set; }
        public string DefaultAssignedTo { get; set; }
        public EsriWorkflowModelsRestAssignedType DefaultAssignedType { get; set; }
        /// <summary>
        /// The Default values below that are nullable are omitted when unset and stay null when
        /// absent.
        /// </summary>
        public int? DefaultJobDuration { get; set; }
        public DateTime? DefaultDueDate { get; set; }
        public DateTime? DefaultStartDate { get; set; }
        public string DefaultPriorityName { get; set; }
        public string DefaultJobName { get; set; }
        public JobStartDateTypeEnum? JobStartDateType { get; set; }
        public List<EsriWorkflowModelsRestExtendedPropertyTableDefinition> ExtendedPropertyTableDefinitions { get; set; }
    }

    internal class EsriWorkflowModelsRestLocation
    {
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum GeometryTypeEnum { Multipoint, Polyline, Polygon }

        public string Geometry { get; set; }
        public GeometryTypeEnum? GeometryType { get; set; }
    }

    internal class EsriWorkflowModelsRestLocationBody
    {
    }

    internal class EsriWorkflowModelsRestRole
    {
    }

    internal class EsriWorkflowModelsRestSavedSearch
    {
        public string SearchId { get; set; }
        public string Name { get; set; }
        public string Folder { get; set; }
        /// <summary>
        /// Nullable, so it is sent only when set and stays null when absent.
        /// </summary>
        public int? SortIndex { get; set; }
        public EsriWorkflowModelsRestSearchDefinition Definition { get; set; }
    }

    /// <summary>A saved search's query: its text, the fields and their display names, and the sort.</summary>
    internal class EsriWorkflowModelsRestSearchDefinition
    {
        public string Q { get; set; }
        public List<string> Fields { get; set; }
        public List<string> DisplayNames { get; set; }
        public List<EsriWorkflowModelsRestSortField> SortFields { get; set; }
    }

    /// <summary>The saved searches of the workflow item.</summary>
    internal class SavedSearches
    {
        /// <summary>
        /// Null when the body has no "searches" key.
        /// </summary>
        public List<EsriWorkflowModelsRestSavedSearch> Searches { get; set; }
    }

    internal class EsriWorkflowModelsRestTemplate
    {
    }

    internal class EsriWorkflowModelsRestTemplateDescription
    {
    }

    internal class EsriWorkflowModelsRestTestWebRequest
    {
    }

    internal class EsriWorkflowModelsRestUser
    {
        public string Username { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Thumbnail { get; set; }
        /// <summary>
        /// Groups and Privileges are null, not empty, when their keys are absent.
        /// </summary>
        public List<string> Groups { get; set; }
        public List<string> Privileges { get; set; }
    }

    internal class EsriWorkflowModelsRestWebRequestResponse
    {
    }

    internal class ExportAsyncResponse
    {
    }

    internal class Found
    {
    }

    internal class GroupIds
    {
    }

    internal class Groups
    {
        /// <summary>
        /// The explicit key is needed because the camelCase resolver would otherwise use
        /// "groupList".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("groups")]
        public List<EsriWorkflowModelsRestGroup> GroupList { get; set; }
    }

    internal class JobAttachmentDescriptions
    {
        /// <summary>
        /// Null when the body has no "attachments" key.
        /// </summary>
        public List<EsriWorkflowModelsRestJobAttachmentDescription> Attachments { get; set; }
    }

    internal class JobAttachmentLinkedResults
    {
        /// <summary>
        /// Null when the body has no "attachments" key.
        /// </summary>
        public List<EsriWorkflowModelsRestJobAttachmentLinkedResult> Attachments { get; set; }
    }

    internal class JobAttachmentResult
    {
        /// <summary>Where the server keeps the added attachment; its last segment is the attachment's id.</summary>
        public string Url { get; set; }
    }

    internal class JobComment
    {
        /// <summary>
        /// Writes the body {"comment": ...}; a null comment is omitted, giving {}.
        /// </summary>
        public JobComment(string comment)
        {
            Comment = comment;
        }

        public string Comment { get; set; }
    }

    internal class JobComments
    {
        /// <summary>
        /// The camelCase resolver leaves a name starting with "_" unchanged, so without this key it
        /// would be "_JobComments".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("jobComments")]
        public List<EsriWorkflowModelsRestJobComment> _JobComments { get; set; }
    }

    internal class JobHistoryRecords
    {
    }

    internal class JobOverrides
    {
    }

    internal class JobTemplateDescriptions
    {
        /// <summary>
        /// Null when the body has no "jobTemplates" key.
        /// </summary>
        public List<EsriWorkflowModelsRestJobTemplateDescription> JobTemplates { get; set; }
    }

    internal class Lookups
    {
        /// <summary>
        /// Named explicitly for the same reason as JobComments: the underscore name would otherwise
        /// stay "_Lookups".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("lookups")]
        public List<EsriWorkflowModelsRestLookup> _Lookups { get; set; }
    }

    /// <summary>An entry of a lookup table: its code (the number the program sorts by) and the value shown.</summary>
    internal class EsriWorkflowModelsRestLookup
    {
        public string LookupType { get; set; }
        /// <summary>
        /// Held as a string, so any numeric ordering needs a parse by the reader.
        /// </summary>
        public string Code { get; set; }
        public string Value { get; set; }
    }

    internal class Success
    {
        /// <summary>The server's success flag (the body's "success"; the generated name keeps it apart from the class).</summary>
        [Newtonsoft.Json.JsonProperty("success")]
        public bool _Success { get; set; }
    }

    internal class EsriWorkflowModelsRestJobTemplateDescription
    {
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum StateEnum { Draft, Active, Retired }

        public string JobTemplateId { get; set; }
        public string JobTemplateName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string DiagramName { get; set; }
        /// <summary>
        /// Nullable here, unlike JobTemplate's State, so a missing "state" stays null.
        /// </summary>
        public StateEnum? State { get; set; }
    }
    internal class EsriWorkflowModelsRestSortField
    {
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum SortOrderEnum { Asc, Desc }

        /// <summary>
        /// A null sortOrder is omitted, so new("jobName", SortOrderEnum.Asc) writes
        /// {"fieldName":"jobName","sortOrder":"Asc"} while a null order writes only "fieldName".
        /// </summary>
        public EsriWorkflowModelsRestSortField(string fieldName, SortOrderEnum? sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        /// <summary>
        /// "fieldName" is the only JSON key for the sort field; the Field alias below reads and
        /// writes this same value.
        /// </summary>
        public string FieldName { get; set; }
        public SortOrderEnum? SortOrder { get; set; }
        /// <summary>The saved searches read the field's name as Field.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Field { get => FieldName; set => FieldName = value; }
    }
    internal class EsriWorkflowModelsRestQueryResultFieldDefinition
    {
        /// <summary>
        /// Null when the field definition has no "name" key.
        /// </summary>
        public string Name { get; set; }
    }
    internal class EsriWorkflowModelsRestGroup
    {
        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A plain bool that reads as false when the key is absent.
        /// </summary>
        public bool IsAssignable { get; set; }
        public string Thumbnail { get; set; }
    }
    internal class EsriWorkflowModelsRestJobAttachmentDescription
    {
        public string Id { get; set; }
        public string Alias { get; set; }
        public string Folder { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Not nullable, so a missing "lastModified" reads as DateTime.MinValue.
        /// </summary>
        public DateTime LastModified { get; set; }
        public string LastModifiedBy { get; set; }
    }
    internal class EsriWorkflowModelsRestJobComment
    {
        public string CommentId { get; set; }
        public string Comment { get; set; }
        public string JobId { get; set; }
        /// <summary>
        /// Not nullable, so a missing "lastModified" reads as DateTime.MinValue.
        /// </summary>
        public DateTime LastModified { get; set; }
        public string LastModifiedBy { get; set; }
    }
}

// Namespaces that files name in their using lines but take nothing from.
namespace Swagger.ArcGISREST.Client { }
namespace ArcGIS.Desktop.Workflow.Client.Enums { }
namespace ArcGIS.Desktop.Workflow.Client.Properties { }
namespace ArcGIS.Desktop.Workflow.Client.Swagger.CodeGenClientUtilities { }
