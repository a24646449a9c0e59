using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Interop;

namespace QuaneniaSoftware.Windows.Themes
{
	/// <summary>How a window overlay appears and goes.</summary>
	public enum OverlayAnimationKinds
	{
		/// <summary>The overlay shows and hides at once.</summary>
		None,
		/// <summary>The overlay fades in and reveals its content.</summary>
		FadeAndReveal,
	}

	/// <summary>
	/// The chrome of a themed window: which title bar buttons it has, whether it glows, and its
	/// overlay. Set on a window through the attached <see cref="ChromeProperty"/>; the window then
	/// draws its own title bar over an extended client area.
	/// </summary>
	public class WindowChrome : DependencyObject
	{
		private static readonly ConditionalWeakTable<Window, WindowChromeShadow> shadows = new ConditionalWeakTable<Window, WindowChromeShadow>();

		/// <summary>The command that closes the window it is executed in.</summary>
		public static readonly RoutedCommand CloseCommand = new RoutedCommand("Close", typeof(WindowChrome));

		/// <summary>Identifies the Chrome attached property.</summary>
		public static readonly DependencyProperty ChromeProperty = DependencyProperty.RegisterAttached("Chrome", typeof(WindowChrome), typeof(WindowChrome),
			new FrameworkPropertyMetadata(null, OnChromePropertyValueChanged));

		/// <summary>Identifies the ElementKind attached property, which tells what part of the chrome an element of the template is.</summary>
		public static readonly DependencyProperty ElementKindProperty = DependencyProperty.RegisterAttached("ElementKind", typeof(WindowChromeElementKind), typeof(WindowChrome),
			new FrameworkPropertyMetadata(default(WindowChromeElementKind)));

		/// <summary>Identifies the IsOverlayVisible attached property.</summary>
		public static readonly DependencyProperty IsOverlayVisibleProperty = DependencyProperty.RegisterAttached("IsOverlayVisible", typeof(bool), typeof(WindowChrome),
			new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the OverlayAnimationKinds attached property.</summary>
		public static readonly DependencyProperty OverlayAnimationKindsProperty = DependencyProperty.RegisterAttached("OverlayAnimationKinds", typeof(OverlayAnimationKinds), typeof(WindowChrome),
			new FrameworkPropertyMetadata(OverlayAnimationKinds.FadeAndReveal));

		/// <summary>Identifies the OverlayContent attached property.</summary>
		public static readonly DependencyProperty OverlayContentProperty = DependencyProperty.RegisterAttached("OverlayContent", typeof(object), typeof(WindowChrome),
			new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the TitleBarHeight attached property.</summary>
		public static readonly DependencyProperty TitleBarHeightProperty = DependencyProperty.RegisterAttached("TitleBarHeight", typeof(double), typeof(WindowChrome),
			new FrameworkPropertyMetadata(SystemParameters.WindowCaptionHeight, OnTitleBarHeightPropertyValueChanged));

		/// <summary>Identifies the UseAlternateTitleBarStyle attached property.</summary>
		public static readonly DependencyProperty UseAlternateTitleBarStyleProperty = DependencyProperty.RegisterAttached("UseAlternateTitleBarStyle", typeof(bool), typeof(WindowChrome),
			new FrameworkPropertyMetadata(false));

		static WindowChrome()
		{
			CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(CloseCommand, (s, e) => ((Window)s).Close()));
		}

		/// <summary>Gets the thickness of the system's window resize border.</summary>
		public static Thickness SystemResizeBorderThickness => SystemParameters.WindowResizeBorderThickness;

		/// <summary>Gets or sets whether the window has a close button.</summary>
		public bool HasCloseButton { get; set; } = true;

		/// <summary>Gets or sets the backdrop the system draws behind the window.</summary>
		public WindowChromeBackdropKind BackdropKind { get; set; }

		/// <summary>Gets or sets whether a click on a tool window activates it.</summary>
		public bool CanMouseActivateOverToolBar { get; set; } = true;

		/// <summary>Gets or sets the corners of the window.</summary>
		public WindowChromeCornerKind CornerKind { get; set; }

		/// <summary>Gets or sets the key of the style of the chrome's window; <c>null</c> keeps the window's own.</summary>
		public object StyleKey { get; set; }

		/// <summary>Gets or sets how the title bar header is aligned.</summary>
		public HorizontalAlignment TitleBarHeaderAlignment { get; set; }

		/// <summary>Gets or sets the template of the title bar header.</summary>
		public DataTemplate TitleBarHeaderTemplate { get; set; }

		/// <summary>Gets or sets the share of the width that overflows which the title bar's left content may take.</summary>
		public double TitleBarLeftContentMaxWidthOverflowPercentage { get; set; }

		/// <summary>Gets or sets the template of the title bar's left content.</summary>
		public DataTemplate TitleBarLeftContentTemplate { get; set; }

		/// <summary>Gets or sets whether the window has a maximize button.</summary>
		public bool HasMaximizeButton { get; set; } = true;

		/// <summary>Gets or sets whether the window has a minimize button.</summary>
		public bool HasMinimizeButton { get; set; } = true;

		/// <summary>Gets or sets whether the window glows (casts a shadow) around its border.</summary>
		public bool HasOuterGlow { get; set; } = true;

		/// <summary>Gets or sets whether the window has a title bar.</summary>
		public bool HasTitleBar { get; set; } = true;

		/// <summary>Gets or sets how the title bar merges with the window content.</summary>
		public WindowChromeTitleBarMergeKind TitleBarMergeKind { get; set; }

		/// <summary>Gets the chrome of the window.</summary>
		public static WindowChrome GetChrome(Window window) => (WindowChrome)window.GetValue(ChromeProperty);

		/// <summary>Sets the chrome of the window.</summary>
		public static void SetChrome(Window window, WindowChrome value) => window.SetValue(ChromeProperty, value);

		/// <summary>Gets what part of the chrome the element is.</summary>
		public static WindowChromeElementKind GetElementKind(DependencyObject obj) => (WindowChromeElementKind)obj.GetValue(ElementKindProperty);

		/// <summary>Sets what part of the chrome the element is.</summary>
		public static void SetElementKind(DependencyObject obj, WindowChromeElementKind value) => obj.SetValue(ElementKindProperty, value);

		/// <summary>Gets whether the overlay of the window is visible.</summary>
		public static bool GetIsOverlayVisible(Window window) => (bool)window.GetValue(IsOverlayVisibleProperty);

		/// <summary>Sets whether the overlay of the window is visible.</summary>
		public static void SetIsOverlayVisible(Window window, bool value) => window.SetValue(IsOverlayVisibleProperty, value);

		/// <summary>Sets how the overlay of the window appears and goes.</summary>
		public static void SetOverlayAnimationKinds(Window window, OverlayAnimationKinds value) => window.SetValue(OverlayAnimationKindsProperty, value);

		/// <summary>Gets the overlay content of the window.</summary>
		public static object GetOverlayContent(Window window) => window.GetValue(OverlayContentProperty);

		/// <summary>Sets the overlay content of the window.</summary>
		public static void SetOverlayContent(Window window, object value) => window.SetValue(OverlayContentProperty, value);

		/// <summary>Gets the height of the window's title bar.</summary>
		public static double GetTitleBarHeight(Window window) => (double)window.GetValue(TitleBarHeightProperty);

		/// <summary>Sets whether the window uses the alternate title bar style.</summary>
		public static void SetUseAlternateTitleBarStyle(Window window, bool value) => window.SetValue(UseAlternateTitleBarStyleProperty, value);

		private static void OnChromePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			if (obj is not Window window)
				return;

			WindowChromeManager.Attach(window);
			var chrome = (WindowChrome)e.NewValue;
			if (chrome == null)
			{
				System.Windows.Shell.WindowChrome.SetWindowChrome(window, null);
				DetachShadow(window);
				return;
			}

			System.Windows.Shell.WindowChrome.SetWindowChrome(window, new System.Windows.Shell.WindowChrome
			{
				CaptionHeight = chrome.HasTitleBar ? GetTitleBarHeight(window) : 0,
				GlassFrameThickness = new Thickness(0),
				ResizeBorderThickness = SystemResizeBorderThickness,
				UseAeroCaptionButtons = false,
			});

			if (!chrome.HasMaximizeButton && !chrome.HasMinimizeButton && window.ResizeMode == ResizeMode.CanResize)
				window.ResizeMode = ResizeMode.NoResize;

			if (chrome.HasOuterGlow && !NativeMethodsHelper.HasWindowRoundedCornerOrDropShadow(window))
				AttachShadow(window);
			else
				DetachShadow(window);
		}

		private static void OnTitleBarHeightPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			if (obj is Window window && GetChrome(window) is WindowChrome chrome && chrome.HasTitleBar)
			{
				var shellChrome = System.Windows.Shell.WindowChrome.GetWindowChrome(window);
				if (shellChrome != null)
					shellChrome.CaptionHeight = (double)e.NewValue;
			}
		}

		private static void AttachShadow(Window window)
		{
			if (shadows.TryGetValue(window, out _))
				return;
			var shadow = new WindowChromeShadow(window);
			shadows.Add(window, shadow);
		}

		private static void DetachShadow(Window window)
		{
			if (shadows.TryGetValue(window, out var shadow))
			{
				shadows.Remove(window);
				shadow.Close();
			}
		}
	}

	/// <summary>Tracks the life of windows that have a <see cref="WindowChrome"/>.</summary>
	internal static class WindowChromeManager
	{
		private static readonly DependencyProperty IsClosedProperty = DependencyProperty.RegisterAttached("IsClosed", typeof(bool), typeof(WindowChromeManager),
			new FrameworkPropertyMetadata(false));

		private static readonly DependencyProperty IsAttachedProperty = DependencyProperty.RegisterAttached("IsAttached", typeof(bool), typeof(WindowChromeManager),
			new FrameworkPropertyMetadata(false));

		/// <summary>Starts tracking the window, once.</summary>
		public static void Attach(Window window)
		{
			if ((bool)window.GetValue(IsAttachedProperty))
				return;
			window.SetValue(IsAttachedProperty, true);
			window.Closed += (s, e) => ((Window)s).SetValue(IsClosedProperty, true);
		}

		/// <summary>Returns whether the window has closed.</summary>
		public static bool GetIsClosed(Window window) => window != null && (bool)window.GetValue(IsClosedProperty);
	}

	/// <summary>Native window helpers for chrome windows.</summary>
	internal static class WindowHelper
	{
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool)]
		private static extern bool SetWindowDisplayAffinity(IntPtr hWnd, int affinity);

		/// <summary>Keeps the window out of screen captures; returns false where the system can't.</summary>
		public static bool HideFromScreenCapture(IntPtr handle)
		{
			if (handle == IntPtr.Zero || !EnvironmentHelper.IsWindowsMinimumRelease(WindowsRelease.Windows10v1709))
				return false;
			return SetWindowDisplayAffinity(handle, WDA.EXCLUDEFROMCAPTURE);
		}
	}
}
