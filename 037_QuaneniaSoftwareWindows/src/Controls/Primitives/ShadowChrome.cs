using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace QuaneniaSoftware.Windows.Controls.Primitives
{
	/// <summary>
	/// A decorator that casts a soft shadow below its child; the higher the elevation, the larger the shadow.
	/// </summary>
	public class ShadowChrome : Decorator
	{
		/// <summary>Identifies the <see cref="Elevation"/> dependency property.</summary>
		public static readonly DependencyProperty ElevationProperty = DependencyProperty.Register(nameof(Elevation), typeof(double), typeof(ShadowChrome),
			new PropertyMetadata(4.0, OnShadowPropertyChanged));

		/// <summary>Identifies the <see cref="IsShadowEnabled"/> dependency property.</summary>
		public static readonly DependencyProperty IsShadowEnabledProperty = DependencyProperty.Register(nameof(IsShadowEnabled), typeof(bool), typeof(ShadowChrome),
			new PropertyMetadata(true, OnShadowPropertyChanged));

		/// <summary>Identifies the <see cref="ShadowOpacity"/> dependency property.</summary>
		public static readonly DependencyProperty ShadowOpacityProperty = DependencyProperty.Register(nameof(ShadowOpacity), typeof(double), typeof(ShadowChrome),
			new PropertyMetadata(0.3, OnShadowPropertyChanged));

		/// <summary>Initializes a new instance.</summary>
		public ShadowChrome()
		{
			this.UpdateEffect();
		}

		/// <summary>Gets or sets the elevation, in device-independent pixels, that sizes the shadow.</summary>
		public double Elevation
		{
			get => (double)GetValue(ElevationProperty);
			set => SetValue(ElevationProperty, value);
		}

		/// <summary>Gets or sets whether the shadow is shown.</summary>
		public bool IsShadowEnabled
		{
			get => (bool)GetValue(IsShadowEnabledProperty);
			set => SetValue(IsShadowEnabledProperty, value);
		}

		/// <summary>Gets or sets the opacity of the shadow.</summary>
		public double ShadowOpacity
		{
			get => (double)GetValue(ShadowOpacityProperty);
			set => SetValue(ShadowOpacityProperty, value);
		}

		/// <summary>Gets how far the shadow reaches beyond each side of the chrome; zero while no shadow is drawn.</summary>
		public Thickness ShadowThickness
		{
			get
			{
				var elevation = this.Elevation;
				if (!this.IsShadowEnabled || elevation <= 0 || this.ShadowOpacity <= 0)
					return new Thickness();
				var blur = elevation * 2;
				var depth = elevation / 2;
				return new Thickness(blur, System.Math.Max(0, blur - depth), blur, blur + depth);
			}
		}

		private static void OnShadowPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			((ShadowChrome)obj).UpdateEffect();
		}

		private void UpdateEffect()
		{
			var elevation = this.Elevation;
			if (!this.IsShadowEnabled || elevation <= 0 || this.ShadowOpacity <= 0)
			{
				this.Effect = null;
				return;
			}

			this.Effect = new DropShadowEffect
			{
				BlurRadius = elevation * 2,
				Color = Colors.Black,
				Direction = 270,
				Opacity = this.ShadowOpacity,
				ShadowDepth = elevation / 2,
			};
		}
	}
}
