/*
 * Adds one dictionary of oriented imagery property overrides to the feature layer state kept by
 * the base class. The dictionary is written as a property set in XML and binary and as a
 * dictionary in JSON, always after the base class state. The setter copies the caller's
 * dictionary. The XML, JSON and binary readers assign the field directly, so loading neither
 * copies nor raises change notifications.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A layer that contains oriented imagery features.
	/// </summary>
	public class CIMOrientedImageryLayer : CIMGeoFeatureLayerBase
	{
		
		#region Constants
		// XML element names
		private const string _xml_element_OrientedImageryPropertyOverrides = "OrientedImageryPropertyOverrides";

		// JSON property names
		private const string _json_property_orientedImageryPropertyOverrides = "orientedImageryPropertyOverrides";
		#endregion

		#region Member variables
		// simple types
		private Dictionary<string, object> _orientedImageryPropertyOverrides;
		#endregion Member variables

		/// <summary>
		/// In binary form this GUID precedes the layer's data when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("644A3129-1BCB-456B-A3E8-EF57B4A59000");

		#region Properties
		// dictionary

		/// <summary>
		/// Overrides for oriented imagery properties.
		/// </summary>
		public System.Collections.Generic.IDictionary<string, object> OrientedImageryPropertyOverrides
		{
			get
			{
				// Returns the stored dictionary itself, so edits made through the getter change
				// this layer without a change notification.
				return _orientedImageryPropertyOverrides;
			}
			set
			{
				// Copies the entries into a new Dictionary, so later changes to the caller's
				// dictionary do not affect this layer. The copy is shallow: values are shared, and
				// the new dictionary uses the default key comparer rather than the source's. Null
				// clears the field.
				_orientedImageryPropertyOverrides = value == null ? null : new Dictionary<string, object>(value);
				RaisePropertyChanged(_xml_element_OrientedImageryPropertyOverrides);
			}
		}
		#endregion Properties

		#region XML methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			// dictionary
			if ((reader.Name == _xml_element_OrientedImageryPropertyOverrides))
			{
				// Assigns the field directly, skipping the setter's copy and notification.
				_orientedImageryPropertyOverrides = reader.ReadCIMPropertySetElement();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Writes the base class elements first, then the property set.
			writer.WritePropertySet(_xml_element_OrientedImageryPropertyOverrides, _orientedImageryPropertyOverrides);
		}
		#endregion XML methods

		#region JSON methods
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// dictionary
			jObject.AddDictionaryProperty(_json_property_orientedImageryPropertyOverrides, _orientedImageryPropertyOverrides, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// dictionary
			jObject.TrySetDictionaryMember(_json_property_orientedImageryPropertyOverrides, ref _orientedImageryPropertyOverrides, settings);
		}

		/// <summary>
		/// Converts a JSON string to a new object instance.
		/// </summary>
		/// <param name="json"> JSON.</param>
		/// <param name="settings"> Deserialization settings.</param>
		/// <returns> A new <see cref="CIMOrientedImageryLayer"/>.</returns>
		public static new CIMOrientedImageryLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMOrientedImageryLayer>(json, settings);
		}

		/// <inheritdoc />
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clones this instance into a new deep copy.
		/// </summary>
		/// <returns>A new <see cref="CIMOrientedImageryLayer"/>.</returns>
		public new CIMOrientedImageryLayer Clone()
		{
			return ProJsonUtils.Clone<CIMOrientedImageryLayer>(this);
		}
		#endregion JSON methods

		#region Binary methods
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Reads the property set immediately after the base fields, matching the write order
			// in Serialize.
			_orientedImageryPropertyOverrides = BinaryUtil.ReadPropertySet(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Passing false stops the base class from writing its own GUID after this class's
			// GUID.
			base.Serialize(writer, false);

			BinaryUtil.WritePropertySet(_orientedImageryPropertyOverrides, writer);
		}
		#endregion Binary methods
	}
}
