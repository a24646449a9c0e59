using System;

namespace QuaneniaSoftware.Windows.Interop
{
	/// <summary>Windows releases, in order, with the version each one reports.</summary>
	internal enum WindowsRelease
	{
		/// <summary>Windows Vista (6.0).</summary>
		WindowsVista,
		/// <summary>Windows 8 (6.2).</summary>
		Windows8,
		/// <summary>Windows 10, version 1709 (10.0.16299).</summary>
		Windows10v1709,
	}

	/// <summary>Facts about the system the process runs on.</summary>
	internal static class EnvironmentHelper
	{
		/// <summary>Returns whether the system is Windows at <paramref name="release"/> or later.</summary>
		public static bool IsWindowsMinimumRelease(WindowsRelease release)
		{
			var os = Environment.OSVersion;
			if (os.Platform != PlatformID.Win32NT)
				return false;
			return os.Version >= GetVersion(release);
		}

		private static Version GetVersion(WindowsRelease release)
		{
			switch (release)
			{
				case WindowsRelease.WindowsVista:
					return new Version(6, 0);
				case WindowsRelease.Windows8:
					return new Version(6, 2);
				default:
					return new Version(10, 0, 16299);
			}
		}
	}
}
