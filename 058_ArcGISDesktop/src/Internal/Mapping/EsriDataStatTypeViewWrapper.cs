/*
 * Wraps a statistic type and an aggregation type so they can be shown as a list entry. ToString
 * maps eight statistic types to localized labels drawn from several resource sets, and Tooltip
 * reuses that label. Equality looks only at the statistic type.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal class EsriDataStatTypeViewWrapper : ViewModelBase, IEquatable<EsriDataStatTypeViewWrapper>
  {
    public EsriDataStatTypeViewWrapper(esriDataStatType dataStatType, FeatureLayerAggregationType aggregationType)
    {
      DataStatTypeInternal = dataStatType;
      AggregationType = aggregationType;
    }

    public esriDataStatType DataStatTypeInternal
    {
      get;
      set;
    }

    /// <summary>
    /// The Binning initializer runs before the constructor body, which then replaces it with the
    /// passed aggregation type.
    /// </summary>
    public FeatureLayerAggregationType AggregationType
    {
      get;
      set;
    } = FeatureLayerAggregationType.Binning;

    /// <summary>
    /// Any statistic type outside the eight listed cases returns null, so Tooltip is null for it as
    /// well.
    /// </summary>
    public override string ToString()
    {
      switch (DataStatTypeInternal)
      {
        case esriDataStatType.esriDataStatMean:
          return LocalResources.SymbolizerRes.Mean;

        case esriDataStatType.esriDataStatCount:
          return LocalResources.SymbolizerRes.Count;

        case esriDataStatType.esriDataStatMax:
          return LocalResources.SymbolizerRes.SymbolizerMaximum;

        case esriDataStatType.esriDataStatMin:
          return LocalResources.SymbolizerRes.SymbolizerMinimum;

        case esriDataStatType.esriDataStatStddev:
          return LocalResources.SymbolizerRes.SymbolizerStdDev;

        case esriDataStatType.esriDataStatSum:
          return LocalResources.PopupsDockPaneRes.FunctionSum;

        case esriDataStatType.esriDataStatVariance:
          return LocalResources.SymbolizerRes.Variance;

        case esriDataStatType.esriDataStatMode:
          return LocalResources.MeasureResultsViewRes.ModeHeader;

        default:
          return null;
      }
    }

    public string Tooltip
    {
      get
      {
        return ToString();
      }
    }

    /// <summary>
    /// Two wrappers with the same statistic type but different aggregation types count as equal.
    /// The argument must be non-null, because its property is read without a check.
    /// </summary>
    public bool Equals(EsriDataStatTypeViewWrapper other)
    {
      if (DataStatTypeInternal == other.DataStatTypeInternal)
        return true;

      return false;
    }
  }
}
