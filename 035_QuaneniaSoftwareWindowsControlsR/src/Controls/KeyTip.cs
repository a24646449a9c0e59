#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {

	/// <summary>
	/// Represents a keytip.
	/// </summary>
	[ToolboxItem(false)]
	public class KeyTip : System.Windows.Documents.Adorner {


		/// <summary>
		/// Identifies the <see cref="AccessText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AccessTextProperty = DependencyProperty.Register("AccessText", typeof(string), typeof(KeyTip), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
		
		/// <summary>
		/// Identifies the <see cref="Location"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(Point), typeof(KeyTip), new FrameworkPropertyMetadata(new Point()));
		
		/// <summary>
		/// Initializes a new instance of the <c>KeyTip</c> class.
		/// </summary>
		/// <param name="adornedElement">The <see cref="UIElement"/> being adorned.</param>
		public KeyTip(UIElement adornedElement) : this(adornedElement, null) { }

		/// <summary>
		/// Initializes a new instance of the <c>KeyTip</c> class.
		/// </summary>
		/// <param name="adornedElement">The <see cref="UIElement"/> being adorned.</param>
		/// <param name="accessText">A <see cref="String"/> containing the access text.</param>
		public KeyTip(UIElement adornedElement, string accessText) : base(adornedElement) {
			this.AccessText = accessText;
		}
		
		/// <summary>
		/// Gets or sets the access text for the element being adorned.
		/// </summary>
		/// <value>The text displayed when <c>KeyTip</c> is shown</value>
		public string AccessText {
			get { return (string)GetValue(AccessTextProperty); }
			set { SetValue(AccessTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the position of the KeyTip.
		/// </summary>
		/// <value>A <see cref="Point"/> object that contains the coordinates of the KeyTip.</value>
		public Point Location {
			get { return (Point)GetValue(LocationProperty); }
			set { SetValue(LocationProperty, value); }
		}
		
		/// <summary>
		/// Measures the size of child content and integrates with other logic, such as docking.
		/// </summary>
		/// <param name="constraint">The size available to the adorner.</param>
		/// <returns>The size desired by the adorner.</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Windows.Controls.Ribbon.Controls.FormattedTextHelper.Create(System.Windows.UIElement,System.String,System.Globalization.CultureInfo,System.Windows.FlowDirection,System.Windows.Media.Typeface,System.Double,System.Windows.Media.Brush)")]
		protected override Size MeasureOverride(Size constraint) {
			var typeface = new Typeface(TextElement.GetFontFamily(this), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
			var fontSize = TextElement.GetFontSize(this);

			// Measuring "O" sets a minimum content width, so a narrow key such as "I" still gets a
			// badge one wide letter across. If "O" measures 8 and "I" measures 3, the content
			// width is 8.
			var normalLetterFormattedText = new FormattedText("O", CultureInfo.CurrentCulture, this.FlowDirection, typeface, fontSize, Brushes.Black, null, TextOptions.GetTextFormattingMode(this), VisualTreeHelper.GetDpi(this).PixelsPerDip);
			// FormattedText rejects null text, so AccessText must be set before the keytip is
			// measured or rendered, even when the single-argument constructor was used.
			var accessTextFormattedText = new FormattedText(this.AccessText, CultureInfo.CurrentCulture, this.FlowDirection, typeface, fontSize, Brushes.Black, null, TextOptions.GetTextFormattingMode(this), VisualTreeHelper.GetDpi(this).PixelsPerDip);

			// Unboxing a missing resource throws, so the theme must define this key and the other
			// KeyTip keys read in OnRender.
			var padding = (Thickness)this.TryFindResource(AssetResourceKeys.KeyTipPaddingNormalThicknessKey);
			// Sizes are rounded to whole pixels. A content width of 7.3 with left and right
			// padding of 4 gives 15.3, which rounds to 15.
			return new Size(Math.Round(Math.Max(normalLetterFormattedText.Width, accessTextFormattedText.Width) + padding.Left + padding.Right), Math.Round(accessTextFormattedText.Height + padding.Top + padding.Bottom));
		}

		/// <summary>
		/// Participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
		/// </summary>
		/// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
		protected override void OnRender(DrawingContext drawingContext) {
			if (drawingContext == null) throw new ArgumentNullException("drawingContext");
			var adornedElement = this.AdornedElement as FrameworkElement;
			// If the adorned element is not a FrameworkElement, nothing is drawn.
			if (adornedElement == null) return;

			// The half-pixel offset centers a one-pixel border on device pixels. The badge is
			// placed at Location and uses the size from measure.
			var rect = new Rect(this.Location.X + .5, this.Location.Y + .5, this.ActualWidth, this.ActualHeight);
			var isEnabled = adornedElement.IsEnabled;
			// Every pushed opacity must be matched by the Pop at the end, so no return may occur
			// between them. When disabled, the whole badge, text included, is drawn at half
			// opacity.
			if (!isEnabled) drawingContext.PushOpacity(.5);

			var cornerRadius = (CornerRadius)this.TryFindResource(AssetResourceKeys.KeyTipBorderNormalCornerRadiusKey);
			var borderThickness = (Thickness)this.TryFindResource(AssetResourceKeys.KeyTipBorderNormalThicknessKey);
			// Only the left border thickness sets the pen width, and only the top-left corner
			// radius is used for both radii.
			var pen = new Pen((Brush)this.TryFindResource(AssetResourceKeys.KeyTipBorderNormalBrushKey), borderThickness.Left);
			drawingContext.DrawRoundedRectangle((Brush)this.TryFindResource(AssetResourceKeys.KeyTipBackgroundNormalBrushKey), pen, rect, cornerRadius.TopLeft, cornerRadius.TopLeft);

			var typeface = new Typeface(TextElement.GetFontFamily(this), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
			var fontSize = TextElement.GetFontSize(this);
			var accessTextFormattedText = new FormattedText(this.AccessText, CultureInfo.CurrentCulture, this.FlowDirection, typeface, fontSize, (Brush)this.TryFindResource(AssetResourceKeys.KeyTipForegroundNormalBrushKey), null, TextOptions.GetTextFormattingMode(this), VisualTreeHelper.GetDpi(this).PixelsPerDip);
			// The text is centered inside the badge. A badge 15 wide holding text 7 wide starts
			// the text 4 from its left edge.
			QuaneniaSoftware.Windows.Controls.Ribbon.UI.RibbonControlService.DrawText(drawingContext, this.FlowDirection, accessTextFormattedText, new Point( rect.Left + (rect.Width - accessTextFormattedText.Width) / 2, rect.Top + (rect.Height - accessTextFormattedText.Height) / 2));

			if (!isEnabled) drawingContext.Pop();
		}
	}
}
