using System;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
	/// <summary>
	/// EventArgs for the ArcGIS Default Symbols changed event.
	/// </summary>
	public class DefaultStyleChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Construct a DefaultStyleChangedEventArgs passing the symbol XML string.
		/// </summary>
		/// <param name="symXML"></param>
		public DefaultStyleChangedEventArgs(string symXML)
		{
			// Stored as given with no check, so handlers must allow for a null value.
			SymXML = symXML;
		}

		/// <summary>
		/// Symbol Xml. This may be null.
		/// </summary>
		public string SymXML { get; set; }
	}
}
