/*
 * Exposes the image support data of a NITF version 2.0 file as a view model, adding label and
 * symbol segment lists to what the NITF base view model already handles. The constructor takes
 * over the model, and the base type's overrides here supply the 2.0 field keys for image segment,
 * DES, label and symbol IDs and classifications. SetVersionSpecificDataSegmentsMetadata builds the
 * label list and then the symbol list. LoadVersionSpecificDataSegmentViewModels and
 * SetFileStatistics only read those lists, so they show label and symbol content only after the
 * lists are built. A single cleaned flag, set by Cleanup, makes every builder and loader here
 * return false or do nothing afterwards.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    using System;
    using System.Collections.Generic;

    using global::PulsarISD.SensorModel.CSM.Model;

    /// <summary>
    /// View model for a version 2.0 NITF model. Compared with its base it adds label and symbol
    /// segments, and it takes 2.0 field names for segment IDs and security classifications.
    /// </summary>
    public class ISDViewModelNITF20 : ISDViewModelNITF
    {
        #region Variables

        /// <summary>
        /// Set once by Cleanup. It makes Cleanup run only once, and it stops the builders, the
        /// loader and SetFileStatistics from working on a torn-down object.
        /// </summary>
        private bool m_ISDViewModelNITF20Cleaned = false;

        /// <summary>
        /// Label segment view models in the order of their model entries. The field is null until
        /// SetLabelSegmentsMetadata runs. It is empty when the file has no label entries, and it
        /// goes back to null after cleanup or a failed build.
        /// </summary>
        protected List<NITFStdDataSegmentViewModel> m_LabelSegmentsMetadata = null;
        /// <summary>
        /// Symbol segment view models, following the same rules as the label list: null until
        /// SetSymbolSegmentsMetadata, empty when there are no entries, null after cleanup or
        /// failure.
        /// </summary>
        protected List<NITFStdDataSegmentViewModel> m_SymbolSegmentsMetadata = null;

        #endregion

        #region Methods
        /// <summary>
        /// Private, so an instance can only be made through the constructor that takes a model.
        /// </summary>
        private ISDViewModelNITF20()
        {
        }

        /// <summary>
        /// The model is passed by ref so that the caller's variable can be cleared once this object
        /// has taken it. The base receives the image file name, or null when the model is null.
        /// </summary>
        internal ISDViewModelNITF20(ref ISDModelNITF20 aISDModelNITF20)
            : base(aISDModelNITF20?.GetImageFileName())
        {
            if (SetISDModel(aISDModelNITF20))
            {
                // The caller's reference is cleared only after SetISDModel accepts the model. If
                // it is rejected, the caller still holds it.
                aISDModelNITF20 = null;

                if (SetBasicProperties())
                    return;
            }

            // Any path that falls through to here is a failure. Either SetISDModel rejected the
            // model or SetBasicProperties failed. The object releases its partial state before the
            // exception reaches the caller.
            Dispose();

            throw new ArgumentException("ERROR: Invalid input NITF Version 2.0 Image Support Data Model.");
        }

        // Cleans model data
        protected override void Cleanup()
        {
            // This guard makes repeated calls harmless. The base cleanup and both list cleanups
            // run only on the first call.
            if (!m_ISDViewModelNITF20Cleaned)
            {
                base.Cleanup();
                CleanupLabelSegmentsMetadata();
                CleanupSymbolSegmentsMetadata();
                m_ISDViewModelNITF20Cleaned = true;
            }
        }

        /// <summary>
        /// Calls Cleanup on each non-null label view model and nulls its slot, then empties the
        /// list and drops it. Null slots are skipped, and a second call does nothing because the
        /// field is already null.
        /// </summary>
        protected virtual void CleanupLabelSegmentsMetadata()
        {
            if (m_LabelSegmentsMetadata != null)
            {
                for (int i = 0; i < m_LabelSegmentsMetadata.Count; i++)
                {
                    if (m_LabelSegmentsMetadata[i] != null)
                    {
                        m_LabelSegmentsMetadata[i].Cleanup();
                        m_LabelSegmentsMetadata[i] = null;
                    }
                }

                m_LabelSegmentsMetadata.Clear();
                m_LabelSegmentsMetadata = null;
            }
        }

        /// <summary>
        /// Same teardown as the label list, applied to the symbol segment view models.
        /// </summary>
        protected virtual void CleanupSymbolSegmentsMetadata()
        {
            if (m_SymbolSegmentsMetadata != null)
            {
                for (int i = 0; i < m_SymbolSegmentsMetadata.Count; i++)
                {
                    if (m_SymbolSegmentsMetadata[i] != null)
                    {
                        m_SymbolSegmentsMetadata[i].Cleanup();
                        m_SymbolSegmentsMetadata[i] = null;
                    }
                }

                m_SymbolSegmentsMetadata.Clear();
                m_SymbolSegmentsMetadata = null;
            }
        }

        /// <summary>
        /// Returns the version 2.0 DES tag field of the DES entry at the given index. It returns
        /// null when the model is null, the DES list is missing, the index is out of range, or the
        /// entry is not a NITFMetadataModel.
        /// </summary>
        protected override string GetDataExtensionSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF)
        {
            List<ISDMetadataModel> lMetadataModels = aISDModelNITF?.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT); // KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT
            NITFMetadataModel lNITFMetadataModel = null;
            string lVersionSpecificID = null;

            // A valid index runs from 0 to Count - 1. For example, with two DES entries, index 1
            // reads the second entry, while index 2 or -1 gives null.
            if (lMetadataModels != null && aSegmentIndex >= 0 &&
                lMetadataModels.Count > 0 && aSegmentIndex < lMetadataModels.Count)
            {
                // The `as` cast yields null for entries of another metadata type, so those entries
                // produce a null ID rather than an exception.
                if ((lNITFMetadataModel = lMetadataModels[aSegmentIndex] as NITFMetadataModel) != null)
                {
                    lVersionSpecificID = lNITFMetadataModel.GetMetadataValue(ISDViewModelCnst.NITF20_DES_FIELD_DESTAG); // NITF20_DES_FIELD_DESTAG
                }
            }

            return lVersionSpecificID;
        }

        /// <summary>
        /// Gives the base class the version 2.0 field key that holds a DES security classification.
        /// </summary>
        protected override string GetDESSecurityClassificationFieldKey()
        {
            return ISDViewModelCnst.NITF20_DES_FIELD_DESCLAS; // NITF20_DES_FIELD_DESCLAS
        }

        /// <summary>
        /// Image segment counterpart of the DES lookup: same range and type checks, but it reads
        /// the 2.0 image ID field from the image segment list.
        /// </summary>
        protected override string GetImageSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF)
        {
            List<ISDMetadataModel> lMetadataModels = aISDModelNITF?.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_IMAGE_SEGMENT); // KEY_CSM_NITF_METADATA_IMAGE_SEGMENT
            NITFMetadataModel lNITFMetadataModel = null;
            string lVersionSpecificID = null;

            if (lMetadataModels != null && aSegmentIndex >= 0 &&
                lMetadataModels.Count > 0 && aSegmentIndex < lMetadataModels.Count)
            {
                if ((lNITFMetadataModel = lMetadataModels[aSegmentIndex] as NITFMetadataModel) != null)
                {
                    lVersionSpecificID = lNITFMetadataModel.GetMetadataValue(ISDViewModelCnst.NITF20_IS_FIELD_IID); // NITF20_IS_FIELD_IID
                }
            }

            return lVersionSpecificID;
        }

        /// <summary>
        /// Resolves the ID of a label or symbol segment. The type key picks both the metadata list
        /// and the field to read. Any key other than the label or symbol key returns null.
        /// </summary>
        protected override string GetVersionSpecificID(int aSegmentIndex, ISDModelNITF aISDModelNITF, string aDataSegmentType)
        {
            int lSegmentTypeIndex = -1;
            List<ISDMetadataModel> lMetadataModels = null;
            // The type key is trimmed before it is compared and used to fetch the list, so
            // surrounding spaces still match. A null type becomes an empty key.
            string lDataSegmentTypeKey = aDataSegmentType?.Trim() ?? "";
            NITFMetadataModel lNITFMetadataModel = null;
            string lVersionSpecificID = null;            

            // The type index selects the field. For example, the label key gives 0, and the label
            // ID field is read. The symbol key gives 1, and the symbol ID field is read. Any other
            // key leaves -1.
            if (lDataSegmentTypeKey.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT) == 0) // KEY_CSM_NITF_METADATA_LABEL_SEGMENT
            {
                lSegmentTypeIndex = 0;
            }
            else if (lDataSegmentTypeKey.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT) == 0) // KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT
            {
                lSegmentTypeIndex = 1;
            }

            if (aISDModelNITF != null)
            {
                // Both the model and a recognised type key are required. Without either, the
                // method skips the lookup and returns null.
                if (lSegmentTypeIndex == 0 || lSegmentTypeIndex == 1)
                {
                    if ((lMetadataModels = aISDModelNITF.GetMetadataModels(lDataSegmentTypeKey)) != null &&
                        aSegmentIndex >= 0 && lMetadataModels.Count > 0 && aSegmentIndex < lMetadataModels.Count &&
                        (lNITFMetadataModel = lMetadataModels[aSegmentIndex] as NITFMetadataModel) != null)
                    {
                        // The entry at the index must exist and be a NITFMetadataModel, following
                        // the same 0 to Count - 1 range rule as the other ID lookups.
                        lVersionSpecificID = lNITFMetadataModel.GetMetadataValue(lSegmentTypeIndex == 0 ? ISDViewModelCnst.NITF20_LS_FIELD_LID : ISDViewModelCnst.NITF20_SS_FIELD_SID); // NITF20_LS_FIELD_LID | NITF20_SS_FIELD_SID
                    }
                }                
            }

            return lVersionSpecificID;
        }

        /// <summary>
        /// Appends symbol entries and then label entries to the caller's list. A kind with two or
        /// more segments is added as one collection view model under that kind's group name. A kind
        /// with exactly one segment is added as that view model itself. It returns false after
        /// cleanup, for a null list, or if an exception occurs, and entries appended before the
        /// exception stay in the list.
        /// </summary>
        protected override bool LoadVersionSpecificDataSegmentViewModels(List<INITFStdDataSegmentViewModel> aStdDataSegmentVMs)
        {
            if (!m_ISDViewModelNITF20Cleaned && aStdDataSegmentVMs != null)
            {
                bool lStatus = true;
                NITFStdDataSegmentViewModelCollection lStdDataSegmentsCollectionVM = null;

                try
                {
                    if (m_SymbolSegmentsMetadata != null && m_SymbolSegmentsMetadata.Count > 0)
                    {
                        // For example, three symbol segments and one label segment give two
                        // additions: a symbol collection holding all three, then the single label
                        // view model.
                        if (m_SymbolSegmentsMetadata.Count > 1) // > 1 SYMBOL segment
                        {
                            if (lStatus = ((lStdDataSegmentsCollectionVM = new NITFStdDataSegmentViewModelCollection(m_SymbolSegmentsMetadata, ISDViewModelCnst.STR_NITF_SS_GROUP)) != null))       // STR_NITF_SS_GROUP
                            {
                                aStdDataSegmentVMs.Add(lStdDataSegmentsCollectionVM);
                            }

                            lStdDataSegmentsCollectionVM = null;
                        }
                        else if (m_SymbolSegmentsMetadata[0] != null) // SYMBOL segment metadata                        
                        {
                            // The object added here is the instance kept in the symbol list, so
                            // the caller's list and this view model refer to the same segment view
                            // model.
                            aStdDataSegmentVMs.Add(m_SymbolSegmentsMetadata[0]);
                        }
                    }

                    // The label step runs only while the symbol step has not set the status to
                    // false. An absent or empty label list adds nothing and keeps the status.
                    if (lStatus && m_LabelSegmentsMetadata != null && m_LabelSegmentsMetadata.Count > 0)
                    {
                        if (m_LabelSegmentsMetadata.Count > 1) // > 1 LABEL segment
                        {
                            if (lStatus = ((lStdDataSegmentsCollectionVM = new NITFStdDataSegmentViewModelCollection(m_LabelSegmentsMetadata, ISDViewModelCnst.STR_NITF_LS_GROUP)) != null)) // STR_NITF_LS_GROUP
                            {
                                aStdDataSegmentVMs.Add(lStdDataSegmentsCollectionVM);
                            }

                            lStdDataSegmentsCollectionVM = null;
                        }
                        else if (m_LabelSegmentsMetadata[0] != null) // LABEL segment metadata                        
                        {
                            aStdDataSegmentVMs.Add(m_LabelSegmentsMetadata[0]);
                        }
                    }

                    return lStatus;
                }
                catch (Exception)
                {
                }
            }

            // Reached when the object is cleaned, the target list is null, or an exception was
            // caught.
            return false;
        }

        /// <summary>
        /// Builds a one-line summary of the file, fields separated by " | ". It starts with the
        /// security classification and ends with the compliance level and the file length in bytes.
        /// Segment counts appear in between, but only for kinds that have at least one segment.
        /// </summary>
        protected override void SetFileStatistics()
        {
            ISDModelNITF lISDModelNITF = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;

            // The summary is built once. After it exists, later calls keep the stored string even
            // if the segment lists change.
            if (m_FileStatistics == null && !m_ISDViewModelNITF20Cleaned && lISDModelNITF != null)
            {
                m_FileStatistics = "";
                // The model reports -1 when the compliance level is unavailable. The summary then
                // shows the unknown-field text in place of a number.
                int lNITFFileHeaderFieldCLEVEL = lISDModelNITF.GetNITFFileHeaderFieldCLEVEL();

                m_FileStatistics += ISDViewModelCnst.STR_TT_FILE_SECURITY_CLASSIFICATION; // STR_TT_FILE_SECURITY_CLASSIFICATION
                m_FileStatistics += lISDModelNITF.GetFileSecurityClassification();
                m_FileStatistics += " | ";

                // Each count section is skipped when its list is null or empty. For example, two
                // image segments and one label segment but no symbols, text or DES produce only
                // the image and label count sections.
                if (m_ImageSegmentsMetadata != null && m_ImageSegmentsMetadata.Count > 0)
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_IS; // STR_TT_NITF_IS
                    m_FileStatistics += m_ImageSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if (m_SymbolSegmentsMetadata != null && m_SymbolSegmentsMetadata.Count > 0)
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_SS; // STR_TT_NITF_SS
                    m_FileStatistics += m_SymbolSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if (m_LabelSegmentsMetadata != null && m_LabelSegmentsMetadata.Count > 0)
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_LS; // STR_TT_NITF_LS
                    m_FileStatistics += m_LabelSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if (m_TextSegmentsMetadata != null && m_TextSegmentsMetadata.Count > 0)
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_TS; // STR_TT_NITF_TS
                    m_FileStatistics += m_TextSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if (m_DESsMetadata != null && m_DESsMetadata.Count > 0)
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_DES; // STR_TT_NITF_DES
                    m_FileStatistics += m_DESsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                // For example, a compliance level of 3 and a file of 1024 bytes end the summary
                // with the compliance label, 3, " | ", the length label and "1024 bytes".
                m_FileStatistics += ISDViewModelCnst.STR_TT_COMPLIANCE_LEVEL; // STR_TT_COMPLIANCE_LEVEL
                m_FileStatistics += lNITFFileHeaderFieldCLEVEL != -1 ? lNITFFileHeaderFieldCLEVEL.ToString() : 
                    ISDModelCnst.StrNITFFieldTypeUnknown();
                m_FileStatistics += " | ";
                // The file length is the last field, so no separator follows " bytes".
                m_FileStatistics += ISDViewModelCnst.STR_TT_FILE_LENGTH; // STR_TT_FILE_LENGTH                
                m_FileStatistics += lISDModelNITF.GetFileSize().ToString();
                m_FileStatistics += " bytes";
            }
        }

        /// <summary>
        /// Rebuilds the label list from the model's label entries and returns true only if every
        /// entry becomes a view model. No entries gives an empty list and true. A missing entry
        /// list, a bad entry or an exception tears down everything built so far, sets the list to
        /// null, marks the whole object invalid and returns false.
        /// </summary>
        protected virtual bool SetLabelSegmentsMetadata()
        {
            ISDModelNITF lISDModelNITF = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;

            // Building requires an uncleaned object that is still valid and holds a NITF model.
            // Otherwise the method falls through, marks the object invalid and returns false.
            if (!m_ISDViewModelNITF20Cleaned && m_isValid && lISDModelNITF != null)
            {
                List<TREViewModel> lTREs = null;
                List<TREViewModel> lStdDataSegmentTREs = null;
                NITFStdDataSegmentViewModel lStdDataSegmentVM = null;

                try
                {
                    List<ISDMetadataModel> lISDMetadataModels = lISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT); // KEY_CSM_NITF_METADATA_LABEL_SEGMENT                    

                    // A new list replaces any earlier one, so each call starts from an empty label
                    // list.
                    if ((m_LabelSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_LabelSegmentsMetadata.Clear();

                        if (lISDMetadataModels != null)
                        {
                            bool lStatus = true;
                            int lISDMetadataModelsCount = lISDMetadataModels.Count;

                            // An empty entry list counts as success with an empty label list,
                            // whereas a null entry list falls through to the failure path.
                            if (lISDMetadataModelsCount == 0)
                                return true; // abort - no content

                            List<NITFMetadataModelTRE> lStdDataSegmentNITFMetadataModelTREs = null;
                            NITFMetadataModelStdDataSegment lRPCNITFMetadataModelStdDataSegment = null;
                            string lDataSegmentTypeDescription = null;

                            // Data segment VMs
                            for (int dataSegmentIndex = 0; dataSegmentIndex < lISDMetadataModelsCount && lStatus; dataSegmentIndex++)
                            {
                                // An entry is accepted only if it is a standard data segment model
                                // with the standard data segment type code and the label segment
                                // type name. The first entry that fails these checks stops the
                                // loop and fails the whole build.
                                if (lStatus = ((lRPCNITFMetadataModelStdDataSegment = lISDMetadataModels[dataSegmentIndex] as
                                    NITFMetadataModelStdDataSegment) != null &&
                                    lRPCNITFMetadataModelStdDataSegment.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                                    (lDataSegmentTypeDescription = lRPCNITFMetadataModelStdDataSegment.GetMetadataType()) != null &&
                                    lDataSegmentTypeDescription.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT) == 0)) // STR_NITF_HEADER_LABEL_SEGMENT
                                {
                                    // 1. Get TREs
                                    if ((lStatus = lRPCNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelTREs(ref
                                        lStdDataSegmentNITFMetadataModelTREs)) &&
                                        lStdDataSegmentNITFMetadataModelTREs != null &&
                                        lStdDataSegmentNITFMetadataModelTREs.Count > 0 &&
                                        (lStatus = ((lStdDataSegmentTREs = new List<TREViewModel>()) != null)))
                                    {
                                        // The segment's own TREs become view models in
                                        // lStdDataSegmentTREs. If the model reports success but
                                        // has no TREs, that list stays null and the segment is
                                        // built without them.
                                        lStatus = ProcessTREMetadataModels(lStdDataSegmentNITFMetadataModelTREs,
                                            lStdDataSegmentTREs);
                                    }

                                    lStdDataSegmentNITFMetadataModelTREs = null;

                                    if (lStatus)
                                    {
                                        // Overflow TREs are gathered the same way into lTREs, only
                                        // after the regular TREs succeeded. A false return from
                                        // the model fails the segment.
                                        if ((lStatus = lRPCNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelOverflowTREs(
                                            ref lStdDataSegmentNITFMetadataModelTREs)) &&
                                            lStdDataSegmentNITFMetadataModelTREs != null && lStdDataSegmentNITFMetadataModelTREs.Count > 0 &&
                                            (lStatus = ((lTREs = new List<TREViewModel>()) != null)))
                                        {
                                            lStatus = ProcessTREMetadataModels(lStdDataSegmentNITFMetadataModelTREs, lTREs);
                                        }
                                    }

                                    lStdDataSegmentNITFMetadataModelTREs = null;

                                    // 2. Set StdDataSegmentVM
                                    if (lStatus)
                                    {
                                        // The segment view model is built from the file's NITF
                                        // version, both TRE lists, the label type name and the
                                        // label key. ProcessStdDataSegmentMetadataModels must also
                                        // succeed before the segment is accepted.
                                        if (lStatus = ((lStdDataSegmentVM = new NITFStdDataSegmentViewModel(lISDModelNITF.GetNITFVersionNumber(),
                                            lStdDataSegmentTREs, lTREs, ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT, // STR_NITF_HEADER_LABEL_SEGMENT
                                            ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT)) != null && // CSM_NITF_METADATA_LABEL_SEGMENT
                                            ProcessStdDataSegmentMetadataModels(lRPCNITFMetadataModelStdDataSegment, lStdDataSegmentVM)))
                                        {
                                            // The loop index is also the position in the model's
                                            // label list, so the ID and classification lookups
                                            // read the same entry that was just processed.
                                            lStdDataSegmentVM.DataSegmentID =
                                                GetVersionSpecificID(dataSegmentIndex,  lISDModelNITF, ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT); // KEY_CSM_NITF_METADATA_LABEL_SEGMENT
                                            lStdDataSegmentVM.SegmentIndex = dataSegmentIndex;

                                            // The classification comes from the version 2.0 label
                                            // classification field of the same entry.
                                            lStdDataSegmentVM.SecurityClassification = GetDataSegmentField(dataSegmentIndex, lISDModelNITF, 
                                                ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT, ISDViewModelCnst.NITF20_LS_FIELD_LSCLAS); // KEY_CSM_NITF_METADATA_LABEL_SEGMENT | NITF20_LS_FIELD_LSCLAS

                                            m_LabelSegmentsMetadata.Add(lStdDataSegmentVM);
                                            lStdDataSegmentVM = null;

                                            // On success, the TRE slots are only nulled and the
                                            // lists dropped, without calling Cleanup on the TRE
                                            // view models. The failure path below does call
                                            // Cleanup on them. Each loop pass therefore starts
                                            // with both TRE lists null.
                                            if (lTREs != null)
                                            {
                                                for (int treIndex = 0; treIndex < lTREs.Count; treIndex++)
                                                {
                                                    lTREs[treIndex] = null;
                                                }

                                                lTREs.Clear();
                                                lTREs = null;
                                            }

                                            if (lStdDataSegmentTREs != null)
                                            {
                                                for (int treIndex = 0; treIndex < lStdDataSegmentTREs.Count; treIndex++)
                                                {
                                                    lStdDataSegmentTREs[treIndex] = null;
                                                }

                                                lStdDataSegmentTREs.Clear();
                                                lStdDataSegmentTREs = null;
                                            }
                                        }
                                    }
                                }

                                // Runs for every entry. A segment view model still held here was
                                // created but not added, so it is cleaned before the loop
                                // continues or stops.
                                lRPCNITFMetadataModelStdDataSegment = null;
                                lStdDataSegmentNITFMetadataModelTREs = null;

                                // lStdDataSegmentVM is non-null here only when
                                // ProcessStdDataSegmentMetadataModels failed after construction.
                                if (lStdDataSegmentVM != null)
                                {
                                    lStdDataSegmentVM.Cleanup();
                                    lStdDataSegmentVM = null;
                                }
                            }

                            // True only when the loop visited every entry without a failure.
                            if (lStatus)
                                return true;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Failure path: releases whatever the failed pass or the exception left behind.
                // TRE view models are cleaned here, unlike on the success path.
                if (lStdDataSegmentVM != null)
                {
                    lStdDataSegmentVM.Cleanup();
                    lStdDataSegmentVM = null;
                }

                if (lTREs != null)
                {
                    for (int treIndex = 0; treIndex < lTREs.Count; treIndex++)
                    {
                        if (lTREs[treIndex] != null)
                        {
                            lTREs[treIndex].Cleanup();
                            lTREs[treIndex] = null;
                        }
                    }

                    lTREs.Clear();
                    lTREs = null;
                }

                if (lStdDataSegmentTREs != null)
                {
                    for (int treIndex = 0; treIndex < lStdDataSegmentTREs.Count; treIndex++)
                    {
                        if (lStdDataSegmentTREs[treIndex] != null)
                        {
                            lStdDataSegmentTREs[treIndex].Cleanup();
                            lStdDataSegmentTREs[treIndex] = null;
                        }
                    }

                    lStdDataSegmentTREs.Clear();
                    lStdDataSegmentTREs = null;
                }

                // Label view models already added for earlier entries are cleaned, and the field
                // is left null.
                if (m_LabelSegmentsMetadata != null)
                {
                    CleanupLabelSegmentsMetadata();
                }
            }

            // Any failure marks the whole view model invalid. This also makes
            // SetSymbolSegmentsMetadata refuse to build, since it requires validity.
            m_isValid = false;
            return false;
        }

        /// <summary>
        /// Symbol counterpart of SetLabelSegmentsMetadata, with the same steps, success and failure
        /// rules. It uses the symbol key, the symbol type name and the version 2.0 symbol
        /// classification field.
        /// </summary>
        protected virtual bool SetSymbolSegmentsMetadata()
        {
            ISDModelNITF lISDModelNITF = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;

            // Requires the object to be uncleaned, valid and holding a NITF model. A failed label
            // build has already set validity to false, so this call also fails.
            if (!m_ISDViewModelNITF20Cleaned && m_isValid && lISDModelNITF != null)
            {
                List<TREViewModel> lTREs = null;
                List<TREViewModel> lStdDataSegmentTREs = null;
                NITFStdDataSegmentViewModel lStdDataSegmentVM = null;

                try
                {
                    List<ISDMetadataModel> lISDMetadataModels = lISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT); // KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT                    

                    if ((m_SymbolSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_SymbolSegmentsMetadata.Clear();

                        if (lISDMetadataModels != null)
                        {
                            bool lStatus = true;
                            int lISDMetadataModelsCount = lISDMetadataModels.Count;

                            // No symbol entries gives an empty symbol list and true. A null entry
                            // list fails the build.
                            if (lISDMetadataModelsCount == 0)
                                return true; // abort - no content

                            List<NITFMetadataModelTRE> lStdDataSegmentNITFMetadataModelTREs = null;
                            NITFMetadataModelStdDataSegment lRPCNITFMetadataModelStdDataSegment = null;
                            string lDataSegmentTypeDescription = null;

                            // Data segment VMs
                            for (int dataSegmentIndex = 0; dataSegmentIndex < lISDMetadataModelsCount && lStatus; dataSegmentIndex++)
                            {
                                // Each entry must be a standard data segment model with the
                                // standard type code and the symbol segment type name, or the
                                // whole build fails.
                                if (lStatus = ((lRPCNITFMetadataModelStdDataSegment = lISDMetadataModels[dataSegmentIndex] as
                                    NITFMetadataModelStdDataSegment) != null &&
                                    lRPCNITFMetadataModelStdDataSegment.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                                    (lDataSegmentTypeDescription = lRPCNITFMetadataModelStdDataSegment.GetMetadataType()) != null &&
                                    lDataSegmentTypeDescription.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT) == 0)) // STR_NITF_HEADER_SYMBOL_SEGMENT
                                {
                                    // 1. Get TREs
                                    if ((lStatus = lRPCNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelTREs(ref
                                        lStdDataSegmentNITFMetadataModelTREs)) &&
                                        lStdDataSegmentNITFMetadataModelTREs != null &&
                                        lStdDataSegmentNITFMetadataModelTREs.Count > 0 &&
                                        (lStatus = ((lStdDataSegmentTREs = new List<TREViewModel>()) != null)))
                                    {
                                        lStatus = ProcessTREMetadataModels(lStdDataSegmentNITFMetadataModelTREs,
                                            lStdDataSegmentTREs);
                                    }

                                    lStdDataSegmentNITFMetadataModelTREs = null;

                                    if (lStatus)
                                    {
                                        if ((lStatus = lRPCNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelOverflowTREs(
                                            ref lStdDataSegmentNITFMetadataModelTREs)) &&
                                            lStdDataSegmentNITFMetadataModelTREs != null && lStdDataSegmentNITFMetadataModelTREs.Count > 0 &&
                                            (lStatus = ((lTREs = new List<TREViewModel>()) != null)))
                                        {
                                            lStatus = ProcessTREMetadataModels(lStdDataSegmentNITFMetadataModelTREs, lTREs);
                                        }
                                    }

                                    lStdDataSegmentNITFMetadataModelTREs = null;

                                    // 2. Set StdDataSegmentVM
                                    if (lStatus)
                                    {
                                        // Built like a label segment, but with the symbol type
                                        // name and key. ProcessStdDataSegmentMetadataModels must
                                        // succeed too.
                                        if (lStatus = ((lStdDataSegmentVM = new NITFStdDataSegmentViewModel(lISDModelNITF.GetNITFVersionNumber(),
                                            lStdDataSegmentTREs, lTREs, ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT, // STR_NITF_HEADER_SYMBOL_SEGMENT
                                            ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT)) != null && // CSM_NITF_METADATA_SYMBOL_SEGMENT
                                            ProcessStdDataSegmentMetadataModels(lRPCNITFMetadataModelStdDataSegment, lStdDataSegmentVM)))
                                        {
                                            lStdDataSegmentVM.DataSegmentID =
                                                GetVersionSpecificID(dataSegmentIndex,  lISDModelNITF, ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT); // KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT
                                            lStdDataSegmentVM.SegmentIndex = dataSegmentIndex;

                                            lStdDataSegmentVM.SecurityClassification = GetDataSegmentField(dataSegmentIndex, lISDModelNITF, 
                                                ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT, ISDViewModelCnst.NITF20_SS_FIELD_SSCLAS); // KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT | NITF20_SS_FIELD_SSCLAS

                                            m_SymbolSegmentsMetadata.Add(lStdDataSegmentVM);
                                            lStdDataSegmentVM = null;

                                            // The TRE slots are nulled without Cleanup once the
                                            // segment view model has been added, so each pass
                                            // starts with empty locals.
                                            if (lTREs != null)
                                            {
                                                for (int treIndex = 0; treIndex < lTREs.Count; treIndex++)
                                                {
                                                    lTREs[treIndex] = null;
                                                }

                                                lTREs.Clear();
                                                lTREs = null;
                                            }

                                            if (lStdDataSegmentTREs != null)
                                            {
                                                for (int treIndex = 0; treIndex < lStdDataSegmentTREs.Count; treIndex++)
                                                {
                                                    lStdDataSegmentTREs[treIndex] = null;
                                                }

                                                lStdDataSegmentTREs.Clear();
                                                lStdDataSegmentTREs = null;
                                            }
                                        }
                                    }
                                }

                                lRPCNITFMetadataModelStdDataSegment = null;
                                lStdDataSegmentNITFMetadataModelTREs = null;

                                if (lStdDataSegmentVM != null)
                                {
                                    lStdDataSegmentVM.Cleanup();
                                    lStdDataSegmentVM = null;
                                }
                            }

                            // True only after every symbol entry became a view model.
                            if (lStatus)
                                return true;
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (lStdDataSegmentVM != null)
                {
                    lStdDataSegmentVM.Cleanup();
                    lStdDataSegmentVM = null;
                }

                if (lTREs != null)
                {
                    for (int treIndex = 0; treIndex < lTREs.Count; treIndex++)
                    {
                        if (lTREs[treIndex] != null)
                        {
                            lTREs[treIndex].Cleanup();
                            lTREs[treIndex] = null;
                        }
                    }

                    lTREs.Clear();
                    lTREs = null;
                }

                if (lStdDataSegmentTREs != null)
                {
                    for (int treIndex = 0; treIndex < lStdDataSegmentTREs.Count; treIndex++)
                    {
                        if (lStdDataSegmentTREs[treIndex] != null)
                        {
                            lStdDataSegmentTREs[treIndex].Cleanup();
                            lStdDataSegmentTREs[treIndex] = null;
                        }
                    }

                    lStdDataSegmentTREs.Clear();
                    lStdDataSegmentTREs = null;
                }

                // Symbol view models added before the failure are cleaned, and the field is left
                // null.
                if (m_SymbolSegmentsMetadata != null)
                {
                    CleanupSymbolSegmentsMetadata();
                }
            }

            // Marks the object invalid on every failure, as the label builder does.
            m_isValid = false;
            return false;
        }

        /// <summary>
        /// Labels are built before symbols, and `&amp;&amp;` skips the symbol build when the label
        /// build fails. After cleanup it returns false without building either list.
        /// </summary>
        protected override bool SetVersionSpecificDataSegmentsMetadata()
        {
            return m_ISDViewModelNITF20Cleaned ? false : SetLabelSegmentsMetadata() && 
                                                         SetSymbolSegmentsMetadata();
        }
        #endregion
    }
}
