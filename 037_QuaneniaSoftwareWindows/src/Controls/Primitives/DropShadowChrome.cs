using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// A decorator that draws a drop shadow around the area inside its border thickness; the shadow
	/// fades out over <see cref="ZOffset"/> and is moved by <see cref="XOffset"/> and <see cref="YOffset"/>.
	/// </summary>
	public class DropShadowChrome : Decorator
	{
		/// <summary>Identifies the <see cref="BorderThickness"/> dependency property.</summary>
		public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register(nameof(BorderThickness), typeof(Thickness), typeof(DropShadowChrome),
			new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the <see cref="Color"/> dependency property.</summary>
		public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(nameof(Color), typeof(Color), typeof(DropShadowChrome),
			new FrameworkPropertyMetadata(Color.FromArgb(0x71, 0, 0, 0), FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the <see cref="CornerRadius"/> dependency property.</summary>
		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(DropShadowChrome),
			new FrameworkPropertyMetadata(new CornerRadius(), FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the <see cref="XOffset"/> dependency property.</summary>
		public static readonly DependencyProperty XOffsetProperty = DependencyProperty.Register(nameof(XOffset), typeof(double), typeof(DropShadowChrome),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the <see cref="YOffset"/> dependency property.</summary>
		public static readonly DependencyProperty YOffsetProperty = DependencyProperty.Register(nameof(YOffset), typeof(double), typeof(DropShadowChrome),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the <see cref="ZOffset"/> dependency property.</summary>
		public static readonly DependencyProperty ZOffsetProperty = DependencyProperty.Register(nameof(ZOffset), typeof(double), typeof(DropShadowChrome),
			new FrameworkPropertyMetadata(5.0, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Gets or sets the inset of the shadowed area from the edges of the chrome.</summary>
		public Thickness BorderThickness
		{
			get => (Thickness)GetValue(BorderThicknessProperty);
			set => SetValue(BorderThicknessProperty, value);
		}

		/// <summary>Gets or sets the color of the shadow at its darkest.</summary>
		public Color Color
		{
			get => (Color)GetValue(ColorProperty);
			set => SetValue(ColorProperty, value);
		}

		/// <summary>Gets or sets the corner radii of the shadowed area.</summary>
		public CornerRadius CornerRadius
		{
			get => (CornerRadius)GetValue(CornerRadiusProperty);
			set => SetValue(CornerRadiusProperty, value);
		}

		/// <summary>Gets or sets the horizontal offset of the shadow.</summary>
		public double XOffset
		{
			get => (double)GetValue(XOffsetProperty);
			set => SetValue(XOffsetProperty, value);
		}

		/// <summary>Gets or sets the vertical offset of the shadow.</summary>
		public double YOffset
		{
			get => (double)GetValue(YOffsetProperty);
			set => SetValue(YOffsetProperty, value);
		}

		/// <summary>Gets or sets the width of the band over which the shadow fades out.</summary>
		public double ZOffset
		{
			get => (double)GetValue(ZOffsetProperty);
			set => SetValue(ZOffsetProperty, value);
		}

		/// <inheritdoc/>
		protected override void OnRender(DrawingContext drawingContext)
		{
			var inset = this.BorderThickness;
			var area = new Rect(inset.Left + this.XOffset, inset.Top + this.YOffset,
				Math.Max(0, this.RenderSize.Width - inset.Left - inset.Right),
				Math.Max(0, this.RenderSize.Height - inset.Top - inset.Bottom));
			if (area.IsEmpty || area.Width <= 0 || area.Height <= 0)
				return;

			var color = this.Color;
			var radius = this.CornerRadius.TopLeft;
			var steps = Math.Max(1, (int)Math.Ceiling(this.ZOffset));
			// Concentric rings, each fainter than the one inside it, make the shadow fade out.
			for (int step = steps; step >= 1; step--)
			{
				var alpha = (byte)(color.A * (steps - step + 1) / (double)(steps + 1) / steps);
				var ring = Rect.Inflate(area, step, step);
				drawingContext.DrawRoundedRectangle(new SolidColorBrush(Color.FromArgb(alpha, color.R, color.G, color.B)), null, ring, radius + step, radius + step);
			}
		}
	}
}
