/*
 * Defines two class-level attributes that carry a Name for an origin or destination entity
 * property, a fixed origin–relationship–destination triple, and ConnectedEntityInfo, which pairs
 * two entity types and keeps the relationship types running each way between them.
 * ConnectedEntityInfo treats its pair as unordered when comparing and hashing, so (A, B) and (B,
 * A) count as the same connection.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
    /// <summary>
    /// AllowMultiple = false lets a class carry at most one of this attribute; Name stays null
    /// unless the usage assigns it.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
    public class DestinationEntityPropertyAttribute : System.Attribute
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }   

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
    public class OriginEntityPropertyAttribute : System.Attribute
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    /// <summary>
    /// The three type names are set once in the constructor, and the type has no setters, so an
    /// instance never changes afterwards.
    /// </summary>
    public class ActualEndpointInfo
    {
        private string _originType;
        private string _relationshipType;
        private string _destinationType;

        public ActualEndpointInfo(string originType, string relationshipType, string destinationType) 
        {
            _originType = originType;
            _relationshipType = relationshipType;
            _destinationType = destinationType;
        }

        public string OriginType => _originType;
        public string RelationshipType => _relationshipType;
        public string DestinationType => _destinationType;
    }

    // Enhanced connected entity info that tracks relationship details
    public partial class ConnectedEntityInfo : IEquatable<ConnectedEntityInfo>
    {
        private readonly EntityTypeInfo _entity1;
        private readonly EntityTypeInfo _entity2;
        /// <summary>
        /// Callers add to these lists in place through the properties, and TotalConnectionCount
        /// reflects their current sizes.
        /// </summary>
        private List<RelationshipTypeInfo> _forwardRelationships = new List<RelationshipTypeInfo>();
        private List<RelationshipTypeInfo> _backwardRelationships = new List<RelationshipTypeInfo>();

        public ConnectedEntityInfo(EntityTypeInfo entity1, EntityTypeInfo entity2)
        {
            _entity1 = entity1;
            _entity2 = entity2;
        }

        public EntityTypeInfo Entity1 => _entity1;
        public EntityTypeInfo Entity2 => _entity2;
        
        public bool IsSelfLoop => _entity1 == _entity2;

        // Relationships where Entity1 -> Entity2
        public List<RelationshipTypeInfo> ForwardRelationships => _forwardRelationships;
        
        // Relationships where Entity2 -> Entity1
        public List<RelationshipTypeInfo> BackwardRelationships => _backwardRelationships;
        
        // Whether some forward connections are collapsed
        public bool HasCollapsedForwardConnections { get; set; }
        
        // Whether some backward connections are collapsed
        public bool HasCollapsedBackwardConnections { get; set; }
        
        // Total count of connections between these entities
        public int TotalConnectionCount => _forwardRelationships.Count + _backwardRelationships.Count;

        public bool Equals(ConnectedEntityInfo other)
        {
            if (other == null) return false;
            // Pair order is ignored, so (A, B) equals (B, A); direction is kept only in the
            // forward and backward lists.
            return (_entity1 == other.Entity1 && _entity2 == other.Entity2) ||
                   (_entity1 == other.Entity2 && _entity2 == other.Entity1);
        }

        public override bool Equals(object obj) => Equals(obj as ConnectedEntityInfo);
        
        public override int GetHashCode()
        {
            // XOR gives (A, B) and (B, A) the same hash, matching Equals. A null name counts as 0,
            // and a self-loop (A, A) hashes to 0 because any value XORed with itself is zero.
            return (_entity1.Name?.GetHashCode() ?? 0) ^ (_entity2.Name?.GetHashCode() ?? 0);
        }
    }
}
