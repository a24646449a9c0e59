using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.Extensions
{
	/// <summary>
	/// Video enhancement effect.
	/// </summary>
	public class VideoEnhancementShaderEffect : ShaderEffect, IDisposable
	{
		private const string Shader = "ArcGIS.Desktop.MotionImagery.LocalResources.VideoEnhancement.cso";
		/// <summary>
		/// Loaded once and shared by every instance; stays null if the embedded resource cannot be
		/// loaded, leaving the effect without a shader.
		/// </summary>
		private static readonly PixelShader _shader;

		private bool _isInverted;

		/// <summary>
		/// Dependency properties for the sampler input and the shader constants.
		/// </summary>
		public static readonly DependencyProperty InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(VideoEnhancementShaderEffect), 0);
		/// <summary>
		/// Each constant callback index is the shader register the value is sent to, so these
		/// indices must match the shader's register layout.
		/// </summary>
		public static readonly DependencyProperty BrightnessProperty = DependencyProperty.Register("Brightness", typeof(float), typeof(VideoEnhancementShaderEffect), new UIPropertyMetadata(0.5f, PixelShaderConstantCallback(0)));
		public static readonly DependencyProperty ContrastProperty = DependencyProperty.Register("Contrast", typeof(float), typeof(VideoEnhancementShaderEffect), new UIPropertyMetadata(1.0f, PixelShaderConstantCallback(1)));
		/// <summary>
		/// Gamma is stored as its reciprocal; the public property converts both ways, so setting
		/// 2.0 sends 0.5 to the shader.
		/// </summary>
		public static readonly DependencyProperty GammaProperty = DependencyProperty.Register("Gamma", typeof(float), typeof(VideoEnhancementShaderEffect), new UIPropertyMetadata(1.0f, PixelShaderConstantCallback(2)));
		public static readonly DependencyProperty SaturationProperty = DependencyProperty.Register("Saturation", typeof(float), typeof(VideoEnhancementShaderEffect), new UIPropertyMetadata(1.0f, PixelShaderConstantCallback(3)));

		/// <summary>
		/// Defines the pixel shader for this effect.
		/// </summary>
		static VideoEnhancementShaderEffect()
		{
			if (_shader == null)
			{
				try
				{
					_shader = new PixelShader();
					_shader.SetStreamSource(typeof(VideoEnhancementShaderEffect).Assembly.GetManifestResourceStream(Shader));
				}
				catch
				{
					_shader = null;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoEnhancementShaderEffect"/> class.
		/// </summary>
		public VideoEnhancementShaderEffect()
		{
			// Initial constants are pushed explicitly because defaults alone do not reach the
			// shader until a value changes.
			PixelShader = _shader;

			// Update the shader's constant values.
			UpdateShaderValue(InputProperty);
			UpdateShaderValue(BrightnessProperty);
			UpdateShaderValue(ContrastProperty);
			UpdateShaderValue(GammaProperty);
			UpdateShaderValue(SaturationProperty);
		}

		/// <summary>
		/// Gets or sets the <see cref="Brush"/> to be used.
		/// </summary>
		public Brush Input
		{
			get { return (Brush)GetValue(InputProperty); }
			set { SetValue(InputProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="Brightness"/> level.
		/// </summary>
		public float Brightness
		{
			get { return (float)GetValue(BrightnessProperty); }
			set { SetValue(BrightnessProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="Contrast"/> level.
		/// </summary>
		public float Contrast
		{
			// The stored contrast carries the inversion in its sign, so the getter strips it to
			// return the magnitude.
			get => Math.Abs((float)GetValue(ContrastProperty));
			set => SetContrast(value, IsInverted);
		}

		/// <summary>
		/// Gets or sets the <see cref="Gamma"/> level.
		/// </summary>
		public float Gamma
		{
			get => 1.0f / (float)GetValue(GammaProperty);
			set => SetValue(GammaProperty, 1.0f / value);
		}

		/// <summary>
		/// Gets or sets the <see cref="Saturation"/> level.
		/// </summary>
		public float Saturation
		{
			get => (float)GetValue(SaturationProperty);
			set => SetValue(SaturationProperty, value);
		}

		/// <summary>
		/// Gets or sets whether the contrast is inverted.
		/// </summary>
		public bool IsInverted { get => _isInverted; set { _isInverted = value; SetContrast(Contrast, value); } }

		/// <summary>
		/// Set the contrast based on whether it's inverted or not.
		/// </summary>
		private void SetContrast(float value, bool isInverted) =>
			SetValue(ContrastProperty, isInverted ? -value : value);

		/// <summary>
		/// Detaches the shared shader from this instance without disposing it, since other
		/// instances still use it.
		/// </summary>
		public void Dispose() => PixelShader = null;
	}
}
