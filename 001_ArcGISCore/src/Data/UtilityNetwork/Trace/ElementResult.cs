using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para>Provides results of a trace where the results returned are network elements. <see cref="ElementResult"/> is the base class for results of <see cref="UtilityNetwork.TraceIsolation"/> and <see cref="UtilityNetwork.TraceDownstream"/>.</para>
	/// </summary>
	public class ElementResult : Result
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IReadOnlyList<Element> _elements;

		/// <summary>
		/// Elements is routed through the virtual ElementsCore, so derived results can supply their
		/// own list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ElementResult(IReadOnlyList<Element> elements, NearestNeighborResult nearestNeighborResult)
			: base(nearestNeighborResult)
		{
			// The list is stored as given, with no copy or null check.
			_elements = elements;
		}

		/// <summary>
		/// The network elements resulting from the trace.
		/// </summary>
		public IReadOnlyList<Element> Elements => ElementsCore;

		/// <summary>
		/// Overridable property for returning the elements.
		/// </summary>
		protected virtual IReadOnlyList<Element> ElementsCore => _elements;
	}
}
