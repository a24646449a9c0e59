/*
 * Win32 WINDOWPLACEMENT mirrored in sequential layout for marshalling, and serializable for
 * storing.
 */
namespace ArcGIS.Desktop.Internal.Framework.Win32
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Win32 WINDOWPLACEMENT structure.,  Used by GetWindowPlacement.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWPLACEMENT
	{
		/// <summary>
		/// Win32 expects the structure's byte size here.
		/// </summary>
		public int length;
		public int flags;
		public int showCmd;
		public POINT minPosition;
		public POINT maxPosition;
		public RECT normalPosition;
	}
}
