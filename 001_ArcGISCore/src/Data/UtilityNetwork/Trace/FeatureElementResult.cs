using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para>Provides results of a trace where the results returned are <see cref="FeatureElement"/> features only.</para>
	/// </summary>
	public sealed class FeatureElementResult : Result
	{
		/// <summary>
		/// The list of feature elements is stored as given, without copying or validation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureElementResult(IReadOnlyList<FeatureElement> featureElements, NearestNeighborResult nearestNeighborResult)
			: base(nearestNeighborResult)
		{
			FeatureElements = featureElements;
		}

		/// <summary>
		/// The elements resulting from the trace. These elements satisfy all the result types specified as part of the trace.
		/// </summary>
		public IReadOnlyList<FeatureElement> FeatureElements { get; }
	}
}
