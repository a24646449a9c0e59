/*
 * Declares the COM contract through which managed code reads and writes a database lock listing
 * held by a native object. It carries header values (title, refresh time, user name and admin
 * flag) and a set of per-item arrays describing objects, locks, sessions and branches. Each value
 * has a getter and a setter, and GetLockProperties returns all of them in one call. The interface
 * is IUnknown-based and imported, so methods are called by vtable slot: adding, removing or
 * reordering members shifts every later slot.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract
{
	/// <summary>
	/// The Guid is the interface identifier used when casting a native object to this type, and the
	/// cast fails if the object does not implement it. EditorBrowsable Never hides the interface
	/// from IntelliSense.
	/// </summary>
	[Guid("6CECF2C5-FD5F-427A-B84B-AE9D1F291BDE")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDatabaseLockInfoListInterop
	{
		/// <summary>
		/// Returned strings arrive as BSTRs that the marshaller frees. The setters take plain
		/// strings, which COM interop also marshals as BSTR by default.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTitle();
		void SetTitle(string title);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLastRefreshTime();
		void SetLastRefreshTime(string lastRefreshTime);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetUserName();
		void SetUserName(string userName);
		/// <summary>
		/// The flag crosses as a 16-bit VARIANT_BOOL. SetIsUserAdmin has no attribute but gets the
		/// same default on a COM interface.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool GetIsUserAdmin();
		void SetIsUserAdmin(bool isUserAdmin);
		/// <summary>
		/// Per-item values come back as SAFEARRAYs of BSTR. Nothing in this interface ties the
		/// lengths of the separate arrays together, so code that indexes several of them at once
		/// should check their lengths.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetObjectNames();
		void SetObjectNames(string[] objectNames);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetObjectTypes();
		void SetObjectTypes(string[] objectTypes);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetObjectOwners();
		void SetObjectOwners(string[] objectOwners);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetLockTypes();
		void SetLockTypes(string[] lockTypes);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetLockOwners();
		void SetLockOwners(string[] lockOwners);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetLockModes();
		void SetLockModes(string[] lockModes);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetLockAcquiredTimes();
		void SetLockAcquiredTimes(string[] lockAcquiredTimes);
		/// <summary>
		/// Ownership flags travel as 32-bit integers in a VT_I4 SAFEARRAY, so each entry is an int
		/// rather than a bool.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetIsLockOwner();
		void SetIsLockOwner(int[] isLockOwner);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetSessionIds();
		void SetSessionIds(int[] sessionIds);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetLockExpirationTimes();
		void SetLockExpirationTimes(string[] lockExpirationTimes);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetServiceNames();
		void SetServiceNames(string[] serviceNames);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetBranchLockSessionIds();
		void SetBranchLockSessionIds(string[] branchLockSessionIDs);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetIsBranchVersion();
		void SetIsBranchVersion(int[] isBranchVersion);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetBranchIds();
		void SetBranchIds(int[] branchIDs);
		/// <summary>
		/// Returns every value through out parameters in one round trip. The out order differs from
		/// the getter order, since session ids follow service names here. The positions must match
		/// the native method, so do not reorder them to mirror the getters.
		/// </summary>
		void GetLockProperties([MarshalAs(UnmanagedType.BStr)] out string title,
			[MarshalAs(UnmanagedType.BStr)] out string lastRefreshTime,
			[MarshalAs(UnmanagedType.BStr)] out string userName,
			[MarshalAs(UnmanagedType.VariantBool)] out bool isUserAdmin,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] objectNames,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] objectTypes,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] objectOwners,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] lockTypes,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] lockOwners,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] lockModes,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] lockAcquiredTimes,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] out int[] isLockOwners,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] lockExpirationTimes,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] serviceNames,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] out int[] sessionIds,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] branchLockSessionIds,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] out int[] isBranchVersions,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] out int[] branchIds);
	}
}
