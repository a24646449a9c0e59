using System.ComponentModel;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data
{
	/// <summary>
	/// Represents a specific relationship <see cref="ArcGIS.Core.Data.RelationshipRuleType"/>, 
	/// between two <see cref="ArcGIS.Core.Data.Table"/>s, defined in a <see cref="ArcGIS.Core.Data.RelationshipClassDefinition.RelationshipRules"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A rule is found in the <see cref="ArcGIS.Core.Data.RelationshipClassDefinition.RelationshipRules"/> property of the Relationship Class <see cref="ArcGIS.Core.Data.TableDefinition"/>.
	/// </para>
	/// <para>
	/// Each relationship has a pair of rules, one for the origin table and one for the destination table.
	/// <see cref="RelationshipRuleType.Origin"/> rules specify that rows from the table specified by the <see cref="OriginClassName"/> property
	/// can be related to rows in the table specified by the <see cref="DestinationClassName"/> property.
	/// Similarly, <see cref="RelationshipRuleType.Destination"/> rules allow rows from destination table to be related to rows in the Origin table.
	/// The <see cref="OriginSubtypeCode"/> restricts rows in the origin table to those rows with the specified subtype code and the <see cref="DestinationSubtypeCode"/> restricts rows in the
	/// destination table to those rows with the specified subtype code.
	/// </para>
	/// <para>See Creating rules in relates
	/// for more information on creating rules in relationship classes.
	/// </para>
	/// </remarks>
	public sealed class RelationshipRule
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RelationshipRule"/> class.
		/// </summary>
		/// <param name="originClassName">Name of the origin table.</param>
		/// <param name="originSubtypeCode">The origin subtype code.</param>
		/// <param name="originMinimumCardinality">The origin minimum cardinality.</param>
		/// <param name="originMaximumCardinality">The origin maximum cardinality.</param>
		/// <param name="destinationClassName">Name of the destination table.</param>
		/// <param name="destinationSubtypeCode">The destination subtype code.</param>
		/// <param name="destinationMinimumCardinality">The destination minimum cardinality.</param>
		/// <param name="destinationMaximumCardinality">The destination maximum cardinality.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RelationshipRule(string originClassName,
			int? originSubtypeCode, int originMinimumCardinality, int originMaximumCardinality,
			string destinationClassName, int? destinationSubtypeCode,
			int destinationMinimumCardinality, int destinationMaximumCardinality)
		{
			// Values are stored exactly as given. Nothing checks that a minimum is at most its
			// maximum, or that the class names are non-empty, so internal callers must pass
			// consistent pairs.
			OriginClassName = originClassName;
			// A null subtype code carries no subtype value for the origin side. A non-null code
			// restricts origin rows to rows with that subtype.
			OriginSubtypeCode = originSubtypeCode;
			OriginMinimumCardinality = originMinimumCardinality;
			OriginMaximumCardinality = originMaximumCardinality;
			DestinationClassName = destinationClassName;
			// Same rule as the origin side: a null code carries no subtype value, and a non-null
			// code restricts destination rows to that subtype.
			DestinationSubtypeCode = destinationSubtypeCode;
			// The destination cardinality pair is kept apart from the origin pair. Swapping the
			// two pairs silently reverses the rule's direction.
			DestinationMinimumCardinality = destinationMinimumCardinality;
			DestinationMaximumCardinality = destinationMaximumCardinality;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The origin table name.
		/// </summary>
		public string OriginClassName { get; }

		/// <summary>
		/// The origin subtype code.
		/// </summary>
		public int? OriginSubtypeCode { get; }

		/// <summary>
		/// The origin minimum cardinality.
		/// </summary>
		public int OriginMinimumCardinality { get; }

		/// <summary>
		/// Gets the origin maximum cardinality.
		/// </summary>
		public int OriginMaximumCardinality { get; }

		/// <summary>
		/// Gets the name of the destination table.
		/// </summary>
		public string DestinationClassName { get; }

		/// <summary>
		/// Gets the destination subtype code.
		/// </summary>
		public int? DestinationSubtypeCode { get; }

		/// <summary>
		/// Gets the destination minimum cardinality.
		/// </summary>
		public int DestinationMinimumCardinality { get; }

		/// <summary>
		/// Gets the destination maximum cardinality.
		/// </summary>
		public int DestinationMaximumCardinality { get; }

		#endregion Properties
	}
}
