/*
 * Frees the native image support data held by pointer and copies its security classification
 * markings into a managed list. Cleanup deletes the native object through the helper and then
 * nulls the pointer. Markings are read by index up to the native count; each C string is copied
 * into a managed string before its native buffer is passed to the delete helper.
 */
using System.Collections.Generic;
using PulSAR.System.Model.Util;

namespace PulsarISD.SensorModel.CSM.Model
{
    public abstract partial class ImageSupportDataModel
    {
        /// <summary>
        /// Frees the attached native data and detaches it.
        /// </summary>
        public virtual unsafe void CleanupUnmanagedResources()
        {
            if (m_pNativeImageSupportData != null)
            {
                ImageSupportDataHelper.deleteImageSupportData(m_pNativeImageSupportData);
                // Nulling the pointer makes a second cleanup call do nothing instead of deleting
                // the same native object twice.
                m_pNativeImageSupportData = null;
            }
        }

        /// <summary>
        /// Reads the security classification markings of the attached native data into
        /// m_securityClassificationMarkings.
        /// </summary>
        protected virtual unsafe void RetrieveSecurityClassificationMarkings()
        {
            List<string> markings = new List<string>();
            int count = ImageSupportDataHelper.getNumOfSecurityClassificationMarkings(m_pNativeImageSupportData);
            for (int i = 0; i < count; ++i)
            {
                sbyte* marking = ImageSupportDataHelper.getSecurityClassificationMarking(m_pNativeImageSupportData, i);
                // A null marking is skipped, so the list can hold fewer entries than the native
                // count.
                if (marking != null)
                {
                    markings.Add(new string(marking));
                    // The managed copy is made first, because the native buffer is not read again
                    // after this call.
                    CppCLIGenericUtil.DeleteCString(&marking);
                }
            }
            // The field gets a whole new list, so repeated calls replace the markings rather than
            // add to them.
            m_securityClassificationMarkings = markings;
        }
    }
}
