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
    }

    public interface IGraphValue
    {
        esriGraphValueType Type { get; }
    }

    public interface IGraphPrimitiveValue : IGraphValue
    {
    }

    public interface IGraphArrayValue : IGraphValue
    {
        dynamic this[int index] { get; }

        int Count { get; }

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

    public interface IGraphObjectValue : IGraphValue
    {
    }

    public interface IGraphNamedObjectValue : IGraphObjectValue
    {
    }

    public interface IGraphEntityValue : IGraphNamedObjectValue
    {
    }

    public interface IGraphRelationshipValue : IGraphNamedObjectValue
    {
    }

    public interface IGraphPathValue : IGraphValue
    {
    }

    public interface IKnowledgeGraphEdits
    {
    }

    public interface ISyncDataModelResults
    {
    }

    public interface IAsyncStatusKey
    {
    }

    public interface IAsyncResultKey
    {
    }

    public interface IAsyncStatus
    {
    }

    public interface IClientDataFetchResults
    {
    }
}

#endregion
