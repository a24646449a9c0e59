namespace QuaneniaSoftware.Windows.Controls.Bars
{
	using QuaneniaSoftware.Windows.Themes;
	
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Input;
	
	/// <summary>
	/// Represents a <see cref="Window"/> optimized to work with the <see cref="Ribbon"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class RibbonWindow : Window
    {
		/// <summary>
		/// Initializes the <see cref="RibbonWindow"/> class.
		/// </summary>
        static RibbonWindow()
        {
			// The coerce callback lets an open backstage suppress the resize grip without losing
			// the requested ResizeMode value.
			ResizeModeProperty.OverrideMetadata(typeof(RibbonWindow), new FrameworkPropertyMetadata(ResizeMode.CanResize, null, CoerceResizeModePropertyValue));
			// Every chrome assigned to this window type has its StyleKey cleared on change.
			QuaneniaSoftware.Windows.Themes.WindowChrome.ChromeProperty.OverrideMetadata(typeof(RibbonWindow), new FrameworkPropertyMetadata(null, OnChromePropertyValueChanged));
			// The class handler re-runs ResizeMode coercion whenever a backstage inside this
			// window opens or closes.
			EventManager.RegisterClassHandler(typeof(RibbonWindow), RibbonBackstage.IsOpenChangedEvent, new RoutedEventHandler(OnIsBackstageOpenChanged));
        }
        
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonWindow"/> class.
		/// </summary>
		public RibbonWindow()
		{
			this.DefaultStyleKey = typeof(RibbonWindow);
			
			// This runs in the constructor, so an override of CreateWindowChrome is called before
			// the derived constructor body has run.
			this.InitializeWindowChrome();
		}

		/// <summary>
		/// Coerces the value of the <see cref="ResizeModeProperty"/>.
		/// </summary>
		/// <param name="obj">The dependency object.</param>
		/// <param name="value">The desired value.</param>
		/// <returns>The coerced value.</returns>
		private static object CoerceResizeModePropertyValue(DependencyObject obj, object value)
		{
			var window = (RibbonWindow)obj;
			// CanResizeWithGrip becomes CanResize only while the backstage is open; other values
			// pass through. Once it closes, re-coercion restores the requested value.
			if (ResizeMode.CanResizeWithGrip.Equals(value) && window.IsBackstageOpen)
				return ResizeMode.CanResize;

			return value;
		}
		
		/// <summary>
		/// Initializes the window chrome.
		/// </summary>
		private void InitializeWindowChrome()
		{
			var windowChrome = CreateWindowChrome();
			// A derived class can return null from CreateWindowChrome to leave the chrome unset.
			if (windowChrome != null)
				QuaneniaSoftware.Windows.Themes.WindowChrome.SetChrome(this, windowChrome);
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="Ribbon"/> backstage view is open.
		/// </summary>
		private bool IsBackstageOpen => this.Ribbon?.IsBackstageOpen ?? false;

		/// <summary>
		/// Called when the value of the <see cref="QuaneniaSoftware.Windows.Themes.WindowChrome.ChromeProperty"/> property has changed.
		/// </summary>
		/// <param name="obj">The dependency object whose property has been changed.</param>
		/// <param name="e">Provides data about the property change.</param>
		private static void OnChromePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is QuaneniaSoftware.Windows.Themes.WindowChrome newWindowChrome)
				newWindowChrome.StyleKey = null;
		}

		/// <summary>
		/// Called when the backstage is opened or closed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event data.</param>
		private static void OnIsBackstageOpenChanged(object sender, RoutedEventArgs e)
		{
			// Coerce the resize mode since it depends on whether the backstage is open
			((RibbonWindow)sender).CoerceValue(ResizeModeProperty);
		}
		
		/// <summary>
		/// Gets the attached <see cref="Ribbon"/> object.
		/// </summary>
		public Ribbon Ribbon { get; private set; }
		
		/// <summary>
		/// Updates the attached <see cref="Ribbon"/> when the ribbon is being attached to or detached from the window.
		/// </summary>
		/// <param name="newRibbon">The ribbon.</param>
		/// <param name="isAttaching">Whether the ribbon is being attached.</param>
		/// <returns><c>true</c> if the <see cref="Ribbon"/> object changed; otherwise, <c>false</c>.</returns>
		internal bool UpdateAttachedRibbon(Ribbon newRibbon, bool isAttaching)
		{
			if (isAttaching)
			{
				// Only the first ribbon to attach is kept; later attach attempts return false
				// while one is attached.
				if (this.Ribbon != null)
					return false;
				this.Ribbon = newRibbon;
				return true;
			}
			else
			{
				// Detaching succeeds only for the currently attached ribbon, so a stale ribbon
				// cannot clear a newer one.
				if (this.Ribbon != newRibbon)
					return false;
				this.Ribbon = null;
				return true;
			}
		}

		/// <summary>
		/// Creates the window chrome to automatically apply to the window.
		/// </summary>
		/// <returns>The window chrome to apply.</returns>
		protected virtual QuaneniaSoftware.Windows.Themes.WindowChrome CreateWindowChrome() => new RibbonWindowChrome();

		/// <summary>
		/// Called before the <see cref="E:KeyDown"/> event occurs.
		/// </summary>
		/// <param name="e">The data for the event.</param>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			// Ctrl+F1 toggles minimizing only when no earlier handler took the key, and only with
			// Control alone; Ctrl+Shift+F1 is ignored. Without an attached ribbon this does
			// nothing.
			if ((!e.Handled) && (e.Key == Key.F1) && (Keyboard.Modifiers == ModifierKeys.Control))
				this.Ribbon?.ToggleMinimized();
		}
    }
}
