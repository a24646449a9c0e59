using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Interop;
using QuaneniaSoftware.Windows.Themes;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// Represents a host for the content of a popup window.
	/// </summary>
	[TemplatePart(Name = ResizeGripPartName, Type = typeof(PopupResizeGrip))]
	[ToolboxItem(false)]
	[ContentProperty("Child")]
	public class ResizablePopupContentHost : Control
	{
		/// <summary>
		/// The grip whose DragDelta is currently hooked. Change it only through ResizeGrip so the
		/// handler moves with it.
		/// </summary>
		private PopupResizeGrip? resizeGrip;

		/// <summary>
		/// Identifies the Child dependency property.
		/// </summary>
		public static readonly DependencyProperty ChildProperty =
			DependencyProperty.Register(
				nameof(Child),
				typeof(UIElement),
				typeof(ResizablePopupContentHost),
				new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the CornerRadius dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty =
			ThemeProperties.CornerRadiusProperty.AddOwner(typeof(ResizablePopupContentHost), new FrameworkPropertyMetadata(default(CornerRadius)));

		/// <summary>
		/// Identifies the <see cref="DragResizableControl"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DragResizableControlProperty =
			DependencyProperty.Register(
				nameof(DragResizableControl),
				typeof(IDragResizableControl),
				typeof(ResizablePopupContentHost),
				new FrameworkPropertyMetadata((IDragResizableControl?)null, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Identifies the <see cref="IsTopLevelMenuPopup"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsTopLevelMenuPopupProperty =
			DependencyProperty.Register(
				nameof(IsTopLevelMenuPopup),
				typeof(bool),
				typeof(ResizablePopupContentHost),
				new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="RequestedMinWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RequestedMinWidthProperty =
			DependencyProperty.Register(
				nameof(RequestedMinWidth),
				typeof(double),
				typeof(ResizablePopupContentHost),
				new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Identifies the <see cref="ResizeMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ResizeModeProperty =
			DependencyProperty.Register(
				nameof(ResizeMode),
				typeof(ControlResizeMode),
				typeof(ResizablePopupContentHost),
				new FrameworkPropertyMetadata(ControlResizeMode.None, FrameworkPropertyMetadataOptions.Inherits, OnResizeModePropertyValueChanged));

		private const string ResizeGripPartName = "PART_ResizeGrip";

		/// <summary>
		/// Initializes the <see cref="ResizablePopupContentHost"/> class.
		/// </summary>
		static ResizablePopupContentHost() {
			// Coerce scroll bar visibility values
			ScrollViewer.VerticalScrollBarVisibilityProperty.OverrideMetadata(typeof(ResizablePopupContentHost), new FrameworkPropertyMetadata(ScrollBarVisibility.Auto, null, CoerceVerticalScrollBarVisibilityPropertyValue));
		}

		/// <summary>
		/// Initializes a new instance of the ResizablePopupContentHost class
		/// </summary>
		public ResizablePopupContentHost() {
			// The default theme style is looked up by this type.
			base.DefaultStyleKey = typeof(ResizablePopupContentHost);
		}

		/// <summary>
		/// Coerces the value of the <see cref="ScrollViewer.VerticalScrollBarVisibility"/> dependency property.
		/// </summary>
		/// <param name="obj">The object on which to coerce the property value.</param>
		/// <param name="value">The base property value.</param>
		/// <returns>The coerced value.</returns>
		private static object? CoerceVerticalScrollBarVisibilityPropertyValue(DependencyObject obj, object? value) {
			// While any DragResizableControl is set, vertical scrolling is forced off whatever
			// value was set. Otherwise the base value passes through. Coercion is rerun only when
			// ResizeMode changes.
			return ((ResizablePopupContentHost)obj).HasDragResizableControl ? ScrollBarVisibility.Disabled : value;
		}

		/// <summary>
		/// Gets a value indicating whether there is a <see cref="DragResizableControl"/>.
		/// </summary>
		private bool HasDragResizableControl {
			get {
				return (DragResizableControl != null);
			}
		}

		/// <summary>
		/// Called when the user changes the thumb's position.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">A <see cref="DragDeltaEventArgs"/> that contains event data.</param>
		private void OnResizeGripDragDelta(object sender, DragDeltaEventArgs e) {
			// The grip's own delta is used when one is hooked. Otherwise the raw thumb change is
			// used.
			Point delta = (resizeGrip != null) ? resizeGrip.GetDragDelta(e) : new Point(e.HorizontalChange, e.VerticalChange);
			var dragResizableContentHost = this.DragResizableControl;
			if (dragResizableContentHost != null) {
				bool shouldHandleHorizontal = false;
				bool shouldHandleVertical = false;
				// The mode is read from the resizable control itself, not from this host's
				// ResizeMode. None, or any other value, applies nothing.
				switch (dragResizableContentHost.ResizeMode) {
					case ControlResizeMode.Both:
						shouldHandleHorizontal = true;
						shouldHandleVertical = true;
						break;

					case ControlResizeMode.Horizontal:
						shouldHandleHorizontal = true;
						break;

					case ControlResizeMode.Vertical:
						shouldHandleVertical = true;
						break;
				}

				// An axis that is not enabled gets 0, so it is never resized.
				if (shouldHandleHorizontal) {
					if (shouldHandleVertical)
						dragResizableContentHost.ApplyDragResizeDelta(delta.X, delta.Y);
					else 
						dragResizableContentHost.ApplyDragResizeDelta(delta.X, 0);
				}
				else if (shouldHandleVertical)
					dragResizableContentHost.ApplyDragResizeDelta(0, delta.Y);
			}
		}

		/// <summary>
		/// Called when the <see cref="ResizeModeProperty"/> dependency property value changes.
		/// </summary>
		/// <param name="obj">The object on which the property value has changed.</param>
		/// <param name="e">Arguments for this event.</param>
		private static void OnResizeModePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var resizableContentHost = ((ResizablePopupContentHost)obj);

			// Refreshes the scroll bar coercion, which depends on DragResizableControl.
			resizableContentHost.CoerceValue(ScrollViewer.VerticalScrollBarVisibilityProperty);
		}

		/// <summary>
		/// Gets the resize grip element, if one exists.
		/// </summary>
		private PopupResizeGrip? ResizeGrip {
			get {
				return resizeGrip;
			}
			set {
				// The handler on the old grip is removed before the new one is added, so a grip is
				// never subscribed twice and an old grip stops resizing.
				if (resizeGrip != value) {
					if (resizeGrip != null)
						resizeGrip.DragDelta -= new DragDeltaEventHandler(OnResizeGripDragDelta);

					resizeGrip = value;

					if (resizeGrip != null)
						resizeGrip.DragDelta += new DragDeltaEventHandler(OnResizeGripDragDelta);
				}
			}
		}

		/// <summary>
		/// Gets or sets the child that is within this border.
		/// </summary>
		/// <value>The child of the border.</value>
		public UIElement? Child {
			get {
				return (UIElement?)GetValue(ChildProperty);
			}
			set {
				SetValue(ChildProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the corner radius.
		/// </summary>
		/// <value>The corner radius value.</value>
		public CornerRadius CornerRadius {
			get {
				return (CornerRadius)GetValue(CornerRadiusProperty);
			}
			set {
				SetValue(CornerRadiusProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="IDragResizableControl"/> used to set enabled resize behaviors.
		/// </summary>
		public IDragResizableControl? DragResizableControl {
			get {
				return (IDragResizableControl?)GetValue(DragResizableControlProperty);
			}
			set {
				SetValue(DragResizableControlProperty, value);
			}
		}

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether a derived class handles the scrolling of its content.
		/// </summary>
		/// <value>
		/// <c>true</c> if a derived class handles the scrolling of its content; otherwise, <c>false</c>.
		/// </value>
		protected override bool HandlesScrolling {
			get {
				// Reports that this control handles scrolling of its own content.
				return true;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this is a popup for a top-level menu.
		/// </summary>
		public bool IsTopLevelMenuPopup {
			get {
				return (bool)GetValue(IsTopLevelMenuPopupProperty);
			}
			set {
				SetValue(IsTopLevelMenuPopupProperty, value);
			}
		}

		/// <summary>
		/// Provides the sizing bahavior of the element for layout purposes.
		/// </summary>
		/// <param name="constraint">The constraint size to work within.</param>
		/// <returns>
		/// The size of the element that should be used for layout.
		/// </returns>
		protected override Size MeasureOverride(Size constraint) {
			// Get drag resizable control
			var dragResizableControl = this.DragResizableControl;

			// Update the resize mode from the drag resizable control
			ResizeMode = (dragResizableControl != null) ? dragResizableControl.ResizeMode : ControlResizeMode.None;

			// Coerce constraint height from infinity
			if (Double.IsPositiveInfinity(constraint.Height))
				constraint.Height = NativeMethodsHelper.GetDefaultMaxPopupMeasureHeight(TemplatedParent as UIElement);

			// Measure
			Size desiredSize = base.MeasureOverride(constraint);

			// Ensure the desired width is at least the requested resizable width
			if (RequestedMinWidth > 0) {
				// The requested minimum may widen the result but never beyond a finite constraint
				// width. For example, a request of 300, a desired 200 and a constraint of 250 give
				// 250.
				desiredSize.Width = Math.Max(RequestedMinWidth, desiredSize.Width);
				if (!Double.IsPositiveInfinity(constraint.Width))
					desiredSize.Width = Math.Min(constraint.Width, desiredSize.Width);
			}

			// Return desired size
			return desiredSize;
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application
		/// code or internal processes (such as a rebuilding layout pass) call
		/// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
		/// In simplest terms,
		/// this means the method is called just before a UI element displays
		/// in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// A part that is missing or of the wrong type yields null, which unhooks any earlier
			// grip. Drags then use the raw thumb change.
			this.ResizeGrip = GetTemplateChild(ResizeGripPartName) as PopupResizeGrip;
		}

		/// <summary>
		/// This method is invoked when the value for any dependency property is changed (the check
		/// whether value actually changed against <see cref="System.Object.Equals"/> method is performed before).
		/// </summary>
		/// <param name="e">Event arguments for this event.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			if (e.Property == UIElement.IsVisibleProperty) {
				// Invalidating on hide means the next show measures again instead of reusing the
				// last size.
				if (false.Equals(e.NewValue))
					InvalidateMeasure();
			}

			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Gets or sets the requested minimum width of the popup content host.
		/// </summary>
		/// <remarks>This value will be adjusted to ensure the popup content host fits within the available width.</remarks>
		public double RequestedMinWidth {
			get {
				return (double)GetValue(RequestedMinWidthProperty);
			}
			set {
				SetValue(RequestedMinWidthProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value that represents the resize behavior of the popup.
		/// </summary>
		public ControlResizeMode ResizeMode {
			get {
				return (ControlResizeMode)GetValue(ResizeModeProperty);
			}
			set {
				SetValue(ResizeModeProperty, value);
			}
		}
	}
}
