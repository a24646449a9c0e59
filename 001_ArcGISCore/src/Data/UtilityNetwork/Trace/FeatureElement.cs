using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para>FeatureElement is a network element where its network source is of feature class type. All results from tracing a utility network are FeatureElement objects.</para>
	/// </summary>
	public sealed class FeatureElement : Element
	{
		/// <summary>
		/// Position and result-value arguments are stored as given. Either result list may be null,
		/// since neither is checked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureElement(NetworkSource networkSource, AssetGroup assetGroup, AssetType assetType, System.Guid globalID, long objectID, Terminal terminal, double positionFrom, double positionTo,
			IReadOnlyList<TraceResultFieldValue> resultNetworkAttributeValues, IReadOnlyList<TraceResultFieldValue> resultFieldValues)
			: base(networkSource, assetGroup, assetType, globalID, objectID, terminal)
		{
			PositionFrom = positionFrom;
			PositionTo = positionTo;
			ResultFieldValues = resultFieldValues;
			ResultNetworkAttributeValues = resultNetworkAttributeValues;
		}

		/// <summary>
		/// A collection of user-selected attribute values associated with the network element and chosen to be retrieved with results from a utility network trace.
		/// These values correspond to a subset of the list of field names requested to be returned by the <see cref="Trace.TraceArgument.ResultFields"/> argument.
		/// </summary>
		public IReadOnlyList<TraceResultFieldValue> ResultFieldValues { get; }

		/// <summary>
		/// A collection of user-selected network attribute values associated with the network element and chosen to be retrieved with results from a utility network trace.
		/// These values correspond to a subset of the list of network attribute names requested to be returned by the <see cref="Trace.TraceArgument.ResultNetworkAttributes"/> argument.
		/// </summary>
		public IReadOnlyList<TraceResultFieldValue> ResultNetworkAttributeValues { get; }
	}
}
