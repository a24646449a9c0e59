using System.ComponentModel;

namespace ArcGIS.Core.Data.DDL
{
    /// <summary>
    /// A rule of a relationship class to be used in a create or alter operation: which subtype of
    /// the origin class may relate to which subtype of the destination class, and how many objects
    /// each side may have.
    /// </summary>
    /// <seealso cref="RelationshipClassDescription.RelationshipRuleDescriptions"/>
    public sealed class RelationshipRuleDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipRuleDescription"/> class.
        /// </summary>
        /// <param name="originSubtypeCode">The origin subtype code, or null when the origin class has no subtypes.</param>
        /// <param name="destinationSubtypeCode">The destination subtype code, or null when the destination class has no subtypes.</param>
        public RelationshipRuleDescription(int? originSubtypeCode, int? destinationSubtypeCode)
        {
            OriginSubtypeCode = originSubtypeCode;
            DestinationSubtypeCode = destinationSubtypeCode;
        }

        /// <summary>Gets the origin subtype code.</summary>
        public int? OriginSubtypeCode { get; }

        /// <summary>Gets the destination subtype code.</summary>
        public int? DestinationSubtypeCode { get; }

        /// <summary>Gets or sets the minimum number of origin objects.</summary>
        public int OriginMinimumCardinality { get; set; }

        /// <summary>Gets or sets the maximum number of origin objects.</summary>
        public int OriginMaximumCardinality { get; set; }

        /// <summary>Gets or sets the minimum number of destination objects.</summary>
        public int DestinationMinimumCardinality { get; set; }

        /// <summary>Gets or sets the maximum number of destination objects.</summary>
        public int DestinationMaximumCardinality { get; set; }
    }
}
