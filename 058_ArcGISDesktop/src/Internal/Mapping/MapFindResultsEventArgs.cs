using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>Provides data for listeners to the MapFind Results Changed events.</summary>
	public class MapFindResultsEventArgs : EventArgs
	{
		#region Constructor
		/// <summary>Initializes a new instance of the <see cref="MapFindResultsEventArgs"/> class from the event data.</summary>
		/// <param name="findSession">The FindSession for the MapFind Results.</param>
		/// <param name="findResultEvent">The Find Result event.</param>
		/// <param name="findResult">The <see cref="FindResult "/> for the <see cref="FindSession "/>.</param>
		/// <param name="oldIndex">The previous location/index of the <see cref="FindResult "/> in the MapFind Results.</param>
		/// <param name="newIndex">The new location/index of the <see cref="FindResult "/> in the MapFind Results.</param>
		/// <param name="findProvider">The <see cref="FindProvider "/> for the <see cref="FindSession "/>.</param>
		public MapFindResultsEventArgs(FindSession findSession, MapFindResultEvent findResultEvent, object findResult = null, int oldIndex = -1, int newIndex = -1, object findProvider = null)
		{
			// Nothing is validated; a null session is stored as passed, which the FindSession
			// property documents for a cleared results list.
			this.FindSession = findSession;
			Event = findResultEvent;
			// Both result and provider are typed as object and stay null unless supplied, so
			// listeners must cast them and check for null.
			FindResult = findResult;
			// Indices default to -1, outside the zero-based row range, so a listener can tell that
			// a row was not given. For a result moving from row 3 to row 0, OldIndex is 3 and
			// NewIndex is 0.
			OldIndex = oldIndex;
			NewIndex = newIndex;
			FindProvider = findProvider;
		}
		#endregion

		/// <summary> Get the FindSession (will be null if the last MapFind Results content is cleared).</summary>
		public FindSession FindSession { get; internal set; }

		/// <summary> Get the FindResult (add and remove events only).</summary>
		public object FindResult { get; internal set; }

		/// <summary> Get the result event providing further information.</summary>
		public MapFindResultEvent Event { get; internal set; }

		/// <summary> Get the OldIndex - The zero-based row of the FindResult prior to the MapFindResultEvent event occurring in the MapFind results.</summary>
		public int OldIndex { get; internal set; }
		
		/// <summary> Get the NewIndex - The zero-based row of the FindResult after to the MapFindResultEvent event occurring in the MapFind results.</summary>
		public int NewIndex { get; internal set; }

		/// <summary> Get the FindProvider (add and remove events only). </summary>
		public object FindProvider { get; internal set; }
	}
}
