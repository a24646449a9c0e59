using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// Which files carry image support data, and the model made for one.
    /// </summary>
    public sealed partial class ISDModelFactory
    {
        /// <summary>
        /// The raster format of a file whose image support data a model can read (NITF for a file
        /// that opens with a NITF 2.0, NITF 2.1 or NSIF 1.0 header), or null for a missing file or
        /// another format. TFRD files are not recognised until TFRD support is activated.
        /// </summary>
        public static string IsSupportedISDFile(string aFqISDFileName)
        {
            return ReadHeaderVersion(aFqISDFileName) != ISDModelCnst.IntNITFVersionNumberUnknown() ? ISDModelCnst.StrSupportedISDRasterFormatNITF() : null;
        }

        /// <summary>
        /// The model of the file's image support data: a NITF 2.0 model for a NITF 2.0 header, a
        /// NITF 2.1 model for NITF 2.1 and NSIF 1.0. Null when the file is not supported or cannot
        /// be read; the last error message then says why.
        /// </summary>
        public static ImageSupportDataModel NewImageSupportDataModel(string aFqISDFileName)
        {
            int version = ReadHeaderVersion(aFqISDFileName);
            if (version == ISDModelCnst.IntNITFVersionNumberUnknown())
            {
                g_errorMessage = "Unsupported image support data file: " + aFqISDFileName;
                return null;
            }
            ISDModelNITF model = version == ISDModelCnst.IntNITFVersionNumber20() ? new ISDModelNITF20() : new ISDModelNITF21();
            if (!model.Open(aFqISDFileName, version))
            {
                model.Dispose();
                g_errorMessage = "The image support data of the file cannot be read: " + aFqISDFileName;
                return null;
            }
            return model;
        }

        /// <summary>
        /// The highest classification level that image support data may carry on this
        /// (disconnected) system, as the native engine is set up.
        /// </summary>
        public static unsafe string GetHighestDisconnectedLevel()
        {
            sbyte* level = isd_GetHighestDisconnectedLevel();
            if (level == null)
                return ISDModelCnst.StrUpperUnknown();
            string result = new string(level);
            PulSAR.System.Model.Util.CppCLIGenericUtil.DeleteCString(&level);
            return result;
        }

        // The version that the file's header names (its first nine characters), or unknown.
        private static int ReadHeaderVersion(string aFqISDFileName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(aFqISDFileName) || !File.Exists(aFqISDFileName))
                    return ISDModelCnst.IntNITFVersionNumberUnknown();
                byte[] header = new byte[9];
                int read;
                using (FileStream stream = File.OpenRead(aFqISDFileName))
                    read = stream.Read(header, 0, header.Length);
                string text = Encoding.ASCII.GetString(header, 0, read);
                if (text.StartsWith(ISDModelCnst.StrNITFHeaderIDNITF20(), StringComparison.Ordinal))
                    return ISDModelCnst.IntNITFVersionNumber20();
                if (text.StartsWith(ISDModelCnst.StrNITFHeaderIDNITF21(), StringComparison.Ordinal))
                    return ISDModelCnst.IntNITFVersionNumber21();
                if (text.StartsWith(ISDModelCnst.StrNITFHeaderIDNSIF10(), StringComparison.Ordinal))
                    return ISDModelCnst.IntNSIFVersionNumber10();
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return ISDModelCnst.IntNITFVersionNumberUnknown();
        }

        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        private static extern unsafe sbyte* isd_GetHighestDisconnectedLevel();
    }
}
