/*
 * Edits the raster statistics setting, held as 'NONE' or as 'STATISTICS x y' with an optional list
 * of ignore values in parentheses. Property setters change a field, rebuild Value through setPars
 * and notify the view. setValueRaw parses text back into the fields. Ignore values are stored
 * space-separated but shown to the view with semicolons.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;

namespace Geoprocessing.Controls
{
  [ValueControlBase.gpControl("component/raster/rasterEnvStats.xaml")]
  class rasterEnvStats : ValueControlBase
  {
    string _skipFactorX = "";
    string _skipFactorY = "";
    string _ignoreValues = "";
    bool _buildStatsFlag;

    public override void setValueRaw(string val)
    {
      base.setValueRaw(val);
      // Splits on parentheses as well as spaces. For example, 'STATISTICS 1 1 (0 255)' gives
      // STATISTICS, 1, 1, an empty part, 0, 255 and an empty part. The loop below skips the empty
      // parts and rebuilds '0 255'.
      var pars = val.Split(' ', '(', ')');
      // NONE clears the flag without notifying, and the branch below does not run for it.
      if (pars.Length == 1 && pars[0].Equals("NONE")) _buildStatsFlag = false;
      if (pars.Length >= 3) 
      {
        if (pars[0].Equals("STATISTICS"))
        {
          _buildStatsFlag = true;
          notify(() => buildStats);
        }
        if (!_skipFactorX.Equals(pars[1]))
        {
          _skipFactorX = pars[1];
          notify(() => xSkipFactor);
        }
        if (!_skipFactorY.Equals(pars[2]))
        {
          _skipFactorY = pars[2];
          notify(() => ySkipFactor);
        }
        string ignoreValuesText = "";
        for (int i = 3; i < pars.Length; i++)
        {
          if (pars[i].Length > 0) ignoreValuesText += pars[i] + " ";
        }
        ignoreValuesText = ignoreValuesText.Trim();
        if (!_ignoreValues.Equals(ignoreValuesText))
        {
          _ignoreValues = ignoreValuesText;
          notify(() => ignoreValues);
        }
      }
    }

    void setPars()
    {
      if (!_buildStatsFlag) Value = "NONE";
      else
      {
        // Parentheses are added only when there are ignore values, for example 'STATISTICS 2 2 (0
        // 255)' versus 'STATISTICS 2 2'.
        if (_ignoreValues.Length == 0) Value = string.Format("{0} {1} {2}", "STATISTICS", _skipFactorX, _skipFactorY);
        else Value = string.Format("{0} {1} {2} ({3})", "STATISTICS", _skipFactorX, _skipFactorY, _ignoreValues);
      }
    }

    public bool buildStats
    {
      get
      {
        return _buildStatsFlag;
      }
      set
      {
        _buildStatsFlag = value;
        setPars();
        notify(() => buildStats);
      }
    }
    public string xSkipFactor
    {
      get
      {
        return _skipFactorX;
      }
      set
      {
        _skipFactorX = value;
        setPars();
        notify(() => xSkipFactor);
      }
    }
    public string ySkipFactor
    {
      get
      {
        return _skipFactorY.ToString();
      }
      set
      {
        _skipFactorY = value;
        setPars();
        notify(() => ySkipFactor);
      }
    }
    public string ignoreValues
    {
      get
      {
        // This is the semicolon form for the view; the setter converts it back. So '0;255' in the
        // view and '0 255' in storage round-trip.
        return _ignoreValues.Replace(' ', ';');
      }
      set
      {
        _ignoreValues = value.Replace(';', ' ');
        setPars();
        notify(() => ignoreValues);
      }
    }
  }
}
