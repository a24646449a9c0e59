/*
 * Abstract base for image support data that wraps a native ImageSupportData pointer along with a
 * validity flag, security classification markings and a GUID made per instance. A subclass
 * attaches the native pointer through InitNativeImageSupportData, which also starts the reading of
 * the markings. Teardown runs through Cleanup only once, whether it starts from Dispose or from
 * the finalizer. After that, GetCurrentImageSegment returns -1 and new pointers are refused.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using PulsarISD.SensorModel.CSM.Model;

namespace PulsarISD.SensorModel.CSM.Model
{
    public abstract partial class ImageSupportDataModel: IDisposable
    {
        protected bool m_isValid;
        /// <summary>
        /// CleanupUnmanagedResources is called while this still refers to the old data, both before
        /// InitNativeImageSupportData stores a new pointer and during Cleanup.
        /// </summary>
        protected unsafe ImageSupportData* m_pNativeImageSupportData;
        protected List<string> m_securityClassificationMarkings;
        protected Guid m_isdUniqueID;
        
        /// <summary>
        /// Once true, the object is finished: Cleanup, the finalizer and Dispose do nothing more,
        /// and InitNativeImageSupportData returns false.
        /// </summary>
        private bool m_ImageSupportDataModelCleaned;

        public unsafe ImageSupportDataModel()
        {
	        m_isValid = false;
	        m_pNativeImageSupportData = null;
            m_securityClassificationMarkings = null;
            m_isdUniqueID = Guid.NewGuid();
	        m_ImageSupportDataModelCleaned = false;
        }

        /// <summary>
        /// Calls Cleanup directly rather than Dispose(false), and does not run after Dispose
        /// because Dispose suppresses finalization.
        /// </summary>
        ~ImageSupportDataModel() 
        {
	        if (!m_ImageSupportDataModelCleaned) 
	        {
                Cleanup();
	        }                
        }

        public virtual void Cleanup()
        {
	        if (!m_ImageSupportDataModelCleaned) 
	        {
		        CleanupUnmanagedResources();

		        // The flag is set only after CleanupUnmanagedResources returns, so if that call
		        // throws, the object stays not cleaned and a later Cleanup tries again.
		        m_ImageSupportDataModelCleaned = true;

                m_securityClassificationMarkings = null;
	        }
        }

        public unsafe int GetCurrentImageSegment()
        {
	        unsafe
	        {
                // Gives -1 after Cleanup or when no native data is attached, so callers test for
                // -1 instead of handling a null pointer.
                int imageSegmentIdx = m_ImageSupportDataModelCleaned || m_pNativeImageSupportData == null ? -1 : ImageSupportDataHelper.getCurrentImageSegment(m_pNativeImageSupportData);


		        return imageSegmentIdx;
	        }
        }

        public abstract string GetFileTypeAndVersion();
        public abstract string GetImageIdentifier(int aImageSegmentIdx);
        public abstract int GetImageSegmentIndex(string aUniqueImageSegmentID);
        public abstract bool GetMensurationCapabilities(ref bool aErrorPropagationCapable, ref bool aMonoscopicMensurationCapable, ref bool aMultiscopicMensurationCapable, ref bool aShadowMensurationCapable, ref bool aStereoscopicMensurationCapable, string aImageSegmentID, string aSensorModel);
        public abstract bool GetMensurationCapabilities(ref bool aErrorPropagationCapable, ref bool aMonoscopicMensurationCapable, ref bool aMultiscopicMensurationCapable, ref bool aShadowMensurationCapable, ref bool aStereoscopicMensurationCapable, int aImageSegment, string aSensorModel);
        public abstract List<ISDMetadataModel> GetMetadataModels(string aMatadataType);
        public abstract string GetSensorType(int aImageSegmentIdx);
        public abstract string GetSensorType(string aImageUniqueID);

        public string GetUniqueIdentifier()
        {
	        return m_isdUniqueID.ToString();
        }

        public virtual bool IsCloudCoverImageSegment(int aImgSegment)
        {
	        return false;
        }

        public bool IsValid()
        {
	        return m_isValid;
        }

        public virtual unsafe ImageSupportData* RetrieveNativeImageSupportData()
        {
	        unsafe
	        {
                return m_pNativeImageSupportData;
	        }
        }

        /// <summary>
        /// Returns false and changes nothing once the object is cleaned. Otherwise it cleans up any
        /// earlier native data, drops the old markings and stores the new pointer. It reads the
        /// markings again only for a non-null pointer, yet still returns true when given null.
        /// </summary>
        protected virtual unsafe bool InitNativeImageSupportData(ImageSupportData* aNativeISD)
        {
	        if (!m_ImageSupportDataModelCleaned) 
	        {
		        if (m_pNativeImageSupportData != null) 
		        {
                    CleanupUnmanagedResources();
		        }

                m_securityClassificationMarkings = null;
		        m_pNativeImageSupportData = aNativeISD;
		        if (aNativeISD != null)
                    RetrieveSecurityClassificationMarkings();

		        return true;
	        }
            

	        return false;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool aManagedResource)
        {

            // Both branches do the same thing, so explicit disposal and finalization end in the
            // same single Cleanup.
            if (aManagedResource)
            {
                if (!m_ImageSupportDataModelCleaned)
                {
                    Cleanup();
                }
            }
            else
            {
                if (!m_ImageSupportDataModelCleaned)
                {
                    Cleanup();
                }
            }


        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
