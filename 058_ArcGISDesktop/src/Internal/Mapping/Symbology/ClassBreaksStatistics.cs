namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The statistics of the values a class breaks renderer classifies, as the engine computed them
  /// (from a sample of the features when <see cref="IsSampled"/>).
  /// </summary>
  public class ClassBreaksStatistics
  {
    public ClassBreaksStatistics(IClassBreakStatisticsInterop statistics)
    {
      Minimum = statistics.GetMinimumBreak();
      Maximum = statistics.GetMaximumBreak();
      NormalizationTotal = statistics.GetNormalizationTotal();
      IsSampled = statistics.GetIsSampled();
    }

    /// <summary>The smallest value.</summary>
    public double Minimum { get; }

    /// <summary>The largest value.</summary>
    public double Maximum { get; }

    /// <summary>The total the values are normalized by.</summary>
    public double NormalizationTotal { get; }

    /// <summary>Whether the statistics come from a sample of the features.</summary>
    public bool IsSampled { get; }
  }
}
