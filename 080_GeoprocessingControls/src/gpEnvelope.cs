/*
 * Shows an envelope parameter as coordinate boxes held in _params, filled from the space-separated
 * value or reset to 0 when cleared. Parameters are written with setValue_NoValidate while _block
 * is raised, and setValueRaw then clears _dirty.
 */
using System;
using System.Linq;
using System.Windows.Input;

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Core.Geoprocessing;


namespace Geoprocessing.Controls
{
  /////////////////////////envelope////////////////////////

  [gpControlAttribute(@"component/gpEnvelope.xaml")]
  internal sealed class gpEnvelope : gpExtentBase
  {
    public gpEnvelope() : base() { clear(); }

    public override void setValueRaw(string val)
    {
      base.setValueRaw(val);

      _block = true;

      // An empty attribute of true resets the boxes instead of parsing; otherwise tokens fill the
      // boxes in order, and extra tokens or extra boxes are ignored.
      var s = _valueXml.Attribute("empty")?.Value;
      if (s != "true")
      {
        var tokens = val.Split(' ');
        for (int i = 0; i < Math.Min(_params.Length, tokens.Length); ++i)
        {
          _params[i].setValue_NoValidate(tokens[i]);
        }
      }
      else
      {
        clear();
      }

      _dirty = false;
      _block = false;
    }

    public ICommand OnClear
    {
      get
      {
        return new RelayCommand(
            () => { clear(); Value = string.Empty; }
            , true);
      }
    }

    private void clear()
    {
      _block = true;

      foreach (var p in _params) p.setValue_NoValidate("0");

      _block = false;

      // Sections are expanded only when a value is present.
      if (!string.IsNullOrEmpty(Value)) expandAllSections();
    }
  }
}
