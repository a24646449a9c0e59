/*
 * COM-visible structs that carry listings of database connections, database instances with their
 * versions, and locks across interop. Strings are marshaled as BSTRs, arrays as SAFEARRAYs and
 * booleans as VARIANT_BOOL. Yes/no columns such as IsDirectConnect travel as int arrays rather
 * than bool arrays.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract
{
	[ComVisible(true), EditorBrowsable(EditorBrowsableState.Never)]
	internal struct DatabaseConnectionInfoList
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string Title;
		[MarshalAs(UnmanagedType.BStr)]
		public string LastRefreshTime;
		/// <summary>
		/// Each array is a separate SAFEARRAY, and nothing in the struct makes their lengths match.
		/// </summary>
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] Name;
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] SessionID;
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] IsDirectConnect;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] ClientName;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] ConnectionTime;
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] IsConnectionOwner;
	}
	[ComVisible(true), EditorBrowsable(EditorBrowsableState.Never)]
	internal struct DatabaseInstanceList
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string DatabaseInstance;
		/// <summary>
		/// It has no MarshalAs attribute, so it crosses as a plain 32-bit integer.
		/// </summary>
		public int VersionType;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] VersionList;
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] IsDefaultVersion;
		/// <summary>
		/// VARIANT_BOOL is 2 bytes, with true sent as -1.
		/// </summary>
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool SupportsBranch;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool SupportsVersion;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool SupportsHistoricalVersion;
		public string[] HistoricalVersionList;
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] IsDefaultHistoricalVersion;
	}
	[ComVisible(true), EditorBrowsable(EditorBrowsableState.Never)]
	internal struct DatabaseLockInfoList
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string Title;
		[MarshalAs(UnmanagedType.BStr)]
		public string LastRefreshTime;
		[MarshalAs(UnmanagedType.BStr)]
		public string UserName;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool IsUserAdmin;
		/// <summary>
		/// These per-lock columns are independent SAFEARRAYs; nothing in the struct enforces equal
		/// lengths.
		/// </summary>
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] ObjectName;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] ObjectType;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] ObjectOwner;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] LockType;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] LockOwner;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] LockMode;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] LockAcquiredTime;
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] IsLockOwner;
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] SessionID;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] LockExpirationTime;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] ServiceName;
		[MarshalAs(UnmanagedType.SafeArray)]
		public string[] BranchLockSessionID;
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] IsBranchVersion;
		[MarshalAs(UnmanagedType.SafeArray)]
		public int[] BranchID;
	}
}
