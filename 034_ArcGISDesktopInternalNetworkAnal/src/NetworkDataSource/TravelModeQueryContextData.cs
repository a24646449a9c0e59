using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
  /// <summary>
  /// Data model to store relevant query output data for network analysis' travel mode context (e.g. impedance) gp tools.
  /// Allows userinterface from the appropriate travel mode query tool to parse travel mode context data object appropriate for consumption.
  /// </summary>
  public struct TravelModeQueryContextData
  {
    /// <summary>
    /// Builds the data from a travel mode context and its serialized form. The source type decides
    /// which other inputs count: a layer is kept only for Layer contexts, and the NDX travel mode
    /// is consulted only for NetworkDataset contexts that carry no travel mode in the CIM context.
    /// </summary>
    internal TravelModeQueryContextData(
      CIMNetworkTravelModeDefinitionContext cimTravelModeCtxt,
      string cimTravelModeCtxtXML,
      NDXCIMBasedTravelMode? ndxtmNullable = null,
      Layer sourceLayer = null)
    {
      this.ContextSourceType = NetworkQueryUtils.TravelModeSourceTypeEnumConverter(cimTravelModeCtxt?.SourceType);

      // A layer passed with any source type other than Layer is rejected rather than silently
      // dropped, so callers cannot attach a layer to the wrong kind of context.
      if (sourceLayer != null && this.ContextSourceType != NDTravelModeContextSourceType.Layer)
      {
        throw new ArgumentException("Input layer is not applicable to source type of the input travel mode context.", "sourceLayer");
      }

      this.CIMTravelModeContextXML = cimTravelModeCtxtXML;
      this.SourceLayer = (this.ContextSourceType == NDTravelModeContextSourceType.Layer) ? sourceLayer : null;
      // The path is kept only for Layer contexts because layer matching and sorting compare this
      // path ordinally; every other type gets string.Empty.
      this.SourceLayerPath = (this.ContextSourceType == NDTravelModeContextSourceType.Layer) ? (cimTravelModeCtxt?.SourceLayerURI ?? string.Empty) : string.Empty;
      string tmCtxtName = cimTravelModeCtxt?.Name ?? string.Empty;
      // An empty context name falls back to the layer's name, which is itself empty unless a
      // Layer-typed source layer was given.
      if (tmCtxtName.IsEquivalent(string.Empty))
      {
        tmCtxtName = this.SourceLayer?.Name ?? string.Empty;
      }
      this.ContextName = tmCtxtName;

      CIMNetworkTravelModeDefinition cimTM = null;
      // The travel mode is read from the CIM context only when XML was supplied and the type is
      // not None. An empty XML string therefore leads to the NDX or empty branches even if the CIM
      // context holds a travel mode.
      if (!string.IsNullOrEmpty(cimTravelModeCtxtXML) && (this.ContextSourceType != NDTravelModeContextSourceType.None))
      {
        cimTM = cimTravelModeCtxt.TravelMode;
      }

      if (cimTM != null)
      {
        this.TravelModeName = cimTM.Name;
        this.SchemaSupportFlag = (TravelModeSchemaSupportFlag.Attributes | TravelModeSchemaSupportFlag.Parameters);
        this.Impedance = cimTM.ImpedanceAttributeName;
        this.TimeCost = cimTM.TimeAttributeName;
        this.DistanceCost = cimTM.DistanceAttributeName;
        // Arrays are cloned so later changes to the CIM definition do not show through this
        // struct. A null array becomes empty, so Restrictions is never null here.
        this.Restrictions = (cimTM.RestrictionAttributeNames?.Clone() as string[]) ?? Array.Empty<string>();
        this.AttributeParameterValues = (cimTM.AttributeParameterValues?.Clone() as CIMNetworkAttributeParameterDefinitionValue[]) ?? Array.Empty<CIMNetworkAttributeParameterDefinitionValue>();
        this.UseHierarchy = cimTM.UseHierarchy;
      }
      else if ((this.ContextSourceType == NDTravelModeContextSourceType.NetworkDataset) && 
                  ndxtmNullable.HasValue)
      {
        // The NDX route supports attributes only, never parameters. Each field falls back to empty
        // or false because CIMTMDef may be null.
        CIMNetworkTravelModeDefinition cimFromNDXTITM = ndxtmNullable.Value.CIMTMDef;
        this.TravelModeName = cimFromNDXTITM?.Name ?? string.Empty;
        this.SchemaSupportFlag = TravelModeSchemaSupportFlag.Attributes;
        this.Impedance = cimFromNDXTITM?.ImpedanceAttributeName ?? string.Empty;
        this.TimeCost = cimFromNDXTITM?.TimeAttributeName ?? string.Empty;
        this.DistanceCost = cimFromNDXTITM?.DistanceAttributeName ?? string.Empty;
        this.Restrictions = ((cimFromNDXTITM?.RestrictionAttributeNames?.Clone() as string[]) ?? Array.Empty<string>());
        this.AttributeParameterValues = (cimFromNDXTITM?.AttributeParameterValues?.ToArray() ?? Array.Empty<CIMNetworkAttributeParameterDefinitionValue>());
        this.UseHierarchy = cimFromNDXTITM?.UseHierarchy ?? false;
      }
      else
      {
        // With no travel mode available, a NetworkDataset context reuses its context name as the
        // travel mode name; other types get an empty name.
        this.TravelModeName = ((this.ContextSourceType == NDTravelModeContextSourceType.NetworkDataset) ? this.ContextName : string.Empty);
        this.SchemaSupportFlag = TravelModeSchemaSupportFlag.None;
        this.Impedance = string.Empty;
        this.TimeCost = string.Empty;
        this.DistanceCost = string.Empty;
        this.Restrictions = Array.Empty<string>();
        // AttributeParameterValues is null here but empty in the other branches.
        // HasAttributeParameterValues treats both the same, but direct readers must handle null.
        this.AttributeParameterValues = null;
        this.UseHierarchy = false;
      }

      this.Label = NetworkQueryUtils.QueryTravelModeContextDisplayName(cimTravelModeCtxt, useLowercase: true);
    }

    /// <summary>
    /// Only None and Custom contexts may be built without a CIM context, since neither needs a
    /// name, layer or XML to be identified.
    /// </summary>
    internal TravelModeQueryContextData(NDTravelModeContextSourceType ctxtSourceType)
    {
      // Any other source type throws, because those types need the fields the other constructor
      // derives.
      if (!((ctxtSourceType == NDTravelModeContextSourceType.None) || (ctxtSourceType == NDTravelModeContextSourceType.Custom)))
      {
        throw new ArgumentException("Input travel mode context source type is not applicable to this constructor.", "ctxtSourceType");
      }

      this.ContextSourceType = ctxtSourceType;
      this.CIMTravelModeContextXML = string.Empty;
      this.SourceLayer = null;
      this.SourceLayerPath = string.Empty;
      this.ContextName = string.Empty;
      this.TravelModeName = string.Empty;
      this.SchemaSupportFlag = TravelModeSchemaSupportFlag.None;
      this.Impedance = string.Empty;
      this.TimeCost = string.Empty;
      this.DistanceCost = string.Empty;
      this.Restrictions = Array.Empty<string>();
      this.AttributeParameterValues = null;
      this.UseHierarchy = false;
      this.Label = NetworkQueryUtils.QueryTravelModeContextDisplayName(this.ContextSourceType, this.TravelModeName, this.ContextName, useLowercase: true);
    }

    #region nested type
    /// <summary>
    /// Flag-style bit-wise enum whose values correspond to
    /// the various sets of schema attributes - i.e. travel mode schema items - that could be supported
    /// by the travel mode candidate (defined by a value of the travel mode context derived from a candidate layer).
    /// A network dataset travel mode context with a corresponding NDXCIMBasedTravelMode
    /// supports attributes (but not travel mode parameters).
    /// </summary>
    [Flags]
    public enum TravelModeSchemaSupportFlag
    {
      None = 0,
      Attributes = 0x01,
      Parameters = 0x02
    }
    #endregion

    #region travel mode context nature (derived by constructor) 
    /// <summary>
    /// Reflects what kind of context this travel mode context value belongs to.
    /// </summary>
    internal NDTravelModeContextSourceType ContextSourceType { get; private set; }

    /// <summary>
    /// User visible name of context.
    /// </summary>
    public string ContextName { get; private set; }

    /// <summary>
    /// The Travel Mode Name, for the most part taken
    /// from the travel mode definition.
    /// If a network dataset context has no travel mode it takes the context name.
    /// </summary>
    public string TravelModeName { get; private set; }

    /// <summary>
    /// Applicable only for travel mode contexts derived from layers, i.e. whose context source type (ContextSourceType) is Layer.
    /// For all other situations set to null.
    /// </summary>
    public Layer SourceLayer { get; private set; }

    /// <summary>
    /// Underlying string representation of a path to a Layer value taken by the travel mode context.
    /// Would be string.Empty if the context source type is anything other than Layer.
    /// </summary>
    public string SourceLayerPath { get; private set; }

    /// <summary>
    /// Flag-style enum indicating what set of schema information (i.e. travel mode schema items)
    /// can be supported with this travel mode layer candidate.  
    /// Possible values - 
    /// None = cannot support any travel mode schema attributes or travel mode parameters.
    /// Attributes = can support the display/choosen/manipulation of items in the list of travel attributes.
    /// Attributes | Parameters = can support the display/choosen/manipulation of items lists of both
    /// travel attributes and travel parameters.
    /// </summary>
    public TravelModeSchemaSupportFlag SchemaSupportFlag { get; private set; }

    /// <summary>
    /// Serialized CIMNetworkTravelModeDefinitionContext this data was derived from.
    /// </summary>
    public string CIMTravelModeContextXML { get; private set; }

    /// <summary>
    /// Name of the impedance attribute.
    /// </summary>
    public string Impedance { get; private set; }

    /// <summary>
    /// Name of the time cost attribute.
    /// </summary>
    public string TimeCost { get; private set; }

    /// <summary>
    /// Name of the distance cost attribute.
    /// </summary>
    public string DistanceCost { get; private set; }

    /// <summary>
    /// The list of restriction attribute names.
    /// </summary>
    public string[] Restrictions { get; private set; }

    /// <summary>
    /// The list of attribute parameters.
    /// </summary>
    public CIMNetworkAttributeParameterDefinitionValue[] AttributeParameterValues { get; private set; }

    /// <summary>
    /// If true then UseHierarchy for this travel mode is true.
    /// </summary>
    public bool UseHierarchy { get; private set; }

    /// <summary>
    /// Display name of this travel mode context for user interface purposes.
    /// </summary>
    public string Label { get; private set; }
    #endregion

    #region data convenience
    public readonly bool HasImpedance => HasCostAssignment(Impedance);
    public readonly bool HasTimeCost => HasCostAssignment(TimeCost);
    public readonly bool HasDistanceCost => HasCostAssignment(DistanceCost);
    /// <summary>
    /// Restrictions may be null on a default-constructed struct, so the length check is
    /// null-tolerant.
    /// </summary>
    public readonly bool HasRestrictions => ((Restrictions?.Length ?? 0) > 0);

    // the following two apply in modes where this data object is valid
    // for creating legacy solve UI. These conveniences encapsulate what 
    // the previous legacy structure always took for granted;
    // i.e. that a blank time cost or distance cost meant same as impedance.

    public readonly bool HasDistinctTimeCost => HasTimeCost && (!HasImpedance || !TimeCost.IsEquivalent(Impedance));

    /// <summary>
    /// A distance cost equal to the impedance, by IsEquivalent, counts as not distinct, the same
    /// rule as for time cost. For example, Impedance "Minutes" with DistanceCost "Minutes" gives
    /// false.
    /// </summary>
    public readonly bool HasDistinctDistanceCost => HasDistanceCost && (!HasImpedance || !DistanceCost.IsEquivalent(Impedance));

    public readonly bool HasAttributeParameterValues => ((AttributeParameterValues?.Length ?? 0) > 0);

    private static bool HasCostAssignment(string tmCostName)
    {
      return !string.IsNullOrEmpty(tmCostName);
    }
    #endregion

    #region searching and comparison
    internal static int FindMatch(string searchTMName, TravelModeQueryContextData[] candidates, int startIndex = 0)
    {
      if (candidates == null)
      {
        return -1;
      }

      // startIndex lets callers continue searching after an earlier hit. Only NetworkDataset
      // candidates can match a bare name.
      return Array.FindIndex<TravelModeQueryContextData>(candidates, startIndex, (candidate) => AreMatch(searchTMName, compare: ref candidate));
    }

    internal static int FindMatch(NetworkQueryPropsData nqpd, TravelModeQueryContextData[] candidates)
    {
      if (candidates == null)
      {
        return -1;
      }

      return Array.FindIndex<TravelModeQueryContextData>(candidates, (candidate) => AreMatch(nqpd: nqpd, compare: ref candidate));
    }

    internal static bool AreMatch(string searchTMName, ref TravelModeQueryContextData compare)
    {
      return (NDTravelModeContextSourceType.NetworkDataset == compare.ContextSourceType) &&
              searchTMName.IsEquivalent(compare.ContextName);
    }

    internal static bool AreMatch(NetworkQueryPropsData nqpd, ref TravelModeQueryContextData compare)
    {
      // Contexts of different source types never match, whatever their names or paths.
      if (nqpd.TravelModeContextSourceType != compare.ContextSourceType)
      {
        return false;
      }

      return nqpd.TravelModeContextSourceType switch
      {
        NDTravelModeContextSourceType.NetworkDataset => nqpd.TravelModeNameOrContextXML.IsEquivalent(compare.ContextName),
        NDTravelModeContextSourceType.Layer => nqpd.TravelModeContextSourceLayerPath.IsEquivalent(compare.SourceLayerPath, StringComparison.Ordinal),
        NDTravelModeContextSourceType.None or NDTravelModeContextSourceType.Custom => true,
        _ => false,
      };
    }

    internal static int FindMatch(TravelModeQueryContextData search, TravelModeQueryContextData[] candidates)
    {
      if ((candidates == null) || (candidates.Length == 0))
      {
        return -1;
      }

      for (int idx = 0; idx < candidates.Length; idx++)
      {
        if (AreMatch(search, candidates[idx]))
        { 
          return idx;
        }
      }

      return -1;
    }

    /// <summary>
    /// Requires that two TMs be the same type of travel mode (e.g. NetworkDataset) that have relevant TMCI identifiers (name value or path value) equal
    /// under TMCI definition rules.
    /// For the network dataset type, only careful about the name.
    /// For the layer sourced type, only careful about the layer path (match depends purely on URI):
    /// Two layer sourced types with different names and the same layer path will be considered as matching under TMCI equality rules.
    /// For the none and custom types, two contexts of the same type always match.
    /// </summary>
    internal static bool AreMatch(TravelModeQueryContextData a, TravelModeQueryContextData b)
    {
      if (a.ContextSourceType != b.ContextSourceType)
      {
        return false;
      }

      return a.ContextSourceType switch
      {
        NDTravelModeContextSourceType.NetworkDataset => a.ContextName.IsEquivalent(b.ContextName),
        NDTravelModeContextSourceType.Layer => a.SourceLayerPath.IsEquivalent(b.SourceLayerPath, StringComparison.Ordinal),
        NDTravelModeContextSourceType.None or NDTravelModeContextSourceType.Custom => true,
        _ => false,
      };
    }

    // A more rigorous test than AreMatch. AreMatch satisfactorily establishes identity as defined by "TMCI equality" for conflict checks
    // but this method is understanding more on an object level and is defined by equality of travel modes. 
    // If two TMqCs are "Identical" they are a match by definition; If they are a match they may or may not be identical.
    // This is another way of saying identical is a proper test of value equality as opposed to the match test.
    // This method should always be used for TMCs of the custom type to check high fidelity equality.
    internal static bool AreIdentical(TravelModeQueryContextData a, TravelModeQueryContextData b)
    {
      if (!AreMatch(a, b))
      {
        return false;
      }

      return a.ContextSourceType switch
      {
        NDTravelModeContextSourceType.NetworkDataset => true,
        NDTravelModeContextSourceType.Layer or NDTravelModeContextSourceType.Custom => AreIdenticalTravelModeParts(a, b),
        NDTravelModeContextSourceType.None => true,
        _ => false
      };
    }

    /// <summary>
    /// Compares the travel mode content field by field. A time or distance cost that equals its
    /// impedance is treated like a blank one, so such a cost and a missing one count as identical.
    /// </summary>
    private static bool AreIdenticalTravelModeParts(TravelModeQueryContextData a, TravelModeQueryContextData b)
    {
      if (!(a.TravelModeName.IsEquivalent(b.TravelModeName)))
      {
        return false;
      }

      if (a.HasImpedance != b.HasImpedance)
      {
        return false;
      }

      // Impedance uses exact string inequality here, while the other names use IsEquivalent.
      if (a.HasImpedance && (a.Impedance != b.Impedance))
      {
        return false;
      }

      if (a.HasDistinctTimeCost != b.HasDistinctTimeCost)
      {
        return false;
      }

      if (a.HasDistinctTimeCost)
      {
        if (a.HasTimeCost != b.HasTimeCost)
        {
          return false;
        }

        if (a.HasTimeCost && !a.TimeCost.IsEquivalent(b.TimeCost))
        {
          return false;
        }
      }

      if (a.HasDistinctDistanceCost != b.HasDistinctDistanceCost)
      {
        return false;
      }

      if (a.HasDistinctDistanceCost)
      {
        if (a.HasDistanceCost != b.HasDistanceCost)
        {
          return false;
        }

        if (a.HasDistanceCost && !a.DistanceCost.IsEquivalent(b.DistanceCost))
        {
          return false;
        }
      }
     
      if (a.HasRestrictions != b.HasRestrictions)
      {
        return false;
      }
                
      // Restriction lists are compared only when both are non-empty, so null and empty lists count
      // as equal.
      if (a.HasRestrictions && !a.Restrictions.AreEquivalent(b.Restrictions))
      {
        return false;
      }

      if (a.HasAttributeParameterValues != b.HasAttributeParameterValues)
      {
        return false;
      }
             
      if (a.HasAttributeParameterValues)
      {
        // quit if not same count, then compare the attribute parameter values position by position.
        CIMNetworkAttributeParameterDefinitionValue[] aAtParmVals = a.AttributeParameterValues;
        CIMNetworkAttributeParameterDefinitionValue[] bAtParmVals = b.AttributeParameterValues;
        // Parameter values are compared by position, so the same values in a different order are
        // not identical.
        if (aAtParmVals.Length != bAtParmVals.Length)
        {
          return false;
        }

        for (int aIdx = 0; aIdx < aAtParmVals.Length; aIdx++)
        {
          if (!AreIdentical(aAtParmVals[aIdx], bAtParmVals[aIdx]))
          {
            return false;
          }
        }
      }
           
      return true;
    }

    private static bool AreIdentical(CIMNetworkAttributeParameterDefinitionValue a, CIMNetworkAttributeParameterDefinitionValue b)
    {
      // Two null entries are identical; a null paired with a non-null entry is not.
      if ((a == null) != (b == null))
      {
        return false;
      }

      if (a != null)
      {
        if (!a.NetworkAttributeName.IsEquivalent(b.NetworkAttributeName))
        {
          return false;
        }

        if (!a.NetworkParameterName.IsEquivalent(b.NetworkParameterName))
        {
          return false;
        }

        if (a.IsRestrictionUsage != b.IsRestrictionUsage)
        {
          return false;
        }

        if (a.ValueType != b.ValueType)
        {
          return false;
        }

        object aValue = a.Value;
        object bValue = b.Value;
        if ((aValue == null) != (bValue == null))
        {
          return false;
        }

        if (aValue != null)
        {
          // We know from the basic value type test that the type is the same.
          // Convert both values according to the value type and compare them.
          // If any conversion fails the values are treated as not identical.

          try
          {
            ArcGIS.Core.CIM.ValueType attParamValueType = a.ValueType;
            // ValueType was checked equal above, so both values are converted by the same rule.
            // Any conversion exception is caught below and means not identical.
            switch (attParamValueType)
            {
              case ArcGIS.Core.CIM.ValueType.Short:
              case ArcGIS.Core.CIM.ValueType.Long:
                {
                  int aInt = Convert.ToInt32(aValue);
                  int bInt = Convert.ToInt32(bValue);
                  if (aInt != bInt)
                  {
                    return false;
                  }
                }
                break;

              case ArcGIS.Core.CIM.ValueType.Float:
              case ArcGIS.Core.CIM.ValueType.Double:
                {
                  double aDouble = Convert.ToDouble(aValue);
                  double bDouble = Convert.ToDouble(bValue);
                  double differenceTolerance = Math.Abs(aDouble - bDouble);
                  // allow a small error if the difference is either negligibly close to 0
                  // or less than 0.1% of the first value
                  if ((differenceTolerance > double.Epsilon) && (differenceTolerance > (0.001 * Math.Abs(aDouble))))
                  {
                    return false;
                  }
                }
                break;

              case ArcGIS.Core.CIM.ValueType.Date:
                {
                  DateTime aDateTime = Convert.ToDateTime(aValue);
                  DateTime bDateTime = Convert.ToDateTime(bValue);
                  // allow a tolerance of less than one millisecond
                  if (Math.Abs(aDateTime.Ticks - bDateTime.Ticks) >= TimeSpan.TicksPerMillisecond)
                  {
                    return false;
                  }
                }
                break;

              case ArcGIS.Core.CIM.ValueType.String:
                {
                  string aString = Convert.ToString(aValue);
                  string bString = Convert.ToString(bValue);
                  if (aString != bString)
                  {
                    return false;
                  }
                }
                break;

              case ArcGIS.Core.CIM.ValueType.Boolean:
                {
                  bool aBoolean = Convert.ToBoolean(aValue);
                  bool bBoolean = Convert.ToBoolean(bValue);
                  if (aBoolean != bBoolean)
                  {
                    return false;
                  }
                }
                break;

              default:
                {
                  // unsupported value type, treat as not identical
                  return false;
                }
            }
          }
          catch
          {
            return false;
          }
        }
      }  // end if not null

      return true;
    }

    /// <summary>
    /// Performs a sorting comparision.
    /// </summary>
    internal static int SortCompare(TravelModeQueryContextData a, TravelModeQueryContextData b)
    {
      // Matching contexts sort as equal, which keeps this ordering consistent with AreMatch; two
      // layer contexts with the same path compare as 0 even if their names differ.
      if (AreMatch(a, b))
      {
        return 0;
      }

      if (a.ContextSourceType != b.ContextSourceType)
      {
        // unmatched different TMCI source types - sort by source type.
        return a.ContextSourceType >= b.ContextSourceType ? 1 : -1;
      }

      // unmatched with same source types
      int cmp = string.Compare(a.ContextName, b.ContextName, StringComparison.Ordinal);
      if (cmp != 0)
      {
        return cmp;
      }

      cmp = string.Compare(a.TravelModeName, b.TravelModeName, StringComparison.Ordinal);
      if (cmp != 0)
      {
        return cmp;
      }

      // compare layer path, each path string is an invariant representation
      return (a.ContextSourceType == NDTravelModeContextSourceType.Layer) ?
              string.Compare(a.SourceLayerPath, b.SourceLayerPath, StringComparison.Ordinal) : 0;
    }
    #endregion

    #region Schema from context
    /// <summary>
    /// Gets the string representation of the travel mode context: the network dataset context name
    /// for network dataset contexts, the persisted CIMNetworkTravelModeDefinitionContext XML for layer
    /// and custom contexts, and string.Empty otherwise.
    /// </summary>
    /// <param name="tmqctxtData"></param>
    /// <returns></returns>
    internal static string QueryTravelModeContextSchema(TravelModeQueryContextData tmqctxtData)
    {
      // The trailing ?? turns a null name or XML into string.Empty, so callers never get null.
      return tmqctxtData.ContextSourceType switch
      {
        NDTravelModeContextSourceType.None => string.Empty,
        NDTravelModeContextSourceType.NetworkDataset => tmqctxtData.ContextName,
        NDTravelModeContextSourceType.Layer or NDTravelModeContextSourceType.Custom => tmqctxtData.CIMTravelModeContextXML,
        _ => string.Empty,
      } ?? string.Empty;
    }
    #endregion
  }

  internal struct TravelModeQueryContextDataCandidatesSet
  {
    internal TravelModeQueryContextDataCandidatesSet(TravelModeQueryContextData[] datasFromND,
                                                     TravelModeQueryContextData[] datasFromLayer,
                                                     TravelModeQueryContextData dataFromCustom,
                                                     TravelModeQueryContextData dataFromNone,
                                                     LayerSourcedNetworkQueryTemporalPropsData[] layerSourcedTemporalPropsDatas = null)
    {
      this.TravelModeDatasFromNetworkDataset = datasFromND;
      this.TravelModeDatasFromLayer = datasFromLayer;
      this.TravelModeDataFromCustom = dataFromCustom;
      this.TravelModeDataFromNone = dataFromNone;
      this.LayerSourcedTemporalPropsDatas = layerSourcedTemporalPropsDatas;
    }

    internal TravelModeQueryContextDataCandidatesSet(TravelModeQueryContextDataCandidatesSet other)
    {
      // The copy gets fresh arrays, and null arrays become empty. The element structs are copied,
      // but the temporal props array is shared with the source.
      this.TravelModeDatasFromNetworkDataset = other.TravelModeDatasFromNetworkDataset?.ToArray() ?? Array.Empty<TravelModeQueryContextData>();
      this.TravelModeDatasFromLayer = other.TravelModeDatasFromLayer?.ToArray() ?? Array.Empty<TravelModeQueryContextData>();
      this.TravelModeDataFromCustom = other.TravelModeDataFromCustom;
      this.TravelModeDataFromNone = other.TravelModeDataFromNone;
      this.LayerSourcedTemporalPropsDatas = other.LayerSourcedTemporalPropsDatas;
    }

    internal TravelModeQueryContextData[] TravelModeDatasFromNetworkDataset { get; set; }

    internal TravelModeQueryContextData[] TravelModeDatasFromLayer { get; set; }

    internal TravelModeQueryContextData TravelModeDataFromCustom { get; set; }

    internal TravelModeQueryContextData TravelModeDataFromNone { get; set; }

    internal LayerSourcedNetworkQueryTemporalPropsData[] LayerSourcedTemporalPropsDatas { get; set; }
  }
}
