using System;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml;

namespace OBVOZO.ElraVo.KibanImporter
{
    /// <summary>
    /// The header of one input data file (a Dataset file, on disk or inside a zip): the element its
    /// records are (Tag), its category, the datum of its coordinates and the class the import writes
    /// it to. A file that is no Dataset of a known kind throws InvalidOperationException.
    /// </summary>
    internal class KibanXml
    {
        /// <summary>The file, or the entry's path when the file lies in Zip.</summary>
        public string XmlFile { get; }

        /// <summary>The zip that holds the file; empty for a file on disk.</summary>
        public string Zip { get; }

        /// <summary>The file as the progress names it.</summary>
        public string InFile => string.IsNullOrEmpty(Zip) ? XmlFile : Path.Combine(Zip, XmlFile);

        /// <summary>The element name of the file's records (DEM, DGHM or a feature's, such as BldL).</summary>
        public string Tag { get; }

        public DATA_TYPE DataType { get; }

        /// <summary>The datum of the first coordinates (JGD2000, JGD2011), from their srsName.</summary>
        public string Datum { get; }

        /// <summary>
        /// The class written to: the tag (an elevation model's with its kind, e.g. DEM5m数値地形),
        /// followed by the file's name unless the files are merged.
        /// </summary>
        public string ClassName { get; set; }

        public KibanXml(string xmlFile, string zip, bool isMerge, bool isMergeDEM5m)
        {
            XmlFile = xmlFile;
            Zip = zip;
            string kind = string.Empty;
            using (ZipArchive archive = string.IsNullOrEmpty(zip) ? null : ZipFile.OpenRead(zip))
            using (Stream stream = archive == null ? File.OpenRead(xmlFile) : archive.GetEntry(xmlFile).Open())
            using (XmlReader reader = XmlReader.Create(stream))
            {
                if (reader.MoveToContent() != XmlNodeType.Element || reader.LocalName != "Dataset")
                    throw new InvalidOperationException("変換できないファイルです：" + InFile);
                int depth = reader.Depth;
                while (reader.Read() && reader.Depth > depth)
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;
                    if (Tag == null && reader.Depth == depth + 1 && reader.LocalName != "description")
                        Tag = reader.LocalName;
                    else if (Tag != null && reader.Depth == depth + 2 && reader.LocalName == "type")
                        kind = reader.ReadElementContentAsString();
                    if (Tag != null && reader.GetAttribute("srsName") is string srs)
                    {
                        // e.g. fguuid:jgd2011.bl
                        Datum = srs.Substring(srs.IndexOf(':') + 1).Split('.')[0].ToUpperInvariant();
                        break;
                    }
                }
            }
            if (Tag == null)
                throw new InvalidOperationException("変換可能なデータがありません：" + InFile);
            DataType = DATA_TYPE.DKGNI;

            string name = Tag;
            if (Tag == "DEM" || Tag == "DGHM")
                name += kind.Replace("メッシュ", string.Empty).Replace("（", string.Empty).Replace("）", string.Empty).Trim();
            else if (Constants.FCDefinitions.TryGetValue(DataType, out var definitions) && !definitions.ContainsKey(Tag))
                throw new InvalidOperationException("変換できないデータです：" + Tag + " " + InFile);
            ClassName = isMerge || (isMergeDEM5m && name.StartsWith("DEM5m"))
                ? name
                : name + "_" + Regex.Replace(Path.GetFileNameWithoutExtension(xmlFile), @"\W", "_");
        }
    }
}
