/*
 * Models the settings of four kinds of network evaluator on top of NetworkEvaluatorBase: script
 * evaluators (field and element), a turn category penalty evaluator and a traffic evaluator. Each
 * class reports a version, and its ResetData calls the base reset first and then appends its own
 * default keys to the evaluator property set. Script and turn category evaluators compare settings
 * through IsEquivalent overrides that first defer to the base check and then compare their own
 * values. The turn category evaluator also converts between XmlNode arrays held in its data
 * dictionary and NetworkGlobalTurnDelayCategory objects, with a node layout that its reading and
 * writing methods both depend on.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Shared base for script evaluators; its Expression and PreLogic properties read and write
    /// data keys of those names, and it compares them together with Language.
    /// </summary>
    public abstract class ScriptNetworkEvaluatorBase : NetworkEvaluatorBase
    {
        protected ScriptNetworkEvaluatorBase(EvaluatorType evaluatorType)
            : base(evaluatorType)
        {
        }

        /// <summary>
        /// Version 2 for script evaluators; CurrentVersion and CreateDefaultData both use it, so
        /// changing it changes both.
        /// </summary>
        internal static short DefaultVersion
        {
            get
            {
                return 2;
            }
        }

        protected override short CurrentVersion
        {
            get
            {
                return DefaultVersion;
            }
        }
        /// <summary>
        /// Builds the common data for a new script evaluator, stamped with DefaultVersion.
        /// </summary>
        internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType)
        {
            return CreateCommonData(DefaultVersion);
        }

        /// <summary>
        /// Runs the base check first, so a base mismatch returns false before any script value is
        /// read; a reference to the same instance then short-circuits to true.
        /// </summary>
        public override bool IsEquivalent(esriNetworkAttributeDataType dataType, NetworkEvaluatorBase other)
        {
            if (!base.IsEquivalent(dataType, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            ScriptNetworkEvaluatorBase otherAsType = other as ScriptNetworkEvaluatorBase;
            if (otherAsType == null)
            {
                return false;
            }

            string thisLanguage = Language;
            string otherLanguage = otherAsType.Language;
            // A null, empty or whitespace-only language on both sides counts as a match, for
            // example null against "  ". A blank value against a non-blank one stays false. Two
            // non-blank values must match ordinally, so "Python" and "python" differ.
            bool isLanguageEquivalent = false;
            if (string.IsNullOrWhiteSpace(thisLanguage) && string.IsNullOrWhiteSpace(otherLanguage))
            {
                isLanguageEquivalent = true;
            }
            else if (string.IsNullOrWhiteSpace(thisLanguage) == string.IsNullOrWhiteSpace(otherLanguage))
            {
                isLanguageEquivalent = string.CompareOrdinal(thisLanguage, otherLanguage) == 0;
            }

            if (!isLanguageEquivalent)
            {
                return false;
            }

            string thisExpression = Expression;
            string otherExpression = otherAsType.Expression;
            // Same three-way rule as for the language: both blank matches, one blank fails,
            // otherwise an ordinal, case-sensitive comparison.
            bool isExpressionEquivalent = false;
            if (string.IsNullOrWhiteSpace(thisExpression) && string.IsNullOrWhiteSpace(otherExpression))
            {
                isExpressionEquivalent = true;
            }
            else if (string.IsNullOrWhiteSpace(thisExpression) == string.IsNullOrWhiteSpace(otherExpression))
            {
                isExpressionEquivalent = string.CompareOrdinal(thisExpression, otherExpression) == 0;
            }

            if (!isExpressionEquivalent)
            {
                return false;
            }

            string thisPreLogic = PreLogic;
            string otherPreLogic = otherAsType.PreLogic;
            // PreLogic follows the same rule, so whitespace-only logic is treated like no logic at
            // all.
            bool isPreLogicEquivalent = false;
            if (string.IsNullOrWhiteSpace(thisPreLogic) && string.IsNullOrWhiteSpace(otherPreLogic))
            {
                isPreLogicEquivalent = true;
            }
            else if (string.IsNullOrWhiteSpace(thisPreLogic) == string.IsNullOrWhiteSpace(otherPreLogic))
            {
                isPreLogicEquivalent = string.CompareOrdinal(thisPreLogic, otherPreLogic) == 0;
            }

            if (!isPreLogicEquivalent)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces null or whitespace-only Expression and PreLogic values with empty strings, so
        /// stored blanks share one form; IsEquivalent already treats all blank forms alike.
        /// </summary>
        public override void NormalizeData(esriNetworkAttributeDataType dataType)
        {
            if (string.IsNullOrWhiteSpace(Expression))
            {
                SetDataValue("Expression", string.Empty, false);
            }

            if (string.IsNullOrWhiteSpace(PreLogic))
            {
                SetDataValue("PreLogic", string.Empty, false);
            }
        }

        /// <summary>
        /// Keeps whatever entries the base reset left in the property array and appends the script
        /// keys after them, with Language set to "Python", the same value as DefaultLanguage.
        /// </summary>
        public override void ResetData(esriNetworkAttributeDataType dataType)
        {
            base.ResetData(dataType);

            // Copies the existing entries first, because assigning PropertyArray below replaces
            // the whole array.
            List<PropertySetProperty> properties = new List<PropertySetProperty>();

            if (EvaluatorDataPropertySet.PropertyArray != null && EvaluatorDataPropertySet.PropertyArray.Any())
            {
                properties.AddRange(EvaluatorDataPropertySet.PropertyArray);
            }

            PropertySetProperty[] scriptProperties = new PropertySetProperty[]
            {
                new PropertySetProperty() { Key = "Expression", Value = string.Empty },
                new PropertySetProperty() { Key = "PreLogic", Value = string.Empty },
                new PropertySetProperty() { Key = "Language", Value = "Python" }
            };

            if (scriptProperties.Any())
            {
                properties.AddRange(scriptProperties);

                EvaluatorDataPropertySet.PropertyArray = properties.ToArray();
            }
        }

        public override void ApplyToData(Dictionary<string, object> data)
        {
        }

        /// <summary>
        /// The as-cast yields null when the stored value is missing or is not a string, so callers
        /// must allow for null.
        /// </summary>
        public string Expression
        {
            get
            {
                return GetDataValue("Expression") as string;
            }
            set
            {
                SetDataValue("Expression", value, true);
            }
        }

        public string PreLogic
        {
            get
            {
                return GetDataValue("PreLogic") as string;
            }
            set
            {
                SetDataValue("PreLogic", value, true);
            }
        }

        public static string DefaultLanguage
        {
            get
            {
                return "Python";
            }
        }

        /// <summary>
        /// Returned as a fixed "VBScript" value, separate from the "Python" default.
        /// </summary>
        public static string ImplicitLanguage
        {
            get
            {
                return "VBScript";
            }
        }
    }

    /// <summary>
    /// Script evaluator created with EvaluatorType.FieldScript; the constructor is internal, so
    /// only this assembly can create one.
    /// </summary>
    public class FieldScriptNetworkEvaluator : ScriptNetworkEvaluatorBase
    {
        internal FieldScriptNetworkEvaluator()
            : base(EvaluatorType.FieldScript)
        {
        }
    }

    /// <summary>
    /// Script evaluator created with EvaluatorType.ElementScript; it differs from the field version
    /// only in the type passed to the base.
    /// </summary>
    public class ElementScriptNetworkEvaluator : ScriptNetworkEvaluatorBase
    {
        internal ElementScriptNetworkEvaluator()
            : base(EvaluatorType.ElementScript)
        {
        }
    }

    /// <summary>
    /// Holds global turn delay settings: default seconds, two deflection angle limits, optional
    /// custom road category ranges, and a list of turn delay categories stored as XmlNodes.
    /// </summary>
    public class TurnCategoryPenaltyNetworkEvaluator : NetworkEvaluatorBase
    {
        internal TurnCategoryPenaltyNetworkEvaluator()
            : base(EvaluatorType.TurnCategoryPenalty)
        {
        }

        internal static short DefaultVersion
        {
            get
            {
                return 1;
            }
        }

        protected override short CurrentVersion
        {
            get
            {
                return DefaultVersion;
            }
        }

        internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType)
        {
            return CreateCommonData(DefaultVersion);
        }

        /// <summary>
        /// Compares two categories field by field; two nulls match, a single null does not, and
        /// Seconds is compared exactly with no tolerance.
        /// </summary>
        public static bool IsEquivalent(NetworkGlobalTurnDelayCategory tdc1, NetworkGlobalTurnDelayCategory tdc2)
        {
            if (tdc1 == null && tdc2 == null)
            {
                return true;
            }

            if (tdc1 == null || tdc2 == null)
            {
                return false;
            }

            if (tdc1.AngleCategory != tdc2.AngleCategory)
            {
                return false;
            }

            if (tdc1.FromRoadCategory != tdc2.FromRoadCategory)
            {
                return false;
            }

            if (tdc1.ToRoadCategory != tdc2.ToRoadCategory)
            {
                return false;
            }

            if (tdc1.CrossRoadCategory != tdc2.CrossRoadCategory)
            {
                return false;
            }

            if (tdc1.Seconds != tdc2.Seconds)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the scalar settings first, then the category lists in an order-independent way.
        /// </summary>
        public override bool IsEquivalent(esriNetworkAttributeDataType dataType, NetworkEvaluatorBase other)
        {
            if (!base.IsEquivalent(dataType, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            TurnCategoryPenaltyNetworkEvaluator otherAsType = other as TurnCategoryPenaltyNetworkEvaluator;
            if (otherAsType == null)
            {
                return false;
            }

            if (DefaultSeconds != otherAsType.DefaultSeconds)
            {
                return false;
            }

            if (MaxStraightTurnDeflectionAngle != otherAsType.MaxStraightTurnDeflectionAngle)
            {
                return false;
            }

            if (MaxReverseTurnDeflectionAngle != otherAsType.MaxReverseTurnDeflectionAngle)
            {
                return false;
            }

            if (UseCustomRoadCategoryRanges != otherAsType.UseCustomRoadCategoryRanges)
            {
                return false;
            }

            if (CustomPrimaryRoadCategoryMaxValue != otherAsType.CustomPrimaryRoadCategoryMaxValue)
            {
                return false;
            }

            if (CustomSecondaryRoadCategoryMaxValue != otherAsType.CustomSecondaryRoadCategoryMaxValue)
            {
                return false;
            }

            // Deserializes both XmlNode arrays; if parsing throws, only the categories read before
            // the failure are compared.
            NetworkGlobalTurnDelayCategory[] thisCategoryObjects = CreateTurnDelayCategoryObjects(NetworkGlobalTurnDelayCategories).ToArray();
            NetworkGlobalTurnDelayCategory[] otherCategoryObjects = CreateTurnDelayCategoryObjects(otherAsType.NetworkGlobalTurnDelayCategories).ToArray();

            if (thisCategoryObjects.Length != otherCategoryObjects.Length)
            {
                return false;
            }

            // Both lists are sorted on the same four keys so that lists holding equal categories
            // in a different order still match. LINQ OrderBy is stable, so entries sharing all
            // four keys keep their input order and are paired by that order.
            var orderedThisCategories = thisCategoryObjects.OrderBy(tdc => tdc.AngleCategory).ThenBy(tdc => tdc.FromRoadCategory).ThenBy(tdc => tdc.ToRoadCategory).ThenBy(tdc => tdc.CrossRoadCategory).ToArray();
            var orderedOtherCategories = otherCategoryObjects.OrderBy(tdc => tdc.AngleCategory).ThenBy(tdc => tdc.FromRoadCategory).ThenBy(tdc => tdc.ToRoadCategory).ThenBy(tdc => tdc.CrossRoadCategory).ToArray();

            for (int i = 0; i < orderedThisCategories.Length; ++i)
            {
                if (!IsEquivalent(orderedThisCategories[i], orderedOtherCategories[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Appends only DefaultSeconds, with a value of 0.0, after the entries the base reset left;
        /// the other settings get their defaults in InitializeFromData.
        /// </summary>
        public override void ResetData(esriNetworkAttributeDataType dataType)
        {
            base.ResetData(dataType);

            List<PropertySetProperty> properties = new List<PropertySetProperty>();

            if (EvaluatorDataPropertySet.PropertyArray != null && EvaluatorDataPropertySet.PropertyArray.Any())
            {
                properties.AddRange(EvaluatorDataPropertySet.PropertyArray);
            }

            PropertySetProperty[] scriptProperties = new PropertySetProperty[]
            {
                new PropertySetProperty() { Key = "DefaultSeconds", Value = const_defaultDefaultSeconds }
            };

            if (scriptProperties.Any())
            {
                properties.AddRange(scriptProperties);

                EvaluatorDataPropertySet.PropertyArray = properties.ToArray();
            }
        }

        /// <summary>
        /// If the dictionary is the one already held, it returns at once without filling defaults.
        /// Otherwise it adds each missing key to the caller's dictionary in place and then keeps
        /// that same instance as the evaluator's data.
        /// </summary>
        public override void InitializeFromData(Dictionary<string, object> data)
        {
            if (ReferenceEquals(data, EvaluatorDataDictionary))
            {
                return;
            }

            // A null input becomes a new dictionary, so every key below gets a default.
            if (data == null)
            {
                data = new Dictionary<string, object>();
            }

            if (!data.ContainsKey("MaxStraightTurnDeflectionAngle"))
            {
                data["MaxStraightTurnDeflectionAngle"] = const_defaultMaxStraightTurnDeflectionAngle;
            }

            if (!data.ContainsKey("MaxReverseTurnDeflectionAngle"))
            {
                data["MaxReverseTurnDeflectionAngle"] = const_defaultMaxReverseTurnDeflectionAngle;
            }

            if (!data.ContainsKey("UseCustomRoadCategoryRanges"))
            {
                data["UseCustomRoadCategoryRanges"] = false;
            }

            // Custom range maxima default to the minimum constants, 1 for primary and 2 for
            // secondary.
            if (!data.ContainsKey("CustomPrimaryRoadCategoryMaxValue"))
            {
                data["CustomPrimaryRoadCategoryMaxValue"] = const_minPrimaryRoadCategoryMaxValue;
            }

            if (!data.ContainsKey("CustomSecondaryRoadCategoryMaxValue"))
            {
                data["CustomSecondaryRoadCategoryMaxValue"] = const_minSecondaryRoadCategoryMaxValue;
            }

            if (!data.ContainsKey("DefaultSeconds"))
            {
                data["DefaultSeconds"] = const_defaultDefaultSeconds;
            }

            XmlNode[] turnDelayCategoryXmlNodes;
            if (!data.ContainsKey("NetworkGlobalTurnDelayCategories"))
            {
                turnDelayCategoryXmlNodes = new XmlNode[] { };
            }
            else
            {
                // A stored value that is not an XmlNode[] becomes null through the as-cast; the
                // null is written back and later read as no categories.
                turnDelayCategoryXmlNodes = data["NetworkGlobalTurnDelayCategories"] as XmlNode[];
            }

            // Written back even when present, so the stored value is always either an XmlNode[] or
            // null.
            data["NetworkGlobalTurnDelayCategories"] = turnDelayCategoryXmlNodes;

            EvaluatorDataDictionary = data;
        }

        public override void ApplyToData(Dictionary<string, object> data)
        {
        }

        public double DefaultSeconds
        {
            get
            {
                // Passes const_defaultDefaultSeconds (0.0), the same value that ResetData and
                // InitializeFromData write.
                return GetNumericDataValue<double>("DefaultSeconds", const_defaultDefaultSeconds);
            }
            set
            {
                SetDataValue("DefaultSeconds", value, true);
            }
        }

        public XmlNode[] NetworkGlobalTurnDelayCategories
        {
            get
            {
                // Direct cast, so a stored value of another type throws; InitializeFromData stores
                // only XmlNode[] or null under this key.
                return (XmlNode[])GetDataValue("NetworkGlobalTurnDelayCategories");
            }
            set
            {
                SetDataValue("NetworkGlobalTurnDelayCategories", value, true);
            }
        }

        public int MaxStraightTurnDeflectionAngle
        {
            get
            {
                // Passes 0 here, not the 30 that InitializeFromData writes for a missing key.
                return GetNumericDataValue<int>("MaxStraightTurnDeflectionAngle", 0);
            }
            set
            {
                SetDataValue("MaxStraightTurnDeflectionAngle", value, true);
            }
        }

        public int MaxReverseTurnDeflectionAngle
        {
            get
            {
                return GetNumericDataValue<int>("MaxReverseTurnDeflectionAngle", 0);
            }
            set
            {
                SetDataValue("MaxReverseTurnDeflectionAngle", value, true);
            }
        }

        public bool UseCustomRoadCategoryRanges
        {
            get
            {
                // Unboxing cast; the stored value must be a boxed bool, which InitializeFromData
                // guarantees by writing false when the key is missing.
                return (bool)GetDataValue("UseCustomRoadCategoryRanges");
            }
            set
            {
                SetDataValue("UseCustomRoadCategoryRanges", value, true);
            }
        }

        public int CustomPrimaryRoadCategoryMaxValue
        {
            get
            {
                return GetNumericDataValue<int>("CustomPrimaryRoadCategoryMaxValue", 0);
            }
            set
            {
                SetDataValue("CustomPrimaryRoadCategoryMaxValue", value, true);
            }
        }

        public int CustomSecondaryRoadCategoryMaxValue
        {
            get
            {
                return GetNumericDataValue<int>("CustomSecondaryRoadCategoryMaxValue", 0);
            }
            set
            {
                SetDataValue("CustomSecondaryRoadCategoryMaxValue", value, true);
            }
        }

        /// <summary>
        /// Reads categories from the layout that CreateTurnDelayCategoryXmlNodes writes, where
        /// index 0 is the xsi:type attribute and each later node is one category element.
        /// </summary>
        internal static IEnumerable<NetworkGlobalTurnDelayCategory> CreateTurnDelayCategoryObjects(IEnumerable<XmlNode> turnDelayCategoryXmlNodes)
        {
            List<NetworkGlobalTurnDelayCategory> objects = new List<NetworkGlobalTurnDelayCategory>();

            // A null sequence is treated as empty, so the result is then an empty array.
            XmlNode[] nodes = (turnDelayCategoryXmlNodes != null) ? turnDelayCategoryXmlNodes.ToArray() : null;
            if (nodes == null)
            {
                nodes = new XmlNode[] { };
            }

            try
            {
                // The namespace comes from the XmlTypeAttribute on the category type. With no
                // attribute or no namespace it is empty, and elements are deserialized unchanged.
                string categoryTypeNamespace = (typeof(NetworkGlobalTurnDelayCategory).GetCustomAttributes(typeof(XmlTypeAttribute), false).FirstOrDefault() as XmlTypeAttribute)?.Namespace ?? string.Empty;
                string xmlNamespaceKey = GetXmlNamespaceKey("typens");

                // Starts at 1 to skip the leading xsi:type attribute; later nodes that are not
                // XmlElements are also skipped.
                for (int i = 1; i < nodes.Length; ++i)
                {
                    if (nodes[i] is XmlElement xmlElement)
                    {
                        // the types for network global turn delay categories are within the esriCarto library
                        // as such, the XML generated for them will include the x-3 schema as the namespace that they are part of
                        // unfortunately, as these are serialized XML elements, we have to add in that namespace after the fact
                        // so that we can specify the namespace with the typens prefix for the specific wsdl type
                        if (!string.IsNullOrWhiteSpace(categoryTypeNamespace))
                        {
                            // Added only for the deserialize call and removed right after, so a
                            // successful pass leaves the caller's nodes as they were.
                            xmlElement.SetAttribute(xmlNamespaceKey, categoryTypeNamespace);
                        }
                        var o = XmlUtil.DeserializeXMLEx<NetworkGlobalTurnDelayCategory>(xmlElement.OuterXml, false);
                        if (!string.IsNullOrWhiteSpace(categoryTypeNamespace))
                        {
                            xmlElement.RemoveAttribute(xmlNamespaceKey);
                        }
                        objects.Add(o);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }

            return objects.ToArray();
        }

        /// <summary>
        /// Writes categories in the layout read by CreateTurnDelayCategoryObjects. For two
        /// categories the result has three nodes: the xsi:type attribute, then one element per
        /// category.
        /// </summary>
        internal static IEnumerable<XmlNode> CreateTurnDelayCategoryXmlNodes(IEnumerable<NetworkGlobalTurnDelayCategory> turnDelayCategoryObjects)
        {
            List<XmlNode> nodes = new List<XmlNode>();

            // A null sequence is treated as empty, which still yields the single type attribute.
            NetworkGlobalTurnDelayCategory[] categories = (turnDelayCategoryObjects != null) ? turnDelayCategoryObjects.ToArray() : null;
            if (categories == null)
            {
                categories = new NetworkGlobalTurnDelayCategory[] { };
            }

            try
            {
                // One XmlDocument is reused for every category. Each LoadXml replaces its
                // contents, so elements added on earlier passes stay in the list but are no longer
                // part of the document.
                XmlDocument document = new XmlDocument();
                // This attribute goes first and the reader skips index 0, so any change to this
                // layout must be made in both methods.
                XmlAttribute typeAttribute = document.CreateAttribute("xsi", "type", Xsi);
                typeAttribute.Value = "typens:ArrayOfNetworkGlobalTurnDelayCategory";
                nodes.Add(typeAttribute);

                foreach (NetworkGlobalTurnDelayCategory tdc in categories)
                {
                    string serializedTDC = XmlUtil.SerializeCartoXObject(tdc);
                    
                    document.LoadXml(serializedTDC);

                    foreach (XmlNode node in document.ChildNodes)
                    {
                        if (node is XmlElement elem)
                        {
                            // remove the generated namespace definitions for Schema and NetworkGlobalTurnDelayCategory as we already have a typens that is specified for the root
                            // in addition, this ensures that the WSDL types match correctly
                            elem.RemoveAttribute("xmlns:xs");
                            elem.RemoveAttribute("xmlns:typens");
                            nodes.Add(elem);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }

            return nodes.ToArray();
        }

        /// <summary>
        /// Builds the attribute name of a namespace declaration; for "typens" it returns
        /// "xmlns:typens".
        /// </summary>
        private static string GetXmlNamespaceKey(string prefix)
        {
            return $"xmlns:{prefix}";
        }

        /// <summary>
        /// The standard XML Schema instance namespace, used to qualify the xsi:type attribute.
        /// </summary>
        private static readonly string Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Used only as the defaults that InitializeFromData writes for missing keys.
        /// </summary>
        private const int const_minPrimaryRoadCategoryMaxValue = 1;
        private const int const_minSecondaryRoadCategoryMaxValue = 2;
        private const double const_defaultDefaultSeconds = 0.0;
        private const int const_defaultMaxStraightTurnDeflectionAngle = 30;
        private const int const_defaultMaxReverseTurnDeflectionAngle = 30;
    }

    /// <summary>
    /// Traffic evaluator at version 1 with three fallback attribute name settings.
    /// </summary>
    public class TrafficNetworkEvaluator : NetworkEvaluatorBase
    {
        internal TrafficNetworkEvaluator()
            : base(EvaluatorType.Traffic)
        {
        }

        protected override short CurrentVersion
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Appends the three name keys with empty-string values after the entries the base reset
        /// left.
        /// </summary>
        public override void ResetData(esriNetworkAttributeDataType dataType)
        {
            base.ResetData(dataType);

            List<PropertySetProperty> properties = new List<PropertySetProperty>();

            if (EvaluatorDataPropertySet.PropertyArray != null && EvaluatorDataPropertySet.PropertyArray.Any())
            {
                properties.AddRange(EvaluatorDataPropertySet.PropertyArray);
            }

            PropertySetProperty[] scriptProperties = new PropertySetProperty[]
            {
                new PropertySetProperty() { Key = "WeekdayFallbackAttributeName",   Value = string.Empty },
                new PropertySetProperty() { Key = "WeekendFallbackAttributeName",   Value = string.Empty },
                new PropertySetProperty() { Key = "TimeNeutralAttributeName",   Value = string.Empty }
            };

            if (scriptProperties.Any())
            {
                properties.AddRange(scriptProperties);

                EvaluatorDataPropertySet.PropertyArray = properties.ToArray();
            }
        }

        public override void ApplyToData(Dictionary<string, object> data)
        {
        }

        /// <summary>
        /// An auto-property held on the object; it does not read or write the property set entry of
        /// the same name added by ResetData.
        /// </summary>
        public string WeekdayFallbackAttributeName
        {
            get;
            set;
        }

        public string WeekendFallbackAttributeName
        {
            get;
            set;
        }

        public string TimeNeutralAttributeName
        {
            get;
            set;
        }
    }
}
