using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A Linear continuous color ramp is interpolated between the defined "From" and "To" color.
	/// </summary>
	/// <example> Laguna Atascov to Great Sand Dunes (low to high resolution)
	/// <image url="../images/CIMContinuousColorRamp0.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp1.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp2.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp3.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp4.jpg" scale="50"/>
	///	<image url="../images/CIMContinuousColorRamp5.jpg" scale="50"/>
	///	</example>
	public class CIMLinearContinuousColorRamp : CIMContinuousColorRamp
	{

		#region Properties

		#endregion

		#region XML

		/// <summary>
		/// Read the object's contents
		/// </summary>
		/// <returns>true if the CIM element contents or child contents were successfully read.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Adds no elements of its own; everything is read by the continuous ramp base.
			if (base.ReadXmlElement(reader))
				return true;

			return false;
		}

		/// <summary>
		/// Writes the object's contents.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Nothing extra to write; the from and to colors and the name come from the base.
			base.WriteXmlElements(writer);

		}

		#endregion

		#region JSON


		/// <summary>
		/// JSON holds only base members; the override exists only to pass the call on.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

		}

		public static CIMLinearContinuousColorRamp FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLinearContinuousColorRamp>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// The clone goes through JSON, so it carries the inherited colors and name.
		/// </summary>
		public CIMLinearContinuousColorRamp Clone() => ProJsonUtils.Clone(this);

		#endregion

		#region Binary
		/// <summary>
		/// This id alone tells the binary reader that base continuous data belongs to a linear
		/// ramp.
		/// </summary>
		internal static Guid CLSID { get; } = Guid.Parse("{4F420583-7A83-4937-948D-1D0626852EA4}");
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The class id is what sets this type apart from other continuous ramps in binary
			// data.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
		}

		#endregion

		#region Members

		#endregion
	}
}
