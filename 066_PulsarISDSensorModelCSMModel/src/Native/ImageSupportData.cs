using System.Runtime.InteropServices;

namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// The native engine's image support data, held here only by pointer. The engine itself is
    /// not part of this build; its entry points below are declarations only.
    /// </summary>
    public struct ImageSupportData
    {
    }

    /// <summary>
    /// The NITF layout of the native image support data.
    /// </summary>
    public struct ImageSupportDataNITF
    {
    }

    internal static unsafe class ImageSupportDataHelper
    {
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        internal static extern int getCurrentImageSegment(ImageSupportData* aISD);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        internal static extern void deleteImageSupportData(ImageSupportData* aISD);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        internal static extern int getNumOfSecurityClassificationMarkings(ImageSupportData* aISD);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        internal static extern sbyte* getSecurityClassificationMarking(ImageSupportData* aISD, int aIndex);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        internal static extern int getNumOfSensorModels(ImageSupportData* aISD, int aImageSegment);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        internal static extern sbyte* getSensorModelPluginName(ImageSupportData* aISD, int aImageSegment, int aIndex);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        internal static extern sbyte* getSensorModelName(ImageSupportData* aISD, int aImageSegment, int aIndex);
    }
}
