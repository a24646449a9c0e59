namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {
  using System;
  
  
  internal class MdimRasterResources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    private static global::System.Resources.ResourceManager ResourceManager {
      get {
        if (object.ReferenceEquals(resourceMan, null)) {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.MdimRasterResources", typeof(MdimRasterResources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    private static string GetResourceString(string key, params string[] tokens)
    {
        global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
        string s = ResourceManager.GetString(key, culture);
        for (int i = 0; i < tokens.Length; i = i + 2)
        {
            s = s.Replace(tokens[i], tokens[i + 1]);
        }
        if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
        {
            try {
                s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
            } catch {
            }
        }
        return s;
    }

    /// <summary>
    ///   Looks up a localized string similar to Aggregate.
    /// </summary>
    public static string Aggregate
    {
        get
        {
            return GetResourceString("Aggregate");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Aggregates array values along a dimension using the given method..
    /// </summary>
    public static string AggregateDesc
    {
        get
        {
            return GetResourceString("AggregateDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Anomaly.
    /// </summary>
    public static string Anomaly
    {
        get
        {
            return GetResourceString("Anomaly");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Detect anomalies relative to the fitted trend line. Optionally provide an end dimension to and the number of harmonics..
    /// </summary>
    public static string AnomalyDesc
    {
        get
        {
            return GetResourceString("AnomalyDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to ArgStats.
    /// </summary>
    public static string ArgStats
    {
        get
        {
            return GetResourceString("ArgStats");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating argmax and stats along the Time dimension and runs the Argmax function..
    /// </summary>
    public static string ArgStatsDesc
    {
        get
        {
            return GetResourceString("ArgStatsDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Define Interval Dimension.
    /// </summary>
    public static string DefineEndDimension
    {
        get
        {
            return GetResourceString("DefineEndDimension");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Select optional end dimension..
    /// </summary>
    public static string DefineEndDimensionDesc
    {
        get
        {
            return GetResourceString("DefineEndDimensionDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Select a single start dimension to activate..
    /// </summary>
    public static string DefineEndDimensionDisabled
    {
        get
        {
            return GetResourceString("DefineEndDimensionDisabled");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to End.
    /// </summary>
    public static string End
    {
        get
        {
            return GetResourceString("End");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Majority.
    /// </summary>
    public static string Majority
    {
        get
        {
            return GetResourceString("Majority");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Median.
    /// </summary>
    public static string Median
    {
        get
        {
            return GetResourceString("Median");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Minority.
    /// </summary>
    public static string Minority
    {
        get
        {
            return GetResourceString("Minority");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Multiple Dimensions Chosen..
    /// </summary>
    public static string MultipleSelected
    {
        get
        {
            return GetResourceString("MultipleSelected");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Predict.
    /// </summary>
    public static string Predict
    {
        get
        {
            return GetResourceString("Predict");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Predict forward from the &quot;Start&quot; dimension using the percentage of length of the selected dimension..
    /// </summary>
    public static string PredictDesc
    {
        get
        {
            return GetResourceString("PredictDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Range.
    /// </summary>
    public static string Range
    {
        get
        {
            return GetResourceString("Range");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Start.
    /// </summary>
    public static string Start
    {
        get
        {
            return GetResourceString("Start");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Subset.
    /// </summary>
    public static string Subset
    {
        get
        {
            return GetResourceString("Subset");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally constrain analysis based on selected dimension. e.g. Provide StdTime to examine a specific time..
    /// </summary>
    public static string SubsetDesc
    {
        get
        {
            return GetResourceString("SubsetDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating Majority along the Time dimension and runs the Majority function..
    /// </summary>
    public static string SummaryStatsMajorityDesc
    {
        get
        {
            return GetResourceString("SummaryStatsMajorityDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating Max along the Time dimension and runs the Maximum function..
    /// </summary>
    public static string SummaryStatsMaxDesc
    {
        get
        {
            return GetResourceString("SummaryStatsMaxDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating mean along the Time dimension and runs the Mean function..
    /// </summary>
    public static string SummaryStatsMeanDesc
    {
        get
        {
            return GetResourceString("SummaryStatsMeanDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating median along the Time and runs the Median function..
    /// </summary>
    public static string SummaryStatsMedianDesc
    {
        get
        {
            return GetResourceString("SummaryStatsMedianDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating Min along the Time dimension and runs the Minimum function..
    /// </summary>
    public static string SummaryStatsMinDesc
    {
        get
        {
            return GetResourceString("SummaryStatsMinDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating Majority along the Time dimension and runs the Minority function..
    /// </summary>
    public static string SummaryStatsMinorityDesc
    {
        get
        {
            return GetResourceString("SummaryStatsMinorityDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating range along the Time dimension and runs the Range function..
    /// </summary>
    public static string SummaryStatsRangeDesc
    {
        get
        {
            return GetResourceString("SummaryStatsRangeDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating standard deviation along the Time dimension and runs the StandardDeviation function..
    /// </summary>
    public static string SummaryStatsStdDevDesc
    {
        get
        {
            return GetResourceString("SummaryStatsStdDevDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating sum along the Time dimension and runs the Sum function..
    /// </summary>
    public static string SummaryStatsSumDesc
    {
        get
        {
            return GetResourceString("SummaryStatsSumDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Optionally provide a dimension and summary stats . Defaults to calculating variety along the Time dimension and runs the Variety function..
    /// </summary>
    public static string SummaryStatsVarietyDesc
    {
        get
        {
            return GetResourceString("SummaryStatsVarietyDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Transpose.
    /// </summary>
    public static string Transpose
    {
        get
        {
            return GetResourceString("Transpose");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Transposes multidimensional dimension to the selected order..
    /// </summary>
    public static string TransposeDesc
    {
        get
        {
            return GetResourceString("TransposeDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Trend.
    /// </summary>
    public static string Trend
    {
        get
        {
            return GetResourceString("Trend");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Associate mathematical model of the relationship between dependent (the time series) and independent variables (NumHarmonics)..
    /// </summary>
    public static string TrendDesc
    {
        get
        {
            return GetResourceString("TrendDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Variable.
    /// </summary>
    public static string Variable
    {
        get
        {
            return GetResourceString("Variable");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Variables.
    /// </summary>
    public static string Variables
    {
        get
        {
            return GetResourceString("Variables");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Variety.
    /// </summary>
    public static string Variety
    {
        get
        {
            return GetResourceString("Variety");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to ZonalStats.
    /// </summary>
    public static string ZonalStats
    {
        get
        {
            return GetResourceString("ZonalStats");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Calculate zonal stats. Default Stat type of MAJORITY with all zones. Set &quot;PERCENTAGE&quot; mode, using &quot;MAJORITY&quot; mode is unsupported..
    /// </summary>
    public static string ZonalStatsDesc
    {
        get
        {
            return GetResourceString("ZonalStatsDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Make Multidimensional Raster Layer.
    /// </summary>
    public static string MakeMdimRasterLayer
    {
        get
        {
            return GetResourceString("MakeMdimRasterLayer");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Make a multidimensional raster layer using the chosen variable. Optionally provide chosen variables, aggregation methods, and slice limitation..
    /// </summary>
    public static string MakeMdimRasterLayerDesc
    {
        get
        {
            return GetResourceString("MakeMdimRasterLayerDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Reset AOI.
    /// </summary>
    public static string ResetAOI
    {
        get
        {
            return GetResourceString("ResetAOI");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Reset the AOI on multidimensional layer..
    /// </summary>
    public static string ResetAOIDesc
    {
        get
        {
            return GetResourceString("ResetAOIDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Calculating Summary Statistics..
    /// </summary>
    public static string CalcSummaryStats
    {
        get
        {
            return GetResourceString("CalcSummaryStats");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Failed to calculate Summary Statistics..
    /// </summary>
    public static string FailedToCalcSummaryStats
    {
        get
        {
            return GetResourceString("FailedToCalcSummaryStats");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to The area of interest has already been defined..
    /// </summary>
    public static string AOIDefined
    {
        get
        {
            return GetResourceString("AOIDefined");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Play Slices Range Dimension.
    /// </summary>
    public static string PlaySlicesRangeDim
    {
        get
        {
            return GetResourceString("PlaySlicesRangeDim");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to View images using the Range Dimension..
    /// </summary>
    public static string PlaySlicesRangeDimDesc
    {
        get
        {
            return GetResourceString("PlaySlicesRangeDimDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Play Slices Standard Time Dimension.
    /// </summary>
    public static string PlaySlicesStdTime
    {
        get
        {
            return GetResourceString("PlaySlicesStdTime");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to View images using the Standard Time Dimension..
    /// </summary>
    public static string PlaySlicesStdTimeDesc
    {
        get
        {
            return GetResourceString("PlaySlicesStdTimeDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Play Range Dimension Direction.
    /// </summary>
    public static string PlayRangeDirection
    {
        get
        {
            return GetResourceString("PlayRangeDirection");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Play through the multidimensional layer by range in selected direction..
    /// </summary>
    public static string PlayRangeDirectionDesc
    {
        get
        {
            return GetResourceString("PlayRangeDirectionDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Play Time Dimension Direction.
    /// </summary>
    public static string PlayTimeDirection
    {
        get
        {
            return GetResourceString("PlayTimeDirection");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Play through the multidimensional layer by time in selected direction..
    /// </summary>
    public static string PlayTimeDirectionDesc
    {
        get
        {
            return GetResourceString("PlayTimeDirectionDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Sample.
    /// </summary>
    public static string Sample
    {
        get
        {
            return GetResourceString("Sample");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Unique values per pixel along dimension..
    /// </summary>
    public static string SampleDesc
    {
        get
        {
            return GetResourceString("SampleDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Zonal Stats As Table ST.
    /// </summary>
    public static string ZonalStatsAsTable
    {
        get
        {
            return GetResourceString("ZonalStatsAsTable");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Calculate stats within zones..
    /// </summary>
    public static string ZonalStatsAsTableDesc
    {
        get
        {
            return GetResourceString("ZonalStatsAsTableDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Variable Name already Exists. Please select another Variable Name..
    /// </summary>
    public static string VariableNameExists
    {
        get
        {
            return GetResourceString("VariableNameExists");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Failed to update multidimensional info. Verify at least one Dimension is present and is in right format..
    /// </summary>
    public static string FailedToUpdateMdimInfo
    {
        get
        {
            return GetResourceString("FailedToUpdateMdimInfo");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Variable Name cannot be empty..
    /// </summary>
    public static string EmptyVariableNameErrorMsg
    {
        get
        {
            return GetResourceString("EmptyVariableNameErrorMsg");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to CCDC Analysis.
    /// </summary>
    public static string CCDCAnalysis
    {
        get
        {
            return GetResourceString("CCDCAnalysis");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Create trend analysis using Continuous Change Detection and Classification algorithm..
    /// </summary>
    public static string CCDCAnalysisDesc
    {
        get
        {
            return GetResourceString("CCDCAnalysisDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to LandTrendr Analysis.
    /// </summary>
    public static string LandTrendrAnalysis
    {
        get
        {
            return GetResourceString("LandTrendrAnalysis");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Create trend analysis using LandTrendr (LANDsat TEmporal Segmentation and TRajectory-based change detection) algorithm..
    /// </summary>
    public static string LandTrendrAnalysisDesc
    {
        get
        {
            return GetResourceString("LandTrendrAnalysisDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Detect Change.
    /// </summary>
    public static string DetectChange
    {
        get
        {
            return GetResourceString("DetectChange");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Monitors any changes that occur during the time period..
    /// </summary>
    public static string DetectChangeDesc
    {
        get
        {
            return GetResourceString("DetectChangeDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Duplicate for Current Range Slice.
    /// </summary>
    public static string DuplicateForCurrentDisplaySlice
    {
        get
        {
            return GetResourceString("DuplicateForCurrentDisplaySlice");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Duplicate multidimensional layer using the current range slice..
    /// </summary>
    public static string DuplicateForCurrentDisplaySliceDesc
    {
        get
        {
            return GetResourceString("DuplicateForCurrentDisplaySliceDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Make sure a 2D layer is displayed..
    /// </summary>
    public static string DuplicateForCurrentDisplaySliceDisabledTooltip
    {
        get
        {
            return GetResourceString("DuplicateForCurrentDisplaySliceDisabledTooltip");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Time.
    /// </summary>
    public static string Time
    {
        get
        {
            return GetResourceString("Time");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Manage Multidimensional Raster.
    /// </summary>
    public static string ManageMdimRaster
    {
        get
        {
            return GetResourceString("ManageMdimRaster");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Manage multidimensional raster. Add/Remove/Rename variables within the multidimensional layer. Toggle between/across displayed slices in multidimensional layer..
    /// </summary>
    public static string ManageMdimRasterDesc
    {
        get
        {
            return GetResourceString("ManageMdimRasterDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Next Slice.
    /// </summary>
    public static string NextSlice
    {
        get
        {
            return GetResourceString("NextSlice");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Go to next slice in current slider range..
    /// </summary>
    public static string NextSliceDesc
    {
        get
        {
            return GetResourceString("NextSliceDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Previous Slice.
    /// </summary>
    public static string PreviousSlice
    {
        get
        {
            return GetResourceString("PreviousSlice");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Go to previous slice in current slider range..
    /// </summary>
    public static string PreviousSliceDesc
    {
        get
        {
            return GetResourceString("PreviousSliceDesc");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Interval End.
    /// </summary>
    public static string IntervalEnd
    {
        get
        {
            return GetResourceString("IntervalEnd");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Interval Start.
    /// </summary>
    public static string IntervalStart
    {
        get
        {
            return GetResourceString("IntervalStart");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Dimensions.
    /// </summary>
    public static string Dimensions
    {
        get
        {
            return GetResourceString("Dimensions");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Name.
    /// </summary>
    public static string Name
    {
        get
        {
            return GetResourceString("Name");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to AOI Polygon.
    /// </summary>
    public static string AOIPolygon
    {
        get
        {
            return GetResourceString("AOIPolygon");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to AOI.
    /// </summary>
    public static string AOI
    {
        get
        {
            return GetResourceString("AOI");
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Select an AOI polygon to limit the stats to..
    /// </summary>
    public static string AOIDesc
    {
        get
        {
            return GetResourceString("AOIDesc");
        }
    }

        public MdimRasterResources(){}
    }
}
