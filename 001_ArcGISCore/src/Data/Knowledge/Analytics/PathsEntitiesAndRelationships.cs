using System;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;

namespace ArcGIS.Core.Data.Knowledge.Analytics
{
    /// <summary>
    /// List of paths, with details about entities and relationships in the paths 
    /// </summary>
    public class PathsEntitiesAndRelationships
    {
        /// <summary>
        /// Kept so that ToKnowledgeGraphIDSet can build the URI; a URL that is empty or not
        /// absolute makes the Uri constructor throw.
        /// </summary>
        private string ServiceURL { get; set; } = string.Empty;
        private PathsEntitiesAndRelationshipsInternal _pathsEntitiesAndRelationshipsInternal;

        private PathsEntitiesAndRelationships() {}

        internal PathsEntitiesAndRelationships(PathsEntitiesAndRelationshipsInternal pathsEntitiesAndRelationshipsInternal, string serviceUrl)
        {
            _pathsEntitiesAndRelationshipsInternal = pathsEntitiesAndRelationshipsInternal;
            ServiceURL = serviceUrl;
        }

        /// <summary>
        /// Indexes of the pathsOriginEntities array (origin of each path).
        /// </summary>
        /// The array size is the same as the number of unique paths, which is the same as pathsDestinationEntitiesUIDsIndexes.
        /// Use this array to find the originUID of each path.
        public ulong[] PathsOriginEntitiesUIDsIndexes => _pathsEntitiesAndRelationshipsInternal.pathsOriginEntitiesUIDsIndexes;

        /// <summary>
        /// Indexes of the pathsDestinationEntities array (destination of each path).
        /// </summary>
        /// The array size is the same as the number of unique paths, which is the same as pathsOriginEntitiesUIDsIndexes.
        /// Use this array to find the destinationUID of each path.
        public ulong[] PathsDestinationEntitiesUIDsIndexes => _pathsEntitiesAndRelationshipsInternal.pathsDestinationEntitiesUIDsIndexes;

        /// <summary>
        /// Entities UIDs.
        /// </summary>
        /// This array size is the number of entities involved in the paths.
        public object[] EntitiesUIDs => _pathsEntitiesAndRelationshipsInternal.entitiesUIDs;

        /// <summary>
        /// Relationships UIDs.
        /// </summary>
        public object[] RelationshipsUIDs => _pathsEntitiesAndRelationshipsInternal.relationshipsUIDs;

        /// <summary>
        /// Origin entity UIDs.
        /// </summary>
        /// This array size is the number of relationships involved in the paths.
        public ulong[] RelationshipsFrom => _pathsEntitiesAndRelationshipsInternal.relationshipsFrom;

        /// <summary>
        /// Destination entity UIDs.
        /// </summary>
        public ulong[] RelationshipsTo => _pathsEntitiesAndRelationshipsInternal.relationshipsTo;

        /// <summary>
        /// Entity type names.
        /// </summary>
        /// This array size is the number of entity types involved in the paths.
        public string[] EntityTypeNames => _pathsEntitiesAndRelationshipsInternal.entityTypeNames;

        /// <summary>
        /// Relationship type names.
        /// </summary>
        public string[] RelationshipTypeNames => _pathsEntitiesAndRelationshipsInternal.relationshipTypeNames;

        /// <summary>
        /// Indexes of the <see cref="EntityTypeNames">pathsEntityTypeNames</see> for each entity.
        /// </summary>
        /// This array size is the same as the number of entities (pathsEntitiesUIDs).
        public ulong[] EntityTypes => _pathsEntitiesAndRelationshipsInternal.entityTypes;

        /// <summary>
        /// Indexes of the <see cref="RelationshipTypeNames">pathsRelationshipTypeNames</see> for each relationship.
        /// </summary>
        /// This array size is the same as the number of relationships (<see cref="RelationshipsUIDs">pathsRelationshipsUIDs</see>).
        public ulong[] RelationshipTypes => _pathsEntitiesAndRelationshipsInternal.relationshipTypes;

        /// <summary>
        /// Builds an ID set, grouped by named type, that covers the selected result content, with
        /// the URI taken from the service URL.
        /// </summary>
        public KnowledgeGraphIDSet ToKnowledgeGraphIDSet(KGResultContentFromFFP resultContent)
        {
            // new Uri throws UriFormatException if ServiceURL is not a valid absolute URI.
            return KnowledgeGraphIDSet.FromDictionary(new Uri(ServiceURL), _pathsEntitiesAndRelationshipsInternal.ToUIDsByNamedTypeDictionary(resultContent));
        }
    }
}
