/*
 * Adjusts the brightness, contrast, gamma and saturation of an element's rendering, and can invert
 * it, through a compiled pixel shader loaded from an embedded resource. Each float dependency
 * property has a change callback that copies its value into a numbered shader constant register,
 * and Input is bound to sampler register 0. The constructor assigns the shared shader and pushes
 * every current value, so the defaults reach the shader before any property is set. Gamma and
 * Invert convert their public values before storing them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ArcGIS.Desktop.FullMotionVideo.Local
{
  internal class ImageEnhancementShaderEffect : ShaderEffect
  {
    /// <summary>
    /// Built on the first constructor call and then shared by every instance, so the resource
    /// stream is read only once.
    /// </summary>
    private static readonly Lazy<PixelShader> _lazyPixelShader = new Lazy<PixelShader>(() =>
    {
      var executingAssembly = typeof(ImageEnhancementShaderEffect).Assembly;
      var pixelShader = new System.Windows.Media.Effects.PixelShader();
      using (var shaderStream = executingAssembly.GetManifestResourceStream(
        "ArcGIS.Desktop.FullMotionVideo.LocalResources.ImageEnhancement.cso"))
      {
        // This is called inside the using block so the stream is still open while the shader is
        // given it.
        pixelShader.SetStreamSource(shaderStream);
      }
      return pixelShader;
    });

    /// <summary>
    /// Sampler register 0 in the shader; Input supplies the brush it samples.
    /// </summary>
    public static readonly DependencyProperty InputProperty =
        ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(ImageEnhancementShaderEffect), 0);

    /// <summary>
    /// The default of -0.5 reaches register 0 only through the constructor's UpdateShaderValue
    /// call.
    /// </summary>
    public static readonly DependencyProperty BrightnessProperty = DependencyProperty.Register("Brightness",
                                                                     typeof(float),
                                                                     typeof(ImageEnhancementShaderEffect),
                                                                     new UIPropertyMetadata(-0.5f,
                                                                                            ShaderEffect.PixelShaderConstantCallback(0)));

    public static readonly DependencyProperty ContrastProperty = DependencyProperty.Register("Contrast",
                                                                     typeof(float),
                                                                     typeof(ImageEnhancementShaderEffect),
                                                                     new UIPropertyMetadata(1.0f,
                                                                                            ShaderEffect.PixelShaderConstantCallback(1)));

    /// <summary>
    /// Register 2 holds the reciprocal of the gamma the caller sets; the default of 1.0 is its own
    /// reciprocal, so both forms agree at the start.
    /// </summary>
    public static readonly DependencyProperty GammaProperty = DependencyProperty.Register("Gamma",
                                                                     typeof(float),
                                                                     typeof(ImageEnhancementShaderEffect),
                                                                     new UIPropertyMetadata(1.0f,
                                                                                            ShaderEffect.PixelShaderConstantCallback(2)));

    public static readonly DependencyProperty SaturationProperty = DependencyProperty.Register("Saturation",
                                                                     typeof(float),
                                                                     typeof(ImageEnhancementShaderEffect),
                                                                     new UIPropertyMetadata(1.0f,
                                                                                            ShaderEffect.PixelShaderConstantCallback(3)));

    /// <summary>
    /// Register 4 carries the inversion flag as a float, with 1.0 for on and -1.0 for off; the
    /// default of -1.0 matches the initial false of _invert.
    /// </summary>
    public static readonly DependencyProperty InvertProperty = DependencyProperty.Register("Invert",
                                                                     typeof(float),
                                                                     typeof(ImageEnhancementShaderEffect),
                                                                     new UIPropertyMetadata(-1.0f,
                                                                                            ShaderEffect.PixelShaderConstantCallback(4)));

    /// <summary>
    /// Backs the Invert getter, because the dependency property holds only the float form sent to
    /// the shader.
    /// </summary>
    private bool _invert;

    public ImageEnhancementShaderEffect()
    {
      PixelShader = _lazyPixelShader.Value;
      // Each call runs the property's callback with its current value; callbacks fire only on
      // change, so without these calls the defaults would never reach the registers.
      UpdateShaderValue(InputProperty);
      UpdateShaderValue(BrightnessProperty);
      UpdateShaderValue(ContrastProperty);
      UpdateShaderValue(GammaProperty);
      UpdateShaderValue(SaturationProperty);
      UpdateShaderValue(InvertProperty);
    }

    public Brush Input
    {
      get => (Brush)GetValue(InputProperty);
      set => SetValue(InputProperty, value);
    }

    public float Brightness
    {
      get => (float)GetValue(BrightnessProperty);
      set => SetValue(BrightnessProperty, value);
    }

    public float Contrast
    {
      get => (float)GetValue(ContrastProperty);
      set => SetValue(ContrastProperty, value);
    }

    public float Gamma
    {
      // Inverts the stored reciprocal back: setting 2.0 stores 0.5, and the getter then returns 1
      // / 0.5 = 2.0.
      get => (float)(1.0f / (float)GetValue(GammaProperty));
      set => SetValue(GammaProperty, (1.0f / value));
    }

    public float Saturation
    {
      get => (float)GetValue(SaturationProperty);
      set => SetValue(SaturationProperty, value);
    }

    public bool Invert
    {
      get => _invert;
      // The assignment inside the condition records the bool and picks the float in one step: true
      // stores 1.0 and false stores -1.0.
      set => SetValue(InvertProperty, (_invert = value) ? 1.0f : -1.0f);
    }
  }
}
