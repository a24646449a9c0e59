using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.UtilityNetwork;

/// <summary>
/// Describes an association traversal.
/// </summary>
public sealed class TraverseAssociationsDescription
{
	/// <summary>
	/// Creates a new instance with unlimited depth.
	/// </summary>
	public TraverseAssociationsDescription(TraversalDirection traversalDirection)
		: this(traversalDirection, int.MaxValue)
	{
	}

	/// <summary>
	/// Creates a new instance with explicit depth and direction.
	/// </summary>
	public TraverseAssociationsDescription(TraversalDirection traversalDirection, int maximumDepth)
	{
		// AdditionalFields is not set here and stays null unless a caller assigns it.
		TraversalDirection = traversalDirection;
		// No range check, so zero or negative depths are stored unchanged. The one-argument
		// constructor passes int.MaxValue to mean unlimited depth.
		MaximumDepth = maximumDepth;
	}

	/// <summary>
	/// Gets or sets the additional fields whose values are returned for the traversed elements.
	/// </summary>
	public List<string> AdditionalFields { get; set; }

	/// <summary>
	/// Gets the traversal direction.
	/// </summary>
	public TraversalDirection TraversalDirection { get; }

	/// <summary>
	/// Gets the maximum traversal depth.
	/// </summary>
	public int MaximumDepth { get; }
}
