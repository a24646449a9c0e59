using System;
using PulSAR.System.Model.Util;



namespace PulSAR.System.Model.Util
{
    /// <summary>
    /// Utility for generic C# implemetation.
    /// </summary>
    public sealed class CppCLIGenericUtil : IDisposable
    {
        /// <summary>
        /// Deletes a C-style string.
        /// </summary>
        /// <param name="aCString">The C-style string to be deleted.</param>
        /// <remarks>
        /// This method does a shallow delete so only the <b>char*</b> is deleted.  
        /// </remarks>          
        public unsafe static void DeleteCString(sbyte** aCString)
        {
	        // Does nothing when the pointer to the string or the string itself is null. After the
	        // delete it sets the caller's pointer to null, so a second call does nothing instead
	        // of freeing the string twice.
	        if (aCString != null && *aCString != null ) 
	        {
                CppCLIGenericUtilCpp.deleteCString(aCString);
		        *aCString = null;
	        }
        }

        #region IDisposable Members

        //IMPLEMENT IDISPOSABLE
        private void Dispose(bool aManagedResource)
        {
            // Both dispose helpers are empty, because the class cannot be created and holds no
            // state.
            if (aManagedResource)
                DisposeManagedResources();
            else
                DisposeUmanagedResources();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        private void DisposeManagedResources()
        {            
        }

        private void DisposeUmanagedResources()
        {            
        }

        private CppCLIGenericUtil()
        {            
        }//private constructor in order to prevent instantation

    }
}
