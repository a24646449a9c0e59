/*
 * Reads the product name, product version and executable name from a native library through
 * platform invoke, each string returned in a BSTR out parameter.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Core
{
	public static  class InstallationInfo
	{

		[DllImport( "DADFLib.dll" )]
		private static extern int GetProductName( [MarshalAs( UnmanagedType.BStr )] out string name );

		[DllImport( "DADFLib.dll" )]
		private static extern int GetProductVersion( [MarshalAs( UnmanagedType.BStr )] out string version );

		[DllImport( "DADFLib.dll" )]
		private static extern int GetExecutableName( [MarshalAs( UnmanagedType.BStr )] out string executableName );

		public static string ExecutableName
		{
			get
			{
				// The native call runs on every read with nothing cached, and the getter returns
				// whatever the out parameter holds afterwards.
				string s = string.Empty;
				GetExecutableName( out s );
				return s;
			}
		}

		public static string Product
		{
			get
			{
				string productName = string.Empty;
				GetProductName( out productName );
				return productName;
			}
		}

		public static string Version
		{
			get
			{
				string versionName = string.Empty;
				GetProductVersion( out versionName );
				return versionName;
			}
		}

	}
}
