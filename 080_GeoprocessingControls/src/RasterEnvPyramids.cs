/*
 * Edits the raster pyramid setting, held as one text Value. That Value is either 'NONE' or six
 * space-separated parts: PYRAMIDS, level count, resampling method, compression type, quality and a
 * skip-first token. Each bound setter changes a field and calls setPars to rebuild the whole
 * string. setValueRaw splits incoming text and updates only fields that differ, notifying the view
 * for each. Quality is editable only for the JPEG types and only while pyramids are being built.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.Collections.Generic;

namespace Geoprocessing.Controls
{
  [ValueControlBase.gpControl("component/raster/rasterEnvPyramids.xaml")]
  class rasterEnvPyramids : ValueControlBase
  {
    bool _buildPyramidsFlag = true;
    /// <summary>
    /// A level count of -1 is shown as an empty string by levels, and empty input maps back to -1.
    /// </summary>
    int _levels = -1;
    string _resamplingMethod = Properties.Resources.rasterResamplingMethodNearest;
    string _compressionType = Properties.Resources.rasterCompressionTypeDefault;
    int _compressionQuality = 75;
    string _skipFirst = "NO_SKIP";
    bool _enableCompressionQuality;

    /// <summary>
    /// Each pair holds the code used in Value and its display text, and the list is exposed through
    /// ResamplingMethods.
    /// </summary>
    static List<KeyValuePair<string, string>> ResamplingMethodsList = new List<KeyValuePair<string, string>>()
    {
      new KeyValuePair<string, string>("NEAREST", Properties.Resources.rasterResamplingMethodNearest),
      new KeyValuePair<string, string>("BILINEAR", Properties.Resources.rasterResamplingMethodBilinear),
      new KeyValuePair<string, string>("CUBIC", Properties.Resources.rasterResamplingMethodCubic)
    };

    /// <summary>
    /// Only these five codes are offered here. JPEG and JPEG_YCbCr are the only ones that enable
    /// quality.
    /// </summary>
    static List<KeyValuePair<string, string>> CompressionTypesList = new List<KeyValuePair<string, string>>()
    {
      new KeyValuePair<string, string>("DEFAULT", Properties.Resources.rasterCompressionTypeDefault),
      new KeyValuePair<string, string>("LZ77", Properties.Resources.rasterCompressionTypeLZ77),
      new KeyValuePair<string, string>("JPEG", Properties.Resources.rasterCompressionTypeJPEG),
      new KeyValuePair<string, string>("JPEG_YCbCr", Properties.Resources.rasterCompressionTypeYCbCr),
      new KeyValuePair<string, string>("NONE", Properties.Resources.rasterCompressionTypeNone)
    };

    public List<KeyValuePair<string, string>> ResamplingMethods
    {
      get
      {
        return ResamplingMethodsList;
      }
    }
    public List<KeyValuePair<string, string>> CompressionTypes
    {
      get
      {
        return CompressionTypesList;
      }
    }

    void setPars()
    {
      // When building is off, the other fields are kept but Value is just NONE. Turning it back on
      // restores a full string such as 'PYRAMIDS 3 BILINEAR JPEG 80 SKIP_FIRST'.
      if (!_buildPyramidsFlag) Value = "NONE";
      else Value = string.Format("{0} {1} {2} {3} {4} {5}", "PYRAMIDS", _levels, _resamplingMethod, _compressionType,
              _compressionQuality, _skipFirst);
    }

    public override void setValueRaw(string val)
    {
      base.setValueRaw(val);
      // Parts are read by position, and the text is split on single spaces, so each field must be
      // one token.
      var pars = val.Split(' ');
      // "NONE" clears the flag without notifying; the six-part branch below does not run for it.
      if (pars.Length == 1 && pars[0].Equals("NONE")) _buildPyramidsFlag = false;
      // Six parts are required, so any other layout leaves the current settings untouched.
      if (pars.Length == 6)
      {
        if (pars[0].Equals("PYRAMIDS"))
        {
          _buildPyramidsFlag = true;
          notify(() => buildPyramids);
        }
        // Convert.ToInt32 throws on text that is not numeric, and the later parts are then left
        // unread.
        if (Convert.ToInt32(pars[1]) != _levels)
        {
          _levels = Convert.ToInt32(pars[1]);
          notify(() => levels);
        }
        if (!pars[2].Equals(_resamplingMethod))
        {
          _resamplingMethod = pars[2];
          notify(() => resamplingMethod);
        }
        if (!pars[3].Equals(_compressionType))
        {
          _compressionType = pars[3];
          // Uses the same JPEG-type test as the compressionType setter, so both paths agree on
          // enableCQ.
          if (_compressionType.Equals("JPEG") || _compressionType.Equals("JPEG_YCbCr"))
          {
            _enableCompressionQuality = true;
          }
          else
          {
            _enableCompressionQuality = false;
          }
          notify(() => enableCQ);
          notify(() => compressionType);
        }
        if (Convert.ToInt32(pars[4]) != _compressionQuality)
        {
          _compressionQuality = Convert.ToInt32(pars[4]);
          notify(() => compressionQuality);
        }
        if (!pars[5].Equals(_skipFirst))
        {
          _skipFirst = pars[5];
          notify(() => skipFirst);
        }
      }
    }

    public bool buildPyramids
    {
      get
      {
        return _buildPyramidsFlag;
      }
      set
      {
        // enableCQ depends on this flag, so it is notified along with buildPyramids.
        _buildPyramidsFlag = value;
        setPars();
        notify(() => buildPyramids);
        notify(() => enableCQ);
      }
    }

    /// <summary>
    /// This is the text form of the level count. For example, '5' stores 5 and writes 'PYRAMIDS 5
    /// …', while empty text stores -1.
    /// </summary>
    public string levels
    {
      get
      {
        if (_levels < 0) return ("");
        return _levels.ToString();
      }
      set
      {
        Int32 tempLen = -1;
        if (value.Length > 0)
        {
          tempLen = Convert.ToInt32(value);
        }
        // Values below -1 or above two billion throw before anything is stored.
        if (tempLen < -1 || tempLen > 2000000000)
          throw new Exception("Pyramid levels must be a value between -1 and 2 billion (both inclusive)");
        _levels = tempLen;
        setPars();
      }
    }

    public string resamplingMethod
    {
      get
      {
        return _resamplingMethod;
      }
      set
      {
        _resamplingMethod = value;
        setPars();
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
        _compressionType = value;
        if (_compressionType.Equals("JPEG") || _compressionType.Equals("JPEG_YCbCr"))
        {
          _enableCompressionQuality = true;
        }
        else
        {
          _enableCompressionQuality = false;
        }
        notify(() => enableCQ);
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
        if (value < 1 || value > 100)
          throw new Exception("Compression quality must be a value between 1 and 100 (both inclusive)");
        _compressionQuality = value;
        setPars();
      }
    }

    /// <summary>
    /// Exposed as a bool, but stored as the token written into Value, SKIP_FIRST or NO_SKIP.
    /// </summary>
    public bool skipFirst
    {
      get
      {
        return _skipFirst.Equals("SKIP_FIRST");
      }
      set
      {
        if (value)
        {
          _skipFirst = "SKIP_FIRST";
        }
        else
        {
          _skipFirst = "NO_SKIP";
        }
        setPars();
      }
    }

    /// <summary>
    /// Both conditions must hold, so a JPEG type with pyramids off still keeps quality disabled.
    /// </summary>
    public bool enableCQ { get { return _enableCompressionQuality && _buildPyramidsFlag; } }

  }
}
