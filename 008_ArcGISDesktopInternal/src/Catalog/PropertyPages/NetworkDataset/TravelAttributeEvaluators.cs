/*
 * Builds a read-only catalog of evaluator assignment categories and a base class for travel
 * attribute evaluators. The catalog holds ten fixed entries (an empty-GUID entry, the RefDefault
 * and RefAlong reference entries, and one per supported evaluator type), followed by one entry per
 * unsupported evaluator GUID known to the schema properties. Find looks entries up by reference
 * type or by GUID, and makes a fresh descriptor for a non-empty GUID that is not in the catalog.
 * EvaluatorBase pairs an evaluator GUID with a string-keyed data dictionary. Factory maps the GUID
 * to a concrete subclass and then hands it the dictionary through InitializeFromData; typed
 * getters read that dictionary with fallbacks, and EvaluatorDataPropertySet converts it back for
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Ref: enum EvaluatorRefType
    /// </summary>
    public static class EvaluatorAssignmentCategoryDescriptorFactory
    {
        /// <summary>
        /// Runs once, before the first use of the class. The order built here is the enumeration
        /// order of CategoryDescriptors, and InternalFind returns the first match, so an earlier
        /// entry wins over a later one that compares equal.
        /// </summary>
        static EvaluatorAssignmentCategoryDescriptorFactory()
        {
            EvaluatorAssignmentCategoryDescriptor[] instanceCategoryDescriptors =
            {
                new EvaluatorAssignmentCategoryDescriptor(System.Guid.Empty),
                new EvaluatorAssignmentCategoryDescriptor(EvaluatorRefType.RefDefault),
                new EvaluatorAssignmentCategoryDescriptor(EvaluatorRefType.RefAlong),
                new EvaluatorAssignmentCategoryDescriptor(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.Constant)),
                new EvaluatorAssignmentCategoryDescriptor(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.Transit)),
                new EvaluatorAssignmentCategoryDescriptor(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.Traffic)),
                new EvaluatorAssignmentCategoryDescriptor(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.TurnCategoryPenalty)),
                new EvaluatorAssignmentCategoryDescriptor(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.Function)),
                new EvaluatorAssignmentCategoryDescriptor(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.FieldScript)),
                new EvaluatorAssignmentCategoryDescriptor(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.ElementScript))
            };

            //
            // Place all unsupported evaluators into individual categories
            var unsupportedEvalGuidValues = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps.EvaluatorGuidValueSet
                .Where((g) => { return NetworkDatasetSchemaProps.IsUnsupportedEvaluatorGuidValue(g); });

            // Select is lazy, so these descriptors are only created when AddRange enumerates them
            // below. Because that happens once, a GUID added to the set after this point gets no
            // catalog entry here, although Find can still build a descriptor for it on demand.
            var unsupportedInstanceCategoryDescriptors =
                unsupportedEvalGuidValues.Select((g) => { return new EvaluatorAssignmentCategoryDescriptor(g); });

            //
            // Build & expose catalog
            //
            var combinedInstanceCategoryDescriptors = new List<EvaluatorAssignmentCategoryDescriptor>(instanceCategoryDescriptors);
            combinedInstanceCategoryDescriptors.AddRange(unsupportedInstanceCategoryDescriptors);

            // The list is wrapped rather than exposed directly, so a caller cannot cast the
            // IEnumerable back to a List and change the catalog.
            CategoryDescriptors = new System.Collections.ObjectModel.ReadOnlyCollection<EvaluatorAssignmentCategoryDescriptor>(combinedInstanceCategoryDescriptors);
        }

        /// <summary>
        /// Assigned only by the static constructor.
        /// </summary>
        public static IEnumerable<EvaluatorAssignmentCategoryDescriptor> CategoryDescriptors { get; }

        /// <summary>
        /// Passes an empty GUID, so only a descriptor with this reference type and an empty GUID
        /// matches. If nothing matches, the result is null, because the fallback in InternalFind
        /// needs a non-empty GUID.
        /// </summary>
        public static EvaluatorAssignmentCategoryDescriptor Find(EvaluatorRefType referenceType)
        {
            return InternalFind(referenceType, System.Guid.Empty);
        }
        /// <summary>
        /// Searches with RefNone so that the GUID takes part in the match. An unknown non-empty
        /// GUID gets a new descriptor that is not added to the catalog, so repeated calls with that
        /// GUID return different instances.
        /// </summary>
        public static EvaluatorAssignmentCategoryDescriptor Find(System.Guid evaluatorGuidValue)
        {
            return InternalFind(EvaluatorRefType.RefNone, evaluatorGuidValue);
        }

        /// <summary>
        /// With any reference type other than RefNone, the GUID argument is ignored and forced to
        /// empty, so a reference-type lookup never matches on GUID. Example: Find(someUnlistedGuid)
        /// finds no match and returns new descriptor(RefNone, someUnlistedGuid), while
        /// Find(RefAlong) returns the RefAlong catalog entry.
        /// </summary>
        private static EvaluatorAssignmentCategoryDescriptor InternalFind(EvaluatorRefType referenceType, System.Guid evaluatorGuidValue)
        {
            foreach (var cd in CategoryDescriptors)
            {
                if (referenceType != EvaluatorRefType.RefNone)
                {
                    evaluatorGuidValue = System.Guid.Empty;
                }

                if ((cd.ReferenceType == referenceType) && (cd.EvaluatorGuidValue == evaluatorGuidValue))
                {
                    return cd;
                }
            }

            // Only a non-empty GUID produces a synthesized descriptor; an empty GUID, which
            // includes every reference-type lookup that failed, yields null.
            if (evaluatorGuidValue != System.Guid.Empty)
            {
                return new EvaluatorAssignmentCategoryDescriptor(referenceType, evaluatorGuidValue);
            }

            return null;
        }

    }


    /// <summary>
    /// GuidValue is fixed at construction, but the data dictionary can be replaced or mutated
    /// afterwards.
    /// </summary>
    public abstract class EvaluatorBase
    {
        protected EvaluatorBase(System.Guid evaluatorGuidValue)
        {
            GuidValue = evaluatorGuidValue;
        }

        /// <summary>
        /// The null and same-reference checks come before any evaluator is built: both null gives
        /// true, exactly one null gives false, and the same instance gives true. Otherwise both
        /// dictionaries are wrapped in evaluators of the same GUID, and the comparison is left to
        /// that subclass's IsEquivalent.
        /// </summary>
        public static bool AreEquivalent(System.Guid evaluatorGuidValue, esriNetworkAttributeDataType dataType, Dictionary<string, object> data1, Dictionary<string, object> data2)
        {
            if ((data1 == null) && (data2 == null))
            {
                return true;
            }
            else if ((data1 == null) || (data2 == null))
            {
                return false;
            }
            else if (data1 == data2)
            {
                return true;
            }

            var e1 = Factory(evaluatorGuidValue, data1);
            var e2 = Factory(evaluatorGuidValue, data2);

            return e1.IsEquivalent(dataType, e2);
        }

        /// <summary>
        /// The base comparison looks only at the GUIDs and ignores dataType and the data; it
        /// returns false when other is null. Subclasses can override it to compare their data as
        /// well.
        /// </summary>
        public virtual bool IsEquivalent(esriNetworkAttributeDataType dataType, EvaluatorBase other)
        {
            var otherGuidVal = other?.GuidValue;
            var thisGuidVal = this.GuidValue;
            if (!otherGuidVal.HasValue)
            {
                return false;
            }
            else
            {
                // Other supports GuidValue, need values to match either as Supported or Unsupported.
                return (otherGuidVal.Value == thisGuidVal);
            }
        }

        /// <summary>
        /// A hook that does nothing in the base class; subclasses can override it to adjust their
        /// data for the attribute data type.
        /// </summary>
        public virtual void NormalizeData(esriNetworkAttributeDataType dataType)
        {
        }

        public System.Guid GuidValue { get; }
        /// <summary>
        /// Supported GUIDs map to their own type through the lookup table, any other non-empty GUID
        /// is Unsupported, and Guid.Empty is None.
        /// </summary>
        public EvaluatorType EvaluatorType
        {
            get
            {
                if (NetworkDatasetSchemaProps.IsSupportedEvaluatorGuidValue(GuidValue))
                {
                    return NetworkDatasetSchemaProps.SupportedEvaluatorGuidValuesToTypeEnums[GuidValue];
                }
                else if (!(GuidValue == System.Guid.Empty))
                {
                    return EvaluatorType.Unsupported;
                }
                else
                {
                    return EvaluatorType.None;
                }
            }
        }

        /// <summary>
        /// Holds whatever reference InitializeFromData or ResetData assigned, so changes made
        /// through SetDataValue are seen by every other holder of the same dictionary.
        /// </summary>
        internal Dictionary<string, object> EvaluatorDataDictionary { get; set; }
        /// <summary>
        /// Builds a new PropertySet on each get, copying the current key/value pairs in the
        /// dictionary's enumeration order. A null dictionary yields the default PropertySet
        /// instead.
        /// </summary>
        internal PropertySet EvaluatorDataPropertySet
        {
            get
            {
                if (EvaluatorDataDictionary != null)
                {
                    var propertyArray = EvaluatorDataDictionary.Select((kvp) => { return new PropertySetProperty() { Key = kvp.Key, Value = kvp.Value, }; }).ToArray();
                    return new PropertySet() { PropertyArray = propertyArray };
                }
                else
                {
                    return PropertySetExtensions.QueryDefault();
                }
            }
        }

        /// <summary>
        /// The system default is always the Constant evaluator. The "B" format writes the GUID in
        /// braces, the same form InternalDisplayName uses.
        /// </summary>
        internal static void CreateSystemDefaultData(AuxiliaryNetworkAttributesSchemaProps schemaPropsBase, TravelAttributeItemType itemType, esriNetworkElementType elementType, esriNetworkAttributeDataType dataType, out string evaluatorGuidString, out Dictionary<string, object> evaluatorData)
        {
            evaluatorGuidString = NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.Constant).ToString("B");
            evaluatorData = ConstantEvaluator.CreateDefaultData(schemaPropsBase, itemType, elementType, dataType);
        }

        /// <summary>
        /// None, Unsupported and unlisted types get an empty dictionary with no Version key. Both
        /// script types share the ScriptEvaluatorBase defaults.
        /// </summary>
        internal static Dictionary<string, object> CreateDefaultData(AuxiliaryNetworkAttributesSchemaProps schemaPropsBase, TravelAttributeItemType itemType, esriNetworkElementType elementType, esriNetworkAttributeDataType dataType, EvaluatorType evaluatorType)
        {
            switch (evaluatorType)
            {
                case EvaluatorType.None:
                default:
                    return new Dictionary<string, object>();

                case EvaluatorType.Unsupported:
                    return new Dictionary<string, object>();

                case EvaluatorType.Constant:
                    return ConstantEvaluator.CreateDefaultData(schemaPropsBase, itemType, elementType, dataType);

                case EvaluatorType.Function:
                    return FunctionEvaluator.CreateDefaultData(dataType);

                case EvaluatorType.FieldScript:
                    return ScriptEvaluatorBase.CreateDefaultData(dataType);

                case EvaluatorType.ElementScript:
                    return ScriptEvaluatorBase.CreateDefaultData(dataType);

                case EvaluatorType.TurnCategoryPenalty:
                    return TurnCategoryPenaltyEvaluator.CreateDefaultData(dataType);

                case EvaluatorType.Traffic:
                    return TrafficEvaluator.CreateDefaultData(dataType);

                case EvaluatorType.Transit:
                    return TransitEvaluator.CreateDefaultData(dataType);

            }
        }

        /// <summary>
        /// Only Function and ElementScript report RunTime, and only FieldScript reports BuildTime;
        /// every other type, including unlisted values, reports None.
        /// </summary>
        internal static QueryValueUsagesEnumFlag GetQueryValueUsageEnumValue(EvaluatorType evaluatorType)
        {
            switch (evaluatorType)
            {
                case EvaluatorType.None:
                default:
                    return QueryValueUsagesEnumFlag.None;

                case EvaluatorType.Unsupported:
                    return QueryValueUsagesEnumFlag.None;

                case EvaluatorType.Constant:
                    return QueryValueUsagesEnumFlag.None;
                    
                case EvaluatorType.Function:
                    return QueryValueUsagesEnumFlag.RunTime;

                case EvaluatorType.FieldScript:
                    return QueryValueUsagesEnumFlag.BuildTime;

                case EvaluatorType.ElementScript:
                    return QueryValueUsagesEnumFlag.RunTime;

                case EvaluatorType.TurnCategoryPenalty:
                    return QueryValueUsagesEnumFlag.None;

                case EvaluatorType.Traffic:
                    return QueryValueUsagesEnumFlag.None;

                case EvaluatorType.Transit:
                    return QueryValueUsagesEnumFlag.None;
            }
        }

        /// <summary>
        /// A supported GUID takes its name from the schema map, and an unsupported GUID gets
        /// "Unsupported ({guid})". Any other GUID, such as Guid.Empty, gets an empty string.
        /// </summary>
        internal string InternalDisplayName
        {
            get 
            {
                var disposition = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps.SupportedEvaluatorTypeGuidValuesToInternalDisplayNames;

                var displayName = string.Empty;
                if (disposition.TryGetValue(this.GuidValue, out var name))
                {
                    displayName = name;
                }
                else if (NetworkDatasetSchemaProps.IsUnsupportedEvaluatorGuidValue(this.GuidValue))
                {
                    displayName = $"Unsupported ({this.GuidValue:B})";
                }
                return displayName;
            }
        }

        /// <summary>
        /// The value is stored boxed as Int16, so reading it back through GetDataTValue needs T =
        /// Int16, and GetNumericDataValue needs N = Int16.
        /// </summary>
        internal static Dictionary<string, object> CreateCommonData(Int16 version)
        {
            return new Dictionary<string, object>()
            {
                { "Version", version },
            };
        }

        /// <summary>
        /// Each subclass supplies the version stamped into its data by ResetData.
        /// </summary>
        protected abstract Int16 CurrentVersion { get; }

        /// <summary>
        /// Replaces the dictionary rather than clearing it, so the old dictionary and any other
        /// holders of it keep their previous contents. The new dictionary holds only the Version
        /// key; dataType is unused at this level.
        /// </summary>
        public virtual void ResetData(esriNetworkAttributeDataType dataType)
        {
            this.EvaluatorDataDictionary = EvaluatorBase.CreateCommonData(CurrentVersion);
        }

        /// <summary>
        /// With ignoreNoData set, a null, empty or whitespace key is silently skipped. With it
        /// cleared, a null key reaches the Dictionary indexer, which throws ArgumentNullException.
        /// When no dictionary is set, nothing is stored.
        /// </summary>
        internal void SetDataValue(string key, object value, bool ignoreNoData = true)
        {
            if (ignoreNoData && string.IsNullOrWhiteSpace(key))
            {
                return;
            }

            var dataDict = EvaluatorDataDictionary;
            if (dataDict != null)
            {
                dataDict[key] = value;
            }
        }

        /// <summary>
        /// Returns defaultValue for a blank key, a null dictionary or a missing key. A value that
        /// is present is cast directly, so a mismatched type throws InvalidCastException; for
        /// example, a boxed Int32 read with T = Int16 throws, because unboxing needs the exact
        /// type.
        /// </summary>
        internal static T GetDataTValue<T>(Dictionary<string, object> dataDictionary, string key, T defaultValue = default)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                return defaultValue;
            }

            if (dataDictionary == null)
            {
                return defaultValue;
            }

            if (!dataDictionary.TryGetValue(key, out var dataValue))
            {
                return defaultValue;
            }

            return (T)dataValue;
        }

        internal T GetDataTValue<T>(string key, T defaultValue = default)
        {
            return GetDataTValue<T>(EvaluatorDataDictionary, key, defaultValue);
        }

        /// <summary>
        /// With T = object the cast cannot fail, and a missing key or missing dictionary gives
        /// null.
        /// </summary>
        internal static object GetDataValue(Dictionary<string, object> dataDictionary, string key)
        {
            return GetDataTValue<object>(dataDictionary, key);
        }

        internal object GetDataValue(string key)
        {
            return GetDataTValue<object>(EvaluatorDataDictionary, key);
        }

        /// <summary>
        /// Uses a type pattern instead of a cast, so a stored value of another type leaves
        /// defaultValue in place rather than throwing. Example: with 5 stored as Int32,
        /// GetNumericDataValue&lt;double&gt;(dict, key, 1.0) returns 1.0.
        /// </summary>
        internal static N GetNumericDataValue<N>(Dictionary<string, object> dataDictionary, string key, N defaultValue)
        {
            var d = GetDataValue(dataDictionary, key);

            var result = defaultValue;

            try
            {
                if (d is N n)
                {
                    result = (N)n;
                }
            }
            catch (Exception ex)
            {
                result = defaultValue;
                ExceptionLogger.Log(ex);
            }

            return result;
        }

        internal N GetNumericDataValue<N>(string key, N defaultValue)
        {
            return GetNumericDataValue<N>(EvaluatorDataDictionary, key, defaultValue);
        }

        /// <summary>
        /// A missing value gives an empty string, never null; a non-string value is converted with
        /// ToString, so a boxed Int16 of 3 becomes "3".
        /// </summary>
        internal static string GetStringDataValue(Dictionary<string, object> dataDictionary, string key)
        {
            var d = GetDataValue(dataDictionary, key);

            var result = string.Empty;

            if (d is string)
            {
                result = d as string;
            }
            else if (d != null)
            {
                result = d.ToString();
            }

            return result;
        }

        internal string GetStringDataValue(string key)
        {
            return GetStringDataValue(EvaluatorDataDictionary, key);
        }

        /// <summary>
        /// Passing the current dictionary again does nothing. Any other value, including null,
        /// replaces the reference without copying it.
        /// </summary>
        public virtual void InitializeFromData(Dictionary<string, object> data)
        {
            if (data == EvaluatorDataDictionary)
            {
                return;
            }

            this.EvaluatorDataDictionary = data;
        }

        /// <summary>
        /// Blank XML produces an evaluator with an empty dictionary, a deserialization exception
        /// returns null, and a null deserialization result falls back to the default PropertySet.
        /// ToDictionary runs outside the try block, so a duplicate or null key throws to the
        /// caller.
        /// </summary>
        internal static EvaluatorBase Factory(System.Guid evaluatorGuidValue, string xmlData)
        {
            PropertySet propertySet = null;

            try
            {
                if (!string.IsNullOrWhiteSpace(xmlData))
                {
                    propertySet = XmlUtil.DeserializeXMLEx<PropertySet>(xmlData, false) ?? PropertySetExtensions.QueryDefault();
                }
            }
            catch
            {
                return null;
            }

            var propertySetMembers = propertySet?.PropertyArray ?? Array.Empty<PropertySetProperty>();

            var dataDictionary = propertySetMembers.ToDictionary((ps) => { return ps.Key; }, (ps) => { return ps.Value; });

            return Factory(evaluatorGuidValue, dataDictionary);
        }

        /// <summary>
        /// A missing or empty "Language" entry falls back to the implicit language only when asked
        /// to, and otherwise gives null. A name whose converted enum value is not defined also
        /// gives null.
        /// </summary>
        internal static ScriptingLanguageType? QueryScriptingLanguageType(Dictionary<string, object> dataDictionary, bool fallbackToImplicitLanguage)
        {
            var scriptingLanguageSerializeName = GetStringDataValue(dataDictionary, "Language");

            if (string.IsNullOrEmpty(scriptingLanguageSerializeName))
            {
                if (fallbackToImplicitLanguage)
                {
                    var implicitScriptingLanguageType = ScriptEvaluatorBase.ScriptingLanguageSerializeNameToType(ScriptEvaluatorBase.ImplicitLanguage);
                    return Enum.IsDefined(implicitScriptingLanguageType) ? implicitScriptingLanguageType : (ScriptingLanguageType?)null;
                }
                else
                {
                    return (ScriptingLanguageType?)null;
                }
            }

            var scriptingLanguageType = ScriptEvaluatorBase.ScriptingLanguageSerializeNameToType(scriptingLanguageSerializeName);
            return Enum.IsDefined(scriptingLanguageType) ? scriptingLanguageType : (ScriptingLanguageType?)null;
        }

        /// <summary>
        /// A supported GUID whose type has no case in the switch leaves result null, and the
        /// null-conditional call then skips initialization and null is returned.
        /// </summary>
        internal static EvaluatorBase Factory(System.Guid evaluatorGuidValue, Dictionary<string, object> data)
        {
            EvaluatorBase result = null;

            if (NetworkDatasetSchemaProps.IsSupportedEvaluatorGuidValue(evaluatorGuidValue))
            {
                switch (NetworkDatasetSchemaProps.SupportedEvaluatorGuidValuesToTypeEnums[evaluatorGuidValue]) 
                {
                    case EvaluatorType.Constant:
                        result = new ConstantEvaluator();
                        break;
                    case EvaluatorType.Function:
                        result = new FunctionEvaluator();
                        break;
                    case EvaluatorType.FieldScript:
                        result = new FieldScriptEvaluator();
                        break;
                    case EvaluatorType.ElementScript:
                        result = new ElementScriptEvaluator();
                        break;
                    case EvaluatorType.TurnCategoryPenalty:
                        result = new TurnCategoryPenaltyEvaluator();
                        break;
                    case EvaluatorType.Traffic:
                        result = new TrafficEvaluator();
                        break;
                    case EvaluatorType.Transit:
                        result = new TransitEvaluator();
                        break;
                }
            }
            else if (evaluatorGuidValue == System.Guid.Empty)
            {
                result = new NoneEvaluator();
            }
            else
            {
                result = new UnsupportedEvaluator(evaluatorGuidValue);
            }

            // The dictionary is handed over by reference, so the evaluator and the caller share
            // one instance afterwards.
            result?.InitializeFromData(data);

            return result;
        }
        /// <summary>
        /// The getter returns null when the entry is missing or not a string. The setter ignores
        /// blank values, so it cannot clear or blank out an existing language.
        /// </summary>
        public string Language { get { return this.GetDataValue("Language") as string; } set { if (!string.IsNullOrWhiteSpace(value)) { SetDataValue("Language", value); } } } 
    }
}
