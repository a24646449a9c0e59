/*
 * Holds the NITF-specific state of an image support data model. That state is lazily built lists
 * of metadata models for the file header and for the image, text, data extension, reserved and
 * reserved extension segments, plus a NITF version number and an initialized flag.
 * GetMetadataModels is the entry point: on the first request for a key it builds the matching list
 * through a Create method, then returns a fresh list holding the same model objects. Keys it does
 * not recognize go to the abstract GetVersionSpecificMetadataModels. Cleanup, reached directly or
 * through Dispose, tears every list down once and then stops metadata lookups, file size and
 * CLEVEL reads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;

namespace PulsarISD.SensorModel.CSM.Model
{
	// For NITF, specific, with NITFMetadataModel
    public abstract partial class ISDModelNITF : ImageSupportDataModel
	{
		/// <summary>
		/// Each of these flags pairs with one cached model list below. GetMetadataModels builds a
		/// list only while the list is null and its flag is false, and the matching Clean method
		/// resets both when the list exists.
		/// </summary>
		protected Boolean m_DESMetadataModelsInitialized;
		protected Boolean m_fileHeaderMetadataModelsInitialized;
		/// <summary>
		/// Reported by IsInitialized; this class sets it false in the constructor and again in
		/// Cleanup.
		/// </summary>
		protected bool m_initialized;
		protected Boolean m_ISMetadataModelsInitialized;
		protected Boolean m_RESMetadataModelsInitialized;
		protected Boolean m_RSMetadataModelsInitialized;
		protected Boolean m_TSMetadataModelsInitialized;
		/// <summary>
		/// A single header model, unlike the per-segment lists; GetMetadataModels returns it
		/// wrapped in a one-element list.
		/// </summary>
		protected NITFMetadataModel m_nitfFileHeaderMetadataModel;
		/// <summary>
		/// These are cached per-segment lists. GetMetadataModels hands out copies of the lists, but
		/// the model objects inside are shared, so cleaning a list here also cleans models a caller
		/// already received.
		/// </summary>
		protected List<ISDMetadataModel> m_desMetadataModels;
		protected List<ISDMetadataModel> m_imageSegmentMetadataModels;
		protected List<ISDMetadataModel> m_reservedSegmentMetadataModels;
		protected List<ISDMetadataModel> m_resMetadataModels;
		protected List<ISDMetadataModel> m_textSegmentMetadataModels;
		/// <summary>
		/// Starts at, and is reset by Cleanup to, ISDModelCnst.IntNITFVersionNumberUninitialized();
		/// GetNITFVersionNumber returns it unchanged.
		/// </summary>
		protected int m_NITFVersionNumber;
		/// <summary>
		/// Set true by the first completed Cleanup and never reset here. Once set, Cleanup does
		/// nothing, GetMetadataModels returns null, GetFileSize returns 0 and
		/// GetNITFFileHeaderFieldCLEVEL returns -1.
		/// </summary>
		private bool m_ISDModelNITFCleaned;

		// for NITF
      public abstract List<string> GetAllFieldNamesDES();
      public abstract List<string> GetAllFieldNamesFH();
      public abstract List<string> GetAllFieldNamesIS();
      public abstract List<string> GetAllFieldNamesTS();
      /// <summary>
      /// The VersionSpecific getters take a DataSegmentType, so each subclass answers for segment
      /// kinds that the fixed-suffix getters do not cover.
      /// </summary>
      public abstract List<string> GetAllFieldNamesVersionSpecific(NitfConstants.DataSegmentType aDataSegment);
      public abstract List<string> GetAllFieldTagsDES();
      public abstract List<string> GetAllFieldTagsFH();
      public abstract List<string> GetAllFieldTagsIS();
      public abstract List<string> GetAllFieldTagsTS();
      public abstract List<string> GetAllFieldTagsVersionSpecific(NitfConstants.DataSegmentType aDataSegment);
      public abstract List<string> GetFieldDescriptionsDES();
      public abstract List<string> GetFieldDescriptionsFH();
      public abstract List<string> GetFieldDescriptionsIS();
      public abstract List<string> GetFieldDescriptionsTS();
      public abstract List<string> GetFieldDescriptionsVersionSpecific(NitfConstants.DataSegmentType aDataSegment);
      public abstract Dictionary<string, bool> GetFieldEditabilityMapDES();
      public abstract Dictionary<string, bool> GetFieldEditabilityMapFH();
      public abstract Dictionary<string, bool> GetFieldEditabilityMapIS();
      public abstract Dictionary<string, bool> GetFieldEditabilityMapTS();
      public abstract Dictionary<string, bool> GetFieldEditabilityMapVersionSpecific(NitfConstants.DataSegmentType aDataSegment);
      public abstract Dictionary<string, int> GetFieldSizesDES();
      public abstract Dictionary<string, int> GetFieldSizesFH();
      public abstract Dictionary<string, int> GetFieldSizesIS();
      public abstract Dictionary<string, int> GetFieldSizesTS();
      public abstract Dictionary<string, int> GetFieldSizesVersionSpecific(NitfConstants.DataSegmentType aDataSegment);
      public abstract Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesDES();
      public abstract Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesFH();
      public abstract Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesIS();
      public abstract Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesTS();
      public abstract Dictionary<string, NitfConstants.NITFFieldType> GetFieldTypesVersionSpecific(NitfConstants.DataSegmentType aDataSegment);
      public abstract Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesDES();
      public abstract Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesFH();
      public abstract Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesIS();
      public abstract Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesTS();
      public abstract Dictionary<string, CsmConstants.DataType> GetFieldValueDataTypesVersionSpecific(NitfConstants.DataSegmentType aDataSegment);
      /// <summary>
      /// This is the fallback for GetMetadataModels. It receives the trimmed key after it matched
      /// none of the six built-in keys, and its result is returned to the caller without copying.
      /// </summary>
      protected abstract List<ISDMetadataModel> GetVersionSpecificMetadataModels(string aMatadataType);

      /// <summary>
      /// Starts with no models built and every flag false, so the first GetMetadataModels call for
      /// each key triggers creation.
      /// </summary>
      public ISDModelNITF() : base()
      {
		this.m_DESMetadataModelsInitialized = false;
		this.m_fileHeaderMetadataModelsInitialized = false;
        this.m_initialized = false;
		this.m_ISMetadataModelsInitialized = false;
		this.m_RESMetadataModelsInitialized = false;
		this.m_RSMetadataModelsInitialized = false;
		this.m_TSMetadataModelsInitialized = false;
		this.m_nitfFileHeaderMetadataModel = null;
		this.m_desMetadataModels = null;
		this.m_imageSegmentMetadataModels = null;
		this.m_reservedSegmentMetadataModels = null;
		this.m_resMetadataModels = null;
		this.m_textSegmentMetadataModels = null;
		this.m_NITFVersionNumber = ISDModelCnst.IntNITFVersionNumberUninitialized(); // Default
		this.m_ISDModelNITFCleaned = false;
	  }

      // destructor
      private void Free_Managed()
      {
          // Cleanup is virtual, so this reaches the most derived override; the flag check skips
          // the call when this level is already cleaned.
          if (this.m_ISDModelNITFCleaned == false)
          {
              this.Cleanup();
          }
      }

      // finalizer
      private void Free_Native()
      {
          // Same logic as Free_Managed; Dispose uses this one on the finalizer path, when
          // aDisposing is false.
          if (this.m_ISDModelNITFCleaned == false)
          {
              this.Cleanup();
          }
      }

		/// <summary>
		/// Runs once. It cleans the base class first, resets the initialized flag and version
		/// number, then cleans all six model caches. A later call, including one arriving from a
		/// subclass override, does nothing.
		/// </summary>
		public override void Cleanup()
		{
			if (this.m_ISDModelNITFCleaned == false)
			{
				base.Cleanup();
				this.m_initialized = false;
				this.m_NITFVersionNumber = ISDModelCnst.IntNITFVersionNumberUninitialized();
				this.CleanDESMetadataModels();
				this.CleanImageSegmentMetadataModels();
				this.CleanNITFFileHeaderMetadataModel();
				this.CleanReservedSegmentMetadataModels();
				this.CleanRESMetadataModels();
				this.CleanTextSegmentMetadataModels();
				// Set last, so if any step above throws, the flag stays false and a later Cleanup
				// starts over.
				this.m_ISDModelNITFCleaned = true;
			}
		} // End of the sub Cleanup

		/// <summary>
		/// Returns 0 when this object is cleaned or no native data is attached, so a 0 result
		/// cannot tell those cases from a reported size of 0.
		/// </summary>
		public unsafe ulong GetFileSize()
		{
			ulong lFileSize = 0;
			ImageSupportDataNITF* imageSupportDataNITF;
			if (this.m_ISDModelNITFCleaned == false)
			{
				// The base class's native pointer is reinterpreted as the NITF native structure; a
				// null pointer skips the native call.
				imageSupportDataNITF = (ImageSupportDataNITF*)this.m_pNativeImageSupportData;
				if (imageSupportDataNITF != null)
				{
					lFileSize = nitf_GetFileSize(imageSupportDataNITF);
				}
			}
			return lFileSize;
		}

		/// <summary>
		/// On a match, each branch builds its segment's cache on first use and returns a new list
		/// of the cached models. The header branch instead returns null when no header model
		/// exists.
		/// </summary>
		public override List<ISDMetadataModel> GetMetadataModels(String aMatadataType)
		{
			String lMetadataTypeKey;
			List<ISDMetadataModel> metadataModels = null;
			// A null key is treated like a blank one: both fail the check below, and the method
			// returns null.
			if ((aMatadataType == null))
			{
				lMetadataTypeKey = null;
			}
			else
			{
				// Trimming lets a key padded with spaces match the same ISDModelCnst key as the
				// unpadded form.
				lMetadataTypeKey = aMatadataType.Trim();
			}
			if (this.m_ISDModelNITFCleaned == false && lMetadataTypeKey != null && lMetadataTypeKey.Length > 0)
			{
				if (lMetadataTypeKey.CompareTo(ISDModelCnst.StrKeyCSMNITFMetadataDataExtensionSegment()) == 0)
				{
					// Creation is skipped once the flag is set, even if the list is still null; in
					// that case the branch returns an empty list rather than null.
					if (this.m_desMetadataModels == null && this.m_DESMetadataModelsInitialized == false)
					{
						this.CreateDESMetadataModels();
					}
					// A new list is returned, so a caller can add or remove entries without
					// altering the cache; the model objects themselves are shared.
					metadataModels = new List<ISDMetadataModel>();
					if (metadataModels != null)
					{
						if (m_desMetadataModels != null)
						{
							for (int lListIndex = 0; lListIndex < m_desMetadataModels.Count; ++lListIndex)
							{
								metadataModels.Add(this.m_desMetadataModels[lListIndex]);
							}
						}
					}
				} // End of the DESMetadataModels block
				else if (lMetadataTypeKey.CompareTo(ISDModelCnst.StrKeyCSMNITFMetadataImageSegment()) == 0)
				{
					if (this.m_imageSegmentMetadataModels == null && this.m_ISMetadataModelsInitialized == false)
					{
						this.CreateImageSegmentMetadataModels();
					}
					metadataModels = new List<ISDMetadataModel>();
					if (metadataModels != null)
					{
						if (m_imageSegmentMetadataModels != null)
						{
							for (int lListIndex = 0; lListIndex < m_imageSegmentMetadataModels.Count; ++lListIndex)
							{
								metadataModels.Add(this.m_imageSegmentMetadataModels[lListIndex]);
							}
						}
					}
				} // End of the ImageSegmentMetadataModels block
				else if (lMetadataTypeKey.CompareTo(ISDModelCnst.StrKeyCSMNITFMetadataNITFFileHeader()) == 0)
				{
					if (this.m_nitfFileHeaderMetadataModel == null && this.m_fileHeaderMetadataModelsInitialized == false)
					{
						this.CreateNITFFileHeaderMetadataModel();
					}
					// Unlike the list branches, this branch leaves the result null when no header
					// model exists, instead of returning an empty list.
					if (m_nitfFileHeaderMetadataModel != null)
					{
						metadataModels = new List<ISDMetadataModel>();
						if (metadataModels != null)
						{
							metadataModels.Add(this.m_nitfFileHeaderMetadataModel);
						}
					}
				} // End of the NITFFileHeaderMetadataModel block
				else if (lMetadataTypeKey.CompareTo(ISDModelCnst.StrKeyCSMNITFMetadataReservedExtensionSegment()) == 0)
				{
					if (this.m_resMetadataModels == null && this.m_RESMetadataModelsInitialized == false)
					{
						this.CreateRESMetadataModels();
					}
					metadataModels = new List<ISDMetadataModel>();
					if (metadataModels != null)
					{
						if (m_resMetadataModels != null)
						{
							for (int lListIndex = 0; lListIndex < m_resMetadataModels.Count; ++lListIndex)
							{
								metadataModels.Add(this.m_resMetadataModels[lListIndex]);
							}
						}
					}
				} // End of the RESMetadataModels block
				else if (lMetadataTypeKey.CompareTo(ISDModelCnst.StrKeyCSMNITFMetadataReservedSegment()) == 0)
				{
					if (this.m_reservedSegmentMetadataModels == null && this.m_RSMetadataModelsInitialized == false)
					{
						this.CreateReservedSegmentMetadataModels();
					}
					metadataModels = new List<ISDMetadataModel>();
					if (metadataModels != null)
					{
						if (m_reservedSegmentMetadataModels != null)
						{
							for (int lListIndex = 0; lListIndex < m_reservedSegmentMetadataModels.Count; ++lListIndex)
							{
								metadataModels.Add(this.m_reservedSegmentMetadataModels[lListIndex]);
							}
						}
					}
				} // End of the ReservedSegmentMetadataModels block
				else if (lMetadataTypeKey.CompareTo(ISDModelCnst.StrKeyCSMNITFMetadataTextSegment()) == 0)
				{
					if (this.m_textSegmentMetadataModels == null && this.m_TSMetadataModelsInitialized == false)
					{
						this.CreateTextSegmentMetadataModels();
					}
					metadataModels = new List<ISDMetadataModel>();
					if (metadataModels != null)
					{
						if (m_textSegmentMetadataModels != null)
						{
							for (int lListIndex = 0; lListIndex < m_textSegmentMetadataModels.Count; ++lListIndex)
							{
								metadataModels.Add(this.m_textSegmentMetadataModels[lListIndex]);
							}
						}
					}
				} // End of the TextSegmentMetadataModels block
				else
				{ // Check if version specific models are requested
					// The trimmed key is passed on, and the subclass result is returned as is.
					return this.GetVersionSpecificMetadataModels(lMetadataTypeKey);
				}
			} // End of the ISDModelNITFCleaned block
			// This is null when the object is cleaned, when the key is null or blank, or when no
			// header model exists.
			return metadataModels;
		} // End of the function GetMetadataModels

		public unsafe int GetNITFFileHeaderFieldCLEVEL()
		{
			// -1 marks "no value": either this object is cleaned or no native data is attached.
			int levelOfComplexity = -1;
			ImageSupportDataNITF* imageSupportDataNITF;
			if (this.m_ISDModelNITFCleaned == false)
			{
				imageSupportDataNITF = (ImageSupportDataNITF*)this.m_pNativeImageSupportData;
				if (imageSupportDataNITF != null)
				{
					levelOfComplexity = nitf_GetCLEVEL(imageSupportDataNITF);
				}
			}
			return levelOfComplexity;
		}

		public int GetNITFVersionNumber()
		{
			return this.m_NITFVersionNumber;
		}

      [return: MarshalAs(UnmanagedType.U1)]
      public override unsafe bool IsCloudCoverImageSegment(int aImgSegment)
      {
          bool isCloudCoverImgSegment = false;
          ImageSupportDataNITF* imageSupportDataNITF;
          imageSupportDataNITF = (ImageSupportDataNITF*)this.m_pNativeImageSupportData;
          // The index must be non-negative before the uint cast, because -1 would otherwise become
          // 4294967295. Failing either check returns false without a native call.
          if (aImgSegment >= 0 && imageSupportDataNITF != null)
          {
              isCloudCoverImgSegment = nitf_IsCloudCoverImageSegment(imageSupportDataNITF, (uint)aImgSegment);
          }
          return isCloudCoverImgSegment;
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public bool IsInitialized()
      {
          return this.m_initialized;
      }

      /// <summary>
      /// Calls Cleanup on each non-null model and nulls its slot. It then clears and drops the list
      /// and resets the flag, so a later GetMetadataModels call can rebuild the list. It does
      /// nothing when the list is already null.
      /// </summary>
      protected virtual void CleanDESMetadataModels()
      {
          if (this.m_desMetadataModels != null)
          {
              for (int lListIndex = 0; lListIndex < m_desMetadataModels.Count; ++lListIndex)
              {
                  if (this.m_desMetadataModels[lListIndex] != null)
                  {
                      this.m_desMetadataModels[lListIndex].Cleanup();
                      this.m_desMetadataModels[lListIndex] = null;
                  }
              }
              this.m_desMetadataModels.Clear();
              this.m_desMetadataModels = null;
              this.m_DESMetadataModelsInitialized = false;
          }
      }

      /// <summary>
      /// Same teardown as CleanDESMetadataModels, applied to the image segment list and its flag.
      /// </summary>
      protected virtual void CleanImageSegmentMetadataModels()
      {
          if (this.m_imageSegmentMetadataModels != null)
          {
              for (int lListIndex = 0; lListIndex < m_imageSegmentMetadataModels.Count; ++lListIndex)
              {
                  if (this.m_imageSegmentMetadataModels[lListIndex] != null)
                  {
                      this.m_imageSegmentMetadataModels[lListIndex].Cleanup();
                      this.m_imageSegmentMetadataModels[lListIndex] = null;
                  }
              }
              this.m_imageSegmentMetadataModels.Clear();
              this.m_imageSegmentMetadataModels = null;
              this.m_ISMetadataModelsInitialized = false;
          }
      }

      /// <summary>
      /// Resets the flag first and unconditionally, unlike the list cleaners, which reset theirs
      /// only when the list exists.
      /// </summary>
      protected virtual void CleanNITFFileHeaderMetadataModel()
      {
          this.m_fileHeaderMetadataModelsInitialized = false;
          if (this.m_nitfFileHeaderMetadataModel != null)
          {
              this.m_nitfFileHeaderMetadataModel.Cleanup();
              this.m_nitfFileHeaderMetadataModel = null;
          }
      }

      /// <summary>
      /// Same teardown as CleanDESMetadataModels, applied to the reserved segment list and its
      /// flag.
      /// </summary>
      protected virtual void CleanReservedSegmentMetadataModels()
      {
          if (this.m_reservedSegmentMetadataModels != null)
          {
              for (int lListIndex = 0; lListIndex < m_reservedSegmentMetadataModels.Count; ++lListIndex)
              {
                  if (this.m_reservedSegmentMetadataModels[lListIndex] != null)
                  {
                      this.m_reservedSegmentMetadataModels[lListIndex].Cleanup();
                      this.m_reservedSegmentMetadataModels[lListIndex] = null;
                  }
              }
              this.m_reservedSegmentMetadataModels.Clear();
              this.m_reservedSegmentMetadataModels = null;
              this.m_RSMetadataModelsInitialized = false;
          }
      }

      /// <summary>
      /// Same teardown as CleanDESMetadataModels, applied to the reserved extension segment list
      /// and its flag.
      /// </summary>
      protected virtual void CleanRESMetadataModels()
      {
          if (this.m_resMetadataModels != null)
          {
              for (int lListIndex = 0; lListIndex < m_resMetadataModels.Count; ++lListIndex)
              {
                  if (this.m_resMetadataModels[lListIndex] != null)
                  {
                      this.m_resMetadataModels[lListIndex].Cleanup();
                      this.m_resMetadataModels[lListIndex] = null;
                  }
              }
              this.m_resMetadataModels.Clear();
              this.m_resMetadataModels = null;
              this.m_RESMetadataModelsInitialized = false;
          }
      }

      /// <summary>
      /// Same teardown as CleanDESMetadataModels, applied to the text segment list and its flag.
      /// </summary>
      protected virtual void CleanTextSegmentMetadataModels()
      {
          if (this.m_textSegmentMetadataModels != null)
          {
              for (int lListIndex = 0; lListIndex < m_textSegmentMetadataModels.Count; ++lListIndex)
              {
                  if (this.m_textSegmentMetadataModels[lListIndex] != null)
                  {
                      this.m_textSegmentMetadataModels[lListIndex].Cleanup();
                      this.m_textSegmentMetadataModels[lListIndex] = null;
                  }
              }
              this.m_textSegmentMetadataModels.Clear();
              this.m_textSegmentMetadataModels = null;
              this.m_TSMetadataModelsInitialized = false;
          }
      }

      /// <summary>
      /// True means an explicit Dispose and false means finalization. Both paths run this level's
      /// Cleanup at most once, then pass the same flag to base.Dispose. The base call sits in a
      /// finally block, so it runs even when Cleanup throws.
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
   } // End of the ISDModelNITF class
} // End of NS Model
