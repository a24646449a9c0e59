namespace QuaneniaSoftware.Windows.Themes {

	/// <summary>
	/// Represents a kind of element within a window chrome.
	/// </summary>
	public enum WindowChromeElementKind {
		
		/// <summary>
		/// Unknown.
		/// </summary>
		Unknown,

		/// <summary>
		/// The non-client area (title bar and border).
		/// </summary>
		NonClientArea,

		/// <summary>
		/// The client area (displays window content).
		/// </summary>
		ClientArea,

		/// <summary>
		/// The title bar.
		/// </summary>
		TitleBar,

		/// <summary>
		/// A title bar button.
		/// </summary>
		TitleBarButton,

		/// <summary>
		/// The minimize title bar button.
		/// </summary>
		MinimizeTitleBarButton,

		/// <summary>
		/// The maximize title bar button.
		/// </summary>
		MaximizeTitleBarButton,

		/// <summary>
		/// The restore title bar button.
		/// </summary>
		RestoreTitleBarButton,

		/// <summary>
		/// The close title bar button.
		/// </summary>
		CloseTitleBarButton,

		/// <summary>
		/// The system menu.
		/// </summary>
		SystemMenu,

		/// <summary>
		/// The resize grip.
		/// </summary>
		ResizeGrip,

		/// <summary>
		/// The overlay client area (overlays the entire client area).
		/// </summary>
		OverlayClientArea,

		/// <summary>
		/// The tool bar.
		/// </summary>
		ToolBar		
	}
}
