using System.Runtime.InteropServices;

#pragma warning disable MA0048 // File name must match type name
namespace QuaneniaSoftware.Windows.Interop {
	internal enum ABE : uint {
		LEFT = 0,
		TOP = 1,
		RIGHT = 2,
		BOTTOM = 3
	}

	internal enum ABM : int {
		GETSTATE = 4,
		GETTASKBARPOS = 5
	}

	/// <summary>
	/// Tested as a bit against the state word, as in (state &amp; AUTOHIDE) != 0, not compared for
	/// equality.
	/// </summary>
	internal static class ABS {
		public const int AUTOHIDE = 0x00000001;
	}

	/// <summary>
	/// Sequential layout puts fields at their declared offsets: four 4-byte fields make 16 bytes.
	/// Reordering or retyping a field shifts every offset after it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ACCENT_POLICY {
		public ACCENT_STATE AccentState;

		public uint AccentFlags;

		public uint GradientColor;

		public uint AnimationId;
	}

	internal enum ACCENT_STATE : int {
		ACCENT_DISABLED = 0,
		ACCENT_ENABLE_GRADIENT = 1,
		ACCENT_ENABLE_TRANSPARENTGRADIENT = 2,
		ACCENT_ENABLE_BLURBEHIND = 3,
		ACCENT_ENABLE_ACRYLICBLURBEHIND = 4,
		ACCENT_INVALID_STATE = 5
	}

	/// <summary>
	/// hWnd is an nint, so the struct's size differs between 32- and 64-bit processes; cbSize
	/// should come from Marshal.SizeOf at run time, not a fixed number.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct APPBARDATA {
		public uint cbSize;

		public nint hWnd;

		public uint uCallbackMessage;

		public ABE uEdge;

		public RECT rc;

		public int lParam;
	}

	internal static class DWMSBT {
		public const int AUTO = 0;

		public const int DISABLE = 1;

		public const int MAINWINDOW = 2;

		public const int TRANSIENTWINDOW = 3;

		public const int TABBEDWINDOW = 4;
	}

	internal enum DWMWA : int {
		USE_IMMERSIVE_DARK_MODE_OLD = 19,
		USE_IMMERSIVE_DARK_MODE = 20,
		WINDOW_CORNER_PREFERENCE = 33,
		BORDER_COLOR = 34,
		SYSTEMBACKDROP_TYPE = 38,
		MICA_EFFECT = 1029,
	}

	internal enum DWMWCP : int {
		DEFAULT = 0,
		DONOTROUND = 1,
		ROUND = 2,
		ROUNDSMALL = 3
	}

	internal enum DeviceCapItem : int {
		LOGPIXELSX = 88,
		LOGPIXELSY = 90
	}

	internal static class GW {
		public const uint HWNDNEXT = 2;
	}

	/// <summary>
	/// Negative indices are why these are int constants and not an unsigned enum.
	/// </summary>
	internal static class GWL {
		public const int STYLE = -16;

		public const int EXSTYLE = -20;
	}

	internal static class GWR {
		public const int ERROR = 0;

		public const int NULLREGION = 1;

		public const int SIMPLEREGION = 2;

		public const int COMPLEXREGION = 3;
	}

	/// <summary>
	/// The underlying type is uint because failure codes set the top bit: E_FAIL, 0x80004005, is
	/// 2147500037 here but would be negative as an int.
	/// </summary>
	internal enum HRESULT : uint {
		S_OK = 0x00000000,
		S_FALSE = 0x00000001,
		E_PENDING = 0x8000000A,
		E_ABORT = 0x80004004,
		E_ACCESSDENIED = 0x80070005,
		E_ELEMENTNOTFOUND = 0x80070490,
		E_FAIL = 0x80004005,
		E_HANDLE = 0x80070006,
		E_INVALIDARG = 0x80070057,
		E_NOINTERFACE = 0x80004002,
		E_NOTIMPL = 0x80004001,
		E_OUTOFBOUNDS = 0x80028CA1,
		E_OUTOFMEMORY = 0x8007000E,
		E_POINTER = 0x80004003,
		E_UNEXPECTED = 0x8000FFFF
	}

	/// <summary>
	/// REDUCE and MINBUTTON share 8, so ToString on 8 may give either name; compare numerically.
	/// ERROR and TRANSPARENT are negative, which needs the int base.
	/// </summary>
	internal enum HT : int {
		ERROR = -2,
		TRANSPARENT = -1,
		NOWHERE = 0,
		CLIENT = 1,
		CAPTION = 2,
		SYSMENU = 3,
		REDUCE = 8,
		MINBUTTON = 8,
		MAXBUTTON = 9,
		LEFT = 10,
		RIGHT = 11,
		TOP = 12,
		TOPLEFT = 13,
		TOPRIGHT = 14,
		BOTTOM = 15,
		BOTTOMLEFT = 16,
		BOTTOMRIGHT = 17,
		BORDER = 18,
		CLOSE = 20,
		HELP = 21
	}

	internal static class MA {
		public const int NOACTIVATE = 0x0003;
	}

	/// <summary>
	/// DEFAULT is another name for EFFECTIVE_DPI, both 0.
	/// </summary>
	internal enum MDT : uint {
		EFFECTIVE_DPI = 0,
		ANGULAR_DPI = 1,
		RAW_DPI = 2,
		DEFAULT = EFFECTIVE_DPI
	}

	/// <summary>
	/// BYCOMMAND and ENABLED are both 0, so OR-ing them changes nothing: BYCOMMAND | GRAYED is 1.
	/// </summary>
	internal static class MF {
		public const int BYCOMMAND = 0x00000000;

		public const int ENABLED = 0x00000000;

		public const int GRAYED = 0x00000001;

		public const int DISABLED = 0x00000002;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct MINMAXINFO {
		public POINT ptReserved;

		public POINT ptMaxSize;

		public POINT ptMaxPosition;

		public POINT ptMinTrackSize;

		public POINT ptMaxTrackSize;
	}

	internal static class MK {
		public const int LBUTTON = 0x0001;
	}

	internal static class MONITOR {
		public const int DEFAULTTONEAREST = 0x00000002;
	}

	internal static class MONITORINFOF {
		public const int PRIMARY = 0x00000001;
	}

	/// <summary>
	/// lppos holds the address of a WINDOWPOS as nint, so the marshaller does not copy it with this
	/// struct; its fields need a separate read from that address.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct NCCALCSIZE_PARAMS {
		public RECT rgrc0;

		public RECT rgrc1;

		public RECT rgrc2;

		public nint lppos;
	}

	internal static class SC {
		public const int CLOSE = 0xF060;

		public const int RESTORE = 0xF120;

		public const int MOVE = 0xF010;

		public const int SIZE = 0xF000;

		public const int MINIMIZE = 0xF020;

		public const int MAXIMIZE = 0xF030;

		public const int MOUSEMENU = 0xF090;

		public const int KEYMENU = 0xF100;
	}

	internal static class SM {
		public const int CXSIZEFRAME = 32;

		public const int CYSIZEFRAME = 33;

		public const int CXPADDEDBORDER = 92;
	}

	internal static class SPI {
		public const int GETWHEELSCROLLCHARS = 108;
	}

	internal static class SW {
		public const int SHOWMINIMIZED = 2;
		public const int SHOWMAXIMIZED = 3;
	}

	/// <summary>
	/// These are bit flags combined with OR: NOSIZE | NOMOVE | NOZORDER | FRAMECHANGED gives
	/// 0x0027.
	/// </summary>
	internal static class SWP {
		public const int NOSIZE = 0x0001;
		public const int NOMOVE = 0x0002;
		public const int NOZORDER = 0x0004;
		public const int NOACTIVATE = 0x0010;
		public const int FRAMECHANGED = 0x0020;
	}

	internal static class TPM {
		public const int RETURNCMD = 0x0100;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct UNSIGNED_RATIO {
		public uint uiNumerator;

		public uint uiDenominator;
	}

	internal static class VK {
		public const int SPACE = 0x20;
	}

	internal static class WCA {
		public const int ACCENT_POLICY = 19;
	}

	internal static class WDA {
		public const int EXCLUDEFROMCAPTURE = 0x00000011;
	}

	/// <summary>
	/// pData points at an unmanaged buffer of dataSize bytes, such as a 16-byte ACCENT_POLICY with
	/// attribute 19; the caller owns that buffer and must keep it alive until the native call
	/// returns.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct WINCOMPATTRDATA {
		public int attribute;

		public nint pData;

		public int dataSize;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct WINDOWPOS {
		public nint hwnd;

		public nint hwndInsertAfter;

		public int x;

		public int y;

		public int cx;

		public int cy;

		public int flags;
	}

	internal static class WM {
		public const int DESTROY = 0x0002;

		public const int ACTIVATE = 0x0006;

		public const int SETTEXT = 0x000C;

		public const int SHOWWINDOW = 0x0018;

		public const int SETTINGCHANGE = 0x001A;

		public const int MOUSEACTIVATE = 0x0021;

		public const int GETMINMAXINFO = 0x0024;

		public const int WINDOWPOSCHANGED = 0x0047;

		public const int SETICON = 0x0080;

		public const int NCCALCSIZE = 0x0083;

		public const int NCHITTEST = 0x0084;

		public const int NCACTIVATE = 0x0086;

		public const int NCMOUSEMOVE = 0x00A0;

		public const int NCLBUTTONDOWN = 0x00A1;

		public const int NCLBUTTONUP = 0x00A2;

		public const int NCLBUTTONDBLCLK = 0x00A3;

		public const int NCRBUTTONUP = 0x00A5;

		public const int KEYDOWN = 0x0100;

		public const int SYSCOMMAND = 0x0112;

		public const int MOUSEMOVE = 0x0200;

		public const int LBUTTONDOWN = 0x0201;

		public const int LBUTTONUP = 0x0202;

		public const int CAPTURECHANGED = 0x0215;

		public const int ENTERSIZEMOVE = 0x0231;

		public const int EXITSIZEMOVE = 0x0232;

		public const int NCMOUSELEAVE = 0x02A2;
	}

	/// <summary>
	/// The base is uint because POPUP sets the top bit. NONE and OVERLAPPED are both 0; THICKFRAME
	/// | SYSMENU gives 0x000C0000.
	/// </summary>
	internal enum WS : uint {
		NONE = 0,
		OVERLAPPED = 0,
		MAXIMIZEBOX = 0x00010000,
		MINIMIZEBOX = 0x00020000,
		THICKFRAME = 0x00040000,
		SYSMENU = 0x00080000,
		VISIBLE = 0x10000000,
		POPUP = 0x80000000
	}

	internal enum WS_EX : uint {
		NONE = 0,
		TOOLWINDOW = 0x00000080,
		WINDOWEDGE = 0x00000100,
		CLIENTEDGE = 0x00000200
	}

	internal enum WTA : uint {
		NONCLIENT = 1
	}

	/// <summary>
	/// dwMask chooses which bits of dwFlags take effect. With WTNCA values, NODRAWCAPTION |
	/// NODRAWICON is 3, and the same 3 in dwMask applies both.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct WTA_OPTIONS {
		public uint dwFlags;

		public uint dwMask;
	}

	internal static class WTNCA {
		public const uint NODRAWCAPTION = 0x00000001;

		public const uint NODRAWICON = 0x00000002;

		public const uint NOSYSMENU = 0x00000004;
	}

	internal static class WVR {
		public const int REDRAW = 0x0300;
	}
}
#pragma warning restore MA0048
