/*
 * Turns a managed TraceConfiguration into calls that fill a native trace configuration behind a
 * handle, or builds a TraceConfiguration back from such a handle. ToNative pushes traversability,
 * filter, functions, output criteria, propagators and the remaining options in that order. Each
 * helper packs its input into parallel arrays, one array per property and one slot per item,
 * before making one native call. Condition trees are rewritten into disjunctive normal form and
 * flattened by the shared ExtractInfoFromConditionalExpression. ToNative works only after the
 * TraceConfiguration constructor, ToManaged only after the UtilityNetworkDefinition one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ArcGIS.Core.Internal.Interop;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Presents a managed version of the trace configuration.
  /// </summary>
  /// <remarks>
  /// <para>This is an equivalent to the trace configuration concept in the ArcGIS geodatabse API.  
  /// This includes all trace configuration options.  It also provides support for combining multiple
  /// search criteria, together with parsing/formatting of any trace functions that are set.</para>
  /// </remarks>
  internal class InternalTraceConfiguration : CoreObjectsBase
  {
    #region static region

    /// <summary>
    /// Returns Guid.Empty; the native object comes from the handle passed to Attach in the
    /// constructor.
    /// </summary>
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    #endregion

    #region private members
    /// <summary>
    /// Set only by the TraceConfiguration constructor and read by ToNative; null otherwise.
    /// </summary>
    private readonly TraceConfiguration _configuration;
    /// <summary>
    /// Set only by the UtilityNetworkDefinition constructor and read by ToManaged; null otherwise.
    /// </summary>
    private readonly UtilityNetworkDefinition _definition;
    #endregion

    #region ctor
    /// <summary>
    /// Shared by both other constructors: a zero handle throws ArgumentNullException before Attach,
    /// so every instance is attached to a non-zero handle.
    /// </summary>
    private InternalTraceConfiguration(IntPtr traceConfigurationHandle)
    {
      if (traceConfigurationHandle == IntPtr.Zero)
        throw new ArgumentNullException("traceConfigurationHandle");

      Attach(traceConfigurationHandle);
    }

    /// <summary>
    /// Only this overload stores a definition, so only instances built with it can call ToManaged.
    /// </summary>
    internal InternalTraceConfiguration(IntPtr traceConfigurationHandle, UtilityNetworkDefinition definition)
      : this(traceConfigurationHandle)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(definition, "definition");

      _definition = definition;
    }

    /// <summary>
    /// Only this overload stores a TraceConfiguration, so only instances built with it can call
    /// ToNative.
    /// </summary>
    internal InternalTraceConfiguration(IntPtr traceConfigurationHandle, TraceConfiguration traceConfiguration)
      : this(traceConfigurationHandle)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(traceConfiguration, "traceConfiguration");

      _configuration = traceConfiguration;
    }
    #endregion

    #region ToNative
    // Converts the managed trace configuration to its native equivalent.
    internal void ToNative()
    {
      // An instance from the definition constructor has no managed configuration to push, so it
      // throws InvalidOperationException here.
      if (_configuration == null)
        throw new InvalidOperationException("Could not initialize the native trace configuration.  Reason: " +
                  "this instance was not created using InternalTraceConfiguration(IntPtr, TraceConfiguration).");

      // Traversability and Filter are dereferenced without null checks, so a configuration with
      // either one null throws NullReferenceException partway through these steps.
      SpecifyTraversability(_configuration.Traversability);
      SpecifyFilter(_configuration.Filter);
      SpecifyFunctions(_configuration.Functions);
      SpecifyOutputCriteria(_configuration);
      // Don't push propagators if we are only using directions.
      if (!_configuration.UseDigitizedDirection)
        SpecifyPropagators(_configuration.Propagators);
      // Runs last and sends the scalar options, names and flags in one native call.
      SpecifyOthers(_configuration);
    }

    private void SpecifyTraversability(Traversability traversability)
    {
      this.SpecifyTraversabilityBarriers(traversability.Barriers);
      this.SpecifyTraversabilityFunctionBarriers(traversability.FunctionBarriers);
    }

    /// <summary>
    /// No native call is made when the condition is null, is not a ConditionalExpression, or
    /// flattens to no entries.
    /// </summary>
    private void SpecifyTraversabilityBarriers(Condition barriers)
    {
      var conditionalExpression = barriers as ConditionalExpression;
      if (conditionalExpression == null)
        return;

      var searchCriteria = ExtractInfoFromConditionalExpression(conditionalExpression);
      if (searchCriteria == null)
        return;

      UtilityNetworkTracer.UtilityNetworkTracer_SpecifyTraversabilityBarriers(this.Handle, searchCriteria.Item1,
        searchCriteria.Item2, searchCriteria.Item3, searchCriteria.Item4, searchCriteria.Item5, searchCriteria.Item6);
    }

    // Extracts the necessary info from the ConditionalExpression.
    private Tuple<string[], ConditionType[], Operator[], bool[], object[], bool[]> ExtractInfoFromConditionalExpression(
                                                    ConditionalExpression conditionalExpression)
    {
      // express search criteria in DNF
      conditionalExpression = new DisjunctiveNormalFormTransformation(conditionalExpression).Transform();

      // Configure adds the DNF tree's entries to this list; each entry becomes one slot across the
      // six arrays.
      var expressions = new List<InternalConditionalExpression>();
      conditionalExpression.Configure(expressions);

      // The barrier and output callers treat null as nothing to send, while SpecifyFunctions falls
      // back to empty arrays.
      if (expressions.Count == 0)
        return null;

      var names = new string[expressions.Count];
      var conditionTypes = new ConditionType[expressions.Count];
      var operators = new Operator[expressions.Count];
      var isSpecificValues = new bool[expressions.Count];
      var values = new object[expressions.Count];
      var isCombineUsingOr = new bool[expressions.Count];

      // Index i holds the same entry in every array: for entries [X, Y], names is [X.Name, Y.Name]
      // and isCombineUsingOr is [X.IsCombineUsingOr, Y.IsCombineUsingOr].
      for (int i = 0; i < expressions.Count; i++)
      {
        names[i] = expressions[i].Name;
        conditionTypes[i] = expressions[i].ConditionType;
        operators[i] = expressions[i].Operator;
        isSpecificValues[i] = expressions[i].IsSpecificValue;
        values[i] = expressions[i].Value;
        isCombineUsingOr[i] = expressions[i].IsCombineUsingOr;
      }

      return Tuple.Create(names, conditionTypes, operators, isSpecificValues, values, isCombineUsingOr);
    }

    /// <summary>
    /// A null or empty list returns without a native call; otherwise each barrier fills slot i of
    /// five parallel arrays, reading its function's type and network attribute name.
    /// </summary>
    private void SpecifyTraversabilityFunctionBarriers(IReadOnlyList<FunctionBarrier> functionBarriers)
    {
      if (functionBarriers == null || functionBarriers.Count == 0)
        return;

      var functions = new TraceFunctionType[functionBarriers.Count];
      var networkAttributeNames = new string[functionBarriers.Count];
      var operators = new Operator[functionBarriers.Count];
      var conditionValues = new object[functionBarriers.Count];
      var useLocalValues = new bool[functionBarriers.Count];

      for (int i = 0; i < functionBarriers.Count; i++)
      {
        functions[i] = functionBarriers[i].Function.TraceFunctionType;
        // Function and its NetworkAttribute are dereferenced directly, so a barrier missing either
        // throws NullReferenceException.
        networkAttributeNames[i] = functionBarriers[i].Function.NetworkAttribute.Name;
        operators[i] = functionBarriers[i].Operator;
        conditionValues[i] = functionBarriers[i].Value;
        useLocalValues[i] = functionBarriers[i].UseLocalValues;
      }

      UtilityNetworkTracer.UtilityNetworkTracer_SpecifyTraversabilityFunctionBarriers(this.Handle, functions, networkAttributeNames, operators, conditionValues, useLocalValues);
    }

    /// <summary>
    /// Pushes barriers, then function barriers, then nearest neighbor; filter itself must be
    /// non-null.
    /// </summary>
    private void SpecifyFilter(Filter filter)
    {
      this.SpecifyFilterBarriers(filter.Barriers);
      this.SpecifyFilterFunctionBarriers(filter.FunctionBarriers);
      this.SpecifyNearestNeighbor(filter.NearestNeighbor);
    }

    /// <summary>
    /// Same flow as the traversability barriers, sent to the filter barrier native call instead.
    /// </summary>
    private void SpecifyFilterBarriers(Condition barriers)
    {
      var conditionalExpression = barriers as ConditionalExpression;
      if (conditionalExpression == null)
        return;

       var searchCriteria = ExtractInfoFromConditionalExpression(conditionalExpression);
      if (searchCriteria == null)
        return;

      UtilityNetworkTracer.UtilityNetworkTracer_SpecifyFilterBarriers(this.Handle, searchCriteria.Item1, searchCriteria.Item2, searchCriteria.Item3, searchCriteria.Item4, searchCriteria.Item5, searchCriteria.Item6);
    }

    /// <summary>
    /// Mirrors SpecifyTraversabilityFunctionBarriers and differs only in the native call it makes.
    /// </summary>
    private void SpecifyFilterFunctionBarriers(IReadOnlyList<FunctionBarrier> functionBarriers)
    {
      if (functionBarriers == null || functionBarriers.Count == 0)
        return;

      var functions = new TraceFunctionType[functionBarriers.Count];
      var networkAttributeNames = new string[functionBarriers.Count];
      var operators = new Operator[functionBarriers.Count];
      var conditionValues = new object[functionBarriers.Count];
      var useLocalValues = new bool[functionBarriers.Count];

      for (int i = 0; i < functionBarriers.Count; i++)
      {
        functions[i] = functionBarriers[i].Function.TraceFunctionType;
        networkAttributeNames[i] = functionBarriers[i].Function.NetworkAttribute.Name;
        operators[i] = functionBarriers[i].Operator;
        conditionValues[i] = functionBarriers[i].Value;
        useLocalValues[i] = functionBarriers[i].UseLocalValues;
      }

      UtilityNetworkTracer.UtilityNetworkTracer_SpecifyFilterFunctionBarriers(this.Handle, functions,
        networkAttributeNames, operators, conditionValues, useLocalValues);
    }

    /// <summary>
    /// A null nearest neighbor skips the call. A null cost attribute becomes an empty string, and
    /// null category or asset type lists become zero-length arrays, so the call still gets arrays.
    /// </summary>
    private void SpecifyNearestNeighbor(NearestNeighbor nearestNeighbor)
    {
      if (nearestNeighbor == null)
        return;

      string costNetworkAttributeName = nearestNeighbor.CostNetworkAttribute != null ? nearestNeighbor.CostNetworkAttribute.Name : string.Empty;

      int nearestCategoriesCount = nearestNeighbor.NearestCategories != null ? nearestNeighbor.NearestCategories.Count : 0;
      int nearestAssetsCount = nearestNeighbor.NearestAssetTypes != null ? nearestNeighbor.NearestAssetTypes.Count : 0;

      var nearestNeighborCategories = new string[nearestCategoriesCount];
      // The three asset arrays share index j. With two asset types, slot 0 holds the first type's
      // network source ID, asset group code and asset type code, and slot 1 holds the second's.
      var networkSourceIds = new int[nearestAssetsCount];
      var assetGroupCodes = new int[nearestAssetsCount];
      var assetTypeCodes = new int[nearestAssetsCount];

      for (int i = 0; i < nearestCategoriesCount; i++)
        nearestNeighborCategories[i] = nearestNeighbor.NearestCategories[i];

      for (int j = 0; j < nearestAssetsCount; j++)
      {
        networkSourceIds[j] = nearestNeighbor.NearestAssetTypes[j].AssetGroup.NetworkSource.ID;
        assetGroupCodes[j] = nearestNeighbor.NearestAssetTypes[j].AssetGroup.Code;
        assetTypeCodes[j] = nearestNeighbor.NearestAssetTypes[j].Code;
      }

      UtilityNetworkTracer.UtilityNetworkTracer_SpecifyNearestNeighbor(this.Handle, costNetworkAttributeName, nearestNeighbor.Count, nearestNeighborCategories, networkSourceIds, assetGroupCodes, assetTypeCodes);
    }

    /// <summary>
    /// Makes one native call per function, in list order; a null or empty list makes none.
    /// </summary>
    private void SpecifyFunctions(IReadOnlyList<Function> functions)
    {
      if (functions == null || functions.Count == 0)
        return;

      for (int i = 0; i < functions.Count; i++)
      {
        // The zero-length defaults mean a function whose condition is null, not a
        // ConditionalExpression, or empty is still sent, only without criteria.
        string[] searchCriteria = new string[0];
        ConditionType[] conditionTypes = new ConditionType[0];
        Operator[] operators = new Operator[0];
        bool[] isSpecificValues = new bool[0];
        object[] conditionValues = new object[0];
        bool[] isCombineUsingOr = new bool[0];

        var conditionalExpression = functions[i].Condition as ConditionalExpression;
        if (conditionalExpression != null)
        {
          var extractedInfo = ExtractInfoFromConditionalExpression(conditionalExpression);
          if (extractedInfo != null)
          {
            searchCriteria = extractedInfo.Item1;
            conditionTypes = extractedInfo.Item2;
            operators = extractedInfo.Item3;
            isSpecificValues = extractedInfo.Item4;
            conditionValues = extractedInfo.Item5;
            isCombineUsingOr = extractedInfo.Item6;
          }
        }

        // A missing persisted field is sent as an empty string; NetworkAttribute, read on the next
        // line, has no such fallback.
        string persistedFieldName = functions[i].PersistedField != null ? functions[i].PersistedField.Name : string.Empty;
        UtilityNetworkTracer.UtilityNetworkTracer_SpecifyFunction(this.Handle, functions[i].TraceFunctionType, functions[i].NetworkAttribute.Name, persistedFieldName, searchCriteria, conditionTypes, operators, isSpecificValues, conditionValues, isCombineUsingOr);
      }
    }

    /// <summary>
    /// Output conditions go first, then output asset types; each is skipped on its own when absent.
    /// </summary>
    private void SpecifyOutputCriteria(TraceConfiguration configuration)
    {
      this.SpecifyOutputConditions(configuration.OutputCondition);
      this.SpecifyOutputAssetTypes(configuration.OutputAssetTypes);
    }

    private void SpecifyOutputConditions(Condition condition)
    {
      var conditionalExpression = condition as ConditionalExpression;
      if (conditionalExpression == null)
        return;

      var searchCriteria = ExtractInfoFromConditionalExpression(conditionalExpression);
      if (searchCriteria == null)
        return;

      UtilityNetworkTracer.UtilityNetworkTracer_SpecifyOutputConditions(this.Handle, searchCriteria.Item1, searchCriteria.Item2, searchCriteria.Item3, searchCriteria.Item4, searchCriteria.Item5, searchCriteria.Item6);
    }

    /// <summary>
    /// A null or empty list skips the call. Otherwise each asset type's source ID, group code and
    /// type code go into three index-aligned arrays, with AssetGroup and NetworkSource dereferenced
    /// unchecked.
    /// </summary>
    private void SpecifyOutputAssetTypes(IReadOnlyList<AssetType> outputAssetTypes)
    {
      if (outputAssetTypes == null || outputAssetTypes.Count == 0)
        return;

      var networkSourceIds = new int[outputAssetTypes.Count];
      var assetGroupCodes = new int[outputAssetTypes.Count];
      var assetTypeCodes = new int[outputAssetTypes.Count];
      
      for (int i = 0; i < outputAssetTypes.Count; i ++)
      {
        var assetType = outputAssetTypes[i];
        var assetGroup = assetType.AssetGroup;
        var networkSource = assetGroup.NetworkSource;

        networkSourceIds[i] = networkSource.ID;
        assetGroupCodes[i] = assetGroup.Code;
        assetTypeCodes[i] = assetType.Code;
      }

      UtilityNetworkTracer.UtilityNetworkTracer_SpecifyOutputAssetTypes(this.Handle, networkSourceIds, assetGroupCodes, assetTypeCodes);
    }

    /// <summary>
    /// Reached only when UseDigitizedDirection is false. A missing persisted field or substitution
    /// attribute becomes an empty string, and the value is read from ValueInternal.
    /// </summary>
    private void SpecifyPropagators(IReadOnlyList<Propagator> propagators)
    {
      if (propagators == null || propagators.Count == 0)
        return;

      var networkAttributeNames = new string[propagators.Count];
      var persistedFieldNames = new string[propagators.Count];
      var propagatorFunctions = new PropagatorFunction[propagators.Count];
      var operators = new Operator[propagators.Count];
      var values = new object[propagators.Count];
      var substitutionAttributeNames = new string[propagators.Count];

      for (int i = 0; i < propagators.Count; ++i)
      {
        networkAttributeNames[i] = propagators[i].NetworkAttribute.Name;
        persistedFieldNames[i] = propagators[i].PersistedField != null ? propagators[i].PersistedField.Name : string.Empty;
        propagatorFunctions[i] = propagators[i].PropagatorFunction;
        operators[i] = propagators[i].Operator;
        values[i] = propagators[i].ValueInternal;
        substitutionAttributeNames[i] = propagators[i].SubstitutionAttribute != null ? 
                                        propagators[i].SubstitutionAttribute.Name : string.Empty;
      }

      UtilityNetworkTracer.UtilityNetworkTracer_SpecifyPropagators(this.Handle, networkAttributeNames, persistedFieldNames, propagatorFunctions, operators, values, substitutionAttributeNames);
    }

    /// <summary>
    /// With UseDigitizedDirection set, the domain network and tier names are sent as empty strings
    /// even if the configuration has them; otherwise each missing one becomes an empty string.
    /// </summary>
    private void SpecifyOthers(TraceConfiguration configuration)
    {
      string domainNetworkName, sourceTierName, targetTierName;
      
      if (configuration.UseDigitizedDirection)
      {
        domainNetworkName = string.Empty;
        sourceTierName = string.Empty;
        targetTierName = string.Empty;
      }
      else
      {
        domainNetworkName = configuration.DomainNetwork != null ? configuration.DomainNetwork.Name : string.Empty;
        sourceTierName = configuration.SourceTier != null ? configuration.SourceTier.Name : string.Empty;
        targetTierName = configuration.TargetTier != null ? configuration.TargetTier.Name : string.Empty;
      }

      // Null text values become empty strings here and below, so no null string reaches the native
      // call.
      var subnetworkName = configuration.SubnetworkName != null ? configuration.SubnetworkName : string.Empty;

      // The bitset attribute is read from the filter, while the shortest path attribute is read
      // from the configuration itself.
      string bitsetNetworkAttributeName = string.Empty;
      string shortestPathNetworkAttributeName = string.Empty;
      if (configuration.Filter.BitsetNetworkAttribute != null)
        bitsetNetworkAttributeName = configuration.Filter.BitsetNetworkAttribute.Name;

      if (configuration.ShortestPathNetworkAttribute != null)
        shortestPathNetworkAttributeName = configuration.ShortestPathNetworkAttribute.Name;

      var circuitName = configuration.CircuitName ?? string.Empty;

      // Arguments are positional, so reordering them changes what the native side receives. Both
      // scopes come from the Traversability and Filter objects, not from the configuration.
      UtilityNetworkTracer.UtilityNetworkTracer_SpecifyOthers(this.Handle, 
        configuration.IncludeContainers, configuration.IncludeContent, configuration.IncludeStructures,
        configuration.IncludeBarriersWithResults, configuration.Traversability.Scope, configuration.Filter.Scope,
        domainNetworkName, sourceTierName, targetTierName, subnetworkName,
        bitsetNetworkAttributeName, shortestPathNetworkAttributeName, configuration.ValidateConsistency,
        configuration.IncludeIsolatedFeatures, configuration.IgnoreBarriersAtStartingPoints, configuration.AllowIndeterminateFlow, configuration.IncludeUpToFirstSpatialContainer,
        configuration.ValidateLocatability, configuration.UseDigitizedDirection, configuration.NumPaths,
        configuration.MaxHops, configuration.InferConnectivity, configuration.SynthesizeGeometries, circuitName);
    }

    #endregion

    #region ToManaged
    // Converts the native trace configuration to its managed equivalent.
    internal TraceConfiguration ToManaged(Tier tier)
    {
      // Only the definition constructor sets _definition; any other instance throws
      // InvalidOperationException.
      if (_definition == null)
        throw new InvalidOperationException("Could not create a managed trace configuration.  Reason: " +
              "this instance was not created using InternalTraceConfiguration(IntPtr, UtilityNetworkDefinition).");
            
      // A new TraceConfiguration is filled from the native handle by TraceUtil, which is given the
      // definition and the requested tier.
      TraceConfiguration tc = new TraceConfiguration();
      TraceUtil.FetchAndSetTraceConfigurationProperties(this.Handle, _definition, tc, tier);
      return tc;
    }

    #endregion
  }
}
