using ArcGIS.Desktop.Internal.Core;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Display settings; instances are created only inside this assembly.
	/// </summary>
	public class DisplayOptions
	{
		internal DisplayOptions()
		{
		}

		/// <summary>
		/// Clear the display cache when the app is being closed.  Turning this on can reduce the app file size,
		/// but will possibly generate performance problems when the app is subsequently opened with projects containing
		/// large numbers of unique symbols (labels, markers).  
		/// </summary>
		public bool ClearCacheWhenAppClosing
		{
			get
			{
				return SettingsHelper.MappingSettings.ClearCacheWhenAppClosing;
			}
			set
			{
				// Writes only on a change, so setting the current value leaves the stored setting
				// untouched.
				if (SettingsHelper.MappingSettings.ClearCacheWhenAppClosing != value)
				{
					SettingsHelper.MappingSettings.ClearCacheWhenAppClosing = value;
				}
			}
		}

		/// <summary>
		/// Clear the display cache.  This should only be necessary when more aggressive forms of automation have been implemented
		/// that do not clear caches as projects are closed.  After calling this method, all views within the project will be recreated.
		/// </summary>
		public Task ClearDisplayCacheAsync()
		{
			// Reopens the project without prompts, so every view in it is recreated.
			return CoreModule.ReopenProjectAndClearCacheWithoutPrompts();
		}

	}
}
