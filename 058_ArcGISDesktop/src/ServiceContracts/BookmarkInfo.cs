/*
 * Carries one bookmark across a COM boundary as a sequential struct: its name and map path, video
 * and thumbnail data, an optional time extent and an optional range extent, and a group name.
 * IBookmarkService takes it by ref to add and update bookmarks, and IBookmarksSync passes it back
 * in its callbacks.
 */
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
	/// <summary>
	/// Sequential layout keeps the fields in declaration order, so adding, removing or reordering a
	/// field changes the layout both sides marshal.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public struct BookmarkInfo
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string name;

		[MarshalAs(UnmanagedType.BStr)]
		public string mapPath;

		[MarshalAs(UnmanagedType.BStr)]
		public string videoURI;

		[MarshalAs(UnmanagedType.BStr)]
		public string description;

		[MarshalAs(UnmanagedType.R8)]
		public double videoElapsedTime;

		[MarshalAs(UnmanagedType.I4)]
		public int index;

		[MarshalAs(UnmanagedType.I8)]
		public long thumbnailPtr;

		[MarshalAs(UnmanagedType.I4)]
		public int thumbnailBufSize;

		[MarshalAs(UnmanagedType.BStr)]
		public string thumbnailPath;

		/// <summary>
		/// VariantBool marshals as a 2-byte VARIANT_BOOL, where -1 means true and 0 means false,
		/// rather than a 4-byte BOOL.
		/// </summary>
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool hasTimeExtent;

		[MarshalAs(UnmanagedType.R8)]
		public double startTime;

		[MarshalAs(UnmanagedType.R8)]
		public double endTime;

		[MarshalAs(UnmanagedType.BStr)]
		public string timeReferenceXML;

		/// <summary>
		/// The enum is marshaled as a 4-byte integer, so only its numeric value crosses the
		/// boundary.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)]
		public esriTimeRelation timeRelation;

		[MarshalAs(UnmanagedType.VariantBool)]
		public bool hasRangeExtent;

		[MarshalAs(UnmanagedType.R8)]
		public double rangeMin;

		[MarshalAs(UnmanagedType.R8)]
		public double rangeMax;

		[MarshalAs(UnmanagedType.BStr)]
		public string rangeName;

		[MarshalAs(UnmanagedType.I4)]
		public RangeRelation rangeRelation;

		[MarshalAs(UnmanagedType.VariantBool)]
		public bool isExclusionRange;

		[MarshalAs(UnmanagedType.BStr)]
		public string layerRanges;

		[MarshalAs(UnmanagedType.BStr)]
		public string groupName;
	}
}
