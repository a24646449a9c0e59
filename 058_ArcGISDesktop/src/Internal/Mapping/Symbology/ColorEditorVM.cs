/*
 * Backs an interactive color editor built around one shared CIM color (_color), offered through
 * per-model editors, a transparency slider, a hex field, a color mixer image and current/previous
 * preview swatches. The constructor builds seven model editors, and InitializeAsync must then run
 * to create the mixer, prime the slider, draw the first preview and select the editor matching the
 * incoming color type. Hex input and model selection lead to UpdateColor, and both UpdateColor
 * overloads replace or re-alpha _color, redraw the preview and invoke the caller's change
 * callback. Dispose, or the finalizer, releases the native mixer and the slider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Child editors receive this instance in their constructors and as ReadOnlyParent, so they share
  /// its color state.
  /// </summary>
  public class ColorEditorVM : ReadOnlyViewModelBase, IColorUpdate, IDisposable
  {
    /// <summary>
    /// The orientation of the color spectrum/color models
    /// </summary>
    public enum ControlOrientation
    {
      Horizontal,
      Vertical
    }

    #region ReadOnly

    private bool _isReadOnly = false;
    public override bool IsReadOnly
    {
      get
      {
        return _isReadOnly;
      }
    }

    public override bool IsReadWrite
    {
      get
      {
        return !_isReadOnly;
      }
    }

    /// <summary>
    /// Both names are raised because IsReadWrite is derived from the same flag; bindings to either
    /// would otherwise go stale.
    /// </summary>
    public void SetReadOnly(bool readOnly)
    {
      _isReadOnly = readOnly;
      NotifyPropertyChanged("IsReadOnly");
      NotifyPropertyChanged("IsReadWrite");
    }

    #endregion ReadOnly

    /// <summary>
    /// Looks the service up on first use and caches it in _colorService; only HexValue needs it, to
    /// convert non-RGB colors.
    /// </summary>
    private IColorService ColorService()
    {
      if (_colorService == null)
        _colorService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IColorService>();
      return _colorService;
    }

    private ArcGIS.Core.CIM.CIMColor _color;
    private System.Collections.ObjectModel.Collection<BaseColorEditorVM> _colorModels;
    private Action _OnColorChanged;

    private int _colorImageHeight = 48;
    private int _colorImageWidth = 64;
    private bool _showTransparencySlider = true;

    /// <summary>
    /// A null color becomes a CMYK color with Alpha 0; otherwise the editor works on an object
    /// rebuilt from the color's serialized XML rather than the caller's reference.
    /// </summary>
    public ColorEditorVM(ArcGIS.Core.CIM.CIMColor color, Action onColorChanged = null)
    {
      _OnColorChanged = onColorChanged;
      if (color == null)
      {
        _color = new ArcGIS.Core.CIM.CIMCMYKColor();
        _color.Alpha = 0;
      }
      else
        _color = ArcGIS.Core.CIM.CIMColor.GetColorObject(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(color));

      this.TransparencySlider = new ColorSlider(this, ArcGIS.Desktop.Internal.Mapping.LocalResources.SymbolRes.Transparency, -1, 0, 100, false);
      //Initialize
      List<BaseColorEditorVM> models = new List<BaseColorEditorVM>();
      models.Add(new RGBColorEditorVM(this));
      models.Add(new HSVColorEditorVM(this));
      models.Add(new HSLColorEditorVM(this));
      models.Add(new LABColorEditorVM(this));
      models.Add(new GrayColorEditorVM(this));
      models.Add(new CMYKColorEditorVM(this));
      models.Add(new SpotColorEditorVM(this));
      _colorModels = new System.Collections.ObjectModel.Collection<BaseColorEditorVM>(models);

      foreach (var model in models)
      {
        model.ReadOnlyParent = this;
      }
    }

    /// <summary>
    /// Dispose(false) takes the same path as Dispose(true), since the flag is not checked, so the
    /// finalizer also releases the mixer and disposes the slider.
    /// </summary>
    ~ColorEditorVM()
    {
      Dispose(false);
    }

    /// <summary>
    /// Order matters: the mixer and slider are set up and the first preview drawn before an editor
    /// is selected, because the ColorModelVM setter pushes XML to the slider and redraws the
    /// preview.
    /// </summary>
    internal async Task InitializeAsync()
    {
      await this.InitializeMixerAsync();

      await TransparencySlider.InitializeAsync(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_color));

      await UpdateColorImage();

      // PreviousColorImage is assigned only here, so it keeps the swatch of the color the editor
      // opened with.
      PreviousColorImage = CurrentColorImage;
      //null it out to prevent the colour change event during initialization
      var itemChanged = _OnColorChanged;
      _OnColorChanged = null;

      try
      {
        if (this._color is ArcGIS.Core.CIM.CIMRGBColor)
        {
          this.ColorModelVM = _colorModels.FirstOrDefault(val => val is RGBColorEditorVM);
        }
        else if (this._color is ArcGIS.Core.CIM.CIMHSVColor)
        {
          this.ColorModelVM = _colorModels.FirstOrDefault(val => val is HSVColorEditorVM);
        }
        else if (this._color is ArcGIS.Core.CIM.CIMHSLColor)
        {
          this.ColorModelVM = _colorModels.FirstOrDefault(val => val is HSLColorEditorVM);
        }
        else if (this._color is ArcGIS.Core.CIM.CIMLABColor)
        {
          this.ColorModelVM = _colorModels.FirstOrDefault(val => val is LABColorEditorVM);
        }
        else if (this._color is ArcGIS.Core.CIM.CIMGrayColor)
        {
          this.ColorModelVM = _colorModels.FirstOrDefault(val => val is GrayColorEditorVM);
        }
        else if (this._color is ArcGIS.Core.CIM.CIMCMYKColor)
        {
          this.ColorModelVM = _colorModels.FirstOrDefault(val => val is CMYKColorEditorVM);
        }
        else if (this._color is ArcGIS.Core.CIM.CIMSpotColor)
        {
          this.ColorModelVM = _colorModels.FirstOrDefault(val => val is SpotColorEditorVM); ;
        }
        else
        {
          // Any other CIMColor subclass aborts initialization with this exception.
          throw new Exception("Unknown color model");
        }
      }
      finally
      {
        // Restored in finally so the callback is back in place even when the unknown-type
        // exception propagates.
        _OnColorChanged = itemChanged;
      }
    }
    private ControlOrientation _orientation;
    /// <summary>
    /// When the spot editor is the selected model, the list is left untouched so the active tab is
    /// never removed. Horizontal removes and disposes the spot editor; any other value appends a
    /// new one if none is present. ColorModelVMSource wraps this collection afresh on each get, so
    /// readers see the change on their next read.
    /// </summary>
    public ControlOrientation Orientation
    {
      get
      {
        return this._orientation;
      }
      set
      {
        _orientation = value;
        NotifyPropertyChanged("Orientation");
        if (this.ColorModelVM is SpotColorEditorVM)
          return;
        if (_orientation == ControlOrientation.Horizontal)
        {
          //remove the spot color editor.
          if (this._colorModels.Any(colorModel => colorModel is SpotColorEditorVM))
          {
            var spotColorTab = this._colorModels.First(colorModel => colorModel is SpotColorEditorVM);
            this._colorModels.Remove(spotColorTab);
            if (spotColorTab is IDisposable)
              (spotColorTab as IDisposable).Dispose();
          }
        }
        else
        {
          if (!this._colorModels.Any(colorModel => colorModel is SpotColorEditorVM))
            this._colorModels.Add(new SpotColorEditorVM(this));
        }
      }
    }

    public ColorSlider TransparencySlider { get; set; }
    /// <summary>
    /// Reads and writes go straight to TransparencySlider, which the constructor always creates.
    /// </summary>
    public float Transparency
    {
      get { return TransparencySlider.Value; }
      set { TransparencySlider.Value = value; }
    }

    /// <summary>
    /// Parses the XML; an unparsable color changes nothing and raises no callback. From any slider
    /// other than the transparency slider, the new color replaces _color but keeps the current
    /// alpha, and the transparency slider is refreshed with the incoming XML. Example: alpha 40
    /// with a slider sending alpha 100 yields a new color with alpha 40. From the transparency
    /// slider only the alpha is copied onto the existing color.
    /// </summary>
    public virtual async Task UpdateColor(string colorXml, ColorSlider slider)
    {
      ArcGIS.Core.CIM.CIMColor color = ArcGIS.Core.CIM.CIMColor.GetColorObject(colorXml);
      if (color == null)
      {
        await Task.FromResult(0);
        return;
      }

      if (slider != this.TransparencySlider)
      {
        color.Alpha = _color.Alpha;
        await TransparencySlider.UpdateSliderColor(colorXml);
        _color = color;
      }
      else
        _color.Alpha = color.Alpha;

      NotifyPropertyChanged("HexValue");
      await UpdateColorImage();
      if (_OnColorChanged != null)
      {
        _OnColorChanged();
      }
    }

    /// <summary>
    /// Unlike the string overload, stores the given object itself, alpha included, and always
    /// refreshes the slider before redrawing and raising the callback.
    /// </summary>
    public virtual async Task UpdateColor(ArcGIS.Core.CIM.CIMColor color)
    {
      this._color = color;
      NotifyPropertyChanged("HexValue");
      await this.TransparencySlider.UpdateSliderColor(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(color));
      await this.UpdateColorImage();
      //update the whole ui
      if (_OnColorChanged != null)
      {
        _OnColorChanged();
      }
    }
    private bool _showChangeAlternativeColorWarning;
    public bool ShowChangeAlternativeColorWarning
    {
      get
      {
        return this._showChangeAlternativeColorWarning;
      }

      private set
      {
        _showChangeAlternativeColorWarning = value;
        NotifyPropertyChanged("ShowChangeAlternativeColorWarning");
      }
    }
    private bool _spotColorAlternativeColorEditionMode;
    /// <summary>
    /// Entering alternative-color editing hides the transparency slider and shows the warning;
    /// leaving it reverses both.
    /// </summary>
    public bool SpotColorAlternativeColorEditionMode
    {
      get
      {
        return this._spotColorAlternativeColorEditionMode;
      }

      set
      {
        _spotColorAlternativeColorEditionMode = value;
        NotifyPropertyChanged("SpotColorAlternativeColorEditionMode");
        this.ShowTransparencySlider = !value;
        this.ShowChangeAlternativeColorWarning = value;
      }
    }

    private BaseColorEditorVM _colorModelVM;
    private IColorService _colorService;

    public System.Collections.ObjectModel.ReadOnlyCollection<BaseColorEditorVM> ColorModelVMSource
    {
      get
      {
        return new System.Collections.ObjectModel.ReadOnlyCollection<BaseColorEditorVM>(_colorModels);
      }
    }

    /// <summary>
    /// The internal setter only redraws the current preview; it does not refresh the slider, raise
    /// HexValue or invoke the callback.
    /// </summary>
    public ArcGIS.Core.CIM.CIMColor Color
    {
      get
      {
        return _color;
      }
      internal set
      {
        _color = value;
        UpdateColorImage();
      }
    }

    public bool ShowTransparencySlider
    {
      get
      {
        return _showTransparencySlider;
      }
      private set
      {
        _showTransparencySlider = value;
        NotifyPropertyChanged("ShowTransparencySlider");
      }
    }

    private System.Windows.Media.ImageSource _currentColorImage;
    public System.Windows.Media.ImageSource CurrentColorImage
    {
      get
      {
        return _currentColorImage;
      }
      private set
      {
        _currentColorImage = value;
        NotifyPropertyChanged("CurrentColorImage");
      }
    }

    private System.Windows.Media.ImageSource _previousColorImage;
    public System.Windows.Media.ImageSource PreviousColorImage
    {
      get
      {
        return _previousColorImage;
      }
      private set
      {
        _previousColorImage = value;
        NotifyPropertyChanged("PreviousColorImage");
      }
    }

    /// <summary>
    /// Reassigning the same editor is a no-op. For the spot editor, an alternate editor is created
    /// once, matching the type of the spot color space's alternative color, with CMYK used when
    /// there is no spot color space or its alternative color is of another type. The working color
    /// is then converted into the chosen model's space, the preview size set, dependent properties
    /// raised, and the slider, preview, editor and callback updated.
    /// </summary>
    public BaseColorEditorVM ColorModelVM
    {
      get
      {
        return _colorModelVM;
      }
      set
      {
        if (_colorModelVM == value)
          return;
        _colorModelVM = value;
        // Set SpotColorEditor's AlternateColorModelVM when calling InitializeAsync is not enough, we want to set it as soon as
        // we select the SpotColorEditorVM in the list of color models.
        if (_colorModelVM is SpotColorEditorVM)
        {
          var spotColorEditorVM = _colorModelVM as SpotColorEditorVM;
          if (spotColorEditorVM.AlternateColorModelVM == null)
          {
            if (_color != null && _color.ColorSpace is ArcGIS.Core.CIM.CIMSpotColorSpace)
            {
              var alternativeColor = (_color.ColorSpace as ArcGIS.Core.CIM.CIMSpotColorSpace).AlternativeColor;

              if (alternativeColor is ArcGIS.Core.CIM.CIMRGBColor)
                spotColorEditorVM.AlternateColorModelVM = new RGBColorEditorVM(this);
              else if (alternativeColor is ArcGIS.Core.CIM.CIMHSVColor)
                spotColorEditorVM.AlternateColorModelVM = new HSVColorEditorVM(this);
              else if (alternativeColor is ArcGIS.Core.CIM.CIMHSLColor)
                spotColorEditorVM.AlternateColorModelVM = new HSLColorEditorVM(this);
              else if (alternativeColor is ArcGIS.Core.CIM.CIMLABColor)
                spotColorEditorVM.AlternateColorModelVM = new LABColorEditorVM(this);
              else if (alternativeColor is ArcGIS.Core.CIM.CIMGrayColor)
                spotColorEditorVM.AlternateColorModelVM = new GrayColorEditorVM(this);
            }


            if (spotColorEditorVM.AlternateColorModelVM == null)
              spotColorEditorVM.AlternateColorModelVM = new CMYKColorEditorVM(this);
          }
        }
        // Preview sizing below checks the converted color, so it follows the chosen model: spot
        // colors get 57×29, all others 64×48.
        _color = _colorModelVM.ConvertToColorSpace(_color);
        //update the colour
        if (this._color is ArcGIS.Core.CIM.CIMSpotColor)
        {
          _colorImageHeight = 29;
          _colorImageWidth = 57;
        }
        else
        {
          _colorImageHeight = 48;
          _colorImageWidth = 64;
        }
        // Each of these getters depends on _colorModelVM or the converted color, so all are
        // re-raised after a model change.
        NotifyPropertyChanged("ColorModelVM");
        NotifyPropertyChanged("ShowSpectrum");
        NotifyPropertyChanged("ShowColorModelSelection");
        NotifyPropertyChanged("ShowHex");
        NotifyPropertyChanged("HexValue");
        NotifyPropertyChanged("ShowCurrentPreviousColorsPreviews");
        NotifyPropertyChanged("ShowAlternativeColorPreview");
        var xml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_color);
        this.TransparencySlider.UpdateSliderColor(xml);
        this.UpdateColorImage(xml);
        _colorModelVM.InitializeAsync();
        if (_OnColorChanged != null)
        {
          _OnColorChanged();
        }
      }
    }

    /// <summary>
    /// The hex field is offered only for RGB, HSL and HSV editors.
    /// </summary>
    public bool ShowHex
    {
      get
      {
        return (_colorModelVM is RGBColorEditorVM) || (_colorModelVM is HSLColorEditorVM) || (_colorModelVM is HSVColorEditorVM);
      }
    }

    /// <summary>
    /// An RGB color is read directly; any other is converted through the color service with the
    /// active view's color settings. Components are rounded and written as two uppercase hex digits
    /// each, e.g. R 255, G 128.4, B 0 gives "FF8000". Setting the property hands the text to
    /// ValidateHex.
    /// </summary>
    public string HexValue
    {
      get
      {
        //always in RGB
        ArcGIS.Core.CIM.CIMRGBColor rgb = _color as ArcGIS.Core.CIM.CIMRGBColor;
        if (rgb == null)
        {
          var colorArgs = Utilities.CreateColorSettingsArgsFromActiveView(true);
          rgb = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMRGBColor>(ColorService().ConvertToColorSpace(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_color), NativeColorSpaceType.ColorSpaceTypeRGB, colorArgs), false);
        }


        StringBuilder sb = new StringBuilder(7);
        sb.AppendFormat("{0:X2}{1:X2}{2:X2}", (int)Math.Round(rgb.R, 0), (int)Math.Round(rgb.G, 0), (int)Math.Round(rgb.B, 0));
        return sb.ToString();
      }
      set
      {
        ValidateHex(value);
      }
    }

    /// <summary>
    /// Trims the text, drops one leading '#', and accepts six digits or a three-digit short form;
    /// other lengths are ignored. The new RGB color keeps the current alpha and is converted into
    /// the active model's space before UpdateColor, then the editor is reinitialized so its fields
    /// show the new values. Invalid digits throw from Convert.ToInt32 and are swallowed, leaving
    /// the color unchanged.
    /// </summary>
    internal async Task ValidateHex(string value)
    {
      string val = value.Trim();

      if (val.StartsWith("#")) //Remove the # if typed
        val = val.Substring(1);

      if (val.Length == 6)
      {
        string red = val.Substring(0, 2);
        string green = val.Substring(2, 2);
        string blue = val.Substring(4, 2);
        ArcGIS.Core.CIM.CIMRGBColor color = new ArcGIS.Core.CIM.CIMRGBColor { Alpha = this._color.Alpha };
        try
        {
          color.R = Convert.ToInt32(red, 16);
          color.G = Convert.ToInt32(green, 16);
          color.B = Convert.ToInt32(blue, 16);
          //update the whole ui
          await this.UpdateColor(this._colorModelVM.ConvertToColorSpace(color));
          await this._colorModelVM.InitializeAsync();
        }
        catch
        {
          //do nothing
        }
      }
      else if (val.Length == 3)
      {
        // Each short-form digit is doubled: "F80" becomes FF, 88, 00, i.e. 255, 136, 0.
        string red = val.Substring(0, 1) + val.Substring(0, 1);
        string green = val.Substring(1, 1) + val.Substring(1, 1);
        string blue = val.Substring(2, 1) + val.Substring(2, 1);

        ArcGIS.Core.CIM.CIMRGBColor color = new ArcGIS.Core.CIM.CIMRGBColor { Alpha = this._color.Alpha };
        try
        {
          color.R = Convert.ToInt32(red, 16);
          color.G = Convert.ToInt32(green, 16);
          color.B = Convert.ToInt32(blue, 16);
          //update the whole ui
          await this.UpdateColor(this._colorModelVM.ConvertToColorSpace(color));
          await this._colorModelVM.InitializeAsync();
        }
        catch
        {
          //do nothing
        }
      }
    }

    /// <summary>
    /// Mixer bitmap size in pixels; SetMixerPosition also clamps points to these bounds.
    /// </summary>
    const int _width = 128;
    const int _height = 100;
    private System.Windows.Media.ImageSource _mixerImage;
    private int _mixerId = 0;
    private int _mixerHandle = 0;

    /// <summary>
    /// Creates the native mixer, takes the handle of its preview bitmap, sets its starting color
    /// and component, and wraps the handle as the WPF MixerImage. _mixerId stays nonzero once
    /// created, which Dispose checks before releasing.
    /// </summary>
    private async Task InitializeMixerAsync()
    {
      _mixerId = await ArcGIS.Desktop.Mapping.ColorManager.CreateColorMixerAsync(_width, _height, 0, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
      _mixerHandle = await ArcGIS.Desktop.Mapping.ColorManager.GetMixerPreviewAsync(this._mixerId, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
      ArcGIS.Core.CIM.CIMColor color = ArcGIS.Core.CIM.CIMColor.CreateHSVColor(0.0, 100, 100, 100);
      string colorXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(color);
      await ArcGIS.Desktop.Mapping.ColorManager.SetColorMixerColorAsync(_mixerId, colorXml, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
      await ArcGIS.Desktop.Mapping.ColorManager.SetMixerComponentAsync(_mixerId, 1, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
      await ArcGIS.Desktop.Mapping.ColorManager.SetColorMixerColorAsync(_mixerId, colorXml, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);

      var image = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(new IntPtr(_mixerHandle),
                                                                               IntPtr.Zero,
                                                                               System.Windows.Int32Rect.Empty,
                                                                               System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

      this.MixerImage = image;
    }

    public System.Windows.Media.ImageSource MixerImage
    {
      get
      {
        return _mixerImage;
      }

      private set
      {
        _mixerImage = value;
        NotifyPropertyChanged("MixerImage");
      }
    }

    /// <summary>
    /// Clamps the point to the mixer bounds and normalizes it to 0–1: (160, 50) becomes x 128 → 1.0
    /// and y 0.5. The color read back from the mixer keeps the current alpha and goes to the active
    /// editor, or for the spot editor to its alternate editor, converted into that editor's space.
    /// </summary>
    internal async Task SetMixerPosition(System.Windows.Point pt)
    {
      float x = (float)pt.X;
      if (x < 0)
        x = 0;
      if (x > _width)
        x = _width;
      x = x / _width;
      float y = (float)pt.Y;
      if (y < 0)
        y = 0;
      if (y > _height)
        y = _height;
      y = y / _height;
      await ArcGIS.Desktop.Mapping.ColorManager.SetColorMixerPositionAsync(_mixerId, x, y, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);

      var color = ArcGIS.Core.CIM.CIMColor.GetColorObject(await ArcGIS.Desktop.Mapping.ColorManager.GetColorMixerColorAsync(_mixerId, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None));
      color.Alpha = this._color.Alpha;
      var itemChanged = _colorModelVM;
      if (itemChanged is SpotColorEditorVM)
        itemChanged = (itemChanged as SpotColorEditorVM).AlternateColorModelVM;
      await itemChanged.UpdateColor(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(itemChanged.ConvertToColorSpace(color)), null);
    }


    /// <summary>
    /// The spectrum is hidden for gray and spot editors; the getters below hide model selection and
    /// current/previous swatches, and show the alternative-color preview, only for the spot editor.
    /// </summary>
    public bool ShowSpectrum
    {
      get
      {
        return !(this._colorModelVM is GrayColorEditorVM) && !(this._colorModelVM is SpotColorEditorVM);
      }
    }
    public bool ShowColorModelSelection
    {
      get
      {
        return !(this._colorModelVM is SpotColorEditorVM);
      }
    }

    public bool ShowCurrentPreviousColorsPreviews
    {
      get
      {
        return !(this._colorModelVM is SpotColorEditorVM);
      }
    }

    public bool ShowAlternativeColorPreview
    {
      get
      {
        return this._colorModelVM is SpotColorEditorVM;
      }
    }

    /// <summary>
    /// Serializes _color and delegates; the string overload lets ColorModelVM reuse XML it already
    /// built.
    /// </summary>
    private System.Threading.Tasks.Task UpdateColorImage()
    {
      return UpdateColorImage(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_color));
    }

    private async System.Threading.Tasks.Task UpdateColorImage(string colorXml)
    {
      CurrentColorImage = await GenerateColorImage(colorXml, _colorImageWidth, _colorImageHeight);
    }

    /// <summary>
    /// Renders the patch at twice the requested size, e.g. 128×96 for a 64×48 swatch. A background
    /// rectangle at the requested size is drawn first, then the bitmap as an unstretched ImageBrush
    /// over the same rectangle. The native bitmap handle is deleted right after it is copied into a
    /// BitmapSource.
    /// </summary>
    internal static async Task<System.Windows.Media.DrawingImage> GenerateColorImage(string colorXml, int imageWidth, int imageHeight)
    {
      //We need the size to be 2x as big to have a crisper color image.
      int h = await GenerateColorPreviewAsync(colorXml, imageWidth * 2, imageHeight * 2, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
      System.Windows.Media.DrawingGroup myDrawingGroup = new System.Windows.Media.DrawingGroup();
      var rg = new System.Windows.Media.RectangleGeometry(new System.Windows.Rect(0, 0, imageWidth, imageHeight));
      myDrawingGroup.Children.Add(new System.Windows.Media.GeometryDrawing(ColorHelper.BackgroundBrush(), null, rg));
      var source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(new IntPtr(h),
                                                                     IntPtr.Zero,
                                                                     System.Windows.Int32Rect.Empty,
                                                                     System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

      ArcGIS.Desktop.Internal.Framework.Utilities.BitmapUtil.DeleteObject(h);
      System.Windows.Media.ImageBrush ib = new System.Windows.Media.ImageBrush(source);
      ib.Stretch = System.Windows.Media.Stretch.None;
      myDrawingGroup.Children.Add(new System.Windows.Media.GeometryDrawing(ib, null, rg));
      //draw the content
      return new System.Windows.Media.DrawingImage(myDrawingGroup);
    }

    /// <summary>
    /// Runs the preview on the QueuedTask with the active view's color settings; any exception
    /// yields a handle of 0.
    /// </summary>
    internal static Task<int> GenerateColorPreviewAsync(string colorXml, int patchHeight, int patchWidth, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor) {
      return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          var args = Utilities.CreateColorSettingsArgsFromActiveView(false);
          return ArcGIS.Desktop.Mapping.MappingModule.Current.StyleService.GenerateColorPreview(colorXml, patchHeight, patchWidth, args);
        }
        catch
        {
          return 0;
        }
      }, progressor, TaskCreationOptions.None);
    }

    public void Dispose()
    {
      Dispose(true);
    }

    private bool _disposed = false;
    /// <summary>
    /// _disposed makes repeated calls do nothing. The mixer is released only if one was created,
    /// and the slider is disposed on the first call.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (_mixerId > 0)
        {
          ArcGIS.Desktop.Mapping.ColorManager.ReleaseColorMixerAsync(_mixerId, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
          //Reset the references so we don't dispose of them twice
          _mixerId = 0;
          _mixerHandle = 0;
        }

        TransparencySlider.Dispose();
        _disposed = true;
      }
    }
  }
}
