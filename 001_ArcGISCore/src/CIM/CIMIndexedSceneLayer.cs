/*
 * Holds the settings of an indexed scene layer (snapping, selection, renderer, labels, definition
 * filters, time and range settings, associated URIs) and moves them through three formats: XML,
 * JSON and a binary stream. Each setting lives in a private field behind a property whose setter
 * raises a change notification. The readers for every format assign the fields directly, so
 * loading raises no notifications. In each format the base class's members are handled first and
 * this class's follow in one fixed order. XML and JSON match values by element or property name,
 * while the binary form relies on position alone, so its reader and writer must list the fields in
 * the same sequence.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Extends CIMBaseLayer by overriding its XML, JSON and binary reading and writing hooks. Each
    /// of those overrides hands control to the base version before touching the fields declared
    /// here, except that the binary writer may emit this type's CLSID ahead of even the base part.
    /// </summary>
    public class CIMIndexedSceneLayer : CIMBaseLayer
    {
        /// <summary>
        /// Leaves every field at its initializer. Snappable, Selectable, ModificationLayerEnabled
        /// and UsePredefinedMaxScreenThreshold start true, IndexedSceneLayerType starts as Point,
        /// LabelVisibility and UseRealWorldSymbolSizes start false, and every reference-typed field
        /// starts null.
        /// </summary>
        public CIMIndexedSceneLayer()
        {
        }

        #region [XML IO]

        /// <summary>
        /// These element names for the XML form are also what the setters pass to
        /// RaisePropertyChanged, so each one doubles as the notification name and matches its
        /// property's own name. Renaming a constant changes both the XML format and the name that
        /// change listeners receive.
        /// </summary>
        private const string _xml_element_Snappable = "Snappable";
        private const string _xml_element_Renderer = "Renderer";
        private const string _xml_element_FeatureElevationExpression = "FeatureElevationExpression";
        private const string _xml_element_FeatureElevationExpressionInfo = "FeatureElevationExpressionInfo";
        private const string _xml_element_LabelClasses = "LabelClasses";
        private const string _xml_element_LabelVisibility = "LabelVisibility";
        private const string _xml_element_DataConnection = "DataConnection";
        private const string _xml_element_UseRealWorldSymbolSizes = "UseRealWorldSymbolSizes";
        private const string _xml_element_ExclusionSet = "ExclusionSet";
        private const string _xml_element_DefinitionExpression = "DefinitionExpression";
        private const string _xml_element_DefinitionExpressionName = "DefinitionExpressionName";
        private const string _xml_element_DefinitionFilterChoices = "DefinitionFilterChoices";
        private const string _xml_element_AssociatedFeatureLayerURI = "AssociatedFeatureLayerURI";
        private const string _xml_element_IndexedSceneLayerType = "IndexedSceneLayerType";
        private const string _xml_element_Selectable = "Selectable";
        private const string _xml_element_SelectionSetURI = "SelectionSetURI";
        private const string _xml_element_ModificationLayerURI = "ModificationLayerURI";
        private const string _xml_element_ModificationLayerEnabled = "ModificationLayerEnabled";
        private const string _xml_element_UsePredefinedMaxScreenThreshold = "UsePredefinedMaxScreenThreshold";
        private const string _xml_element_FloorAwareTableProperties = "FloorAwareTableProperties";
        private const string _xml_element_TimeFields = "TimeFields";
        private const string _xml_element_TimeDefinition = "TimeDefinition";
        private const string _xml_element_TimeDisplayDefinition = "TimeDisplayDefinition";
        private const string _xml_element_RangeDefinitions = "RangeDefinitions";
        private const string _xml_element_ActiveRangeName = "ActiveRangeName";

        #region public properties

        /// <summary>
        /// Starts true, so a newly built layer is snappable, and so is one whose XML has no
        /// Snappable element, because ReadXmlElement assigns the field only when that element
        /// appears.
        /// </summary>
        private bool _snappable = true;
        /// <summary>
        /// Gets or sets the snappable field.
        /// </summary>
        /// <value>
        /// The snappable.
        /// </value>
        public bool Snappable
        {
            get { return _snappable; }
            set
            {
                // No equality check comes before the notification, so assigning the current value
                // again still raises it. Every setter in this class follows the same pattern.
                _snappable = value;
                RaisePropertyChanged(_xml_element_Snappable);
            }
        }

        /// <summary>
        /// CIM-typed fields like this one are read and written as nested CIM objects in all three
        /// formats and may stay null.
        /// </summary>
        private CIMRenderer _renderer;
        /// <summary>
        /// Gets or sets the renderer.
        /// </summary>
        /// <value>
        /// The renderer.
        /// </value>
        public CIMRenderer Renderer
        {
            get { return _renderer; }
            set
            {
                _renderer = value;
                RaisePropertyChanged(_xml_element_Renderer);
            }
        }

        /// <summary>
        /// Plain string fields such as this one are stored in the binary form with a
        /// character-count size prefix, and the reader uses the same size type.
        /// </summary>
        private string _featureElevationExpression;
        /// <summary>
        /// Gets or sets the feature elevation expression.
        /// </summary>
        /// <value>
        /// The feature elevation expression.
        /// </value>
        public string FeatureElevationExpression
        {
            get { return _featureElevationExpression; }
            set
            {
                _featureElevationExpression = value;
                RaisePropertyChanged(_xml_element_FeatureElevationExpression);
            }
        }

        private CIMExpressionInfo _featureElevationExpressionInfo;
        /// <summary>
        /// Gets or sets the feature elevation expression information.
        /// </summary>
        /// <value>
        /// The feature elevation expression information.
        /// </value>
        public CIMExpressionInfo FeatureElevationExpressionInfo
        {
            get { return _featureElevationExpressionInfo; }
            set
            {
                _featureElevationExpressionInfo = value;
                RaisePropertyChanged(_xml_element_FeatureElevationExpressionInfo);
            }
        }

        /// <summary>
        /// The getter hands out the stored array itself, so changing its elements in place raises
        /// no notification. Only assigning a new array through the setter does, and the same holds
        /// for the other array properties.
        /// </summary>
        private CIMLabelClass[] _labelClasses;
        /// <summary>
        /// Gets or sets the label classes.
        /// </summary>
        /// <value>
        /// The label classes.
        /// </value>
        public CIMLabelClass[] LabelClasses
        {
            get { return _labelClasses; }
            set
            {
                _labelClasses = value;
                RaisePropertyChanged(_xml_element_LabelClasses);
            }
        }

        /// <summary>
        /// Starts false, and the JSON writer's flag for this property is false as well, matching
        /// the initializer.
        /// </summary>
        private bool _labelVisibility;
        /// <summary>
        /// Gets or sets the label visibility.
        /// </summary>
        /// <value>
        /// The label visibility.
        /// </value>
        public bool LabelVisibility
        {
            get { return _labelVisibility; }
            set
            {
                _labelVisibility = value;
                RaisePropertyChanged(_xml_element_LabelVisibility);
            }
        }

        private CIMDataConnection _dataConnection;
        /// <summary>
        /// Gets or sets the data connection.
        /// </summary>
        /// <value>
        /// The data connection.
        /// </value>
        public CIMDataConnection DataConnection
        {
            get { return _dataConnection; }
            set
            {
                _dataConnection = value;
                RaisePropertyChanged(_xml_element_DataConnection);
            }
        }

        private bool _useRealWorldSymbolSizes;
        /// <summary>
        /// Gets or sets the use realWorld symbol sizes.
        /// </summary>
        /// <value>
        /// The use realWorld symbol sizes.
        /// </value>
        public bool UseRealWorldSymbolSizes
        {
            get { return _useRealWorldSymbolSizes; }
            set
            {
                _useRealWorldSymbolSizes = value;
                RaisePropertyChanged(_xml_element_UseRealWorldSymbolSizes);
            }
        }

        /// <summary>
        /// Holds 64-bit integers rather than CIM objects. XML reads it with the simple-array
        /// reader, and JSON and binary use their long-array helpers instead of the CIM object array
        /// routines used for LabelClasses.
        /// </summary>
        private long[] _exclusionSet;
        /// <summary>
        /// Gets or sets the exclusion set.
        /// </summary>
        /// <value>
        /// The exclusion set.
        /// </value>
        public long[] ExclusionSet
        {
            get { return _exclusionSet; }
            set
            {
                _exclusionSet = value;
                RaisePropertyChanged(_xml_element_ExclusionSet);
            }
        }

        private string _definitionExpression;
        /// <summary>
        /// Gets or sets the definition expression.
        /// </summary>
        /// <value>
        /// The definition expression.
        /// </value>
        public string DefinitionExpression
        {
            get { return _definitionExpression; }
            set
            {
                _definitionExpression = value;
                RaisePropertyChanged(_xml_element_DefinitionExpression);
            }
        }

        private string _definitionExpressionName;
        /// <summary>
        /// Gets or sets the name of the definition expression.
        /// </summary>
        /// <value>
        /// The name of the definition expression.
        /// </value>
        public string DefinitionExpressionName
        {
            get { return _definitionExpressionName; }
            set
            {
                _definitionExpressionName = value;
                RaisePropertyChanged(_xml_element_DefinitionExpressionName);
            }
        }

        private CIMDefinitionFilter[] _definitionFilterChoices;
        /// <summary>
        /// Gets or sets the definition filter choices.
        /// </summary>
        /// <value>
        /// The definition filter choices.
        /// </value>
        public CIMDefinitionFilter[] DefinitionFilterChoices
        {
            get { return _definitionFilterChoices; }
            set
            {
                _definitionFilterChoices = value;
                RaisePropertyChanged(_xml_element_DefinitionFilterChoices);
            }
        }

        private string _associatedFeatureLayerURI;
        /// <summary>
        /// Gets or sets the associated feature layer URI.
        /// </summary>
        /// <value>
        /// The associated feature layer URI.
        /// </value>
        public string AssociatedFeatureLayerURI
        {
            get { return _associatedFeatureLayerURI; }
            set
            {
                _associatedFeatureLayerURI = value;
                RaisePropertyChanged(_xml_element_AssociatedFeatureLayerURI);
            }
        }

        /// <summary>
        /// Starts as Point, and that value is kept when XML supplies no IndexedSceneLayerType
        /// element. JSON stores the member name and binary stores the Int32 value.
        /// </summary>
        private IndexedSceneLayerType _indexedSceneLayerType = IndexedSceneLayerType.Point;
        /// <summary>
        /// Gets or sets the type of the indexed scene layer.
        /// </summary>
        /// <value>
        /// The type of the indexed scene layer.
        /// </value>
        public IndexedSceneLayerType IndexedSceneLayerType
        {
            get { return _indexedSceneLayerType; }
            set
            {
                _indexedSceneLayerType = value;
                RaisePropertyChanged(_xml_element_IndexedSceneLayerType);
            }
        }

        /// <summary>
        /// Starts true, like Snappable, and the JSON writer passes true as this property's flag.
        /// </summary>
        private bool _selectable = true;
        /// <summary>
        /// Gets or sets the selectable field.
        /// </summary>
        /// <value>
        /// The selectable.
        /// </value>
        public bool Selectable
        {
            get { return _selectable; }
            set
            {
                _selectable = value;
                RaisePropertyChanged(_xml_element_Selectable);
            }
        }

        private string _selectionSetURI;
        /// <summary>
        /// Gets or sets the selection set URI.
        /// </summary>
        /// <value>
        /// The selection set URI.
        /// </value>
        public string SelectionSetURI
        {
            get { return _selectionSetURI; }
            set
            {
                _selectionSetURI = value;
                RaisePropertyChanged(_xml_element_SelectionSetURI);
            }
        }

        private string _modificationLayerURI;
        /// <summary>
        /// Gets or sets the modification layer URI.
        /// </summary>
        /// <value>
        /// The modification layer URI.
        /// </value>
        public string ModificationLayerURI
        {
            get { return _modificationLayerURI; }
            set
            {
                _modificationLayerURI = value;
                RaisePropertyChanged(_xml_element_ModificationLayerURI);
            }
        }

        /// <summary>
        /// Starts true. A fresh layer reports the modification layer as enabled even while
        /// ModificationLayerURI is still null.
        /// </summary>
        private bool _modificationLayerEnabled = true;
        /// <summary>
        /// Gets or sets the modification layer enabled field.
        /// </summary>
        /// <value>
        /// The modification layer enabled.
        /// </value>
        public bool ModificationLayerEnabled
        {
            get { return _modificationLayerEnabled; }
            set
            {
                _modificationLayerEnabled = value;
                RaisePropertyChanged(_xml_element_ModificationLayerEnabled);
            }
        }

        /// <summary>
        /// Starts true, and the JSON writer's flag for this property is also true.
        /// </summary>
        private bool _usePredefinedMaxScreenThreshold = true;
        /// <summary>
        /// Gets or sets the use predefined maximum screen threshold field.
        /// </summary>
        /// <value>
        /// The use predefined maximum screen threshold.
        /// </value>
        public bool UsePredefinedMaxScreenThreshold
        {
            get { return _usePredefinedMaxScreenThreshold; }
            set
            {
                _usePredefinedMaxScreenThreshold = value;
                RaisePropertyChanged(_xml_element_UsePredefinedMaxScreenThreshold);
            }
        }

        private CIMFloorAwareTableProperties _floorAwareTableProperties;
        /// <summary>
        /// Gets or sets the floor aware table properties.
        /// </summary>
        /// <value>
        /// The floor aware table properties.
        /// </value>
        public CIMFloorAwareTableProperties FloorAwareTableProperties
        {
            get { return _floorAwareTableProperties; }
            set
            {
                _floorAwareTableProperties = value;
                RaisePropertyChanged(_xml_element_FloorAwareTableProperties);
            }
        }

        /// <summary>
        /// Its type, CIMTimeTableDefinition, differs from TimeDefinition's CIMTimeDataDefinition.
        /// The binary reader casts each one to its own type, and a mismatched object would come
        /// back null.
        /// </summary>
        private CIMTimeTableDefinition _timeFields;
        /// <summary>
        /// Gets or sets the time fields.
        /// </summary>
        /// <value>
        /// The time fields.
        /// </value>        
        public CIMTimeTableDefinition TimeFields
        {
            get { return _timeFields; }
            set
            {
                _timeFields = value;
                RaisePropertyChanged(_xml_element_TimeFields);
            }
        }

        private CIMTimeDataDefinition _timeDefinition;
        /// <summary>
        /// Gets or sets the time definition.
        /// </summary>
        /// <value>
        /// The time definition.
        /// </value>
        public CIMTimeDataDefinition TimeDefinition
        {
            get { return _timeDefinition; }
            set
            {
                _timeDefinition = value;
                RaisePropertyChanged(_xml_element_TimeDefinition);
            }
        }

        private CIMTimeDisplayDefinition _timeDisplayDefinition;
        /// <summary>
        /// Gets or sets the time display definition.
        /// </summary>
        /// <value>
        /// The time display definition.
        /// </value>
        public CIMTimeDisplayDefinition TimeDisplayDefinition
        {
            get { return _timeDisplayDefinition; }
            set
            {
                _timeDisplayDefinition = value;
                RaisePropertyChanged(_xml_element_TimeDisplayDefinition);
            }
        }

        /// <summary>
        /// As with the other arrays, null and empty are distinct states for this field. Each format
        /// reads and writes the whole array as one member.
        /// </summary>
        private CIMRangeDefinition[] _rangeDefinitions;
        /// <summary>
        /// Gets or sets the range definitions.
        /// </summary>
        /// <value>
        /// The range definitions.
        /// </value>
        public CIMRangeDefinition[] RangeDefinitions
        {
            get { return _rangeDefinitions; }
            set
            {
                _rangeDefinitions = value;
                RaisePropertyChanged(_xml_element_RangeDefinitions);
            }
        }

        private string _activeRangeName;
        /// <summary>
        /// Gets or sets the name of the active range.
        /// </summary>
        /// <value>
        /// The name of the active range.
        /// </value>
        public string ActiveRangeName
        {
            get { return _activeRangeName; }
            set
            {
                _activeRangeName = value;
                RaisePropertyChanged(_xml_element_ActiveRangeName);
            }
        }

        #endregion
        /// <summary>
        /// Handles one XML element at a time, the one the reader is positioned on. It returns true
        /// when the element was consumed and false when the name belongs to neither the base nor
        /// this class. The base gets first refusal, so a name the base recognizes never reaches the
        /// checks below. Fields are assigned directly, bypassing the setters and their
        /// notifications, and a field whose element never appears keeps its current value.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
            {
                return true;
            }

            // Each branch compares the element name by ordinary C# string equality, which is
            // ordinal and case-sensitive. The order of these checks has no effect because every
            // constant is distinct.
            if (reader.Name == _xml_element_Snappable)
            {
                // ReadBasicElement serves the bool, string and enum fields. CIM-typed fields use
                // ReadCIMElement and arrays of CIM objects use ReadCIMArrayElement.
                _snappable = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_Renderer)
            {
                _renderer = reader.ReadCIMElement<CIMRenderer>();
                return true;
            }

            if (reader.Name == _xml_element_FeatureElevationExpression)
            {
                _featureElevationExpression = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_FeatureElevationExpressionInfo)
            {
                _featureElevationExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
                return true;
            }

            if (reader.Name == _xml_element_LabelClasses)
            {
                // The whole array is read from this one element and replaces any array the field
                // held before.
                _labelClasses = reader.ReadCIMArrayElement<CIMLabelClass>();
                return true;
            }

            if (reader.Name == _xml_element_LabelVisibility)
            {
                _labelVisibility = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_DataConnection)
            {
                _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
                return true;
            }

            if (reader.Name == _xml_element_UseRealWorldSymbolSizes)
            {
                _useRealWorldSymbolSizes = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_ExclusionSet)
            {
                // ExclusionSet is the only field read with the simple-array reader, because its
                // items are long values, not CIM objects.
                _exclusionSet = reader.ReadCIMSimpleArrayElement<long>();
                return true;
            }

            if (reader.Name == _xml_element_DefinitionExpression)
            {
                _definitionExpression = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_DefinitionExpressionName)
            {
                _definitionExpressionName = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_DefinitionFilterChoices)
            {
                _definitionFilterChoices = reader.ReadCIMArrayElement<CIMDefinitionFilter>();
                return true;
            }

            if (reader.Name == _xml_element_AssociatedFeatureLayerURI)
            {
                _associatedFeatureLayerURI = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_IndexedSceneLayerType)
            {
                // The enum is read by the same generic reader used for bools and strings, with the
                // enum type given as the type argument.
                _indexedSceneLayerType = reader.ReadBasicElement<IndexedSceneLayerType>();
                return true;
            }

            if (reader.Name == _xml_element_Selectable)
            {
                _selectable = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_SelectionSetURI)
            {
                _selectionSetURI = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_ModificationLayerURI)
            {
                _modificationLayerURI = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_ModificationLayerEnabled)
            {
                _modificationLayerEnabled = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_UsePredefinedMaxScreenThreshold)
            {
                _usePredefinedMaxScreenThreshold = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_FloorAwareTableProperties)
            {
                _floorAwareTableProperties = reader.ReadCIMElement<CIMFloorAwareTableProperties>();
                return true;
            }

            if (reader.Name == _xml_element_TimeFields)
            {
                _timeFields = reader.ReadCIMElement<CIMTimeTableDefinition>();
                return true;
            }

            if (reader.Name == _xml_element_TimeDefinition)
            {
                _timeDefinition = reader.ReadCIMElement<CIMTimeDataDefinition>();
                return true;
            }

            if (reader.Name == _xml_element_TimeDisplayDefinition)
            {
                _timeDisplayDefinition = reader.ReadCIMElement<CIMTimeDisplayDefinition>();
                return true;
            }

            if (reader.Name == _xml_element_RangeDefinitions)
            {
                _rangeDefinitions = reader.ReadCIMArrayElement<CIMRangeDefinition>();
                return true;
            }

            if (reader.Name == _xml_element_ActiveRangeName)
            {
                _activeRangeName = reader.ReadBasicElement<string>();
                return true;
            }  

            // Returning false on an unknown name leaves the element unread, so the caller decides
            // what happens to it.
            return false;
        }

        /// <summary>
        /// Writes the base elements first, then one element per field in the same order as the
        /// property declarations. ReadXmlElement matches by name, so the order of this class's
        /// elements is not needed for reading back, but base elements always come first in the
        /// output. Arrays go through WriteArrayElement and every other field through WriteElement,
        /// and each call passes false as its last argument.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement(_xml_element_Snappable, _snappable, false);
            writer.WriteElement(_xml_element_Renderer, _renderer, false);
            writer.WriteElement(_xml_element_FeatureElevationExpression, _featureElevationExpression, false);
            writer.WriteElement(_xml_element_FeatureElevationExpressionInfo, _featureElevationExpressionInfo, false);
            writer.WriteArrayElement(_xml_element_LabelClasses, _labelClasses, false);
            writer.WriteElement(_xml_element_LabelVisibility, _labelVisibility, false);
            writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);
            writer.WriteElement(_xml_element_UseRealWorldSymbolSizes, _useRealWorldSymbolSizes, false);
            // WriteArrayElement serves both the CIM object arrays and this long array. On the
            // reading side the two kinds use different readers.
            writer.WriteArrayElement(_xml_element_ExclusionSet, _exclusionSet, false);
            writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression, false);
            writer.WriteElement(_xml_element_DefinitionExpressionName, _definitionExpressionName, false);
            writer.WriteArrayElement(_xml_element_DefinitionFilterChoices, _definitionFilterChoices, false);
            writer.WriteElement(_xml_element_AssociatedFeatureLayerURI, _associatedFeatureLayerURI, false);
            // The enum value is handed to WriteElement like the bool and string fields, which
            // pairs with the generic ReadBasicElement call on the reading side.
            writer.WriteElement(_xml_element_IndexedSceneLayerType, _indexedSceneLayerType, false);
            writer.WriteElement(_xml_element_Selectable, _selectable, false);
            writer.WriteElement(_xml_element_SelectionSetURI, _selectionSetURI, false);
            writer.WriteElement(_xml_element_ModificationLayerURI, _modificationLayerURI, false);
            writer.WriteElement(_xml_element_ModificationLayerEnabled, _modificationLayerEnabled, false);
            writer.WriteElement(_xml_element_UsePredefinedMaxScreenThreshold, _usePredefinedMaxScreenThreshold, false);
            writer.WriteElement(_xml_element_FloorAwareTableProperties, _floorAwareTableProperties, false);
            writer.WriteElement(_xml_element_TimeFields, _timeFields, false);
            writer.WriteElement(_xml_element_TimeDefinition, _timeDefinition, false);
            writer.WriteElement(_xml_element_TimeDisplayDefinition, _timeDisplayDefinition, false);
            writer.WriteArrayElement(_xml_element_RangeDefinitions, _rangeDefinitions, false);
            writer.WriteElement(_xml_element_ActiveRangeName, _activeRangeName, false);
        }
        #endregion [XML IO]

        #region [JSON IO]

        /// <summary>
        /// The JSON form uses these camelCase names, which differ from the PascalCase XML names
        /// only in their first letter. They are separate constants, so renaming one set leaves the
        /// other format untouched.
        /// </summary>
        private const string _json_property_snappable = "snappable";
        private const string _json_property_renderer = "renderer";
        private const string _json_property_featureElevationExpression = "featureElevationExpression";
        private const string _json_property_featureElevationExpressionInfo = "featureElevationExpressionInfo";
        private const string _json_property_labelClasses = "labelClasses";
        private const string _json_property_labelVisibility = "labelVisibility";
        private const string _json_property_dataConnection = "dataConnection";
        private const string _json_property_useRealWorldSymbolSizes = "useRealWorldSymbolSizes";
        private const string _json_property_exclusionSet = "exclusionSet";
        private const string _json_property_definitionExpression = "definitionExpression";
        private const string _json_property_definitionExpressionName = "definitionExpressionName";
        private const string _json_property_definitionFilterChoices = "definitionFilterChoices";
        private const string _json_property_associatedFeatureLayerURI = "associatedFeatureLayerURI";
        private const string _json_property_indexedSceneLayerType = "indexedSceneLayerType";
        private const string _json_property_selectable = "selectable";
        private const string _json_property_selectionSetURI = "selectionSetURI";
        private const string _json_property_modificationLayerURI = "modificationLayerURI";
        private const string _json_property_modificationLayerEnabled = "modificationLayerEnabled";
        private const string _json_property_usePredefinedMaxScreenThreshold = "usePredefinedMaxScreenThreshold";
        private const string _json_property_floorAwareTableProperties = "floorAwareTableProperties";
        private const string _json_property_timeFields = "timeFields";
        private const string _json_property_timeDefinition = "timeDefinition";
        private const string _json_property_timeDisplayDefinition = "timeDisplayDefinition";
        private const string _json_property_rangeDefinitions = "rangeDefinitions";
        private const string _json_property_activeRangeName = "activeRangeName";

        /// <summary>
        /// Adds this class's members to the JObject the base call has already filled. Value
        /// properties carry a boolean flag. For each bool field the flag passed equals that field's
        /// initializer: true for snappable, selectable, modificationLayerEnabled and
        /// usePredefinedMaxScreenThreshold, and false for labelVisibility and
        /// useRealWorldSymbolSizes. Every string field passes true and no settings. CIM objects and
        /// their arrays use dedicated helpers that receive the settings.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_snappable, _snappable, true, settings);
            jObject.AddCIMObjectProperty(_json_property_renderer, _renderer, settings);
            jObject.AddValueProperty(_json_property_featureElevationExpression, _featureElevationExpression, true);
            jObject.AddCIMObjectProperty(_json_property_featureElevationExpressionInfo, _featureElevationExpressionInfo, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_labelClasses, _labelClasses, settings);
            jObject.AddValueProperty(_json_property_labelVisibility, _labelVisibility, false, settings);
            jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
            jObject.AddValueProperty(_json_property_useRealWorldSymbolSizes, _useRealWorldSymbolSizes, false, settings);
            // The long array goes through the generic simple-array helper, which takes no settings
            // argument.
            jObject.AddSimpleArrayProperty<long>(_json_property_exclusionSet, _exclusionSet);
            jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression, true);
            jObject.AddValueProperty(_json_property_definitionExpressionName, _definitionExpressionName, true);
            jObject.AddCIMObjectArrayProperty(_json_property_definitionFilterChoices, _definitionFilterChoices, settings);
            jObject.AddValueProperty(_json_property_associatedFeatureLayerURI, _associatedFeatureLayerURI, true);
            // The layer type is stored through the JObject indexer as the enum member's name, so
            // Point becomes the string "Point". The indexer replaces any value already under that
            // key. An integer that names no member, which a binary read can produce, would be
            // written as its digits.
            jObject[_json_property_indexedSceneLayerType] = _indexedSceneLayerType.ToString();
            jObject.AddValueProperty(_json_property_selectable, _selectable, true, settings);
            jObject.AddValueProperty(_json_property_selectionSetURI, _selectionSetURI, true);
            jObject.AddValueProperty(_json_property_modificationLayerURI, _modificationLayerURI, true);
            jObject.AddValueProperty(_json_property_modificationLayerEnabled, _modificationLayerEnabled, true, settings);
            jObject.AddValueProperty(_json_property_usePredefinedMaxScreenThreshold, _usePredefinedMaxScreenThreshold, true, settings);
            jObject.AddCIMObjectProperty(_json_property_floorAwareTableProperties, _floorAwareTableProperties, settings);
            jObject.AddCIMObjectProperty(_json_property_timeFields, _timeFields, settings);
            jObject.AddCIMObjectProperty(_json_property_timeDefinition, _timeDefinition, settings);
            jObject.AddCIMObjectProperty(_json_property_timeDisplayDefinition, _timeDisplayDefinition, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_rangeDefinitions, _rangeDefinitions, settings);
            jObject.AddValueProperty(_json_property_activeRangeName, _activeRangeName, true);
        }

        /// <summary>
        /// Reads back the same member names that Serialize writes, after the base has read its own.
        /// Each field is passed by ref so the helper can store into it directly, bypassing the
        /// setters and raising no notification.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_snappable, ref _snappable);
            jObject.TrySetCIMObjectMember(_json_property_renderer, ref _renderer, settings);
            jObject.TrySetSimpleMember(_json_property_featureElevationExpression, ref _featureElevationExpression);
            jObject.TrySetCIMObjectMember(_json_property_featureElevationExpressionInfo, ref _featureElevationExpressionInfo, settings);
            jObject.TrySetCIMObjectArrayMember(_json_property_labelClasses, ref _labelClasses, settings);
            jObject.TrySetSimpleMember(_json_property_labelVisibility, ref _labelVisibility);
            jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
            jObject.TrySetSimpleMember(_json_property_useRealWorldSymbolSizes, ref _useRealWorldSymbolSizes);
            // The long array has its own simple-array helper, mirroring AddSimpleArrayProperty in
            // Serialize.
            jObject.TrySetSimpleArrayMember(_json_property_exclusionSet, ref _exclusionSet);
            jObject.TrySetSimpleMember(_json_property_definitionExpression, ref _definitionExpression);
            jObject.TrySetSimpleMember(_json_property_definitionExpressionName, ref _definitionExpressionName);
            jObject.TrySetCIMObjectArrayMember(_json_property_definitionFilterChoices, ref _definitionFilterChoices, settings);
            jObject.TrySetSimpleMember(_json_property_associatedFeatureLayerURI, ref _associatedFeatureLayerURI);
            // A dedicated enum helper reads this member, pairing with the member-name string that
            // Serialize writes.
            jObject.TrySetEnumMember(_json_property_indexedSceneLayerType, ref _indexedSceneLayerType);
            jObject.TrySetSimpleMember(_json_property_selectable, ref _selectable);
            jObject.TrySetSimpleMember(_json_property_selectionSetURI, ref _selectionSetURI);
            jObject.TrySetSimpleMember(_json_property_modificationLayerURI, ref _modificationLayerURI);
            jObject.TrySetSimpleMember(_json_property_modificationLayerEnabled, ref _modificationLayerEnabled);
            jObject.TrySetSimpleMember(_json_property_usePredefinedMaxScreenThreshold, ref _usePredefinedMaxScreenThreshold);
            jObject.TrySetCIMObjectMember(_json_property_floorAwareTableProperties, ref _floorAwareTableProperties, settings);
            jObject.TrySetCIMObjectMember(_json_property_timeFields, ref _timeFields, settings);
            jObject.TrySetCIMObjectMember(_json_property_timeDefinition, ref _timeDefinition, settings);
            jObject.TrySetCIMObjectMember(_json_property_timeDisplayDefinition, ref _timeDisplayDefinition, settings);
            jObject.TrySetCIMObjectArrayMember(_json_property_rangeDefinitions, ref _rangeDefinitions, settings);
            jObject.TrySetSimpleMember(_json_property_activeRangeName, ref _activeRangeName);
        }

        /// <summary>
        /// Static entry point that turns a JSON string into a new CIMIndexedSceneLayer through
        /// JsonUtils. The settings argument can be omitted and then defaults to null.
        /// </summary>
        public static CIMIndexedSceneLayer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMIndexedSceneLayer>(json, settings);
        }

        /// <summary>
        /// Hands this instance and the settings, null by default, to JsonUtils.ToJson.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Returns the result of ProJsonUtils.Clone already typed as CIMIndexedSceneLayer, so
        /// callers need no cast.
        /// </summary>
        public CIMIndexedSceneLayer Clone()
        {
            return ProJsonUtils.Clone<CIMIndexedSceneLayer>(this);
        }
        #endregion [JSON IO]

        #region [Binary IO]

        /// <summary>
        /// This fixed GUID identifies the type in the binary form, and Serialize writes it at the
        /// head of a record when writeCLSID is true. The getter-only auto-property with an
        /// initializer returns the same Guid on every access.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("BC66C52D-76D4-41FC-9865-3962A6DCD165");

        /// <summary>
        /// Reads the base part and then every field in exactly the order Serialize writes them. The
        /// format carries no names or tags, so a field added, removed or moved on one side must be
        /// changed the same way on the other, or every later value is read from the wrong bytes.
        /// Nothing here reads the CLSID that Serialize may write first, so the stream must already
        /// be past it. Unlike the XML and JSON readers, this one overwrites every field.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            _snappable = reader.ReadVariantBool(true);
            // The as cast gives null instead of throwing when the object read is not a
            // CIMRenderer. The other CIM object reads below behave the same way for their own
            // types.
            _renderer = reader.ReadCIMObject() as CIMRenderer;
            // Strings use the CharacterCount size type, which must match the size type
            // BinaryUtil.WriteString uses for the same field.
            _featureElevationExpression = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _featureElevationExpressionInfo = reader.ReadCIMObject() as CIMExpressionInfo;
            // Arrays of CIM objects are filled through a ref parameter, whereas the long array
            // read below is returned as a value.
            BinaryUtil.ReadCIMObjectArray(ref _labelClasses, reader);
            _labelVisibility = reader.ReadVariantBool(true);
            _dataConnection = reader.ReadCIMObject() as CIMDataConnection;
            _useRealWorldSymbolSizes = reader.ReadVariantBool(true);
            _exclusionSet = BinaryUtil.ReadLongArray(reader);
            _definitionExpression = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _definitionExpressionName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.ReadCIMObjectArray(ref _definitionFilterChoices, reader);
            _associatedFeatureLayerURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            // The cast accepts any Int32, so a value written by Serialize comes back unchanged
            // even if it names no defined member.
            _indexedSceneLayerType = (IndexedSceneLayerType)reader.ReadInt32();
            _selectable = reader.ReadVariantBool(true);
            _selectionSetURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _modificationLayerURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _modificationLayerEnabled = reader.ReadVariantBool(true);
            _usePredefinedMaxScreenThreshold = reader.ReadVariantBool(true);
            _floorAwareTableProperties = reader.ReadCIMObject() as CIMFloorAwareTableProperties;
            _timeFields = reader.ReadCIMObject() as CIMTimeTableDefinition;
            _timeDefinition = reader.ReadCIMObject() as CIMTimeDataDefinition;
            _timeDisplayDefinition = reader.ReadCIMObject() as CIMTimeDisplayDefinition;
            BinaryUtil.ReadCIMObjectArray(ref _rangeDefinitions, reader);
            _activeRangeName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
        }

        /// <summary>
        /// Writes this type's CLSID when writeCLSID is true, then the base part, then each field in
        /// the order Deserialize reads them.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

            // Passes false as the base's writeCLSID, so the base part follows directly and only
            // this type's identifier, if any, heads the record.
            base.Serialize(writer, false);

            // Bools are written with WriteVariantBool, which pairs with the ReadVariantBool calls
            // in Deserialize.
            BinaryUtil.WriteVariantBool(_snappable, writer);
            BinaryUtil.WriteCIMObject(_renderer, writer);
            BinaryUtil.WriteString(_featureElevationExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_featureElevationExpressionInfo, writer);
            // Arrays of CIM objects and the long array below go through separate BinaryUtil
            // writers, matching ReadCIMObjectArray and ReadLongArray on the reading side.
            BinaryUtil.WriteCIMObjectArray(_labelClasses, writer);
            BinaryUtil.WriteVariantBool(_labelVisibility, writer);
            BinaryUtil.WriteCIMObject(_dataConnection, writer);
            BinaryUtil.WriteVariantBool(_useRealWorldSymbolSizes, writer);
            BinaryUtil.WriteSimpleArray(_exclusionSet, writer);
            BinaryUtil.WriteString(_definitionExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_definitionExpressionName, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObjectArray(_definitionFilterChoices, writer);
            BinaryUtil.WriteString(_associatedFeatureLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Convert.ToInt32 yields the enum's numeric value, and BinaryWriter.Write(int) stores
            // it as four bytes, which is what ReadInt32 in Deserialize consumes.
            writer.Write(Convert.ToInt32(_indexedSceneLayerType));
            BinaryUtil.WriteVariantBool(_selectable, writer);
            BinaryUtil.WriteString(_selectionSetURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_modificationLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_modificationLayerEnabled, writer);
            BinaryUtil.WriteVariantBool(_usePredefinedMaxScreenThreshold, writer);
            BinaryUtil.WriteCIMObject(_floorAwareTableProperties, writer);
            BinaryUtil.WriteCIMObject(_timeFields, writer);
            BinaryUtil.WriteCIMObject(_timeDefinition, writer);
            BinaryUtil.WriteCIMObject(_timeDisplayDefinition, writer);
            BinaryUtil.WriteCIMObjectArray(_rangeDefinitions, writer);
            // ActiveRangeName is the last value in the record. A field appended after it needs a
            // matching read placed after the ActiveRangeName read in Deserialize.
            BinaryUtil.WriteString(_activeRangeName, writer, BinaryUtil.StringSizeType.CharacterCount);
        }
        #endregion [Binary IO]
    }
}
