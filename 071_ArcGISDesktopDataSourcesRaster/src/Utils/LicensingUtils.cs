/*
 * Answers license questions for the add-in by calling native functions in UIFrameworkUtil.dll for
 * the product license level and for whether an extension license is checked out, caching each
 * answer in a nullable static field on first request. The Setup methods copy the cached extension
 * answers into named application states, activating or deactivating them so state-driven UI
 * follows the license. The Has methods can be called in any order, but the first call fixes the
 * answer for the rest of the process because nothing in the class clears these caches.
 */
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework;
using MindFusion.Licensing;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
	internal static class LicensingUtils
	{
		/// <summary>
		/// Numeric license levels returned by the native level query; a level of 250 would count as
		/// standard but not advanced.
		/// </summary>
		internal const int c_LicensingLevel_Standard = 200;
		internal const int c_LicensingLevel_Advanced = 300;

		//ImageAnalystExtension
		public const int c_Licensing_ImageAnalystExtensionCode = 86;
		public const string c_Licensing_HasImageAnalystExtensionLicense = @"esri_license_hasImageAnalystExtensionLicenseState";

		//SpatialAnalystExtension
		public const int c_Licensing_SpatialAnalystExtensionCode = 10;
		public const string c_Licensing_HasSpatialAnalystExtensionLicense = @"esri_license_hasSpatialAnalystExtensionLicenseState";

		//RealityMappingExtension
		public const int c_Licensing_RealityMappingExtensionCode = 94;
		public const string c_Licensing_HasRealityMappingExtensionLicense = @"esri_license_hasRealityMappingExtensionLicenseState";

		[DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = false)]
		static extern int GetLicenseLevel();
		static int? _cachedLicenseLevel = null;
		/// <summary>
		/// Calls native code only while the cache is null; any returned level, zero included, is
		/// then cached and returned from then on.
		/// </summary>
		public static int GetCurrentLicenseLevel()
		{
			if (_cachedLicenseLevel == null)
				_cachedLicenseLevel = GetLicenseLevel();
			return (int)_cachedLicenseLevel;
		}

		public static bool HasStandardLicense()
		{
			return GetCurrentLicenseLevel() >= c_LicensingLevel_Standard;
		}

		/// <summary>
		/// Exact match on 300, while HasStandardLicense uses &gt;=; with level 300 both return
		/// true, with level 200 only the standard check does.
		/// </summary>
		public static bool HasAdvancedLicense()
		{
			return GetCurrentLicenseLevel() == c_LicensingLevel_Advanced;
		}

		public static bool HasStandardOrAdvancedLicense()
		{
			return HasStandardLicense() || HasAdvancedLicense();
		}

		[DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = false)]
		[return: MarshalAs(UnmanagedType.U1)]
		static extern bool IsExtensionLicenseAvailable(int extensionCode);

		static bool? _cachedIAELicense = null;
		/// <summary>
		/// Uses the checked-out query; a false answer is cached too, so a license checked out later
		/// in the session is not seen here.
		/// </summary>
		internal static bool HasImageAnalystExtensionLicense()
		{
			if (_cachedIAELicense == null)
				_cachedIAELicense = IsExtensionLicenseCheckedOut(c_Licensing_ImageAnalystExtensionCode);
			return (bool)_cachedIAELicense;
		}

		/// <summary>
		/// Evaluates and caches the license on first use, then mirrors it into application state;
		/// calling again re-applies the cached value.
		/// </summary>
		internal static void SetupImageAnalystExtensionLicenseState()
		{
			SetImageAnalystExtensionLicenseState(HasImageAnalystExtensionLicense());
		}

		[DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = false)]
		[return: MarshalAs(UnmanagedType.U1)]
		static extern bool IsExtensionLicenseCheckedOut(int extensionCode);

		static bool? _cachedSAELicense = null;
		internal static bool HasSpatialAnalystExtensionLicense()
		{
			if (_cachedSAELicense == null)
				_cachedSAELicense = IsExtensionLicenseCheckedOut(c_Licensing_SpatialAnalystExtensionCode);
			return (bool)_cachedSAELicense;
		}

		internal static void SetupSpatialAnalystExtensionLicenseState()
		{
			SetSpatialAnalystExtensionLicenseState(HasSpatialAnalystExtensionLicense());
		}

		/// <summary>
		/// Short-circuits, so the Spatial Analyst query runs only when Image Analyst is not
		/// licensed.
		/// </summary>
		internal static bool HasIAOrSAExtensionLicense()
		{
			return HasImageAnalystExtensionLicense() || HasSpatialAnalystExtensionLicense();
		}

		static bool? _cachedRMELicense = null;
		internal static bool HasRealityMappingExtensionLicense()
		{
			// The && short-circuits, so the license level is read only when the extension is
			// checked out, and a false result is cached either way.
			if (_cachedRMELicense == null)
				// Standard or advanced license required for RME
				_cachedRMELicense = IsExtensionLicenseCheckedOut(c_Licensing_RealityMappingExtensionCode) && HasStandardOrAdvancedLicense();
			return (bool)_cachedRMELicense;
		}

		internal static void SetupRealityMappingExtensionLicenseState()
		{
			SetRealityMappingExtensionLicenseState(HasRealityMappingExtensionLicense());
		}

		internal static void SetupMindFusionLicense()
		{
			// When running as Drone2Map the library license is never registered.
			if (DataSourcesRasterUtils.IsRunningAsDrone2Map)
				return; // exit if running in Drone2Map

			LicenseManager.AddLicense("YOUR_MINDFUSION_LICENSE_KEY");
		}

		/// <summary>
		/// Activate and Deactivate toggle the state by its id, so any UI keyed on that id follows
		/// the license.
		/// </summary>
		static void SetImageAnalystExtensionLicenseState(bool isLicensed)
		{
			if (isLicensed)
				FrameworkApplication.State.Activate(c_Licensing_HasImageAnalystExtensionLicense);
			else
				FrameworkApplication.State.Deactivate(c_Licensing_HasImageAnalystExtensionLicense);
		}

		static void SetSpatialAnalystExtensionLicenseState(bool isLicensed)
		{
			if (isLicensed)
				FrameworkApplication.State.Activate(c_Licensing_HasSpatialAnalystExtensionLicense);
			else
				FrameworkApplication.State.Deactivate(c_Licensing_HasSpatialAnalystExtensionLicense);
		}

		static void SetRealityMappingExtensionLicenseState(bool isLicensed)
		{
			if (isLicensed)
				FrameworkApplication.State.Activate(c_Licensing_HasRealityMappingExtensionLicense);
			else
				FrameworkApplication.State.Deactivate(c_Licensing_HasRealityMappingExtensionLicense);
		}
	}
}
