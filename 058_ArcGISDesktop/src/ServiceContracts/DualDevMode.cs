using System.Security;
using System.Security.Permissions;

namespace ServiceContracts
{
	#region DevModeEnums

	/// <summary>
	/// Defines special value symbols used in the dmFields member.
	/// </summary>
	internal static class DMFields
	{
		/// <summary>
		/// dmOrientation
		/// </summary>
		private const int DM_ORIENTATION = 0x00000001;
		/// <summary>
		/// dmPaperSize
		/// </summary>
		private const int DM_PAPERSIZE = 0x00000002;
		/// <summary>
		/// dmPaperLength
		/// </summary>
		private const int DM_PAPERLENGTH = 0x00000004;
		/// <summary>
		/// dmPaperWidth
		/// </summary>
		private const int DM_PAPERWIDTH = 0x00000008;
		/// <summary>
		/// dmScale
		/// </summary>
		private const int DM_SCALE = 0x00000010;
		/// <summary>
		/// dmPosition
		/// </summary>
		private const int DM_POSITION = 0x00000020;
		/// <summary>
		/// dmNup
		/// </summary>
		private const int DM_NUP = 0x00000040;
		/// <summary>
		/// dmDisplayOrientation
		/// </summary>
		private const int DM_DISPLAYORIENTATION = 0x00000080;
		/// <summary>
		/// dmCopies
		/// </summary>
		private const int DM_COPIES = 0x00000100;
		/// <summary>
		/// dmDefaultSource
		/// </summary>
		private const int DM_DEFAULTSOURCE = 0x00000200;
		/// <summary>
		/// dmPrintQuality
		/// </summary>
		private const int DM_PRINTQUALITY = 0x00000400;
		/// <summary>
		/// dmColor
		/// </summary>
		private const int DM_COLOR = 0x00000800;
		/// <summary>
		/// dmDuplex
		/// </summary>
		private const int DM_DUPLEX = 0x00001000;
		/// <summary>
		/// dmYResolution
		/// </summary>
		private const int DM_YRESOLUTION = 0x00002000;
		/// <summary>
		/// dmTTOption
		/// </summary>
		private const int DM_TTOPTION = 0x00004000;
		/// <summary>
		/// dmCollate
		/// </summary>
		private const int DM_COLLATE = 0x00008000;
		/// <summary>
		/// dmFormName
		/// </summary>
		private const int DM_FORMNAME = 0x00010000;
		/// <summary>
		/// dmLogPixels
		/// </summary>
		private const int DM_LOGPIXELS = 0x00020000;
		/// <summary>
		/// dmBitsPerPel
		/// </summary>
		private const int DM_BITSPERPEL = 0x00040000;
		/// <summary>
		/// dmPelsWidth
		/// </summary>
		private const int DM_PELSWIDTH = 0x00080000;
		/// <summary>
		/// dmPelsHeight
		/// </summary>
		private const int DM_PELSHEIGHT = 0x00100000;
		/// <summary>
		/// dmDisplayFlags
		/// </summary>
		private const int DM_DISPLAYFLAGS = 0x00200000;
		/// <summary>
		/// dmDisplayFrequency
		/// </summary>
		private const int DM_DISPLAYFREQUENCY = 0x00400000;
		/// <summary>
		/// dmICMMethod
		/// </summary>
		private const int DM_ICMMETHOD = 0x00800000;
		/// <summary>
		/// dmICMIntent
		/// </summary>
		private const int DM_ICMINTENT = 0x01000000;
		/// <summary>
		/// dmMediaType
		/// </summary>
		private const int DM_MEDIATYPE = 0x02000000;
		/// <summary>
		/// dmDitherType
		/// </summary>
		private const int DM_DITHERTYPE = 0x04000000;
		/// <summary>
		/// dmPanningWidth
		/// </summary>
		private const int DM_PANNINGWIDTH = 0x08000000;
		/// <summary>
		/// dmPanningHeight
		/// </summary>
		private const int DM_PANNINGHEIGHT = 0x10000000;
		/// <summary>
		/// dmDisplayFixedOutput
		/// </summary>
		private const int DM_DISPLAYFIXEDOUTPUT = 0x20000000;
	}
	/// <summary>
	/// Defines permissible values used in the structure's dmFields member
	/// </summary>
	internal static class DMValues
	{
		/// <summary>
		/// DMORIENT_PORTRAIT
		/// </summary>
		public const short DMORIENT_PORTRAIT = 1;
		/// <summary>
		/// DMORIENT_LANDSCAPE
		/// </summary>
		public const short DMORIENT_LANDSCAPE = 2;
		/// <summary>
		/// DMDUP_SIMPLEX
		/// </summary>
		public const short DMDUP_SIMPLEX = 1;
		/// <summary>
		/// DMDUP_VERTICAL
		/// </summary>
		public const short DMDUP_VERTICAL = 2;
		/// <summary>
		/// DMDUP_HORIZONTAL
		/// </summary>
		public const short DMDUP_HORIZONTAL = 3;
		/// <summary>
		/// DMCOLOR_MONOCHROME
		/// </summary>
		public const short DMCOLOR_MONOCHROME = 1;
		/// <summary>
		/// DMCOLOR_COLOR
		/// </summary>
		public const short DMCOLOR_COLOR = 2;
	}

	/// <summary>
	/// DMDup
	/// </summary>
	internal enum DMDuplex : short
	{
		/// <summary>
		/// Unknown
		/// </summary>
		UNKNOWN = 0,
		/// <summary>
		/// Simplex
		/// </summary>
		SIMPLE = 1,
		/// <summary>
		/// Vertical duplex
		/// </summary>
		VERTICAL = 2,
		/// <summary>
		/// Horizontal duplex
		/// </summary>
		HORIZONTAL = 3
	}
	#endregion
}
