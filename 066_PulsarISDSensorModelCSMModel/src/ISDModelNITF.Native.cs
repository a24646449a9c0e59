using System.Runtime.InteropServices;

namespace PulsarISD.SensorModel.CSM.Model
{
    public abstract partial class ISDModelNITF
    {
        // The segment models are built by the version class, which knows that version's field
        // layout, as it does for the field tables above.
        protected abstract void CreateDESMetadataModels();
        protected abstract void CreateImageSegmentMetadataModels();
        protected abstract void CreateNITFFileHeaderMetadataModel();
        protected abstract void CreateRESMetadataModels();
        protected abstract void CreateReservedSegmentMetadataModels();
        protected abstract void CreateTextSegmentMetadataModels();

        // Entry points of the native engine (declarations only).
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe ulong nitf_GetFileSize(ImageSupportDataNITF* aISD);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe int nitf_GetCLEVEL(ImageSupportDataNITF* aISD);

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern unsafe bool nitf_IsCloudCoverImageSegment(ImageSupportDataNITF* aISD, uint aImageSegment);
    }
}
