/*
 * Describes one tiling scheme choice: a key, a display name that raises change notifications, an
 * optional file path, a tooltip and an automation ID. The static strings pair each scheme key with
 * a short automation ID, but the constructor does not look them up, so callers pass both.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
	internal class TilingSchemaViewModel : PropertyChangedBase
	{
		/// <summary>
		/// Scheme key names, one per choice, held in KeyName.
		/// </summary>
		internal static string TilingSchemeOnline = "ArcGISOnlineTilingScheme";
		internal static string TilingSchemeWGS84 = "WGS84TilingScheme";
		internal static string TilingSchemeSelectFile = "FileTilingScheme";
		internal static string TilingSchemeSelectService = "ExistingServiceTilingScheme";
		internal static string TilingSchemeAutoSuggest = "AutoSuggestTilingScheme";
		internal static string TilingSchemeSameAsBasemap = "SameAsBasemapTilingScheme";
		internal static string TilingSchemeCGCS2000 = "CGCS2000TilingScheme";

		/// <summary>
		/// Automation IDs matching the keys above in order.
		/// </summary>
		internal static string TilingSchemeOnlineAutoID = "agoTS";
		internal static string TilingSchemeWGS84AutoID = "wgs84TS";
		internal static string TilingSchemeSelectFileAutoID = "fileTS";
		internal static string TilingSchemeSelectServiceAutoID = "existingServiceTS";
		internal static string TilingSchemeAutoSuggestAutoID = "autoSuggestTS";
		internal static string TilingSchemeSameAsBasemapAutoID = "basemapTS";
		internal static string TilingSchemeCGCS2000AutoID = "cgcs2000TS";

		private string _displayName;
		public string KeyName { get; set; }

		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			set
			{
				SetProperty(ref _displayName, value, () => DisplayName);
			}
		}

		public string FilePath { get; set; }
		public string ToolTip { get; set; }

		public string AutomationID { get; set; }

		/// <summary>
		/// Only DisplayName notifies bindings; the other properties are plain auto-properties, and
		/// automationID is empty when omitted.
		/// </summary>
		public TilingSchemaViewModel(string keyName, string displayName, string path, string tooltip, string automationID = "")
		{
			KeyName = keyName;
			DisplayName = displayName;
			FilePath = path;
			ToolTip = tooltip;
			AutomationID = automationID;
		}
	}
}
