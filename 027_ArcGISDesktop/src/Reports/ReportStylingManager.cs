using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Reports
{
	/// <summary>
	/// Stylings are loaded lazily, once, into a static list. Callers receive copies.
	/// </summary>
	public static class ReportStylingManager
	{
		private static List<string> _stylings = new List<string>();
		private static volatile bool _initialized = false;

		/// <summary>
		/// Get all the report styling information.
		/// </summary>
		public static IReadOnlyList<string> GetStylings()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			// The sync path checks the thread first, so the async path sends the first load
			// through QueuedTask.
			if (!_initialized)
				LoadStylings();
			var stylings = _stylings.ToList();
			return stylings;		
		}

		/// <summary>
		/// Get all the report styling information asynchronously.
		/// </summary>
		public static Task<IReadOnlyList<string>> GetStylingsAsync()
		{
			// Once loaded, the list is returned at once without queuing any work.
			if (_initialized)
				return Task.FromResult((IReadOnlyList<string>)_stylings.ToList());
			else
				return QueuedTask.Run(() => GetStylings());
		}

		private static void LoadStylings()
		{
			if (!_initialized)
			{
				// The flag is set after the names are added. The list is not locked, so
				// concurrent first loads must not happen.
                _stylings.Add("Black and White");
                _stylings.Add("Cool Tones");
                _stylings.Add("Warm Tones");
				_initialized = true;
            }
        }


    }
}
