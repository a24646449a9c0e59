using System.Runtime.InteropServices;

namespace QuaneniaSoftware.Windows.Interop
{
	/// <summary>The native POINT structure.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct POINT
	{
		public int x;
		public int y;
	}

	/// <summary>The native RECT structure.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
