/*
 * Holds label styling values (font, colors, sizes and halo settings) for binding, plus a companion
 * model of per-field visibility. Every styling setter stores its value through SetProperty, calls
 * the modified-flag callback given to the constructor only when SetProperty reports a change, and
 * then raises change notification in any case. Initialize fills the values from strings and
 * numbers, turning hex color strings into CIM colors and skipping empty ones. The visibility model
 * only stores and notifies, and never touches the modified flag.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using System;
using System.Windows;

namespace ArcGIS.Desktop.Defense.Common.ViewModel
{
  public class LabelStylingPropertiesViewModel : ViewModelBase
  {
    /// <summary>
    /// Callback from the owner that marks its data as changed; it may be null, since every call
    /// goes through ?.Invoke.
    /// </summary>
    private Action _setModifiedFlag;
    /// <summary>
    /// The font view model is taken from a newly built font control when the instance is created,
    /// before the constructor body runs.
    /// </summary>
    private FontViewModel _labelFontVM = new CustomFontControl().FontVM;
    private CIMColor _labelFontColor;
    private int _labelFontSize;
    private CIMColor _labelBackgroundColor;
    private CIMColor _labelHaloFontColor;
    private int _labelHaloFontSize;
    private CIMColor _labelHaloOutLineColor;
    private int _labelHaloOutlineWidth;
    private LabelPropertiesVisibilityModel _labelPropertiesVisibility;

    /// <summary>
    /// A null visibility model is replaced by a new one whose fields all default to
    /// Visibility.Visible, the enum's zero value, so every field shows unless the caller sets
    /// otherwise.
    /// </summary>
    public LabelStylingPropertiesViewModel(Action setModifiedFlag, LabelPropertiesVisibilityModel labelPropertiesVisibility = null)
    {
      _setModifiedFlag = setModifiedFlag;
      LabelPropertiesVisibility = labelPropertiesVisibility == null ? new LabelPropertiesVisibilityModel() : labelPropertiesVisibility;
    }

    public FontViewModel LabelFontVM
    {
      get
      {
        return _labelFontVM;
      }
      set
      {
        // Only an actual change, as reported by SetProperty, marks the owner modified; the extra
        // NotifyPropertyChanged fires even when the value was the same, so bindings refresh either
        // way. The same pattern holds for each styling property below.
        if (SetProperty(ref _labelFontVM, value, () => LabelFontVM))
        {
          _setModifiedFlag?.Invoke();
        }
        NotifyPropertyChanged(() => LabelFontVM);
      }
    }

    public CIMColor LabelFontColor
    {
      get
      {
        return _labelFontColor;
      }
      set
      {
        if (SetProperty(ref _labelFontColor, value, () => LabelFontColor))
        {
          _setModifiedFlag?.Invoke();
        }
        NotifyPropertyChanged(() => LabelFontColor);
      }
    }

    public int LabelFontSize
    {
      get
      {
        return _labelFontSize;
      }
      set
      {
        if (SetProperty(ref _labelFontSize, value, () => LabelFontSize))
        {
          _setModifiedFlag?.Invoke();
        }
        NotifyPropertyChanged(() => LabelFontSize);
      }
    }

    public CIMColor LabelBackgroundColor
    {
      get
      {
        return _labelBackgroundColor;
      }
      set
      {
        if (SetProperty(ref _labelBackgroundColor, value, () => LabelBackgroundColor))
        {
          _setModifiedFlag?.Invoke();
        }
        NotifyPropertyChanged(() => LabelBackgroundColor);
      }
    }

    public CIMColor LabelHaloFontColor
    {
      get
      {
        return _labelHaloFontColor;
      }
      set
      {
        if (SetProperty(ref _labelHaloFontColor, value, () => LabelHaloFontColor))
        {
          _setModifiedFlag?.Invoke();
        }
        NotifyPropertyChanged(() => LabelHaloFontColor);
      }
    }

    public int LabelHaloFontSize
    {
      get
      {
        return _labelHaloFontSize;
      }
      set
      {
        if (SetProperty(ref _labelHaloFontSize, value, () => LabelHaloFontSize))
        {
          _setModifiedFlag?.Invoke();
        }
        NotifyPropertyChanged(() => LabelHaloFontSize);
      }
    }

    public CIMColor LabelHaloOutlineColor
    {
      get
      {
        return _labelHaloOutLineColor;
      }
      set
      {
        if (SetProperty(ref _labelHaloOutLineColor, value, () => LabelHaloOutlineColor))
        {
          _setModifiedFlag?.Invoke();
        }
        NotifyPropertyChanged(() => LabelHaloOutlineColor);
      }
    }

    public int LabelHaloOutlineWidth
    {
      get
      {
        return _labelHaloOutlineWidth;
      }
      set
      {
        if (SetProperty(ref _labelHaloOutlineWidth, value, () => LabelHaloOutlineWidth))
        {
          _setModifiedFlag?.Invoke();
        }
        NotifyPropertyChanged(() => LabelHaloOutlineWidth);
      }
    }

    public LabelPropertiesVisibilityModel LabelPropertiesVisibility
    {
      get
      {
        return _labelPropertiesVisibility;
      }
      set
      {
        // Unlike the styling setters, replacing the visibility model always notifies and never
        // calls the modified flag.
        _labelPropertiesVisibility = value;
        NotifyPropertyChanged(() => LabelPropertiesVisibility);
      }
    }

    /// <summary>
    /// Loads saved settings into the properties; because it goes through the setters, loading can
    /// itself call the modified flag for each value that differs.
    /// </summary>
    public void Initialize(string labelFontName, string labelFontStyleName, string labelFontType, string labelColor, int fontSize, string backgroundColor,
      string haloFontColor, int haloFontSize, string haloOutlineColor, int haloOutlineWidth)
    {
      try
      {
        // A null or empty font name leaves the current font untouched; the null-conditional call
        // also skips the step if the font model is null.
        if (!string.IsNullOrEmpty(labelFontName))
        {
          // Only the font name, style name and type are applied here, with no variations.
          LabelFontVM?.Initialize(labelFontName, labelFontStyleName, FontControlHelper.GetFontType(labelFontType), Array.Empty<CIMFontVariation>());
        }

        // Each color string is applied only when non-empty, so an empty string keeps the previous
        // color rather than clearing it.
        if (!string.IsNullOrEmpty(labelColor))
        {
          LabelFontColor = FontControlHelper.HexToCIMColor(labelColor);
        }

        if (!string.IsNullOrEmpty(backgroundColor))
        {
          LabelBackgroundColor = FontControlHelper.HexToCIMColor(backgroundColor);
        }

        if (!string.IsNullOrEmpty(haloFontColor))
        {
          LabelHaloFontColor = FontControlHelper.HexToCIMColor(haloFontColor);
        }

        if (!string.IsNullOrEmpty(haloOutlineColor))
        {
          LabelHaloOutlineColor = FontControlHelper.HexToCIMColor(haloOutlineColor);
        }

        // The three numbers are always assigned, so a zero argument really sets zero; they come
        // last, so an exception in any earlier step leaves them unchanged.
        LabelHaloOutlineWidth = haloOutlineWidth;
        LabelFontSize = fontSize;
        LabelHaloFontSize = haloFontSize;
      }
      catch (Exception ex)
      {
        // Any exception is logged as critical and swallowed; properties set before the failure
        // keep their new values and the rest keep their old ones, with nothing reported to the
        // caller.
        EventLog.Write(EventLog.EventType.Critical, ex.Message, false);
      }
    }
  }

  /// <summary>
  /// Per-field visibility flags that a view can bind to in order to hide or show each styling
  /// input; each setter stores and notifies unconditionally.
  /// </summary>
  public class LabelPropertiesVisibilityModel : ViewModelBase
  {
    private Visibility _labelFontFieldVisibility;
    private Visibility _labelFontColorFieldVisibility;
    private Visibility _labelFontSizeFieldVisibility;
    private Visibility _labelBackgroundColorFieldVisibility;
    private Visibility _labelHaloFontColorFieldVisibility;
    private Visibility _labelHaloFontSizeFieldVisibility;
    private Visibility _labelHaloOutlineColorFieldVisibility;
    private Visibility _labelHaloOutlineWidthFieldVisibility;

    public Visibility LabelFontFieldVisibility
    {
      get
      {
        return _labelFontFieldVisibility;
      }
      set
      {
        _labelFontFieldVisibility = value;
        NotifyPropertyChanged(() => LabelFontFieldVisibility);
      }
    }

    public Visibility LabelFontColorFieldVisibility
    {
      get
      {
        return _labelFontColorFieldVisibility;
      }
      set
      {
        _labelFontColorFieldVisibility = value;
        NotifyPropertyChanged(() => LabelFontColorFieldVisibility);
      }
    }

    public Visibility LabelFontSizeFieldVisibility
    {
      get
      {
        return _labelFontSizeFieldVisibility;
      }
      set
      {
        _labelFontSizeFieldVisibility = value;
        NotifyPropertyChanged(() => LabelFontSizeFieldVisibility);
      }
    }

    public Visibility LabelBackgroundColorFieldVisibility
    {
      get
      {
        return _labelBackgroundColorFieldVisibility;
      }
      set
      {
        _labelBackgroundColorFieldVisibility = value;
        NotifyPropertyChanged(() => LabelBackgroundColorFieldVisibility);
      }
    }

    public Visibility LabelHaloFontColorFieldVisibility
    {
      get
      {
        return _labelHaloFontColorFieldVisibility;
      }
      set
      {
        _labelHaloFontColorFieldVisibility = value;
        NotifyPropertyChanged(() => LabelHaloFontColorFieldVisibility);
      }
    }

    public Visibility LabelHaloFontSizeFieldVisibility
    {
      get
      {
        return _labelHaloFontSizeFieldVisibility;
      }
      set
      {
        _labelHaloFontSizeFieldVisibility = value;
        NotifyPropertyChanged(() => LabelHaloFontSizeFieldVisibility);
      }
    }

    public Visibility LabelHaloOutlineColorFieldVisibility
    {
      get
      {
        return _labelHaloOutlineColorFieldVisibility;
      }
      set
      {
        _labelHaloOutlineColorFieldVisibility = value;
        NotifyPropertyChanged(() => LabelHaloOutlineColorFieldVisibility);
      }
    }

    public Visibility LabelHaloOutlineWidthFieldVisibility
    {
      get
      {
        return _labelHaloOutlineWidthFieldVisibility;
      }
      set
      {
        _labelHaloOutlineWidthFieldVisibility = value;
        NotifyPropertyChanged(() => LabelHaloOutlineWidthFieldVisibility);
      }
    }
  }
}
