using System.Collections.Generic;
using System.Xml.Linq;

namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// The file a NITF model reads, how it is opened, and what the views read of its file header
    /// and segments.
    /// </summary>
    public abstract partial class ISDModelNITF
    {
        private string m_imageFileName;

        /// <summary>
        /// Reads the file's image support data through the native engine; the version number is
        /// the one the file's header names.
        /// </summary>
        internal unsafe bool Open(string aFileName, int aNITFVersionNumber)
        {
            ImageSupportDataNITF* nitf = nitf_OpenImageSupportData(aFileName);
            if (nitf == null || !InitNativeImageSupportData((ImageSupportData*)nitf))
                return false;
            this.m_imageFileName = aFileName;
            this.m_NITFVersionNumber = aNITFVersionNumber;
            this.m_initialized = true;
            this.m_isValid = true;
            return true;
        }

        public string GetImageFileName()
        {
            return this.m_imageFileName;
        }

        public override string GetImageFormat()
        {
            return ISDModelCnst.StrSupportedISDRasterFormatNITF();
        }

        public override unsafe int GetNumOfImageSegments()
        {
            ImageSupportDataNITF* nitf = (ImageSupportDataNITF*)this.m_pNativeImageSupportData;
            return nitf == null ? 0 : nitf_GetNumOfSegments(nitf, (int)NitfConstants.DataSegmentType.esriSegmentImage);
        }

        /// <summary>
        /// The file title (FTITLE) of the file header; null without a file header.
        /// </summary>
        public string GetNITFFileTitle()
        {
            return GetFileHeaderValue("FTITLE")?.Trim();
        }

        /// <summary>
        /// The file's security classification (FSCLAS) as its marking: T, S, C, R and U read as TOP
        /// SECRET, SECRET, CONFIDENTIAL, RESTRICTED and UNCLASSIFIED; another code as given.
        /// </summary>
        public string GetFileSecurityClassification()
        {
            string code = GetFileHeaderValue("FSCLAS")?.Trim();
            switch (code)
            {
                case "T": return ISDModelCnst.StrSCTopSecret();
                case "S": return ISDModelCnst.StrSCSecret();
                case "C": return ISDModelCnst.StrSCConfidential();
                case "R": return ISDModelCnst.StrSCRestricted();
                case "U": return ISDModelCnst.StrSCUnclassified();
                default: return code ?? ISDModelCnst.StrSCUnknown();
            }
        }

        /// <summary>
        /// The file header and every segment as XML: one element a segment, named by its type,
        /// with one Field element (tag attribute, value text) a field in the segment's order.
        /// </summary>
        public override string Serialize()
        {
            XElement root = new XElement("NITF", new XAttribute("version", GetFileTypeAndVersion() ?? string.Empty));
            string[] keys =
            {
                ISDModelCnst.StrKeyCSMNITFMetadataNITFFileHeader(),
                ISDModelCnst.StrKeyCSMNITFMetadataImageSegment(),
                ISDModelCnst.StrKeyCSMNITFMetadataGraphicSegment(),
                ISDModelCnst.StrKeyCSMNITFMetadataLabelSegment(),
                ISDModelCnst.StrKeyCSMNITFMetadataSymbolSegment(),
                ISDModelCnst.StrKeyCSMNITFMetadataTextSegment(),
                ISDModelCnst.StrKeyCSMNITFMetadataDataExtensionSegment(),
                ISDModelCnst.StrKeyCSMNITFMetadataReservedSegment(),
                ISDModelCnst.StrKeyCSMNITFMetadataReservedExtensionSegment()
            };
            foreach (string key in keys)
            {
                List<ISDMetadataModel> models = GetMetadataModels(key);
                if (models == null)
                    continue;
                foreach (NITFMetadataModel model in models)
                {
                    XElement segment = new XElement("Segment", new XAttribute("type", model.GetMetadataType() ?? key));
                    Dictionary<string, bool> editability = null;
                    Dictionary<string, int> actualSizes = null, sizes = null;
                    Dictionary<string, string> types = null, values = null;
                    List<string> descriptions = null, names = null, tags = null, orderedTags = null;
                    string dataType = null;
                    if (model.GetMatadata(ref editability, ref actualSizes, ref sizes, ref types, ref values, ref descriptions, ref names, ref tags, ref orderedTags, ref dataType) && orderedTags != null)
                    {
                        foreach (string tag in orderedTags)
                            segment.Add(new XElement("Field", new XAttribute("tag", tag), values != null && values.TryGetValue(tag, out string value) ? value : string.Empty));
                    }
                    root.Add(segment);
                }
            }
            return root.ToString();
        }

        private string GetFileHeaderValue(string aTag)
        {
            List<ISDMetadataModel> header = GetMetadataModels(ISDModelCnst.StrKeyCSMNITFMetadataNITFFileHeader());
            return header != null && header.Count > 0 ? (header[0] as NITFMetadataModelStdDataSegment)?.FindMetadataValue(aTag) : null;
        }
    }
}
