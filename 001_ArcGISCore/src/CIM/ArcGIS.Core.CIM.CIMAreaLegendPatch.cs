using System;
using System.Linq;
using System.Drawing;

using System.Security;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using WinColor = System.Windows.Media.Color;
using WinBrush = System.Windows.Media.Brush;
using WPFrames = System.Windows;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a legend patch for an area.
	/// </summary>
	public class CIMAreaLegendPatch : CIMLegendPatch
	{
		#region Class identifier
		/// <summary>
		/// This type adds no fields of its own. In binary form, this identifier alone separates it
		/// from other legend patches that share the base layout.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1054575201, 7388, 17249, 144, 69, 20, 74, 41, 27, 210, 143);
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

			// Every element this type can hold is handled by base. Returning false reports
			// anything else as not handled here.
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

		}
		#endregion

		#region JSON serialization and deserialization

		/// <summary>
		/// Adds no properties. The JSON for this type holds only the base legend patch fields.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// base element save
			base.Serialize(jObject, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// base element save
			base.Deserialize(jObject, settings);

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
		public static CIMAreaLegendPatch FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMAreaLegendPatch>(json, settings);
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
		public CIMAreaLegendPatch Clone()
		{
			return this.Clone<CIMAreaLegendPatch>();
		}

		#endregion

		#region Binary serialization and deserilization

		/// <summary>
		/// Reads only the base fields and no guid. The guid that Serialize writes first must
		/// already have been consumed before this is called.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// base element read
			base.Deserialize(reader);
		}

		/// <summary>
		/// With writeCLSID true the guid precedes the base fields. A subclass calling in passes
		/// false so that only its own guid is written.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// base element save
			base.Serialize(writer, false);
		}

		#endregion
	}
}
