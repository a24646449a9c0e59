using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Data;
using System.Windows.Media;
using QuaneniaSoftware.Products.Ribbon;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>
	/// Button whose icon and screen tip follow the IsMinimized state of the ribbon in Ribbon; with
	/// no ribbon it shows the expanded-state chevron and tips.
	/// </summary>
	public class ToggleMinimizationButton : Button {

		/// <summary>
		/// Identifies the <see cref="Ribbon"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RibbonProperty;

		/// <summary>
		/// Initializes the <see cref="ToggleMinimizationButton"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ToggleMinimizationButton() {

			// Register dependency properties
			RibbonProperty =
				DependencyProperty.Register(nameof(Ribbon), typeof(Ribbon), typeof(ToggleMinimizationButton),
				new FrameworkPropertyMetadata(null, OnRibbonPropertyChanged));

			// Override metadata
			AutomationProperties.NameProperty.OverrideMetadata(typeof(ToggleMinimizationButton), new FrameworkPropertyMetadata("Toggle Minimization"));
			// Clicking runs the ToggleMinimization ribbon command by default; the button itself
			// never changes IsMinimized, it only redraws when the ribbon reports the change.
			CommandProperty.OverrideMetadata(typeof(ToggleMinimizationButton), new FrameworkPropertyMetadata(RibbonCommands.ToggleMinimization));
			// An empty access text default means this button gets no key tip letter unless one is
			// set explicitly.
			KeyTipAccessTextProperty.OverrideMetadata(typeof(ToggleMinimizationButton), new FrameworkPropertyMetadata(string.Empty));

		}

		/// <summary>
		/// Gets or sets the parent ribbon.
		/// </summary>
		/// <value>The parent ribbon.</value>
		public Ribbon Ribbon {
			get { return (Ribbon)GetValue(RibbonProperty); }
			set { SetValue(RibbonProperty, value); }
		}

		/// <summary>
		/// Called when the the Ribbon "IsMinimizedChanged" property has changed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="BooleanPropertyChangedRoutedEventArgs"/> that contains the event data.</param>
		private void OnRibbonIsMinimizedChanged(object? sender, BooleanPropertyChangedRoutedEventArgs e) {
			UpdateState();
		}

		/// <summary>
		/// Called when the Ribbon dependency property has changed.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnRibbonPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var control = (ToggleMinimizationButton)obj;

			// Unhook from the old ribbon before hooking the new one, so a replaced ribbon no
			// longer redraws this button and does not keep it alive through its event.
			if (e.OldValue is Ribbon oldRibbon)
				oldRibbon.IsMinimizedChanged -= control.OnRibbonIsMinimizedChanged;
			if (e.NewValue is Ribbon newRibbon)
				newRibbon.IsMinimizedChanged += control.OnRibbonIsMinimizedChanged;

			// Redraw even when the new value is null, so the icon falls back to the expanded-state
			// look.
			control.UpdateState();
		}

		/// <summary>
		/// Updates the image and screen tip of the button.
		/// </summary>
		private void UpdateState() {

			// Update image
			var imageSource = new DrawingImage();
			// A transparent 16x16 rectangle goes in first so the image is always 16x16, whatever
			// the bounds of the icon path.
			var imageSourceDrawingGroup = new DrawingGroup();
			imageSource.Drawing = imageSourceDrawingGroup;
			imageSourceDrawingGroup.Children.Add(new GeometryDrawing {
				Brush = Brushes.Transparent,
				Geometry = new RectangleGeometry(new Rect(0, 0, 16, 16)),
			});

			var iconDrawingGroup = new GeometryDrawing();
			// The icon is marked as not adaptable; its colour comes from the Foreground binding
			// set up below.
			ImageProvider.SetCanAdapt(iconDrawingGroup, false);
			imageSourceDrawingGroup.Children.Add(iconDrawingGroup);

			Pen? pen;
			var pathGeometry = new PathGeometry();
			iconDrawingGroup.Geometry = pathGeometry;

			// A null ribbon counts as not minimized.
			if (Ribbon?.IsMinimized ?? false) {
				// The 0.5 offsets put a 1-pixel pen on pixel centres; with pY = 4 the outline
				// spans y 4.5 to 12.5 inside the 16x16 frame.
				pen = new Pen(Brushes.Red, 1);
				int pX = 0;
				int pY = 4;
				pathGeometry.Figures.Add(new PathFigure(new Point(pX + 0.5, pY + 4.5), new[]
					{
						new LineSegment(new Point(pX + 5.5, pY + 4.5), true),
						new LineSegment(new Point(pX + 5.5, pY + 0.5), true),
						new LineSegment(new Point(pX + 6.5, pY + 0.5), true),
						new LineSegment(new Point(pX + 8.5, pY + 2.5), true),
						new LineSegment(new Point(pX + 12.5, pY + 2.5), true),
						new LineSegment(new Point(pX + 13.5, pY + 1.5), true),
						new LineSegment(new Point(pX + 14.5, pY + 1.5), true),
						new LineSegment(new Point(pX + 14.5, pY + 7.5), true),
						new LineSegment(new Point(pX + 13.5, pY + 7.5), true),
						new LineSegment(new Point(pX + 12.5, pY + 6.5), true),
						new LineSegment(new Point(pX + 8.5, pY + 6.5), true),
						new LineSegment(new Point(pX + 6.5, pY + 8.5), true),
						new LineSegment(new Point(pX + 5.5, pY + 8.5), true),
						new LineSegment(new Point(pX + 5.5, pY + 4.5), true),
					}, false));
				ScreenTipHeader = SR.GetString(SRName.UIScreenTipToggleMinimizationDownHeader)!;
				ScreenTipDescription = SR.GetString(SRName.UIScreenTipToggleMinimizationDownDescription)!;
			} else {
				// The thicker 1.25 pen draws an open chevron from (3, 11) up to (7.5, 6.5) and
				// down to (12, 11).
				pen = new Pen(Brushes.Red, 1.25);
				double pX = 3;
				double pY = 6;
				pathGeometry.Figures.Add(new PathFigure(new Point(pX + 0, pY + 5), new[]
					{
						new LineSegment(new Point(pX + 4.5, pY + 0.5), true),
						new LineSegment(new Point(pX + 9, pY + 5), true),
					}, false));
				ScreenTipHeader = SR.GetString(SRName.UIScreenTipToggleMinimizationUpHeader)!;
				ScreenTipDescription = SR.GetString(SRName.UIScreenTipToggleMinimizationUpDescription)!;
			}

			// The red brush only matters until the binding below takes over the pen brush.
			iconDrawingGroup.Pen = pen;

			var foregroundBinding = new Binding(nameof(Foreground)) { Source = this, Mode = BindingMode.OneWay };
			// The pen brush tracks Foreground, so the icon recolours with theme or hover changes
			// without being rebuilt.
			BindingOperations.SetBinding(pen, Pen.BrushProperty, foregroundBinding);

			ImageSourceSmall = imageSource;
		}

		/// <summary>
		/// Called when the visual parent for this element is changed.
		/// </summary>
		/// <param name="oldParent">The the previous parent element.</param>
		protected override void OnVisualParentChanged(DependencyObject oldParent) {
			base.OnVisualParentChanged(oldParent);

			// Look up the ribbon only when none was set and no binding supplies it, so an explicit
			// value or binding is never overwritten.
			if ((Ribbon == null) && (BindingOperations.GetBinding(this, RibbonProperty) == null)) {
				var ribbon = VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon)) as Ribbon;
				if (ribbon != null)
					Ribbon = ribbon;
			}
		}

	}
}
