using ArcGIS.Desktop.Internal.Workflow.Client;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
	/// <summary>
	/// Contains helper functions for computer system operations, like retrieving icons for file types.
	/// </summary>
	internal static class SystemUtilities
	{
		/// <summary>
		/// Show command passed to ShellExecuteEx for the Open With dialog.
		/// </summary>
		public const uint SW_NORMAL = 1;

		#region user32

		class Win32
		{
			public const uint SHGFI_ICON = 0x100;
			public const uint SHGFI_LARGEICON = 0x0;    // 'Large icon
			public const uint SHGFI_SMALLICON = 0x1;    // 'Small icon
			/// <summary>
			/// With this flag the shell answers from the extension alone, so the file need not
			/// exist.
			/// </summary>
			public const int SHGFI_USEFILEATTRIBUTES = 0x10;
			[DllImport("shell32.dll")]
			public static extern IntPtr SHGetFileInfo(string pszPath,
				uint dwFileAttributes,
				ref SHFILEINFO psfi,
				uint cbSizeFileInfo,
				uint uFlags);
		}

		/// <summary>Channels the win32 api to open the shell execute dialog.</summary>
		/// <param name="lpExecInfo">Execution parameters.</param>
		[DllImport("shell32.dll", SetLastError = true)]
		public static extern bool ShellExecuteEx(ref ShellExecuteInfo lpExecInfo);

		[DllImport("gdi32")]
		private static extern int DeleteObject(IntPtr o);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool DestroyIcon(IntPtr hIcon);
		#endregion

		/// <summary>
		/// Field order and sizes must match the native struct, since its marshalled size is passed
		/// as cbSizeFileInfo.
		/// </summary>
		public struct SHFILEINFO
		{
			public IntPtr hIcon;
			public IntPtr iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		public static ImageSource LoadFileIcon(string strFilePath)
		{
			SHFILEINFO shfi;
			shfi = new SHFILEINFO();
			Win32.SHGetFileInfo(strFilePath,
				0,
				ref shfi,
				(uint)Marshal.SizeOf(shfi),
				Win32.SHGFI_ICON |
				Win32.SHGFI_USEFILEATTRIBUTES);

			try
			{
				return Imaging.CreateBitmapSourceFromHIcon(shfi.hIcon,
				System.Windows.Int32Rect.Empty,
				System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
			}
			finally
			{
				// In finally so the handle from SHGetFileInfo is passed to DestroyIcon even when
				// conversion throws.
				if (shfi.hIcon != IntPtr.Zero)
					DestroyIcon(shfi.hIcon);
			}
		}

		/// <summary>
		/// Opens "Windows Open With" dialog.
		/// </summary>
		/// <param name="file">File to open with selected program.</param>
		public static void OpenFileUsingOpenWithDialog(string @file)
		{
			var lpExecInfo = new ShellExecuteInfo();
			// The native call requires Size to equal the struct's marshalled size.
			lpExecInfo.Size = Marshal.SizeOf(lpExecInfo);
			// The "openas" verb shows the Open With chooser instead of running the default
			// program.
			lpExecInfo.Verb = "openas";
			lpExecInfo.File = @file;
			lpExecInfo.Show = SW_NORMAL;

			// SetLastError = true lets Win32Exception pick up the failure code.
			if (!ShellExecuteEx(ref lpExecInfo))
				throw new Win32Exception();
		}

		/// <summary>
		/// Fields mirror the native struct in order and must not be reordered.
		/// </summary>
		[Serializable]
		public struct ShellExecuteInfo
		{
			public int Size;
			public uint Mask;
			public IntPtr hwnd;
			public string Verb;
			public string File;
			public string Parameters;
			public string Directory;
			public uint Show;
			public IntPtr InstApp;
			public IntPtr IDList;
			public string Class;
			public IntPtr hkeyClass;
			public uint HotKey;
			public IntPtr Icon;
			public IntPtr Monitor;
		}
	}
}
