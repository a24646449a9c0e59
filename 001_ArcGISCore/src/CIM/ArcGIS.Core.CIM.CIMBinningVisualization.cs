/*
 * Extends the aggregate visualization with one standard-deviation multiplier and carries it
 * through XML, JSON and binary forms. Every reader and writer defers to the base first and then
 * handles this single field. The setter raises a change notification under the field's XML element
 * name.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>Type that holds a Point Binning Visualization.</summary>
	public class CIMBinningVisualization : CIMAggregateVisualization
	{
		#region XML serialization constants

		private const string _xml_element_StandardDeviationMultiplier = "StandardDeviationMultiplier";

		#endregion

		#region JSON serialization constants

		private const string _json_property_standardDeviationMultiplier = "standardDeviationMultiplier";

		#endregion

		/// <see cref="CIMObject.CLSID"/>
		internal static System.Guid CLSID { get; } = new System.Guid("{B9DA2BA3-E056-4C1F-846A-CA7EA20D04C5}");

		/// <summary>
		/// Defaults to Two for a new instance and for XML input that lacks the element.
		/// </summary>
		private StandardDeviationMultiplier _standardDeviationMultiplier = ArcGIS.Core.CIM.StandardDeviationMultiplier.Two;

		#region Public Properties

		/// <summary>Determines standard deviation symbolization</summary>
		public StandardDeviationMultiplier StandardDeviationMultiplier
		{
			get { return _standardDeviationMultiplier; }
			set
			{
				_standardDeviationMultiplier = value;
				this.RaisePropertyChanged(_xml_element_StandardDeviationMultiplier);
			}
		}

		#endregion

		#region Public methods (serialization)

		/// <exclude />
		protected override bool ReadXmlElement(XmlReader reader)
		{
			#region Sanity checks

			if (base.ReadXmlElement(reader))
			{
				// Base class has read the element and advanced the reader.
				return true;
			}

			#endregion

			#region Deserialize properties

			// Reached only for elements the base did not accept.
			if (reader.Name == _xml_element_StandardDeviationMultiplier)
			{
				_standardDeviationMultiplier = reader.ReadBasicElement<StandardDeviationMultiplier>();
				return true;
			}

			#endregion

			#region Unknown state

			return false;

			#endregion
		}

		/// <exclude />
		protected override void WriteXmlElements(XmlWriter writer)
		{
			#region Serialize properties

			base.WriteXmlElements(writer);

			writer.WriteElement<StandardDeviationMultiplier>(_xml_element_StandardDeviationMultiplier, _standardDeviationMultiplier, false);

			#endregion
		}

		/// <exclude />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Written by enum member name on every call, with no default comparison, and parsed
			// back by name in Deserialize.
			jObject[_json_property_standardDeviationMultiplier] = _standardDeviationMultiplier.ToString();
		}

		/// <exclude />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetEnumMember<StandardDeviationMultiplier>(_json_property_standardDeviationMultiplier, ref _standardDeviationMultiplier);
		}

		/// <exclude />
		public static new CIMBinningVisualization FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBinningVisualization>(json, settings);
		}

		/// <exclude />
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <exclude />
		public CIMBinningVisualization Clone()
		{
			return ProJsonUtils.Clone<CIMBinningVisualization>(this);
		}

		/// <exclude />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The binary form is the enum's Int32 value, read right after the base data, the order
			// in which Serialize writes it; renumbering the enum changes how stored data decodes.
			_standardDeviationMultiplier = (StandardDeviationMultiplier)reader.ReadInt32();
		}

		/// <exclude />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is optional and comes before the base data; the base is told not to write
			// its own, and Deserialize reads none, so the stream must already be past it.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, writeCLSID: false);
			writer.Write(Convert.ToInt32(_standardDeviationMultiplier));
		}

		#endregion
	}
}
