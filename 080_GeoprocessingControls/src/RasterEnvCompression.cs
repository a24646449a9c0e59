/*
 * Edits a raster compression setting held as one text Value, such as 'JPEG 75', 'LERC 0', 'ZSTD 9'
 * or a bare type name. The bound property setters change private fields and then call setPars,
 * which rebuilds Value from those fields. setValueRaw goes the other way: it splits incoming text
 * into the fields and calls notify for each bound property that changed. The chosen type decides
 * which of three mutually exclusive extras applies: a 1–100 quality, a LERC max error, or a
 * per-type level from QLevelMap.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Geoprocessing.Controls
{
  [ValueControlBase.gpControl("component/raster/rasterEnvCompression.xaml")]
  class rasterEnvCompression : ValueControlBase
  {
    /// <summary>
    /// The starting type is the resource text for LZ77. No extra setting is enabled until a type
    /// arrives through compressionType or setValueRaw.
    /// </summary>
    string _compressionType = Properties.Resources.rasterCompressionTypeLZ77; 
    int _compressionQuality = 75;
    double _maxError = 0;
    /// <summary>
    /// The three enable flags are always recomputed together when the type changes. Because the
    /// type lists below do not overlap, at most one flag is true.
    /// </summary>
    bool _enableCompressionQuality;
    bool _enableMaxError;
    bool _enableQLevel;

    /// <summary>
    /// These are the types that take the 1–100 quality number, matched by exact, case-sensitive
    /// List.Contains.
    /// </summary>
    static List<string> compressionTypesWithQuality = new List<string>()
    { 
        "JPEG",
        "JPEG_YCbCr",  
        "JPEG2000",
        "WEBP"
    };

    /// <summary>
    /// Each pair holds the code that goes into Value and its display text from resources, and the
    /// list is exposed to the view through CompressionTypes.
    /// </summary>
    static List<KeyValuePair<string, string>> CompressionTypesList = new List<KeyValuePair<string, string>>()
    {
      new KeyValuePair<string, string>("LZ77", Properties.Resources.rasterCompressionTypeLZ77),
      new KeyValuePair<string, string>("JPEG", Properties.Resources.rasterCompressionTypeJPEG),
      new KeyValuePair<string, string>("JPEG2000", Properties.Resources.rasterCompressionTypeJPEG2000),
      new KeyValuePair<string, string>("PackBits", Properties.Resources.rasterCompressionTypePackBits),
      new KeyValuePair<string, string>("LZW", Properties.Resources.rasterCompressionTypeLZW),
      new KeyValuePair<string, string>("RLE", Properties.Resources.rasterCompressionTypeRLE),
      new KeyValuePair<string, string>("CCITT Group 3", Properties.Resources.rasterCompressionTypeCCITT3),
      new KeyValuePair<string, string>("CCITT Group 4", Properties.Resources.rasterCompressionTypeCCITT4),
      new KeyValuePair<string, string>("CCITT_1D", Properties.Resources.rasterCompressionTypeCCITT1D),
      new KeyValuePair<string, string>("JPEG_YCbCr", Properties.Resources.rasterCompressionTypeYCbCr),
      new KeyValuePair<string, string>("LERC", Properties.Resources.rasterCompressionTypeLERC),
      new KeyValuePair<string, string>("JPEGPNG", Properties.Resources.rasterCompressionTypeJPEGPNG),
      new KeyValuePair<string, string>("ZSTD", Properties.Resources.rasterCompressionTypeZSTD),
      new KeyValuePair<string, string>("QB3", Properties.Resources.rasterCompressionTypeQB3),
      new KeyValuePair<string, string>("JXL", Properties.Resources.rasterCompressionTypeJXL),
      new KeyValuePair<string, string>("WEBP", Properties.Resources.rasterCompressionTypeWEBP),
      new KeyValuePair<string, string>("NONE", Properties.Resources.rasterCompressionTypeNone)
    };

    /// <summary>
    /// Item1 is the label shown as QLevelName, Item2 is the default applied when the type is picked
    /// through compressionType, and Item3 and Item4 are the inclusive bounds that QLevel enforces.
    /// For example, ZSTD selects 9 within 1–22.
    /// </summary>
    static Dictionary<string, Tuple<string, int, int, int>> QLevelMap = new Dictionary<string, Tuple<string, int, int, int>>()
    {
        { "ZSTD", new Tuple<String, int, int, int>("Zlevel", 9, 1, 22) },
        { "JXL", new Tuple<String, int, int, int>("Effort", 5, 1, 9) }

    };

    public List<KeyValuePair<string, string>> CompressionTypes
    {
      get
      {
        return CompressionTypesList;
      }
    }

    /// <summary>
    /// Checks quality first, then max error, then level, and uses the first enabled one. For
    /// example, JPEG at 75 gives 'JPEG 75' and LERC at 0 gives 'LERC 0'; with no extra enabled,
    /// only the type name is written.
    /// </summary>
    void setPars()
    {
      if (enableCQ) Value = string.Format("{0} {1}", _compressionType, _compressionQuality);
      else if (enableMaxError) Value = string.Format("{0} {1}", _compressionType, _maxError);
      else if (enableQLevel) Value = string.Format("{0} {1}", _compressionType, _qlevel);
      else
      {
        // fail over if type name is missing quotes because it has a space in its name (ex. CCITT Group 4)
        if (_compressionType.Contains(" ")) Value = string.Format("'{0}'", _compressionType);
        else Value = _compressionType;

      }
    }

    /// <summary>
    /// Raises notify only for values that really change, so the view refreshes. setPars is not
    /// called here, so Value is not rewritten.
    /// </summary>
    public override void setValueRaw(string val)
    {
      base.setValueRaw(val);
      var pars = val.Split(' ');
      // More than two space-separated parts means a quoted name that contains spaces. Splitting on
      // the quote mark instead puts the name at index 1, so "'CCITT Group 4'" gives alt_pars[1] =
      // CCITT Group 4.
      if (pars.Length > 2)
      {
        var alt_pars = val.Split('\'');
        if (pars.Length == 3)
        {
          if (!_compressionType.Equals(alt_pars[1]))
          {
            _compressionType = alt_pars[1];
            _enableCompressionQuality = compressionTypesWithQuality.Contains(_compressionType);
            _enableMaxError = _compressionType.Equals("LERC");
            // For types missing from QLevelMap, TryGetValue leaves _qLevelInfo null, which is why
            // QLevelName tests _enableQLevel first.
            _enableQLevel = QLevelMap.TryGetValue(_compressionType, out _qLevelInfo);
            notify(() => enableQLevel);
            notify(() => QLevelName);
            notify(() => compressionType);
            notify(() => enableCQ);
            notify(() => enableMaxError);
          }
          if (enableCQ && _compressionQuality != Convert.ToInt32(alt_pars[2]))
          {
            _compressionQuality = Convert.ToInt32(alt_pars[2]);
            notify(() => compressionQuality);
          }
          else if (enableMaxError && _maxError != Convert.ToDouble(alt_pars[2]))
          {
            _maxError = Convert.ToDouble(alt_pars[2]);
            notify(() => MaxError);
          }
        }
      }
      else
      {
        // This branch handles text with at most one space. For example, 'JPEG 80' gives pars JPEG
        // and 80, so the type is updated first and the flags it sets choose which field takes the
        // number.
        if (!_compressionType.Equals(pars[0]))
        {
          // Quotes are removed, so a quoted single-word name is stored bare.
          _compressionType = pars[0].Replace("'","");
          if (compressionTypesWithQuality.Contains(_compressionType))
          {
            _enableCompressionQuality = true;
          }
          else
          {
            _enableCompressionQuality = false;
          }
          _enableMaxError = _compressionType.Equals("LERC");
          _enableQLevel = QLevelMap.TryGetValue(_compressionType, out _qLevelInfo);
          notify(() => enableQLevel);
          notify(() => QLevelName);
          notify(() => compressionType);
          notify(() => enableCQ);
          notify(() => enableMaxError);
        }
        // The number goes only into the field whose flag is set. Convert throws on text that is
        // not numeric.
        if (pars.Length == 2)
        {
          if (enableCQ && _compressionQuality != Convert.ToInt32(pars[1]))
          {
            _compressionQuality = Convert.ToInt32(pars[1]);
            notify(() => compressionQuality);
          }
          else if (enableMaxError && _maxError != Convert.ToDouble(pars[1]))
          {
            _maxError = Convert.ToDouble(pars[1]);
            notify(() => MaxError);
          }
          else if (enableQLevel && _qlevel != Convert.ToInt32(pars[1]))
          {
            _qlevel = Convert.ToInt32(pars[1]);
            notify(() => QLevel);
          }
        }
      }
    }

    public string compressionType
    {
      get
      {
        return _compressionType;
      }
      set
      {
        // Unlike setValueRaw, picking a type here also resets QLevel to the type's default from
        // QLevelMap. It then notifies every dependent property before rebuilding Value.
        _compressionType = value;
        _enableCompressionQuality = compressionTypesWithQuality.Contains(_compressionType);
        _enableMaxError = _compressionType.Equals("LERC");
        _enableQLevel = QLevelMap.TryGetValue(_compressionType, out _qLevelInfo);
        if (_enableQLevel) _qlevel = _qLevelInfo.Item2;
        notify(() => enableCQ);
        notify(() => enableMaxError);
        notify(() => enableQLevel);
        notify(() => QLevelName);
        notify(() => QLevel);
        setPars();
      }
    }
    public int compressionQuality
    {
      get
      {
        return _compressionQuality;
      }
      set
      {
        // An out-of-range quality throws before the field or Value changes.
        if (value < 1 || value > 100)
          throw new Exception("Compression quality must be a value between 1 and 100 (both inclusive)");
        _compressionQuality = value;
        setPars();
      }
    }

    public double MaxError
    {
      get
      {
        return _maxError;
      }
      set
      {
        // Negative values throw; zero is accepted and written as, for example, 'LERC 0'.
        if (value < 0)
          throw new Exception("Max error must be a value greater than 0");
        _maxError = value;
        setPars();
      }
    }
    private string _qlevelName = "Level";
    /// <summary>
    /// This is the fallback level info. It is replaced on each type change, either by the map entry
    /// or by null.
    /// </summary>
    private Tuple<string,int,int,int> _qLevelInfo = new Tuple<string, int, int, int>("Level", 1, 1, 9);
    private int _qlevel = 1;

    public int QLevel
    {
      get
      {
        return _qlevel;
      }
      set
      {
        // The bounds come from the current type's map entry, for example 1–9 for JXL.
        if (value < _qLevelInfo.Item3 || value > _qLevelInfo.Item4)
          throw new Exception($"Quality must be a value between {_qLevelInfo.Item3} and {_qLevelInfo.Item4} (both inclusive)");
        _qlevel = value;
        setPars();
      }
    }

    public bool enableCQ { get { return _enableCompressionQuality; } }

    public bool enableMaxError { get { return _enableMaxError; } }
    
    public bool enableQLevel { get { return _enableQLevel; } }

    /// <summary>
    /// Uses the plain 'Level' label when the type has no map entry.
    /// </summary>
    public string QLevelName { get { return (_enableQLevel ? _qLevelInfo.Item1 : _qlevelName); } }
  }
}
