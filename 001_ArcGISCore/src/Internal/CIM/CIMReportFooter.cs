/*
 * Adds no settings to the report section element. Reading and writing pass straight to the base,
 * and FromXml and ToXml fix the type used for XML conversion to this class.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMReportFooter : CIMReportSectionElement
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
		public static new CIMReportFooter FromXml(string xml) { return xml.FromXml<CIMReportFooter>(); }
		public override string ToXml() { return this.ToXml<CIMReportFooter>(); }
		#endregion XMLStatic
	}
}
