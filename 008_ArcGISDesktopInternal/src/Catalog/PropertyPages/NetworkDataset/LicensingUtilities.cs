/*
 * Queries license state through native functions in UIFrameworkUtil.dll and caches each answer in
 * a static nullable field. The native call for each check therefore runs only on the first call,
 * and later calls return the cached value. HasStandardLicense compares the reported level against
 * the Standard value. HasNetworkAnalystExtensionLicense can mirror its cached result into a
 * framework application state.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal static class LicensingUtilities
    {
        private enum LicenseLevel
        {
            Basic = 100,
            Standard = 200,
            Advanced = 300
        };

        private static bool? _licenseCache = null;

        [DllImport("UIFrameworkUtil.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "GetLicenseLevel")]
        private static extern Int32 GetLicenseLevel();

        /// <summary>
        /// Returns whether the application's license allows users to edit network datasets or any other standard level capabilities.
        /// </summary>
        public static bool HasStandardLicense()
        {
            if (_licenseCache != null)
            {
                // Return the license that was polled earlier.
                return _licenseCache.Value;
            }

            // Any level at or above Standard counts, so Advanced (300) passes and Basic (100) does
            // not.
            _licenseCache = (GetLicenseLevel() >= ((int)LicenseLevel.Standard));
            return _licenseCache.Value;
        }

        [DllImport("UIFrameworkUtil.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "IsExtensionLicenseAvailable")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool IsExtensionLicenseAvailable(int extensionCode);

        [DllImport("UIFrameworkUtil.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "IsExtensionLicenseCheckedOut")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool IsExtensionLicenseCheckedOut(int extensionCode);

        private const int _networkAnalystExtensionCode = 8;

        private static bool? _cachedNAXLicense = null;
        private const string _esri_license_hasNetworkAnalystExtensionLicenseState = "esri_license_hasNetworkAnalystExtensionLicenseState";

        public static bool HasNetworkAnalystExtensionLicense(bool updateAppState = false)
        {
            if (_cachedNAXLicense == null)
            {
                // The check asks whether the extension license is checked out, not merely
                // available. The result is cached even when it is false.
                _cachedNAXLicense = IsExtensionLicenseCheckedOut(_networkAnalystExtensionCode);
            }

            // With updateAppState, the framework state is set from the cached value on each call,
            // so it follows the first query rather than a fresh one.
            if (updateAppState)
            {
                if (_cachedNAXLicense.Value)
                {
                    FrameworkApplication.State.Activate(_esri_license_hasNetworkAnalystExtensionLicenseState);
                }
                else
                {
                    FrameworkApplication.State.Deactivate(_esri_license_hasNetworkAnalystExtensionLicenseState);
                }
            }

            return _cachedNAXLicense.Value;
        }
    }
}
