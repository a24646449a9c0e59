/*
 * Declares a COM callback interface with three groups of members. Search events are tied together
 * by a token string, results are added or removed as string arrays, and requests hand back raw
 * IntPtr or string answers. OnSearchResult returns a VARIANT_BOOL to its caller.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("B8F4A449-60BD-46C1-A2E6-A776929D23EB")]
    public interface IItemCrawlerSync
    {
		void OnSearchStart(string token);

		void OnSearchComplete(string token);

		[return: MarshalAs(UnmanagedType.VariantBool)]
        bool OnSearchResult(string token, string[] addedItems, bool bBrowsingFileMode);

		void OnRemoveStaleSearchResult(string token, string[] removedItems);

		void OnSearchCanceled(string token);

		IntPtr RequestSdeConnectionProperties(string serverName, string databasePlatform, int authenticationType, string databaseName, string userName, string connFilePath);

		/// <summary>
		/// OSA has no MarshalAs, so COM interop's default bool marshaling applies to it.
		/// </summary>
		IntPtr RequestSdeNewPassword(string serverName, string databasePlatform, string userName, string userPassword, bool OSA, string databaseName, string passwordMessage);

		string RequestEnterpriseLicenseFile();

        void SetProjectPasswordChanged();
    }
}
