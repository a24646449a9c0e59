using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Property settings to specify where to download and unpack files
	/// </summary>
	/// <remarks>
	/// To use this object, get it from the static application property
	/// </remarks>
	public class DownloadOptions
	{
		/// <summary>
		/// Each property below reads or writes the location settings live, so nothing is cached in
		/// this object.
		/// </summary>
		internal DownloadOptions()
		{
		}

		/// <summary>
		/// Staging location for creating offline packages; check folder for exisitence and write access.
		/// Null or empty values are replaced with the default.
		/// </summary>
		public string StagingLocation
		{
			get
			{
				string strLocPath = "";
				LocationOptionsManager.GetStagingLocation(ref strLocPath, false, true);

				return strLocPath;
			}
			set
			{
				// Null is turned into an empty string, which the location manager treats as the
				// default; a non-empty path that fails the existence and write check is ignored
				// silently, leaving the old value.
				if (string.IsNullOrEmpty(value))
					value = "";
				else if (!LocationOptionsManager.IsValidPath(LocationOptionType.LocationType_Staging, value, false))
					return;

				LocationOptionsManager.SetStagingLocation(value);
			}
		}

		/// <summary>
		/// Location for unpacking .ppkx files; check folder for exisitence and write access.
		/// Null or empty values are replaced with the default.
		/// </summary>
		public string UnpackPPKXLocation
		{
			get
			{
				string strLocPath = "";
				// Only the path is returned; the two flags are read alongside it because the call
				// fills all three.
				bool bAskLocation = false, bUnpackToProjectLocation = false;
				LocationOptionsManager.GetLocationSettingInfo(LocationOptionType.LocationType_UnpackingPPKX, out strLocPath, out bAskLocation, out bUnpackToProjectLocation);

				return strLocPath;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					value = "";
				else if (!LocationOptionsManager.IsValidPath(LocationOptionType.LocationType_UnpackingPPKX, value, false))
					return;

				LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_UnpackingPPKX,
					LocationOption.LocationOption_ToLocation, value, null);
			}
		}

		/// <summary>
		/// Check whether to ask for location when unpacking .ppkx files
		/// </summary>
		public bool AskForUnpackPPKXLocation
		{
			get
			{
				string strLocPath = "";
				bool bAskLocation = false, bUnpackToProjectLocation = false;
				LocationOptionsManager.GetLocationSettingInfo(LocationOptionType.LocationType_UnpackingPPKX, out strLocPath, out bAskLocation, out bUnpackToProjectLocation);

				return bAskLocation;
			}
			set
			{
				// The current path is read before switching modes so that turning asking off
				// restores that same path instead of clearing it.
				string oldToLocation = UnpackPPKXLocation;
				// Asking for a location is stored as its own option with empty paths, so turning
				// it on replaces the to-location setting.
				if (value == true)
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_UnpackingPPKX, LocationOption.LocationOption_AskLocation, "", "");
				else
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_UnpackingPPKX, LocationOption.LocationOption_ToLocation, oldToLocation, null);
			}
		}

		/// <summary>
		/// Location for unpacking files other than .ppkx and .pmpkx, check folder for exisitence and write access
		/// </summary>
		public string UnpackOtherLocation
		{
			get
			{
				string strLocPath = "";
				bool bAskLocation = false, bUnpackToProjectLocation = false;
				LocationOptionsManager.GetLocationSettingInfo(LocationOptionType.LocationType_Unpacking, out strLocPath, out bAskLocation, out bUnpackToProjectLocation);

				return strLocPath;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					value = "";
				else if (!LocationOptionsManager.IsValidPath(LocationOptionType.LocationType_Unpacking, value, false))
					return;

				LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_Unpacking,
					LocationOption.LocationOption_ToLocation, value, null);
			}
		}

		/// <summary>
		/// Check whether to ask for location when unpacking files other than .ppkx and .pmpkx
		/// </summary>
		public bool AskForUnpackOtherLocation
		{
			get
			{
				string strLocPath = "";
				bool bAskLocation = false, bUnpackToProjectLocation = false;
				LocationOptionsManager.GetLocationSettingInfo(LocationOptionType.LocationType_Unpacking, out strLocPath, out bAskLocation, out bUnpackToProjectLocation);

				return bAskLocation;
			}
			set
			{
				string oldToLocation = UnpackOtherLocation;
				if (value == true)
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_Unpacking, LocationOption.LocationOption_AskLocation, "", "");
				else
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_Unpacking, LocationOption.LocationOption_ToLocation, oldToLocation, null);
			}
		}

		/// <summary>
		/// Check whether to unpack files to project location
		/// </summary>
		public bool UnpackOtherToProjectLocation
		{
			get
			{
				string strLocPath = "";
				bool bAskLocation = false, bUnpackToProjectLocation = false;
				LocationOptionsManager.GetLocationSettingInfo(LocationOptionType.LocationType_Unpacking, out strLocPath, out bAskLocation, out bUnpackToProjectLocation);

				return bUnpackToProjectLocation;
			}
			set
			{
				string oldToLocation = UnpackOtherLocation;
				// Unpacking to the project and asking are both options of the same setting, so
				// setting this true also turns asking off, and setting it false returns to the
				// path read above.
				if (value == true)
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_Unpacking, LocationOption.LocationOption_ToProject, "", "");
				else
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_Unpacking, LocationOption.LocationOption_ToLocation, oldToLocation, null);
			}
		}


		/// <summary>
		/// Location for downloading and unpacking offline maps; check folder for exisitence and write access.
		/// Null or empty values are replaced with the default.
		/// </summary>
		public string OfflineMapsLocation
		{
			get
			{
				string strLocPath = "";
				bool bAskLocation = false, bUnpackToProjectLocation = false;
				LocationOptionsManager.GetLocationSettingInfo(LocationOptionType.LocationType_OfflineMaps, out strLocPath, out bAskLocation, out bUnpackToProjectLocation);

				return strLocPath;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					value = "";
				else if (!LocationOptionsManager.IsValidPath(LocationOptionType.LocationType_OfflineMaps, value, false))
					return;

				LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_OfflineMaps,
					LocationOption.LocationOption_ToLocation, value, null);
			}
		}

		/// <summary>
		/// Check whether to ask for location for offline maps
		/// </summary>
		public bool AskForOfflineMapsLocation
		{
			get
			{
				string strLocPath = "";
				bool bAskLocation = false, bUnpackToProjectLocation = false;
				LocationOptionsManager.GetLocationSettingInfo(LocationOptionType.LocationType_OfflineMaps, out strLocPath, out bAskLocation, out bUnpackToProjectLocation);

				return bAskLocation;
			}
			set
			{
				string oldToLocation = OfflineMapsLocation;
				if (value == true)
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_OfflineMaps, LocationOption.LocationOption_AskLocation, "", "");
				else
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_OfflineMaps, LocationOption.LocationOption_ToLocation, oldToLocation, null);
			}
		}

		/// <summary>
		/// Check whether to unpack offline maps to project location
		/// </summary>
		public bool OfflineMapsToProjectLocation
		{
			get
			{
				string strLocPath = "";
				bool bAskLocation = false, bUnpackToProjectLocation = false;
				LocationOptionsManager.GetLocationSettingInfo(LocationOptionType.LocationType_OfflineMaps, out strLocPath, out bAskLocation, out bUnpackToProjectLocation);

				return bUnpackToProjectLocation;
			}
			set
			{
				string oldToLocation = OfflineMapsLocation;
				if (value == true)
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_OfflineMaps, LocationOption.LocationOption_ToProject, "", "");
				else
					LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_OfflineMaps, LocationOption.LocationOption_ToLocation, oldToLocation, null);
			}
		}

		/// <summary>
		/// Preset files download location; check folder for exisitence and write access.
		/// Null or empty values are replaced with the default presets download location.
		/// </summary>
		public string PresetsLocation
		{
			get
			{
				string strLocPath = "";
				LocationOptionsManager.GetPresetLocation(ref strLocPath, false, true);

				return strLocPath;
			}
			set
			{
				// Unlike the other paths, an empty value is replaced here with the explicit
				// default presets folder before storing. A non-empty path is checked with the
				// staging rules.
				if (string.IsNullOrEmpty(value))
					value = LocationOptionsManager.GetDefaultPresetsLocation(true);
				else if (!LocationOptionsManager.IsValidPath(LocationOptionType.LocationType_Staging, value, false))
					return;

				LocationOptionsManager.SetPresetsLocation(value);
			}
		}
	}

}
