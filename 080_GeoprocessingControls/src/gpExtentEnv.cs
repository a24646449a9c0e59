/*
 * Edits an extent environment setting whose value is either a keyword (DEFAULT, MAXOF or MINOF) or
 * coordinates parsed with the VALUE prefix. setValueRaw rebuilds the choice items and then either
 * sets the union or intersect toggle from the keyword or fills the four coordinate boxes. The two
 * commands toggle those buttons as a mutually exclusive pair and write the matching keyword back
 * to Value.
 */
using System;
using System.Windows.Input;
using System.Security.Cryptography;


using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Core.Geometry;

using static Geoprocessing.Controls.GeometryHelper;
using ArcGIS.Desktop.Editing;

namespace Geoprocessing.Controls
{
  /////////////////////////extent////////////////////////

  [gpControlAttribute(@"component/gpExtentEnv.xaml")]
  internal sealed class gpExtentEnv : gpExtentBase
  {
    public gpExtentEnv() : base() { _prefix = "VALUE"; }

    public override void setValueRaw(string val)
    {
      // if [value]=='' and [host]==gpValueTable, set @val to 'DEFAULT'...
      // ... for proper edits in gpTable row
      if (string.IsNullOrEmpty(val) && _host is gpValueTable) val = "DEFAULT";

      base.setValueRaw(val);
      string[] tokens = val.Split(' ');

      _items = build_choice_list(null);
      notify(() => Items);

      // Sections expand for every value except DEFAULT.
      if (val != "DEFAULT")
        expandAllSections();

      int idx = val.IndexOf(' ');
      // The keyword is the text before the first space; a value such as MAXOF has no space and is
      // used whole, as is one starting with a space, since idx must be above zero.
      var token = idx > 0 ? val.Substring(0, idx) : val;
      _block = true;

      switch (token)
      {
        case "DEFAULT":
          Value = "DEFAULT";
          break;

        case "MAXOF":
          Value = "MAXOF";
          IsUnionOfInputsBtnChecked = true;
          break;

        case "MINOF":
          Value = "MINOF";
          IsIntersectOfInputsBtnChecked = true;
          break;

        // user changed env or it's a default
        default:
          // Unless the value XML is marked empty, parse_value splits the value into left, right,
          // bottom and top plus the WKT kept in _wkt, and these fill the boxes in that order.
          if (_valueXml.Attribute("empty")?.Value != "true")
            {
            string left, right, bottom, top;
            parse_value(_prefix, val, out left, out right, out bottom, out top, out _wkt);

            _params[0].setValue_NoValidate(left);
            _params[1].setValue_NoValidate(right);
            _params[2].setValue_NoValidate(bottom);
            _params[3].setValue_NoValidate(top);
          }
          break;
      }

      _dirty = false;
      _block = false;

      notify(() => ExtentCoordinateSystem);
      notify(() => UnionOrIntersectChecked);
    }

    public ICommand OnIntersectOfInputsCmd
    {
      get
      {
        return new RelayCommand(
           () => getIntersectOfInputs()
          , true);
      }
    }

    public ICommand OnUnionOfInputsCmd
    {
      get
      {
        return new RelayCommand(
           () => getUnionOfInputs()
          , true);
      }
    }

    private async void getIntersectOfInputs()
    {
      stopDrawingExtentToolByOtherCommandsIfActive();

      // Toggles intersect and clears union: checked writes MINOF, unchecked falls back to DEFAULT;
      // any active extent drawing tool is stopped first.
      IsIntersectOfInputsBtnChecked = !IsIntersectOfInputsBtnChecked;
      if (IsUnionOfInputsBtnChecked)
      {
        IsUnionOfInputsBtnChecked = false;
      }

      if (IsIntersectOfInputsBtnChecked == false)
      {
        Value = "DEFAULT";
      }
      else
      {
        Value = "MINOF";
      }

      notify(() => IsUnionOfInputsBtnChecked);
      notify(() => IsIntersectOfInputsBtnChecked);
      notify(() => UnionOrIntersectChecked);
    }

    private async void getUnionOfInputs()
    {
      stopDrawingExtentToolByOtherCommandsIfActive();

      // Mirror of the intersect handler: union checked writes MAXOF and clears intersect,
      // unchecked writes DEFAULT.
      IsUnionOfInputsBtnChecked = !IsUnionOfInputsBtnChecked;
      if (IsIntersectOfInputsBtnChecked)
      {
        IsIntersectOfInputsBtnChecked = false;
      }

      if (IsUnionOfInputsBtnChecked == false)
      {
        Value = "DEFAULT";
      }
      else
      {
        Value = "MAXOF";
      }

      notify(() => IsUnionOfInputsBtnChecked);
      notify(() => IsIntersectOfInputsBtnChecked);
      notify(() => UnionOrIntersectChecked);
    }
  }
}
