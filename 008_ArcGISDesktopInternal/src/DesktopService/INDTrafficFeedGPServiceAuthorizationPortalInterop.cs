/*
 * Read-only COM record describing one traffic feed authorization portal. It exposes URLs, the
 * authorized and default task names, four status flags, the organization name, and an error code,
 * sub-code and message.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("8BF67C26-066D-4340-9B5B-4C83A88C6E84")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface INDTrafficFeedGPServiceAuthorizationPortalInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetPortalUrl();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTrafficDataServiceUrl();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTrafficFeedUrl();

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetAuthorizedTaskNames();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDefaultTaskName();

		/// <summary>
		/// All four status flags are one-byte I1 booleans, so each attribute must stay in step with
		/// the native signature.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsUsedAuthorizationPortal();

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsManaged();

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsActive();

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsSignedOn();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetOrganizationName();

		int GetErrorCode();

		int GetErrorSubCode();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetErrorMessage();
	}
}
