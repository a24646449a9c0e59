/*
 * Exports the first data table as flat XML: a ReportData root holding one element per row, named
 * after the table, with each chosen column as an attribute. An optional mapping file decides which
 * columns appear and under which attribute names; without one, every column is written under its
 * own name. Row 0 acts as a caption row: it supplies attribute names for takeset entries and is
 * never written as data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore {
    class WriterToPrettyXml : RawDataWriter {
        private FileSource prettyXml;

        public

        WriterToPrettyXml(FileSource prettyXml) {
            this.prettyXml = prettyXml;
        }

        public override

        void Write() {
            // Values are formatted with the report culture, or the invariant culture when none is
            // set.
            var culture = Data.Culture ?? CultureInfo.InvariantCulture;
            var area = Data.Tables.Values.First();
            List<Tuple<string, string>> takeList = null;
            // A mapping file missing from its folder counts as absent, so all columns are written.
            if (prettyXml != null && prettyXml.Directory.Contains(prettyXml.FileName)) {
                using (Stream stream = prettyXml.Directory.OpenRead(prettyXml.FileName)) {
                    takeList = new List<Tuple<string, string>>();
                    var explicitNames = new HashSet<string>();

                    var doc = new XmlDocument();
                    doc.Load(stream);
                    foreach (var element in doc.DocumentElement.ChildNodes.OfType<XmlElement>()) {
                        switch (element.Name) {
                            // A take entry lists one column by name, with its attribute name given
                            // in value; unknown columns are skipped.
                            case "take":
                                string name = element.GetAttribute("name");
                                if (!area.Columns.Contains(name)) {
                                    continue;
                                }
                                takeList.Add(Tuple.Create(name, element.GetAttribute("value")));
                                explicitNames.Add(name);
                                break;

                            case "takeset":
                                // A takeset turns its name into a regex by replacing each $ with
                                // \d+, so Val$ matches Val1 and Val25. The match is unanchored, so
                                // it also matches inside longer names. Columns named by an earlier
                                // take are left out, and each match is named after its row-0
                                // value. When InvalidAttName rejects that value, the column name
                                // is used instead.
                                string subsetPattern = element.GetAttribute("name").Replace("$", @"\d+");
                                var cur = area.Rows[0];
                                for (int index = 0; index < area.Columns.Count; index++) {
                                    string columnName = area.Columns[index].Name;
                                    if (!explicitNames.Contains(columnName)
                                        && Regex.IsMatch(columnName, subsetPattern)) {
                                        string attName = Convert.ToString(cur.GetValue(columnName), culture);
                                        if (HTMLext.Converters.XParser.UtilitiesX.InvalidAttName(attName)) {
                                            attName = columnName;
                                        }
                                        takeList.Add(Tuple.Create(columnName, attName));
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(OpenOutput(), settings)) {
                writer.WriteStartElement("ReportData");
                string rowElementName = area.Name;
                foreach (var row in area.Rows.Skip(1)) {
                    writer.WriteStartElement(rowElementName);

                    IEnumerable<Tuple<string, string>> columns;
                    // A mapping file that matches no columns leaves an empty list, so rows are
                    // written without attributes.
                    if (takeList == null) {
                        columns = area.Columns.Select(c => Tuple.Create(c.Name, c.Name));
                    } else {
                        columns = takeList;
                    }
                    foreach (var column in columns) {
                        writer.WriteAttributeString(column.Item2, Convert.ToString(row.GetValue(column.Item1), culture));
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
