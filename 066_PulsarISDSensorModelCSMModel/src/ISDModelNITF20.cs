/*
 * Adds label and symbol segment model lists, each with its own initialized flag, to the NITF model
 * and extends the cleanup chain to free them. Cleanup runs the inherited chain first, then these
 * two lists, guarded by its own cleaned flag so each level cleans once. On explicit Dispose,
 * Free_Managed runs this Cleanup, and base.Dispose(true) then reaches the base Free_Managed, which
 * finds its own flag already set and does nothing more.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;

namespace PulsarISD.SensorModel.CSM.Model
{
	// For NITF v2.0, specific, with NITFMetadataModel
    public partial class ISDModelNITF20 : ISDModelNITF
	{

		/// <summary>
		/// These pair with the label and symbol lists below in the same way the base class flags
		/// pair with its lists.
		/// </summary>
		protected Boolean m_LSMetadataModelsInitialized;
		protected Boolean m_SSMetadataModelsInitialized;
		protected List<ISDMetadataModel> m_labelSegmentMetadataModels;
		protected List<ISDMetadataModel> m_symbolSegmentMetadataModels;
		/// <summary>
		/// Kept separate from the base class's cleaned flag, so each level of the hierarchy tracks
		/// its own cleanup.
		/// </summary>
		private bool m_ISDModelNITF20Cleaned;

		public ISDModelNITF20() : base()
		{
			this.m_LSMetadataModelsInitialized = false;
			this.m_SSMetadataModelsInitialized = false;
			this.m_labelSegmentMetadataModels = null;
			this.m_symbolSegmentMetadataModels = null;
			this.m_ISDModelNITF20Cleaned = false;
		}

      // destructor
      private void Free_Managed()
      {
          if (this.m_ISDModelNITF20Cleaned == false)
          {
              this.Cleanup();
          }
      }

      // finalizer
      private void Free_Native()
      {
          if (this.m_ISDModelNITF20Cleaned == false)
          {
              this.Cleanup();
          }
      }


		/// <summary>
		/// Base cleanup runs first, then the label and symbol lists; the flag is set last, so a
		/// throw leaves cleanup able to run again.
		/// </summary>
		public override void Cleanup()
		{
			if (this.m_ISDModelNITF20Cleaned == false)
			{
				base.Cleanup();
				this.CleanLabelSegmentMetadataModels();
				this.CleanSymbolSegmentMetadataModels();
				this.m_ISDModelNITF20Cleaned = true;
			}
		} // End of the sub Cleanup

		public override void CleanupUnmanagedResources()
		{
			base.CleanupUnmanagedResources();
		} // End of the sub CleanupUnmanagedResources

		/// <summary>
		/// Cleans each non-null model and nulls its slot, then clears and drops the list and resets
		/// the flag. It does nothing when the list is already null.
		/// </summary>
		protected virtual void CleanLabelSegmentMetadataModels()
		{
			if (this.m_labelSegmentMetadataModels != null)
			{
				for (int lListIndex = 0; lListIndex < m_labelSegmentMetadataModels.Count; ++lListIndex)
				{
					if (this.m_labelSegmentMetadataModels[lListIndex] != null)
					{
						this.m_labelSegmentMetadataModels[lListIndex].Cleanup();
						this.m_labelSegmentMetadataModels[ lListIndex] = null;
					}
				}
				this.m_labelSegmentMetadataModels.Clear();
				this.m_labelSegmentMetadataModels = null;
				this.m_LSMetadataModelsInitialized = false;
			}
		}

		/// <summary>
		/// Same teardown as CleanLabelSegmentMetadataModels, applied to the symbol segment list and
		/// its flag.
		/// </summary>
		protected virtual void CleanSymbolSegmentMetadataModels()
		{
			if (this.m_symbolSegmentMetadataModels != null)
			{
				for (int lListIndex = 0; lListIndex < m_symbolSegmentMetadataModels.Count; ++lListIndex)
				{
					if (this.m_symbolSegmentMetadataModels[lListIndex] != null)
					{
						this.m_symbolSegmentMetadataModels[lListIndex].Cleanup();
						this.m_symbolSegmentMetadataModels[lListIndex] = null;
					}
				}
				this.m_symbolSegmentMetadataModels.Clear();
				this.m_symbolSegmentMetadataModels = null;
				this.m_SSMetadataModelsInitialized = false;
			}
		} // End of the sub CleanSymbolSegmentMetadataModels

      /// <summary>
      /// Same two-path pattern as the base class: run this level's Cleanup once, then call
      /// base.Dispose with the same flag inside finally, so it runs even if Cleanup throws.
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
   } // End of the ISDModelNITF20 class
} // End of NS Model
