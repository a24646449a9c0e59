using System;
using System.Xml;
using System.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Describes a collection of color replacement rules.
	/// </summary>
	public class CIMColorReplacementDocument : CIMVersion
	{
		#region Constants

		/// <summary>
		/// Written ahead of the fields in binary form when writeCLSID is true, so changing this
		/// value makes previously written binary data unreadable as this type.
		/// </summary>
		internal static readonly Guid CLSID = new Guid("D2F56AEF-3C18-44CB-A525-C69E0DF44622");

		/// <summary>
		/// This name is both the XML element name and the property name passed to
		/// RaisePropertyChanged, so renaming it changes the XML format and what change listeners
		/// see.
		/// </summary>
		private const string _xml_element_ReplacementRules = "ReplacementRules";

		private const string _json_property_replacementRules = "replacementRules";

		#endregion Constants

		#region Member Variables

		/// <summary>
		/// May be null; every serializer here passes it through as is rather than substituting an
		/// empty array.
		/// </summary>
		private CIMColorReplacementRule[] _replacementRules;

		#endregion Member Variables

		#region Public Properties

		/// <summary>
		/// The replacement rules to use
		/// </summary>
		public CIMColorReplacementRule[] ReplacementRules
		{
			get
			{
				return _replacementRules;
			}
			set
			{
				_replacementRules = value;
				// The notification carries the XML element name, not the C# property name; both
				// happen to be "ReplacementRules" here.
				RaisePropertyChanged(_xml_element_ReplacementRules);
			}
		}

		#endregion Public Properties

		#region Protected Methods

		/// <summary>
		/// This is called when the current xml element can't be deserialized by the base class.
		/// By default all elements are handled by the base class. Base classes override
		/// this method and provide a custom deserialization mechanism.
		/// </summary>
		/// <param name="reader">xml input stream</param>
		/// <returns>true if the current element is supported otherwise false.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at every element, so an element name it already
			// handles can never reach the branches below.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_ReplacementRules)
			{
				// Replaces the whole array rather than appending, so a repeated ReplacementRules
				// element keeps only the last one read.
				_replacementRules = reader.ReadCIMArrayElement<CIMColorReplacementRule>();
				return true;
			}
			else
			{
				// Returning false leaves the unknown element to the caller to handle.
				return false;
			}
		}

		/// <summary>
		/// Writes the xml elements of this instance after those of the base class.
		/// </summary>
		/// <param name="writer">xml output stream</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Written after the base elements, matching the order ReadXmlElement expects from the
			// base call.
			writer.WriteArrayElement(_xml_element_ReplacementRules, _replacementRules, false);
		}

		#endregion Protected Methods

		#region JSON Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_replacementRules, _replacementRules, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The Try form leaves the current array in place when the property is absent, so a
			// missing "replacementRules" does not clear existing rules.
			jObject.TrySetCIMObjectArrayMember(_json_property_replacementRules, ref _replacementRules, settings);
		}

		//Expose public FromJson/ToJson static methods as syntactic sugar, since ArcGIS.Core
		//doesn't support JsonProperty/SerializationBinder etc. Avoids the need for wrapper methods
		//in Pro and elsewhere. The methods add no new functionality and merely forward onto
		//existing internal serialization/deserialization infrastructure.

		/// <summary>
		/// Populate a CIM instance using a JSON encoded string.
		/// </summary>
		/// <param name="json">JSON encoded string.</param>
		/// <param name="settings">Settings to use to control JSON deserialzation.
		/// This parameter is optional and can be null.</param>
		/// <returns>CIM instance.</returns>
		public static CIMColorReplacementDocument FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMColorReplacementDocument>(json, settings);
		}

		/// <summary>
		/// Serialize the CIMColorReplacementDocument instance as a JSON encoded string.
		/// </summary>
		/// <param name="settings">Settings to use to control JSON serialzation.
		/// This parameter is optional and can be null.</param>
		/// <returns>JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Newtonsoft supports a ToJson method on JToken and derived classes. However to be consistent with FromJson we need to
			// implement a static helper due to the fact that we're implementing our own IJsonSerializable implementation.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clone the specified instance..
		/// </summary>
		/// <returns>Copy of this CIMColorReplacementDocument instance.</returns>
		public CIMColorReplacementDocument Clone()
		{
			// The copy goes through the JSON round trip, so only state that Serialize writes
			// survives the clone.
			return ProJsonUtils.Clone(this);
		}

		#endregion JSON Serialization

		#region Binary Deserialization

		/// <summary>
		/// Deserializes a CIMColorReplacementDocument.
		/// </summary>
		/// <param name="reader">stream to read from</param>
		/// <remarks>
		/// Call this method to deserialize into a 'shallow copy' (a copy that includes the serializable properties of base
		/// classes in addition to the object itself). This call will dispatch to derived classes so that they are
		/// responsible for deserializing their data members. Derived classes are required to call there base class counterpart.
		/// </remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Must read in exactly the order Serialize writes: base fields first, then the rule
			// array.
			BinaryUtil.ReadCIMObjectArray(ref _replacementRules, reader);
		}

		#endregion Binary Deserialization

		#region Binary Serialization

		/// <summary>
		/// Serializes a CIMColorReplacementDocument.
		/// </summary>
		/// <remarks>
		/// Call this method to serialize into a 'shallow copy' (a copy that includes the serializable properties of base
		/// classes in addition to the object itself). This call will dispatch to derived classes so that they are
		/// responsible for serializing their data members. Derived classes are required to call there base class counterpart.
		/// </remarks>
		/// <param name="writer">writer to write into</param>
		/// <param name="writeCLSID">whether or not to write out the CLSID.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			// False stops the base class writing its own CLSID, so only the most derived type's
			// identifier precedes the data.
			base.Serialize(writer, false);
			// Must stay the last field written; Deserialize reads it back in this position.
			BinaryUtil.WriteCIMObjectArray(_replacementRules, writer);
		}

		#endregion Binary Serialization

		#region Constructors

		/// <summary>
		/// Create an instance of the CIMColorReplacementDocument.
		/// </summary>
		public CIMColorReplacementDocument()
		{
		}

		#endregion Constructors
	}
}
