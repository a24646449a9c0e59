/*
 * Bundles the seven values describing one evaluator assignment into a single immutable value.
 */
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {

	/// <summary>
	/// Being a readonly record struct, two instances compare equal when all seven fields match.
	/// </summary>
	public readonly record struct EvaluatorAssignmentContextInfo
		(EvaluatorType profile,
		 string attributeName,
		 esriNetworkAttributeDataType resultDataType,
		 bool isDefaultOfElementType,
		 string sourceName,
		 esriNetworkElementType eltType,
		 esriNetworkEdgeDirection edgeDirType);
}
