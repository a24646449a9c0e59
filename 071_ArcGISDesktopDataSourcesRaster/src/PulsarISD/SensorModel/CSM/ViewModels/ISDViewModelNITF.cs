/*
 * Turns the metadata models of one NITF image support data file into view models for display: a
 * file header entry plus one entry per image, text, DES, RES and reserved segment, each filled
 * with data-field view models and TRE view models built from the model's field dictionaries. A
 * caller first assigns the model through SetISDModel, which sets the shared m_isValid flag.
 * SetBasicProperties then reads the title and version and runs the segment builders in a fixed
 * order; each builder needs m_isValid and clears it on failure. ExtractMetadata is the shared step
 * that matches ordered output tags to field attributes, both for standard segment fields and for
 * non-generic TREs. The UI reads StdDataSegmentViewModels and the AllowedOperations menu, both
 * rebuilt on every read, while Cleanup (guarded by a flag, also run from the finalizer) releases
 * all segment view models and the model.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using PulsarISD.SensorModel.CSM.Model;
using static ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels.ISDViewModelCnst;

#endregion

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
  public abstract class ISDViewModelNITF : ImageSupportDataViewModel
  {
    #region Properties

    /// <summary>
    /// Property name passed to OnPropertyChanged by the AllowedOperations setter and by
    /// FireAllowedOperationsPropertyChangedEvent. Raising it makes bindings read the getter again,
    /// which builds a brand new menu from the current operations dictionary.
    /// </summary>
    private static readonly String PROP_ALLOWED_OPERATIONS = "AllowedOperations";
    private static readonly String PROP_IS_SELECTED = "IsSelected";

    /// <summary>
    /// Builds a new ContextMenu on every read, with one MenuItem per entry of
    /// m_isdNITFAllowedOperations in the dictionary's enumeration order, each using the key as
    /// header and the value as command. The result is null if any entry fails or an exception
    /// occurs, and it is an empty menu once the object has been cleaned or when no operations are
    /// stored.
    /// </summary>
    public override ContextMenu AllowedOperations
    {
      get
      {
        Boolean bSuccessFlag = true;  // assume success
        ContextMenu cm = new ContextMenu();
        MenuItem mi = null;

        if (cm != null)
        {
          // After Cleanup, the cleaned flag is set and the dictionary is null, so this block is
          // skipped and the empty menu is returned because bSuccessFlag stays true.
          if (!m_ISDViewModelNITFCleaned && m_isdNITFAllowedOperations != null && m_isdNITFAllowedOperations.Count > 0)
          {
            try
            {
              foreach (KeyValuePair<string, ICommand> kvp in m_isdNITFAllowedOperations)
              {
                // An entry with a null command stops the loop and makes the whole getter return
                // null rather than a partial menu. Entries stored through SetAllowedOperations
                // always have non-null commands, but subclasses can write the protected dictionary
                // directly.
                if ((mi = new MenuItem()) != null &&
                    kvp.Value != null)
                {
                  mi.Command = kvp.Value;
                  mi.Header = kvp.Key;

                  // CompareTo is a culture-sensitive comparison that returns 0 for equal strings.
                  // Whenever this key is present, its menu item is shown disabled, while its
                  // command is still attached.
                  if (kvp.Key.CompareTo(OPER_NITF_SHOW_DERIVED_IMG_TARGET_INFO) == 0)
                  {
                    mi.IsEnabled = false;
                  }

                  if (kvp.Key.CompareTo(OPER_NITF_REMOVE_FROM_SYS) == 0)
                  {
                    // The remove operation is enabled only while the inherited m_msCount is 0.
                    // Because the menu is rebuilt on each read, this state is re-evaluated
                    // whenever bound controls re-read the property.
                    mi.IsEnabled = m_msCount == 0;
                  }

                  cm.Items.Add(mi);
                  mi = null;
                }
                else
                {
                  bSuccessFlag = false;
                  break;
                }
              }
            }
            catch (Exception)
            {
              bSuccessFlag = false;
            }
          }

          if (bSuccessFlag) return cm;
        }
        return null;
      }

      // The assigned value is ignored. Setting the property only raises the change notification,
      // so bindings re-read the getter and rebuild the menu.
      protected set { OnPropertyChanged(PROP_ALLOWED_OPERATIONS); }
    }

    /// <summary>
    /// Lazily fills the statistics text by calling the abstract SetFileStatistics, which is
    /// expected to assign m_FileStatistics. If it leaves the field null, every read calls it again.
    /// Cleanup resets the field to null, so a read after Cleanup runs SetFileStatistics once more.
    /// </summary>
    public string FileStatistics
    {
      get
      {
        if (m_FileStatistics == null)
        {
          SetFileStatistics();
        }
        return m_FileStatistics;
      }
    }

    /// <summary>
    /// A null FileStatistics is concatenated as an empty string, so the tooltip then starts with
    /// the blank lines and the label text.
    /// </summary>
    public string FileToolTip => FileStatistics + "\n\nfully qualified file name: " + FullyQualifiedISDFileName;

    public string FileTypeAndVersion => m_FileTypeAndVersion;

    /// <summary>
    /// The change notification is raised on every assignment, including when the new value equals
    /// the current one.
    /// </summary>
    public Boolean IsSelected
    {
      get => m_isSelected;
      set
      {
        m_isSelected = value;
        OnPropertyChanged(PROP_IS_SELECTED);
      }
    }

    public string NITFFileTitle => m_NITFFileTitle;

    /// <summary>
    /// Caches the first non-null value of the inherited XmlFormattedISDMetadataString. Nothing in
    /// this class clears the cache, so later changes to the base string are not seen once a
    /// non-null value is stored.
    /// </summary>
    public string SelectedISDXmlFormattedMetadata
    {
      get
      {
        if (m_selectedISDXmlFormattedMetadata == null)
        {
          m_selectedISDXmlFormattedMetadata = XmlFormattedISDMetadataString;
        }
        return m_selectedISDXmlFormattedMetadata;
      }
    }

    /// <summary>
    /// Builds a new list on every read in a fixed order: file header, image segments, whatever
    /// LoadVersionSpecificDataSegmentViewModels appends, text segments, then DES. RES and reserved
    /// segment view models are not added here. For example, with 3 image segments, 1 text segment
    /// and no DES, the list is [header, group of 3 image segments, version-specific entries, text
    /// segment]. It returns null after Cleanup, when the header view model is missing, on any
    /// failure and on exceptions.
    /// </summary>
    public List<INITFStdDataSegmentViewModel> StdDataSegmentViewModels
    {
      get
      {
        var bSuccessFlag = false;

        try
        {
          if (!m_ISDViewModelNITFCleaned)
          {
            bSuccessFlag = true;
            var aStdDataSegmentVMs = new List<INITFStdDataSegmentViewModel>();
            NITFStdDataSegmentViewModelCollection collSVM = null;

            if (aStdDataSegmentVMs != null &&
                m_NITFFileHeaderMetadata != null)
            {
              // The header view model is required and always comes first; without it the method
              // falls through to the null result.
              aStdDataSegmentVMs.Add(m_NITFFileHeaderMetadata);

              if (m_ImageSegmentsMetadata != null &&
                  m_ImageSegmentsMetadata.Count > 0)
              {
                // More than one segment is wrapped in a NITFStdDataSegmentViewModelCollection
                // labelled with the group string, while exactly one segment is added directly. A
                // single null segment is skipped rather than treated as a failure.
                if (m_ImageSegmentsMetadata.Count > 1)
                {
                  if ((collSVM =
                        new NITFStdDataSegmentViewModelCollection(m_ImageSegmentsMetadata, STR_NITF_IS_GROUP)) !=
                      null)
                  {
                    aStdDataSegmentVMs.Add(collSVM);
                  }
                  else
                  {
                    bSuccessFlag = false;
                  }
                  collSVM = null;
                }
                else
                {
                  if (m_ImageSegmentsMetadata[0] != null) aStdDataSegmentVMs.Add(m_ImageSegmentsMetadata[0]);
                }
              }

              // The subclass hook runs only if the image step succeeded and appends its own
              // entries after the image entries. A false result from it leaves bSuccessFlag false,
              // skips the text and DES steps and makes the getter return null.
              if (bSuccessFlag &&
                  (bSuccessFlag = LoadVersionSpecificDataSegmentViewModels(aStdDataSegmentVMs)))
              {
                #region add text segment metadata if text segment metadata are available

                if (m_TextSegmentsMetadata != null &&
                    m_TextSegmentsMetadata.Count > 0)
                {
                  if (m_TextSegmentsMetadata.Count > 1)
                  {
                    if ((collSVM =
                          new NITFStdDataSegmentViewModelCollection(m_TextSegmentsMetadata, STR_NITF_TS_GROUP)) !=
                        null)
                    {
                      aStdDataSegmentVMs.Add(collSVM);
                    }
                    else
                    {
                      bSuccessFlag = false;
                    }
                    collSVM = null;
                  }
                  else
                  {
                    if (m_TextSegmentsMetadata[0] != null) aStdDataSegmentVMs.Add(m_TextSegmentsMetadata[0]);
                  }
                }

                #endregion add text segment metadata if text segment metadata are available

                #region add data extension segment metadata if data extension metadata are available

                if (m_DESsMetadata != null &&
                    m_DESsMetadata.Count > 0)
                {
                  if (m_DESsMetadata.Count > 1)
                  {
                    if ((collSVM = new NITFStdDataSegmentViewModelCollection(m_DESsMetadata, STR_NITF_DES_GROUP)) !=
                        null)
                    {
                      aStdDataSegmentVMs.Add(collSVM);
                    }
                    else
                    {
                      bSuccessFlag = false;
                    }
                    collSVM = null;
                  }
                  else
                  {
                    if (m_DESsMetadata[0] != null) aStdDataSegmentVMs.Add(m_DESsMetadata[0]);
                  }
                }

                #endregion add data extension segment metadata if data extension metadata are available
              }

              // The list is returned only if every step succeeded; a failure after some entries
              // were added discards the whole list.
              if (bSuccessFlag) return aStdDataSegmentVMs;
            }
          }
        }
        catch (Exception)
        {
        }

        return null;
      }
    }

    #endregion

    #region data

    /// <summary>
    /// Created non-null so SetAllowedOperations works before any Cleanup. Cleanup clears and nulls
    /// it, after which SetAllowedOperations returns false, GetAllowedOperations copies nothing and
    /// AllowedOperations yields an empty menu.
    /// </summary>
    protected Dictionary<string, ICommand> m_isdNITFAllowedOperations = new Dictionary<string, ICommand>();
    private String m_selectedISDXmlFormattedMetadata;
    /// <summary>
    /// Each segment list is replaced by a new list every time its Set...Metadata method runs, holds
    /// at most one view model per segment in segment order, and has its elements cleaned up by the
    /// matching Cleanup...Metadata method.
    /// </summary>
    protected List<NITFStdDataSegmentViewModel> m_DESsMetadata;
    protected string m_FileStatistics;
    /// <summary>
    /// Starts as STR_UPPER_UNKNOWN and is replaced only when SetBasicProperties reads a non-empty
    /// type-and-version string; Cleanup sets it to null.
    /// </summary>
    protected string m_FileTypeAndVersion = STR_UPPER_UNKNOWN;
    protected List<NITFStdDataSegmentViewModel> m_ImageSegmentsMetadata;
    protected NITFStdDataSegmentViewModel m_NITFFileHeaderMetadata;
    protected string m_NITFFileTitle;
    /// <summary>
    /// These two lists are filled by SetReservedSegmentsMetadata and
    /// SetReservedExtensionSegmentsMetadata but are not part of the list returned by
    /// StdDataSegmentViewModels.
    /// </summary>
    protected List<NITFStdDataSegmentViewModel> m_ReservedSegmentsMetadata;
    protected List<NITFStdDataSegmentViewModel> m_RESsMetadata;
    protected List<NITFStdDataSegmentViewModel> m_TextSegmentsMetadata;
    /// <summary>
    /// Set once, at the end of Cleanup. It makes repeated Cleanup calls (including the finalizer's)
    /// do nothing, and makes AllowedOperations, StdDataSegmentViewModels, SetAllowedOperations and
    /// SetBasicProperties return empty, null or false results.
    /// </summary>
    private Boolean m_ISDViewModelNITFCleaned;
    private Boolean m_isSelected = false;

    #endregion

    #region constructors

    /// <summary>
    /// Performs no validation, unlike the file-name constructor, so the NITF type check below does
    /// not apply to objects built this way.
    /// </summary>
    protected ISDViewModelNITF()
    {
    }

    /// <exception cref="ArgumentException">Thrown when input argument is not a NITF file</exception>
    protected ISDViewModelNITF(String aFqISDFielName)
      : base(aFqISDFielName)
    {
      // The object is accepted only when the base constructor has set a file name and an ISD type
      // equal to the NITF format constant. Any other combination, including a null type, throws
      // ArgumentException, so a constructed instance created through this path is known to wrap a
      // NITF file.
      if (m_fqISDFileName != null &&
          m_isdType != null &&
          m_isdType.CompareTo(STR_SUPPORTED_ISD_RASTER_FORMAT_NITF) == 0)
      {
        return;
      }

      throw new ArgumentException("ERROR: Input Image Support Data (ISD) file is not a NITF-formatted image file.");
    }

    #endregion

    #region destructor

    /// <summary>
    /// The finalizer runs Cleanup only if it has not already run. Because Cleanup also calls
    /// base.Cleanup and the model's Cleanup, that work happens on the finalizer thread when the
    /// object is never cleaned explicitly.
    /// </summary>
    ~ISDViewModelNITF()
    {
      if (!m_ISDViewModelNITFCleaned)
      {
        Cleanup();
      }
    }

    #endregion

    #region methods

    /// <summary>
    /// Subclass hooks that return the version-specific ID of the DES or image segment at
    /// aSegmentIndex. They are called only after that segment's view model was built successfully,
    /// and their result is stored in DataSegmentID.
    /// </summary>
    protected abstract string GetDataExtensionSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF);

    /// <summary>
    /// Supplies the field key that GetDataSegmentField reads as the DES security classification,
    /// because the key differs by file version while the lookup itself is shared.
    /// </summary>
    protected abstract string GetDESSecurityClassificationFieldKey();

    protected abstract string GetImageSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF);

    protected abstract string GetVersionSpecificID(int aSegmentIndex, ISDModelNITF aISDModelNITF, String aDataSegmentType);

    /// <summary>
    /// Called by StdDataSegmentViewModels after the image entries and before the text entries; it
    /// appends to the list passed in, and returning false makes that getter return null.
    /// </summary>
    protected abstract Boolean LoadVersionSpecificDataSegmentViewModels(
      List<INITFStdDataSegmentViewModel> aStdDataSegmentVMs);

    /// <summary>
    /// The order is fixed: base cleanup first, then the model's Cleanup through DeleteISDModel,
    /// then the cached strings, the six segment lists and the operations dictionary. The flag is
    /// set last, so a second call does nothing. The overridable Cleanup...Metadata methods allow
    /// subclasses to release extra data per segment kind.
    /// </summary>
    protected override void Cleanup()
    {
      if (!m_ISDViewModelNITFCleaned)
      {
        base.Cleanup();

        CleanupUnmanagedResources();

        m_FileStatistics = null;
        m_FileTypeAndVersion = null;
        m_NITFFileTitle = null;

        CleanupDESsMetadata();
        CleanupImageSegmentsMetadata();
        CleanupNITFFileHeaderMetadata();
        CleanupReservedSegmentsMetadata();
        CleanupRESsMetadata();
        CleanupTextSegmentsMetadata();

        if (m_isdNITFAllowedOperations != null)
        {
          (m_isdNITFAllowedOperations).Clear();
          m_isdNITFAllowedOperations = null;
        }

        m_ISDViewModelNITFCleaned = true;
      }
    }

    /// <summary>
    /// Calls Cleanup on each non-null element, nulls its slot, then clears and nulls the list.
    /// After this, StdDataSegmentViewModels treats the segment kind as absent, and calling it again
    /// is harmless because the list is null.
    /// </summary>
    protected virtual void CleanupDESsMetadata()
    {
      if (m_DESsMetadata != null)
      {
        for (var i = 0; i < m_DESsMetadata.Count; i++)
        {
          if (m_DESsMetadata[i] != null)
          {
            m_DESsMetadata[i].Cleanup();
            m_DESsMetadata[i] = null;
          }
        }

        m_DESsMetadata.Clear();
        m_DESsMetadata = null;
      }
    }

    protected virtual void CleanupImageSegmentsMetadata()
    {
      if (m_ImageSegmentsMetadata != null)
      {
        for (var i = 0; i < m_ImageSegmentsMetadata.Count; i++)
        {
          if (m_ImageSegmentsMetadata[i] != null)
          {
            m_ImageSegmentsMetadata[i].Cleanup();
            m_ImageSegmentsMetadata[i] = null;
          }
        }

        m_ImageSegmentsMetadata.Clear();
        m_ImageSegmentsMetadata = null;
      }
    }

    /// <summary>
    /// Once the header view model is released, StdDataSegmentViewModels returns null, because it
    /// requires the header.
    /// </summary>
    protected virtual void CleanupNITFFileHeaderMetadata()
    {
      if (m_NITFFileHeaderMetadata != null)
      {
        m_NITFFileHeaderMetadata.Cleanup();
        m_NITFFileHeaderMetadata = null;
      }
    }

    protected virtual void CleanupReservedSegmentsMetadata()
    {
      if (m_ReservedSegmentsMetadata != null)
      {
        for (var i = 0; i < m_ReservedSegmentsMetadata.Count; i++)
        {
          if (m_ReservedSegmentsMetadata[i] != null)
          {
            m_ReservedSegmentsMetadata[i].Cleanup();
            m_ReservedSegmentsMetadata[i] = null;
          }
        }

        m_ReservedSegmentsMetadata.Clear();
        m_ReservedSegmentsMetadata = null;
      }
    }

    protected virtual void CleanupRESsMetadata()
    {
      if (m_RESsMetadata != null)
      {
        for (var i = 0; i < m_RESsMetadata.Count; i++)
        {
          if (m_RESsMetadata[i] != null)
          {
            m_RESsMetadata[i].Cleanup();
            m_RESsMetadata[i] = null;
          }
        }

        m_RESsMetadata.Clear();
        m_RESsMetadata = null;
      }
    }

    protected virtual void CleanupTextSegmentsMetadata()
    {
      if (m_TextSegmentsMetadata != null)
      {
        for (var i = 0; i != m_TextSegmentsMetadata.Count; i++)
        {
          if (m_TextSegmentsMetadata[i] != null)
          {
            m_TextSegmentsMetadata[i].Cleanup();
            m_TextSegmentsMetadata[i] = null;
          }
        }

        m_TextSegmentsMetadata.Clear();
        m_TextSegmentsMetadata = null;
      }
    }

    private void CleanupUnmanagedResources()
    {
      DeleteISDModel();
    }

    /// <summary>
    /// Cleans up the model and drops the reference. Afterwards every Set...Metadata method sees a
    /// null model and returns false, and SecurityClassificationFull returns an empty string.
    /// </summary>
    protected override void DeleteISDModel()
    {
      if (m_ISDModel != null)
      {
        m_ISDModel.Cleanup();
        m_ISDModel = null;
      }
    }

    /// <summary>
    /// Adds one NITFDataFieldViewModel per ordered output tag to aMetadataCollection. The
    /// collection header must equal aInputDataType. With N = value count and T = tag count, sizes
    /// and ordered tags need N entries while editability, names, types and maximum sizes need T
    /// entries. Descriptions and the binary map are optional. It returns false on any mismatch,
    /// unresolved tag, missing attribute or exception. Fields added before a failure stay in the
    /// collection, and all-empty inputs pass the checks and return true with nothing added.
    /// </summary>
    protected virtual Boolean ExtractMetadata(DataFieldViewModelCollection aMetadataCollection,
      Dictionary<string, Boolean> aEditability,
      Dictionary<string, int> aActualFieldSizes,
      Dictionary<string, int> aMaxAllowedFieldSizes,
      Dictionary<string, string> aBinaryFieldsMap,
      Dictionary<string, string> aFieldTypes,
      Dictionary<string, string> aFieldValues,
      List<string> aFieldDescriptions,
      List<string> aFieldNames,
      List<string> aFieldTags,
      List<string> aOrderedOutputFieldTags,
      String aInputDataType)
    {
      // N counts values, which can include repeated instances of a field, while T counts distinct
      // field definitions. For example, a field ABC repeated twice gives T = 1 but N = 2, with
      // composite tags such as "ABC[0]" and "ABC[1]".
      var aFinalDataFieldCount = aFieldValues != null ? aFieldValues.Count : 0;
      var aFinalDataFieldTagCount = aFieldTags != null ? aFieldTags.Count : 0;

      if (aMetadataCollection != null &&
          aInputDataType != null &&
          aInputDataType.CompareTo(aMetadataCollection.CollectionHeader) == 0 &&
          aActualFieldSizes != null &&
          aActualFieldSizes.Count == aFinalDataFieldCount &&
          aEditability != null &&
          aEditability.Count == aFinalDataFieldTagCount &&
          aFieldNames != null &&
          aFieldNames.Count == aFinalDataFieldTagCount &&
          aFieldTypes != null &&
          aFieldTypes.Count == aFinalDataFieldTagCount &&
          aMaxAllowedFieldSizes != null &&
          aMaxAllowedFieldSizes.Count == aFinalDataFieldTagCount &&
          aOrderedOutputFieldTags != null &&
          aOrderedOutputFieldTags.Count == aFinalDataFieldCount)
      {
        try
        {
          #region build base dictionaries required to create the data field view models for this TRE

          var isBinary = aBinaryFieldsMap != null && aBinaryFieldsMap.Count > 0;

          // Descriptions are used only when there is exactly one per tag; any other count silently
          // disables them, and every field then gets a null description.
          var isDescribed = aFieldDescriptions != null && aFieldDescriptions.Count == aFinalDataFieldTagCount;

          var isEditable = false;
          var bSuccessFlag = true;  // assume success

          Dictionary<string, string> dataFieldDescriptions = null;
          var dataFieldTags = new Dictionary<string, string>();
          var dataFieldToolTips = new Dictionary<string, string>();

          var aCurDataFieldActualStringSize = 0;
          var aCurDataFieldMaxStringSize = 0;
          string aCurStringFieldDescription = null;
          string aCurDataFieldName = null;
          string aCurDataFieldType = null;
          string aCurDataFieldTag = null;
          string aCurDataFieldValue = null;

          // Fallback delimiter for composite tags of the form "prefix) TAG": the text after the
          // first ')' is trimmed and tried as a key tag.
          const char ADFTAG_DELIM = ')';

          #region create dictionary of standardized field descriptions

          // First pass: maps each tag to its display name. It stops at the first null or empty
          // name or tag, which fails the whole call. A duplicate tag makes Dictionary.Add throw,
          // which the catch below turns into false.
          for (var aCurIndex = 0; aCurIndex < aFinalDataFieldTagCount && bSuccessFlag; aCurIndex++)
          {
            aCurDataFieldName = aFieldNames[aCurIndex];
            aCurDataFieldTag = aFieldTags[aCurIndex];

            if ((bSuccessFlag = aCurDataFieldName != null &&
                                aCurDataFieldName.Length > 0 &&
                                aCurDataFieldTag != null &&
                                aCurDataFieldTag.Length > 0))
            {
              dataFieldTags.Add(aCurDataFieldTag, aCurDataFieldName);
              dataFieldToolTips.Add(aCurDataFieldTag, aCurDataFieldTag);
            }
          }

          #endregion create dictionary of standardized field descriptions

          #region create dictionary of descriptive strings of metadata fields

          if (bSuccessFlag && isDescribed)
          {
            if ((dataFieldDescriptions = new Dictionary<string, string>()) != null)
            {
              for (var aCurIndex = 0; aCurIndex < aFinalDataFieldTagCount; aCurIndex++)
              {
                aCurStringFieldDescription = aFieldDescriptions[aCurIndex];
                // Descriptions are keyed by the same tags as the first pass, so duplicates cannot
                // reach this point. A null description is stored as an empty string, so the field
                // still counts as described.
                dataFieldDescriptions.Add(aFieldTags[aCurIndex],
                                              aCurStringFieldDescription != null ? aCurStringFieldDescription : "");
              }
            }
          }

          #endregion create dictionary of descriptive strings of metadata fields

          #endregion build base dictionaries required to create the data field view models for this TRE

          #region create the data fields to be managed by the data field view models

          if (bSuccessFlag)
          {
            #region for each ordered output field tag, create a data field view model

            var isValidOutputField = false;
            char[] chArr = null;
            var aIdDelimLocation = 0;
            var aTagLength = 0;
            var aTagDelimLocation = 0;
            string aOutputDataFieldCompositeTag = null;
            string aOutputDataFieldKeyTag = null;
            string aOutputDataFieldTag = null;
            string aOutputDataFieldTagIndexMarker = null;
            // Second pass, in output order. Each composite tag is resolved to a key tag by three
            // rules, tried in turn: exact match; stripping a trailing run of digits, brackets,
            // commas, spaces and underscores; the text after the first ')'. For example, "ABC[2]"
            // scans ']', '2', '[' and stops at 'C' at index 2, giving "ABC", while "(3) XYZ" falls
            // back to " XYZ" trimmed to "XYZ".
            for (var aCurDataFieldIndex = 0; aCurDataFieldIndex < aFinalDataFieldCount && bSuccessFlag; aCurDataFieldIndex++)
            {
              chArr = null;

              aOutputDataFieldCompositeTag = aOrderedOutputFieldTags[aCurDataFieldIndex];
              aOutputDataFieldKeyTag = null;

              if (dataFieldTags.ContainsKey(aOutputDataFieldCompositeTag))
              {
                aOutputDataFieldKeyTag = aOutputDataFieldCompositeTag;
              }
              else if ((chArr = aOutputDataFieldCompositeTag.ToCharArray()) != null)
              {
                if ((aTagLength = chArr.Length) > 0)
                {
                  aIdDelimLocation = -1;
                  isValidOutputField = false;
                  // The scan stops before index 0, so a tag whose only non-suffix character is the
                  // first one, such as "A12", leaves aIdDelimLocation at -1 and is not stripped by
                  // this rule.
                  for (var i = aTagLength - 1; i > 0 && !isValidOutputField; i--)
                  {
                    if ((isValidOutputField = chArr[i] != '0' &&
                                             chArr[i] != '1' &&
                                             chArr[i] != '2' &&
                                             chArr[i] != '3' &&
                                             chArr[i] != '4' &&
                                             chArr[i] != '5' &&
                                             chArr[i] != '6' &&
                                             chArr[i] != '7' &&
                                             chArr[i] != '8' &&
                                             chArr[i] != '9' &&
                                             chArr[i] != '[' &&
                                             chArr[i] != ']' &&
                                             chArr[i] != ',' &&
                                             chArr[i] != ' ' &&
                                             chArr[i] != '_'))
                    {
                      aIdDelimLocation = i;
                      break;
                    }
                  }
                  if (aIdDelimLocation > 0)
                  {
                    aOutputDataFieldTag = aOutputDataFieldCompositeTag.Substring(0, aIdDelimLocation + 1);
                    if (dataFieldTags.ContainsKey(aOutputDataFieldTag))
                    {
                      aOutputDataFieldKeyTag = aOutputDataFieldTag;
                    }
                  }

                  if (aOutputDataFieldKeyTag == null || aOutputDataFieldKeyTag.Length == 0)
                  {
                    aTagDelimLocation = aOutputDataFieldCompositeTag.IndexOf(ADFTAG_DELIM);
                    // The ')' must be past index 0 and followed by at least one character, so "A)"
                    // or a tag starting with ')' does not produce a candidate.
                    if (aTagDelimLocation > 0 &&
                        aTagDelimLocation <= aOutputDataFieldCompositeTag.Length - 2)
                    {
                      aOutputDataFieldTag = aOutputDataFieldCompositeTag.Substring(aTagDelimLocation + 1)
                                                                        .Trim();
                      if (dataFieldTags.ContainsKey(aOutputDataFieldTag))
                      {
                        aOutputDataFieldKeyTag = aOutputDataFieldTag;
                      }
                    }
                  }
                }
              }

              // An output tag that no rule resolves makes bSuccessFlag false, which ends the loop
              // and the call with false.
              if ((bSuccessFlag = aOutputDataFieldKeyTag != null &&
                                  aOutputDataFieldKeyTag.Length > 0))
              {
                // Attributes come from the resolved key tag, shared by every instance of a field,
                // except the actual size and the value, which are looked up by the full composite
                // tag because they differ per instance. A missing editability, size, name, type or
                // maximum-size entry fails the call.
                isBinary = aBinaryFieldsMap != null &&
                           aBinaryFieldsMap.ContainsKey(aOutputDataFieldKeyTag);

                isEditable = (bSuccessFlag = aEditability.ContainsKey(aOutputDataFieldKeyTag)) &&
                             aEditability[aOutputDataFieldKeyTag];

                if (bSuccessFlag)
                {
                  aCurDataFieldActualStringSize = (bSuccessFlag = aActualFieldSizes.ContainsKey(aOutputDataFieldCompositeTag))
                    ? aActualFieldSizes[aOutputDataFieldCompositeTag]
                    : 0;
                }

                if (bSuccessFlag)
                {
                  // When descriptions are disabled, the short-circuit leaves bSuccessFlag
                  // untouched and the description null. When they are enabled, a missing
                  // description key fails the call.
                  aCurStringFieldDescription = isDescribed &&
                                               (bSuccessFlag = dataFieldDescriptions.ContainsKey(aOutputDataFieldKeyTag))
                                                 ? dataFieldDescriptions[aOutputDataFieldKeyTag]
                                                 : null;
                }

                if (bSuccessFlag)
                {
                  aCurDataFieldName = (bSuccessFlag = dataFieldTags.ContainsKey(aOutputDataFieldKeyTag))
                                        ? dataFieldTags[aOutputDataFieldKeyTag]
                                        : null;
                }

                if (bSuccessFlag)
                {
                  aCurDataFieldType = (bSuccessFlag = aFieldTypes.ContainsKey(aOutputDataFieldKeyTag))
                                        ? aFieldTypes[aOutputDataFieldKeyTag]
                                        : null;
                }

                if (bSuccessFlag)
                {
                  aCurDataFieldMaxStringSize = (bSuccessFlag = aMaxAllowedFieldSizes.ContainsKey(aOutputDataFieldKeyTag))
                                                 ? aMaxAllowedFieldSizes[aOutputDataFieldKeyTag]
                                                 : 0;
                }

                // The field index passed is the position in the ordered output list, not in the
                // tag list. The value indexer throws for a composite tag missing from
                // aFieldValues, and that exception ends up in the catch as a false result. A false
                // return from Add also stops the loop.
                if (bSuccessFlag)
                {
                  // try to add the data field view model to the metadata collection
                  bSuccessFlag = aMetadataCollection.Add(new NITFDataFieldViewModel(
                    isBinary,
                    isEditable,
                    aCurDataFieldActualStringSize,
                    aCurDataFieldIndex,
                    aCurDataFieldMaxStringSize,
                    aCurStringFieldDescription,
                    aCurDataFieldName,
                    aOutputDataFieldCompositeTag,
                    aCurDataFieldType,
                    aFieldValues[aOutputDataFieldCompositeTag],
                    aInputDataType));
                }
              }
            }
            #endregion for each ordered output field tag, create a data field view model

            if (bSuccessFlag)
              return true;
          }

          #endregion create the data fields to be managed by the data field view models
        }
        catch (Exception)
        {
        }
      }

      return false;
    }

    /// <summary>
    /// Lets callers force bound menus to re-read AllowedOperations, which rebuilds the menu and
    /// re-evaluates the enabled states set in its getter.
    /// </summary>
    public override void FireAllowedOperationsPropertyChangedEvent()
    {
      OnPropertyChanged(PROP_ALLOWED_OPERATIONS);
    }

    /// <summary>
    /// Copies the stored operations into the caller's dictionary after clearing it. If nothing is
    /// stored, or the object has been cleaned, the caller's dictionary is left exactly as it was,
    /// old contents included.
    /// </summary>
    public void GetAllowedOperations(ref Dictionary<string, ICommand> aAllowedOperations)
    {
      if (aAllowedOperations != null &&
          m_isdNITFAllowedOperations != null && m_isdNITFAllowedOperations.Count > 0)
      {
        aAllowedOperations.Clear();
        foreach (var kvp in m_isdNITFAllowedOperations)
        {
          aAllowedOperations.Add(kvp.Key, kvp.Value);
        }
      }
    }

    /// <summary>
    /// Reads one field value from the segment of the given type and index. The type and field name
    /// are trimmed first, and empty values, a null model, a segment type with no models, an index
    /// out of range or an element that is not a NITFMetadataModel all give null.
    /// </summary>
    protected virtual String GetDataSegmentField(int aSegmentIndex, ISDModelNITF aISDModelNITF, String aDataSegmentType, String aFieldName)
    {
      var aDesiredDataSegmentType = aDataSegmentType != null ? aDataSegmentType.Trim() : "";
      var aFieldNameToMatch = aFieldName != null ? aFieldName.Trim() : "";

      String result = null;

      if (aDesiredDataSegmentType.Length > 0 &&
          aFieldNameToMatch.Length > 0 &&
          (object)aISDModelNITF != null)
      {
        var isFileHeader = false;
        var metadataModels = (object)aISDModelNITF != null
          ? ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_TEXT_SEGMENT)
          : null;

        NITFMetadataModel segmentMetadataModel = null;

        //	"Data Extension Segment",
        if (aDesiredDataSegmentType.CompareTo(KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT) == 0)
        {
          metadataModels = ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT);
        }
        //	"Graphic Segment",
        else if (aDesiredDataSegmentType.CompareTo(KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT) == 0)
        {
          metadataModels = ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT);
        }
        //	"Image Segment",
        else if (aDesiredDataSegmentType.CompareTo(KEY_CSM_NITF_METADATA_IMAGE_SEGMENT) == 0)
        {
          metadataModels = ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_IMAGE_SEGMENT);
        }
        //	"Label Segment",
        else if (aDesiredDataSegmentType.CompareTo(KEY_CSM_NITF_METADATA_LABEL_SEGMENT) == 0)
        {
          metadataModels = ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_LABEL_SEGMENT);
        }
        //	"NITF File Header",
        else if ((isFileHeader = aDesiredDataSegmentType.CompareTo(KEY_CSM_NITF_METADATA_NITF_FILE_HEADER) == 0))
        {
          metadataModels = ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_NITF_FILE_HEADER);
        }
        // Reserved Extension Segment",
        else if (aDesiredDataSegmentType.CompareTo(KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT) == 0)
        {
          metadataModels = ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT);
        }
        // Reserved Segment",
        else if (aDesiredDataSegmentType.CompareTo(KEY_CSM_NITF_METADATA_RESERVED_SEGMENT) == 0)
        {
          metadataModels = ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_RESERVED_SEGMENT);
        }
        // Symbol Segment",
        else if (aDesiredDataSegmentType.CompareTo(KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT) == 0)
        {
          metadataModels = ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT);
        }
        // "Text Segment",
        else if (aDesiredDataSegmentType.CompareTo(KEY_CSM_NITF_METADATA_TEXT_SEGMENT) == 0)
        {
          metadataModels = ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
            KEY_CSM_NITF_METADATA_TEXT_SEGMENT);
        }

        if (metadataModels != null &&
            metadataModels.Count > 0)
        {
          // The file header always uses element 0 regardless of aSegmentIndex, which is why
          // SetNITFFileHeaderMetadata passes -1. Every other type requires 0 <= aSegmentIndex <
          // Count.
          if (!isFileHeader)
          {
            if (aSegmentIndex >= 0 && aSegmentIndex < metadataModels.Count)
            {
              if ((segmentMetadataModel = metadataModels[aSegmentIndex] as NITFMetadataModel) != null)
              {
                result = segmentMetadataModel.GetMetadataValue(aFieldNameToMatch);
              }
            }
          }
          else if ((segmentMetadataModel = metadataModels[0] as NITFMetadataModel) != null)
          {
            result = segmentMetadataModel.GetMetadataValue(aFieldNameToMatch);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns the NITF_RES_FIELD_RESID value of the RES at aSegmentIndex, or null for a null model
    /// or an index outside the list.
    /// </summary>
    protected string GetRESSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF)
    {
      var metadataModels = (object)aISDModelNITF != null
        ? ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
          KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT)
        : null;

      NITFMetadataModel segmentMetadataModel = null;

      string result = null;

      if (metadataModels != null &&
          aSegmentIndex >= 0 && metadataModels.Count > 0 &&
          aSegmentIndex < metadataModels.Count)
      {
        if ((segmentMetadataModel = metadataModels[aSegmentIndex] as NITFMetadataModel) != null)
        {
          result = segmentMetadataModel.GetMetadataValue(NITF_RES_FIELD_RESID);
        }
      }
      return result;
    }

    /// <summary>
    /// Same lookup as GetRESSegmentID, applied to the text segment list with the
    /// NITF_TS_FIELD_TEXTID field.
    /// </summary>
    protected string GetTextSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF)
    {
      var metadataModels = (object)aISDModelNITF != null
        ? ((ImageSupportDataModel)aISDModelNITF).GetMetadataModels(
          KEY_CSM_NITF_METADATA_TEXT_SEGMENT)
        : null;

      NITFMetadataModel segmentMetadataModel = null;

      string result = null;

      if (metadataModels != null &&
          aSegmentIndex >= 0 && metadataModels.Count > 0 &&
          aSegmentIndex < metadataModels.Count)
      {
        if ((segmentMetadataModel = metadataModels[aSegmentIndex] as NITFMetadataModel) != null)
        {
          result = segmentMetadataModel.GetMetadataValue(NITF_TS_FIELD_TEXTID);
        }
      }
      return result;
    }

    /// <summary>
    /// Fills one standard segment view model from its metadata model. The view model's collection
    /// header must equal the model's metadata type, and the data type returned by GetMatadata must
    /// match it again. The third dictionary filled by GetMatadata is what ExtractMetadata checks as
    /// the maximum allowed sizes. It returns false on any mismatch or extraction failure.
    /// </summary>
    protected virtual Boolean ProcessStdDataSegmentMetadataModels(
      NITFMetadataModelStdDataSegment aNITFMetadataModelStdDS,
      NITFStdDataSegmentViewModel aStdDataSegmentVM)
    {
      String aSourceType = null;
      String aStdMetadataViewerType = null;

      var aStdMetadataModel = aNITFMetadataModelStdDS;

      if (aStdDataSegmentVM != null && aStdMetadataModel != null &&
          (aSourceType = aStdDataSegmentVM.CollectionHeader) != null &&
          (aStdMetadataViewerType = aStdMetadataModel.GetMetadataType()) != null &&
          aSourceType.CompareTo(aStdMetadataViewerType) == 0)
      {
        Dictionary<string, Boolean> aEditability = null;
        Dictionary<string, int> aActualFieldSizes = null;
        Dictionary<string, int> aMinAllowedFieldSizes = null;
        Dictionary<string, string> aFieldTypes = null;
        Dictionary<string, string> aFieldValues = null;
        List<string> aFieldDescriptions = null;
        List<string> aFieldNames = null;
        List<string> aFieldTags = null;
        List<string> aOrderedOutputFieldTags = null;

        String aDataType = null;

        if (aStdMetadataModel.GetMatadata(ref aEditability,
          ref aActualFieldSizes,
          ref aMinAllowedFieldSizes,
          ref aFieldTypes,
          ref aFieldValues,
          ref aFieldDescriptions,
          ref aFieldNames,
          ref aFieldTags,
          ref aOrderedOutputFieldTags,
          ref aDataType) &&
            aDataType != null &&
            aDataType.CompareTo(aSourceType) == 0)
        {
          #region build and set binary fields map argument based on whether view model contains binary fields

          Dictionary<string, string> aBinaryFieldsMap = null;
          var iBinaryFieldCount = 0;
          List<String> binaryFields = null;

          // Builds a tag-to-tag set of binary fields. A repeated tag makes Dictionary.Add throw;
          // there is no catch here, so the exception reaches the calling Set...Metadata method,
          // whose catch turns it into failure.
          if ((aStdMetadataModel).ContainsBinaryFields())
          {
            if ((binaryFields = (aStdMetadataModel).GetBinaryFieldList()) != null)
            {
              if ((iBinaryFieldCount = binaryFields.Count) > 0)
              {
                if ((aBinaryFieldsMap = new Dictionary<string, string>()) != null)
                {
                  string aTag = null;
                  for (var i = 0; i < iBinaryFieldCount; i++)
                  {
                    aTag = binaryFields[i];
                    aBinaryFieldsMap.Add(aTag, aTag);
                  }
                }
              }
            }
          }

          #endregion build and set binary fields map argument based on whether view model contains binary fields

          binaryFields = null;
          iBinaryFieldCount = 0;

          #region extract metadata as read from either NITF input files or each TRE

          if (ExtractMetadata(aStdDataSegmentVM,
            aEditability,
            aActualFieldSizes,
            aMinAllowedFieldSizes,
            aBinaryFieldsMap,
            aFieldTypes,
            aFieldValues,
            aFieldDescriptions,
            aFieldNames,
            aFieldTags,
            aOrderedOutputFieldTags,
            aDataType))
          {
            return true;
          }
          #endregion extract metadata as read from either NITF input files or each TRE
        }
      }

      return false;
    }

    /// <summary>
    /// Rebuilds aTREViewModels from the TRE models, stopping at the first failure. An empty input
    /// list returns true with an empty output, and null arguments return false. On failure, every
    /// view model already added is cleaned up and the output list is cleared, so callers never see
    /// a partial result.
    /// </summary>
    protected virtual Boolean ProcessTREMetadataModels(List<NITFMetadataModelTRE> aTREMetadataModelsList,
                                                List<TREViewModel> aTREViewModels)
    {
      if (aTREViewModels != null &&
          aTREMetadataModelsList != null)
      {
        aTREViewModels.Clear();

        var iTRECount = 0;

        if ((iTRECount = aTREMetadataModelsList.Count) > 0)
        {
          var bSuccessFlag = true;
          Dictionary<string, string> aBinaryFieldsMap = null;
          Dictionary<string, bool> aEditability = null;
          Dictionary<string, int> aActualFieldSizes = null;
          Dictionary<string, int> aMaxAllowedFieldSizes = null;
          Dictionary<string, string> aDataFieldTypeMap = null;
          Dictionary<string, string> aDataFieldValueMap = null;
          int aBinaryFieldCount = 0;
          NITFMetadataModelTRE aCurNITFMetadataModelTRE = null;
          List<string> aCurDataFieldDescriptions = null;
          List<string> aCurDataFieldNames = null;
          List<string> aCurDataFieldTags = null;
          List<string> aCurOutputDataFieldTags = null;
          List<string> aTmpBinaryFieldsList = null;
          String aTagID = null;
          TREViewModel aCurTREStdDSVM = null;

          try
          {
            for (var curTREIndex = 0; curTREIndex < iTRECount && bSuccessFlag; curTREIndex++)
            {
              // A null entry, or one that reports IsTRE() as false, fails the whole list instead
              // of being skipped.
              if ((aCurNITFMetadataModelTRE = aTREMetadataModelsList[curTREIndex]) != null &&
                  (aCurNITFMetadataModelTRE).IsTRE() &&
                  (aCurTREStdDSVM = new TREViewModel(
                    aCurNITFMetadataModelTRE.IsGenericTRE(),
                    aCurNITFMetadataModelTRE.GetTRECERETag(),
                    STR_NITF_HEADER_TAGGED_RECORD_EXTENSION,
                    KEY_TRE,
                    aCurNITFMetadataModelTRE.GetTREDescription(),
                    aCurNITFMetadataModelTRE.GetTREName(),
                    (aCurNITFMetadataModelTRE).GetRawDataStream(),
                    (aCurNITFMetadataModelTRE).GetRawDataStreamDescription(),
                    aCurNITFMetadataModelTRE.GetTRERegistrationGroup(),
                    aCurNITFMetadataModelTRE.GetSecurityClassification(),
                    aCurNITFMetadataModelTRE.GetTREType())) != null)
              {
                // TreIndex records the position in the input list, which also matches the position
                // in the output list because the loop stops at the first failure.
                aCurTREStdDSVM.TreIndex = curTREIndex;


                #region build binary fields map argument based on whether view model contains binary fields

                if ((aCurNITFMetadataModelTRE).ContainsBinaryFields())
                {
                  if ((aTmpBinaryFieldsList = (aCurNITFMetadataModelTRE).GetBinaryFieldList()) != null)
                  {
                    if ((aBinaryFieldCount = aTmpBinaryFieldsList.Count) > 0)
                    {
                      if ((aBinaryFieldsMap = new Dictionary<string, string>()) != null)
                      {
                        string aTag = null;
                        for (var i = 0; i < aBinaryFieldCount; i++)
                        {
                          aTag = aTmpBinaryFieldsList[i];
                          aBinaryFieldsMap.Add(aTag, aTag);
                        }
                      }
                    }
                  }
                }

                aTmpBinaryFieldsList = null;
                aBinaryFieldCount = 0;

                #endregion build binary fields map argument based on whether view model contains binary fields

                // A non-generic TRE is expanded into individual fields through ExtractMetadata,
                // and its tag ID must equal the TRE header constant. A generic TRE gets one
                // DataFieldViewModel that holds its raw data stream and description.
                if (!aCurNITFMetadataModelTRE.IsGenericTRE())
                {
                  #region extract the sprecific TRE's metadata

                  bSuccessFlag = (aCurNITFMetadataModelTRE).GetMatadata(ref aEditability,
                                                                        ref aActualFieldSizes,
                                                                        ref aMaxAllowedFieldSizes,
                                                                        ref aDataFieldTypeMap,
                                                                        ref aDataFieldValueMap,
                                                                        ref aCurDataFieldDescriptions,
                                                                        ref aCurDataFieldNames,
                                                                        ref aCurDataFieldTags,
                                                                        ref aCurOutputDataFieldTags,
                                                                        ref aTagID) &&
                                 aTagID != null &&
                                 aTagID.CompareTo(STR_NITF_HEADER_TAGGED_RECORD_EXTENSION) == 0 &&
                                 ExtractMetadata(aCurTREStdDSVM,
                                                 aEditability,
                                                 aActualFieldSizes,
                                                 aMaxAllowedFieldSizes,
                                                 aBinaryFieldsMap,
                                                 aDataFieldTypeMap,
                                                 aDataFieldValueMap,
                                                 aCurDataFieldDescriptions,
                                                 aCurDataFieldNames,
                                                 aCurDataFieldTags,
                                                 aCurOutputDataFieldTags,
                                                 aTagID);

                  #endregion extract the sprecific TRE's metadata
                }
                else
                {
                  #region add raw metadata collection to TRE view model

                  bSuccessFlag = aCurTREStdDSVM.Add(new DataFieldViewModel(
                    (aCurNITFMetadataModelTRE).ContainsBinaryFields(),
                    null,
                    null,
                    (aCurNITFMetadataModelTRE).GetRawDataStream(),
                    (aCurNITFMetadataModelTRE).GetRawDataStreamDescription(),
                    (aCurNITFMetadataModelTRE).GetMetadataType()));

                  #endregion add raw metadata collection to TRE view model
                }

                if (bSuccessFlag)
                {
                  aTREViewModels.Add(aCurTREStdDSVM);
                  aCurTREStdDSVM = null;
                }
              }
              else
              {
                bSuccessFlag = false;
              }

              // cleanup before iterating
              aActualFieldSizes = null;
              aTagID = null;
              aEditability = null;
              aCurNITFMetadataModelTRE = null;
              aCurDataFieldNames = null;
              aCurDataFieldDescriptions = null;
              aCurDataFieldTags = null;
              aCurOutputDataFieldTags = null;
              aMaxAllowedFieldSizes = null;
              // The binary map is assigned only when a TRE has binary fields, so resetting it here
              // keeps a later TRE without binary fields from reusing this TRE's map. The other
              // resets give each GetMatadata call null ref arguments.
              aBinaryFieldsMap = null;
              aDataFieldValueMap = null;
              aDataFieldTypeMap = null;
              aTmpBinaryFieldsList = null;
            }

            if (bSuccessFlag)
            {
              return true;
            }
          }
          catch (Exception)
          {
          }

          // cleanup
          if (aCurTREStdDSVM != null)
          {
            aCurTREStdDSVM.Cleanup();
            aCurTREStdDSVM = null;
          }

          // Failure path: the view model of the TRE that failed is cleaned above, and every view
          // model already added is cleaned here, so the output list is left empty.
          for (var i = 0; i < aTREViewModels.Count; i++)
          {
            if (aTREViewModels[i] != null)
            {
              aTREViewModels[i].Cleanup();
              aTREViewModels[i] = null;
            }
          }

          aTREViewModels.Clear();
        }
        else
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Replaces the stored operations with the non-null commands of aAllowedOperations; a null or
    /// empty argument just clears them. It returns false only after Cleanup. It raises no change
    /// notification itself; FireAllowedOperationsPropertyChangedEvent does that.
    /// </summary>
    public override Boolean SetAllowedOperations(Dictionary<string, ICommand> aAllowedOperations)
    {
      if (!m_ISDViewModelNITFCleaned && m_isdNITFAllowedOperations != null)
      {
        m_isdNITFAllowedOperations.Clear();
        if (aAllowedOperations != null && aAllowedOperations.Count > 0)
        {
          foreach (var kvp in aAllowedOperations)
          {
            if (kvp.Value != null)
              m_isdNITFAllowedOperations.Add(kvp.Key, kvp.Value);
          }
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// Needs a prior successful SetISDModel, an object that has not been cleaned, and a model that
    /// is an ISDModelNITF. A non-empty title is stored; an empty one keeps the previous value. A
    /// non-empty type-and-version string is stored, but the chain runs only if it equals one of the
    /// three accepted header IDs.
    /// </summary>
    protected virtual Boolean SetBasicProperties()
    {
      var isdModel = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;
      if (!m_ISDViewModelNITFCleaned && m_isValid && (object)isdModel != null)
      {
        try
        {
          var wasSuccessful = false;
          var aImageTitle = isdModel.GetNITFFileTitle();
          var aImageTypeAndVersion = ((ImageSupportDataModel)isdModel).GetFileTypeAndVersion();

          if (aImageTitle != null &&
              aImageTitle.Length > 0)
          {
            m_NITFFileTitle = aImageTitle;
          }

          if ((wasSuccessful = aImageTypeAndVersion != null &&
                                aImageTypeAndVersion.Length > 0))
          {
            m_FileTypeAndVersion = aImageTypeAndVersion;
            // For example, a version string equal to NITF_HEADER_ID_NITF20 lets the segment
            // builders run, while any other non-empty string is still stored but makes the method
            // return false without building any segment.
            wasSuccessful = m_FileTypeAndVersion.CompareTo(NITF_HEADER_ID_NITF21) == 0 ||
                            m_FileTypeAndVersion.CompareTo(NITF_HEADER_ID_NITF20) == 0 ||
                            m_FileTypeAndVersion.CompareTo(NITF_HEADER_ID_NSIF10) == 0;
          }

          // The builders run in this order and short-circuit. A failing builder cleans up only its
          // own list, so lists built earlier stay in place until Cleanup. The final result is also
          // stored in m_isValid.
          return m_isValid = wasSuccessful &&
                                      SetNITFFileHeaderMetadata() &&
                                      SetImageSegmentsMetadata() &&
                                      SetVersionSpecificDataSegmentsMetadata() &&
                                      SetTextSegmentsMetadata() &&
                                      SetDataExtensionSegmentsMetadata() &&
                                      SetReservedExtensionSegmentsMetadata() &&
                                      SetReservedSegmentsMetadata();
        }
        catch (Exception)
        {
        }
      }

      return m_isValid = false;
    }

    /// <summary>
    /// Replaces m_DESsMetadata with a new list. A null model collection falls through to the
    /// failure path, while an empty one returns true with an empty list. Each element must be a
    /// standard data segment model with the DES type name. Its TREs become TRE view models; DES
    /// segments get no overflow TREs. A failure cleans up the partial segment, its TREs and the
    /// whole DES list, then clears m_isValid.
    /// </summary>
    protected virtual Boolean SetDataExtensionSegmentsMetadata()
    {
      var isdModel = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;
      if (m_isValid && (object)isdModel != null)
      {
        List<TREViewModel> aTREViewModels = null;
        NITFStdDataSegmentViewModel aDESStdDSVM = null;
        try
        {
          var collection = ((ImageSupportDataModel)isdModel).GetMetadataModels(KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT);

          if ((m_DESsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
          {
            m_DESsMetadata.Clear();
            if (collection != null)
            {
              var wasSuccessful = true;
              var collectionCount = collection.Count;
              if (collectionCount == 0) return true;

              List<NITFMetadataModelTRE> aTREMetadataModelsList = null;
              NITFMetadataModelStdDataSegment mdmSource = null;
              string aDESSName = null;

              for (var aCurDESIndex = 0; aCurDESIndex < collectionCount && wasSuccessful; aCurDESIndex++)
              {
                if ((wasSuccessful = (mdmSource = collection[aCurDESIndex] as NITFMetadataModelStdDataSegment) != null &&
                    ((NITFMetadataModel)mdmSource).GetMetadataTypeCode() == CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                    (aDESSName = ((NITFMetadataModel)mdmSource).GetMetadataType()) != null &&
                    aDESSName.CompareTo(STR_NITF_HEADER_DATA_EXTENSION_SEGMENT) == 0))
                {
                  #region create stardard DES view model

                  #region create TRE's view model(s)

                  // A segment without TREs leaves aTREViewModels null, and the view model is built
                  // with a null TRE list. A false return from GetAllNITFMetadataModelTREs fails
                  // the segment.
                  if ((wasSuccessful = (mdmSource).GetAllNITFMetadataModelTREs(ref aTREMetadataModelsList)) &&
                      aTREMetadataModelsList != null &&
                      aTREMetadataModelsList.Count > 0 &&
                      (wasSuccessful = (aTREViewModels = new List<TREViewModel>()) != null))
                  {
                    wasSuccessful = ProcessTREMetadataModels(aTREMetadataModelsList, aTREViewModels);
                  }

                  aTREMetadataModelsList = null;

                  #endregion create TRE's view model(s)

                  if (wasSuccessful)
                  {
                    if ((wasSuccessful = (aDESStdDSVM = new NITFStdDataSegmentViewModel(
                      isdModel.GetNITFVersionNumber(),
                      aTREViewModels,
                      /*aOverflowTREs*/null,
                      STR_NITF_HEADER_DATA_EXTENSION_SEGMENT,
                      KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT)) != null &&
                        ProcessStdDataSegmentMetadataModels(mdmSource, aDESStdDSVM)))
                    {
                      // The ID, index and classification are set only after the view model was
                      // filled. The classification key comes from the subclass because it differs
                      // by version.
                      aDESStdDSVM.DataSegmentID = GetDataExtensionSegmentID(aCurDESIndex, isdModel);
                      aDESStdDSVM.SegmentIndex = aCurDESIndex;
                      aDESStdDSVM.SecurityClassification = GetDataSegmentField(aCurDESIndex,
                        isdModel,
                        KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT,
                        GetDESSecurityClassificationFieldKey());

                      m_DESsMetadata.Add(aDESStdDSVM);
                      aDESStdDSVM = null;

                      // On success the TRE view models are released without Cleanup, unlike the
                      // failure path below, which calls Cleanup on each.
                      if (aTREViewModels != null)
                      {
                        for (var i = 0; i < aTREViewModels.Count; i++)
                        {
                          aTREViewModels[i] = null;
                        }
                        aTREViewModels.Clear();
                        aTREViewModels = null;
                      }
                    }
                  }

                  #endregion create stardard DES view model
                }

                // cleanup before continuing
                mdmSource = null;
                aTREMetadataModelsList = null;

                // Reached with a non-null view model only when it was created but could not be
                // filled; it is cleaned here, and the false wasSuccessful then ends the loop.
                if (aDESStdDSVM != null)
                {
                  aDESStdDSVM.Cleanup();
                  aDESStdDSVM = null;
                }
              }

              if (wasSuccessful)
              {
                return true;
              }
            }
          }
        }
        catch (Exception)
        {
        }

        // cleanup
        if (aDESStdDSVM != null)
        {
          aDESStdDSVM.Cleanup();
          aDESStdDSVM = null;
        }

        if (aTREViewModels != null)
        {
          for (var i = 0; i < aTREViewModels.Count; i++)
          {
            if (aTREViewModels[i] != null)
            {
              aTREViewModels[i].Cleanup();
              aTREViewModels[i] = null;
            }
          }

          aTREViewModels.Clear();
          aTREViewModels = null;
        }

        if (m_DESsMetadata != null)
        {
          CleanupDESsMetadata();
        }
      }

      return m_isValid = false;
    }

    /// <summary>
    /// Same pattern as the DES builder, plus overflow TREs and sensor model information for each
    /// image segment. Failures inside the sensor-model block are caught and ignored, so they never
    /// fail the segment. The ID comes from the subclass hook, and the classification is read from
    /// the NITF_IS_FIELD_ISCLAS field.
    /// </summary>
    protected virtual Boolean SetImageSegmentsMetadata()
    {
      var isdModel = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;
      if (m_isValid && (object)isdModel != null)
      {
        // These two lists are reused for every segment and emptied in the finally block below, so
        // each call to GetSensorModelsOfImageSegment starts with empty lists.
        var aSensorModelNames = new List<String>();
        var aSensorModelConfigs = new List<String>();
        List<TREViewModel> aTREViewModels = null;
        List<TREViewModel> aOverflowTREs = null;
        NITFStdDataSegmentViewModel aIMGStdDSVM = null;
        try
        {
          var collection = ((ImageSupportDataModel)isdModel).GetMetadataModels(KEY_CSM_NITF_METADATA_IMAGE_SEGMENT);

          if ((m_ImageSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
          {
            m_ImageSegmentsMetadata.Clear();
            if (collection != null)
            {
              var wasSuccessful = true;
              var collectionCount = collection.Count;
              var aSensorModelCount = 0;

              if (collectionCount == 0) return true;

              List<NITFMetadataModelTRE> aTREMetadataModelsList = null;
              List<SensorModelInfoViewModel> aSmInfoViewModels = null;
              NITFMetadataModelStdDataSegment mdmSource = null;
              string aSegmentName = null;
              string aSensorModelName = null;
              string aSensorModelConfig = null;

              aSensorModelNames.Clear();
              aSensorModelConfigs.Clear();

              for (var aCurIMGIndex = 0; aCurIMGIndex < collectionCount && wasSuccessful; aCurIMGIndex++)
              {
                if ((wasSuccessful = (mdmSource = collection[aCurIMGIndex] as NITFMetadataModelStdDataSegment) != null &&
                    ((NITFMetadataModel)mdmSource).GetMetadataTypeCode() == CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                    (aSegmentName = ((NITFMetadataModel)mdmSource).GetMetadataType()) != null &&
                    aSegmentName.CompareTo(STR_NITF_HEADER_IMAGE_SEGMENT) == 0))
                {
                  #region create stardard IMG segment view model

                  #region create TRE's view model(s)

                  if ((wasSuccessful = (mdmSource).GetAllNITFMetadataModelTREs(ref aTREMetadataModelsList)) &&
                      aTREMetadataModelsList != null &&
                      aTREMetadataModelsList.Count > 0 &&
                      (wasSuccessful = (aTREViewModels = new List<TREViewModel>()) != null))
                  {
                    wasSuccessful = ProcessTREMetadataModels(aTREMetadataModelsList, aTREViewModels);
                  }

                  aTREMetadataModelsList = null;


                  if (wasSuccessful)
                  {
                    // Overflow TREs are processed only after the regular TREs succeeded, and the
                    // same list variable serves again as the ref argument.
                    if ((wasSuccessful = (mdmSource).GetAllNITFMetadataModelOverflowTREs(ref aTREMetadataModelsList)) &&
                        aTREMetadataModelsList != null &&
                        aTREMetadataModelsList.Count > 0 &&
                        (wasSuccessful = (aOverflowTREs = new List<TREViewModel>()) != null))
                    {
                      wasSuccessful = ProcessTREMetadataModels(aTREMetadataModelsList, aOverflowTREs);
                    }
                  }

                  aTREMetadataModelsList = null;

                  #endregion create TRE's view model(s)

                  if (wasSuccessful)
                  {
                    if ((wasSuccessful = (aIMGStdDSVM =
                          new NITFStdDataSegmentViewModel(
                            isdModel.GetNITFVersionNumber(),
                              aTREViewModels,
                              aOverflowTREs,
                              STR_NITF_HEADER_IMAGE_SEGMENT,
                              KEY_CSM_NITF_METADATA_IMAGE_SEGMENT)) != null &&
                        ProcessStdDataSegmentMetadataModels(mdmSource, aIMGStdDSVM)))
                    {
                      #region add sensor model info

                      try
                      {
                        if (m_ISDModel.GetSensorModelsOfImageSegment(
                          aCurIMGIndex,
                          aSensorModelNames,
                          aSensorModelConfigs) &&
                            aSensorModelConfigs != null &&
                            (aSensorModelCount = aSensorModelConfigs.Count) > 0 &&
                            (aSmInfoViewModels = new List<SensorModelInfoViewModel>()) != null)
                        {
                          // Names are used only when there is exactly one per configuration, and
                          // configurations that are null or empty are skipped. For example,
                          // configs ["a", "", "b"] with names ["n1", "n2", "n3"] give entries (n1,
                          // a) and (n3, b). With only two names, both entries get a null name.
                          var hasNamesCorrespondingToConfigs = aSensorModelNames != null &&
                                                               aSensorModelNames.Count == aSensorModelCount;

                          aSmInfoViewModels.Clear();
                          for (var i = 0; i < aSensorModelCount; i++)
                          {
                            aSensorModelName = hasNamesCorrespondingToConfigs ? aSensorModelNames[i] : null;
                            aSensorModelConfig = aSensorModelConfigs[i];
                            if (aSensorModelConfig != null &&
                                aSensorModelConfig.Length > 0)
                            {
                              aSmInfoViewModels.Add(new SensorModelInfoViewModel(
                                (aSensorModelName),
                                (aSensorModelConfig)));
                            }
                          }

                          aIMGStdDSVM.SensorModelInfo = aSmInfoViewModels;
                        }
                      }
                      catch (Exception)
                      {
                      }
                      finally
                      {
                        aSmInfoViewModels = null;
                        aSensorModelNames.Clear();
                        aSensorModelConfigs.Clear();
                      }

                      #endregion add sensor model info

                      aIMGStdDSVM.DataSegmentID = GetImageSegmentID(aCurIMGIndex, isdModel);
                      aIMGStdDSVM.SegmentIndex = aCurIMGIndex;
                      aIMGStdDSVM.SecurityClassification = GetDataSegmentField(
                        aCurIMGIndex,
                        isdModel,
                        KEY_CSM_NITF_METADATA_IMAGE_SEGMENT,
                        NITF_IS_FIELD_ISCLAS);

                      m_ImageSegmentsMetadata.Add(aIMGStdDSVM);
                      aIMGStdDSVM = null;

                      if (aOverflowTREs != null)
                      {
                        for (var i = 0; i < aOverflowTREs.Count; i++)
                        {
                          aOverflowTREs[i] = null;
                        }
                        aOverflowTREs.Clear();
                        aOverflowTREs = null;
                      }

                      if (aTREViewModels != null)
                      {
                        for (var i = 0; i < aTREViewModels.Count; i++)
                        {
                          aTREViewModels[i] = null;
                        }
                        aTREViewModels.Clear();
                        aTREViewModels = null;
                      }
                    }
                  }

                  #endregion create stardard IMG segment view model
                }

                //cleanup before continuing
                mdmSource = null;
                aTREMetadataModelsList = null;
                if (aIMGStdDSVM != null)
                {
                  aIMGStdDSVM.Cleanup();
                  aIMGStdDSVM = null;
                }
              }

              if (wasSuccessful)
                return true;
            }
          }
        }
        catch (Exception)
        {
        }

        // cleanup
        if (aIMGStdDSVM != null)
        {
          aIMGStdDSVM.Cleanup();
          aIMGStdDSVM = null;
        }

        if (aOverflowTREs != null)
        {
          for (var i = 0; i < aOverflowTREs.Count; i++)
          {
            if (aOverflowTREs[i] != null)
            {
              aOverflowTREs[i].Cleanup();
              aOverflowTREs[i] = null;
            }
          }

          aOverflowTREs.Clear();
          aOverflowTREs = null;
        }

        if (aTREViewModels != null)
        {
          for (var i = 0; i < aTREViewModels.Count; i++)
          {
            if (aTREViewModels[i] != null)
            {
              aTREViewModels[i].Cleanup();
              aTREViewModels[i] = null;
            }
          }

          aTREViewModels.Clear();
          aTREViewModels = null;
        }

        if (m_ImageSegmentsMetadata != null)
        {
          CleanupImageSegmentsMetadata();
        }
      }

      return m_isValid = false;
    }

    /// <summary>
    /// Stores the model even when it is null, and sets m_isValid to true only for a non-null model
    /// and a non-empty file name. This must run before SetBasicProperties, which depends on both.
    /// </summary>
    protected override Boolean SetISDModel(ImageSupportDataModel aISDModel)
    {
      return m_isValid = (m_ISDModel = aISDModel) != null &&
                                  m_fqISDFileName != null &&
                                  m_fqISDFileName.Length > 0;
    }

    protected virtual Boolean SetNITFFileHeaderMetadata()
    {
      var isdModel = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;
      if (m_isValid && (object)isdModel != null)
      {
        List<TREViewModel> aTREViewModels = null;
        List<TREViewModel> aOverflowTREs = null;
        try
        {
          var collection = ((ImageSupportDataModel)isdModel).GetMetadataModels(KEY_CSM_NITF_METADATA_NITF_FILE_HEADER);

          var wasSuccessful = false;
          NITFMetadataModelStdDataSegment mdmHeader = null;
          String aStdMetaDataViewerTypeName = null;

          // The header must be the only element of its collection, have the standard data segment
          // type code and carry the file-header type name. Anything else leaves wasSuccessful
          // false and leads to the failure path.
          if (collection != null && collection.Count == 1 &&
              (mdmHeader = collection[0] as NITFMetadataModelStdDataSegment) != null &&
              ((NITFMetadataModel)mdmHeader).GetMetadataTypeCode() == CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
              (aStdMetaDataViewerTypeName = ((NITFMetadataModel)mdmHeader).GetMetadataType()) != null &&
              (wasSuccessful = aStdMetaDataViewerTypeName.CompareTo(STR_NITF_HEADER_NITF_FILE_HEADER) == 0))
          {
            List<NITFMetadataModelTRE> aTREMetadataModelsList = null;

            if ((wasSuccessful = (mdmHeader).GetAllNITFMetadataModelTREs(ref aTREMetadataModelsList)) &&
                aTREMetadataModelsList != null &&
                aTREMetadataModelsList.Count > 0 &&
                (wasSuccessful = (aTREViewModels = new List<TREViewModel>()) != null))
            {
              wasSuccessful = ProcessTREMetadataModels(aTREMetadataModelsList, aTREViewModels);
            }

            aTREMetadataModelsList = null;

            if (wasSuccessful)
            {
              if ((wasSuccessful = (mdmHeader).GetAllNITFMetadataModelOverflowTREs(ref aTREMetadataModelsList)) &&
                  aTREMetadataModelsList != null &&
                  aTREMetadataModelsList.Count > 0 &&
                  (wasSuccessful = (aOverflowTREs = new List<TREViewModel>()) != null))
              {
                wasSuccessful = ProcessTREMetadataModels(aTREMetadataModelsList, aOverflowTREs);
              }
            }

            aTREMetadataModelsList = null;

            // The header view model is assigned to the field before it is filled, so a fill
            // failure leaves it set, and the failure path then cleans it up through
            // CleanupNITFFileHeaderMetadata.
            if (wasSuccessful &&
                (m_NITFFileHeaderMetadata = new NITFStdDataSegmentViewModel(
                  isdModel.GetNITFVersionNumber(),
                  aTREViewModels,
                  aOverflowTREs,
                  STR_NITF_HEADER_NITF_FILE_HEADER,
                  KEY_CSM_NITF_METADATA_NITF_FILE_HEADER)) != null &&
                ProcessStdDataSegmentMetadataModels(mdmHeader, m_NITFFileHeaderMetadata))
            {
              // The index -1 is ignored for the file header, because GetDataSegmentField always
              // reads the header's element 0.
              m_NITFFileHeaderMetadata.SecurityClassification = GetDataSegmentField(-1,
                isdModel,
                KEY_CSM_NITF_METADATA_NITF_FILE_HEADER,
                NITF_FILE_HEADER_FIELD_FSCLAS);

              // cleanup before leaving
              if (aOverflowTREs != null)
              {
                for (var i = 0; i < aOverflowTREs.Count; i++)
                {
                  aOverflowTREs[i] = null;
                }
                aOverflowTREs.Clear();
                aOverflowTREs = null;
              }

              if (aTREViewModels != null)
              {
                for (var i = 0; i < aTREViewModels.Count; i++)
                {
                  aTREViewModels[i] = null;
                }
                aTREViewModels.Clear();
                aTREViewModels = null;
              }


              return true;
            }
          }
        }
        catch (Exception)
        {
        }

        // cleanup
        if (aOverflowTREs != null)
        {
          for (var i = 0; i < aOverflowTREs.Count; i++)
          {
            if (aOverflowTREs[i] != null)
            {
              aOverflowTREs[i].Cleanup();
              aOverflowTREs[i] = null;
            }
          }

          aOverflowTREs.Clear();
          aOverflowTREs = null;
        }

        if (aTREViewModels != null)
        {
          for (var i = 0; i < aTREViewModels.Count; i++)
          {
            if (aTREViewModels[i] != null)
            {
              aTREViewModels[i].Cleanup();
              aTREViewModels[i] = null;
            }
          }

          aTREViewModels.Clear();
          aTREViewModels = null;
        }

        if (m_NITFFileHeaderMetadata != null)
        {
          CleanupNITFFileHeaderMetadata();
        }
      }

      return m_isValid = false;
    }

    /// <summary>
    /// RES segments carry no TRE lists; each gets its ID from GetRESSegmentID and its
    /// classification from NITF21_IS_FIELD_RECLAS. Empty and null collections behave as in the DES
    /// builder.
    /// </summary>
    protected virtual Boolean SetReservedExtensionSegmentsMetadata()
    {
      var isdModel = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;
      if (m_isValid && (object)isdModel != null)
      {
        NITFStdDataSegmentViewModel aRESStdDSVM = null;
        try
        {
          var collection = ((ImageSupportDataModel)isdModel).GetMetadataModels(KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT);

          if ((m_RESsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
          {
            m_RESsMetadata.Clear();
            if (collection != null)
            {
              var wasSuccessful = true;
              var collectionCount = collection.Count;

              if (collectionCount == 0) return true;

              NITFMetadataModelStdDataSegment mdmSource = null;
              string aStdMetadataViewerTypeName = null;

              for (var aCurRESIndex = 0; aCurRESIndex < collectionCount && wasSuccessful; aCurRESIndex++)
              {
                if ((wasSuccessful = (mdmSource = collection[aCurRESIndex] as NITFMetadataModelStdDataSegment) != null &&
                    ((NITFMetadataModel)mdmSource).GetMetadataTypeCode() == CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                    (aStdMetadataViewerTypeName = ((NITFMetadataModel)mdmSource).GetMetadataType()) != null &&
                    aStdMetadataViewerTypeName.CompareTo(STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT) == 0))
                {
                  #region create standard RES viewer

                  if ((wasSuccessful = (aRESStdDSVM = new NITFStdDataSegmentViewModel(
                                            isdModel.GetNITFVersionNumber(),
                                            null,
                                            null,
                                            STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT,
                                            KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT)) != null &&
                      ProcessStdDataSegmentMetadataModels(mdmSource, aRESStdDSVM)))
                  {
                    aRESStdDSVM.DataSegmentID = GetRESSegmentID(aCurRESIndex, isdModel);
                    aRESStdDSVM.SegmentIndex = aCurRESIndex;
                    aRESStdDSVM.SecurityClassification = GetDataSegmentField(aCurRESIndex,
                      isdModel,
                      KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT,
                      NITF21_IS_FIELD_RECLAS);

                    m_RESsMetadata.Add(aRESStdDSVM);
                    aRESStdDSVM = null;
                  }

                  #endregion create standard RES viewer
                }

                // cleanup before continuing
                mdmSource = null;
                if (aRESStdDSVM != null)
                {
                  aRESStdDSVM.Cleanup();
                  aRESStdDSVM = null;
                }
              }

              if (wasSuccessful)
              {
                return true;
              }
            }
          }
        }
        catch (Exception)
        {
        }

        // cleanup
        if (aRESStdDSVM != null)
        {
          aRESStdDSVM.Cleanup();
          aRESStdDSVM = null;
        }

        if (m_RESsMetadata != null)
        {
          CleanupRESsMetadata();
        }
      }

      return m_isValid = false;
    }

    /// <summary>
    /// Reserved segments get only their index; no ID, TREs or classification are set. A failure
    /// cleans up the partial view model and the whole reserved list.
    /// </summary>
    protected virtual Boolean SetReservedSegmentsMetadata()
    {
      var isdModel = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;
      if (m_isValid && (object)isdModel != null)
      {
        NITFStdDataSegmentViewModel aRESStdDSVM = null;
        try
        {
          var collection = ((ImageSupportDataModel)isdModel).GetMetadataModels(KEY_CSM_NITF_METADATA_RESERVED_SEGMENT);

          if ((m_ReservedSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
          {
            m_ReservedSegmentsMetadata.Clear();
            if (collection != null)
            {
              var wasSuccessful = true;
              var collectionCount = collection.Count;

              if (collectionCount == 0) return true;

              NITFMetadataModelStdDataSegment mdmSource = null;
              string aStdMetadataViewerTypeName = null;

              for (var aCurRSVIndex = 0; aCurRSVIndex < collectionCount && wasSuccessful; aCurRSVIndex++)
              {
                if ((wasSuccessful = (mdmSource = collection[aCurRSVIndex] as NITFMetadataModelStdDataSegment) != null &&
                    ((NITFMetadataModel)mdmSource).GetMetadataTypeCode() == CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                    (aStdMetadataViewerTypeName = ((NITFMetadataModel)mdmSource).GetMetadataType()) != null &&
                    aStdMetadataViewerTypeName.CompareTo(STR_NITF_HEADER_RESERVED_SEGMENT) == 0))
                {
                  #region create standard RSV viewer

                  if ((wasSuccessful = (aRESStdDSVM = new NITFStdDataSegmentViewModel(
                                            isdModel.GetNITFVersionNumber(),
                                            null,
                                            null,
                                            STR_NITF_HEADER_RESERVED_SEGMENT,
                                            KEY_CSM_NITF_METADATA_RESERVED_SEGMENT)) != null &&
                      ProcessStdDataSegmentMetadataModels(mdmSource, aRESStdDSVM)))
                  {
                    aRESStdDSVM.SegmentIndex = aCurRSVIndex;
                    m_ReservedSegmentsMetadata.Add(aRESStdDSVM);
                    aRESStdDSVM = null;
                  }

                  #endregion create standard RSV viewer
                }

                // cleanup before continuing
                mdmSource = null;
                if (aRESStdDSVM != null)
                {
                  aRESStdDSVM.Cleanup();
                  aRESStdDSVM = null;
                }
              }

              if (wasSuccessful)
              {
                return true;
              }
            }
          }
        }
        catch (Exception)
        {
        }

        // cleanup
        if (aRESStdDSVM != null)
        {
          aRESStdDSVM.Cleanup();
          aRESStdDSVM = null;
        }

        if (m_ReservedSegmentsMetadata != null)
        {
          CleanupReservedSegmentsMetadata();
        }
      }

      return m_isValid = false;
    }

    /// <summary>
    /// Same flow as the image builder, including overflow TREs, but without sensor model
    /// information. The ID comes from GetTextSegmentID and the classification from
    /// NITF_TS_FIELD_TSCLAS.
    /// </summary>
    protected virtual Boolean SetTextSegmentsMetadata()
    {
      var isdModel = m_ISDModel != null ? m_ISDModel as ISDModelNITF : null;
      if (m_isValid && (object)isdModel != null)
      {
        List<TREViewModel> aTREViewModels = null;
        List<TREViewModel> aOverflowTREs = null;

        NITFStdDataSegmentViewModel aSTDMdataSegmentVM = null;

        try
        {
          var collection = ((ImageSupportDataModel)isdModel).GetMetadataModels(KEY_CSM_NITF_METADATA_TEXT_SEGMENT);

          if ((m_TextSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
          {
            m_TextSegmentsMetadata.Clear();

            if (collection != null)
            {
              var wasSuccessful = true;
              var collectionCount = collection.Count;

              if (collectionCount == 0) return true;

              List<NITFMetadataModelTRE> aTREMetadataModelsList = null;
              NITFMetadataModelStdDataSegment mdmSource = null;
              string mdmSourceType = null;

              for (var aCurTSIndex = 0; aCurTSIndex < collectionCount && wasSuccessful; aCurTSIndex++)
              {
                if ((wasSuccessful = (mdmSource = collection[aCurTSIndex] as NITFMetadataModelStdDataSegment) != null &&
                    ((NITFMetadataModel)mdmSource).GetMetadataTypeCode() == CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                    (mdmSourceType = ((NITFMetadataModel)mdmSource).GetMetadataType()) != null &&
                    mdmSourceType.CompareTo(STR_NITF_HEADER_TEXT_SEGMENT) == 0))
                {
                  #region create standard TS segment viewer

                  #region create TRE's view model(s)

                  if ((wasSuccessful = (mdmSource).GetAllNITFMetadataModelTREs(ref aTREMetadataModelsList)) &&
                      aTREMetadataModelsList != null &&
                      aTREMetadataModelsList.Count > 0 &&
                      (wasSuccessful = (aTREViewModels = new List<TREViewModel>()) != null))
                  {
                    wasSuccessful = ProcessTREMetadataModels(aTREMetadataModelsList, aTREViewModels);
                  }

                  aTREMetadataModelsList = null;


                  if (wasSuccessful)
                  {
                    if ((wasSuccessful = (mdmSource).GetAllNITFMetadataModelOverflowTREs(ref aTREMetadataModelsList)) &&
                        aTREMetadataModelsList != null &&
                        aTREMetadataModelsList.Count > 0 &&
                        (wasSuccessful = (aOverflowTREs = new List<TREViewModel>()) != null))
                    {
                      wasSuccessful = ProcessTREMetadataModels(aTREMetadataModelsList, aOverflowTREs);
                    }
                  }

                  aTREMetadataModelsList = null;

                  #endregion create TRE's view model(s)

                  if (wasSuccessful)
                  {
                    if ((wasSuccessful = (aSTDMdataSegmentVM =
                          new NITFStdDataSegmentViewModel(
                            isdModel.GetNITFVersionNumber(),
                            aTREViewModels,
                            aOverflowTREs,
                            STR_NITF_HEADER_TEXT_SEGMENT,
                            KEY_CSM_NITF_METADATA_TEXT_SEGMENT)) != null &&
                        ProcessStdDataSegmentMetadataModels(mdmSource, aSTDMdataSegmentVM)))
                    {
                      aSTDMdataSegmentVM.DataSegmentID = GetTextSegmentID(aCurTSIndex, isdModel);
                      aSTDMdataSegmentVM.SegmentIndex = aCurTSIndex;
                      aSTDMdataSegmentVM.SecurityClassification = GetDataSegmentField(aCurTSIndex,
                        isdModel,
                        KEY_CSM_NITF_METADATA_TEXT_SEGMENT,
                        NITF_TS_FIELD_TSCLAS);

                      m_TextSegmentsMetadata.Add(aSTDMdataSegmentVM);
                      aSTDMdataSegmentVM = null;

                      if (aOverflowTREs != null)
                      {
                        for (var i = 0; i < aOverflowTREs.Count; i++)
                        {
                          aOverflowTREs[i] = null;
                        }
                        aOverflowTREs.Clear();
                        aOverflowTREs = null;
                      }

                      if (aTREViewModels != null)
                      {
                        for (var i = 0; i < aTREViewModels.Count; i++)
                        {
                          aTREViewModels[i] = null;
                        }
                        aTREViewModels.Clear();
                        aTREViewModels = null;
                      }
                    }
                  }

                  #endregion create standard TS segment viewer
                }

                // cleanup before continuing
                mdmSource = null;
                aTREMetadataModelsList = null;
                if (aSTDMdataSegmentVM != null)
                {
                  aSTDMdataSegmentVM.Cleanup();
                  aSTDMdataSegmentVM = null;
                }
              }

              if (wasSuccessful)
              {
                return true;
              }
            }
          }
        }
        catch (Exception)
        {
        }

        // cleanup
        if (aSTDMdataSegmentVM != null)
        {
          aSTDMdataSegmentVM.Cleanup();
          aSTDMdataSegmentVM = null;
        }

        if (aTREViewModels != null)
        {
          for (var i = 0; i < aTREViewModels.Count; i++)
          {
            if (aTREViewModels[i] != null)
            {
              aTREViewModels[i].Cleanup();
              aTREViewModels[i] = null;
            }
          }

          aTREViewModels.Clear();
          aTREViewModels = null;
        }

        if (aOverflowTREs != null)
        {
          for (var i = 0; i < aOverflowTREs.Count; i++)
          {
            if (aOverflowTREs[i] != null)
            {
              aOverflowTREs[i].Cleanup();
              aOverflowTREs[i] = null;
            }
          }

          aOverflowTREs.Clear();
          aOverflowTREs = null;
        }

        if (m_TextSegmentsMetadata != null)
        {
          CleanupTextSegmentsMetadata();
        }
      }

      return m_isValid = false;
    }
    /// <summary>
    /// Splits the statistics text on '|'; for example "a|b|c" gives three items, and text without
    /// '|' gives a single item.
    /// </summary>
    public String[] QuickView => FileStatistics.Split('|');

    /// <summary>
    /// Exact, case-sensitive comparison of the current process name with a fixed name. A new
    /// Process object is obtained and disposed on every read.
    /// </summary>
    public Boolean IsArcMSP
    {
      get
      {
        using (var process = Process.GetCurrentProcess())
        {
          return process.ProcessName == "ArcMSP";
        }
      }
    }

    /// <summary>
    /// Returns an empty string when no model is set, for example after Cleanup has released it.
    /// </summary>
    public string SecurityClassificationFull =>
      m_ISDModel != null ? m_ISDModel.GetHighestSecurityClassificationMarking() : string.Empty;

    /// <summary>
    /// Keeps only the first character of the full marking, so "ABC" gives "A"; an empty marking
    /// gives an empty string.
    /// </summary>
    public string SecurityClassificationMarker =>
      SecurityClassificationFull != string.Empty ? SecurityClassificationFull.Substring(0, 1) : string.Empty;

    /// <summary>
    /// A new pack URI to a PNG resource in another assembly is created on every read.
    /// </summary>
    public Uri Icon =>
      new Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/FileRasterGridProduct16.png");

    #endregion
    /// <summary>
    /// Called lazily by FileStatistics; it must assign m_FileStatistics, otherwise every read calls
    /// it again.
    /// </summary>
    protected abstract void SetFileStatistics();

    /// <summary>
    /// Runs in the SetBasicProperties chain after the image segments and before the text segments;
    /// returning false stops the chain and leaves m_isValid false.
    /// </summary>
    protected abstract Boolean SetVersionSpecificDataSegmentsMetadata();
  }
}
