/*
 * Carries the results of a credential prompt across native interop as one struct of two-byte
 * VARIANT_BOOL flags and BSTR strings.
 */
namespace ArcGIS.Desktop.Core
{
    using System.Runtime.InteropServices;

	/// <summary>
	/// Sequential layout keeps the fields in their declared order, so reordering them changes the
	/// layout the native side reads.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ServiceCredentialsInfo
	{
        [MarshalAs(UnmanagedType.VariantBool)]
		public bool IsCanceled;
        [MarshalAs(UnmanagedType.VariantBool)]
		public bool SaveUserPassword;
        [MarshalAs(UnmanagedType.BStr)]
		public string userName;
        [MarshalAs(UnmanagedType.BStr)]
		public string password;
        [MarshalAs(UnmanagedType.BStr)]
		public string url;
        [MarshalAs(UnmanagedType.BStr)]
		public string authenticationInfo;
        [MarshalAs(UnmanagedType.VariantBool)]
		public bool supportsCustomAuthentication;
	}
}
