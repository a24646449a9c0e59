using System.Collections.Generic;
namespace ArcGIS.Core.Data.Knowledge.Analytics
{
    /// <summary>
    /// A Knowledge Graph entity.
    /// </summary>
    public class Entity
    {
        /// The Knowledge Graph entity UID.
        public readonly object Uid;

        /// The Knowledge Graph entity type name.
        public readonly string TypeName;

        /// <summary>
        /// Plain holder; the UID and type name are stored without any checks.
        /// </summary>
        public Entity(object uid, string typeName)
        {
            Uid = uid;
            TypeName = typeName;
        }
    }

    /// <summary>
    /// A Knowledge Graph relationship.
    /// </summary>
    public class Relationship
    {
        /// The Knowledge Graph relationship UID.
        public readonly object Uid;

        /// The Knowledge Graph relationship type name.
        public readonly string TypeName;

        /// The relationship cost.
        public readonly double Cost;

        /// <summary>
        /// The cost is stored as given; negative costs are not checked here.
        /// </summary>
        public Relationship(object uid, string typeName, double cost)
        {
            Uid = uid;
            TypeName = typeName;
            Cost = cost;
        }
    }

    /// <summary>
    /// Pairs a relationship with its traversal direction within one path.
    /// </summary>
    public class PathRelationship
    {
        /// <summary>
        /// Whether the traversal direction of the path is the same as the natural direction of the relationship.
        /// </summary>
        public readonly bool SameDirectionAsPath;

        /// <summary>
        /// The Knowledge Graph relationship.
        /// </summary>
        public readonly Relationship Relationship;

        /// <summary>
        /// Assignment order does not matter; both fields are set only here.
        /// </summary>
        public PathRelationship(Relationship relationship, bool sameDirectionAsPath)
        {
            SameDirectionAsPath = sameDirectionAsPath;
            Relationship = relationship;
        }
    }

    /// <summary>
    /// A pair of Knowledge Graph entities (an origin and a destination) and a list of zero or more Knowledge Graph relationships between them.
    /// </summary>
    public class PathRelationshipGroup
    {
        /// The source Knowledge Graph entity.
        public readonly Entity FirstEntity;

        /// The destination Knowledge Graph entity.
        public readonly Entity SecondEntity;

        /// A list of zero or more Knowledge Graph relationships between the two Knowledge Graph entities.
        public readonly List<PathRelationship> Relationships;

        /// The minimum cost of the relationships in this group.
        public readonly double MinCost;

        /// The maximum cost of the relationships in this group.
        public readonly double MaxCost;

        /// <summary>
        /// The list is kept by reference, not copied, so later changes to it show through
        /// Relationships.
        /// </summary>
        public PathRelationshipGroup(Entity firstEntity, Entity secondEntity, List<PathRelationship> relationships,
            double minCost, double maxCost)
        {
            FirstEntity = firstEntity;
            SecondEntity = secondEntity;
            Relationships = relationships;
            MinCost = minCost;
            MaxCost = maxCost;
        }
    }

    /// <summary>
    /// Returns the entities and relationships in the path in the order they are traversed from the source to the destination.
    /// </summary>
    public readonly struct ResultPath
    {
        /// A list of entity-relationship groups in the order they are traversed in the path from origin to destination.
        public readonly List<PathRelationshipGroup> RelationshipGroups;

        /// The number of entities in the path (destination + origin + intermediaries).
        public readonly long Length;

        /// Minimum path cost
        public readonly double MinCost;

        /// Maximum path cost
        public readonly double MaxCost;

        /// <summary>
        /// Length counts entities, not relationships or groups.
        /// </summary>
        public ResultPath(List<PathRelationshipGroup> relationshipGroups, long pathLength, double minCost,
            double maxCost)
        {
            RelationshipGroups = relationshipGroups;
            Length = pathLength;
            MinCost = minCost;
            MaxCost = maxCost;
        }
    }
}
