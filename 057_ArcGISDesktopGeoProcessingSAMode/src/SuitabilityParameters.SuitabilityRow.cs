using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.GeoProcessing.SAModels.RangeTransformViewModel;
using static ArcGIS.Desktop.GeoProcessing.SAModels.UniqueTransformViewModel;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SuitabilityParameters
  {
    /// <summary>
    /// One criterion of the model (a row of the suitability panel's list), as a model file stores it (one entry of
    /// each of its per-criterion arrays) and SAModelsUtil reads and fills it: its raster, its transform (category 0
    /// unique, 1 range, 2 continuous, -1 none) with its layer, connections and statistics, and its weight.
    /// The statistics are NaN until they are read from the raster.
    /// </summary>
    internal class SuitabilityRow
    {
      public string RasterName { get; set; }
      public string CriteriaURI { get; set; }
      public string CriterionPath { get; set; }
      public Layer CriterionLayer { get; set; }
      public string XmlDataConn { get; set; }
      public string XmltblConn { get; set; }
      public bool HasJoin { get; set; }
      public bool IsInteger { get; set; }
      public bool AllNodata { get; set; }
      public bool IsSubmodel { get; set; }
      public bool FromPortal { get; set; }

      public bool IsSelected { get; set; }
      public bool IsActive { get; set; }
      public bool IsUsed { get; set; }
      public bool IsDirty { get; set; }

      public double WeightValue { get; set; }
      public double PrevWeightValue { get; set; }
      public int MinWeight { get; set; }
      public int MaxWeight { get; set; }
      public double RegressionCoefficientValue { get; set; }

      public int TransformCategory { get; set; } = -1;
      public string TransformName { get; set; }
      public string TransformLayerURI { get; set; }
      public Layer TransformLayer { get; set; }
      public string XmlXfmConn { get; set; }
      public string XmlWXfmConn { get; set; }
      public string XmlRegConn { get; set; }
      public bool HasSavedTransform { get; set; }
      public string SaveTransformedDatasetXML { get; set; }
      public string SaveTransformedDatasetPath { get; set; }

      public int UniqueFieldIndex { get; set; }
      public string UniqueTransformField { get; set; }
      public bool UniqueTransformUsed { get; set; }
      public ObservableCollection<string> UniqueTransformFieldItems { get; set; }
      public ObservableCollection<int> UniqueTransformFieldTypes { get; set; }
      public ObservableCollection<ReclassUniqueRow> UniqueXFormValues { get; set; }

      public int RangeFieldIndex { get; set; }
      public string RangeTransformField { get; set; }
      public bool RangeTransformUsed { get; set; }
      public ObservableCollection<string> RangeTransformFieldItems { get; set; }
      public ObservableCollection<int> RangeTransformFieldTypes { get; set; }
      public ObservableCollection<ReclassRangeRow> RangeXFormValues { get; set; }

      public string ContinuousTransformName { get; set; }
      public XForm ContinuousTransformType { get; set; }
      public bool ContinuousTransformUsed { get; set; }
      public ObservableCollection<FuncItemContainer> ContinuousFunctions { get; set; }
      public bool LinearRegressionTransformUsed { get; set; }
      public bool LogisticRegressionTransformUsed { get; set; }

      public double CriterionMin { get; set; } = double.NaN;
      public double CriterionMax { get; set; } = double.NaN;
      public double CriterionMean { get; set; } = double.NaN;
      public double CriterionStdv { get; set; } = double.NaN;

      /// <summary>The criterion raster's colorizer colors (unique values by value, class breaks and the stretch ramp by index), with their labels; null until read.</summary>
      public System.Collections.Generic.Dictionary<int, Tuple<string, ArcGIS.Core.CIM.CIMColor>> UniqueColors { get; set; }
      public System.Collections.Generic.Dictionary<int, Tuple<string, ArcGIS.Core.CIM.CIMColor>> ClassifyColors { get; set; }
      public System.Collections.Generic.Dictionary<int, Tuple<string, ArcGIS.Core.CIM.CIMColor>> StretchColors { get; set; }
      public double TransformMin { get; set; } = double.NaN;
      public double TransformMax { get; set; } = double.NaN;
      public double TransformMean { get; set; } = double.NaN;
      public double TransformStdv { get; set; } = double.NaN;
      public double WeightedTransformMin { get; set; } = double.NaN;
      public double WeightedTransformMax { get; set; } = double.NaN;
      public double WeightedTransformMean { get; set; } = double.NaN;
      public double WeightedTransformStdv { get; set; } = double.NaN;
    }

    /// <summary>
    /// A continuous transformation function of a criterion and its parameters (ParamContainer), by its name
    /// (either of the transform's names, TransformUtil.GetAlternateTransformName).
    /// </summary>
    internal class FuncItemContainer
    {
      public FuncItemContainer(string funcName, ObservableCollection<ParameterContainer> parameters)
      {
        FuncName = funcName;
        ParamContainer = parameters;
        // The curve is the one whose name (English, without the enum's underscores) is the function's name or
        // its alternate (the other language's) name.
        string altName = new TransformUtil().GetAlternateTransformName(funcName ?? string.Empty);
        foreach (XForm xform in Enum.GetValues(typeof(XForm)))
        {
          string name = xform.ToString().Replace("_", string.Empty);
          if (name == funcName || name == altName)
            FuncType = xform;
        }
      }

      public string FuncName { get; set; }
      public XForm FuncType { get; set; }
      public ObservableCollection<ParameterContainer> ParamContainer { get; set; }

      /// <summary>The function's items whose on/off state goes with it to the engine (its EnableParameters), in order.</summary>
      public ObservableCollection<EnableItem> EnableItems { get; set; } = new ObservableCollection<EnableItem>();
    }

    /// <summary>An item of a continuous function that can be switched on or off.</summary>
    internal class EnableItem
    {
      public bool EnableUpdate { get; set; }
    }
  }

  internal partial class SuitabilityParameters
  {
    /// <summary>
    /// The parameters of the continuous transformation functions (ParameterContainer.ParamType, by the parameter's
    /// name): the curves' own (mid point and spread, the mean/standard deviation multipliers, the value range and
    /// y-intercept, shift, base factor, factor, exponent), the thresholds and the invert flag.
    /// </summary>
    public enum XFormParameter
    {
      MidPoint = 4701,
      PointSpread = 4702,
      MSProperty1 = 4703,
      MSProperty2 = 4704,
      MinimumValue = 4705,
      MaximumValue = 4706,
      YintPercent = 4707,
      InputShift = 4708,
      BaseFactor = 4709,
      Factor = 4710,
      Exponent = 4711,
      LowerThreshold = 4712,
      BelowThreshold = 4713,
      UpperThreshold = 4714,
      AboveThreshold = 4715,
      UseInvert = 4716
    }
  }

  /// <summary>The transform categories of a criterion (SuitabilityRow.TransformCategory): unique, range (classified), continuous (stretch).</summary>
  internal static class eRasterStretchType
  {
    public const int Unique = 0;
    public const int Classified = 1;
    public const int Stretch = 2;
  }

  internal partial class UniqueTransformViewModel
  {
    /// <summary>A class of a unique-values transform: the class value, its category text and its suitability value.</summary>
    internal class ReclassUniqueRow
    {
      public long UniqueClass { get; set; }
      public string UniqueCategory { get; set; }
      public long UniqueSuitValue { get; set; }
    }
  }

  internal partial class RangeTransformViewModel
  {
    /// <summary>A class of a range transform: the class, the range it covers and its suitability value.</summary>
    internal class ReclassRangeRow
    {
      public long RangeClass { get; set; }
      public double RangeFrom { get; set; }
      public double RangeTo { get; set; }
      public long RangeSuitValue { get; set; }
    }
  }
}
