using System;

using PulsarISD.SensorModel.CSM.Model;

/// <summary>
/// This is the namespace for the ViewModel layer of the PulsarISD10SensorModelSource application.
/// </summary>
namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{

    /// <summary>
    /// This class provides a factory object for creating Image Support Data ViewModel objects.
    /// </summary>
    public sealed class ISDViewModelFactory
    {

        /// <summary>
        /// Private constructor: the class only exposes static factory methods, so no instance is
        /// ever needed.
        /// </summary>
        private ISDViewModelFactory()//DO NOT instantiate.
        {
        }

        /// <summary>
        /// This static method tries to create a new and valid ImageSupportDataViewModel object on input ImageSupportDataModel aISDModel.
        /// </summary>
        /// <param name="aISDModel">ImageSupportDataModel.</param>
        /// <param name="aErrorMsg">Output error message, if any error occurs during the ImageSupportDataViewModel creation process.</param>
        /// <param name="aWarningMsg">Output warning message, if any warning occurs during the ImageSupportDataViewModel creation process.</param>
        /// <returns>Newly created ImageSupportDataViewModel data object on input Image Support Data Model object aISDModel; otherwise, a NULL data object is returned 
        /// if certain errors occur during the creation process. In such case, please check input error message aErrorMsg carefully.</returns>
        public static ImageSupportDataViewModel NewInstance
        (
            ref ImageSupportDataModel aISDModel,
            out string aErrorMsg,
            out string aWarningMsg
        )
        {
            // Both outputs start empty so a caller can test for an empty string rather than null
            // on every return path.
            aErrorMsg = "";
            aWarningMsg = "";

            if (aISDModel != null)
            {
                // The NITF branch is tried before the TFRD branch; a model that is neither falls
                // through to the generic error at the end.
                ISDModelNITF lNITFISDModel = aISDModel as ISDModelNITF;

                ImageSupportDataViewModel rISDViewModel = null;

                if (lNITFISDModel != null)//NITF ISD model
                {
                    // NewISDViewModelNITF overwrites both out messages, so the error text set
                    // further down replaces whatever detail it reported.
                    rISDViewModel = NewISDViewModelNITF(ref lNITFISDModel, out aErrorMsg, out aWarningMsg);
                    if (rISDViewModel != null)
                    {
                        // On success the caller's reference is cleared because the view model now
                        // holds the model; the caller must not dispose it or use it again.
                        aISDModel = null;
                        return rISDViewModel;
                    }

                    //ELSE error occured.
                    aErrorMsg = "ERROR: Failed to create a NITF ImageSupportDataViewModel object based on the input Image Support Data Model.";
                    // On failure only the local cast is cleared; the caller keeps its reference
                    // and stays responsible for the model.
                    lNITFISDModel = null;
                    return null;
                }

                //ELSE TFRD ISD model
                ISDModelTFRD lTFRDISDModel = aISDModel as ISDModelTFRD;

                if (lTFRDISDModel != null)
                {
                    // At present the TFRD path always returns null, so a TFRD model always ends
                    // with the failure message below.
                    rISDViewModel = NewISDViewModelTFRD(ref lTFRDISDModel, out aErrorMsg, out aWarningMsg);
                    if (rISDViewModel != null)
                    {
                        aISDModel = null;
                        return rISDViewModel;
                    }

                    //ELSE error occured.
                    aErrorMsg = "ERROR: Failed to create a TFRD ImageSupportDataViewModel object based on the input Image Support Data Model.";
                    lTFRDISDModel = null;
                    return null;
                }
            }

            // Reached for a null input and for a model that is neither NITF nor TFRD.
            aErrorMsg = "ERROR: null/invalid/unsupported input Image Support Data Model object.";
            return null;
        }

        /// <summary>
        /// This static method tries to create a new and valid ImageSupportDataViewModel object on input Image Support Data file aFqISDFileName.
        /// </summary>
        /// <param name="aFqISDFileName">Input Image Support Data (ISD) file name.</param>
        /// <param name="aErrorMsg">Output error message, if any error occurs during the ImageSupportDataViewModel creation process.</param>
        /// <param name="aWarningMsg">Output warning message, if any warning occurs during the ImageSupportDataViewModel creation process.</param>
        /// <returns>Newly created ImageSupportDataViewModel data object on input Image Support Data aFqISDFileName; otherwise, a NULL data object is returned 
        /// if certain errors occur during the creation process. In such case, please check input error message aErrorMsg carefully.</returns>
        public static ImageSupportDataViewModel NewInstance
        (
            string aFqISDFileName,
            out string aErrorMsg,
            out string aWarningMsg
        )
        {
            aErrorMsg = "";
            aWarningMsg = "";

            ImageSupportDataViewModel rISDViewModel = null;

            try
            {
                // A null name is treated as empty, so it takes the invalid-file branch instead of
                // throwing.
                string lISDFileName = (aFqISDFileName != null) ? aFqISDFileName.Trim() : "";
                string lRasterFileFormatType = null;

                if (lISDFileName.Length > 0)
                {
                    // Returns the detected raster format name; null or empty means the file is
                    // missing or not supported.
                    lRasterFileFormatType = ISDModelFactory.IsSupportedISDFile(lISDFileName);
                    if (lRasterFileFormatType != null && lRasterFileFormatType.Length > 0)
                    {
                        // Ordinal comparison against the format constants; anything other than an
                        // exact match falls through to the unsupported-format message.
                        if (lRasterFileFormatType.CompareTo(ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_NITF) == 0)
                        {
                            rISDViewModel = NewISDViewModelNITF(lISDFileName, out aErrorMsg, out aWarningMsg);
                        }
                        else if (lRasterFileFormatType.CompareTo(ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_TFRD) == 0)
                        {
                            rISDViewModel = NewISDViewModelTFRD(lISDFileName, out aErrorMsg, out aWarningMsg);
                        }
                        else
                        {
                            aErrorMsg = "ERROR: Only NITF- and TFRD-formatted image files can be used to create Image Support Data (ISD) objects.";
                        }
                    }
                    else
                    {
                        aErrorMsg = "ERROR: Invalid input Image Support Data (ISD) file name, the file doesn't exist, or it is not a CSM-supported ISD file.";
                    }
                }
                else
                {
                    aErrorMsg = "ERROR: Invalid input Image Support Data (ISD) file name, the file doesn't exist, or it is not a CSM-supported ISD file.";
                }
            }
            catch (Exception)
            {
                // Any exception from probing or building is turned into an error message, so this
                // overload never throws and returns null in that case.
                aErrorMsg = "ERROR: Unknown exception caught while creating an Image Support Data (ISD) object.";
            }

            return rISDViewModel;
        }

        /// <summary>
        /// This static method tries to create a new and valid ISDViewModelNITF object on input ISDModelNITF aNITFISDModel.
        /// </summary>
        /// <param name="aNITFISDModel">NITF ISD Model.</param>
        /// <param name="aErrorMsg">Output error message, if any error occurs during the ImageSupportDataViewModel creation process.</param>
        /// <param name="aWarningMsg">Output warning message, if any warning occurs during the ImageSupportDataViewModel creation process.</param>
        /// <returns>Newly created ImageSupportDataViewModel data object on input NITF Image Support Data Model object aNITFISDModel; otherwise, a NULL data object is returned 
        /// if certain errors occur during the creation process. In such case, please check input error message aErrorMsg carefully.</returns>
        public static ImageSupportDataViewModel NewISDViewModelNITF
        (
            ref ISDModelNITF aNITFISDModel,
            out string aErrorMsg,
            out string aWarningMsg
        )
        {
            aErrorMsg = "";
            aWarningMsg = "";

            if (aNITFISDModel != null)
            {
                try
                {
                    // The NITF 2.1 type is tested first; a model matching neither 2.1 nor 2.0 ends
                    // with the generic error below.
                    ISDModelNITF21 lNITF21ISDModel = aNITFISDModel as ISDModelNITF21;
                    if (lNITF21ISDModel != null)
                    {
                        // The view model takes the model by ref; the caller's reference is nulled
                        // only after construction succeeds.
                        ISDViewModelNITF21 rISDViewModel = new ISDViewModelNITF21(ref lNITF21ISDModel);
                        aNITFISDModel = null;
                        return rISDViewModel;
                    }//IF ISD model is a NITF21 model.

                    ISDModelNITF20 lNITF20ISDModel = aNITFISDModel as ISDModelNITF20;
                    if (lNITF20ISDModel != null)
                    {
                        ISDViewModelNITF20 rISDViewModel = new ISDViewModelNITF20(ref lNITF20ISDModel);
                        aNITFISDModel = null;
                        return rISDViewModel;
                    }//IF ISD model is a NITF20 model.
                }
                catch (ArgumentException lA)
                {
                    // Constructor validation failures surface as ArgumentException, and their
                    // message is passed on as the error.
                    aErrorMsg = lA.Message;
                    return null;
                }
                catch (Exception)
                {
                }
            }//IF Data Model is valid.

            // Also reached when a non-argument exception is swallowed above, so the caller sees
            // only this generic message.
            aErrorMsg = "ERROR: null/invalid/unsupported input NITF Image Support Data (ISD) Model object.";
            return null;
        }

        /// <summary>
        /// This static method tries to create a new and valid ImageSupportDataViewModel object on input NITF Image Support Data file aFqISDFileName.
        /// </summary>
        /// <param name="aFqISDFileName">Input Image Support Data (ISD) file name.</param>
        /// <param name="aErrorMsg">Output error message, if any error occurs during the ImageSupportDataViewModel creation process.</param>
        /// <param name="aWarningMsg">Output warning message, if any warning occurs during the ImageSupportDataViewModel creation process.</param>
        /// <returns>Newly created ImageSupportDataViewModel data object on input NITF Image Support Data aFqISDFileName; otherwise, a NULL data object is returned 
        /// if certain errors occur during the creation process. In such case, please check input error message aErrorMsg carefully.</returns>
        public static ImageSupportDataViewModel NewISDViewModelNITF
        (
            string aFqISDFileName,
            out string aErrorMsg,
            out string aWarningMsg
        )
        {
            aErrorMsg = "";
            aWarningMsg = "";

            ImageSupportDataModel lISDModel = null;
            ImageSupportDataViewModel rISDViewModel = null;
            ISDModelNITF lNITFISDModel = null;

            string lISDFileName = (aFqISDFileName != null) ? aFqISDFileName.Trim() : "";

            if (lISDFileName.Length > 0)
            {
                string lMsg = null;
                try
                {
                    // The factory reports failures through its last error and warning messages
                    // instead of exceptions, so both are read right after this call.
                    lISDModel = ISDModelFactory.NewImageSupportDataModel(lISDFileName);

                    if (lISDModel == null)
                    {
                        lMsg = ISDModelFactory.GetLastErrorMessage();
                        if (lMsg != null && lMsg.Length > 0)
                        {
                            aErrorMsg = lMsg;
                        }
                    }

                    // Warnings are collected even when model creation succeeds.
                    lMsg = ISDModelFactory.GetLastWarningMessage();
                    if (lMsg != null && lMsg.Length > 0)
                    {
                        aWarningMsg = lMsg;
                    }

                    if (lISDModel != null)
                    {
                        String lFileFormat = lISDModel.GetImageFormat();
                        if (lFileFormat != null && lFileFormat.CompareTo(ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_NITF) == 0)
                        {
                            lNITFISDModel = lISDModel as ISDModelNITF;
                            if (lNITFISDModel != null)
                            {
                                // The version number chooses the view model type; NSIF 1.0 is
                                // handled the same way as NITF 2.1.
                                int lVersionNumber = lNITFISDModel.GetNITFVersionNumber();
                                if (lVersionNumber == ISDViewModelCnst.NITF_VERSION_NUMBER_20)
                                {
                                    ISDModelNITF20 lNITF20ISDModel = lISDModel as ISDModelNITF20;
                                    if (lNITF20ISDModel != null)
                                    {
                                        rISDViewModel = new ISDViewModelNITF20(ref lNITF20ISDModel);

                                        if (rISDViewModel != null)
                                        {
                                            // Clearing the local hands ownership to the view
                                            // model, so the cleanup below does not dispose a model
                                            // that is now in use.
                                            lISDModel = null;
                                        }
                                    }
                                    else
                                    {
                                        // The version number and the concrete model type disagree;
                                        // the model is disposed below and null is returned.
                                        aErrorMsg = "FATAL: Internal system errors. System created an inconsistent NITF Image Support Data Model object.";
                                    }
                                }
                                else if (lVersionNumber == ISDViewModelCnst.NITF_VERSION_NUMBER_21 ||
                                         lVersionNumber == ISDViewModelCnst.NSIF_VERSION_NUMBER_10)
                                {
                                    ISDModelNITF21 lNITF21ISDModel = lISDModel as ISDModelNITF21;
                                    if (lNITF21ISDModel != null)
                                    {
                                        rISDViewModel = new ISDViewModelNITF21(ref lNITF21ISDModel);

                                        if (rISDViewModel != null)
                                        {
                                            lISDModel = null;
                                        }
                                    }
                                    else
                                    {
                                        aErrorMsg = "FATAL: Internal system errors. System created an inconsistent NITF Image Support Data Model object.";
                                    }
                                }
                                else
                                {
                                    aErrorMsg = "ERROR: Unsupported NITF version number.";
                                }
                            }
                            else
                            {
                                aErrorMsg = "FATAL: Internal system errors. Non-NITF Image Support Data (ISD) file being passed into the NITF ISD factory.";
                            }
                        }
                        else
                        {
                            aErrorMsg = "FATAL: Internal system errors. Non-NITF Image Support Data (ISD) file being passed into the NITF ISD factory.";
                        }
                    }
                }
                catch (Exception)
                {
                    aErrorMsg = "ERROR: Unknown exception caught while processing input NITF Image Support Data (ISD) file..";
                }
            }
            else
            {
                aErrorMsg = "ERROR: Invalid/NULL input NITF Image Support Data (ISD) file.";
            }

            //#DO NOT call SensorModelFactory.PerformGlobalCleanup() here; It should be the responsibility of the client application.


            //Clean up
            if (lISDModel != null)
            {
                // Disposes the model whenever no view model took it over, including after an
                // exception.
                lISDModel.Dispose();
                lISDModel = null;
            }
            lNITFISDModel = null;

            return rISDViewModel;
        }

        /// <summary>
        /// This static method tries to create a new and valid ImageSupportDataViewModel object on input TFRD ISD Model object aTFRDISDModel.
        /// </summary>
        /// <param name="aTFRDISDModel">TFRD ISD Model.</param>
        /// <param name="aErrorMsg">Output error message, if any error occurs during the ImageSupportDataViewModel creation process.</param>
        /// <param name="aWarningMsg">Output warning message, if any warning occurs during the ImageSupportDataViewModel creation process.</param>
        /// <returns>Newly created ImageSupportDataViewModel data object on input TFRD Image Support Data Model object aTFRDISDModel; otherwise, a NULL data object is returned 
        /// if certain errors occur during the creation process. In such case, please check input error message aErrorMsg carefully.</returns>
        public static ImageSupportDataViewModel NewISDViewModelTFRD
        (
            ref ISDModelTFRD aTFRDISDModel,
            out string aErrorMsg,
            out string aWarningMsg
        )
        {
            aErrorMsg = "";
            aWarningMsg = "";

            if (aTFRDISDModel != null)
            {
                // A valid TFRD model still yields null, and the error message stays empty in this
                // case.
                return null;//null here until TFRD ISD support is activated.
            }

            aErrorMsg = "ERROR: null/invalid/unsupported input TFRD Image Support Data Model object.";
            return null;
        }

        /// <summary>
        /// This static method tries to create a new and valid ISDViewModelTFRD object on TFRD ISD file aFqISDFileName.
        /// </summary>
        /// <param name="aFqISDFileName">Input TFRD Image Support Data (ISD) file name.</param>
        /// <param name="aErrorMsg">Output error message, if any error occurs during the ImageSupportDataViewModel creation process.</param>
        /// <param name="aWarningMsg">Output warning message, if any warning occurs during the ImageSupportDataViewModel creation process.</param>
        /// <returns>Newly created ImageSupportDataViewModel data object on input TFRD Image Support Data aFqISDFileName; otherwise, a NULL data object is returned 
        /// if certain errors occur during the creation process. In such case, please check input error message aErrorMsg carefully.</returns>
        public static ImageSupportDataViewModel NewISDViewModelTFRD
        (
            string aFqISDFileName,
            out string aErrorMsg,
            out string aWarningMsg
        )
        {
            aErrorMsg = "";
            aWarningMsg = "";

            string lISDFileName = (aFqISDFileName != null) ? aFqISDFileName.Trim() : "";
            if (lISDFileName.Length > 0)
            { ;} //null here until TFRD ISD support is activated.

            // Always returns null and leaves both messages empty, whatever the input.
            return null;//null here until TFRD ISD support is activated.
        }
    }//public sealed class ISDViewModelFactory
}//namespace PulsarISD.SensorModel.CSM.ViewModels
