/*
 * Shows one shared color and transparency for a list of symbol references, using delegates from
 * the caller to read each symbol's colors and to write a color or transparency back. Init, which
 * LayerPropertyChanged simply reruns, scans every color to find a common color, a common
 * transparency, the largest transparency and whether any symbol has a color at all. A null common
 * value means the symbols differ. Setting Color or Transparency pushes the value into every symbol
 * through the delegates, then asks the ISymbolUpdate to refresh them, passing this view model.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class ColorViewModel : ReadOnlyViewModelBase
  {
    private ISymbolUpdate _symbolUpdate = null;
    private List<CIMSymbolReference> _symbols = null;
    private Func<CIMSymbolReference, List<CIMColor>> _getColors = null;
    private Action<CIMSymbolReference, CIMColor> _applyColor = null;
    private Action<CIMSymbolReference, float> _applyTransparency = null;
    private string _label = null;
    private bool _showTransparency = false;
    private CIMColor _color = null;
    /// <summary>
    /// Init starts this as true and clears it as soon as any symbol returns a non-empty color list,
    /// so it stays true only when no symbol has a color.
    /// </summary>
    private bool _hasAllColorLocked = false;
    private double _maxTransparency = 0;
    private double? _transparency = null;

    public ColorViewModel(string label, bool showTransparency, Func<CIMSymbolReference, List<CIMColor>> getColors, Action<CIMSymbolReference, CIMColor> applyColor, Action<CIMSymbolReference, float> applyTransparency)
    {
      _label = label;
      _showTransparency = showTransparency;
      _getColors = getColors;
      _applyColor = applyColor;
      _applyTransparency = applyTransparency;
    }

    public void Init(ISymbolUpdate symbolUpdate, List<CIMSymbolReference> symbols)
    {
      _symbolUpdate = symbolUpdate;
      _symbols = symbols;
      _color = null;
      _transparency = null;
      _maxTransparency = 0;
      _hasAllColorLocked = true;

      if (_symbols != null)
      {
        bool first = true;
        for (int i = 0; i < _symbols.Count; i++)
        {
          List<CIMColor> symbColors = _getColors(_symbols[i]);
          if (symbColors.Count > 0)
          {
            _hasAllColorLocked = false;
          }

          foreach (CIMColor c in symbColors)
          {
            // A null entry is replaced by a white color built with 0 as its last argument, so it
            // still takes part in the comparisons below.
            CIMColor symbColor = (c == null) ? CIMColor.CreateRGBColor(255, 255, 255, 0) : c;
            // Transparency is 100 minus the alpha value, so alpha 100 gives 0.
            double symbTrans = 100 - symbColor.GetAlphaValue();

            if (symbTrans > _maxTransparency)
            {
              _maxTransparency = symbTrans;
            }

            // The first color sets both common values. Any later color that differs clears them to
            // null, and once null they stay null for the rest of the scan. Example: transparencies
            // 0, 0 and 30 give a null Transparency and a MaxTransparency of 30.
            if (first)
            {
              _color = symbColor;
              _transparency = symbTrans;
              first = false;
            }
            else
            {
              if (_color != null && !CIMColor.AreEqual(symbColor, _color))
              {
                _color = null;
              }

              if (_transparency.HasValue && symbTrans != _transparency.Value)
              {
                _transparency = null;
              }
            }
          }
        }
      }

      NotifyPropertyChanged("Color");
      NotifyPropertyChanged("IsLocked");
      NotifyPropertyChanged("IsMixed");
      NotifyPropertyChanged("IsEnabled");
      NotifyPropertyChanged("Transparency");
      NotifyPropertyChanged("MaxTransparency");
    }

    public void LayerPropertyChanged()
    {
      Init(_symbolUpdate, _symbols);
    }

    public string Label
    {
      get
      {
        return _label;
      }
    }

    /// <summary>
    /// Unlike IsEnabled, this stays true when the colors are mixed.
    /// </summary>
    public bool Enable
    {
      get
      {
        return !IsLocked;
      }
    }

    public bool IsEnabled
    {
      get
      {          
        return !(Color == null || IsLocked);
      }
    }

    public bool IsLocked
    {
      get
      {
        return _hasAllColorLocked;
      }
    }

    public bool IsMixed
    {
      get
      {
        return _color == null;
      }
    }

    public bool ShowTransparency
    {
      get
      {
        return _showTransparency;
      }
    }

    public double? Transparency
    {
      get
      {
        return _transparency;
      }

      set
      {
        // The value is applied only when SetProperty reports a change.
        if (SetProperty(ref _transparency, value, () => Transparency))
        {
          if (_color != null)
          {
            // Rebuilds _color from its XML form and sets its alpha to 100 minus the new
            // transparency, so 25 gives alpha 75.
            _color = CIMColor.GetColorObject(XmlUtil.SerializeCartoXObject(_color));
            _color.Alpha = 100 - (float)value.Value;
            NotifyPropertyChanged("Color");
          }

          if (_symbols != null)
          {
            foreach (CIMSymbolReference symbol in _symbols)
            {      
              _applyTransparency(symbol, (float)value.Value);
            }

            if (_symbolUpdate != null)
            {
              _symbolUpdate.UpdateSymbols(_symbols, this);
            }
          }
        }
      }
    }

    public double MaxTransparency
    {
      get
      {
        return _maxTransparency;
      }
    }

    public CIMColor Color
    {
      get
      {
        return _color;
      }

      set
      {
        if (value == null)
        {
          return;
        }

        // A null or equal color returns early, so the symbols are not rewritten.
        if (CIMColor.AreEqual(value, _color))
        {
          return;
        }

        _color = value;
        // Transparency follows from the new alpha, so alpha 80 gives 20. This also ends any
        // mixed-transparency state.
        _transparency = 100.0 - _color.Alpha;

        NotifyPropertyChanged("Color");
        NotifyPropertyChanged("Transparency");

        if (_symbols != null)
        {
          // The loop runs over a copy, so changes to _symbols during the loop do not alter which
          // symbols receive the color.
          List<CIMSymbolReference> symbols = new List<CIMSymbolReference>();
          symbols.AddRange(_symbols);
          foreach (CIMSymbolReference symbol in symbols)
          {
            _applyColor(symbol, _color);
          }

          if (_symbolUpdate != null)
          {
            _symbolUpdate.UpdateSymbols(_symbols, this);
          }
        }
      }
    }
  }
}
