using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core.Utilities
{
	/// <summary>
	/// Use this IDisposable class to disable the wait cursor while still
	/// in a <see cref="T:ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>
	/// </summary>
	internal sealed class DisableMouseWaitCursor : IDisposable
	{
		private Cursor _cursor;
		/// <summary>
		/// Stores the current override cursor and clears it; Dispose puts the stored cursor back,
		/// so nested instances must be disposed in reverse order.
		/// </summary>
		public DisableMouseWaitCursor()
		{
			// disable busy:
			_cursor = Mouse.OverrideCursor;
			Mouse.OverrideCursor = null;
		}

		#region IDisposable Members

		public void Dispose()
		{
			// restore busy
			Mouse.OverrideCursor = _cursor;
		}

		#endregion
	}
}
