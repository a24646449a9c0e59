using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// The invalid event rule checks whether all events are covered by routes and match their measures.
	/// </summary>
	public class CIMInvalidEventRule : CIMReviewerDependentValidationRule
	{
		#region Member variables
		/// <summary>
		/// Each XML element name here also serves as the property name passed to
		/// RaisePropertyChanged, so renaming a constant changes both the stored XML tag and the
		/// name that change listeners see.
		/// </summary>
		private const string _xml_element_EventSourceRouteID = "EventSourceRouteID";
		private const string _xml_element_EventSourceFromMeasure = "EventSourceFromMeasure";
		private const string _xml_element_EventSourceToMeasure = "EventSourceToMeasure";
		private const string _xml_element_RouteSourceRouteID = "RouteSourceRouteID";
		private const string _xml_element_FindOrphans = "FindOrphans";
		private const string _xml_element_FindGaps = "FindGaps";
		private const string _xml_element_MeasureTolerance = "MeasureTolerance";
		private const string _xml_element_FindInvalidMeasures = "FindInvalidMeasures";
		private const string _xml_element_FindOverlaps = "FindOverlaps";

		/// <summary>
		/// These fields are set directly by the XML and JSON readers. Loading a rule therefore
		/// raises no property-change notifications; only the public setters do.
		/// </summary>
		private string _eventSourceRouteID;
		private string _eventSourceFromMeasure;
		private string _eventSourceToMeasure;
		private string _routeSourceRouteID;
		private bool _findOrphans;
		private bool _findGaps;
		/// <summary>
		/// No range is enforced here, so a negative or NaN tolerance is stored and serialized as
		/// given.
		/// </summary>
		private double _measureTolerance;
		private bool _findInvalidMeasures;
		private bool _findOverlaps;
		#endregion
		
		#region Properties

		/// <summary>
		/// Field name for the event Route ID field.
		/// </summary>
		public string EventSourceRouteID
		{
			get
			{
				return this._eventSourceRouteID;
			}
			// The change notification is raised on every assignment, even when the new value
			// equals the old one, because the setter does not compare them.
			set
			{
				this._eventSourceRouteID = value;
				this.RaisePropertyChanged(_xml_element_EventSourceRouteID);
			}
		}

		/// <summary>
		/// Field name for the event From Measure field
		/// </summary>
		public string EventSourceFromMeasure
		{
			get
			{
				return this._eventSourceFromMeasure;
			}
			set
			{
				this._eventSourceFromMeasure = value;
				this.RaisePropertyChanged(_xml_element_EventSourceFromMeasure);
			}
		}

		/// <summary>
		/// Field name for the event To Measure field
		/// </summary>
		public string EventSourceToMeasure
		{
			get
			{
				return this._eventSourceToMeasure;
			}
			set
			{
				this._eventSourceToMeasure = value;
				this.RaisePropertyChanged(_xml_element_EventSourceToMeasure);
			}
		}

		/// <summary>
		/// Field name for the route Route ID field
		/// </summary>
		public string RouteSourceRouteID
		{
			get
			{
				return this._routeSourceRouteID;
			}
			set
			{
				this._routeSourceRouteID = value;
				this.RaisePropertyChanged(_xml_element_RouteSourceRouteID);
			}
		}

		/// <summary>
		/// When true, marks events that have no matching route.
		/// </summary>
		public bool FindOrphans
		{
			get
			{
				return this._findOrphans;
			}
			set
			{
				this._findOrphans = value;
				this.RaisePropertyChanged(_xml_element_FindOrphans);
			}
		}

		/// <summary>
		/// When true, marks routes contains segments uncovered by an event.
		/// </summary>
		public bool FindGaps
		{
			get
			{
				return this._findGaps;
			}
			set
			{
				this._findGaps = value;
				this.RaisePropertyChanged(_xml_element_FindGaps);
			}
		}

		/// <summary>
		/// Specifies a tolerance for measure comparison.
		/// Differences in measure values of the matched events and route that are smaller or equal to the tolerance value are ignored.
		/// </summary>
		public double MeasureTolerance
		{
			get
			{
				return this._measureTolerance;
			}
			// The setter accepts any double without validation.
			set
			{
				this._measureTolerance = value;
				this.RaisePropertyChanged(_xml_element_MeasureTolerance);
			}
		}

		/// <summary>
		/// When true, marks matching events that have ToMeasure lower than FromMeasure and are outside the From/To measures of their matching routes.
		/// </summary>
		public bool FindInvalidMeasures
		{
			get
			{
				return this._findInvalidMeasures;
			}
			set
			{
				this._findInvalidMeasures = value;
				this.RaisePropertyChanged(_xml_element_FindInvalidMeasures);
			}
		}

		/// <summary>
		/// When true, checks for event overlaps.
		/// </summary>
		public bool FindOverlaps
		{
			get
			{
				return this._findOverlaps;
			}
			set
			{
				this._findOverlaps = value;
				this.RaisePropertyChanged(_xml_element_FindOverlaps);
			}
		}
		#endregion

		/// <summary>
		/// Reads a CIMInvalidEventRule object from xml.
		/// </summary>
        /// <remarks>Xml overloads are provided for backwards compatibility only and may be removed in subsequent releases.
        /// Use json overloads instead.</remarks>
		/// <param name="xml">The xml representation as a string.</param>
		/// <returns>CIMInvalidEventRule.</returns>
		public static CIMInvalidEventRule FromXml(string xml)
		{
			// Parsing is delegated to the shared XML reader, which reaches this class's elements
			// through the ReadXmlElement override below.
			return XmlReaderExtensions.FromXml<CIMInvalidEventRule>(xml);
		}

		/// <summary>
		/// Writes a CIMInvalidEventRule object to an xml fragment.
		/// </summary>
        /// <remarks>Xml overloads are provided for backwards compatibility only and may be removed in subsequent releases.
        /// Use json overloads instead.</remarks>
		/// <returns>The xml representation as a string.</returns>
		public override string ToXml()
		{
			return XmlWriterExtensions.ToXml(this);
		}

		#region XML reading code
		/// <summary>
		/// Overridden ReadXmlElement method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="reader"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader">XmlReader</see>.</param>
		/// <returns><c>true</c> if reading into element occurred; otherwise <c>false</c>.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base classes get the first chance at each element, so their fields (secondary
			// datasets, definition expression, ignore fields and anything higher up) are matched
			// before this class's names. An element name that a base class already handles would
			// never reach the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			// class CIMInvalidEventRule ---------------------------------------------------------------------
			if (reader.Name == _xml_element_EventSourceRouteID)
			{
				//System.String
				this._eventSourceRouteID = reader.ReadBasicElement<System.String>();
				return true;
			}

			if (reader.Name == _xml_element_EventSourceFromMeasure)
			{
				//System.String
				this._eventSourceFromMeasure = reader.ReadBasicElement<System.String>();
				return true;
			}

			if (reader.Name == _xml_element_EventSourceToMeasure)
			{
				//System.String
				this._eventSourceToMeasure = reader.ReadBasicElement<System.String>();
				return true;
			}

			if (reader.Name == _xml_element_RouteSourceRouteID)
			{
				//System.String
				this._routeSourceRouteID = reader.ReadBasicElement<System.String>();
				return true;
			}

			if (reader.Name == _xml_element_FindOrphans)
			{
				//System.Boolean
				this._findOrphans = reader.ReadBasicElement<System.Boolean>();
				return true;
			}

			if (reader.Name == _xml_element_FindGaps)
			{
				//System.Boolean
				this._findGaps = reader.ReadBasicElement<System.Boolean>();
				return true;
			}

			// The tolerance is read as a double. Any value written by WriteXmlElements round-trips
			// through this branch.
			if (reader.Name == _xml_element_MeasureTolerance)
			{
				//System.Double
				this._measureTolerance = reader.ReadBasicElement<System.Double>();
				return true;
			}

			if (reader.Name == _xml_element_FindInvalidMeasures)
			{
				//System.Boolean
				this._findInvalidMeasures = reader.ReadBasicElement<System.Boolean>();
				return true;
			}

			if (reader.Name == _xml_element_FindOverlaps)
			{
				//System.Boolean
				this._findOverlaps = reader.ReadBasicElement<System.Boolean>();
				return true;
			}

			// False means the element belongs to neither this class nor its bases.
			return false;
		}
		#endregion

		#region XML writing code

		/// <summary>
		/// Overridden WriteXmlElements method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="writer"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter">XmlWriter</see>.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base members are written first, so the XML element order is base-to-derived. This is
			// the same order in which ReadXmlElement tries to match them.
			base.WriteXmlElements(writer);
			// write members of class CIMInvalidEventRule ------------------------------------

			//System.String
			writer.WriteElement(_xml_element_EventSourceRouteID, this._eventSourceRouteID);

			//System.String
			writer.WriteElement(_xml_element_EventSourceFromMeasure, this._eventSourceFromMeasure);

			//System.String
			writer.WriteElement(_xml_element_EventSourceToMeasure, this._eventSourceToMeasure);

			//System.String
			writer.WriteElement(_xml_element_RouteSourceRouteID, this._routeSourceRouteID);

			//System.Boolean
			writer.WriteElement(_xml_element_FindOrphans, this._findOrphans);

			//System.Boolean
			writer.WriteElement(_xml_element_FindGaps, this._findGaps);

			//System.Double
			writer.WriteElement(_xml_element_MeasureTolerance, this._measureTolerance);

			//System.Boolean
			writer.WriteElement(_xml_element_FindInvalidMeasures, this._findInvalidMeasures);

			//System.Boolean
			writer.WriteElement(_xml_element_FindOverlaps, this._findOverlaps);
		}
		#endregion

		#region JSON code

		/// <summary>
		/// The JSON property names are camelCase and kept separate from the PascalCase XML names.
		/// Both sets must stay in step with stored documents, because changing either one breaks
		/// reading of existing rules in that format.
		/// </summary>
		private const string _json_property_eventSourceRouteID = "eventSourceRouteID";
		private const string _json_property_eventSourceFromMeasure = "eventSourceFromMeasure";
		private const string _json_property_eventSourceToMeasure = "eventSourceToMeasure";
		private const string _json_property_routeSourceRouteID = "routeSourceRouteID";
		private const string _json_property_findOrphans = "findOrphans";
		private const string _json_property_findGaps = "findGaps";
		private const string _json_property_measureTolerance = "measureTolerance";
		private const string _json_property_findInvalidMeasures = "findInvalidMeasures";
		private const string _json_property_findOverlaps = "findOverlaps";

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be serialized.</param>
        /// <param name="settings">Allows presentation settings to be applied during serialization.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The base properties are added to the same JObject before this class's properties. A
			// derived property that reused a base name would overwrite the base value.
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_eventSourceRouteID, this._eventSourceRouteID, true);
			jObject.AddValueProperty(_json_property_eventSourceFromMeasure, this._eventSourceFromMeasure, true);
			jObject.AddValueProperty(_json_property_eventSourceToMeasure, this._eventSourceToMeasure, true);
			jObject.AddValueProperty(_json_property_routeSourceRouteID, this._routeSourceRouteID, true);
			jObject.AddValueProperty(_json_property_findOrphans, this._findOrphans, false);
			jObject.AddValueProperty(_json_property_findGaps, this._findGaps, false);
			// The third argument is the default value for the tolerance, written as a long decimal
			// literal that equals 0.0.
			jObject.AddValueProperty(_json_property_measureTolerance, this._measureTolerance, 0.000000000000000000000000000);
			jObject.AddValueProperty(_json_property_findInvalidMeasures, this._findInvalidMeasures, false);
			jObject.AddValueProperty(_json_property_findOverlaps, this._findOverlaps, false);
		}

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be deserialized.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// The base classes are populated first, mirroring the order used in Serialize.
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_eventSourceRouteID, ref this._eventSourceRouteID);
			jObject.TrySetSimpleMember(_json_property_eventSourceFromMeasure, ref this._eventSourceFromMeasure);
			jObject.TrySetSimpleMember(_json_property_eventSourceToMeasure, ref this._eventSourceToMeasure);
			jObject.TrySetSimpleMember(_json_property_routeSourceRouteID, ref this._routeSourceRouteID);
			jObject.TrySetSimpleMember(_json_property_findOrphans, ref this._findOrphans);
			jObject.TrySetSimpleMember(_json_property_findGaps, ref this._findGaps);
			// The tolerance is read back as a double. No clamping is applied, which matches the
			// setter.
			jObject.TrySetSimpleMember(_json_property_measureTolerance, ref this._measureTolerance);
			jObject.TrySetSimpleMember(_json_property_findInvalidMeasures, ref this._findInvalidMeasures);
			jObject.TrySetSimpleMember(_json_property_findOverlaps, ref this._findOverlaps);
		}

        /// <summary>
        /// Reads a CIMInvalidEventRule object from json.
        /// </summary>
        /// <param name="json">The json representation as a string.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
        /// <returns>CIMInvalidEventRule.</returns>
		public static CIMInvalidEventRule FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The optional settings are passed straight through, and null is allowed by the
			// default parameter.
			return json.FromJson<CIMInvalidEventRule>(settings);
		}

        /// <summary>
        /// Writes a CIMInvalidEventRule object to a json fragment.
        /// </summary>
        /// <param name="settings">Allows certain settings to be used during serialization.</param>
        /// <returns>The json representation as a string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Serialization goes through the shared JSON helper, which calls the Serialize
			// override above.
			return JsonUtils.ToJson(this, settings);
		}
		#endregion
	}

	/// <summary>
	/// Invalid field values can be found using partial composite key values, and by evaluating the monotonicity of those composite key values.
	/// Composite key values can be grouped by key fields, and subsequently ordered by order fields.
	/// </summary>
	public class CIMMonotonicityRule : CIMReviewerIndependentValidationRule
	{
		#region Member variables
		/// <summary>
		/// As in the other rule classes, these names serve as both XML tags and property-change
		/// names.
		/// </summary>
		private const string _xml_element_LevelValuesAreError = "LevelValuesAreError";
		private const string _xml_element_NonMonotonicValuesAreError = "NonMonotonicValuesAreError";
		private const string _xml_element_EvaluationType = "EvaluationType";
		private const string _xml_element_MonotonicityDirection = "MonotonicityDirection";

		/// <summary>
		/// The two flags are stored independently, so nothing here prevents both from being true or
		/// both from being false at once.
		/// </summary>
		private bool _levelValuesAreError;
		private bool _nonMonotonicValuesAreError;
		/// <summary>
		/// This field starts as the enum's default member until a value is set or read.
		/// </summary>
		private ReviewerMonotonicityEvaluationType _evaluationType;
		private ReviewerMonotonicityDirection _monotonicityDirection;
		#endregion

		#region Properties
		/// <summary>
		/// A form of monotonicity evaluation in which each composite key value is evaluated in comparison to order fields; level counts are totaled for each key; and the level counts are evaluated to determine that each are within a given tolerance of the mean. Since this method averages results, an individual key can pass as monotonic when one or more of its values are not monotonic.
		/// </summary>
		public bool LevelValuesAreError
		{
			get
			{
				return this._levelValuesAreError;
			}
			// The setter raises the change notification unconditionally and does not check this
			// flag against NonMonotonicValuesAreError.
			set
			{
				this._levelValuesAreError = value;
				this.RaisePropertyChanged(_xml_element_LevelValuesAreError);
			}
		}

		/// <summary>
		/// A form of monotonicity evaluation in which an error is generated for any composite key value that is not monotonic sequence against the order fields. Since this method checks each and every key, non-monotonic keys are discovered regardless of whether or not their level counts match their peers.
		/// </summary>
		public bool NonMonotonicValuesAreError
		{
			get
			{
				return this._nonMonotonicValuesAreError;
			}
			set
			{
				this._nonMonotonicValuesAreError = value;
				this.RaisePropertyChanged(_xml_element_NonMonotonicValuesAreError);
			}
		}

		/// <summary>
		/// Valid values are:
		///
		/// MONOTONICITY_EVALUATION_TYPE_PARTITION_TOLERANCE
		/// MONOTONICITY_EVALUATION_TYPE_CHECK_EACH_ROW
		/// </summary>
		public ReviewerMonotonicityEvaluationType EvaluationType
		{
			get
			{
				return this._evaluationType;
			}
			// Any enum value is accepted here, including an undefined numeric value cast to the
			// enum type.
			set
			{
				this._evaluationType = value;
				this.RaisePropertyChanged(_xml_element_EvaluationType);
			}
		}

		/// <summary>
		/// Valid values are:
		///
		/// MONOTONICITY_DIRECTION_INCREASING
		/// MONOTONICITY_DIRECTION_DECREASING
		/// </summary>
		public ReviewerMonotonicityDirection MonotonicityDirection
		{
			get
			{
				return this._monotonicityDirection;
			}
			set
			{
				this._monotonicityDirection = value;
				this.RaisePropertyChanged(_xml_element_MonotonicityDirection);
			}
		}
		#endregion

		/// <summary>
		/// Reads a CIMMonotonicityRule object from xml.
		/// </summary>
        /// <remarks>Xml overloads are provided for backwards compatibility only and may be removed in subsequent releases.
        /// Use json overloads instead.</remarks>
		/// <param name="xml">The xml representation as a string.</param>
		/// <returns>CIMMonotonicityRule.</returns>
		public static CIMMonotonicityRule FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMMonotonicityRule>(xml);
		}

		/// <summary>
		/// Writes a CIMMonotonicityRule object to an xml fragment.
		/// </summary>
        /// <remarks>Xml overloads are provided for backwards compatibility only and may be removed in subsequent releases.
        /// Use json overloads instead.</remarks>
		/// <returns>The xml representation as a string.</returns>
		public override string ToXml()
		{
			return XmlWriterExtensions.ToXml(this);
		}

		#region XML reading code
		/// <summary>
		/// Overridden ReadXmlElement method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="reader"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader">XmlReader</see>.</param>
		/// <returns><c>true</c> if reading into element occurred; otherwise <c>false</c>.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base classes are tried first; the independent base adds no elements of its own,
			// so the checks fall through to the validation-rule base.
			if (base.ReadXmlElement(reader))
				return true;

			// class CIMMonotonicityRule ---------------------------------------------------------------------
			if (reader.Name == _xml_element_LevelValuesAreError)
			{
				//System.Boolean
				this._levelValuesAreError = reader.ReadBasicElement<System.Boolean>();
				return true;
			}

			if (reader.Name == _xml_element_NonMonotonicValuesAreError)
			{
				//System.Boolean
				this._nonMonotonicValuesAreError = reader.ReadBasicElement<System.Boolean>();
				return true;
			}

			// The enum is read through the generic basic reader. The text written by WriteElement
			// for this enum must parse back to the same member.
			if (reader.Name == _xml_element_EvaluationType)
			{
				//ArcGIS.Core.Internal.CIM.ReviewerMonotonicityEvaluationType
				this._evaluationType = reader.ReadBasicElement<ReviewerMonotonicityEvaluationType>();
				return true;
			}

			if (reader.Name == _xml_element_MonotonicityDirection)
			{
				//ArcGIS.Core.Internal.CIM.ReviewerMonotonicityDirection
				this._monotonicityDirection = reader.ReadBasicElement<ReviewerMonotonicityDirection>();
				return true;
			}

			return false;
		}
		#endregion

		#region XML writing code

		/// <summary>
		/// Overridden WriteXmlElements method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="writer"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter">XmlWriter</see>.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// The base elements are written before the two flags and the two enum values.
			base.WriteXmlElements(writer);
			// write members of class CIMMonotonicityRule ------------------------------------

			//System.Boolean
			writer.WriteElement(_xml_element_LevelValuesAreError, this._levelValuesAreError);

			//System.Boolean
			writer.WriteElement(_xml_element_NonMonotonicValuesAreError, this._nonMonotonicValuesAreError);

			//ArcGIS.Core.Internal.CIM.ReviewerMonotonicityEvaluationType
			writer.WriteElement(_xml_element_EvaluationType, this._evaluationType);

			//ArcGIS.Core.Internal.CIM.ReviewerMonotonicityDirection
			writer.WriteElement(_xml_element_MonotonicityDirection, this._monotonicityDirection);
		}
		#endregion

		#region JSON code

		private const string _json_property_levelValuesAreError = "levelValuesAreError";
		private const string _json_property_nonMonotonicValuesAreError = "nonMonotonicValuesAreError";
		private const string _json_property_evaluationType = "evaluationType";
		private const string _json_property_monotonicityDirection = "monotonicityDirection";

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be serialized.</param>
        /// <param name="settings">Allows presentation settings to be applied during serialization.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The base classes serialize first into the shared JObject.
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_levelValuesAreError, this._levelValuesAreError, false);
			jObject.AddValueProperty(_json_property_nonMonotonicValuesAreError, this._nonMonotonicValuesAreError, false);
			// Enums are written as their member names through ToString rather than as numbers.
			// Renaming an enum member therefore changes the JSON text and breaks reading of rules
			// saved earlier, and an undefined numeric value is written as its digits.
			jObject[_json_property_evaluationType] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(this._evaluationType);
			// These two properties are assigned with the indexer, so they are always present in
			// the output. Unlike the flags, they are not routed through AddValueProperty with a
			// default.
			jObject[_json_property_monotonicityDirection] = this._monotonicityDirection.ToString();
		}

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be deserialized.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_levelValuesAreError, ref this._levelValuesAreError);
			jObject.TrySetSimpleMember(_json_property_nonMonotonicValuesAreError, ref this._nonMonotonicValuesAreError);
			// The enum members are read with the enum-specific helper, which matches the name form
			// written by Serialize.
			jObject.TrySetEnumMember(_json_property_evaluationType, ref this._evaluationType);
			jObject.TrySetEnumMember(_json_property_monotonicityDirection, ref this._monotonicityDirection);
		}

        /// <summary>
        /// Reads a CIMMonotonicityRule object from json.
        /// </summary>
        /// <param name="json">The json representation as a string.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
        /// <returns>CIMMonotonicityRule.</returns>
		public static CIMMonotonicityRule FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMMonotonicityRule>(settings);
		}

        /// <summary>
        /// Writes a CIMMonotonicityRule object to a json fragment.
        /// </summary>
        /// <param name="settings">Allows certain settings to be used during serialization.</param>
        /// <returns>The json representation as a string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion
	}

	/// <summary>
	/// A validation rule that evaluates feature classes and tables for dependencies in other feature classes and tables.
	/// </summary>
	public abstract class CIMReviewerDependentValidationRule : CIMReviewerValidationRule
	{
		#region Member variables
		private const string _xml_element_SecondaryDatasets = "SecondaryDatasets";
		private const string _xml_element_SecondaryLayers = "SecondaryLayers";

		/// <summary>
		/// These arrays are stored by reference. The getter returns the same instance, so changing
		/// an element in place raises no change notification; only assigning a new array does.
		/// </summary>
		private CIMRuleDatasetParameter[] _secondaryDatasets;
		private CIMRuleLayerDescription[] _secondaryLayers;
		#endregion
		
		#region Properties

		/// <summary>
		/// The other feature classes or tables that are used in conjunction with the primary dataset of the rule.
		/// </summary>
		public CIMRuleDatasetParameter[] SecondaryDatasets
		{
			get
			{
				return this._secondaryDatasets;
			}
			// A null array is accepted here and passed on to the writers unchanged.
			set
			{
				this._secondaryDatasets = value;
				this.RaisePropertyChanged(_xml_element_SecondaryDatasets);
			}
		}

		/// <summary>
		/// The other layers that are used in conjunction with the primary dataset of the rule.
		/// </summary>
		public CIMRuleLayerDescription[] SecondaryLayers
		{
			get
			{
				return this._secondaryLayers;
			}
			set
			{
				this._secondaryLayers = value;
				this.RaisePropertyChanged(_xml_element_SecondaryLayers);
			}
		}
		#endregion

		#region XML reading code
		/// <summary>
		/// Overridden ReadXmlElement method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="reader"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader">XmlReader</see>.</param>
		/// <returns><c>true</c> if reading into element occurred; otherwise <c>false</c>.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The validation-rule base matches its elements before the secondary-dataset checks
			// run.
			if (base.ReadXmlElement(reader))
				return true;

			// class CIMReviewerDependentValidationRule ---------------------------------------------------------------------
			if (reader.Name == _xml_element_SecondaryDatasets)
			{
				//ArcGIS.Core.Internal.CIM.CIMRuleDatasetParameter[]
				this._secondaryDatasets = reader.ReadCIMArrayElement<CIMRuleDatasetParameter>();
				return true;
			}

			if (reader.Name == _xml_element_SecondaryLayers)
			{
				//ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription[]
				this._secondaryLayers = reader.ReadCIMArrayElement<CIMRuleLayerDescription>();
				return true;
			}

			return false;
		}
		#endregion

		#region XML writing code

		/// <summary>
		/// Overridden WriteXmlElements method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="writer"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter">XmlWriter</see>.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// The base elements come first, then the datasets, then the layers.
			base.WriteXmlElements(writer);
			// write members of class CIMReviewerDependentValidationRule ------------------------------------

			//ArcGIS.Core.Internal.CIM.CIMRuleDatasetParameter[]
			writer.WriteArrayElement(_xml_element_SecondaryDatasets, this._secondaryDatasets);

			//ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription[]
			writer.WriteArrayElement(_xml_element_SecondaryLayers, this._secondaryLayers);
		}
		#endregion

		#region JSON code

		private const string _json_property_secondaryDatasets = "secondaryDatasets";
		private const string _json_property_secondaryLayers = "secondaryLayers";

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be serialized.</param>
        /// <param name="settings">Allows presentation settings to be applied during serialization.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The object arrays are serialized with the same settings object, so presentation
			// options reach the nested dataset and layer objects.
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_secondaryDatasets, this._secondaryDatasets, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_secondaryLayers, this._secondaryLayers, settings);
		}

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be deserialized.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The settings are passed down so that nested objects deserialize with the same
			// options as the rule itself.
			jObject.TrySetCIMObjectArrayMember(_json_property_secondaryDatasets, ref this._secondaryDatasets, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_secondaryLayers, ref this._secondaryLayers, settings);
		}
		#endregion
	}

	/// <summary>
	/// A validation rule that evaluates only the rows in a feature class or table without interdependencies to other feature classes or tables.
	/// </summary>
	public abstract class CIMReviewerIndependentValidationRule : CIMReviewerValidationRule
	{
		#region XML reading code
		/// <summary>
		/// Overridden ReadXmlElement method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="reader"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader">XmlReader</see>.</param>
		/// <returns><c>true</c> if reading into element occurred; otherwise <c>false</c>.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Every element is either handled by the base or rejected; this level contributes no
			// element names.
			if (base.ReadXmlElement(reader))
				return true;

			// class CIMReviewerIndependentValidationRule ---------------------------------------------------------------------
			return false;
		}
		#endregion

		#region XML writing code

		/// <summary>
		/// Overridden WriteXmlElements method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="writer"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter">XmlWriter</see>.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Nothing is written beyond the base elements.
			base.WriteXmlElements(writer);
		}
		#endregion

		#region JSON code

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be serialized.</param>
        /// <param name="settings">Allows presentation settings to be applied during serialization.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The JSON output is the same as the base output.
			base.Serialize(jObject, settings);
		}

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be deserialized.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		#endregion
	}

	/// <summary>
	/// A validation rule that evaluates the rows in a feature class or table independently.
	/// </summary>
	public class CIMReviewerSimpleValidationRule : CIMReviewerValidationRule
	{
		#region Member variables
		private const string _xml_element_RuleType = "RuleType";

		/// <summary>
		/// The rule type starts as the enum's default member until it is set or read.
		/// </summary>
		private ReviewerSimpleValidationRuleType _ruleType;
		#endregion
		
		#region Properties

		/// <summary>
		/// Specifies the simple checks that are included in the rule.
		/// </summary>
		public ReviewerSimpleValidationRuleType RuleType
		{
			get
			{
				return this._ruleType;
			}
			// The setter stores any value of the enum type without checking it.
			set
			{
				this._ruleType = value;
				this.RaisePropertyChanged(_xml_element_RuleType);
			}
		}
		#endregion

		/// <summary>
		/// Reads a CIMReviewerSimpleValidationRule object from xml.
		/// </summary>
        /// <remarks>Xml overloads are provided for backwards compatibility only and may be removed in subsequent releases.
        /// Use json overloads instead.</remarks>
		/// <param name="xml">The xml representation as a string.</param>
		/// <returns>CIMReviewerSimpleValidationRule.</returns>
		public static CIMReviewerSimpleValidationRule FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMReviewerSimpleValidationRule>(xml);
		}

		/// <summary>
		/// Writes a CIMReviewerSimpleValidationRule object to an xml fragment.
		/// </summary>
        /// <remarks>Xml overloads are provided for backwards compatibility only and may be removed in subsequent releases.
        /// Use json overloads instead.</remarks>
		/// <returns>The xml representation as a string.</returns>
		public override string ToXml()
		{
			return XmlWriterExtensions.ToXml(this);
		}

		#region XML reading code
		/// <summary>
		/// Overridden ReadXmlElement method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="reader"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader">XmlReader</see>.</param>
		/// <returns><c>true</c> if reading into element occurred; otherwise <c>false</c>.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// class CIMReviewerSimpleValidationRule ---------------------------------------------------------------------
			if (reader.Name == _xml_element_RuleType)
			{
				//ArcGIS.Core.Internal.CIM.ReviewerSimpleValidationRuleType
				this._ruleType = reader.ReadBasicElement<ReviewerSimpleValidationRuleType>();
				return true;
			}

			return false;
		}
		#endregion

		#region XML writing code

		/// <summary>
		/// Overridden WriteXmlElements method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="writer"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter">XmlWriter</see>.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// write members of class CIMReviewerSimpleValidationRule ------------------------------------

			//ArcGIS.Core.Internal.CIM.ReviewerSimpleValidationRuleType
			writer.WriteElement(_xml_element_RuleType, this._ruleType);
		}
		#endregion

		#region JSON code

		private const string _json_property_ruleType = "ruleType";

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be serialized.</param>
        /// <param name="settings">Allows presentation settings to be applied during serialization.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The rule type is written as its enum member name through ToString and is always
			// present in the JSON. Renaming a member breaks stored rules.
			jObject[_json_property_ruleType] = this._ruleType.ToString();
		}

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be deserialized.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The value is read with the enum helper, which matches the name form written above.
			jObject.TrySetEnumMember(_json_property_ruleType, ref this._ruleType);
		}

        /// <summary>
        /// Reads a CIMReviewerSimpleValidationRule object from json.
        /// </summary>
        /// <param name="json">The json representation as a string.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
        /// <returns>CIMReviewerSimpleValidationRule.</returns>
		public static CIMReviewerSimpleValidationRule FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMReviewerSimpleValidationRule>(settings);
		}

        /// <summary>
        /// Writes a CIMReviewerSimpleValidationRule object to a json fragment.
        /// </summary>
        /// <param name="settings">Allows certain settings to be used during serialization.</param>
        /// <returns>The json representation as a string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion
	}

	/// <summary>
	/// Represents a validation rule within a layer in the Reviewer session.
	/// </summary>
	public abstract class CIMReviewerValidationRule : CIMValidationRule
	{
		#region Member variables
		private const string _xml_element_RuleDefinitionExpression = "RuleDefinitionExpression";
		private const string _xml_element_IgnoreFields = "IgnoreFields";

		/// <summary>
		/// The expression is kept as raw text and is not parsed or checked here.
		/// </summary>
		private string _ruleDefinitionExpression;
		/// <summary>
		/// This array is stored by reference, as with the secondary arrays. Editing its entries in
		/// place does not raise a notification.
		/// </summary>
		private string[] _ignoreFields;
		#endregion
		
		#region Properties

		/// <summary>
		/// A SQL where clause to restrict the scope of the validation that is performed on the rows in the dataset for this rule.
		/// </summary>
		public string RuleDefinitionExpression
		{
			get
			{
				return this._ruleDefinitionExpression;
			}
			set
			{
				this._ruleDefinitionExpression = value;
				this.RaisePropertyChanged(_xml_element_RuleDefinitionExpression);
			}
		}

		/// <summary>
		/// Field changes are ignored during rule evaluation.
		/// </summary>
		public string[] IgnoreFields
		{
			get
			{
				return this._ignoreFields;
			}
			set
			{
				this._ignoreFields = value;
				this.RaisePropertyChanged(_xml_element_IgnoreFields);
			}
		}
		#endregion

		#region XML reading code
		/// <summary>
		/// Overridden ReadXmlElement method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="reader"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader">XmlReader</see>.</param>
		/// <returns><c>true</c> if reading into element occurred; otherwise <c>false</c>.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The CIMValidationRule base is tried first.
			if (base.ReadXmlElement(reader))
				return true;

			// class CIMReviewerValidationRule ---------------------------------------------------------------------
			if (reader.Name == _xml_element_RuleDefinitionExpression)
			{
				//System.String
				this._ruleDefinitionExpression = reader.ReadBasicElement<System.String>();
				return true;
			}

			if (reader.Name == _xml_element_IgnoreFields)
			{
				//System.String[]
				this._ignoreFields = reader.ReadCIMSimpleArrayElement<System.String>();
				return true;
			}

			return false;
		}
		#endregion

		#region XML writing code

		/// <summary>
		/// Overridden WriteXmlElements method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="writer"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter">XmlWriter</see>.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// The expression is written before the ignored-field array, after the base elements.
			base.WriteXmlElements(writer);
			// write members of class CIMReviewerValidationRule ------------------------------------

			//System.String
			writer.WriteElement(_xml_element_RuleDefinitionExpression, this._ruleDefinitionExpression);

			//System.String[]
			writer.WriteArrayElement(_xml_element_IgnoreFields, this._ignoreFields);
		}
		#endregion

		#region JSON code

		private const string _json_property_ruleDefinitionExpression = "ruleDefinitionExpression";
		private const string _json_property_ignoreFields = "ignoreFields";

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be serialized.</param>
        /// <param name="settings">Allows presentation settings to be applied during serialization.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The expression is routed through AddValueProperty with the same third argument used
			// for the other string fields in this file.
			jObject.AddValueProperty(_json_property_ruleDefinitionExpression, this._ruleDefinitionExpression, true);
			// The string array is written as a simple JSON array of values.
			jObject.AddSimpleArrayProperty(_json_property_ignoreFields, this._ignoreFields);
		}

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be deserialized.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_ruleDefinitionExpression, ref this._ruleDefinitionExpression);
			// The ignored fields are read with the simple-array helper, which pairs with
			// AddSimpleArrayProperty above.
			jObject.TrySetSimpleArrayMember(_json_property_ignoreFields, ref this._ignoreFields);
		}
		#endregion
	}

	/// <summary>
	/// A dataset that's associated with a rule.
	/// </summary>
	public class CIMRuleDatasetParameter : CIMObject
	{
		#region Member variables
		private const string _xml_element_DataConnection = "DataConnection";
		private const string _xml_element_DefinitionExpression = "DefinitionExpression";

		/// <summary>
		/// The data connection is a nested CIM object held by reference. Changes made inside it do
		/// not raise a notification on this parameter.
		/// </summary>
		private ArcGIS.Core.CIM.CIMDataConnection _dataConnection;
		private string _definitionExpression;
		#endregion
		
		#region Properties

		/// <summary>
		/// The workspace and dataset for the associated dataset.
		/// </summary>
		public ArcGIS.Core.CIM.CIMDataConnection DataConnection
		{
			get
			{
				return this._dataConnection;
			}
			set
			{
				this._dataConnection = value;
				this.RaisePropertyChanged(_xml_element_DataConnection);
			}
		}

		/// <summary>
		/// A SQL where clause to restrict the scope of the data inspection that is performed on the associated dataset to an attribute, spatial, temporal, or hybrid subset of objects.
		/// </summary>
		public string DefinitionExpression
		{
			get
			{
				return this._definitionExpression;
			}
			set
			{
				this._definitionExpression = value;
				this.RaisePropertyChanged(_xml_element_DefinitionExpression);
			}
		}
		#endregion

		#region XML reading code
		/// <summary>
		/// Overridden ReadXmlElement method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="reader"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader">XmlReader</see>.</param>
		/// <returns><c>true</c> if reading into element occurred; otherwise <c>false</c>.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The CIMObject base reads its own elements first.
			if (base.ReadXmlElement(reader))
				return true;

			// class CIMRuleDatasetParameter ---------------------------------------------------------------------
			if (reader.Name == _xml_element_DataConnection)
			{
				//ArcGIS.Core.CIM.CIMDataConnection
				this._dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}

			if (reader.Name == _xml_element_DefinitionExpression)
			{
				//System.String
				this._definitionExpression = reader.ReadBasicElement<System.String>();
				return true;
			}

			return false;
		}
		#endregion

		#region XML writing code

		/// <summary>
		/// Overridden WriteXmlElements method for internal use
		/// </summary>
        /// <remarks>This method is meant for internal use and may be removed from the API in subsequent releases.</remarks>
		/// <param name="writer"><see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter">XmlWriter</see>.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// The connection is written before the definition expression, after the base elements.
			base.WriteXmlElements(writer);
			// write members of class CIMRuleDatasetParameter ------------------------------------

			//ArcGIS.Core.CIM.CIMDataConnection
			writer.WriteElement(_xml_element_DataConnection, this._dataConnection);

			//System.String
			writer.WriteElement(_xml_element_DefinitionExpression, this._definitionExpression);
		}
		#endregion

		/// <summary>
		/// Reads a CIMRuleDatasetParameter object from xml.
		/// </summary>
        /// <remarks>Xml overloads are provided for backwards compatibility only and may be removed in subsequent releases.
        /// Use json overloads instead.</remarks>
		/// <param name="xml">The xml representation as a string.</param>
		/// <returns>CIMRuleDatasetParameter.</returns>
		public static CIMRuleDatasetParameter FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMRuleDatasetParameter>(xml);
		}

		/// <summary>
		/// Writes a CIMRuleDatasetParameter object to an xml fragment.
		/// </summary>
        /// <remarks>Xml overloads are provided for backwards compatibility only and may be removed in subsequent releases.
        /// Use json overloads instead.</remarks>
		/// <returns>The xml representation as a string.</returns>
		public override string ToXml()
		{
			return XmlWriterExtensions.ToXml(this);
		}

		#region JSON code

		private const string _json_property_dataConnection = "dataConnection";
		private const string _json_property_definitionExpression = "definitionExpression";

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be serialized.</param>
        /// <param name="settings">Allows presentation settings to be applied during serialization.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The connection is serialized as a nested object, using the same settings as the
			// parameter.
			jObject.AddCIMObjectProperty(_json_property_dataConnection, this._dataConnection, settings);
			jObject.AddValueProperty(_json_property_definitionExpression, this._definitionExpression, true);
		}

        /// <summary>
        /// Internal method. Do not call.
        /// </summary>
        /// <param name="jObject">The json object that will be deserialized.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The connection is deserialized as a nested CIM object, using the caller's settings.
			jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref this._dataConnection, settings);
			jObject.TrySetSimpleMember(_json_property_definitionExpression, ref this._definitionExpression);
		}

        /// <summary>
        /// Reads a CIMRuleDatasetParameter object from json.
        /// </summary>
        /// <param name="json">The json representation as a string.</param>
        /// <param name="settings">Allows certain settings to be used during deserialization.</param>
        /// <returns>CIMRuleDatasetParameter.</returns>
		public static CIMRuleDatasetParameter FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMRuleDatasetParameter>(settings);
		}

        /// <summary>
        /// Writes a CIMRuleDatasetParameter object to a json fragment.
        /// </summary>
        /// <param name="settings">Allows certain settings to be used during serialization.</param>
        /// <returns>The json representation as a string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion
	}
}
