/*
 * Reads and writes the connectivity property set stored on edge and junction feature sources. It
 * converts between that flat key/value list and a GroupConnectivityNetworkSource, which holds a
 * class-level policy, a default group position set, and optional per-subtype policies and position
 * sets. Reading starts in ConvertPropertySetToGroupConnectivitySourceSchema, which finds the
 * source's schema entry, fetches the property set and rebuilds the model indexed by schema subtype
 * position. Writing starts in SynchronizeSourceModelGroupConnectivity, which first copies view
 * model edits into the package's schema object, then flattens that schema into an ordered property
 * set and stores it on the source model. Stored keys are concatenations of the short parts below,
 * with a zero-based index appended to repeated entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

using ArcGIS.Core.Internal.CIM;

using System.Collections;
using System.Collections.Specialized;

using System.Globalization;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Maps a network source's connectivity property set to and from a
    /// GroupConnectivityNetworkSource. The reader and writer must agree on every key name and
    /// every value type.
    /// </summary>
    static internal class GroupConnectivityNetworkSourceSchemaPackageManager
    {
        /// <summary>
        /// Written under the "Version" key as the first entry of every property set built by
        /// ConvertGroupConnectivitySourceSchemaToPropertySet.
        /// </summary>
        static internal short PersistVersionOfConnectivityPropertySet = 1;

        /// <summary>
        /// Key fragments. Every stored key is assembled from these, so changing one changes the key
        /// names that existing property sets carry.
        /// </summary>
        static private string PropKeyPartVersion { get { return "Version"; } }
        static private string PropKeyPartUses { get { return "Uses"; } }
        static private string PropKeyPartDefault { get { return "Default"; } }
        static private string PropKeyPartClass { get { return "Class"; } }
        static private string PropKeyPartSubtype { get { return "Subtype"; } }

        static private string PropKeyPartPluralSubtype { get { return "Subtypes"; } }
        static private string PropKeyPartCount { get { return "Count"; } }

        static private string PropKeyPartPolicyCategory { get { return "Connectivity"; } }
        static private string PropKeyPartAbbreviatedPolicyCategory { get { return "Conn"; } }
        static private string PropKeyPartPolicy { get { return "Policy"; } }

        static private string PropKeyPartGroup { get { return "Group"; } }
        static private string PropKeyPartPluralGroup { get { return "Groups"; } }

        static private string PropKeyPartPos { get { return "Name"; } }

        /// <summary>
        /// "ClassConnectivity" holds the class-level policy.
        /// </summary>
        static private string PropKeyPolicyDefault { get { return (PropKeyPartClass + PropKeyPartPolicyCategory); } }
        /// <summary>
        /// "SubtypeConnCount" holds how many indexed ConnSubtype/ConnPolicy pairs follow.
        /// </summary>
        static private string PropKeyPolicySubtypeCount { get { return (PropKeyPartSubtype + PropKeyPartAbbreviatedPolicyCategory + PropKeyPartCount); } }

        /// <summary>
        /// "DefaultGroup" holds an edge's single class-level group position.
        /// </summary>
        static private string PropKeyEdgeGroupPosDefault { get { return (PropKeyPartDefault + PropKeyPartGroup); } }
        /// <summary>
        /// "GroupCount" is the edge count of per-subtype group entries. Junctions use
        /// "SubtypeGroupCount" instead.
        /// </summary>
        static private string PropKeyEdgeGroupSubtypeCount { get { return (PropKeyPartGroup + PropKeyPartCount); } }

        static private string PropKeyJunctionGroupSubtypeCount { get { return (PropKeyPartSubtype + PropKeyPartGroup + PropKeyPartCount); } }
        /// <summary>
        /// "ClassGroupsCount" holds how many ClassGroupName0, ClassGroupName1, … entries a junction
        /// stores for its default set.
        /// </summary>
        static private string PropKeyJunctionDefaultGroupPosSetSize { get { return (PropKeyPartClass + PropKeyPartPluralGroup + PropKeyPartCount); } }

        /// <summary>
        /// "ConnSubtype" plus index i holds a subtype code. The policy for the same i is stored
        /// under "ConnPolicy" plus i.
        /// </summary>
        static private string PropKeyPolicySubtypeCodeBase { get { return (PropKeyPartAbbreviatedPolicyCategory + PropKeyPartSubtype); } }

        /// <summary>
        /// For index i, edges store the subtype code under "GroupSubtype" plus i, and junctions
        /// store it under "SubtypeGroup" plus i.
        /// </summary>
        static private string PropKeyEdgeGroupSubtypeCodeBase { get { return (PropKeyPartGroup + PropKeyPartSubtype); } }
        static private string PropKeyJunctionGroupSubtypeCodeBase { get { return (PropKeyPartSubtype + PropKeyPartGroup); } }

        static private string PropKeyPolicySubtypeEnumValueBase { get { return (PropKeyPartAbbreviatedPolicyCategory + PropKeyPartPolicy); } }

        /// <summary>
        /// "GroupName" is used in three forms: bare for edges (GroupName0), prefixed with "Class"
        /// for junction defaults (ClassGroupName0), and prefixed with "Subtype" plus i for junction
        /// subtypes (Subtype0GroupName0).
        /// </summary>
        static private string PropKeyGroupPosBase { get { return (PropKeyPartGroup + PropKeyPartPos); } }

        /// <summary>
        /// Returns null when either argument is null, when the source is not in the schema props,
        /// or when it is neither an edge nor a junction feature source. A missing key keeps that
        /// value's default, so an absent property set still yields a model.
        /// </summary>
        static internal GroupConnectivityNetworkSource ConvertPropertySetToGroupConnectivitySourceSchema(
              ArcGIS.Core.Internal.CIM.NetworkSource networkSourceModel
            , NetworkDatasetSchemaProps networkDatasetSchemaProps
        )
        {
            if (networkSourceModel == null) { return null; }
            if (networkDatasetSchemaProps == null) { return null; }

            // The matched schema entry supplies the subtype codes that stored codes are mapped
            // against below.
            var schemaIndex = networkDatasetSchemaProps.FindDataSourceSchema(networkSourceModel.Name, networkSourceModel.ElementType);
            if (schemaIndex < 0) { return null; }

            var nds_schema = networkDatasetSchemaProps.DataSourceSchemaItemStructs[schemaIndex];

            var edgeNotJunction = false;
            switch (networkSourceModel)
            {
                case EdgeFeatureSource ed: { edgeNotJunction = true; break; }
                case JunctionFeatureSource j: { edgeNotJunction = false; break; }
                default: { return null; }
            }

            var defaultPolicyValue = edgeNotJunction ? GroupConnectivityNetworkSource.DefaultEdgePolicy : GroupConnectivityNetworkSource.DefaultJunctionPolicy;

            var groupConnectivityPropertySet = GetGroupConnectivityPropertySet(networkSourceModel);
            // An absent or empty property set becomes an empty dictionary, so every lookup below
            // misses and its default applies.
            var props = ((groupConnectivityPropertySet != null) && (groupConnectivityPropertySet.PropertyArray?.Any() == true)) ? groupConnectivityPropertySet.ToDictionary() : new Dictionary<string, object>();

            var defaultKey = string.Empty;
            var subtypeKeyPrefix = string.Empty;

            var policyDefaultEnumValue = defaultPolicyValue;
            {
                object valueObj;
                if (props.TryGetValue(PropKeyPolicyDefault, out valueObj))
                {
                    // A stored null also falls back to the element type's default policy.
                    policyDefaultEnumValue = ((short?)valueObj) ?? defaultPolicyValue;
                }
            }

            var defaultGroupPosSet = new HashSet<int>();
            if (edgeNotJunction)
            {
                // When the key is absent, an edge starts from GroupPosSystemLowerBound.
                int posAsInt = GroupConnectivityNetworkSource.GroupPosSystemLowerBound;
                {
                    object valueObj;
                    if (props.TryGetValue(PropKeyEdgeGroupPosDefault, out valueObj))
                    {
                        posAsInt = (int?)valueObj ?? GroupConnectivityNetworkSource.GroupPosSystemLowerBound;
                    }
                }
                // Only positive positions are kept. The writer stores -1 here when subtypes are
                // used, which leaves the default set empty.
                if (posAsInt > 0) { defaultGroupPosSet.Add(posAsInt); }
            }
            else
            {
                {
                    object valueObj;
                    if (props.TryGetValue(PropKeyJunctionDefaultGroupPosSetSize, out valueObj))
                    {
                        // The stored count is clamped to GroupPosSystemUpperBound. A count of 2
                        // reads ClassGroupName0 and ClassGroupName1, and an absent or zero count
                        // reads nothing.
                        var posRange = Math.Min((int?)valueObj ?? 0, GroupConnectivityNetworkSource.GroupPosSystemUpperBound);
                        for (int pos = 0; pos < posRange; ++pos)
                        {
                            var posAsString = pos.ToString(CultureInfo.InvariantCulture);
                            // defaultKey is a scratch variable that is reused for every lookup in
                            // this method.
                            defaultKey = PropKeyPartClass + PropKeyGroupPosBase + posAsString;
                            {
                                object valueObj2;
                                if (props.TryGetValue(defaultKey, out valueObj2))
                                {
                                    int posAsInt = (int?)valueObj2 ?? 0;
                                    if (posAsInt > 0) { defaultGroupPosSet.Add(posAsInt); }
                                }
                            }
                        }
                    }
                }
            }

            var usesSubtypes = false;

            defaultKey = PropKeyPartUses + PropKeyPartPluralSubtype;
            {
                object valueObj;
                if (props.TryGetValue(defaultKey, out valueObj))
                {
                    // Any nonzero stored value means true. The writer stores 1 or 0.
                    usesSubtypes = (((short?)valueObj) ?? 0) != 0;
                }
            }

            var networkElementType = edgeNotJunction ? esriNetworkElementType.esriNETEdge : esriNetworkElementType.esriNETJunction;
            // The initializer runs after the constructor, so its UsesSubtypes and
            // DefaultGroupPosSet values are the ones the result keeps.
            var result = new GroupConnectivityNetworkSource(0, usesSubtypes: false, defaultGroupPosSet: defaultGroupPosSet) 
            { 
                PolicyDefaultEnumValue = policyDefaultEnumValue, 
                DefaultGroupPosSet = defaultGroupPosSet,
                UsesSubtypes = usesSubtypes,
            };

            if (usesSubtypes)
            {
                // The dataset schema's subtype codes, not the property set, define the index
                // space. A stored entry whose code is not among them is skipped.
                var allSubtypeCodes = nds_schema.SubtypeCodes;

                var upperBound = 0;
                {
                    object valueObj;
                    if (props.TryGetValue(PropKeyPolicySubtypeCount, out valueObj))
                    {
                        upperBound = (int?)valueObj ?? 0;
                    }
                }

                // These tables record the correspondence between stored entry position and schema
                // index in both directions. -1 means no match.
                var tableFromPropsToCimApi = Enumerable.Repeat(-1, upperBound).ToArray();
                var tableFromCimApiToProps = Enumerable.Repeat(-1, allSubtypeCodes.Length).ToArray();

                // Every subtype starts with the class policy. With schema codes [1,2,3] and only
                // ConnSubtype0=2 stored with ConnPolicy0=p, the array becomes [class, p, class].
                result.ArrayOfPolicyEnumValueBySubtypeIndex = Enumerable.Repeat(result.PolicyDefaultEnumValue, allSubtypeCodes.Length).ToArray();

                for (int pos = 0; pos < upperBound; ++pos)
                {
                    var posAsString = pos.ToString(CultureInfo.InvariantCulture);
                    defaultKey = PropKeyPolicySubtypeCodeBase + posAsString;
                    {
                        object valueObj;
                        if (props.TryGetValue(defaultKey, out valueObj))
                        {
                            var subtypeCode = (int?)valueObj ?? 0;
                            // With schema codes [3,5,7], a stored code of 5 maps to index 1, and
                            // that index is used in both tables and the policy array.
                            var aoSubtypeCodesIndex = Array.IndexOf(allSubtypeCodes, subtypeCode);
                            if (aoSubtypeCodesIndex >= 0)
                            {
                                tableFromPropsToCimApi[pos] = aoSubtypeCodesIndex;
                                tableFromCimApiToProps[aoSubtypeCodesIndex] = pos;
                                defaultKey = PropKeyPolicySubtypeEnumValueBase + posAsString;
                                {
                                    object valueObj2;
                                    if (props.TryGetValue(defaultKey, out valueObj2))
                                    {
                                        // A null stored policy falls back to the element type's
                                        // default, not to the class-level policy read above.
                                        var policyEnumValueForSubtypeCode = ((short?)valueObj2) ?? defaultPolicyValue;
                                        result.ArrayOfPolicyEnumValueBySubtypeIndex[aoSubtypeCodesIndex] = policyEnumValueForSubtypeCode;
                                    }
                                }
                            }
                        }
                    }
                }

                // Edges read "GroupCount" and junctions read "SubtypeGroupCount". An absent key
                // gives zero, and no per-subtype sets are read.
                defaultKey = edgeNotJunction ? PropKeyEdgeGroupSubtypeCount : PropKeyJunctionGroupSubtypeCount;
                var groupPosSetOfSubtypeInstanceCount = 0;
                if (!string.IsNullOrWhiteSpace(defaultKey))
                {
                    object valueObj;
                    if (props.TryGetValue(defaultKey, out valueObj))
                    {
                        groupPosSetOfSubtypeInstanceCount = (int?)valueObj ?? 0;
                    }
                }

                // Each schema subtype gets its own empty set, and a subtype with no stored entry
                // keeps it.
                result.ArrayOfGroupPosSetBySubtypeIndex = ArrayUtility.CreateInitializedArray<HashSet<int>>(allSubtypeCodes.Length);

                for (int pos = 0; pos < groupPosSetOfSubtypeInstanceCount; ++pos)
                {
                    var posAsString = pos.ToString(CultureInfo.InvariantCulture);

                    subtypeKeyPrefix = edgeNotJunction ? PropKeyEdgeGroupSubtypeCodeBase : PropKeyJunctionGroupSubtypeCodeBase;
                    defaultKey = string.Empty;
                    if (!string.IsNullOrWhiteSpace(subtypeKeyPrefix))
                    {
                        defaultKey = subtypeKeyPrefix + posAsString;
                    }

                    {
                        object valueObj;
                        if (!string.IsNullOrWhiteSpace(defaultKey) && props.TryGetValue(defaultKey, out valueObj))
                        {
                            var subtypeCode = (int?)valueObj ?? 0;
                            var aoSubtypeCodesIndex = Array.IndexOf(allSubtypeCodes, subtypeCode);
                            if (aoSubtypeCodesIndex >= 0)
                            {
                                var groupPosSet = result.ArrayOfGroupPosSetBySubtypeIndex[aoSubtypeCodesIndex];
                                if (edgeNotJunction)
                                {
                                    // An edge has one position per subtype, stored under GroupName
                                    // plus the same index i used in GroupSubtype plus i.
                                    defaultKey = PropKeyGroupPosBase + posAsString;
                                    {
                                        object valueObj2;
                                        if (props.TryGetValue(defaultKey, out valueObj2))
                                        {
                                            int posAsInt = (int?)valueObj2 ?? 0;
                                            if (posAsInt > 0) { groupPosSet.Add(posAsInt); }
                                        }
                                    }
                                }
                                else
                                {
                                    // For a junction, i is the stored entry index, not the schema
                                    // index. The count is read from Subtype{i}GroupsCount and the
                                    // positions from Subtype{i}GroupName{j}, clamped to the upper
                                    // bound.
                                    var subtypeKey = PropKeyPartSubtype + posAsString;
                                    var posRangeKey = subtypeKey + PropKeyPartPluralGroup + PropKeyPartCount;
                                    {
                                        object valueObj2;
                                        if (props.TryGetValue(posRangeKey, out valueObj2))
                                        {
                                            var posRange = Math.Min((int?)valueObj2 ?? 0, GroupConnectivityNetworkSource.GroupPosSystemUpperBound);
                                            for (int gnPos = 0; gnPos < posRange; ++gnPos)
                                            {
                                                var gnPosAsString = gnPos.ToString(CultureInfo.InvariantCulture);
                                                defaultKey = subtypeKey + PropKeyGroupPosBase + gnPosAsString;
                                                {
                                                    object valueObj3;
                                                    if (props.TryGetValue(defaultKey, out valueObj3))
                                                    {
                                                        int posAsInt = (int?)valueObj3 ?? 0;
                                                        if (posAsInt > 0) { groupPosSet.Add(posAsInt); }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs only after the default and per-subtype sets are fully populated, and is told
            // whether the source is an edge.
            result.ValidateGroupPosSets(edgeNotJunction);

            return result;
        }

        /// <summary>
        /// Order matters. The view models' edits are pushed into the schema object first, and then
        /// the schema read from the general view model's package is flattened and assigned to its
        /// source model.
        /// </summary>
        static internal void SynchronizeSourceModelGroupConnectivity(
            NetworkSourceViewModel generalSourceVM,
            IEnumerable<GroupConnectivityNetworkSourceViewModel> gcSourceVMs
        )
        {
            var networkSourceName = generalSourceVM.NetworkSourceName;

            // A null collection becomes empty. The synchronize step then finds no matches, and the
            // schema is written back as it stands.
            var iGCSourceVMs = (gcSourceVMs != null) ? gcSourceVMs.ToArray() : null;
            if (iGCSourceVMs == null)
            {
                iGCSourceVMs = new GroupConnectivityNetworkSourceViewModel[0];
            }

            SynchronizeAssociatedGroupConnectivitySourceSchema(networkSourceName, iGCSourceVMs);

            var networkElementType = generalSourceVM.NetworkElementType;

            var ndsPackage = generalSourceVM.DataSourceSchemaPackageModel;
            var gcConfig = ndsPackage.GroupConnectivitySourceSchema;
            var ndsCatalogedSourceSchemaItemStruct = ndsPackage.DataSourceSchemaItemStruct;
            // The cataloged subtype codes fix the order of index i in every per-subtype key
            // written.
            var psGroupConnectivity = ConvertGroupConnectivitySourceSchemaToPropertySet(gcConfig, networkElementType, ndsCatalogedSourceSchemaItemStruct.SubtypeCodes);

            // A null property set, produced for a null schema or a non-edge, non-junction element
            // type, leaves the source's existing Connectivity untouched.
            SetGroupConnectivityPropertySet(generalSourceVM.NetworkSourceModel, psGroupConnectivity);
        }

        /// <summary>
        /// Returns null for a null schema or an element type other than edge or junction.
        /// OrderedDictionary keeps insertion order for the property array, and its Add throws on a
        /// repeated key, so each composed key must be unique.
        /// </summary>
        static private PropertySet ConvertGroupConnectivitySourceSchemaToPropertySet(
            GroupConnectivityNetworkSource groupConnectivitySourceSchema,
            esriNetworkElementType networkElementType,
            int[] subtypeCodes = null
        )
        {
            if (groupConnectivitySourceSchema == null) { return null; }

            var edgeNotJunction = (networkElementType == esriNetworkElementType.esriNETEdge);
            var junctionNotEdge = (networkElementType == esriNetworkElementType.esriNETJunction);
            if (!(edgeNotJunction || junctionNotEdge)) { return null; }

            var od = new OrderedDictionary();

            var usesSubtypes = groupConnectivitySourceSchema.UsesSubtypes;
            if (usesSubtypes)
            {
                // Subtype mode is dropped when no codes are given, so the per-subtype arrays are
                // never read.
                if ((subtypeCodes == null) || !(subtypeCodes.Any()))
                {
                    usesSubtypes = false;
                }
            }

            var psVersion = PersistVersionOfConnectivityPropertySet;
            od.Add(PropKeyPartVersion, psVersion);

            var primaryKey = string.Empty;
            var bifurcatedKey = string.Empty;

            primaryKey = PropKeyPolicyDefault;
            // In subtype mode, the class-level entry gets the element type's default policy
            // instead of PolicyDefaultEnumValue, and the real values go into the per-subtype
            // entries.
            od.Add(primaryKey, usesSubtypes ? (edgeNotJunction ? GroupConnectivityNetworkSource.DefaultEdgePolicy : GroupConnectivityNetworkSource.DefaultJunctionPolicy) : groupConnectivitySourceSchema.PolicyDefaultEnumValue);

            // In subtype mode, class-level positions are suppressed: an edge writes -1 and a
            // junction writes a count of 0.
            var precludeGroupPos = usesSubtypes;
            var defaultGroupPosSet = precludeGroupPos ? new HashSet<int>() : groupConnectivitySourceSchema.DefaultGroupPosSet;
            var defaultGroupPosSetSize = precludeGroupPos ? 0 : Math.Min(defaultGroupPosSet.Count, GroupConnectivityNetworkSource.GroupPosSystemUpperBound);

            if (edgeNotJunction) 
            {
                // An edge stores only the smallest position, raised to at least the lower bound. A
                // set of {3,5} writes max(3, lower bound), and an empty set writes the lower
                // bound.
                var posAsInt = precludeGroupPos ? -1 : Math.Max((defaultGroupPosSetSize > 0) ? defaultGroupPosSet.Min() : 0, GroupConnectivityNetworkSource.GroupPosSystemLowerBound);
                od.Add(PropKeyEdgeGroupPosDefault, posAsInt); 
            }
            else
            {
                od.Add(PropKeyJunctionDefaultGroupPosSetSize, defaultGroupPosSetSize);
                // Positions are sorted ascending so that index 0 is the smallest. A set of {4,2}
                // writes ClassGroupsCount=2, ClassGroupName0=2 and ClassGroupName1=4, and
                // positions past the clamped count are dropped.
                var gnPoses = defaultGroupPosSet.ToList();
                gnPoses.Sort();
                var gnPosArray = gnPoses.ToArray();
                if (defaultGroupPosSetSize > 0)
                {
                    for (int pos = 0; pos < defaultGroupPosSetSize; ++pos)
                    {
                        var posAsString = pos.ToString(CultureInfo.InvariantCulture);
                        primaryKey = PropKeyPartClass + PropKeyGroupPosBase + posAsString;
                        od.Add(primaryKey, gnPosArray[pos]);
                    }
                }
            }

            var usesSubtypesAsShort = (short)(usesSubtypes ? 1 : 0);
            primaryKey = PropKeyPartUses + PropKeyPartPluralSubtype;
            od.Add(primaryKey, usesSubtypesAsShort);

            // The count is written even when it is 0, so the reader finds zero pairs.
            var lengthOfSubtypeArray = usesSubtypes ? subtypeCodes.Length : 0;
            od.Add(PropKeyPolicySubtypeCount, lengthOfSubtypeArray);

            if (usesSubtypes)
            {
                for (int ndx = 0; ndx < lengthOfSubtypeArray; ++ndx)
                {
                    var ndxAsString = ndx.ToString(CultureInfo.InvariantCulture);

                    primaryKey = PropKeyPolicySubtypeCodeBase + ndxAsString;
                    var subtypeCode = subtypeCodes[ndx];
                    od.Add(primaryKey, subtypeCode);

                    primaryKey = PropKeyPolicySubtypeEnumValueBase + ndxAsString;
                    // The policy array must have at least subtypeCodes.Length entries, in the same
                    // order as subtypeCodes.
                    var policyForSubtype = groupConnectivitySourceSchema.ArrayOfPolicyEnumValueBySubtypeIndex[ndx];
                    od.Add(primaryKey, policyForSubtype);
                }

                // Group entries are written for every subtype code, including codes whose set is
                // empty.
                var groupPosSetBySubtypeSize = subtypeCodes.Length;

                primaryKey = edgeNotJunction ? PropKeyEdgeGroupSubtypeCount : PropKeyJunctionGroupSubtypeCount;
                od.Add(primaryKey, groupPosSetBySubtypeSize);

                for (int ndx = 0; ndx < groupPosSetBySubtypeSize; ++ndx)
                {
                    var ndxAsString = ndx.ToString(CultureInfo.InvariantCulture);
                    
                    bifurcatedKey = edgeNotJunction ? PropKeyEdgeGroupSubtypeCodeBase : PropKeyJunctionGroupSubtypeCodeBase;
                    primaryKey = string.Empty;
                    if (!string.IsNullOrWhiteSpace(bifurcatedKey)) 
                    {
                        primaryKey = bifurcatedKey + ndxAsString; 
                    }
                    
                    var subtypeCode = subtypeCodes[ndx];
                    od.Add(primaryKey, subtypeCode);

                    var groupPosSetBySubtype = groupConnectivitySourceSchema.ArrayOfGroupPosSetBySubtypeIndex[ndx];
                    var groupPosSetBySubtypeSize2 = Math.Min(groupPosSetBySubtype.Count, GroupConnectivityNetworkSource.GroupPosSystemUpperBound);

                    if (edgeNotJunction)
                    {
                        primaryKey = PropKeyGroupPosBase + ndxAsString;
                        // Uses the same smallest-position rule as the class level. An empty set
                        // writes the lower bound, which the reader adds back as a position
                        // whenever that bound is positive.
                        var posAsInt = Math.Max((groupPosSetBySubtypeSize2 > 0) ? groupPosSetBySubtype.Min() : 0, GroupConnectivityNetworkSource.GroupPosSystemLowerBound);
                        od.Add(primaryKey, posAsInt);
                    }
                    else
                    {
                        // "Subtype" plus the index prefixes both the count key and each position
                        // key for this junction subtype.
                        var subtypeKey = PropKeyPartSubtype + ndxAsString;
                        var posRangeKey = subtypeKey + PropKeyPartPluralGroup + PropKeyPartCount;
                        od.Add(posRangeKey, groupPosSetBySubtypeSize2);

                        var gnPoses = groupPosSetBySubtype.ToList();
                        gnPoses.Sort();
                        var gnPosArray = gnPoses.ToArray();
                        if (groupPosSetBySubtypeSize2 > 0)
                        {
                            for (int pos = 0; pos < groupPosSetBySubtypeSize2; ++pos)
                            {
                                var posAsString = pos.ToString(CultureInfo.InvariantCulture);
                                primaryKey = subtypeKey + PropKeyGroupPosBase + posAsString;
                                od.Add(primaryKey, gnPosArray[pos]);
                            }
                        }
                    }
                }
            }
            
            // Entries keep insertion order. Keys that are null, blank or not strings are filtered
            // out.
            var psResult = new PropertySet()
            {
                PropertyArray =
                (
                    from DictionaryEntry de in od
                    select new PropertySetProperty()
                    {
                        Key = de.Key as string,
                        Value = de.Value
                    }
                    into psp
                    where (!string.IsNullOrWhiteSpace(psp.Key))
                    select psp
                ).ToArray() 
            };

            return psResult;
        }

        /// <summary>
        /// Collects the view models whose source name matches case-insensitively. The first
        /// non-subtype one supplies the class-level values, and the active subtype ones supply
        /// per-subtype values. Results are written into the class-level view model's package
        /// schema, and the method returns unchanged for a blank name, a null list, no match or no
        /// class-level view model.
        /// </summary>
        static private void SynchronizeAssociatedGroupConnectivitySourceSchema(
            string networkSourceName,
            IEnumerable<GroupConnectivityNetworkSourceViewModel> groupConnectivitySources
        )
        {
            if (string.IsNullOrWhiteSpace(networkSourceName)) { return; }
            if (groupConnectivitySources == null) { return; }

            var scopedGroupConnectivitySources = (from gcs in groupConnectivitySources where (gcs.NetworkSourceName.Equals(networkSourceName, StringComparison.OrdinalIgnoreCase)) select gcs).ToArray();
            if (!(scopedGroupConnectivitySources.Any())) { return; }

            var nonSubtypesGroupConnectivitySource = (from gcs in scopedGroupConnectivitySources where (!(gcs.IsSubtype)) select gcs).FirstOrDefault();
            if (nonSubtypesGroupConnectivitySource == null) { return; }
            var p_ndsCatalogedSourceSchemaItemStruct = nonSubtypesGroupConnectivitySource.DataSourceSchemaItemStruct;

            var subtypesGroupConnectivitySources = (from gcs in scopedGroupConnectivitySources where ((gcs.IsSubtype) && (gcs.IsActive)) select gcs).ToArray();

            var p_policyDefault = nonSubtypesGroupConnectivitySource.PolicyEnumValue;
            // Duplicate positions collapse when the flags are put into a HashSet.
            var t = ViewModelOfBoolValue.ViewModelsToPosArray(nonSubtypesGroupConnectivitySource.GroupPosFlags.ToArray());
            var p_defaultGroupPosSet = new HashSet<int>(t);

            // Inactive subtype view models are ignored. Subtypes count as used only when at least
            // one active subtype view model exists.
            var usesSubtypes = subtypesGroupConnectivitySources.Any();

            // With 3 schema codes and 2 active view models the arrays get 3 slots. Every
            // SubtypeIndex must be below this size.
            var subtypeCount = Math.Max(subtypesGroupConnectivitySources.Length, p_ndsCatalogedSourceSchemaItemStruct.SubtypeCodes?.Length ?? 0);
            // The arrays are sized by the full subtype count and indexed by SubtypeIndex. A slot
            // with no active view model keeps the class policy and an empty set.
            var p_arrayOfPolicyEnumValueBySubtypeIndex = Enumerable.Repeat((short)p_policyDefault, subtypeCount).ToArray();
            var p_arrayOfGroupPosSetBySubtypeIndex = ArrayUtility.CreateInitializedArray<HashSet<int>>(subtypeCount);
            if (usesSubtypes)
            {
                foreach (var subtypesGroupConnectivitySource in subtypesGroupConnectivitySources)
                {
                    var subtypeIndex = subtypesGroupConnectivitySource.SubtypeIndex;

                    var subtypePolicy = subtypesGroupConnectivitySource.PolicyEnumValue;
                    // If two view models share a SubtypeIndex, the later one overwrites the
                    // earlier.
                    p_arrayOfPolicyEnumValueBySubtypeIndex[subtypeIndex] = subtypePolicy;

                    var u = ViewModelOfBoolValue.ViewModelsToPosArray(subtypesGroupConnectivitySource.GroupPosFlags.ToArray());
                    var groupPosSet = new HashSet<int>(u);
                    p_arrayOfGroupPosSetBySubtypeIndex[subtypeIndex] = groupPosSet;
                }
            }
            else
            {
                // Without active subtypes, both arrays become null rather than empty.
                p_arrayOfPolicyEnumValueBySubtypeIndex = null;
                p_arrayOfGroupPosSetBySubtypeIndex = null;
            }

            // The schema object is changed in place, so anything holding the same package sees the
            // new values.
            var p_groupConnectivitySourceSchema = nonSubtypesGroupConnectivitySource.DataSourceSchemaPackageModel.GroupConnectivitySourceSchema;
            p_groupConnectivitySourceSchema.PolicyDefaultEnumValue = p_policyDefault;
            p_groupConnectivitySourceSchema.DefaultGroupPosSet = p_defaultGroupPosSet;
            p_groupConnectivitySourceSchema.UsesSubtypes = usesSubtypes;
            p_groupConnectivitySourceSchema.ArrayOfPolicyEnumValueBySubtypeIndex = p_arrayOfPolicyEnumValueBySubtypeIndex;
            p_groupConnectivitySourceSchema.ArrayOfGroupPosSetBySubtypeIndex = p_arrayOfGroupPosSetBySubtypeIndex;
        }

        /// <summary>
        /// Returns the Connectivity property set of an edge or junction feature source, and null
        /// for any other kind of source.
        /// </summary>
        static private PropertySet GetGroupConnectivityPropertySet(ArcGIS.Core.Internal.CIM.NetworkSource networkSourceModel)
        {
            PropertySet result = null;
            
            switch (networkSourceModel)
            {
                case EdgeFeatureSource ed: { result = ed.Connectivity; break; }
                case JunctionFeatureSource j: { result = j.Connectivity; break; }
                default: { result = null; break; }
            }

            return result;
        }

        /// <summary>
        /// Leaves the model unchanged when the property set is null or the source is neither an
        /// edge nor a junction feature source.
        /// </summary>
        static private void SetGroupConnectivityPropertySet(NetworkSource networkSourceModel, PropertySet psGroupConnectivity)
        {
            if (psGroupConnectivity == null) { return; }

            switch (networkSourceModel)
            {
                case EdgeFeatureSource ed: { ed.Connectivity = psGroupConnectivity; break; }
                case JunctionFeatureSource j: { j.Connectivity = psGroupConnectivity; break; }
                default: { break; }
            }
        }
    }
}
