/*
 * Trace result that carries a list of function outputs plus the nearest-neighbor result held by
 * the Result base.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public class FunctionOutputResult : Result
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IReadOnlyList<FunctionOutput> _functionOutputs;

		/// <summary>
		/// Reads through the virtual FunctionOutputsCore, so a subclass that overrides it changes
		/// what this property returns.
		/// </summary>
		public IReadOnlyList<FunctionOutput> FunctionOutputs => FunctionOutputsCore;

		protected virtual IReadOnlyList<FunctionOutput> FunctionOutputsCore => _functionOutputs;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal FunctionOutputResult(IReadOnlyList<FunctionOutput> functionOutputs, NearestNeighborResult nearestNeighborResult)
			: base(nearestNeighborResult)
		{
			// The list is stored as given, without copying or a null check.
			_functionOutputs = functionOutputs;
		}
	}
}
