/*
 * Holds the settings of a turn-category penalty evaluator as keyed entries in the evaluator data
 * and exposes them as typed properties. Initialize resets the base data and writes built-in
 * defaults. SetConfiguration calls Initialize first, then applies values from a configuration
 * object, turning its turn delay category models into an XmlNode array. Equivalence compares the
 * scalar settings, then reads both node arrays back into models, sorts them and compares them item
 * by item. The two XML helpers work as a pair: the writer puts an xsi:type attribute node at index
 * 0 and the reader skips index 0, so they must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Each data property reads and writes one named entry of the evaluator data, and its getter
    /// falls back to the given default when that entry is absent.
    /// </summary>
    public sealed class TurnCategoryPenaltyEvaluator : EvaluatorBase
    {
        /// <summary>
        /// The base gets the GUID registered for the TurnCategoryPenalty evaluator type, and the
        /// instance is initialized as a double attribute. A new instance therefore holds the
        /// built-in defaults, not the JSON defaults that ResetToDefault applies.
        /// </summary>
        internal TurnCategoryPenaltyEvaluator()
            : base(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.TurnCategoryPenalty))
        {
            Initialize(esriNetworkAttributeDataType.esriNADTDouble);
        }

        #region Data Properties
        public double DefaultSeconds
        {
            get
            {
                return GetNumericDataValue("DefaultSeconds", 0.0);
            }
            set
            {
                SetDataValue("DefaultSeconds", value, true);
            }
        }

        /// <summary>
        /// Holds categories in serialized form, not as model objects. Arrays written by
        /// SetConfiguration start with the xsi:type attribute node, and the reader depends on that.
        /// The getter returns null when the entry is missing.
        /// </summary>
        public XmlNode[] NetworkGlobalTurnDelayCategories
        {
            get { return GetDataTValue<XmlNode[]>("NetworkGlobalTurnDelayCategories", null); }
            set { SetDataValue("NetworkGlobalTurnDelayCategories", value, true); }
        }

        public int MaxStraightTurnDeflectionAngle
        {
            get { return GetNumericDataValue("MaxStraightTurnDeflectionAngle", 0); }
            set { SetDataValue("MaxStraightTurnDeflectionAngle", value, true); }
        }

        /// <summary>
        /// Stored as the complement of the configuration's maximum azimuth, not as the azimuth
        /// itself (see SetConfiguration).
        /// </summary>
        public int MaxReverseTurnDeflectionAngle
        {
            get { return GetNumericDataValue("MaxReverseTurnDeflectionAngle", 0); }
            set { SetDataValue("MaxReverseTurnDeflectionAngle", value, true); }
        }

        public bool UseCustomRoadCategoryRanges
        {
            get { return GetDataTValue("UseCustomRoadCategoryRanges", false); }
            set { SetDataValue("UseCustomRoadCategoryRanges", value, true); }
        }

        public int CustomPrimaryRoadCategoryMaxValue
        {
            get { return GetNumericDataValue("CustomPrimaryRoadCategoryMaxValue", 0); }
            set { SetDataValue("CustomPrimaryRoadCategoryMaxValue", value, true); }
        }

        /// <summary>
        /// When a configuration gives no positive value, SetConfiguration derives this from the
        /// primary maximum.
        /// </summary>
        public int CustomSecondaryRoadCategoryMaxValue
        {
            get { return GetNumericDataValue("CustomSecondaryRoadCategoryMaxValue", 0); }
            set { SetDataValue("CustomSecondaryRoadCategoryMaxValue", value, true); }
        }
        #endregion

        #region Encapsulated members
        /// <summary>
        /// ResetData runs first. The setter writes that follow then replace its entries with the
        /// built-in values. The category array starts empty here, without the header node, and the
        /// reader turns it into no categories.
        /// </summary>
        public void Initialize(esriNetworkAttributeDataType dataType)
        {
            // Resest all data to its default
            ResetData(dataType);

            // Reset all other custom data members
            MaxStraightTurnDeflectionAngle = AzimuthRangeConfiguration.DefaultMinAzimuth;
            // Uses the complemented default maximum, so that it matches the conversion
            // SetConfiguration applies to a configured MaxAzimuth.
            MaxReverseTurnDeflectionAngle = AzimuthRangeConfiguration.ComplementDefaultMaxAzimuth;
            UseCustomRoadCategoryRanges = false;
            CustomPrimaryRoadCategoryMaxValue = RoadClassificationConfiguration.DefaultCustomPrimaryRoadsMaxValue;
            CustomSecondaryRoadCategoryMaxValue = RoadClassificationConfiguration.DefaultCustomSecondaryRoadsMaxValue;
            DefaultSeconds = 0.0;
            NetworkGlobalTurnDelayCategories = new XmlNode[0];
        }

        /// <summary>
        /// The defaults come from the configuration's default JSON, parsed and applied through
        /// SetConfiguration. They are therefore layered over the built-in values of Initialize.
        /// </summary>
        public void ResetToDefault(esriNetworkAttributeDataType dataType)
        {
            var config = TurnCategoryPenaltyEvaluatorConfiguration.FromJSON(
                TurnCategoryPenaltyEvaluatorConfiguration.DefaultJSON());
            this.SetConfiguration(dataType, config);
        }

        /// <summary>
        /// Always starts from Initialize, so any part the configuration leaves out keeps its
        /// built-in default rather than an earlier value. A null configuration only resets.
        /// </summary>
        internal void SetConfiguration(
            esriNetworkAttributeDataType dataType, TurnCategoryPenaltyEvaluatorConfiguration config)
        {
            // Reset to Basic Settings defaults
            Initialize(dataType);

            if (config == null)
                return;

            // Set the data for this evaluator based on the provided config object
            var azimuthRange = config.AzimuthRange;
            // The minimum azimuth is used directly. The maximum passes through ComplementAzimuth
            // before it is stored as the reverse-turn angle.
            if (azimuthRange != null)
            {
                MaxStraightTurnDeflectionAngle = azimuthRange.MinAzimuth;
                MaxReverseTurnDeflectionAngle =
                    AzimuthRangeConfiguration.ComplementAzimuth(azimuthRange.MaxAzimuth);
            }

            var roadClassification = config.RoadClassification;
            if (roadClassification != null)
            {
                UseCustomRoadCategoryRanges = roadClassification.UseCustomRanges;
                // A non-positive configured primary maximum keeps the default from Initialize.
                if (roadClassification.CustomPrimaryRoadsMaxValue > 0)
                    CustomPrimaryRoadCategoryMaxValue = roadClassification.CustomPrimaryRoadsMaxValue;
                // A non-positive secondary maximum is derived from whatever primary value is now
                // set. For example, primary 3 gives secondary 5.
                if (roadClassification.CustomSecondaryRoadsMaxValue > 0)
                    CustomSecondaryRoadCategoryMaxValue = roadClassification.CustomSecondaryRoadsMaxValue;
                else
                    CustomSecondaryRoadCategoryMaxValue = CustomPrimaryRoadCategoryMaxValue + 2;
            }

            // Always overwritten from the configuration, even when the configured value is zero.
            DefaultSeconds = config.DefaultDelaySeconds;

            // A null category list becomes empty. Serialization then still emits the header
            // attribute node on its own.
            var turnDelayCategories =
                config.QueryAbsoluteCategories() ?? new NetworkGlobalTurnDelayCategory[0];
            NetworkGlobalTurnDelayCategories = CreateTurnDelayCategoryXmlNodesFromItemModels(
                turnDelayCategories).ToArray();
        }
        #endregion

        #region Old Custom members
        internal static short DefaultVersion { get { return 1; } }
        protected override short CurrentVersion { get { return TurnCategoryPenaltyEvaluator.DefaultVersion; } }

        /// <summary>
        /// Builds a default data dictionary by creating an evaluator, resetting it to the JSON
        /// defaults for the double data type and copying each property into the common data under
        /// its key.
        /// </summary>
        internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType)
        {
            var data = CreateCommonData(DefaultVersion);

            var defaultEvaluator = new TurnCategoryPenaltyEvaluator();
            defaultEvaluator.ResetToDefault(esriNetworkAttributeDataType.esriNADTDouble);

            data["MaxStraightTurnDeflectionAngle"] = defaultEvaluator.MaxStraightTurnDeflectionAngle;
            data["MaxReverseTurnDeflectionAngle"] = defaultEvaluator.MaxReverseTurnDeflectionAngle;
            data["UseCustomRoadCategoryRanges"] = defaultEvaluator.UseCustomRoadCategoryRanges;
            data["CustomPrimaryRoadCategoryMaxValue"] = defaultEvaluator.CustomPrimaryRoadCategoryMaxValue;
            data["CustomSecondaryRoadCategoryMaxValue"] = defaultEvaluator.CustomSecondaryRoadCategoryMaxValue;
            data["DefaultSeconds"] = defaultEvaluator.DefaultSeconds;
            data["NetworkGlobalTurnDelayCategories"] = defaultEvaluator.NetworkGlobalTurnDelayCategories;

            return data;
        }

        /// <summary>
        /// Two nulls count as equal and a single null does not. Otherwise the four category fields
        /// and Seconds must all match exactly.
        /// </summary>
        public static bool IsEquivalent(NetworkGlobalTurnDelayCategory tdc1, NetworkGlobalTurnDelayCategory tdc2)
        {
            if ((tdc1 == null) && (tdc2 == null))
                return true;
            if ((tdc1 == null) || (tdc2 == null))
                return false;

            if (tdc1.AngleCategory != tdc2.AngleCategory)
                return false;
            if (tdc1.FromRoadCategory != tdc2.FromRoadCategory)
                return false;
            if (tdc1.ToRoadCategory != tdc2.ToRoadCategory)
                return false;
            if (tdc1.CrossRoadCategory != tdc2.CrossRoadCategory)
                return false;
            if (tdc1.Seconds != tdc2.Seconds)
                return false;

            return true;
        }

        /// <summary>
        /// Checks in order: the base equivalence, the same-reference shortcut, the type, the scalar
        /// settings, and finally the turn delay categories regardless of their stored order.
        /// </summary>
        public override bool IsEquivalent(esriNetworkAttributeDataType dataType, EvaluatorBase other)
        {
            if (!base.IsEquivalent(dataType, other))
                return false;

            if (this == other)
                return true;

            var otherTCPE = other as TurnCategoryPenaltyEvaluator;
            if (otherTCPE == null)
                return false;

            if (this.DefaultSeconds != otherTCPE.DefaultSeconds)
                return false;
            if (this.MaxStraightTurnDeflectionAngle != otherTCPE.MaxStraightTurnDeflectionAngle)
                return false;
            if (this.MaxReverseTurnDeflectionAngle != otherTCPE.MaxReverseTurnDeflectionAngle)
                return false;
            if (this.UseCustomRoadCategoryRanges != otherTCPE.UseCustomRoadCategoryRanges)
                return false;
            if (this.CustomPrimaryRoadCategoryMaxValue != otherTCPE.CustomPrimaryRoadCategoryMaxValue)
                return false;
            if (this.CustomSecondaryRoadCategoryMaxValue != otherTCPE.CustomSecondaryRoadCategoryMaxValue)
                return false;

            // Both arrays are read back through the XML reader, which skips each array's first
            // node.
            var thisTDCs = CreateTurnCategoryItemModelsFromXmlNodes(this.NetworkGlobalTurnDelayCategories).ToArray();
            var otherTDCs = CreateTurnCategoryItemModelsFromXmlNodes(otherTCPE.NetworkGlobalTurnDelayCategories).ToArray();

            // The lengths must match before sorting, because the loop below indexes both arrays
            // with the same index.
            if (thisTDCs.Length != otherTDCs.Length)
                return false;

            // Sort both collections in the same way for an item-by-item comparison
            var sortedThisTDCs = thisTDCs.OrderBy(tdc => tdc.AngleCategory).ThenBy(
                tdc => tdc.FromRoadCategory).ThenBy(
                tdc => tdc.ToRoadCategory).ThenBy(tdc => tdc.CrossRoadCategory).ToArray();
            var sortedOtherTDCs = otherTDCs.OrderBy(tdc => tdc.AngleCategory).ThenBy(
                tdc => tdc.FromRoadCategory).ThenBy(
                tdc => tdc.ToRoadCategory).ThenBy(tdc => tdc.CrossRoadCategory).ToArray();

            // Seconds is not a sort key. Entries that tie on all four category keys keep their
            // stored order, because OrderBy is stable, so such duplicates are compared in that
            // order.
            for (int i = 0; i < sortedThisTDCs.Length; i++)
            {
                if (!IsEquivalent(sortedThisTDCs[i], sortedOtherTDCs[i]))
                    return false;
            }

            return true;
        }
        #endregion

        #region Obsolete TravelAttributeEvaluator Members
        /// <summary>
        /// Copies any existing property entries from the base reset and then appends a
        /// DefaultSeconds entry of 0.0.
        /// </summary>
        public override void ResetData(esriNetworkAttributeDataType dataType)
        {
            base.ResetData(dataType);

            // Add additional evaluator data
            var properties = new List<PropertySetProperty>();
            // A null or empty array is skipped, so AddRange never receives null.
            if (this.EvaluatorDataPropertySet.PropertyArray != null && this.EvaluatorDataPropertySet.PropertyArray.Any())
            {
                properties.AddRange(this.EvaluatorDataPropertySet.PropertyArray);
            }

            var turnCategoryCustomEvaluatorData = new PropertySetProperty[]
            {
                new PropertySetProperty()
                {
                    Key = "DefaultSeconds",
                    Value = 0.0
                }
            };
            if (turnCategoryCustomEvaluatorData.Any())
            {
                properties.AddRange(turnCategoryCustomEvaluatorData);

                this.EvaluatorDataPropertySet.PropertyArray = properties.ToArray();
            }
        }

        /// <summary>
        /// Fills in each missing key with its default and then adopts the dictionary as this
        /// evaluator's data. Only the presence of a key is checked, so an existing value is kept as
        /// it is. Passing the dictionary this evaluator already holds does nothing.
        /// </summary>
        public override void InitializeFromData(Dictionary<string, object> data)
        {
            // If the data is the same, we don't have to do anything.
            if (data == this.EvaluatorDataDictionary)
                return;

            // Make sure we have a data table of some sort.
            if (data == null)
                data = new Dictionary<string, object>();

            // Verify that the required fields exist and are set to correct numeric values.
            // If not, set them.
            if (!data.ContainsKey("MaxStraightTurnDeflectionAngle"))
                data["MaxStraightTurnDeflectionAngle"] = AzimuthRangeConfiguration.DefaultMinAzimuth;

            if (!data.ContainsKey("MaxReverseTurnDeflectionAngle"))
                data["MaxReverseTurnDeflectionAngle"] = AzimuthRangeConfiguration.ComplementDefaultMaxAzimuth;

            if (!data.ContainsKey("UseCustomRoadCategoryRanges"))
                data["UseCustomRoadCategoryRanges"] = false;

            if (!data.ContainsKey("CustomPrimaryRoadCategoryMaxValue"))
                data["CustomPrimaryRoadCategoryMaxValue"] = RoadClassificationConfiguration.DefaultCustomPrimaryRoadsMaxValue;

            if (!data.ContainsKey("CustomSecondaryRoadCategoryMaxValue"))
                data["CustomSecondaryRoadCategoryMaxValue"] = RoadClassificationConfiguration.DefaultCustomSecondaryRoadsMaxValue;

            if (!data.ContainsKey("DefaultSeconds"))
                data["DefaultSeconds"] = 0.0;

            XmlNode[] turnDelayCategoriesXmlNodes;
            // A missing entry becomes an empty array. A present value that is not an XmlNode array
            // becomes null through the as cast, and that null is stored.
            if (!data.ContainsKey("NetworkGlobalTurnDelayCategories"))
                turnDelayCategoriesXmlNodes = new XmlNode[0];
            else
                turnDelayCategoriesXmlNodes = data["NetworkGlobalTurnDelayCategories"] as XmlNode[];
            data["NetworkGlobalTurnDelayCategories"] = turnDelayCategoriesXmlNodes;

            // The caller's dictionary itself is modified and kept, not copied, so later changes
            // through either reference are shared.
            this.EvaluatorDataDictionary = data;
        }
        #endregion

        #region Turn Delay Categories & XML Nodes
        /// <summary>
        /// The XML Schema instance namespace, used for the xsi:type attribute on the header node.
        /// </summary>
        private static readonly string ns_xsi = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// For example, "typens" gives "xmlns:typens".
        /// </summary>
        private static string GetXmlNamespaceKey(string prefix)
        {
            return "xmlns:" + prefix;
        }

        /// <summary>
        /// Null input is treated as empty. The namespace comes from the XmlType attribute on the
        /// model type. Each element after index 0 temporarily gets an xmlns:typens declaration so
        /// that its OuterXml can be deserialized, and non-element nodes are skipped. Any exception
        /// is logged, and the categories read so far are returned.
        /// </summary>
        internal static IEnumerable<NetworkGlobalTurnDelayCategory> CreateTurnCategoryItemModelsFromXmlNodes(
            IEnumerable<XmlNode> turnDelayCategoryXmlNodes)
        {
            var turnCategories = new List<NetworkGlobalTurnDelayCategory>();
            var turnDelayCategoryNodes = (turnDelayCategoryXmlNodes != null) ?
                turnDelayCategoryXmlNodes.ToArray() : null;
            if (turnDelayCategoryNodes == null)
                turnDelayCategoryNodes = new XmlNode[0];

            try
            {
                // Get the CartoType XML type namespace attribute required in each node for deserialization
                var xmlType = typeof(NetworkGlobalTurnDelayCategory).GetCustomAttributes(
                    typeof(XmlTypeAttribute), false).FirstOrDefault() as XmlTypeAttribute;
                var cartoTypeNamespace = (xmlType == null) ? string.Empty : xmlType.Namespace;
                var typeNamespaceKey = GetXmlNamespaceKey("typens");

                // Index 0 holds the xsi:type attribute that the writer adds, so input arrays are
                // expected to start with that header node.
                for (int i = 1; i < turnDelayCategoryNodes.Length; i++) // Skip the first node
                {
                    var xmlElement = turnDelayCategoryNodes[i] as XmlElement;
                    if (xmlElement == null)
                        continue;

                    // Add the required CartoType XML type namespace attribute before deserializing
                    if (!string.IsNullOrWhiteSpace(cartoTypeNamespace))
                        xmlElement.SetAttribute(typeNamespaceKey, cartoTypeNamespace);

                    // Deserialize the node to a turn delay category
                    var tdc = XmlUtil.DeserializeXMLEx<NetworkGlobalTurnDelayCategory>(
                        xmlElement.OuterXml, false);

                    // Remove the namespace attribute as it is no longer required after deserialization
                    if (!string.IsNullOrWhiteSpace(cartoTypeNamespace))
                        xmlElement.RemoveAttribute(typeNamespaceKey);

                    // The input elements are modified and then restored. If deserialization
                    // throws, the declaration stays on the node that failed.
                    turnCategories.Add(tdc);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex, "CreateTurnCategoryItemModelsFromXmlNodes");
            }

            return turnCategories.ToArray();
        }

        /// <summary>
        /// Serializes a collection of NetworkGlobalTurnDelayCategory objects to a collection of XmlNodes
        /// </summary>
        /// <param name="turnDelayCategoryObjects"></param>
        /// <returns>A collection of XmlNodes with all namespace prefixes removed</returns>
        internal static IEnumerable<XmlNode> CreateTurnDelayCategoryXmlNodesFromItemModels(
            IEnumerable<NetworkGlobalTurnDelayCategory> turnDelayCategoryObjects)
        {
            // One XmlDocument creates the header attribute and then parses each serialized
            // category in turn. The header is added first so that the reader's skip of index 0
            // lands on it.
            var xmlNodes = new List<XmlNode>();
            var turnDelayCategoryArray = (turnDelayCategoryObjects != null) ?
                turnDelayCategoryObjects.ToArray() : null;
            if (turnDelayCategoryArray == null)
                turnDelayCategoryArray = new NetworkGlobalTurnDelayCategory[0];

            try
            {
                var xmlDoc = new XmlDocument();

                var turnCategoryPenaltyEvaluator_RuleType_XmlAttribute = xmlDoc.CreateAttribute("xsi", "type", ns_xsi);
                // The attribute names the array type with the typens prefix, whose declaration is
                // removed from the elements below.
                turnCategoryPenaltyEvaluator_RuleType_XmlAttribute.Value = "typens:ArrayOfNetworkGlobalTurnDelayCategory";
                xmlNodes.Add(turnCategoryPenaltyEvaluator_RuleType_XmlAttribute);

                int i = -1;
                foreach (var tdc in turnDelayCategoryArray)
                {
                    i++;
                    // Create the XML for the current XmlElement
                    string xmlStr = XmlUtil.SerializeCartoXObject(tdc);
                    // Each LoadXml replaces the document's content. Elements already collected
                    // stay in the list.
                    xmlDoc.LoadXml(xmlStr);

                    // Parse all of the XmlElements for the current XmlDocument
                    var xmlElements = xmlDoc.ChildNodes;
                    int j = -1;
                    foreach (var xmlObject in xmlElements)
                    {
                        j++;
                        var xmlElement = xmlObject as XmlElement;
                        if (xmlElement != null)
                        {
                            // The namespace declarations are stripped, and the reader adds
                            // xmlns:typens back before it deserializes, so these two steps must
                            // stay matched.
                            xmlElement.RemoveAttribute("xmlns:xs");
                            xmlElement.RemoveAttribute("xmlns:typens");
                            xmlNodes.Add(xmlElement);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the nodes built so far are returned, which may be only the header
                // attribute.
                ExceptionLogger.Log(ex, "CreateTurnDelayCategoryXmlNodesFromItemModels");
            }

            return xmlNodes.ToArray();
        }
        #endregion
    }
}
