/*
 * Adds no state to CIMTableField. Its reader and writer defer to the base, and its own FromXml and
 * ToXml make XML conversion produce and name this type.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMReportField : CIMTableField
	{
		#region XMLReader
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			return false;
		}
		#endregion XMLReader
		#region XMLWriter
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}
		#endregion XMLWriter
		#region XMLStatic
		public static new CIMReportField FromXml(string xml) { return xml.FromXml<CIMReportField>(); }
		public override string ToXml() { return this.ToXml<CIMReportField>(); }
		#endregion XMLStatic
	}
}
