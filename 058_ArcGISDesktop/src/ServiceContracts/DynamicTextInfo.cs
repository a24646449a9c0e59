/*
 * Holds camera and extent values, marshaled as a sequential block of eleven doubles: heading,
 * pitch, roll, scale, the eye's X, Y and Z, a start and end time, and a range minimum and maximum.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace ServiceContracts
{
	/// <summary>
	/// With sequential layout and only 8-byte R8 fields there is no padding, so the struct is 11 ×
	/// 8 = 88 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public struct DynamicTextInfo
	{
		[MarshalAs(UnmanagedType.R8)]
		public double cameraHeading;
		[MarshalAs(UnmanagedType.R8)]
		public double cameraPitch;
		[MarshalAs(UnmanagedType.R8)]
		public double cameraRoll;
		[MarshalAs(UnmanagedType.R8)]
		public double cameraScale;
		[MarshalAs(UnmanagedType.R8)]
		public double cameraEyeX;
		[MarshalAs(UnmanagedType.R8)]
		public double cameraEyeY;
		[MarshalAs(UnmanagedType.R8)]
		public double cameraEyeZ;
		[MarshalAs(UnmanagedType.R8)]
		public double startTime;
		[MarshalAs(UnmanagedType.R8)]
		public double endTime;
		[MarshalAs(UnmanagedType.R8)]
		public double rangeMin;
		[MarshalAs(UnmanagedType.R8)]
		public double rangeMax;
	}
}
