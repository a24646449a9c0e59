using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
	/// <summary>
	/// The running instance of a COM server, as the framework's Marshal.GetActiveObject gave it
	/// (that member is not in .NET): the class id of the program id, then the object that the
	/// running object table holds for it. Throws the COM error when none runs.
	/// </summary>
	internal static class ComMarshal
	{
		public static object GetActiveObject(string progID)
		{
			Marshal.ThrowExceptionForHR(CLSIDFromProgID(progID, out Guid clsid));
			Marshal.ThrowExceptionForHR(GetActiveObject(ref clsid, IntPtr.Zero, out object obj));
			return obj;
		}

		[DllImport("ole32.dll", CharSet = CharSet.Unicode)]
		private static extern int CLSIDFromProgID(string lpszProgID, out Guid pclsid);

		[DllImport("oleaut32.dll")]
		private static extern int GetActiveObject(ref Guid rclsid, IntPtr pvReserved, [MarshalAs(UnmanagedType.IUnknown)] out object ppunk);
	}
}
