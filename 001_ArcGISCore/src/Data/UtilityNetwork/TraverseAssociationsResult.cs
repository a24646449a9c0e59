using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork;

/// <summary>
/// Result of an association traversal.
/// </summary>
public sealed class TraverseAssociationsResult
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal TraverseAssociationsResult(
		IReadOnlyList<Association> associations,
		IReadOnlyDictionary<Element, IReadOnlyList<FieldValue>> elementFieldValuePairs)
	{
		// Null inputs become empty collections, so neither property is ever null. Non-null inputs
		// are kept as given.
		Associations = associations ?? new List<Association>(0).AsReadOnly();
		AdditionalFieldValues = elementFieldValuePairs ?? new Dictionary<Element, IReadOnlyList<FieldValue>>(0);
	}

	/// <summary>The associations found by the traversal.</summary>
	public IReadOnlyList<Association> Associations { get; }

	/// <summary>Values of the requested additional fields per element.</summary>
	public IReadOnlyDictionary<Element, IReadOnlyList<FieldValue>> AdditionalFieldValues { get; }
}
