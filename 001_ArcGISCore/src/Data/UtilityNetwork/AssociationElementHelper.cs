/*
 * Holds, fixed after construction, one object ID with its asset group, asset type and field
 * values; each get-only property is set once by the constructor.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using System.Collections.Generic;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	internal sealed class AssociationElementHelper
	{
		internal AssociationElementHelper(long objectID, AssetGroup assetGroup, AssetType assetType, List<FieldValue> associationElementFieldValues)
		{
			ObjectID = objectID;
			AssetGroup = assetGroup;
			AssetType = assetType;
			// The list reference is kept as passed, so later changes to that list by the caller
			// show through this property.
			AssociationElementFieldValues = associationElementFieldValues;
		}

		internal long ObjectID { get; }

		internal AssetGroup AssetGroup { get; }

		internal AssetType AssetType { get; }

		internal List<FieldValue> AssociationElementFieldValues { get; }
	}
}
