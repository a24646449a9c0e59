using System;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Specifies a manually defined area and its properties for simulation of water flow within a flood simulation.
	/// </summary>
	public class CIMFloodSimulationWaterSourceArea : CIMFloodSimulationWaterObject
	{
		#region Constant string names
		// If these constant string names are changed, the builder classes must be changed accordingly.
		private const string _xml_element_Area = "Area";
		/// <summary>
		/// The XML element name and the JSON key are spelled differently, and stored documents are
		/// matched on these exact strings. Renaming either one leaves existing files unreadable for
		/// this field.
		/// </summary>
		private const string _json_property_area = "area";
		#endregion

		#region Member variables
		private ArcGIS.Core.Geometry.Polygon _area;
		#endregion

		#region Class identifier
		/// <summary>
		/// This identifier is written ahead of the binary payload. Changing it breaks binary data
		/// that was written with the old value.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1821446818, 14722, 18722, 181, 148, 123, 208, 209, 134, 169, 33);
		#endregion

		#region Properties
		/// <summary>
		/// Polygon area within which to flood for a water source amount that's simulated as an area
		/// </summary>
		public ArcGIS.Core.Geometry.Polygon Area
		{
			get { return _area; }
			set
			{
				_area = value;
				// The change notification carries the XML element name, not the property name.
				// Listeners therefore key on that string.
				RaisePropertyChanged(_xml_element_Area);
			}
		}
		#endregion

		#region XML serialization and deserialization
		/// <summary>
		/// Reads the XML element.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// base element handling
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Area)
			{
				// Assigns the field directly instead of going through Area, so loading from XML
				// raises no property-changed notification.
				_area = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polygon>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the XML elements.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// base element save
			base.WriteXmlElements(writer);

			writer.WriteGeometryElement(_xml_element_Area, _area);

		}
		#endregion

		#region JSON serialization and deserialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// base element save
			base.Serialize(jObject, settings);

			jObject.AddExternalObjectProperty(_json_property_area, _area, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// base element save
			base.Deserialize(jObject, settings);

			// The FromJson contract says a missing "area" key leaves the polygon at its initial
			// value, which is null here.
			jObject.TrySetExternalObjectMember(_json_property_area, ref _area);
		}

		/// <summary>
		/// Returns an object populated from a JSON string. 
		/// Any elements within the object that are not included within the JSON string
		/// will take their default values (typically new instances of nulls)
		/// </summary>
		/// <param name="json">The JSON string</param>
		/// <param name="settings">Optional settings to configure deserialization.
		/// Typically this is null. Alternatively see JsonDeserializationSettings.Default </param>
		/// <exception cref="System.ArgumentNullException"></exception>
		/// <exception cref="System.FormatException"></exception>
		/// <exception cref="System.Exception"></exception>
		public static CIMFloodSimulationWaterSourceArea FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMFloodSimulationWaterSourceArea>(json, settings);
		}

		/// <summary>
		/// Returns a JSON string representing this object. This string can be deserialized 
		/// to obtain a new copy or clone of this object.
		/// </summary>
		/// <param name="settings">Allows you to specify settings to configure the output JSON.
		/// Typically you may want DiscardDefaultValues to reduce the size of the JSON.
		/// Alternatively see JsonSerializationSettings.Default </param>		
		/// <exception cref="System.ArgumentNullException"></exception>
		/// <exception cref="System.Exception"></exception>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a copy of this elsewhere in memory
		/// </summary>
		/// <remarks>Clone creates a new object using deep copy semantics. Alternatively, since CIM objects are immutable,
		/// you can use save-by-value semantics in most circumstances. For example:
		/// cimObjectB = cimObjectA works just as well as cimObjectB = cimObjectA.Clone()
		/// The difference is that once a variable is changed, it no longer
		/// points to the same underlying CIM object used to initialize it:
		/// Eg cimObjectB.Value = 1 does not also set cimObjectA.Value = 1
		/// Unless you need a true deep copy, cimObjectB = cimObjectA is usually a sufficient and more efficient choice.</remarks>
		public CIMFloodSimulationWaterSourceArea Clone()
		{
			return this.Clone<CIMFloodSimulationWaterSourceArea>();
		}

		#endregion

		#region Binary serialization and deserilization

		/// <summary>
		/// Reads no guid. The one Serialize writes first must already be consumed before this runs,
		/// or the base fields would be read out of line.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// base element read
			base.Deserialize(reader);

			// Binary data is positional. Base fields come first and the polygon last, in the same
			// order Serialize writes them.
			BinaryUtil.ReadGeometry(ref _area, reader);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the identifier. Base is called with false, so the
			// guid appears exactly once, ahead of every field.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// base element save
			base.Serialize(writer, false);

			BinaryUtil.WriteGeometry(_area, writer);
		}

		#endregion
	}
}
