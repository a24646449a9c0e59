/*
 * Holds one transformation parameter setting as a bindable view-model item. The constructor used
 * decides which kind it is: a numeric value shown in a text field, or an invert flag shown as a
 * check box. Property setters raise change notification through SetProperty, while the
 * constructors assign backing fields directly and raise each notification themselves. The
 * parameter's name is looked up in a fixed table to find which SuitabilityParameters
 * transformation parameter it sets.
 */
using System.Windows.Controls;
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  public class ParameterContainer : ViewModelBase
  {
    /// <summary>
    /// Starts equal to the numeric value so it can later be compared with ParamValue. Check-box
    /// settings set it to NaN, which compares unequal to every double, itself included.
    /// </summary>
    internal double PreviousValue;

    /// <summary>
    /// Builds a numeric setting: the text field is shown, the check box is hidden, and UseInvert is
    /// false.
    /// </summary>
    public ParameterContainer(string name, string label, double value)
    {
      _paramName = name;
      NotifyPropertyChanged(() => ParamName);
      _paramLabel = label;
      NotifyPropertyChanged(() => ParamLabel);
      _paramValue = value;
      NotifyPropertyChanged(() => ParamValue);
      PreviousValue = value;
      _showTextParam = true;
      NotifyPropertyChanged(() => ShowTextParam);
      _showCheckParam = false;
      NotifyPropertyChanged(() => ShowCheckParam);
      _useInvert = false;
      NotifyPropertyChanged(() => UseInvert);
    }

    /// <summary>
    /// Builds an invert setting: only the check box is shown, and ParamValue keeps its default of
    /// 0.
    /// </summary>
    public ParameterContainer(string name, string label, bool invert)
    {
      _paramName = name;
      NotifyPropertyChanged(() => ParamName);
      _paramLabel = label;
      NotifyPropertyChanged(() => ParamLabel);
      _useInvert = invert;
      NotifyPropertyChanged(() => UseInvert);
      _showTextParam = false;
      NotifyPropertyChanged(() => ShowTextParam);
      _showCheckParam = true;
      NotifyPropertyChanged(() => ShowCheckParam);
      // NaN marks that this setting has no numeric value to compare against.
      PreviousValue = double.NaN;
    }

    #region Public Properties

    private bool _useInvert;
    public bool UseInvert
    {
      get { return _useInvert; }
      set { SetProperty(ref _useInvert, value, () => UseInvert); }
    }

    private bool _showTextParam;
    public bool ShowTextParam
    {
      get { return _showTextParam; }
      set { SetProperty(ref _showTextParam, value, () => ShowTextParam); }
    }

    private bool _showCheckParam = false;
    public bool ShowCheckParam
    {
      get { return _showCheckParam; }
      set { SetProperty(ref _showCheckParam, value, () => ShowCheckParam); }
    }

    private string _paramName;
    public string ParamName
    {
      get { return _paramName; }
      set { SetProperty(ref _paramName, value, () => ParamName); }
    }

    /// <summary>The transformation parameter the setting is, by its name (null for a name of no parameter).</summary>
    internal SuitabilityParameters.XFormParameter? ParamType =>
      _paramName != null && ParamTypes.TryGetValue(_paramName, out var type) ? type : null;

    /// <summary>
    /// Maps parameter names to the enum members they set. Four names differ from their member:
    /// MeanMultiplier gives MSProperty1, StdvMultiplier gives MSProperty2, YInterceptPct gives
    /// YintPercent, and InvertFunction gives UseInvert. The default comparer makes lookups
    /// case-sensitive, so "InvertFunction" yields UseInvert while "invertFunction" makes ParamType
    /// null.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, SuitabilityParameters.XFormParameter> ParamTypes = new System.Collections.Generic.Dictionary<string, SuitabilityParameters.XFormParameter>
    {
      { "MidPoint", SuitabilityParameters.XFormParameter.MidPoint }, { "PointSpread", SuitabilityParameters.XFormParameter.PointSpread },
      { "MeanMultiplier", SuitabilityParameters.XFormParameter.MSProperty1 }, { "StdvMultiplier", SuitabilityParameters.XFormParameter.MSProperty2 },
      { "MinimumValue", SuitabilityParameters.XFormParameter.MinimumValue }, { "MaximumValue", SuitabilityParameters.XFormParameter.MaximumValue },
      { "YInterceptPct", SuitabilityParameters.XFormParameter.YintPercent }, { "InputShift", SuitabilityParameters.XFormParameter.InputShift },
      { "BaseFactor", SuitabilityParameters.XFormParameter.BaseFactor }, { "Factor", SuitabilityParameters.XFormParameter.Factor },
      { "Exponent", SuitabilityParameters.XFormParameter.Exponent }, { "LowerThreshold", SuitabilityParameters.XFormParameter.LowerThreshold },
      { "BelowThreshold", SuitabilityParameters.XFormParameter.BelowThreshold }, { "UpperThreshold", SuitabilityParameters.XFormParameter.UpperThreshold },
      { "AboveThreshold", SuitabilityParameters.XFormParameter.AboveThreshold }, { "InvertFunction", SuitabilityParameters.XFormParameter.UseInvert }
    };

    private string _paramLabel;
    public string ParamLabel
    {
      get { return _paramLabel; }
      set { SetProperty(ref _paramLabel, value, () => ParamLabel); }
    }

    private double _paramValue;
    public double ParamValue
    {
      get { return _paramValue; }
      set
      {
        // Only the bound value changes here. PreviousValue keeps what the constructor set, so a
        // later comparison can tell whether the user edited the value.
        SetProperty(ref _paramValue, value, () => ParamValue);
      }
    }
    #endregion
  }
}
