using System;
using System.Collections.Generic;

#region esriDataSourcesGDB

// The engine's graph query results, values and edit reports as this assembly's callers use them:
// plain declarations (the native engine fills them).
namespace esriDataSourcesGDB {

    /// <summary>
    /// The data type of a value in a row, in the order of this assembly's esriGraphDataValueTypeMap,
    /// which mirrors it (as esriFieldTypeMap mirrors esriFieldType).
    /// </summary>
    public enum esriGraphDataValueType
    {
        esriGraphDataValueTypeUNKNOWN,
        esriGraphDataValueTypeNull,
        esriGraphDataValueTypeArray,
        esriGraphDataValueTypeObject,
        esriGraphDataValueTypeEntity,
        esriGraphDataValueTypeRelationship,
        esriGraphDataValueTypePath,
        esriGraphDataValueTypeBool,
        esriGraphDataValueTypeInteger,
        esriGraphDataValueTypeFloat,
        esriGraphDataValueTypeDouble,
        esriGraphDataValueTypeString,
        esriGraphDataValueTypeLocalDateTime,
        esriGraphDataValueTypeDateTime,
        esriGraphDataValueTypeDate,
        esriGraphDataValueTypeLocalTime,
        esriGraphDataValueTypeTime,
        esriGraphDataValueTypeDuration,
        esriGraphDataValueTypeGeometry,
        esriGraphDataValueTypeBlob,
        esriGraphDataValueTypeUUID
    }

    /// <summary>
    /// The kind of a graph value, numbered as the core's KnowledgeGraphValueType.
    /// </summary>
    public enum esriGraphValueType
    {
        esriGraphValueTypeUnknown = 0,
        esriGraphValueTypePrimitive = 1,
        esriGraphValueTypeArray = 2,
        esriGraphValueTypeObject = 3,
        esriGraphValueTypeEntity = 4,
        esriGraphValueTypeRelationship = 5,
        esriGraphValueTypePath = 6
    }

    /// <summary>
    /// Whether a query's results take in the provenance records, numbered as the core's
    /// KnowledgeGraphProvenanceBehavior (a query definition's behaviour is cast to it). The long
    /// names stand for the same two values.
    /// </summary>
    public enum esriProvenanceBehavior
    {
        esriProvenanceExclude = 0,
        esriProvenanceInclude = 1,
        esriProvenanceBehaviorExcludeRecordsMatchingProvenance = esriProvenanceExclude,
        esriProvenanceBehaviorIncludeProvenance = esriProvenanceInclude
    }

    /// <summary>
    /// One row of a graph query's results: its values (entities, relationships, paths, arrays
    /// and plain values) and their data types.
    /// </summary>
    public interface IGraphRow
    {
        dynamic this[int index] { get; }

        IReadOnlyList<esriGraphDataValueType> DataType { get; }

        esriGraphDataValueType get_DataType(int index);

        void QueryValueAndDataType(int index, out object value, out esriGraphDataValueType dataType);
    }

    public interface IGraphValue
    {
        esriGraphValueType Type { get; }
    }

    public interface IGraphPrimitiveValue : IGraphValue
    {
        object Value { get; set; }
    }

    /// <summary>The engine's primitive value, made by its class id, with the value a query binds.</summary>
    public interface GraphPrimitiveValue : IGraphPrimitiveValue
    {
    }

    public interface IGraphArrayValue : IGraphValue
    {
        dynamic this[int index] { get; }

        int Count { get; }

        dynamic this[ulong index] { get; }

        ulong Size { get; }

        void AddValue(object value);
    }

    /// <summary>
    /// An array value built to be bound to a query parameter (for example the IDs a query is
    /// limited to): the values in the order they were added.
    /// </summary>
    public class GraphArrayValue : IGraphArrayValue
    {
        private readonly List<object> _values = new List<object>();

        public esriGraphValueType Type => esriGraphValueType.esriGraphValueTypeArray;

        public dynamic this[int index] => _values[index];

        public int Count => _values.Count;

        public dynamic this[ulong index] => _values[checked((int)index)];

        public ulong Size => (ulong)_values.Count;

        public void AddValue(object value)
        {
            _values.Add(value);
        }

        /// <summary>
        /// Adds a value with the data type it is to be bound as (the engine converts it when it
        /// binds the array; here the value is kept as given).
        /// </summary>
        public void AddValueAndDataType(object value, esriGraphDataValueType dataType)
        {
            _values.Add(value);
        }
    }

    /// <summary>
    /// An object value: its properties by name, each with its data type.
    /// </summary>
    public interface IGraphObjectValue : IGraphValue
    {
        /// <summary>A property's value (a VARIANT of the engine, dynamic as the row's values are).</summary>
        dynamic QueryValue(string name);

        void GetAll(out System.Array names, out System.Array values);

        void GetAllWithDataType(out System.Array names, out System.Array values, out System.Array dataTypes);
    }

    /// <summary>
    /// An entity or relationship: its ID, its type, and its object ID where it has one.
    /// </summary>
    public interface IGraphNamedObjectValue : IGraphObjectValue
    {
        object ID { get; }

        string TypeName { get; }

        bool HasOID { get; }

        long OID { get; }

        void QueryValueAndDataType(string name, out object value, out esriGraphDataValueType dataType);
    }

    public interface IGraphEntityValue : IGraphNamedObjectValue
    {
        string Label { get; }
    }

    public interface IGraphRelationshipValue : IGraphNamedObjectValue
    {
        object OriginEntityID { get; }

        object DestinationEntityID { get; }
    }

    /// <summary>
    /// A path: its entities (one more than its relationships), entity i and relationship i
    /// leading to entity i + 1.
    /// </summary>
    public interface IGraphPathValue : IGraphValue
    {
        ulong RelationshipCount { get; }

        IGraphEntityValue this[ulong index] { get; }

        IGraphRelationshipValue get_Relationship(ulong index);
    }

    /// <summary>
    /// The edits of one edit session: for the added, updated and deleted rows, the type names, how
    /// many IDs each type has and the IDs in type order.
    /// </summary>
    public interface IKnowledgeGraphEdits
    {
        void GetAdds(out string[] typeNames, out ArcGIS.Desktop.Internal.KnowledgeGraph.array_uint typeNameIDCounts, out ArcGIS.Desktop.Internal.KnowledgeGraph.array_uint IDs);

        void GetUpdates(out string[] typeNames, out ArcGIS.Desktop.Internal.KnowledgeGraph.array_uint typeNameIDCounts, out ArcGIS.Desktop.Internal.KnowledgeGraph.array_uint IDs);

        void GetDeletes(out string[] typeNames, out ArcGIS.Desktop.Internal.KnowledgeGraph.array_uint typeNameIDCounts, out ArcGIS.Desktop.Internal.KnowledgeGraph.array_uint IDs);
    }

    /// <summary>
    /// The outcome of a data model sync: its own error and warnings, and one result per synced
    /// item, each with its error and warnings.
    /// </summary>
    public interface ISyncDataModelResults
    {
        bool HasError { get; }

        bool HasWarnings { get; }

        int SyncDataModelResultsCount { get; }

        ISyncDataModelResult this[int index] { get; }

        void GetError(out long errorCode, out string errorDescription);

        void GetAllWarnings(out Array warningCodes, out Array warningMessages);
    }

    public interface ISyncDataModelResult
    {
        void GetError(out long errorCode, out string errorDescription);

        void GetAllWarnings(out Array warningCodes, out Array warningMessages);
    }

    public interface IAsyncStatusKey
    {
    }

    public interface IAsyncResultKey
    {
    }

    /// <summary>
    /// The state of an operation that the engine runs in the background, and the key of its
    /// results once it has completed.
    /// </summary>
    public interface IAsyncStatus
    {
        esriAsyncStatusType StatusType { get; }

        IAsyncResultKey ResultKey { get; }
    }

    /// <summary>
    /// Whether a background operation of the engine still runs; no file gives the numbers, so they
    /// follow the order of the names.
    /// </summary>
    public enum esriAsyncStatusType
    {
        esriAsyncStatusTypeCompleted,
        esriAsyncStatusTypeExecuting
    }

    /// <summary>One value of a client data fetch.</summary>
    public interface IClientDataFetchResult
    {
        object Value { get; }
    }

    /// <summary>The values a client data fetch found for the keys it was given.</summary>
    public interface IClientDataFetchResults
    {
        int ResultsCount { get; }

        IClientDataFetchResult this[int index] { get; }
    }
}

#endregion
