/*
 * Builds the view model for NITF 2.1 image support data by adding graphic segments to the segment
 * handling of the NITF base view model. The constructor hands the model to SetISDModel and then
 * SetBasicProperties. The overridden SetVersionSpecificDataSegmentsMetadata hook runs
 * SetGraphicSegmentsMetadata, which turns each graphic segment metadata model into a
 * NITFStdDataSegmentViewModel carrying its TRE and overflow TRE view models. The resulting list
 * m_GraphicSegmentsMetadata is read by SetFileStatistics for the summary text and by
 * LoadVersionSpecificDataSegmentViewModels for display. The field lookups read the NITF 2.1 keys
 * DESID, IID1, SID, DECLAS and SSCLAS, and the flag m_ISDViewModelNITF21Cleaned stops the building
 * and loading methods once Cleanup has run.
 */
using System;
using System.Collections.Generic;
using PulsarISD.SensorModel.CSM.Model;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    /// <summary>
    /// Holds one view model per accepted graphic segment in m_GraphicSegmentsMetadata, in file
    /// order. It sets m_ISDViewModelNITF21Cleaned once Cleanup has run, so later build and load
    /// calls return false or do nothing.
    /// </summary>
    public class ISDViewModelNITF21 : ISDViewModelNITF
    {
        //
        // protected variables
        //
        protected List<NITFStdDataSegmentViewModel> m_GraphicSegmentsMetadata;

        //
        // private variables
        //
        private
        bool
        m_ISDViewModelNITF21Cleaned;

        //
        // default, non-public constructor (not allowed)
        //
        private 
        ISDViewModelNITF21()
            : base()
        {
        }

        //
        // internal constructor for loading Image Support Data for Pulsar Registered NITF Version 2.1 (*.ntf|*.nitf) format
        //
        internal
        ISDViewModelNITF21(
            ref
            ISDModelNITF21 aISDModelNITF21
        )
            : base((aISDModelNITF21 != null) ? aISDModelNITF21.GetImageFileName() : null)
        {
            // SetISDModel must succeed before SetBasicProperties can read the model. If either one
            // fails, the code reaches the Dispose and throw below, so a constructed object always
            // has both a model and its basic properties.
            if (SetISDModel(aISDModelNITF21))
            {
                // Clearing the caller's ref variable means the caller's variable no longer refers
                // to the model once it has been handed over.
                aISDModelNITF21 = null;

                if (SetBasicProperties())
                    return;
            }

            // Dispose runs before the throw because the base constructor has already run and
            // SetISDModel may have stored the model.
            Dispose();
            throw new ArgumentException("ERROR: Invalid input NITF Version 2.1 Image Support Data Model.");
        }

        //
        // protected methods
        //
        protected override
        void
        Cleanup()
        {
            // The flag makes a second call do nothing, so base cleanup and graphic segment cleanup
            // each run at most once.
            if (!m_ISDViewModelNITF21Cleaned)
            {
                // Base cleanup runs before the graphic segment list is released.
                base.Cleanup();
                CleanupGraphicSegmentsMetadata(); // local cleanup

                m_ISDViewModelNITF21Cleaned = true;
            }
        }

        /// <summary>
        /// Calls Cleanup on each non-null segment view model and nulls its slot, then empties and
        /// drops the list, so m_GraphicSegmentsMetadata is null afterwards. With a null list it
        /// does nothing.
        /// </summary>
        protected virtual // *** intended for overrides only ***
        void
        CleanupGraphicSegmentsMetadata()
        {
            int   indexGraphicSegmentsMetadata;

            if (m_GraphicSegmentsMetadata != null)
            {
                for (indexGraphicSegmentsMetadata = 0;
                     indexGraphicSegmentsMetadata < m_GraphicSegmentsMetadata.Count;
                     indexGraphicSegmentsMetadata++)
                {
                    if (m_GraphicSegmentsMetadata[indexGraphicSegmentsMetadata] != null)
                    {
                        m_GraphicSegmentsMetadata[indexGraphicSegmentsMetadata].Cleanup();
                        m_GraphicSegmentsMetadata[indexGraphicSegmentsMetadata] = null;
                    }
                }

                m_GraphicSegmentsMetadata.Clear();
                m_GraphicSegmentsMetadata = null;
            }
        }

        /// <summary>
        /// Returns the DESID field of the DES metadata model at aSegmentIndex. It returns null when
        /// the model is null, the index is outside 0..Count-1, or the entry is not a
        /// NITFMetadataModel. For example, with three DES models, index 3 returns null.
        /// </summary>
        protected override
        string
        GetDataExtensionSegmentID(
              int               aSegmentIndex
            , ISDModelNITF      aISDModelNITF
        )
        {
            List<ISDMetadataModel>
            metadataModels = (aISDModelNITF != null) ? aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT) : null;

            NITFMetadataModel
            metadataModel;

            string
            desid;

            if ((metadataModels != null) &&
                (aSegmentIndex >= 0) &&
                (metadataModels.Count > 0) &&
                (aSegmentIndex < metadataModels.Count)
               )
            {
                if ((metadataModel = metadataModels[aSegmentIndex] as NITFMetadataModel) != null)
                {
                    desid = metadataModel.GetMetadataValue(ISDViewModelCnst.NITF21_DES_FIELD_DESID);

                    return desid;
                }
            }

            return null;
        }

        /// <summary>
        /// Overrides the DES security classification key with the NITF 2.1 DES field DECLAS.
        /// </summary>
        protected override
        string
        GetDESSecurityClassificationFieldKey()
        {
            return ISDViewModelCnst.NITF21_DES_FIELD_DECLAS;
        }

        /// <summary>
        /// Performs the same lookup as GetDataExtensionSegmentID, but on image segment models and
        /// the IID1 field. It returns null for a null model, an out-of-range index or an entry of
        /// another type.
        /// </summary>
        protected override
        string
        GetImageSegmentID(
              int           aSegmentIndex
            , ISDModelNITF  aISDModelNITF
        )
        {
            List<ISDMetadataModel>
            metadataModels = (aISDModelNITF != null) ? aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_IMAGE_SEGMENT) : null;

            NITFMetadataModel
            metadataModel;

            string
            iid1;

            if ((metadataModels != null) &&
                (aSegmentIndex >= 0) &&
                (metadataModels.Count > 0) &&
                (aSegmentIndex < metadataModels.Count)
               )
            {
                if ((metadataModel = metadataModels[aSegmentIndex] as NITFMetadataModel) != null)
                {
                    iid1 = metadataModel.GetMetadataValue(ISDViewModelCnst.NITF21_IS_FIELD_IID1);

                    return iid1;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the graphic segment type is handled. aDataSegmentType is trimmed first, so a value
        /// padded with spaces still matches, while any other type or a null one gives null. For a
        /// graphic segment whose index is in range it returns the SID field, which
        /// SetGraphicSegmentsMetadata stores as DataSegmentID.
        /// </summary>
        protected override
        string
        GetVersionSpecificID(
              int           aSegmentIndex
            , ISDModelNITF  aISDModelNITF
            , string        aDataSegmentType
        )
        {
            List<ISDMetadataModel>
            dataSegmentMetadataModels = null;

            string
            dataSegmentType = (aDataSegmentType != null) ? aDataSegmentType.Trim() : "";

            NITFMetadataModel
            dataSegmentMetadataModel = null;

            string
            versionSpecificID = null;

            if ((aISDModelNITF != null) &&
                (dataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT) == 0)
               )
            {
                dataSegmentMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT);

                if ((dataSegmentMetadataModels != null) &&
                    (aSegmentIndex >= 0) &&
                    (dataSegmentMetadataModels.Count > 0) &&
                    (aSegmentIndex < dataSegmentMetadataModels.Count)
                   )
                {
                    if ((dataSegmentMetadataModel = dataSegmentMetadataModels[aSegmentIndex] as NITFMetadataModel) != null)
                    {
                        versionSpecificID = dataSegmentMetadataModel.GetMetadataValue(ISDViewModelCnst.NITF21_GS_FIELD_SID);
                    }
                }
            }

            return versionSpecificID;
        }

        
        /// <summary>
        /// Appends the graphic segment view models to aStdDataSegmentVMs. Two or more are wrapped
        /// in one NITFStdDataSegmentViewModelCollection under the graphic segment group label, a
        /// single one is added as is, and none adds nothing. It returns true in those cases, and
        /// false after Cleanup, for a null list, or when an exception is thrown.
        /// </summary>
        protected override
        bool
        LoadVersionSpecificDataSegmentViewModels(
            List<INITFStdDataSegmentViewModel>  aStdDataSegmentVMs
        )
        {
            if (!m_ISDViewModelNITF21Cleaned)
            {
                if (aStdDataSegmentVMs != null)
                {
                    bool      areVMsLoaded = true;

                    NITFStdDataSegmentViewModelCollection
                    groupedMetadataSegmentsVM = null;

                    try
                    {
                        if ((m_GraphicSegmentsMetadata != null) &&
                            (m_GraphicSegmentsMetadata.Count > 0)
                           )
                        {
                            // For example, three graphic segments give one grouped entry in
                            // aStdDataSegmentVMs, not three.
                            if (m_GraphicSegmentsMetadata.Count > 1)
                            {
                                if ((areVMsLoaded = ((groupedMetadataSegmentsVM = new NITFStdDataSegmentViewModelCollection(m_GraphicSegmentsMetadata, ISDViewModelCnst.STR_NITF_GS_GROUP)) != null)))
                                {
                                    aStdDataSegmentVMs.Add(groupedMetadataSegmentsVM);
                                }
                                // Only the local is cleared; the collection stays in
                                // aStdDataSegmentVMs.
                                groupedMetadataSegmentsVM = null;
                            }
                            else if (m_GraphicSegmentsMetadata[0] != null)
                            {
                                // A single segment is added directly. If that one entry is null,
                                // nothing is added and the method still returns true.
                                aStdDataSegmentVMs.Add(m_GraphicSegmentsMetadata[0]);
                            }
                        }

                        return areVMsLoaded;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Builds the summary only while m_FileStatistics is null, so it is built once. The text is
        /// a sequence of parts separated by " | ", and a segment count appears only for kinds that
        /// have at least one segment.
        /// </summary>
        protected override
        void
        SetFileStatistics()
        {
            ISDModelNITF     isdModelNITF = m_ISDModel as ISDModelNITF;

            if ((m_FileStatistics == null) &&
                (!m_ISDViewModelNITF21Cleaned) &&
                (isdModelNITF != null)
               )
            {
                int       complexityLevel;

                m_FileStatistics = "";

                complexityLevel = isdModelNITF.GetNITFFileHeaderFieldCLEVEL();

                m_FileStatistics += ISDViewModelCnst.STR_TT_FILE_SECURITY_CLASSIFICATION;
                m_FileStatistics += isdModelNITF.GetFileSecurityClassification();
                m_FileStatistics += " | ";

                // For example, a file with two image segments and no graphic, text or DES segments
                // gives, in order: classification, image segment count 2, complexity level and
                // file length.
                if ((m_ImageSegmentsMetadata != null) && (m_ImageSegmentsMetadata.Count > 0))
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_IS;
                    m_FileStatistics += m_ImageSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if ((m_GraphicSegmentsMetadata != null) && (m_GraphicSegmentsMetadata.Count > 0))
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_GS;
                    m_FileStatistics += m_GraphicSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if ((m_TextSegmentsMetadata != null) && (m_TextSegmentsMetadata.Count > 0))
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_TS;
                    m_FileStatistics += m_TextSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if ((m_DESsMetadata != null) && (m_DESsMetadata.Count > 0))
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_DES;
                    m_FileStatistics += m_DESsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                m_FileStatistics += ISDViewModelCnst.STR_TT_COMPLEXITY_LEVEL;
                // A CLEVEL of -1 is written as the NITF unknown field type text instead of a
                // number.
                m_FileStatistics += ((complexityLevel != -1) ? complexityLevel.ToString() : ISDModelCnst.StrNITFFieldTypeUnknown());
                m_FileStatistics += " | ";

                m_FileStatistics += ISDViewModelCnst.STR_TT_FILE_LENGTH;
                // The last part ends with " bytes" and has no trailing separator.
                m_FileStatistics += isdModelNITF.GetFileSize().ToString();
                m_FileStatistics += " bytes";
            }
        }

        /// <summary>
        /// Rebuilds m_GraphicSegmentsMetadata from the graphic segment metadata models and returns
        /// true when every matching segment loads. On failure it releases partial results, sets
        /// m_isValid to false and returns false. It also returns false, with m_isValid set to
        /// false, after Cleanup, when m_isValid is already false, or when m_ISDModel is not an
        /// ISDModelNITF.
        /// </summary>
        protected virtual // *** intended for overrides only ***
        bool
        SetGraphicSegmentsMetadata()
        {
            ISDModelNITF               isdModelNITF = m_ISDModel as ISDModelNITF;

            if (!m_ISDViewModelNITF21Cleaned && m_isValid && (isdModelNITF != null))
            {
                List<TREViewModel>         ownersTREs = null;
                List<TREViewModel>         ownersTREsOverflow = null;

                NITFStdDataSegmentViewModel       graphicSegmentVM = null;

                List<ISDMetadataModel>
                graphicSegmentsMetadata = isdModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT);

                try
                {
                    if ((m_GraphicSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_GraphicSegmentsMetadata.Clear();

                        if (graphicSegmentsMetadata != null)
                        {
                            bool                                    segmentLoaded = true;
                            int                                     graphicSegmentCount = graphicSegmentsMetadata.Count;

                            List<NITFMetadataModelTRE>              tresMetadataModelsAll = null;

                            NITFMetadataModelStdDataSegment         segmentMetadataModel = null;
                            string                                  metadataTypeRequired = null;

                            // An empty list counts as success: m_GraphicSegmentsMetadata is left
                            // empty and m_isValid is not changed.
                            if (graphicSegmentCount <= 0)
                                return true;

                            // The loop stops at the first segment that fails, leaving
                            // segmentLoaded false for the teardown after the loop.
                            for (int indexGraphicSegmentMetadata = 0;
                                 indexGraphicSegmentMetadata < graphicSegmentCount && segmentLoaded;
                 indexGraphicSegmentMetadata++)
                            {
                                // Entries that are not standard data segment models of graphic
                                // segment type are skipped without failing the load.
                                if ((segmentMetadataModel = graphicSegmentsMetadata[indexGraphicSegmentMetadata] as NITFMetadataModelStdDataSegment) != null &&
                                    (segmentMetadataModel.GetMetadataTypeCode().CompareTo(ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL) == 0) &&
                                    ((metadataTypeRequired = segmentMetadataModel.GetMetadataType()) != null) &&
                                    (metadataTypeRequired.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT) == 0)
                                   )
                                {
                                    // Only the getter's result sets segmentLoaded. A true result
                                    // with a null or empty TRE list leaves segmentLoaded true and
                                    // ownersTREs null, so the segment is built without TRE view
                                    // models.
                                    if ((segmentLoaded = segmentMetadataModel.GetAllNITFMetadataModelTREs(ref tresMetadataModelsAll)) &&
                                        (tresMetadataModelsAll != null) &&
                                        (tresMetadataModelsAll.Count > 0))
                                    {
                                        if ((segmentLoaded = ((ownersTREs = new List<TREViewModel>()) != null)))
                                        {
                                            segmentLoaded = ProcessTREMetadataModels(tresMetadataModelsAll, ownersTREs);
                                        }
                                    }
                                    // The list is cleared before the overflow call because the
                                    // same ref variable receives the overflow TREs.
                                    tresMetadataModelsAll = null;

                                    if (segmentLoaded)
                                    {
                                        // Overflow TREs are read the same way into a separate
                                        // list, and only when the standard TREs loaded.
                                        if ((segmentLoaded = segmentMetadataModel.GetAllNITFMetadataModelOverflowTREs(ref tresMetadataModelsAll)) &&
                                            (tresMetadataModelsAll != null) &&
                                            (tresMetadataModelsAll.Count > 0))
                                        {
                                            if ((segmentLoaded = ((ownersTREsOverflow = new List<TREViewModel>()) != null)))
                                            {
                                                segmentLoaded = ProcessTREMetadataModels(tresMetadataModelsAll, ownersTREsOverflow);
                                            }
                                        }
                                    }
                                    tresMetadataModelsAll = null;

                                    if (segmentLoaded)
                                    {
                                        graphicSegmentVM = new NITFStdDataSegmentViewModel(
                                              isdModelNITF.GetNITFVersionNumber()
                                            , ownersTREs
                                            , ownersTREsOverflow
                                            , ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT
                                            , ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT
                                        );

                                        // ProcessStdDataSegmentMetadataModels fills the new view
                                        // model from segmentMetadataModel. If it fails,
                                        // graphicSegmentVM stays set and is cleaned up after these
                                        // if blocks.
                                        if (((segmentLoaded = ((graphicSegmentVM != null) && ProcessStdDataSegmentMetadataModels(segmentMetadataModel, graphicSegmentVM)))))
                                        {
                                            // The ID, index and SSCLAS classification come from
                                            // the segment's position in the full model list, so
                                            // skipped entries still count toward SegmentIndex.
                                            graphicSegmentVM.DataSegmentID = GetVersionSpecificID(indexGraphicSegmentMetadata, isdModelNITF, ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT);

                                            graphicSegmentVM.SegmentIndex = indexGraphicSegmentMetadata;
                                            graphicSegmentVM.SecurityClassification = GetDataSegmentField(indexGraphicSegmentMetadata, isdModelNITF, ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT, ISDViewModelCnst.NITF21_GS_FIELD_SSCLAS);

                                            m_GraphicSegmentsMetadata.Add(graphicSegmentVM);
                                            // Clearing the local marks the view model as stored,
                                            // so the cleanup at the end of the iteration leaves it
                                            // alone.
                                            graphicSegmentVM = null;

                                            // The TRE lists were passed to the segment view
                                            // model's constructor, so their entries are only
                                            // dropped here, not cleaned up. Both locals go back to
                                            // null for the next segment.
                                            if (ownersTREsOverflow != null)
                                            {
                                                for (int indexOwnerTRE = 0; indexOwnerTRE < ownersTREsOverflow.Count; indexOwnerTRE++)
                                                {
                                                    ownersTREsOverflow[indexOwnerTRE] = null;
                                                }
                                                ownersTREsOverflow.Clear();
                                                ownersTREsOverflow = null;
                                            }

                                            if (ownersTREs != null)
                                            {
                                                for (int indexOwnerTRE = 0; indexOwnerTRE < ownersTREs.Count; indexOwnerTRE++)
                                                {
                                                    ownersTREs[indexOwnerTRE] = null;
                                                }
                                                ownersTREs.Clear();
                                                ownersTREs = null;
                                            }
                                        }
                                    }
                                }
                                segmentMetadataModel = null;
                                tresMetadataModelsAll = null;

                                // The view model is non-null here only when
                                // ProcessStdDataSegmentMetadataModels failed.
                                if (graphicSegmentVM != null)
                                {
                                    graphicSegmentVM.Cleanup();
                                    graphicSegmentVM = null;
                                }
                            }

                            // segmentLoaded is false only if the loop stopped on a failed segment;
                            // that case falls through to the teardown.
                            if (segmentLoaded)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Teardown after a failure or an exception: any unstored segment view model and
                // the TRE view models of the failing segment get Cleanup, and the segments already
                // built are discarded.
                if (graphicSegmentVM != null)
                {
                    graphicSegmentVM.Cleanup();
                    graphicSegmentVM = null;
                }

                if (ownersTREsOverflow != null)
                {
                    for (int indexOwnerTRE = 0; indexOwnerTRE < ownersTREsOverflow.Count; indexOwnerTRE++)
                    {
                        if (ownersTREsOverflow[indexOwnerTRE] != null)
                        {
                            ownersTREsOverflow[indexOwnerTRE].Cleanup();
                            ownersTREsOverflow[indexOwnerTRE] = null;
                        }
                    }
                    ownersTREsOverflow.Clear();
                    ownersTREsOverflow = null;
                }

                if (ownersTREs != null)
                {
                    for (int indexOwnerTRE = 0; indexOwnerTRE < ownersTREs.Count; indexOwnerTRE++)
                    {
                        if (ownersTREs[indexOwnerTRE] != null)
                        {
                            ownersTREs[indexOwnerTRE].Cleanup();
                            ownersTREs[indexOwnerTRE] = null;
                        }
                    }
                    ownersTREs.Clear();
                    ownersTREs = null;
                }

                if (m_GraphicSegmentsMetadata != null)
                {
                    CleanupGraphicSegmentsMetadata(); // local cleanup
                }
            }

            // Every path that does not return true ends here.
            m_isValid = false;
            return false;
        }

        /// <summary>
        /// NITF 2.1 version hook: after Cleanup it returns false without building anything;
        /// otherwise it returns the result of SetGraphicSegmentsMetadata.
        /// </summary>
        protected override // *** intended for overrides only ***
        bool
        SetVersionSpecificDataSegmentsMetadata()
        {
            return (!m_ISDViewModelNITF21Cleaned && SetGraphicSegmentsMetadata());
        }
    }
}
