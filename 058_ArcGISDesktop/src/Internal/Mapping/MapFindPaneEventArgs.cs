using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>Provides data for listeners to the MapFind Pane Changed events.</summary>
	public class MapFindPaneEventArgs : EventArgs
	{
		#region Constructor
		/// <summary>Initializes a new instance of the <see cref="MapFindPaneEventArgs"/> class from the event data.</summary>
		/// <param name="oldPaneGUID">The WPF UI Pane containing MapFind Results "before" the event occurred.</param>
		/// <param name="newPaneGUID">The WPF UI Pane containing MapFind Results "after" the event occurred.</param>
		public MapFindPaneEventArgs(string oldPaneGUID = "", string newPaneGUID = "")
		{
			// Omitted GUIDs default to empty, not null; an explicit null is stored as passed.
			// Setters are internal, so listeners cannot change these values.
			OldPaneGUID = oldPaneGUID;
			NewPaneGUID = newPaneGUID;
		}
		#endregion

		/// <summary>The WPF UI Pane containing MapFind Results "before" the event occurred.</summary>
		public string OldPaneGUID { get; internal set; }

		/// <summary>The WPF UI Pane containing MapFind Results "after" the event occurred.</summary>
		public string NewPaneGUID { get; internal set; }
	}
}
