/*
 * Writes report metadata and the records of the template's first query as generic XML. ReportInfo
 * copies the title fields. Each record then becomes an Area holding one ReportItem per column,
 * with the column name used as both name and caption and the value formatted in the invariant
 * culture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore {
    class WriterToSimplifiedXml : RawDataWriter {

        public override void Write() {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(OpenOutput(), settings)) {
                writer.WriteStartElement("Report");
                writer.WriteStartElement("ReportInfo");
                // ReportTitle carries Subtitle, while ReportName carries Title.
                writer.WriteElementString("ReportTitle", Data.Subtitle);
                writer.WriteElementString("ReportName", Data.Title);
                writer.WriteElementString("TemplateName", Data.TemplateName);
                writer.WriteElementString("ReportType", Data.ReportType);
                writer.WriteElementString("ReportTitle2", Data.Subtitle2);
                writer.WriteEndElement();
                writer.WriteStartElement("Areas");

                ReportDataQuery query = Template.Queries.First();
                // Only the first query of the template is exported; each record it yields becomes
                // one Area.
                foreach (DataRecord areaValue in Data.QueryData(query)) {
                    writer.WriteStartElement("Area");
                    foreach (ReportDataColumn column in areaValue.Columns) {
                        writer.WriteStartElement("ReportItem");
                        writer.WriteAttributeString("name", column.Name);
                        writer.WriteAttributeString("caption", column.Name);
                        string val = Convert.ToString(areaValue.GetValue(new FieldReference(column.Name)), CultureInfo.InvariantCulture);
                        writer.WriteAttributeString("value", val);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
