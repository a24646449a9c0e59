using System.Collections.Generic;
using PulSAR.System.Model.Util;

namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// What the image support data views read of a model: its security markings, format, image
    /// segments and their sensor models, and its metadata as XML.
    /// </summary>
    public abstract partial class ImageSupportDataModel
    {
        // The classification markings by rank, lowest first.
        private static readonly string[] s_markingsByRank =
        {
            ISDModelCnst.StrSCUnclassified(),
            ISDModelCnst.StrSCRestricted(),
            ISDModelCnst.StrSCConfidential(),
            ISDModelCnst.StrSCSecret(),
            ISDModelCnst.StrSCTopSecret()
        };

        public abstract string GetImageFormat();
        public abstract int GetNumOfImageSegments();
        public abstract string Serialize();

        /// <summary>
        /// Every security classification marking that the data carries, in the order read.
        /// </summary>
        public List<string> GetAllSecurityClassificationMarkings()
        {
            return m_securityClassificationMarkings == null ? new List<string>() : new List<string>(m_securityClassificationMarkings);
        }

        /// <summary>
        /// The highest ranked marking that the data carries (TOP SECRET over SECRET over
        /// CONFIDENTIAL over RESTRICTED over UNCLASSIFIED); UNKNOWN when it carries none of them.
        /// </summary>
        public string GetHighestSecurityClassificationMarking()
        {
            int highest = -1;
            if (m_securityClassificationMarkings != null)
            {
                foreach (string marking in m_securityClassificationMarkings)
                {
                    int rank = System.Array.IndexOf(s_markingsByRank, marking?.Trim().ToUpperInvariant());
                    if (rank > highest)
                        highest = rank;
                }
            }
            return highest < 0 ? ISDModelCnst.StrUpperUnknown() : s_markingsByRank[highest];
        }

        /// <summary>
        /// Fills the lists with the plug-ins and the sensor models that can model the image
        /// segment, one plug-in name for each sensor model. False when there is no image support
        /// data or no such segment.
        /// </summary>
        public unsafe bool GetSensorModelsOfImageSegment(int aImageSegmentIdx, List<string> aPluginNames, List<string> aSensorModels)
        {
            if (m_pNativeImageSupportData == null || aImageSegmentIdx < 0 || aImageSegmentIdx >= GetNumOfImageSegments() || aPluginNames == null || aSensorModels == null)
                return false;
            int count = ImageSupportDataHelper.getNumOfSensorModels(m_pNativeImageSupportData, aImageSegmentIdx);
            for (int i = 0; i < count; ++i)
            {
                aPluginNames.Add(ReadNativeString(ImageSupportDataHelper.getSensorModelPluginName(m_pNativeImageSupportData, aImageSegmentIdx, i)));
                aSensorModels.Add(ReadNativeString(ImageSupportDataHelper.getSensorModelName(m_pNativeImageSupportData, aImageSegmentIdx, i)));
            }
            return true;
        }

        private static unsafe string ReadNativeString(sbyte* aText)
        {
            if (aText == null)
                return string.Empty;
            string text = new string(aText);
            CppCLIGenericUtil.DeleteCString(&aText);
            return text;
        }
    }
}
