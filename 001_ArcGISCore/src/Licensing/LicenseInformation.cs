using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Licensing;

namespace ArcGIS.Core.Licensing
{
    /// <summary>
    /// Provides information about the application licenses.
    /// </summary>
    /// <since>1.1</since>
    public static class LicenseInformation
  {
    #region DllImport

    /// <summary>
    /// Each entry point in UIFrameworkUtil.dll is bound by name, so renaming EntryPoint or changing
    /// a parameter type breaks the call at runtime, not at build time. The U1 return marshalling
    /// reads a one-byte native boolean; without it the default four-byte BOOL would be assumed.
    /// </summary>
    [DllImport("UIFrameworkUtil.dll", EntryPoint = "IsExtensionLicenseAvailable", CharSet = CharSet.Unicode, SetLastError = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool IsExtensionLicenseAvailable(int extensionCode);

    /// <summary>
    /// The managed name carries an E prefix so it cannot clash with the public CheckoutLicense
    /// wrapper that takes a LicenseCodes value.
    /// </summary>
    [DllImport("UIFrameworkUtil.dll", EntryPoint = "CheckoutLicense", CharSet = CharSet.Unicode, SetLastError = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool ECheckoutLicense(int extensionCode);

        /// <summary>
        /// Prefixed for the same reason as ECheckoutLicense, since the public wrapper is also named
        /// CheckinLicense.
        /// </summary>
        [DllImport("UIFrameworkUtil.dll", EntryPoint = "CheckinLicense", CharSet = CharSet.Unicode, SetLastError = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool ECheckinLicense(int extensionCode);

        /// <summary>
        /// Returns a raw integer level; only 100, 200 and 300 are mapped by Level, and any other
        /// value reads as LicenseLevels.None.
        /// </summary>
        [DllImport("UIFrameworkUtil.dll", EntryPoint = "GetLicenseLevel", CharSet = CharSet.Unicode, SetLastError = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static extern int GetLicenseLevel();

        /// <summary>
        /// The date comes back as a BSTR that the marshaller frees after copying it into a managed
        /// string. The integer result tells which case applies: 1 for non-expiring, 0 for a dated
        /// license, anything else for not found or invalid.
        /// </summary>
        [DllImport("UIFrameworkUtil.dll", EntryPoint = "GetLicenseExpirationDate", CharSet = CharSet.Unicode, SetLastError = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static extern int GetLicenseExpirationDate(int extensionCode, [MarshalAs(UnmanagedType.BStr)] out string expDate);

        [DllImport("UIFrameworkUtil.dll", EntryPoint = "IsExtensionLicenseCheckedOut", CharSet = CharSet.Unicode, SetLastError = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool IsExtensionLicenseCheckedOut(int extensionCode);

        /// <summary>
        /// Unsigned, so a count can never be negative; zero means no seat is free.
        /// </summary>
        [DllImport("UIFrameworkUtil.dll", EntryPoint = "GetLicenseAvailabilityCount", CharSet = CharSet.Unicode, SetLastError = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static extern uint GetLicenseAvailabilityCount(int extensionCode);

        #endregion DllImport

        /// <summary>
        /// Checks out a license that represents an extension.
        /// </summary>
        /// <param name="code">The license extension.</param>
        /// <returns><c>true</c> if the license was successfully checked out, otherwise, <c>false</c>.</returns>
        public static bool CheckoutLicense(LicenseCodes code)
        {
            // The enum is passed as its underlying integer, so the LicenseCodes values must match
            // the codes the native library expects.
            return ECheckoutLicense((int)code);
        }

        /// <summary>
        /// Checks a license back in that represents an extension.
        /// </summary>
        /// <param name="code">The license extension.</param>
        /// <returns><c>true</c> if the license was successfully checked back in, otherwise, <c>false</c>.</returns>
        public static bool CheckinLicense(LicenseCodes code)
        {
            return ECheckinLicense((int)code);
        }

        /// <summary>
        /// Gets the expiration date of the license that represents an extension.
        /// </summary>
        /// <param name="code">The extension license.</param>
        /// <returns>The expiration date of a license that represents an extension or, null if the 
        /// license is not found or invalid.
        /// <para>If the license is non-expiring, <see cref="DateTime.MaxValue"/> is returned.</para></returns>
        public static DateTime? GetExpirationDate(LicenseCodes code)
        {
            string date;

            // The out string is only read when retVal is 0; for other results its content is not
            // used.
            int retVal = GetLicenseExpirationDate((int)code, out date);

            // DateTime.MaxValue stands for "never expires", so callers can compare it against any
            // real date without a special case.
            if (retVal == 1) //Non-expiring
                return DateTime.MaxValue;
            // DateTime.Parse uses the current culture, so the text must be in a form that culture
            // accepts; if it is not, a FormatException propagates instead of null being returned.
            if (retVal == 0) //Expiring
                return DateTime.Parse(date);

            // Any result other than 0 or 1 is treated as a missing or invalid license.
            return null;
        }

        /// <summary>
        /// Gets the license level.
        /// </summary>
        /// <value>The license level.</value>
        public static LicenseLevels Level
        {
            get
            {
                int licseLevel = GetLicenseLevel();
                // For example, a native result of 200 yields Standard, while 0 or 150 yields None.
                if (licseLevel == 100)
                    return LicenseLevels.Basic;
                if (licseLevel == 200)
                    return LicenseLevels.Standard;
                if (licseLevel == 300)
                    return LicenseLevels.Advanced;

                return LicenseLevels.None;
            }
        }

        /// <summary>
        /// Checks to determine if a license is checked out.
        /// </summary>
        /// <param name="code">The license extension.</param>
        /// <returns><c>true</c> if the license that represents an extension is checked out, otherwise, <c>false</c></returns>
        public static bool IsCheckedOut(LicenseCodes code)
        {
            return IsExtensionLicenseCheckedOut((int)code);
        }

        /// <summary>
        /// Determines the number of shared license seats for a product or extension of that product that are available for checkout.
        /// </summary>
        /// <param name="code">The license extension.</param>
        /// <returns>The number of shared license seats available for checkout. For non-shared licenses, this value will always be 1.</returns>
        public static uint GetAvailabilityCount(LicenseCodes code)
        {
            return GetLicenseAvailabilityCount((int)code);
        }
  }
}
