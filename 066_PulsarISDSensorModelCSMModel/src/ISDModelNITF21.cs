using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;

namespace PulsarISD.SensorModel.CSM.Model
{
	// For NITF v2.1, specific, with NITFMetadataModel
    public partial class ISDModelNITF21 : ISDModelNITF
	{
		/// <summary>
		/// Graphic segments are specific to version 2.1.
		/// </summary>
		protected Boolean m_GSMetadataModelsInitialized;
		protected List<ISDMetadataModel> m_graphicSegmentMetadataModels;
		private bool m_ISDModelNITF21Cleaned;

		public ISDModelNITF21() : base()
		{
			this.m_GSMetadataModelsInitialized = false;
			this.m_graphicSegmentMetadataModels = null;
			this.m_ISDModelNITF21Cleaned = false;
		} // End of the constructor

      // destructor
      private void Free_Managed()
      {
          if (this.m_ISDModelNITF21Cleaned == false)
          {
              this.Cleanup();
          }
      }

      // finalizer
      private void Free_Native()
      {
          if (this.m_ISDModelNITF21Cleaned == false)
          {
              this.Cleanup();
          }
      }

		/// <summary>
		/// base.Cleanup runs before the graphic segments are cleaned; this level's flag is set only
		/// once both steps return.
		/// </summary>
		public override void Cleanup()
		{
			if (this.m_ISDModelNITF21Cleaned == false)
			{
				base.Cleanup();
				this.CleanGraphicSegmentMetadataModels();
				m_ISDModelNITF21Cleaned = true;
			}
		} // End of the sub Cleanup

		/// <summary>
		/// Only forwards to the base; this class holds no unmanaged resources of its own.
		/// </summary>
		public override void CleanupUnmanagedResources()
		{
			base.CleanupUnmanagedResources();
		} // End of the sub CleanupUnmanagedResources

		/// <summary>
		/// The flag is reset only when the list existed, so a failed creation that leaves the list
		/// null keeps its flag as it was.
		/// </summary>
		protected virtual void CleanGraphicSegmentMetadataModels()
		{
			if (this.m_graphicSegmentMetadataModels != null)
			{
				for (int lListIndex = 0; lListIndex < m_graphicSegmentMetadataModels.Count; ++lListIndex)
				{
					if (this.m_graphicSegmentMetadataModels[lListIndex] != null)
					{
						this.m_graphicSegmentMetadataModels[lListIndex].Cleanup();
						this.m_graphicSegmentMetadataModels[ lListIndex] = null;
					}
				}
				this.m_graphicSegmentMetadataModels.Clear();
				this.m_graphicSegmentMetadataModels = null;
				this.m_GSMetadataModelsInitialized = false;
			}
		}

      /// <summary>
      /// The finally block ensures the base Dispose runs even if cleaning the graphic segments
      /// throws.
      /// </summary>
      [HandleProcessCorruptedStateExceptions()]
      protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool aDisposing)
      {
          if (aDisposing)
          {
              try
              {
                  this.Free_Managed(); // clean Managed Data Structures that were not already cleaned
              }
              finally
              {
                  base.Dispose(true); // In Case BaseClassIsNotCleaned
              }
          }
          else
          {
              try
              {
                  this.Free_Native(); // already checks so it will not recleanup
              }
              finally
              {
                  base.Dispose(false); // In Case BaseClassIsNotCleaned
              }
          }
      }
   } // End of the ISDModelNITF21 class
} // End of NS Model
