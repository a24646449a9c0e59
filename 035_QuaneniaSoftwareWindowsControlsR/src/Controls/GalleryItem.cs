namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Controls;
	using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
	using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
	using QuaneniaSoftware.Windows.Media;

	/// <summary>
	/// Represents an item of a gallery control.
	/// </summary>
	[ToolboxItem(false)]
	public class GalleryItem : System.Windows.Controls.Button {
		/// <summary>
		/// Identifies the <c>ScreenTipClosing</c> routed event.
		/// </summary>
		public static readonly RoutedEvent ScreenTipClosingEvent = ScreenTipService.ScreenTipClosingEvent.AddOwner(typeof(GalleryItem));

		/// <summary>
		/// Identifies the <c>ScreenTipOpening</c> routed event.
		/// </summary>
		public static readonly RoutedEvent ScreenTipOpeningEvent = ScreenTipService.ScreenTipOpeningEvent.AddOwner(typeof(GalleryItem));

		// Read-only dependency properties
		private static readonly DependencyPropertyKey CanZoomInPropertyKey = DependencyProperty.RegisterReadOnly("CanZoomIn", typeof(bool), typeof(GalleryItem), new FrameworkPropertyMetadata(false));
		/// <summary>
		/// These keys are kept private so only this class and its assembly can set the read-only
		/// values through the setters below.
		/// </summary>
		private static readonly DependencyPropertyKey IsMouseOverBoundsPropertyKey = DependencyProperty.RegisterReadOnly("IsMouseOverBounds", typeof(bool), typeof(GalleryItem), new FrameworkPropertyMetadata(false));
		private static readonly DependencyPropertyKey IsSelectedPropertyKey = DependencyProperty.RegisterReadOnly("IsSelected", typeof(bool), typeof(GalleryItem), new FrameworkPropertyMetadata(false));
		
		/// <summary>
		/// Identifies the <c>CanZoomIn</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanZoomInProperty = CanZoomInPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <c>IsMouseOverBounds</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverBoundsProperty = IsMouseOverBoundsPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <c>IsSelected</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = IsSelectedPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <c>ScreenTipDescription</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipDescriptionProperty = ScreenTipService.ScreenTipDescriptionProperty.AddOwner(typeof(GalleryItem));

		/// <summary>
		/// Identifies the <c>ScreenTipFooter</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipFooterProperty = ScreenTipService.ScreenTipFooterProperty.AddOwner(typeof(GalleryItem));
		
		/// <summary>
		/// Identifies the <c>ScreenTipHeader</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHeaderProperty = ScreenTipService.ScreenTipHeaderProperty.AddOwner(typeof(GalleryItem));
		
		/// <summary>
		/// Identifies the <c>ScreenTipHelpUri</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHelpUriProperty = ScreenTipService.ScreenTipHelpUriProperty.AddOwner(typeof(GalleryItem));
		
		/// <summary>
		/// Identifies the <c>ScreenTipImageSource</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipImageSourceProperty = ScreenTipService.ScreenTipImageSourceProperty.AddOwner(typeof(GalleryItem));

		/// <summary>
		/// Occurs before any screen tip on the control is closed.
		/// </summary>
		[Description("Occurs before any screen tip on the control is closed.")]
		public event RoutedEventHandler ScreenTipClosing {
			add { base.AddHandler(GalleryItem.ScreenTipClosingEvent, value); }
			remove { base.RemoveHandler(GalleryItem.ScreenTipClosingEvent, value); }
		}

		/// <summary>
		/// Occurs before any screen tip on the control is opened.
		/// </summary>
		[Description("Occurs before any screen tip on the control is opened.")]
		public event RoutedEventHandler ScreenTipOpening {
			add { base.AddHandler(GalleryItem.ScreenTipOpeningEvent, value); }
			remove { base.RemoveHandler(GalleryItem.ScreenTipOpeningEvent, value); }
		}

		/// <summary>
		/// Initializes the type.
		/// </summary>
		/// <exception cref="System.TypeInitializationException">An error occurred while initializing the type.</exception>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static GalleryItem() {
			// Set the descendant of the Button to use a unique style key
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GalleryItem), new FrameworkPropertyMetadata(typeof(GalleryItem)));

			// Register ScreenTip handlers
			EventManager.RegisterClassHandler(typeof(GalleryItem), GalleryItem.ScreenTipClosingEvent, new RoutedEventHandler(OnScreenTipClosingEvent));
			// Class handlers forward the screen tip routed events to the virtual methods, so
			// derived items can react by overriding them without subscribing.
			EventManager.RegisterClassHandler(typeof(GalleryItem), GalleryItem.ScreenTipOpeningEvent, new RoutedEventHandler(OnScreenTipOpeningEvent));
		}

		/// <summary>
		/// Gets the <see cref="GalleryBase"/> that this item belongs to.
		/// </summary>
		/// <value>
		/// The <see cref="GalleryBase"/> that this item belongs to.
		/// </value>
		internal GalleryBase Gallery { get { return VisualTreeHelperExtended.GetAncestor(this, typeof(GalleryBase)) as GalleryBase; } }
		
		/// <summary>
		/// Called when the <see cref="GalleryItem.ScreenTipClosingEvent"/> routed event occurs.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="RoutedEventArgs"/> that contains the event data.</param>
		private static void OnScreenTipClosingEvent(object sender, RoutedEventArgs e) {
			((GalleryItem)sender).OnScreenTipClosing(e);
		}

		/// <summary>
		/// Called when the <see cref="GalleryItem.ScreenTipOpeningEvent"/> routed event occurs.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="RoutedEventArgs"/> that contains the event data.</param>
		private static void OnScreenTipOpeningEvent(object sender, RoutedEventArgs e) {
			((GalleryItem)sender).OnScreenTipOpening(e);
		}

		/// <summary>
		/// Gets whether the associated command can be executed via a zoom-in on the item.
		/// </summary>
		/// <value>Indicates whether the associated command can be executed via a zoom-in on the item.</value>
		public bool CanZoomIn {
			get { return (bool)this.GetValue(GalleryItem.CanZoomInProperty); }
			internal set { this.SetValue(GalleryItem.CanZoomInPropertyKey, value); }
		}
		
		/// <summary>
		/// Gets whether the mouse is currently over this item.
		/// </summary>
		/// <value>Indicates whether the mouse is currently over this item.</value>
		/// <remarks>
		/// The <see cref="IsMouseOverBounds"/> property is used internally.  Use the <see cref="UIElement.IsMouseOver"/> property, which is inherited 
		/// from the <see cref="UIElement"/> class, if you require the mouse-over status for item providers.
		/// </remarks>
		public bool IsMouseOverBounds {
			get { return (bool)this.GetValue(GalleryItem.IsMouseOverBoundsProperty); }
			private set { this.SetValue(GalleryItem.IsMouseOverBoundsPropertyKey, value); }
		}

		/// <summary>
		/// Gets whether this item is selected.
		/// </summary>
		/// <value>Indicates whether this item is selected.</value>
		public bool IsSelected {
			get { return (bool)this.GetValue(GalleryItem.IsSelectedProperty); }
			internal set { this.SetValue(GalleryItem.IsSelectedPropertyKey, value); }
		}

		/// <summary>
		/// Handles click events.
		/// </summary>
		protected override void OnClick() {
			// Notify that the item was clicked
			GalleryBase gallery = this.Gallery;
			// Items placed outside a gallery have no ancestor gallery and skip the notification,
			// but the normal button click still runs.
			if (gallery != null)
				gallery.NotifyGalleryItemClick(this, ExecuteReason.Unknown);

			// Bubble event
			base.OnClick();
		}

		/// <summary>
		/// Raises the System.Windows.Input.Mouse.MouseEnter attached event when the mouse has entered this element.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseEnter(MouseEventArgs e) {
			// Bubble event
			base.OnMouseEnter(e);
			
			// Mouse over over this item
			if (!this.IsMouseOverBounds)
				this.IsMouseOverBounds = true;
		}

		/// <summary>
		/// Raises the System.Windows.Input.Mouse.MouseLeave attached event when the mouse
		/// has left this element.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(MouseEventArgs e) {
			// Bubble event
			base.OnMouseLeave(e);
			
			// Mouse is no longer over this item
			if (this.IsMouseOverBounds)
				this.IsMouseOverBounds = false;
		}

		/// <summary>
		/// Provides class handling for the System.Windows.UIElement.MouseLeftButtonUp event that occurs when the left mouse button is released.
		/// </summary>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
			// If we are capturing mouse input, not in hover click mode, and the space key is not pressed
			if (this.ClickMode != ClickMode.Hover && this.IsMouseCaptured && !Keyboard.IsKeyDown(Key.Space)) {
				// The gallery lookup walks the visual tree on each call, so it is read once into a
				// local before use.
				GalleryBase gallery = this.Gallery;
				// The preview is cancelled when the release happens off the item, which
				// IsMouseOverBounds records in OnMouseMove while the mouse is captured.
				if (gallery != null)
					gallery.NotifyCancelPreview(!this.IsMouseOverBounds);

				// Bubble event
				base.OnMouseLeftButtonUp(e);

				// Close up the ribbon if needed
				if (PopupControlService.IsRootPopupAnchorAMinimizedRibbon)
					PopupControlService.CloseUpToRootPopup(PopupCloseReason.LostMouseCapture);
			}
			else {
				// Hover click mode, no capture, or a held Space key take the plain button path
				// with no preview or popup handling.
				base.OnMouseLeftButtonUp(e);
			}
		}

		/// <summary>
		/// Called when the mouse moves over the item.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e) {
			// The null check comes first because the position query below needs the event data.
			if (e == null)
				throw new ArgumentNullException("e");

			// Bubble event
			base.OnMouseMove(e);

			// Notify the gallery
			GalleryBase gallery = this.Gallery;
			// The gallery hears every move over the item, before the bounds check is updated.
			if (gallery != null)
				gallery.NotifyGalleryItemMouseMove(this);

			// Determine the IsMouseOverBounds status
			Rect bounds = new Rect(new Point(0, 0), this.RenderSize);
			// While the button holds capture, moves still arrive after the pointer leaves, so
			// IsMouseOver cannot be used; a hit test against RenderSize decides whether the
			// pointer is really over the item.
			bool isMouseOverSelf = bounds.Contains(e.GetPosition(this));

			// Persist for use in OnMouseLeftButtonUp
			if (this.IsMouseOverBounds != isMouseOverSelf)
				this.IsMouseOverBounds = isMouseOverSelf;
		}

		/// <summary>
		/// Raises the <see cref="GalleryItem.ScreenTipClosingEvent"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="RoutedEventArgs"/> that contains the event data.</param>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="OnScreen")]
		protected virtual void OnScreenTipClosing(RoutedEventArgs e) {}

		/// <summary>
		/// Raises the <see cref="GalleryItem.ScreenTipOpeningEvent"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="RoutedEventArgs"/> that contains the event data.</param>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="OnScreen")]
		protected virtual void OnScreenTipOpening(RoutedEventArgs e) {}

		/// <summary>
		/// Gets or sets the ScreenTip description content.
		/// </summary>
		/// <returns>
		/// The description content.
		/// </returns>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipDescription {
			get { return this.GetValue(GalleryItem.ScreenTipDescriptionProperty); }
			set { this.SetValue(GalleryItem.ScreenTipDescriptionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ScreenTip footer content.
		/// </summary>
		/// <returns>
		/// The footer content.
		/// </returns>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipFooter {
			get { return this.GetValue(GalleryItem.ScreenTipFooterProperty); }
			set { this.SetValue(GalleryItem.ScreenTipFooterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ScreenTip header content.
		/// </summary>
		/// <returns>
		/// The header content.
		/// </returns>
		[Localizability(LocalizationCategory.ToolTip)]
		public object ScreenTipHeader {
			get { return this.GetValue(GalleryItem.ScreenTipHeaderProperty); }
			set { this.SetValue(GalleryItem.ScreenTipHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ScreenTip help link URI.
		/// </summary>
		/// <returns>
		/// The help link URI.
		/// </returns>
		public Uri ScreenTipHelpUri {
			get { return (Uri)this.GetValue(GalleryItem.ScreenTipHelpUriProperty); }
			set { this.SetValue(GalleryItem.ScreenTipHelpUriProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ScreenTip image source.
		/// </summary>
		/// <returns>
		/// The image source.
		/// </returns>
		public ImageSource ScreenTipImageSource {
			get { return (ImageSource)this.GetValue(GalleryItem.ScreenTipImageSourceProperty); }
			set { this.SetValue(GalleryItem.ScreenTipImageSourceProperty, value); }
		}
	}
}
