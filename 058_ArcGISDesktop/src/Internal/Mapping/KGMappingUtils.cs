using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Internal.Data.Knowledge;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// A class that provides knowledge graph utility methods.
	/// </summary>
	public static class KGMappingUtils
	{
		/// <summary>
		/// Get the parent knowledge graph layer of a map member if it's one of the following:
		/// 1)link chart feature layer
		/// 2)default entity feature layer
		/// 3)default relationship table
		/// </summary>
		/// <param name="mm">The map member to get parent for.</param>
		/// <returns>parent knowledge graph layer or null.</returns>
		public static KnowledgeGraphLayer GetParentKnowledgeGraphLayer(MapMember mm)
		{
			// Stays null for map members of any other type.
			KnowledgeGraphLayer knowledgeGraphLayer = null;
			if (mm is LinkChartFeatureLayer linkChartFLayer)
			{
				// Link chart layers are tested first and use only their direct parent. Other
				// feature layers search all their ancestors.
				knowledgeGraphLayer = linkChartFLayer.Parent as KnowledgeGraphLayer;
			}
			else if (mm is BasicFeatureLayer basicFeatureLayer)
			{
				knowledgeGraphLayer = basicFeatureLayer.Ancestors.OfType<KnowledgeGraphLayer>().FirstOrDefault();
			}
			else if (mm is StandaloneTable standaloneTable)
			{
				knowledgeGraphLayer = standaloneTable.Parent as KnowledgeGraphLayer;
			}
			return knowledgeGraphLayer;
		}

		/// <summary>
		/// Gets the type name of the map member.
		/// </summary>
		/// <param name="mm">The map member. It can be link chart feature layer, default feature layer or default standalone table.</param>
		/// <remarks>if the map member is link chart feature layer, it gets the name by calling linkChartFeatureLayer.GetTypeName(), which in turn gets the type from the Display Constraint.
		/// if the map member is standalond table, it gets the name from the default standalone table.
		/// if it's a default feature layer, it gets the name from the default feature layer.
		/// if it's not a default feature layer, like other featureLayer(not under knowledge graph layer), empty string is returned.</remarks>
		/// <returns>the type name</returns>
		public static string GetTypeName(MapMember mm)
		{
			// Thread check runs before any table access below.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

			// Any other map member type returns an empty string, not null.
			string typeName = "";
			if (mm is LinkChartFeatureLayer linkChartFLayer)
			{
				typeName = linkChartFLayer.GetTypeName();
			}
			else if (mm is FeatureLayer basicFeatureLayer)
			{
				typeName = basicFeatureLayer.GetTable().GetName();
			}
			else if (mm is StandaloneTable standaloneTable)
			{
				typeName = standaloneTable.GetTable().GetName();
			}
			return typeName;
		}

		internal static KnowledgeGraphFilterMethod FilterTypeToFilterMethod(
			KnowledgeGraphFilterType filterType)
		{
			// Every filter type other than the two All values maps to AllNamedObjects.
			if (filterType == KnowledgeGraphFilterType.AllEntities)
				return KnowledgeGraphFilterMethod.AllEntities;

			if (filterType == KnowledgeGraphFilterType.AllRelationships)
				return KnowledgeGraphFilterMethod.AllRelationships;

			return KnowledgeGraphFilterMethod.AllNamedObjects;
		}

		/// <summary>
		/// Obtains the OIDs of all the associated types used for a particular filter
		/// </summary>
		/// <param name="knowledgeGraph">the ArcGIS knowledge graph object</param>
		/// <param name="filterType">the type of filter this is associated with</param>
		/// <returns>a dictionary of type and OIDs</returns>
		public static Dictionary<string, List<long>> GetOidsByTypeForFilter(
			KnowledgeGraph knowledgeGraph, KnowledgeGraphFilterType filterType)
		{
			var method = FilterTypeToFilterMethod(filterType);
			return KGDataUtilities.GetOidsByTypeForFilter(knowledgeGraph, method);
		}

		/// <summary>
		/// Obtains the Service URI from the DataConnection (provided the datasource is from a service)
		/// </summary>
		/// <param name="dc">Either a CIMWorkspaceConnection or a CIMKnowledgeGraphDataConnection</param>
		/// <returns>the URL of the service, or null if none is found</returns>
		public static string GetServiceURIFromDataConnection(CIMDataConnection dc)
		{
			//get the workspace string
			string workspaceConnection = "";
			if (dc is CIMWorkspaceConnection workspace)
			{
				workspaceConnection = workspace.WorkspaceConnectionString;
			}
			else if (dc is CIMKnowledgeGraphDataConnection knowledge)
			{
				workspaceConnection = knowledge.WorkspaceConnectionString;
			}
			// Null for other connection types or an empty connection string.
			if (string.IsNullOrEmpty(workspaceConnection))
				return null;

			//split and find the URL.
			var ss = workspaceConnection.Split(';');
			foreach (var s in ss)
			{
				// Only pairs with exactly one '=' count, and the key match ignores case. The first
				// match wins, so "a=1;url=x;URL=y" returns "x". A value that itself contains '='
				// is skipped.
				var split = s.Split('=');
				if (split.Length == 2 && split[0].Equals("URL", StringComparison.OrdinalIgnoreCase))
				{
					return split[1];
				}
			}
			return null;
		}

		/// <summary>
		/// Converts the dictionary mapping each Type to value {URI or GlobalID) to the same type and a list of OIDs
		/// for each type
		///
		/// Using URI or GlobalID is an internal/private matter for the implementation
		/// </summary>
		public static Dictionary<string, List<long>> TransformToObjectIDs<ListType>(
			KnowledgeGraph knowledgeGraph, Dictionary<string,ListType> dict)
			where ListType : IEnumerable<object>
		{
			// Only knowledgeGraph is checked. Each key is converted separately and keeps its name
			// in the result.
			if (knowledgeGraph == null)
				throw new ArgumentNullException("knowledgeGraph cannot be null");

			Dictionary<string, List<long>> returnValue = new Dictionary<string, List<long>>();
			foreach (var kvp in dict)
			{
				IReadOnlyList<long> list = knowledgeGraph.TransformToObjectIDs(kvp.Key, kvp.Value);
				returnValue.Add(kvp.Key, list.ToList());
			}
			return returnValue;
		}

		/// <summary>
		/// Converts 2 aligned lists (1 with type names, another with OIDs) into a dictionary, where each
		/// type name is associated with each of the oids. It's a 1:n relationship for each type
		///
		/// Type names appear only once
		/// OIDs can appear multiple times
		///
		/// Type Name    OIDs
		/// ---------    ----
		///     A         o1
		///               o2
		///               o3
		///               o4
		///               o5
		///     B         p1
		///               p2
		///               p3
		///     C         s1   (o4 is repeated)
		///               o4
		///               o5
		///               o6
		///     D         d1
		///
		/// List<string>  A,B,C,D -- keys
		/// List<long>    5,o1,o2,o3,o4,o5,3,p1,p2,p3,4,s1,o4,o5,o6,1,d1 -- oids, grouped together by the type name (key), each group preceded by its count
		/// </summary>
		/// <exception cref="InvalidOperationException">The number of decoded types does not match the number of keys.</exception>
		public static Dictionary<string, HashSet<long>> EncodedListsToDictionaryOfHashSet(List<string> keys, List<long> encodedOIDs)
		{
			Dictionary<string, HashSet<long>> returnValue = new Dictionary<string, HashSet<long>>();

			// Null lists count as empty and give an empty dictionary.
			int nKeys = keys?.Count ?? 0;
			int nOids = encodedOIDs?.Count ?? 0;
			if (nKeys == 0 || nOids == 0)
				return returnValue;

			int oidIndex = 0;
			for (int iKeys = 0; iKeys < nKeys; iKeys++)
			{
				var key = keys[iKeys];
				// Each group starts with its count. Keys [A,B] with [2,10,11,1,7] give A:{10,11}
				// and B:{7}. A count larger than the remaining entries makes the list indexer
				// throw ArgumentOutOfRangeException.
				long nKeyOIDS = encodedOIDs[oidIndex++];

				int iKeyOIDs = 0;

				HashSet<long> hashSet = new HashSet<long>();
				for (;iKeyOIDs < nKeyOIDS; iKeyOIDs++)
				{
					// Repeated IDs within one group collapse into one entry.
					hashSet.Add(encodedOIDs[oidIndex++]);
				}

				// A repeated key keeps its first group. The count check below then throws.
				returnValue.TryAdd(key, hashSet);

				// Stops when the encoded list runs out. Fewer groups than keys leaves keys
				// unmatched and fails the check below.
				if (oidIndex >= nOids)
					break;
			}

			if (returnValue.Keys.Count != nKeys)
				throw new InvalidOperationException("Mismatch in key Count");

			return returnValue;
		}

		/// <summary>
		/// Converts 2 aligned lists (1 with type names, another with OIDs) into a dictionary, where each
		/// type name is associated with each of the oids. It's a 1:n relationship for each type
		///
		/// Type names appear only once
		/// OIDs can appear multiple times
		///
		/// Type Name    OIDs
		/// ---------    ----
		///     A         o1
		///               o2
		///               o3
		///               o4
		///               o5
		///     B         p1
		///               p2
		///               p3
		///     C         s1   (o4 is repeated)
		///               o4
		///               o5
		///               o6
		///     D         d1
		///
		/// List<string>  A,B,C,D -- keys
		/// List<long>    5,o1,o2,o3,o4,o5,3,p1,p2,p3,4,s1,o4,o5,o6,1,d1 -- oids, grouped together by the type name (key), each group preceded by its count
		/// </summary>
		public static Dictionary<string, List<long>> EncodedListsToDictionaryOfList(List<string> keys, List<long> encodedOIDs)
		{
			// Each list follows hash-set order, not the encoded order, and holds no duplicates.
			Dictionary<string, HashSet<long>> dictHashSet = EncodedListsToDictionaryOfHashSet(keys, encodedOIDs);
			Dictionary<string, List<long>> returnValue = new Dictionary<string, List<long>>();
			foreach (var (key, hashSet) in dictHashSet)
			{
				returnValue.Add(key, hashSet.ToList());
			}
			return returnValue;
		}

		/// <summary>
		/// Converts a dictionary mapping a string (type name) to a list of IDs (type OIDs) into
		/// 2 lists, which contain the original keys and an encoded list of Ids for each key
		///
		/// This is the array form of what KnowledgeGraphLayer expects for selection or for highlights
		/// </summary>
		public static (List<string>, List<long>) DictionaryToEncodedLists(
			Dictionary<string, List<long>> oidsByType)
		{
			List<string> keys = new List<string>();
			List<long> idArray = new List<long>();
			// A null or empty dictionary gives two empty lists.
			if ((oidsByType?.Count ?? 0) == 0)
				return (keys, idArray);

			// A Dictionary enumerates Keys and Values in the same order, so each count group lines
			// up with its key.
			keys.AddRange(oidsByType.Keys);
			foreach (var ids in oidsByType.Values)
			{
				int count = ids.Count;
				// Count prefix first. {A:[10,11], B:[]} gives keys [A,B] and IDs [2,10,11,0].
				idArray.Add(count);
				idArray.AddRange(ids);
			}
			return (keys, idArray);
		}
	}
}
