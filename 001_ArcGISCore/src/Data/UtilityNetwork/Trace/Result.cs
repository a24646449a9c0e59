using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// Base for trace results. It holds the nearest-neighbor result given to the protected
	/// constructor and exposes it read-only.
	/// </summary>
	public abstract class Result
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly NearestNeighborResult _nearestNeighborResult;

		public NearestNeighborResult NearestNeighborResult => _nearestNeighborResult;

		protected Result(NearestNeighborResult nearestNeighborResult)
		{
			_nearestNeighborResult = nearestNeighborResult;
		}
	}
}
