using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Provides support for managing Group Connectivity Traverse policies 
  /// and associated property marshaling within a Network Source Information Package.
  /// </summary>
  static class GroupConnectivityNetworkSourcePackageManager
  {
    #region Property Set Property Key convenience methods

    private static string PropKeyPartVersion => "Version";
    private static string PropKeyPartUses => "Uses";
    private static string PropKeyPartDefault => "Default";
    private static string PropKeyPartClass => "Class";
    private static string PropKeyPartSubtype => "Subtype";
    private static string PropKeyPartPluralSubtype => "Subtypes";
    private static string PropKeyPartCount => "Count";
    private static string PropKeyPartPolicyCategory => "Connectivity";
    private static string PropKeyPartAbbreviatedPolicyCategory => "Conn";  // sometimes a shortened form of the policy category is used
    private static string PropKeyPartPolicy => "Policy";
    private static string PropKeyPartGroup => "Group";
    private static string PropKeyPartPluralGroup => "Groups";
    private static string PropKeyPartPos => "Name";

    // note: the definitions of the UtilityNetwork PropertySets are not otherwise exposed in the Pro SDK.
    //
    private static string PropKeyPolicyDefault => PropKeyPartClass + PropKeyPartPolicyCategory;                  // e.g. ClassConnectivity is formatted as short
    private static string PropKeyPolicySubtypeCount => PropKeyPartSubtype + PropKeyPartAbbreviatedPolicyCategory + PropKeyPartCount;  // e.g. SubtypeConnCount is formatted as int
    private static string PropKeyEdgeGroupPosDefault => PropKeyPartDefault + PropKeyPartGroup;                   // e.g. DefaultGroup is formatted as int
    private static string PropKeyEdgeGroupSubtypeCount => PropKeyPartGroup + PropKeyPartCount;                   // e.g. GroupCount is formatted as int
    private static string PropKeyJunctionGroupSubtypeCount => PropKeyPartSubtype + PropKeyPartGroup + PropKeyPartCount;  // e.g. SubtypeGroupCount is formatted as int
    private static string PropKeyJunctionDefaultGroupPosSetSize => PropKeyPartClass + PropKeyPartPluralGroup + PropKeyPartCount;  // e.g. ClassGroupsCount is formatted as int
    private static string PropKeyPolicySubtypeCodeBase => PropKeyPartAbbreviatedPolicyCategory + PropKeyPartSubtype;       // e.g. ConnSubtype0 is formatted as int
    private static string PropKeyEdgeGroupSubtypeCodeBase => PropKeyPartGroup + PropKeyPartSubtype;                    // e.g. GroupSubtype0 is formatted as int
    private static string PropKeyJunctionGroupSubtypeCodeBase => PropKeyPartSubtype + PropKeyPartGroup;               // e.g. SubtypeGroup0 is formatted as int
    private static string PropKeyPolicySubtypeEnumValueBase => PropKeyPartAbbreviatedPolicyCategory + PropKeyPartPolicy;  // e.g. the KeyName of the CIM's EdgeFeatureSource object's Connectivity.PropertyArray[#] <-- {Key="ConnPolicy0", SubValue="{short enum}"}
    private static string PropKeyGroupPosBase => PropKeyPartGroup + PropKeyPartPos;                              // e.g. GroupName0 is formatted as int
    // NOTE: For the PropertySets supporting UtilityNetworks, we do not need to or expect to have to prepend anything
    //       to the keys listed here.

    #endregion Property Set Property Key convenience methods

    #region Unmarshal Connectivity Property Set and populate a Pro Model version of Group Connectivity Policy Elements

    /// <summary>
    /// Populates and converts from the CIM PropertySet for Connectivity into the State Management model for the network source.
    /// </summary>
    /// <param name="networkSourceModel">CIM NetworkSource object from which the PropertySet may be obtained.</param>
    /// <param name="networkDatasetSchemaProps">Source Model from which associated Connectivity data can be marshalled.</param>
    /// <returns>A population of State Management Object(s) converted from CIM Objects encapsulated within underlying Property Set(s).</returns>
    /// <remarks><paramref name="networkDatasetSchemaProps"/> since we need to employ the subtype codes to populate Group Connectivity.</remarks>
    internal static GroupConnectivityNetworkSource ConvertPropertySetToGroupConnectivitySource(ArcGIS.Core.Internal.CIM.NetworkSource networkSourceModel, NetworkDatasetSchemaProps networkDatasetSchemaProps)
    {
      // NOTE: Within a NetworkDatasetSchemaProps is stored all contained Network Source Information Packages, and the desired
      //       package is an item with identity referenced by its structure, SchemaSourceItemStruct, aka NDSchemaSource

      if (networkSourceModel is null) return null;
      if (networkDatasetSchemaProps is null) return null;

      int idx = networkDatasetSchemaProps.FindSchemaSourceItemStruct(networkSourceModel.Name, networkSourceModel.ElementType);
      if (idx < 0) return null;

      var selectedSchemaSource = networkDatasetSchemaProps.SchemaSourceItemStructs[idx];

      var isEdge = false;

      switch (networkSourceModel)
      {
        case ArcGIS.Core.Internal.CIM.EdgeFeatureSource:
          isEdge = true;
          break;

        case ArcGIS.Core.Internal.CIM.JunctionFeatureSource:
          isEdge = false;
          break;

        default:
          return null;  // bad model
      }

      // The fallback policy depends on the element type, so edges and junctions each get their own
      // default when the class-level key is missing or has the wrong type.
      var defaultPolicySetting = isEdge ? GroupConnectivityNetworkSource.DefaultEdgePolicy : GroupConnectivityNetworkSource.DefaultJunctionPolicy;

      // updated, populated PropertySet from NetworkSource;
      var psDatasetConnectivityPolicies = GetGroupConnectivityPropertySet(networkSourceModel);

      // The following handles both Edges and Junctions.

      Dictionary<string, object> persistedPropertySetKeysWithValues = new Dictionary<string, object>();

      if (psDatasetConnectivityPolicies?.PropertyArray?.Any() is true)
      {
        persistedPropertySetKeysWithValues = psDatasetConnectivityPolicies.ToDictionary();
      }

      string topPropKey = string.Empty;
      string innerPropKey = string.Empty;

      short connectivityPolicy = defaultPolicySetting;

      if (persistedPropertySetKeysWithValues.TryGetValue(PropKeyPolicyDefault, out var objConnectivityPolicy))
      {
        // The value must be boxed as exactly a short. A boxed int fails the `as short?` test and
        // falls back to the default policy instead of being converted.
        connectivityPolicy = objConnectivityPolicy as short? ?? defaultPolicySetting;  // `as` will return null if not the expected type
      }

      var gpsDefaults = new HashSet<int>();

      if (isEdge)  // single element only - as int
      {
        int defGp = GroupConnectivityNetworkSource.GroupPosSystemLowerBound;  // the lower bound is the as-if default, if the key was not found

        if (persistedPropertySetKeysWithValues.TryGetValue(PropKeyEdgeGroupPosDefault, out var df))
        {
          // A missing key leaves the lower bound in place. A key of the wrong type gives 0, which
          // the positive check below then drops, so the default set ends up empty.
          defGp = df as int? ?? 0;  // `as` will return null if not the expected type
        }

        if (defGp > 0)
        {
          gpsDefaults.Add(defGp);
        }
      }
      else  // junction: Filter up-stream of an upper bound, and filter out and garbage pos values, and only add unique positions
      {
        if (persistedPropertySetKeysWithValues.TryGetValue(PropKeyJunctionDefaultGroupPosSetSize, out var obj))
        {
          var dgpsSetSize = obj as int? ?? 0;  // `as` will return null if not the expected type

          // The count is clamped so that an oversized stored count never reads more positions than
          // the system upper bound.
          var size = Math.Min(dgpsSetSize, GroupConnectivityNetworkSource.GroupPosSystemUpperBound);

          for (int i = 0; i < size; i++)
          {
            // Key suffixes are built with the invariant culture so that index 10 always becomes
            // "10", whatever the UI locale.
            var key = i.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // The class-level junction positions use keys such as "ClassGroupName0",
            // "ClassGroupName1" and so on.
            topPropKey = PropKeyPartClass + PropKeyGroupPosBase + key;

            if (persistedPropertySetKeysWithValues.TryGetValue(topPropKey, out var v))
            {
              int gp = v as int? ?? 0;  // `as` will return null if not the expected type
              if (gp > 0)
              {
                // A HashSet ignores repeated positions, and only positive values are kept.
                gpsDefaults.Add(gp);
              }
            }
          }
        }
      }

      bool useSubtypes = false;

      // The key is "UsesSubtypes", stored as a short. Any nonzero value means true, and a missing
      // or wrong-typed value means false.
      topPropKey = PropKeyPartUses + PropKeyPartPluralSubtype;

      if (persistedPropertySetKeysWithValues.TryGetValue(topPropKey, out var objUsesSubtypes))
      {

        var uses = objUsesSubtypes as short? ?? 0;  // `as` will return null if not the expected type

        useSubtypes = (uses != 0);
      }

      // NOTE: useSubtypes is the "Uses Subtypes" checkbox value as set by user from GUI
      GroupConnectivityNetworkSource source = new GroupConnectivityNetworkSource()
      {
        PolicyDefaultEnumValue = connectivityPolicy,
        DefaultGroupPosSet = gpsDefaults,
        UsesSubtypes = useSubtypes,
      };

      // ***************************************************************************
      //  from here, a huge if/else block pivots on whether Subtypes have been used:
      // ***************************************************************************

      if (useSubtypes)
      {
        // only introspect if "Uses Subtypes" could be invalidated, otherwise, data should be empty here because array sizes
        // are determined using subtype count keys

        // when "Uses Subtypes" is enabled, we do not want to replace the particulars of the model-with-PropertySet, which the user may
        // have authored (i.e. introspect the PropertySet into the state managagement model structure in an additive way)

        var schemaSourceDescriptor = selectedSchemaSource;
        // Persisted subtype codes are matched against the current schema codes. A code the schema
        // no longer has is skipped rather than mapped.
        int[] subtypeCodes = schemaSourceDescriptor.SubtypeCodes;

        int numSubtypes = 0;

        topPropKey = PropKeyPolicySubtypeCount;

        if (persistedPropertySetKeysWithValues.TryGetValue(topPropKey, out var objNumSubtypes))
        {
          // This count sets how many "ConnSubtypeN"/"ConnPolicyN" pairs are read. It may differ
          // from the current number of schema subtypes.
          numSubtypes = objNumSubtypes as int? ?? 0;  // `as` will return null if not the expected type
        }

        // Since the arrays are of variable length (depending on number of subtypes and upper bound of
        // subtype pos values employed in class definition), values will be added to these local marshaling
        // arrays, and the arrays within the underlying State Management model are reconstituted
        // as they should be (using ArrayUtilities).

        int[] arrayLocal_SubtypeIndicesUsedToMapPolicyEnumValue = Enumerable.Repeat(-1, numSubtypes).ToArray();  // index is a persisted subtype; value is a SubtypeCodes to SubIndex index, or -1.
        // Together with the array above, this gives a two-way map between persisted slot i and
        // schema index. Slots that did not match stay at -1.
        int[] arrayLocal_ReverseSubtypeCodeMap = Enumerable.Repeat(-1, subtypeCodes.Length).ToArray();           // index is a SubtypeCodes index; value is a persisted subtype, or -1.

        // NOTE: these arrays should _always_ have a length equal to subtypeCodes.Length 

        source.ArrayOfPolicyEnumValueBySubtypeIndex = Enumerable.Repeat(source.PolicyDefaultEnumValue, subtypeCodes.Length).ToArray();

        // Subtype's policy enum value Introspection for all the received and associated subtypes.

        for (int i = 0; i < numSubtypes; i++)
        {
          var key = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
          topPropKey = PropKeyPolicySubtypeCodeBase + key;

          if (persistedPropertySetKeysWithValues.TryGetValue(topPropKey, out var objSCode))  // subtype may have been removed,
          {
            int candidateOrPersistedSubtypeCode = objSCode as int? ?? 0;  // `as` will return null if not the expected type

            // With no match, the index is -1 and the persisted slot is ignored.
            int idxOfSubtypeWithSubtypeCodeMatch = Array.IndexOf(subtypeCodes, candidateOrPersistedSubtypeCode);

            // resume processing  if this subtype is still in subtypes in use
            if (idxOfSubtypeWithSubtypeCodeMatch >= 0)
            {
              arrayLocal_SubtypeIndicesUsedToMapPolicyEnumValue[i] = idxOfSubtypeWithSubtypeCodeMatch;
              arrayLocal_ReverseSubtypeCodeMap[idxOfSubtypeWithSubtypeCodeMatch] = i;

              topPropKey = PropKeyPolicySubtypeEnumValueBase + key; // KeyName Ex: "ConnPolicy0"

              if (persistedPropertySetKeysWithValues.TryGetValue(topPropKey, out var objConnPol))
              {
                // A wrong-typed policy value leaves the inherited class default in place.
                short? elemConnectivityPolicy = objConnPol as short? ?? (short?)null;  // `as` will return null if not the expected type

                if (elemConnectivityPolicy.HasValue)
                {
                  source.ArrayOfPolicyEnumValueBySubtypeIndex[idxOfSubtypeWithSubtypeCodeMatch] = elemConnectivityPolicy.Value;
                }
              }
            }
          }
        }

        int numSubtypesIntroTally = 0;

        topPropKey = isEdge ? PropKeyEdgeGroupSubtypeCount : PropKeyJunctionGroupSubtypeCount;

        // The group tally key is "GroupCount" for edges and "SubtypeGroupCount" for junctions. It
        // is read separately from the policy subtype count.
        if (!string.IsNullOrWhiteSpace(topPropKey) && persistedPropertySetKeysWithValues.TryGetValue(topPropKey, out var objNumSubtypesIntroTally))
        {
          numSubtypesIntroTally = objNumSubtypesIntroTally as int? ?? 0;  // `as` will return null if not the expected type
        }

        // There is one empty set per schema subtype, so schema subtypes without persisted groups
        // still have a set to validate and write back.
        source.ArrayOfGroupPosSetBySubtypeIndex = ArrayUtility.CreateInitializedArray<HashSet<int>>(subtypeCodes.Length);

        for (int i = 0; i < numSubtypesIntroTally; i++)
        {
          var key = i.ToString(System.Globalization.CultureInfo.InvariantCulture);

          topPropKey = isEdge ? PropKeyEdgeGroupSubtypeCodeBase : PropKeyJunctionGroupSubtypeCodeBase;
          innerPropKey = string.Empty;

          if (!string.IsNullOrWhiteSpace(topPropKey))
          {
            innerPropKey = topPropKey + key;
          }

          if (!string.IsNullOrWhiteSpace(innerPropKey) && persistedPropertySetKeysWithValues.TryGetValue(innerPropKey, out var objSCode))  // subtype may have been removed,
          {
            int candidateOrPersistedSubtypeCode = objSCode as int? ?? 0;  // `as` will return null if not the expected type

            // Group entries are matched to schema subtypes by code, the same way as the policy
            // entries above, so the two halves can list subtypes in different orders.
            int idxOfRootSubtypeWithSubtypeCodeMatch = Array.IndexOf(subtypeCodes, candidateOrPersistedSubtypeCode);

            if (idxOfRootSubtypeWithSubtypeCodeMatch >= 0)  // resume processing  if this subtype is still in subtypes in use
            {
              // introspect groups and add within root subtype element

              var gpsRootSubtypeMembership = source.ArrayOfGroupPosSetBySubtypeIndex[idxOfRootSubtypeWithSubtypeCodeMatch];

              if (isEdge)  // single element only - as int
              {
                // An edge subtype holds at most one position, stored under the same index as its
                // subtype code, e.g. "GroupSubtype2" pairs with "GroupName2".
                innerPropKey = PropKeyGroupPosBase + key;  // key property names: "GroupName0", "GroupName1", "GroupName2"...

                if (persistedPropertySetKeysWithValues.TryGetValue(innerPropKey, out var objU))
                {
                  int gp = objU as int? ?? 0;  // `as` will return null if not the expected type

                  if (gp > 0)
                  {
                    gpsRootSubtypeMembership.Add(gp);
                  }
                }
              }
              else  // junction: Filter up-stream of an upper bound, and filter out and garbage pos values, and only add unique positions
              {
                // first, get the size of the set

                var innerPropKeyPrefix = PropKeyPartSubtype + key;                                   // constructed property names, e.g.: "Subtype0", "Subtype1", "Subtype2"...
                // Junction subtypes store a count and then a list. For slot 1, the keys are
                // "Subtype1GroupsCount" and "Subtype1GroupName0", "Subtype1GroupName1" and so on.
                innerPropKey = innerPropKeyPrefix + PropKeyPartPluralGroup + PropKeyPartCount;       // constructed property names, e.g.: "Subtype0GroupsCount", "Subtype1GroupsCount", "Subtype2GroupsCount"...

                if (persistedPropertySetKeysWithValues.TryGetValue(innerPropKey, out var objG))
                {
                  var sgpsRootSetSize = objG as int? ?? 0;  // `as` will return null if not the expected type

                  // The same upper-bound clamp as the class-level junction set is applied here.
                  var size = Math.Min(sgpsRootSetSize, GroupConnectivityNetworkSource.GroupPosSystemUpperBound);

                  for (int g = 0; g < size; g++)
                  {
                    var gkey = g.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    innerPropKey = innerPropKeyPrefix + PropKeyGroupPosBase + gkey;

                    if (persistedPropertySetKeysWithValues.TryGetValue(innerPropKey, out var v))
                    {
                      int po = v as int? ?? 0;  // `as` will return null if not the expected type
                      if (po > 0)
                      {
                        gpsRootSubtypeMembership.Add(po);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Validation for additive introspection from previously saved PropSets is needed, if Subtypes were not used.
      //
      // Since the contract is violated by data, either carried forward or if only some elements have been persisted have
      // been input, add validation, which clears values if "Uses Subtypes" was turned off.
      source.ValidateGroupPosSets(isEdge);
      // The source returned here has already been through ValidateGroupPosSets for its element
      // type.
      return source;
    }

    #endregion Unmarshal Connectivity Property Set and populate a Pro Model version of Group Connectivity Policy Elements

    #region Synchronize Model Source with Subtype(s)

    /// <summary>
    /// Synchronize Information within Model Array(s) associated with a Source with Tree Item Element field group model values for Subtypes
    /// </summary>
    /// <param name="generalSourceVM">General Network Source ViewModel for Model Synchronization</param>
    /// <param name="gcSourceVMs">Any set of Group Connectivity source ViewModels corresponding to tree elements active/inactive</param>
    /// <remarks>before the UI tears down, this method needs to synchronize all state from <paramref name="generalSourceVM"/> into the Model sources</remarks>
    internal static void SynchronizeSourceModelGroupConnectivity(NetworkSourceViewModel generalSourceVM, IEnumerable<GroupConnectivityNetworkSourceViewModel> gcSourceVMs)
    {
      string sourceModelName = generalSourceVM.NetworkSourceName;

      GroupConnectivityNetworkSourceViewModel[] subtypeElements = gcSourceVMs?.ToArray() ?? Array.Empty<GroupConnectivityNetworkSourceViewModel>();

      // Establish ViewModel Connectivity subtypes are in sync if value(s) of any have been changed.
      SynchronizeAssociatedGroupConnectivitySource(sourceModelName, subtypeElements.ToArray());

      var networkElementType = generalSourceVM.NetworkElementType;

      // Source Model maintains a GroupConnectivitySource in its DataSchemaSourceInfoPackageModel. Persist the associated CIM PropertySet, in its NetworkSourceModel, from the source model

      var dsspm = generalSourceVM.DataSchemaSourceInfoPackageModel;
      var grpconnModelSource = dsspm.GroupConnectivitySource;
      var schemaSourceBase = dsspm.SchemaSourceItemStruct;

      // The subtype codes come from the schema source item, so written slot i always describes
      // schema subtype i.
      var ppPropertySet = ConvertGroupConnectivitySourceToPropertySet(grpconnModelSource, networkElementType, schemaSourceBase.SubtypeCodes);
      // A null PropertySet, such as one for an unsupported element type, leaves the source's
      // existing Connectivity unchanged.
      SetGroupConnectivityPropertySet(generalSourceVM.NetworkSourceModel, ppPropertySet);
    }

    /// <summary>
    /// Convert State Management model data, associated with Source Group Connectivity Policy, into a CIM PackageProperty for persistence.
    /// </summary>
    /// <param name="grpconnSource">State management model Source convertible into a Package Property.</param>
    /// <param name="networkElementType">Edge or Junction.  If valid the same as Model's GroupConnectivitySource.ElementEdgeOrJunction)</param>
    /// <param name="subtypeCodes">Source's Array of possible subtype codes </param>
    /// <returns>A CIM type PropertySet object. The WHAT to persist for Group Connectivity.</returns>
    private static ArcGIS.Core.Internal.CIM.PropertySet ConvertGroupConnectivitySourceToPropertySet(GroupConnectivityNetworkSource grpconnSource, ArcGIS.Core.Internal.CIM.esriNetworkElementType networkElementType, int[] subtypeCodes = null)
    {
      if (grpconnSource is null) return null;

      var isEdge = networkElementType == ArcGIS.Core.Internal.CIM.esriNetworkElementType.esriNETEdge;
      var isJunction = networkElementType == ArcGIS.Core.Internal.CIM.esriNetworkElementType.esriNETJunction;

      if (!(isEdge || isJunction))
      {
        return null;  // invalid;
      }

      // internal dictionary that works like a "Hash" -- where it is keyed by the property names, in insertion order
      var idict = new System.Collections.Specialized.OrderedDictionary();

      var useSubtypes = grpconnSource.UsesSubtypes;

      if (useSubtypes) // if uses subtypes, make sure there are some subtypes, and elements of the PropertySet for it.
      {
        // "Uses subtypes" with no schema subtypes is written out as if subtypes were off, so no
        // subtype keys are emitted.
        if (subtypeCodes is null || !subtypeCodes.Any())
        {
          useSubtypes = false;  // revert to as-if empty source
        }
      }

      // The version is added first. Because the OrderedDictionary keeps insertion order, it is
      // also the first entry in the written array.
      var code = PersistVersionOfConnectivityPropertySet;
      idict.Add(PropKeyPartVersion, code);

      string propKey = string.Empty;
      string innerPropKey = string.Empty;

      // When subtypes are used, the class-level policy is written as the element-type default
      // rather than the edited model value. The per-subtype policies carry the real settings.
      idict.Add(PropKeyPolicyDefault, useSubtypes ? (isEdge ? GroupConnectivityNetworkSource.DefaultEdgePolicy : GroupConnectivityNetworkSource.DefaultJunctionPolicy) : grpconnSource.PolicyDefaultEnumValue);

      var gpSetDefaults = useSubtypes ? new HashSet<int>() : grpconnSource.DefaultGroupPosSet;
      // The number of class-level positions written is capped at the upper bound. With subtypes in
      // use, it is always 0.
      var setDefaultsCount = useSubtypes ? 0 : Math.Min(gpSetDefaults.Count, GroupConnectivityNetworkSource.GroupPosSystemUpperBound);

      if (isEdge) // single element only - as int
      {
        // An edge class keeps one position, the smallest in the set, raised to at least the lower
        // bound. For example, {5, 3} writes 3. With subtypes in use, -1 is written.
        var gpDefault = useSubtypes ? -1 : Math.Max((setDefaultsCount > 0 ? gpSetDefaults.Min() : 0), GroupConnectivityNetworkSource.GroupPosSystemLowerBound);
        idict.Add(PropKeyEdgeGroupPosDefault, gpDefault);
      }
      else  // only add in min of what UI would show, unbounded values should not be there:
      {
        idict.Add(PropKeyJunctionDefaultGroupPosSetSize, setDefaultsCount);

        // The positions are sorted ascending, so the output order is stable and a cap keeps the
        // smallest values. For example, {9, 2, 7} with a cap of 2 would write 2 and 7.
        var defGpsList = gpSetDefaults.ToList();
        defGpsList.Sort();
        var sorted = defGpsList.ToArray();

        if (setDefaultsCount > 0)
        {
          // the group positions for junctions are added after the group position set length
          for (int i = 0; i < setDefaultsCount; i++)
          {
            var subtypeIndex0 = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
            propKey = PropKeyPartClass + PropKeyGroupPosBase + subtypeIndex0;
            idict.Add(propKey, sorted[i]);
          }
        }
      }

      // "true" is persisted as 1, "false" as 0
      var valUseSubtypes = (short)(useSubtypes ? 1 : 0);
      // The key is "UsesSubtypes". Writing it as a short matches what the reader accepts, since an
      // int here would read back as false.
      propKey = PropKeyPartUses + PropKeyPartPluralSubtype;
      idict.Add(propKey, valUseSubtypes);

      // The model's per-subtype arrays must have at least this many entries, because they are
      // indexed in step with subtypeCodes.
      var numSubtypes = useSubtypes ? subtypeCodes.Length : 0;

      // This count is always written, even as 0. The reader uses it to size its slot map.
      idict.Add(PropKeyPolicySubtypeCount, numSubtypes);  // 0 if no subtypes; the direction of the subtype stuff is specified by a separate "Uses Subtypes" property

      if (useSubtypes)
      {
        // with count being known, persist as string keys {SubtypeConnCount, ConnSubtype{0..n}, ConnPolicy{0..n}, GroupCount, GroupSubtype{0..n}, GroupName{0..n}}

        for (int i = 0; i < numSubtypes; i++)
        {
          var subtypeIndex0 = i.ToString(System.Globalization.CultureInfo.InvariantCulture);

          propKey = PropKeyPolicySubtypeCodeBase + subtypeIndex0;
          var subtypeCode = subtypeCodes[i];

          idict.Add(propKey, subtypeCode);

          propKey = PropKeyPolicySubtypeEnumValueBase + subtypeIndex0;  // "ConnPolicy"

          var enumConnectivityPolicyValue = grpconnSource.ArrayOfPolicyEnumValueBySubtypeIndex[i];

          idict.Add(propKey, enumConnectivityPolicyValue);
        }

        // Go through the Group Positions...tally up the root subtypes first, then inner

        var tallyRootSubtypeConnectivityGroups = subtypeCodes.Length;

        // The group tally always equals the number of schema subtypes, so every subtype gets a
        // code entry even when its group set is empty.
        propKey = isEdge ? PropKeyEdgeGroupSubtypeCount : PropKeyJunctionGroupSubtypeCount;
        idict.Add(propKey, tallyRootSubtypeConnectivityGroups);

        for (int i = 0; i < tallyRootSubtypeConnectivityGroups; i++)
        {
          var subtypeIndex0 = i.ToString(System.Globalization.CultureInfo.InvariantCulture);

          innerPropKey = isEdge ? PropKeyEdgeGroupSubtypeCodeBase : PropKeyJunctionGroupSubtypeCodeBase;
          propKey = string.Empty;

          if (!string.IsNullOrWhiteSpace(innerPropKey))
          {
            propKey = innerPropKey + subtypeIndex0;
          }

          var subtypeCode = subtypeCodes[i];
          idict.Add(propKey, subtypeCode);

          // The set is indexed by schema subtype position i, the same index used for the code
          // written just above.
          var gpSetMembership = grpconnSource.ArrayOfGroupPosSetBySubtypeIndex[i];  // this set is unsorted, its size is limited to the upper bound.
          var tallyOfGroupPositions = Math.Min(gpSetMembership.Count, GroupConnectivityNetworkSource.GroupPosSystemUpperBound);

          if (isEdge) // single element only - as int
          {
            propKey = PropKeyGroupPosBase + subtypeIndex0;
            // An edge subtype with an empty set gets the lower bound, mirroring how a missing
            // "DefaultGroup" is read back.
            var gpIndividual = Math.Max((tallyOfGroupPositions > 0 ? gpSetMembership.Min() : 0), GroupConnectivityNetworkSource.GroupPosSystemLowerBound);
            idict.Add(propKey, gpIndividual);
          }
          else  // junction: Filter up-stream of an upper bound, and filter out and garbage pos values, and only add unique positions
          {
            innerPropKey = PropKeyPartSubtype + subtypeIndex0;
            propKey = innerPropKey + PropKeyPartPluralGroup + PropKeyPartCount;

            // The count is written before the positions. The reader relies on it to know how many
            // "SubtypeNGroupNameM" keys to read.
            idict.Add(propKey, tallyOfGroupPositions);

            var gpsMembershipList = gpSetMembership.ToList();
            gpsMembershipList.Sort();
            var sorted = gpsMembershipList.ToArray();

            if (tallyOfGroupPositions > 0)
            {
              // the group positions for junctions are added after the group position set length
              for (int gi = 0; gi < tallyOfGroupPositions; gi++)
              {
                var gidx0 = gi.ToString(System.Globalization.CultureInfo.InvariantCulture);
                propKey = innerPropKey + PropKeyGroupPosBase + gidx0;
                var groupPosition = sorted[gi];
                idict.Add(propKey, groupPosition);
              }
            }
          }
        }
      }

      // OrderedDictionary.Add throws on a repeated key, so every key built above must be unique.
      // Entries with empty or whitespace keys are dropped here.
      PropertySetProperty[] propertySetProperties = idict.Cast<System.Collections.DictionaryEntry>()
        .Select(de => new PropertySetProperty() { Key = de.Key as string, Value = de.Value })
        .Where(psp => !string.IsNullOrWhiteSpace(psp.Key))
        .ToArray();

      return new ArcGIS.Core.Internal.CIM.PropertySet() { PropertyArray = propertySetProperties };
    }

    /// <summary>
    /// Move ViewModel data for subtypes influencing persisted Connectivity data to that data.
    /// </summary>
    /// <param name="networkSourceName">The network source associated with data On which subtype data will be synchronized.  Will be compared case insensitively.</param>
    /// <param name="groupConnectivitySources">
    ///    The set of group connectivity sources corresponding to all flattened elements in the tree, including root subtypes, inner subtypes) 
    ///     - operate on items where GroupConnectivityNetworkSourceViewModel.NetworkSourceName is the target.
    /// </param>
    private static void SynchronizeAssociatedGroupConnectivitySource(string networkSourceName, IEnumerable<GroupConnectivityNetworkSourceViewModel> groupConnectivitySources)
    {
      if (string.IsNullOrWhiteSpace(networkSourceName)) return;
      if (groupConnectivitySources is null) return;

      // Only view models for this source are used. Names are compared without regard to case, as
      // the parameter documentation states.
      var selectedSourceGcmModels = groupConnectivitySources.Where(gcs => gcs.NetworkSourceName.Equals(networkSourceName, StringComparison.OrdinalIgnoreCase)).ToArray();

      if (!selectedSourceGcmModels.Any()) return;

      // the root class element's connectivity info sits in the SchemaSourceItemStruct DataSchemaSourceInfoPackageModel.GroupConnectivityNetworkSource

      var rootForSubtypes = selectedSourceGcmModels.FirstOrDefault(gcs => !gcs.IsSubtype);

      // Without a non-subtype root view model, the model is left untouched.
      if (rootForSubtypes is null) return;

      // Get all subtypes from viewmodels.

      var subtypeMembersOfSource = selectedSourceGcmModels.Where(gcs => gcs.IsSubtype && gcs.IsActive).ToArray();

      var info = rootForSubtypes.SchemaSourceItemStruct;
      var rootConnPolicyEnumValue = rootForSubtypes.PolicyEnumValue;  // shall always be present
      // The root's checked group flags become the class-level default position set.
      var rootSetGps = new HashSet<int>(ViewModelOfBoolValue.ViewModelsToPosArray(rootForSubtypes.GroupPosFlags.ToArray()));

      var useSubtypes = subtypeMembersOfSource.Any();
      var count = Math.Max(subtypeMembersOfSource.Length, info.SubtypeCodes?.Length ?? 0);

      short[] subtypesConnPolicy = Enumerable.Repeat(rootConnPolicyEnumValue, count).ToArray();   // each element must correspond to a subtype - each array element relevant from its index into the schema subtype blocks array.
      HashSet<int>[] subtypesSetGps = ArrayUtility.CreateInitializedArray<HashSet<int>>(count);  // fill in as many elements where subtypes are still valid, the value is the group position set according to the indexed subtype element's viewmodel

      // collect up the model info from subtype elements and prepare for persisting into the Source's Model
      if (useSubtypes)
      {
        foreach (var gcmViewModel in subtypeMembersOfSource)
        {
          // SubtypeIndex is used directly as the array index, so it must lie between 0 and count -
          // 1 for each active subtype.
          var subtypeIdx1Based = gcmViewModel.SubtypeIndex;  // provides proper indexing into subtypesConnPolicy[i] and subtypesSetGps[i]
          var persistablesByRow = gcmViewModel.PolicyEnumValue;  // the one, single selected value from RadioButtonStrings

          var posAry = ViewModelOfBoolValue.ViewModelsToPosArray(gcmViewModel.GroupPosFlags.ToArray());
          var persistableRow = new HashSet<int>(posAry);

          subtypesConnPolicy[subtypeIdx1Based] = persistablesByRow;
          subtypesSetGps[subtypeIdx1Based] = persistableRow;
        }
      }
      else
      {
        // When subtypes are off, both per-subtype arrays become null. The writer only reads them
        // when UsesSubtypes is true.
        subtypesConnPolicy = null;        // DataSchemaSourceInfoPackage.GroupConnectivitySouce.SubtypesConnPolicy required, otherwise null
        subtypesSetGps = null;            // DataSchemaSourceInfoPackage.GroupConnectivitySouce.SubtypesSetGps required, otherwise null
      }

      // persist connectivity policy info into the model root node while we are focused on it

      // update state management model from viewmodels
      var modelSource = rootForSubtypes.DataSchemaSourceInfoPackageModel.GroupConnectivitySource;

      modelSource.PolicyDefaultEnumValue = rootConnPolicyEnumValue;
      // This is always replaced with a new set built from the view model, so later edits to the
      // model do not reach back into view model state.
      modelSource.DefaultGroupPosSet = rootSetGps;  // required
      modelSource.UsesSubtypes = useSubtypes;
      modelSource.ArrayOfPolicyEnumValueBySubtypeIndex = subtypesConnPolicy;
      modelSource.ArrayOfGroupPosSetBySubtypeIndex = subtypesSetGps;
    }

    #endregion Synchronize Model Source with Subtype(s)

    #region Wholesale Access to Group Connectivity Policies PropertySet from NetworkSource and reconstitute the NetworkSource into Geodatabase

    /// <summary>
    /// Extract the generally relevant Group Connectivity PropertySet from a NetworkSource object
    /// </summary>
    /// <param name="networkSourceModel">The NetworkSource object</param>
    /// <returns>The PropertySet that is used as a configuration record for Group Connectivity</returns>
    private static ArcGIS.Core.Internal.CIM.PropertySet GetGroupConnectivityPropertySet(ArcGIS.Core.Internal.CIM.NetworkSource networkSourceModel)
    {
      // The value for "Connectivity" in {Connectivity={PropertySet}} is held by the Edge|JunctionFeatureSource.

      ArcGIS.Core.Internal.CIM.PropertySet ppResult = null;

      switch (networkSourceModel)
      {
        // Only edge and junction feature sources carry a Connectivity PropertySet. Any other
        // source type yields null, and the reader then treats the settings as empty.
        case ArcGIS.Core.Internal.CIM.EdgeFeatureSource efs:
          ppResult = efs.Connectivity;
          break;

        case ArcGIS.Core.Internal.CIM.JunctionFeatureSource jfs:
          ppResult = jfs.Connectivity;
          break;

        default:
          ppResult = null;
          break;

      }

      return ppResult;
    }

    /// <summary>
    /// Set NetworkSource's Connectivity PropertySet from a State Management model set of values
    /// </summary>
    /// <param name="networkSourceModel">The NetworkSource, as a CIM Model, for the PropertySet set operation(s).</param>
    /// <param name="psGroupConnectivity">Group Connectivity as a CIM PropertySet Package</param>
    private static void SetGroupConnectivityPropertySet(ArcGIS.Core.Internal.CIM.NetworkSource networkSourceModel, ArcGIS.Core.Internal.CIM.PropertySet psGroupConnectivity)
    {
      // A null PropertySet never clears an existing Connectivity value.
      if (psGroupConnectivity is null) return;

      switch (networkSourceModel)
      {
        case ArcGIS.Core.Internal.CIM.EdgeFeatureSource efs:
          efs.Connectivity = psGroupConnectivity;
          break;

        case ArcGIS.Core.Internal.CIM.JunctionFeatureSource jfs:
          jfs.Connectivity = psGroupConnectivity;
          break;

        // Other source types are ignored without error.
        default:
          return;
      }
    }

    #endregion Group Connectivity Policies PropertySet from/to CIM and/or Database

    /// <summary>
    /// Version code for the persisted Group Connectivity PropertySet.
    /// </summary>
    internal static short PersistVersionOfConnectivityPropertySet = 0x0001;
  }
}
