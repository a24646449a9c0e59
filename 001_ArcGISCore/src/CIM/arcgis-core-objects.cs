/*
 * Holds the settings of a suitability analysis layer and of its results window, and converts them
 * to and from three stored forms: XML elements, JSON properties and a binary stream. Each public
 * property wraps a private field and, when set, raises a change notice whose name is the constant
 * also used as that field's XML element name. The readers for all three formats assign the fields
 * directly, so loading raises no change notices. Each format has a matched reader and writer that
 * handle the base class first and then this class's fields in a fixed order. The layer holds the
 * results settings as one of its child objects.
 */
using System;
using System.Xml;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
#pragma warning disable 649, 1574, 169
namespace ArcGIS.Core.CIM
{
    /// <summary>Suitability analysis layer properties</summary>
    public class CIMBASuitabilityAnalysisLayer : CIMObject
    {
        #region Properties      
        /// <summary>
        /// These initializers are the values a new layer starts with, and also what a field keeps
        /// when a stored document leaves that entry out and the reader does not touch it.
        /// </summary>
        private BAPresetMethod _presetMethod = BAPresetMethod.CombineValues;
        private BAPreprocessingMethod _preprocessingMethod = BAPreprocessingMethod.MinMax;
        private BACombinationMethod _combinationMethod = BACombinationMethod.GeometricMean;
        /// <summary>
        /// The JSON writer passes 1 as the default next to this field, which matches this
        /// initializer. Change the two together.
        /// </summary>
        private double _outlineWidth = 1.0;

        /// <summary>
        /// The constructor does nothing, so every field starts at its initializer or at the
        /// language default: null for objects and arrays, 0.0 for the transparency, and the zero
        /// value of the final score enum.
        /// </summary>
        public CIMBASuitabilityAnalysisLayer()
        {
        }
        #endregion

        #region XMLSerialization
        /// <summary>
        /// Each constant is both an XML element name and the name sent with the change notice.
        /// Every one matches the name of the public property it belongs to, so a listener that
        /// checks for "OutlineWidth" sees the OutlineWidth setter. Renaming a constant changes the
        /// stored XML and the notice name together.
        /// </summary>
        private const string _xml_element_SuitabilityAnalysisSubLayer = "SuitabilityAnalysisSubLayer";
        private const string _xml_element_TargetSite = "TargetSite";
        private const string _xml_element_Criteria = "Criteria";
        private const string _xml_element_PresetMethod = "PresetMethod";
        private const string _xml_element_PreprocessingMethod = "PreprocessingMethod";
        private const string _xml_element_CombinationMethod = "CombinationMethod";
        private const string _xml_element_FinalScoreScale = "FinalScoreScale";
        private const string _xml_element_RendererProperties = "RendererProperties";
        private const string _xml_element_ClassificationTransparency = "ClassificationTransparency";
        private const string _xml_element_OutlineColor = "OutlineColor";
        private const string _xml_element_OutlineWidth = "OutlineWidth";
        private const string _xml_element_ResultsPaneSettings = "ResultsPaneSettings";

        /// <summary>
        /// This child object, the target site and the renderer are stored by reference. In every
        /// format they are written and read through the CIM object helpers, not as plain values.
        /// </summary>
        private CIMBASuitabilityAnalysisSubLayer _suitabilityAnalysisSubLayer;
        ///<summary>Define suitability analysis sub layer properties</summary>
        public CIMBASuitabilityAnalysisSubLayer SuitabilityAnalysisSubLayer
        {
            get
            {
                return _suitabilityAnalysisSubLayer;
            }
            set
            {
                _suitabilityAnalysisSubLayer = value;
                RaisePropertyChanged(_xml_element_SuitabilityAnalysisSubLayer);
            }
        }

        private CIMBASuitabilityAnalysisTargetSiteSubLayer _targetSite;
        ///<summary>Define target site properties</summary>
        public CIMBASuitabilityAnalysisTargetSiteSubLayer TargetSite
        {
            get
            {
                return _targetSite;
            }
            set
            {
                _targetSite = value;
                RaisePropertyChanged(_xml_element_TargetSite);
            }
        }

        private CIMBASuitabilityAnalysisCriterion[] _criteria;
        ///<summary>An array of criteria properties</summary>
        public CIMBASuitabilityAnalysisCriterion[] Criteria
        {
            get
            {
                return _criteria;
            }
            // The setter stores the caller's array reference. Changing an element of that array
            // later raises no change notice, because only a new assignment reaches
            // RaisePropertyChanged.
            set
            {
                _criteria = value;
                RaisePropertyChanged(_xml_element_Criteria);
            }
        }
        ///<summary>Specifies the method used for criterion values compilation, such as mean and median.</summary>
        public BAPresetMethod PresetMethod
        {
            get
            {
                return _presetMethod;
            }
            set
            {
                // The cast converts the value to its own type, so the value is stored unchanged
                // and no range check takes place.
                _presetMethod = (BAPresetMethod)value;
                RaisePropertyChanged(_xml_element_PresetMethod);
            }
        }
        ///<summary>Specifies the standardization that is used to transform criterion values from their units (such as kilometers or slope angles) to a standardized scale ranging from 0 (not suitable) to 1 (most suitable).</summary>
        public BAPreprocessingMethod PreprocessingMethod
        {
            get
            {
                return _preprocessingMethod;
            }
            set
            {
                _preprocessingMethod = (BAPreprocessingMethod)value;
                RaisePropertyChanged(_xml_element_PreprocessingMethod);
            }
        }
        ///<summary>Specifies the method for calculating the final suitability score from the several selected criteria.</summary>
        public BACombinationMethod CombinationMethod
        {
            get
            {
                return _combinationMethod;
            }
            set
            {
                _combinationMethod = (BACombinationMethod)value;
                RaisePropertyChanged(_xml_element_CombinationMethod);
            }
        }
        ///<summary>Specifies the scale that is used to display the final score</summary>
        public BAFinalScoreMethod FinalScoreScale
        {
            // In the binary stream this enum is the fourth of four Int32 values that follow the
            // criteria array, and in JSON it is stored by member name.
            get
            {
                return _finalScoreScale;
            }
            set
            {
                _finalScoreScale = (BAFinalScoreMethod)value;
                RaisePropertyChanged(_xml_element_FinalScoreScale);
            }
        }
        /// <summary>
        /// This field has no initializer, unlike the other three method enums, so a new layer
        /// starts at the enum's zero value.
        /// </summary>
        private BAFinalScoreMethod _finalScoreScale;
        ///<summary>Defines the renderer properties</summary>
        public CIMBARendererProperties RendererProperties
        {
            get
            {
                return _rendererProperties;
            }
            set
            {
                _rendererProperties = value;
                RaisePropertyChanged(_xml_element_RendererProperties);
            }
        }
        private CIMBARendererProperties _rendererProperties;
        ///<summary>Defines the transparency of the fill</summary>
        public double ClassificationTransparency
        {
            get
            {
                return _classificationTransparency;
            }
            set
            {
                _classificationTransparency = value;
                RaisePropertyChanged(_xml_element_ClassificationTransparency);
            }
        }
        /// <summary>
        /// This field starts at 0.0, and the JSON writer passes 0 as its default, so the two agree.
        /// Setting a nonzero value is the only way to move it off that default.
        /// </summary>
        private double _classificationTransparency;
        ///<summary>Defines the outline color</summary>
        public CIMColor OutlineColor
        {
            get
            {
                return _outlineColor;
            }
            set
            {
                _outlineColor = value;
                RaisePropertyChanged(_xml_element_OutlineColor);
            }
        }
        private CIMColor _outlineColor;
        ///<summary>Defines the width of the outline</summary>
        public double OutlineWidth
        {
            get
            {
                return _outlineWidth;
            }
            set
            {
                _outlineWidth = value;
                RaisePropertyChanged(_xml_element_OutlineWidth);
            }
        }        
        /// <summary>
        /// The nested results window settings are written as a full child object, so its own CLSID
        /// and fields appear inside this layer's output in every format.
        /// </summary>
        private CIMBASuitabilityAnalysisResultsPaneSettings _resultsPaneSettings;
        ///<summary>The settings of the results window</summary>
        public CIMBASuitabilityAnalysisResultsPaneSettings ResultsPaneSettings
        {
            get
            {
                return _resultsPaneSettings;
            }
            set
            {
                _resultsPaneSettings = value;
                RaisePropertyChanged(_xml_element_ResultsPaneSettings);
            }
        }
        /// <summary>
        /// This is called once for each XML element the reader is positioned on. The base class
        /// gets first chance, so a base element with the same name as one here is consumed by the
        /// base. A true result means the element was read here.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {            
            if (base.ReadXmlElement(reader))
                return true;

            // The elements are matched by exact, case-sensitive name, and each branch reads the
            // whole element before it returns. The order of the checks does not matter, because
            // the names are all different.
            if (reader.Name == _xml_element_SuitabilityAnalysisSubLayer)
            {
                _suitabilityAnalysisSubLayer = reader.ReadCIMElement<CIMBASuitabilityAnalysisSubLayer>();
                return true;
            }

            if (reader.Name == _xml_element_TargetSite)
            {
                _targetSite = reader.ReadCIMElement<CIMBASuitabilityAnalysisTargetSiteSubLayer>();
                return true;
            }

            // The criteria arrive as an XML array element and replace the whole array, not add to
            // it. Elements in the input that repeat a name overwrite each other, and the last one
            // read wins.
            if (reader.Name == _xml_element_Criteria)
            {
                _criteria = reader.ReadCIMArrayElement<CIMBASuitabilityAnalysisCriterion>();
                return true;
            }

            // Enum elements are read through the generic basic reader, so the stored text has to
            // map to a member of the target enum type.
            if (reader.Name == _xml_element_PresetMethod)
            {
                _presetMethod = reader.ReadBasicElement<BAPresetMethod>();
                return true;
            }

            if (reader.Name == _xml_element_PreprocessingMethod)
            {
                _preprocessingMethod = reader.ReadBasicElement<BAPreprocessingMethod>();
                return true;
            }

            if (reader.Name == _xml_element_CombinationMethod)
            {
                _combinationMethod = reader.ReadBasicElement<BACombinationMethod>();
                return true;
            }

            if (reader.Name == _xml_element_FinalScoreScale)
            {
                _finalScoreScale = reader.ReadBasicElement<BAFinalScoreMethod>();
                return true;
            }

            if (reader.Name == _xml_element_RendererProperties)
            {
                _rendererProperties = reader.ReadCIMElement<CIMBARendererProperties>();
                return true;
            }

            if (reader.Name == _xml_element_ClassificationTransparency)
            {
                // Both doubles are read with the generic basic reader, so the XML text has to
                // parse as a double.
                _classificationTransparency = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_OutlineColor)
            {
                _outlineColor = reader.ReadCIMElement<CIMColor>();
                return true;
            }

            if (reader.Name == _xml_element_OutlineWidth)
            {
                _outlineWidth = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_ResultsPaneSettings)
            {
                _resultsPaneSettings = reader.ReadCIMElement<CIMBASuitabilityAnalysisResultsPaneSettings>();
                return true;
            }

            // Returning false says this class did not recognise the element. What the caller then
            // does with it is decided outside this method.
            return false;
        }
        /// <summary>
        /// Writes the base elements first and then one element for each field, in the same order
        /// the binary writer uses. Null children and arrays are passed to the helpers as they are.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_SuitabilityAnalysisSubLayer, _suitabilityAnalysisSubLayer);
            writer.WriteElement(_xml_element_TargetSite, _targetSite);
            // The criteria use the array element writer so that the reader's ReadCIMArrayElement
            // can restore them as a single element.
            writer.WriteArrayElement(_xml_element_Criteria, _criteria);
            writer.WriteElement(_xml_element_PresetMethod, _presetMethod);
            writer.WriteElement(_xml_element_PreprocessingMethod, _preprocessingMethod);
            writer.WriteElement(_xml_element_CombinationMethod, _combinationMethod);
            writer.WriteElement(_xml_element_FinalScoreScale, _finalScoreScale);
            writer.WriteElement(_xml_element_RendererProperties, _rendererProperties);
            writer.WriteElement(_xml_element_ClassificationTransparency, _classificationTransparency);
            writer.WriteElement(_xml_element_OutlineColor, _outlineColor);
            writer.WriteElement(_xml_element_OutlineWidth, _outlineWidth);
            writer.WriteElement(_xml_element_ResultsPaneSettings, _resultsPaneSettings);
        }
        #endregion

        #region JSONSerialization
        /// <summary>
        /// These camel-case names are the JSON keys. They differ from the XML element names only in
        /// the case of the first letter, so the two sets must be kept in step by hand.
        /// </summary>
        private const string _json_property_suitabilityAnalysisSubLayer = "suitabilityAnalysisSubLayer";
        private const string _json_property_targetSite = "targetSite";
        private const string _json_property_criteria = "criteria";
        private const string _json_property_presetMethod = "presetMethod";
        private const string _json_property_preprocessingMethod = "preprocessingMethod";
        private const string _json_property_combinationMethod = "combinationMethod";
        private const string _json_property_finalScoreScale = "finalScoreScale";
        private const string _json_property_rendererProperties = "rendererProperties";
        private const string _json_property_classificationTransparency = "classificationTransparency";
        private const string _json_property_outlineColor = "outlineColor";
        private const string _json_property_outlineWidth = "outlineWidth";
        private const string _json_property_resultsPaneSettings = "resultsPaneSettings";
        #endregion

        #region IJSONSerializable
        /// <summary>
        /// Builds the JSON by adding this class's keys to the object the base has already filled.
        /// Child objects and arrays go through the CIM helpers, enums as their member names, and
        /// numbers through AddValueProperty with a default.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddCIMObjectProperty(_json_property_suitabilityAnalysisSubLayer, _suitabilityAnalysisSubLayer, settings);
            jObject.AddCIMObjectProperty(_json_property_targetSite, _targetSite, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_criteria, _criteria, settings);
            // Enums are written as member names, such as the name of GeometricMean, and not as
            // numbers. Renaming an enum member therefore changes the JSON, while renumbering it
            // changes only the binary form.
            jObject[_json_property_presetMethod] = _presetMethod.ToString();
            jObject[_json_property_preprocessingMethod] = _preprocessingMethod.ToString();
            jObject[_json_property_combinationMethod] = _combinationMethod.ToString();
            jObject[_json_property_finalScoreScale] = _finalScoreScale.ToString();
            jObject.AddCIMObjectProperty(_json_property_rendererProperties, _rendererProperties, settings);
            // The third argument is the default of this value, 0 here and 1 for the outline width,
            // which matches the field initializers.
            jObject.AddValueProperty(_json_property_classificationTransparency, _classificationTransparency, 0, settings);
            jObject.AddCIMObjectProperty(_json_property_outlineColor, _outlineColor, settings);
            jObject.AddValueProperty(_json_property_outlineWidth, _outlineWidth, 1, settings);
            jObject.AddCIMObjectProperty(_json_property_resultsPaneSettings, _resultsPaneSettings, settings);
        }
        /// <summary>
        /// Each TrySet helper writes through a ref parameter, so a field changes only if the helper
        /// assigns it. The base is read first, in the same order as Serialize.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetCIMObjectMember(_json_property_suitabilityAnalysisSubLayer, ref _suitabilityAnalysisSubLayer, settings);
            jObject.TrySetCIMObjectMember(_json_property_targetSite, ref _targetSite, settings);
            // The criteria array is passed by ref, so the helper can replace the whole array from
            // the JSON key.
            jObject.TrySetCIMObjectArrayMember(_json_property_criteria, ref _criteria, settings);
            jObject.TrySetEnumMember(_json_property_presetMethod, ref _presetMethod);
            jObject.TrySetEnumMember(_json_property_preprocessingMethod, ref _preprocessingMethod);
            jObject.TrySetEnumMember(_json_property_combinationMethod, ref _combinationMethod);
            jObject.TrySetEnumMember(_json_property_finalScoreScale, ref _finalScoreScale);
            jObject.TrySetCIMObjectMember(_json_property_rendererProperties, ref _rendererProperties, settings);
            jObject.TrySetSimpleMember(_json_property_classificationTransparency, ref _classificationTransparency);
            // The outline color is read by assignment, not through a ref parameter. The field
            // always takes whatever the color helper returns, which can differ from the TrySet
            // pattern used for the other members.
            _outlineColor = jObject.TryGetCIMColorMember(_json_property_outlineColor, settings);
            jObject.TrySetSimpleMember(_json_property_outlineWidth, ref _outlineWidth);
            jObject.TrySetCIMObjectMember(_json_property_resultsPaneSettings, ref _resultsPaneSettings, settings);
        }
        /// <summary>
        /// Parses a JSON string into a new layer through the generic string extension. The optional
        /// settings are passed along unchanged, including when they are null.
        /// </summary>
        public static CIMBASuitabilityAnalysisLayer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMBASuitabilityAnalysisLayer>(settings);
        }
        /// <summary>
        /// Produces the same JSON that Serialize builds, through the shared JSON utility.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Returns a new layer made by the shared clone utility from this instance, typed as this
        /// class so callers need no cast.
        /// </summary>
        public CIMBASuitabilityAnalysisLayer Clone()
        {
            return ProJsonUtils.Clone(this);
        }
        #endregion

        #region Binary Serialization
        /// <summary>
        /// This fixed identifier marks the type in the binary stream. The writer puts it in front
        /// of the fields when writeCLSID is true, so changing it makes earlier binary data name a
        /// different type.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("D464F072-ADE4-4883-A2AA-D253F2ADBAEA");
        /// <summary>
        /// Reads fields in exactly the order Serialize writes them, with no CLSID at the start. A
        /// caller that wrote with writeCLSID true has to consume the identifier before calling
        /// this. Any change to the order or to a field's width here must also be made in the
        /// writer.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The "as" cast gives null when the stored object is of another type, and no exception
            // is thrown.
            _suitabilityAnalysisSubLayer = BinaryUtil.ReadCIMObject(reader) as CIMBASuitabilityAnalysisSubLayer;
            _targetSite = BinaryUtil.ReadCIMObject(reader) as CIMBASuitabilityAnalysisTargetSiteSubLayer;
            // The array is filled through a ref parameter, so the helper decides whether the
            // existing array is replaced.
            BinaryUtil.ReadCIMObjectArray(ref _criteria, reader);
            // Each enum takes four bytes and is cast from whatever integer is stored, so a number
            // with no matching member is kept as it is. The four enums occupy sixteen bytes in a
            // row.
            _presetMethod = (BAPresetMethod)reader.ReadInt32();
            _preprocessingMethod = (BAPreprocessingMethod)reader.ReadInt32();
            _combinationMethod = (BACombinationMethod)reader.ReadInt32();
            _finalScoreScale = (BAFinalScoreMethod)reader.ReadInt32();
            _rendererProperties = BinaryUtil.ReadCIMObject(reader) as CIMBARendererProperties;
            // The transparency and outline width are eight-byte doubles, each placed right after a
            // child object, in the same order as in the writer.
            _classificationTransparency = reader.ReadDouble();
            _outlineColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
            _outlineWidth = reader.ReadDouble();
            _resultsPaneSettings = BinaryUtil.ReadCIMObject(reader) as CIMBASuitabilityAnalysisResultsPaneSettings;
      }
      /// <summary>
      /// Writes this type's CLSID when asked, then the base fields, then this class's fields. The
      /// getters read straight from the fields, so going through the properties here writes the
      /// same values the reader assigns.
      /// </summary>
      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
         if (writeCLSID)
            BinaryUtil.WriteGuid(CLSID, writer);
         // The base part is written with writeCLSID set to false, the same convention this method
         // offers its callers. The identifier written just above is then the only one that comes
         // before these fields.
         base.Serialize(writer, false);
         BinaryUtil.WriteCIMObject(SuitabilityAnalysisSubLayer, writer);
         BinaryUtil.WriteCIMObject(TargetSite, writer);
         BinaryUtil.WriteCIMObjectArray(Criteria, writer);
         // The enums are written as 32-bit integers, so their numeric values, not their names, are
         // what the binary form keeps.
         writer.Write((Int32)PresetMethod);
         writer.Write((Int32)PreprocessingMethod);
         writer.Write((Int32)CombinationMethod);
         writer.Write((Int32)FinalScoreScale);
         BinaryUtil.WriteCIMObject(RendererProperties, writer);
         writer.Write(ClassificationTransparency);
         BinaryUtil.WriteCIMObject(OutlineColor, writer);
         writer.Write(OutlineWidth);
         BinaryUtil.WriteCIMObject(ResultsPaneSettings, writer);
      }
      #endregion   
   }

   /// <summary>Results window properties</summary>
   public class CIMBASuitabilityAnalysisResultsPaneSettings : CIMBAResultsPaneSettings
    {
        #region Properties

        /// <summary>
        /// These initializers are the values new results window settings start with: the regression
        /// line shown and a bubble chart. The string identifiers start as null.
        /// </summary>
        private bool _showRegressionLineOnScatterplot = true;
        /// <summary>
        /// This and the three scatterplot strings hold criterion identifiers as plain text. None of
        /// the code here checks that they match a criterion in the layer's criteria array.
        /// </summary>
        private string _histogramCriterionID;
        private BAScatterplotChartType _scatterplotChartType = BAScatterplotChartType.BubbleChart;        
        private string _scatterplotXAxisCriterionID;
        private string _scatterplotYAxisCriterionID;
        private string _scatterplotDotSizeCriterionID;

        public CIMBASuitabilityAnalysisResultsPaneSettings()
        {
        }
        #endregion

        #region XMLSerialization
        /// <summary>
        /// As in the layer class, each constant is both the XML element name and the change notice
        /// name, and each one equals its property's name.
        /// </summary>
        private const string _xml_element_HistogramCriterionID = "HistogramCriterionID";
        private const string _xml_element_ShowRegressionLineOnScatterplot = "ShowRegressionLineOnScatterplot";
        private const string _xml_element_ScatterplotChartType = "ScatterplotChartType";
        private const string _xml_element_ScatterplotXAxisCriterionID = "ScatterplotXAxisCriterionID";
        private const string _xml_element_ScatterplotYAxisCriterionID = "ScatterplotYAxisCriterionID";
        private const string _xml_element_ScatterplotDotSizeCriterionID = "ScatterplotDotSizeCriterionID";

        ///<summary>Identifier for the currently selected criterion</summary>
        public string HistogramCriterionID
        {
            get
            {
                return _histogramCriterionID;
            }
            set
            {
                _histogramCriterionID = value;
                RaisePropertyChanged(_xml_element_HistogramCriterionID);
            }
        }
        ///<summary>A flag that specifies whether the scatterplot regression line is visible</summary>
        public bool ShowRegressionLineOnScatterplot
        {
            get
            {
                return _showRegressionLineOnScatterplot;
            }
            set
            {
                _showRegressionLineOnScatterplot = value;
                RaisePropertyChanged(_xml_element_ShowRegressionLineOnScatterplot);
            }
        }
        ///<summary>Specifies the type of chart that is displayed in the results window</summary>
        public BAScatterplotChartType ScatterplotChartType
        {
            get
            {
                return _scatterplotChartType;
            }
            set
            {
                _scatterplotChartType = (BAScatterplotChartType)value;
                RaisePropertyChanged(_xml_element_ScatterplotChartType);
            }
        }
        ///<summary>Identifier of the criterion whose scores are plotted on the horizontal axis of the chart</summary>
        public string ScatterplotXAxisCriterionID
        {
            get
            {
                return _scatterplotXAxisCriterionID;
            }
            set
            {
                _scatterplotXAxisCriterionID = value;
                RaisePropertyChanged(_xml_element_ScatterplotXAxisCriterionID);
            }
        }
        ///<summary>Identifier of the criterion whose scores are plotted on the vertical axis of the chart</summary>
        public string ScatterplotYAxisCriterionID
        {
            get
            {
                return _scatterplotYAxisCriterionID;
            }
            set
            {
                _scatterplotYAxisCriterionID = value;
                RaisePropertyChanged(_xml_element_ScatterplotYAxisCriterionID);
            }
        }
        ///<summary>Identifier of the criterion whose scores are used for the dot size in bubble charts</summary>
        public string ScatterplotDotSizeCriterionID
        {
            get
            {
                return _scatterplotDotSizeCriterionID;
            }
            set
            {
                _scatterplotDotSizeCriterionID = value;
                RaisePropertyChanged(_xml_element_ScatterplotDotSizeCriterionID);
            }
        }
        /// <summary>
        /// Works like the layer's reader: the base class is tried first, then each field by exact
        /// element name. False is returned when no name matches.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {            
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_HistogramCriterionID)
            {
                // Strings are read with the generic basic reader, so the element's text becomes
                // the identifier as it stands.
                _histogramCriterionID = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_ShowRegressionLineOnScatterplot)
            {
                _showRegressionLineOnScatterplot = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_ScatterplotChartType)
            {
                _scatterplotChartType = reader.ReadBasicElement<BAScatterplotChartType>();
                return true;
            }

            if (reader.Name == _xml_element_ScatterplotXAxisCriterionID)
            {
                _scatterplotXAxisCriterionID = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_ScatterplotYAxisCriterionID)
            {
                _scatterplotYAxisCriterionID = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_ScatterplotDotSizeCriterionID)
            {
                _scatterplotDotSizeCriterionID = reader.ReadBasicElement<string>();
                return true;
            }

            return false;
        }
        /// <summary>
        /// Writes the base elements, then these six fields in the same order as the binary writer.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_HistogramCriterionID, _histogramCriterionID);
            writer.WriteElement(_xml_element_ShowRegressionLineOnScatterplot, _showRegressionLineOnScatterplot);
            writer.WriteElement(_xml_element_ScatterplotChartType, _scatterplotChartType);
            writer.WriteElement(_xml_element_ScatterplotXAxisCriterionID, _scatterplotXAxisCriterionID);
            writer.WriteElement(_xml_element_ScatterplotYAxisCriterionID, _scatterplotYAxisCriterionID);
            writer.WriteElement(_xml_element_ScatterplotDotSizeCriterionID, _scatterplotDotSizeCriterionID);
        }
        #endregion

        #region JSONSerialization
        /// <summary>
        /// These JSON keys are the XML element names with a lower-case first letter.
        /// </summary>
        private const string _json_property_histogramCriterionID = "histogramCriterionID";
        private const string _json_property_showRegressionLineOnScatterplot = "showRegressionLineOnScatterplot";
        private const string _json_property_scatterplotChartType = "scatterplotChartType";
        private const string _json_property_scatterplotXAxisCriterionID = "scatterplotXAxisCriterionID";
        private const string _json_property_scatterplotYAxisCriterionID = "scatterplotYAxisCriterionID";
        private const string _json_property_scatterplotDotSizeCriterionID = "scatterplotDotSizeCriterionID";
        #endregion

        #region IJSONSerializable
        /// <summary>
        /// String identifiers are added with a third argument of true and no settings. The flag is
        /// added with its default true and the settings, and the chart type is added as its enum
        /// member name.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_histogramCriterionID, _histogramCriterionID, true);
            // The default passed here is true, which matches the field's initializer.
            jObject.AddValueProperty(_json_property_showRegressionLineOnScatterplot, _showRegressionLineOnScatterplot, true, settings);
            jObject[_json_property_scatterplotChartType] = _scatterplotChartType.ToString();
            jObject.AddValueProperty(_json_property_scatterplotXAxisCriterionID, _scatterplotXAxisCriterionID, true);
            jObject.AddValueProperty(_json_property_scatterplotYAxisCriterionID, _scatterplotYAxisCriterionID, true);
            jObject.AddValueProperty(_json_property_scatterplotDotSizeCriterionID, _scatterplotDotSizeCriterionID, true);
        }
        /// <summary>
        /// Restores the six members through ref parameters after the base, so a key that the helper
        /// does not assign leaves that field at its current value.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetSimpleMember(_json_property_histogramCriterionID, ref _histogramCriterionID);
            jObject.TrySetSimpleMember(_json_property_showRegressionLineOnScatterplot, ref _showRegressionLineOnScatterplot);
            jObject.TrySetEnumMember(_json_property_scatterplotChartType, ref _scatterplotChartType);
            jObject.TrySetSimpleMember(_json_property_scatterplotXAxisCriterionID, ref _scatterplotXAxisCriterionID);
            jObject.TrySetSimpleMember(_json_property_scatterplotYAxisCriterionID, ref _scatterplotYAxisCriterionID);
            jObject.TrySetSimpleMember(_json_property_scatterplotDotSizeCriterionID, ref _scatterplotDotSizeCriterionID);
        }
        /// <summary>
        /// Parses a JSON string into new results window settings through the same generic extension
        /// the layer class uses.
        /// </summary>
        public static CIMBASuitabilityAnalysisResultsPaneSettings FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMBASuitabilityAnalysisResultsPaneSettings>(settings);
        }
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Returns a copy made by the shared clone utility, typed as this class.
        /// </summary>
        public CIMBASuitabilityAnalysisResultsPaneSettings Clone()
        {
            return ProJsonUtils.Clone(this);
        }
        #endregion

        #region Binary Serialization
        /// <summary>
        /// The type identifier that this class's binary writer puts in front of its fields when
        /// writeCLSID is true.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("D694D418-9770-4363-910D-94B74BD895C3");
        /// <summary>
        /// Reads the base fields and then six fields in the writer's order, with no CLSID at the
        /// start. The strings use the character-count size form, which must match the writer.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            _histogramCriterionID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _showRegressionLineOnScatterplot = BinaryUtil.ReadVariantBool(reader, true);
            _scatterplotChartType = (BAScatterplotChartType)reader.ReadInt32();
            _scatterplotXAxisCriterionID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _scatterplotYAxisCriterionID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _scatterplotDotSizeCriterionID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      }
      /// <summary>
      /// Writes the optional CLSID, then the base part with writeCLSID set to false, then the four
      /// strings, the flag and the chart type. The chart type is written as a four-byte integer
      /// between the flag and the scatterplot identifiers.
      /// </summary>
      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
         if (writeCLSID)
            BinaryUtil.WriteGuid(CLSID, writer);
         base.Serialize(writer, false);
         BinaryUtil.WriteString(HistogramCriterionID, writer, BinaryUtil.StringSizeType.CharacterCount);
         BinaryUtil.WriteVariantBool(ShowRegressionLineOnScatterplot, writer);
         writer.Write((Int32)ScatterplotChartType);
         BinaryUtil.WriteString(ScatterplotXAxisCriterionID, writer, BinaryUtil.StringSizeType.CharacterCount);
         BinaryUtil.WriteString(ScatterplotYAxisCriterionID, writer, BinaryUtil.StringSizeType.CharacterCount);
         BinaryUtil.WriteString(ScatterplotDotSizeCriterionID, writer, BinaryUtil.StringSizeType.CharacterCount);
      }
      #endregion
   }
}
