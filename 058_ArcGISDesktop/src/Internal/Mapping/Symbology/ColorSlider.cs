using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// One slider of the color editor: a component of the color (its index in the color's values, CIMColor.GetColorComponent) or,
  /// for component -1, the color's transparency (100 less its alpha). Moving it sets that component of the color it holds and
  /// hands the color to its parent (IColorUpdate.UpdateColor with this slider); the parent hands later colors back
  /// (UpdateSliderColor). A slider with a spectrum shows the component's range of colors, drawn by an engine slider mixer.
  /// </summary>
  public class ColorSlider : ViewModelBase, IDisposable
  {
    /// <summary>The size of the spectrum's bitmap; the slider kind of the engine's mixers.</summary>
    private const int _spectrumWidth = 256;
    private const int _spectrumHeight = 12;
    private const int _sliderMixerType = 1;

    private readonly IColorUpdate _parent;
    private CIMColor _color;
    private float _value;
    private int _mixerId;
    private System.Windows.Media.ImageSource _spectrumImage;

    public ColorSlider(IColorUpdate parent, string label, int component, double minimum, double maximum, bool showSpectrum)
    {
      _parent = parent;
      Label = label;
      Component = component;
      Minimum = minimum;
      Maximum = maximum;
      ShowSpectrum = showSpectrum;
    }

    public string Label { get; }

    /// <summary>The index of the color component; -1 for the transparency.</summary>
    public int Component { get; }

    public double Minimum { get; }

    public double Maximum { get; }

    public bool ShowSpectrum { get; }

    public System.Windows.Media.ImageSource SpectrumImage
    {
      get { return _spectrumImage; }
      private set { SetProperty(ref _spectrumImage, value, () => SpectrumImage); }
    }

    /// <summary>
    /// The component's value (kept within Minimum and Maximum). Setting it changes the color and hands it to the parent.
    /// </summary>
    public float Value
    {
      get { return _value; }
      set
      {
        float v = (float)Math.Max(Minimum, Math.Min(Maximum, value));
        if (!SetProperty(ref _value, v, () => Value) || _color == null)
          return;
        if (Component < 0)
          _color.Alpha = 100 - v;
        else
          _color.SetColorComponent(Component, v);
        var xml = XmlUtil.SerializeCartoXObject(_color);
        _ = UpdateSpectrumAsync(xml);
        _ = _parent?.UpdateColor(xml, this);
      }
    }

    /// <summary>Takes the color (its XML) and, with a spectrum, makes the engine's slider mixer for the component.</summary>
    internal async Task InitializeAsync(string colorXml)
    {
      if (ShowSpectrum && _mixerId == 0 && Component >= 0)
      {
        _mixerId = await ColorManager.CreateColorMixerAsync(_spectrumWidth, _spectrumHeight, _sliderMixerType, Progressor.None);
        await ColorManager.SetMixerComponentAsync(_mixerId, Component, Progressor.None);
      }
      await UpdateSliderColor(colorXml);
    }

    /// <summary>Takes the color that the parent now has: the value follows its component, the spectrum its other components.</summary>
    internal async Task UpdateSliderColor(string colorXml)
    {
      var color = CIMColor.GetColorObject(colorXml);
      if (color == null)
        return;
      _color = color;
      float v = (float)(Component < 0 ? 100 - color.Alpha : color.GetColorComponent(Component));
      SetProperty(ref _value, v, () => Value);
      await UpdateSpectrumAsync(colorXml);
    }

    private async Task UpdateSpectrumAsync(string colorXml)
    {
      if (_mixerId == 0)
        return;
      await ColorManager.SetColorMixerColorAsync(_mixerId, colorXml, Progressor.None);
      SetSpectrum(await ColorManager.GetMixerPreviewAsync(_mixerId, Progressor.None));
    }

    private void SetSpectrum(int bitmapHandle)
    {
      SpectrumImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(new IntPtr(bitmapHandle), IntPtr.Zero,
        System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
    }

    public void Dispose()
    {
      if (_mixerId > 0)
      {
        ColorManager.ReleaseColorMixerAsync(_mixerId, Progressor.None);
        _mixerId = 0;
      }
    }
  }
}
