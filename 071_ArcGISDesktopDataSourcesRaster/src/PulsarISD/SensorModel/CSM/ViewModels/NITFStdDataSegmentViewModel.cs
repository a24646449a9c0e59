/*
 * Wraps one NITF or NSIF standard data segment as a view model on top of
 * DataFieldViewModelCollection, and keeps its TRE view models in two lists: one for the segment's
 * own TREs and one for overflow TREs. The constructor checks the header string, fills both TRE
 * lists and checks the version, and throws if any step fails. On each read, the getters build new
 * display lists: two or more TREs are wrapped in a TREViewModelCollection, and a single TRE is
 * handed over directly. DisplayHeader, DefaultToolTip, Icon and QuickView build display text from
 * the header, index, ID, classification and sensor model info. Cleanup releases the TREs once and
 * sets a flag that the TRE getters check before reading the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using System.Windows;
using System.Resources;

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;



namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
  public sealed class NITFStdDataSegmentViewModel : DataFieldViewModelCollection, INITFStdDataSegmentViewModel
  {
    public const string DataType = "NITFStdDataSegmentViewModel";

    /// <summary>
    /// Set only by Cleanup; once true, the TRE getters stop reading the TRE lists, whose slots
    /// Cleanup has set to null.
    /// </summary>
    private bool m_NITFStdDataSegmentViewModelCleaned = false;

    /// <summary>
    /// Null until SensorModelInfo accepts a non-empty list of non-null entries for an image
    /// segment; DefaultToolTip treats null as zero sensor models.
    /// </summary>
    private List<SensorModelInfoViewModel> m_sensorModelInfoViewModels = null;
    /// <summary>
    /// Both TRE lists stay null when the constructor gets a null or empty list, and every stored
    /// entry has been checked to have DataGroupID equal to ISDViewModelCnst.KEY_TRE.
    /// </summary>
    private List<TREViewModel> m_DataSegmentOverFlowTREs = null;
    private List<TREViewModel> m_DataSegmentTREs = null;

    /// <summary>
    /// Trimmed, non-empty segment ID used by DisplayHeader; null until DataSegmentID is given a
    /// non-blank value.
    /// </summary>
    private string m_dataSegmentID = null;

    /// <summary>
    /// After a successful construction this holds one of the three accepted version numbers, which
    /// DisplayHeader uses to pick field names.
    /// </summary>
    private int m_NITFVersion = -1;

    /// <summary>
    /// -1 means no index has been assigned; DisplayHeader then shows the bare header with neither
    /// index nor ID.
    /// </summary>
    private int m_segmentIndex = -1;

    private string m_segmentSecurityClassification = ISDViewModelCnst.STR_UPPER_UNKNOWN;

    private NITFStdDataSegmentViewModel()
    {
    }


    /// <summary>
    /// Accepts the header only if it equals one of the nine segment header constants, then stores
    /// the data segment TREs and the overflow TREs, then requires NITF 2.0, NITF 2.1 or NSIF 1.0;
    /// any failure throws ArgumentException. Null or empty TRE lists are accepted and leave the
    /// matching field null.
    /// </summary>
    internal NITFStdDataSegmentViewModel(int aNITFVersionNumber, 
                                         List<TREViewModel> aDSTreDataVMCollections,
                                         List<TREViewModel> aOverflowTreDataVMCollections,
                                         string aCollectionHeader,
                                         string aDataGroupID)
      : base(aCollectionHeader, aDataGroupID)
    {
      // The && operands short-circuit left to right, so the TRE helpers run only after the header
      // has matched, and the overflow list is set only once the data segment list has been
      // accepted.
      if ((m_collectionHeader != null)                                                                                       &&
          (   (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_DATA_EXTENSION_SEGMENT)    == 0) ||
              (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT)           == 0) ||
              (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT)             == 0) ||
              (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT)             == 0) ||
              (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_NITF_FILE_HEADER)          == 0) ||
              (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT)== 0) ||
              (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_SEGMENT)          == 0) ||
              (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT)            == 0) ||
              (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TEXT_SEGMENT)              == 0) ) &&
           (SetDataSegmentTREMetadataViewModel(aDSTreDataVMCollections) == true) &&
           (SetOverflowTREMetadataViewModel(aOverflowTreDataVMCollections) == true) )
      {
        // The version is stored by the assignment inside the first comparison, so the other two
        // comparisons test the stored field.
        if (((m_NITFVersion = aNITFVersionNumber) == ISDViewModelCnst.NITF_VERSION_NUMBER_20) ||
            (m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_21) ||
            (m_NITFVersion == ISDViewModelCnst.NSIF_VERSION_NUMBER_10)) 
        {
          return;
        }
      }

      // Reached on a null or unknown header, a TRE entry that is null or not tagged as a TRE, or
      // an unsupported version; TRE lists may already be stored, but the object is never handed
      // out.
      throw new ArgumentException("ERROR: Invalid/unsupported NITF standard data segment header string and/or input TRE View-Model objects.");
    }


    internal string DataSegmentID
    {
      get 
      { 
        return m_dataSegmentID; 
      }
      set 
      {
        // Null, empty or whitespace-only values are ignored, so an ID can be replaced but never
        // cleared; for example, "  A1 " is stored as "A1".
        string aValue = (value == null) ? ("") : (value.Trim());
        if (aValue.Length > 0)
        {
          m_dataSegmentID = aValue;
        }
      }
    }


    #region INITFStdDataSegmentViewModel Members
    
    /// <summary>
    /// Built new on each read from the data segment TREs only: two or more are wrapped in one
    /// TREViewModelCollection under the NITF TRE group, one is returned as it is, and none (or any
    /// read after Cleanup) gives an empty list; a lone null entry or an exception gives null.
    /// </summary>
    public List<ITREViewModel> DataSegmentTREDataFieldViewModels
    {
      get 
      {
        try
        {
          bool aValid = true;

          List<ITREViewModel> aTreDataFieldVMCollections = new List<ITREViewModel>();

          TREViewModelCollection aDataSegmentTREs = null;

          if ((m_NITFStdDataSegmentViewModelCleaned == false) && 
              (aTreDataFieldVMCollections != null) &&
              (m_DataSegmentTREs != null) &&
              (m_DataSegmentTREs.Count > 0))
          {
            if (m_DataSegmentTREs.Count > 1)
            {
              if ((aDataSegmentTREs = new TREViewModelCollection(m_DataSegmentTREs, ISDViewModelCnst.STR_NITF_TRE_GROUP)) != null)
              {
                aTreDataFieldVMCollections.Add(aDataSegmentTREs);
              }
              else
              {
                aValid = false;
              }

              aDataSegmentTREs = null;
            }
            else
            {
              // With exactly one entry, a null slot makes the whole result null rather than an
              // empty list.
              if ((aValid = ((m_DataSegmentTREs[0] != null) ? (true)
                                                            : (false))) == true)
              {
                aTreDataFieldVMCollections.Add(m_DataSegmentTREs[0]);
              }
            }
          }

          if (aValid == true)
          {
            return aTreDataFieldVMCollections;
          }
        }
        catch (Exception)
        {
        }

        return null;
      }
      private set
      { }
    }

    /// <summary>
    /// Starts with "security classification: " plus the level and " | number of fields: " plus the
    /// count; image segments add a sensor model section that lists each named model, with its
    /// plugin DLL when that name is set, or a NONE line when no sensor model info is stored.
    /// </summary>
    public string DefaultToolTip
    {
      get 
      {
        string aTooltip = "security classification: ";

        aTooltip += this.SecurityClassification;
        aTooltip += " | number of fields: ";
        aTooltip += this.NumberOfFields.ToString();

        // m_collectionHeader cannot be null here, because the constructor throws for a null
        // header.
        if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == 0)
        {
          int aSMInfoCount = (m_sensorModelInfoViewModels != null) ? (m_sensorModelInfoViewModels.Count) : (0);

          if (aSMInfoCount > 0)
          {
            aTooltip += "\n\nAvailable Community Sensor Model(s):";

            SensorModelInfoViewModel aSmInfoVM = null;

            string aContainerDLLName = null;
            string aSensorModelName = null;

            for (int i = 0; (i < aSMInfoCount); i++)
            {
              if ((aSmInfoVM = m_sensorModelInfoViewModels[i]) != null)
              {
                // Entries with a null or empty model name are skipped together with their DLL
                // name, so the section title can end up followed by no entries.
                if ((((aSensorModelName = aSmInfoVM.SensorModelName) != null) && 
                     (aSensorModelName.Length > 0))) 
                {
                  aTooltip += "\n- sensor model: ";
                  aTooltip += aSensorModelName;

                  if ((((aContainerDLLName = aSmInfoVM.ContainerDLLName) != null) && 
                       (aContainerDLLName.Length > 0))) 
                  {
                    aTooltip += " | plugin dll: ";
                    aTooltip += aContainerDLLName;
                  }
                }
              }
            }
          }
          else
          {
            aTooltip += "\n\nAvailable Sensor Model(s): NONE";
          }
        }

        return aTooltip; 
      }
      private set
      { }
    }
    
    /// <summary>
    /// Appends " &lt;index&gt;" for each segment kind except the file header, then, when an ID is
    /// set, "  (&lt;field name&gt;: &lt;ID&gt;)". The field name constant depends on the segment
    /// kind and, for data extension and image segments, on the version. For example, an image
    /// segment with index 3 and ID X under NITF 2.1 gives the header + " 3" + "  (" +
    /// NITF21_IS_FIELD_IID1 + ": X)".
    /// </summary>
    public string DisplayHeader
    {
      get
      {
        string myReturnHeaderStr = this.CollectionHeader;
        
        // With the default index of -1 nothing is appended, even when an ID is set.
        if (m_segmentIndex >= 0)
        {
          if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_DATA_EXTENSION_SEGMENT) == 0)
          {
            myReturnHeaderStr += (" " + this.SegmentIndex.ToString());

            if (m_dataSegmentID != null)
            {
              if (m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_20)
              {
                myReturnHeaderStr += 
                ("  (" + ISDViewModelCnst.NITF20_DES_FIELD_DESTAG + ": " + this.DataSegmentID + ")");
              }
              else if ((m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_21) || 
                       (m_NITFVersion == ISDViewModelCnst.NSIF_VERSION_NUMBER_10))
              {
                myReturnHeaderStr += 
                ("  (" + ISDViewModelCnst.NITF21_DES_FIELD_DESID + ": " + this.DataSegmentID + ")");
              }
            }
          }
          else if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT) == 0)
          {
            myReturnHeaderStr += (" " + this.SegmentIndex.ToString());

            if (m_dataSegmentID != null)
            {
              myReturnHeaderStr += 
              ("  (" + ISDViewModelCnst.NITF21_GS_FIELD_SID + ": " + this.DataSegmentID + ")");
            }
          }
          else if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == 0)
          {
            myReturnHeaderStr += (" " + this.SegmentIndex.ToString());

            if (m_dataSegmentID != null)
            {
              if (m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_20)
              {
                myReturnHeaderStr += 
                ("  (" + ISDViewModelCnst.NITF20_IS_FIELD_IID + ": " + this.DataSegmentID + ")");
              }
              else if ((m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_21) || 
                       (m_NITFVersion == ISDViewModelCnst.NSIF_VERSION_NUMBER_10))
              {
                myReturnHeaderStr += 
                ("  (" + ISDViewModelCnst.NITF21_IS_FIELD_IID1 + ": " + this.DataSegmentID + ")");
              }
            }
          }
          else if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT) == 0)
          {
            myReturnHeaderStr += (" " + this.SegmentIndex.ToString());

            if (m_dataSegmentID != null)
            {
              myReturnHeaderStr += 
              ("  (" + ISDViewModelCnst.NITF20_LS_FIELD_LID + ": " + this.DataSegmentID + ")");
            }
          }
          else if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT) == 0)
          {
            // Reserved and reserved extension segments show only their index; their ID is never
            // displayed.
            myReturnHeaderStr += (" " + this.SegmentIndex.ToString());
          }
          else if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_SEGMENT) == 0)
          {
            myReturnHeaderStr += (" " + this.SegmentIndex.ToString());
          }
          else if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT) == 0)
          {
            myReturnHeaderStr += (" " + this.SegmentIndex.ToString());

            if (m_dataSegmentID != null)
            {
              myReturnHeaderStr += 
              ("  (" + ISDViewModelCnst.NITF20_SS_FIELD_SID + ": " + this.DataSegmentID + ")");
            }
          }
          else if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TEXT_SEGMENT) == 0)
          {
            myReturnHeaderStr += (" " + this.SegmentIndex.ToString());

            if (m_dataSegmentID != null)
            {
              myReturnHeaderStr += 
              ("  (" + ISDViewModelCnst.NITF_TS_FIELD_TEXTID + ": " + this.DataSegmentID + ")");
            }
          }
        }

        // A file header matches no branch, so it always comes back as CollectionHeader unchanged.
        return myReturnHeaderStr; 
      }
      private set 
      { }
    }

    /// <summary>
    /// Same value as CollectionHeader; NITFStdDataSegmentViewModelCollection uses it as the
    /// fallback group name.
    /// </summary>
    public string Name
    {
      get 
      {
        return this.CollectionHeader;
      }
      private set 
      { }
    }

    /// <summary>
    /// All-or-nothing copy of the base field list. If any entry is not a NITFDataFieldViewModel, or
    /// is null (the as-cast then also yields null), the result is null. When the base collection is
    /// cleaned or has no list, the result is an empty list.
    /// </summary>
    public List<NITFDataFieldViewModel> NITFDataFieldViewModels
    {
      get 
      {
        bool aValidNITFDataFieldVMs = true;

        List<NITFDataFieldViewModel> aNITFDataFieldVMs = new List<NITFDataFieldViewModel>();

        if ((m_DataFieldViewModelCollectionCleaned == false) && 
            (m_dataFieldVMCollection != null))
        {
          NITFDataFieldViewModel aNITFDataField = null;

          for (int i = 0; ((i < m_dataFieldVMCollection.Count) && (aValidNITFDataFieldVMs == true)); i++)
          {
            if ((aValidNITFDataFieldVMs = ((aNITFDataField = (m_dataFieldVMCollection[i] as NITFDataFieldViewModel)) != null) ? (true)
                                                                                                                             : (false)) == true)
            {
              aNITFDataFieldVMs.Add(aNITFDataField);
            }
          }
        }

        if (aValidNITFDataFieldVMs == false)
        {
          return null;
        }
        else
        {
          return aNITFDataFieldVMs;
        }
      }
      private set 
      { }
    }

    /// <summary>
    /// Lists the base data fields followed by the data segment TREs (not the overflow TREs), with
    /// two or more TREs wrapped in one TREViewModelCollection. A null field, a lone null TRE or an
    /// exception gives null. This getter is gated by the base collection's cleaned flag rather than
    /// by this class's flag.
    /// </summary>
    public List<IDataFieldViewModel> NITFStdDataSegmentFieldViewModels
    {
      get 
      {
        bool aValid = true;

        List<IDataFieldViewModel> aNITFStdDataSegmentFieldVMs = new List<IDataFieldViewModel>();

        try
        {
          if ((m_DataFieldViewModelCollectionCleaned == false) && 
              (m_dataFieldVMCollection != null) && 
              (aNITFStdDataSegmentFieldVMs != null))
          {
            IDataFieldViewModel aDataField = null;

            for (int i = 0; ((i < m_dataFieldVMCollection.Count) && (aValid == true)); i++)
            {
              DataFieldViewModel aFieldVM = m_dataFieldVMCollection[i];
              aDataField = aFieldVM;
              // aValid is carried from one pass to the next, so the first null field ends the loop
              // and no TREs are added.
              if ((aValid = ((aFieldVM != null) ? (aValid) 
                                                : (false))) == true)
              {
                aNITFStdDataSegmentFieldVMs.Add(aDataField);
              }
            }

            if ((aValid == true) && 
                (m_DataSegmentTREs != null) &&
                (m_DataSegmentTREs.Count > 0))
            {
              if (m_DataSegmentTREs.Count > 1)
              {
                TREViewModelCollection aTREVMCollection 
                = new TREViewModelCollection(m_DataSegmentTREs, ISDViewModelCnst.STR_NITF_TRE_GROUP);

                aNITFStdDataSegmentFieldVMs.Add(aTREVMCollection);
              }
              else
              {
                if ((aValid = ((m_DataSegmentTREs[0] != null) ? (true)
                                                              : (false))) == true)
                {
                  aNITFStdDataSegmentFieldVMs.Add(m_DataSegmentTREs[0]);
                }
              }
            }
          }
        }
        catch (Exception)
        {
          aValid = false;
        }
        
        if (aValid == false)
        {
          return null;
        }
        else
        {
          return aNITFStdDataSegmentFieldVMs;
        }
      }
      private set 
      { }
    }
      
    /// <summary>
    /// Same rules as DataSegmentTREDataFieldViewModels, applied to the overflow list: wrapped for
    /// two or more, returned alone for one, empty for none or after Cleanup, and null for a lone
    /// null entry or an exception.
    /// </summary>
    public List<ITREViewModel> OverflowTREDataFieldViewModels
    {
      get 
      {
        try
        {
          bool aValid = true;

          List<ITREViewModel> aTreDataFieldVMCollections = new List<ITREViewModel>();

          TREViewModelCollection aDataSegmentTREs = null;

          if ((m_NITFStdDataSegmentViewModelCleaned == false) && 
              (aTreDataFieldVMCollections != null) &&
              (m_DataSegmentOverFlowTREs != null) &&
              (m_DataSegmentOverFlowTREs.Count > 0))
          {
            if (m_DataSegmentOverFlowTREs.Count > 1)
            {
              if ((aDataSegmentTREs = new TREViewModelCollection(m_DataSegmentOverFlowTREs, ISDViewModelCnst.STR_NITF_TRE_GROUP)) != null)
              {
                aTreDataFieldVMCollections.Add(aDataSegmentTREs);
              }
              else
              {
                aValid = false;
              }

              aDataSegmentTREs = null;
            }
            else
            {
              if ((aValid = ((m_DataSegmentOverFlowTREs[0] != null) ? (true)
                                                                    : (false))) == true)
              {
                aTreDataFieldVMCollections.Add(m_DataSegmentOverFlowTREs[0]);
              }
            }
          }
          
          if (aValid == true)
          {
            return aTreDataFieldVMCollections;
          }
        }
        catch (Exception)
        {
        }

        return null;
      }
      private set 
      { }
    }

    public string SecurityClassification
    {
      get
      {
        return m_segmentSecurityClassification;
      }
      // Trims the value and keeps it only when it equals one of the five NITF classification
      // constants; anything else, including null or whitespace, leaves the previous level, so the
      // unknown default stays until a recognised level arrives.
      set
      {
        string aSegSecurityClassificationLevel = (value == null) ? ("") : (value.Trim());
        if (aSegSecurityClassificationLevel.Length > 0)
        {
          if ((aSegSecurityClassificationLevel.CompareTo(ISDViewModelCnst.NITF_SC_CONFIDENTIAL) == 0) ||
              (aSegSecurityClassificationLevel.CompareTo(ISDViewModelCnst.NITF_SC_RESTRICTED) == 0) ||
              (aSegSecurityClassificationLevel.CompareTo(ISDViewModelCnst.NITF_SC_SECRET) == 0) ||
              (aSegSecurityClassificationLevel.CompareTo(ISDViewModelCnst.NITF_SC_TOP_SECRET) == 0) ||
              (aSegSecurityClassificationLevel.CompareTo(ISDViewModelCnst.NITF_SC_UNCLASSIFIED) == 0))
          {
            m_segmentSecurityClassification = aSegSecurityClassificationLevel;
          }
        }
      }
    }

    public int SegmentIndex
    {
      get => m_segmentIndex;
      // Negative values are ignored and the current index is kept, so once set, the index cannot
      // go back to -1.
      set => m_segmentIndex = value >= 0 ? value : m_segmentIndex;
    }

    public List<SensorModelInfoViewModel> SensorModelInfo
    {
      get 
      { 
        // Returns the stored list itself, so a caller's changes to it show up in DefaultToolTip.
        return m_sensorModelInfoViewModels; 
      }
      // Used only for image segments and only with a non-empty list; a null or empty list, or any
      // other header, leaves the current list alone. Entries are copied into a new list that
      // replaces the old one at once, and if any entry is null that copy is cleared and the field
      // becomes null, so the earlier list is lost as well.
      set
      {
        int aSensorModelInfoCount = 0;
        if (value != null)
        {
          if ((((aSensorModelInfoCount = value.Count) > 0)) && (m_collectionHeader != null))
          {
            if (m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == 0)
            {
              bool aValid = ((m_sensorModelInfoViewModels = new List<SensorModelInfoViewModel>()) != null) ? (true)
                                                                                                            : (false);

              SensorModelInfoViewModel aSensorModelInfoViewModel = null;

              for (int i = 0; ((i < aSensorModelInfoCount) && (aValid == true)); i++)
              {
                if ((aValid = ((aSensorModelInfoViewModel = value[i]) != null) ? (true)
                                                                               : (false)) == true)
                {
                  m_sensorModelInfoViewModels.Add(aSensorModelInfoViewModel);
                }
              }

              if ((aValid == false) && (m_sensorModelInfoViewModels != null))
              {
                m_sensorModelInfoViewModels.Clear();
                m_sensorModelInfoViewModels = null;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Merges the data segment TREs and then the overflow TREs into one list, in that order. The
    /// merged list comes back wrapped in a TREViewModelCollection when it has two or more entries,
    /// as the single TRE when it has one, and as an empty list when it has none. A null entry in
    /// either list, or an exception, gives null. For example, two data segment TREs and one
    /// overflow TRE give one collection of three.
    /// </summary>
    public List<ITREViewModel> TREDataFieldViewModels
    {
      get 
      {
        try
        {
          bool aValid = true;

          List<ITREViewModel> aTreDataFieldVMCollections = new List<ITREViewModel>();
          List<TREViewModel> aTREViewModels = new List<TREViewModel>();

          TREViewModelCollection aDataSegmentTREs = null;

          // After Cleanup this guard leaves aValid false, so this getter returns null rather than
          // the empty list the other TRE getters return.
          if ((aValid = ((m_NITFStdDataSegmentViewModelCleaned == false) && 
                         (aTreDataFieldVMCollections != null) &&
                         (aTREViewModels != null))) == true)
          {
            // make sure initially empty in case of multiple method calls
            aTreDataFieldVMCollections.Clear();
            aTREViewModels.Clear();

            if ((m_DataSegmentTREs != null) && (m_DataSegmentTREs.Count > 0))
            {
              for (int i = 0; ((i < m_DataSegmentTREs.Count) && (aValid == true)); i++)
              {
                if ((aValid = ((m_DataSegmentTREs[i] != null) ? (true)
                                                              : (false))) == true)
                {
                  aTREViewModels.Add(m_DataSegmentTREs[i]);
                }
              }
            }

            if ((aValid == true) &&
                (m_DataSegmentOverFlowTREs != null) &&
                (m_DataSegmentOverFlowTREs.Count > 0))
            {
              for (int i = 0; ((i < m_DataSegmentOverFlowTREs.Count) && (aValid == true)); i++)
              {
                if ((aValid = ((m_DataSegmentOverFlowTREs[i] != null) ? (true)
                                                                      : (false))) == true)
                {
                  aTREViewModels.Add(m_DataSegmentOverFlowTREs[i]);
                }
              }
            }

            if (aValid == true)
            {
              if (aTREViewModels.Count > 1)
              {
                if ((aDataSegmentTREs = new TREViewModelCollection(aTREViewModels, ISDViewModelCnst.STR_NITF_TRE_GROUP)) != null)
                {
                  aTreDataFieldVMCollections.Add(aDataSegmentTREs);
                }
                else
                {
                  aValid = false;
                }

                aDataSegmentTREs = null;
              }
              else if (aTREViewModels.Count == 1)
              {
                aTreDataFieldVMCollections.Add(aTREViewModels[0]);
              }
            }
          }

          if (aValid == true)
          {
            return aTreDataFieldVMCollections;
          }
        }
        catch (Exception)
        {
        }

        return null;
      }
      private set
      { }
    }

    /// <summary>
    /// Returns the base DataGroupID; NITFStdDataSegmentViewModelCollection requires all its members
    /// to share this value after trimming.
    /// </summary>
    public string Type
    {
      get 
      {
        return this.DataGroupID; 
      }
      private set 
      { }
    }

    #endregion

    /// <summary>
    /// Runs only once, because the flag makes later calls do nothing. The base collection is
    /// cleaned first, then each overflow TRE and each data segment TRE is cleaned and its slot set
    /// to null. The lists themselves stay allocated with null slots, which the getters that check
    /// m_NITFStdDataSegmentViewModelCleaned never read.
    /// </summary>
    public override void Cleanup()
    {
      if (m_NITFStdDataSegmentViewModelCleaned == false)
      { 
        base.Cleanup();

        if (m_DataSegmentOverFlowTREs != null)
        {
          for (int i = 0; (i < m_DataSegmentOverFlowTREs.Count); i++)
          {
            if (m_DataSegmentOverFlowTREs[i] != null)
            {
              m_DataSegmentOverFlowTREs[i].Cleanup();
              m_DataSegmentOverFlowTREs[i] = null;
            }
          }
        }

        if (m_DataSegmentTREs != null)
        {
          for (int i = 0; (i < m_DataSegmentTREs.Count); i++)
          {
            if (m_DataSegmentTREs[i] != null)
            {
              m_DataSegmentTREs[i].Cleanup();
              m_DataSegmentTREs[i] = null;
            }
          }
        }

        m_NITFStdDataSegmentViewModelCleaned = true;
      }
    }


    /// <summary>
    /// Copies the given TREs into a new m_DataSegmentTREs, requiring each to be non-null with
    /// DataGroupID equal to ISDViewModelCnst.KEY_TRE. At the first bad entry the loop stops, the
    /// partial list is emptied of references and dropped, and false is returned; for example,
    /// entries [TRE, TRE, null] stop at the third and leave the field null.
    /// </summary>
    private bool SetDataSegmentTREMetadataViewModel(List<TREViewModel> aDSTreDataVMCollections)
    {
      if (m_NITFStdDataSegmentViewModelCleaned == false)
      { 
        if ((aDSTreDataVMCollections != null) && 
            (aDSTreDataVMCollections.Count > 0))
        {
          bool aValid = ((m_DataSegmentTREs = new List<TREViewModel>()) != null) ? (true) 
                                                                                 : (false);
          if (aValid == true)
          {
            string aDataGroupID = null;
            for (int i = 0; ((i < aDSTreDataVMCollections.Count) && (aValid == true)); i++)
            {
              // A null DataGroupID counts as a failure instead of being passed to CompareTo.
              aValid = ((aDSTreDataVMCollections[i] != null) && 
                        ((aDataGroupID = aDSTreDataVMCollections[i].DataGroupID) != null)) ? (ISDViewModelCnst.KEY_TRE.CompareTo(aDataGroupID) == 0)
                                                                                           : (false);
              if (aValid == true)
              {
                m_DataSegmentTREs.Add(aDSTreDataVMCollections[i]);
              }
            }

            if (aValid == true)
            {
              return true;  // TRE metadata for data segment successfully set
            }

            for (int i = 0; (i < m_DataSegmentTREs.Count); i++)
            {
              m_DataSegmentTREs[i] = null;
            }
            m_DataSegmentTREs = null;
          }
          return false;   // failed to complete setting TRE metadata for data segment
        }
      }

      return true;  // TRE metadata for data segment successfully set, now empty
    }

    /// <summary>
    /// Mirrors SetDataSegmentTREMetadataViewModel for m_DataSegmentOverFlowTREs, with the same
    /// rules for null input, empty input and the first failing entry.
    /// </summary>
    private bool SetOverflowTREMetadataViewModel(List<TREViewModel> aOverflowTreDataVMCollections)
    {
      if (m_NITFStdDataSegmentViewModelCleaned == false)
      {
        if ((aOverflowTreDataVMCollections != null) && 
            (aOverflowTreDataVMCollections.Count > 0))
        {
          bool aValid = ((m_DataSegmentOverFlowTREs = new List<TREViewModel>()) != null) ? (true) 
                                                                                         : (false);
          if (aValid == true)
          {
            string aDataGroupID = null;
            for (int i = 0; ((i < aOverflowTreDataVMCollections.Count) && (aValid == true)); i++)
            {
              aValid = ((aOverflowTreDataVMCollections[i] != null) && 
                        ((aDataGroupID = aOverflowTreDataVMCollections[i].DataGroupID) != null)) ? (ISDViewModelCnst.KEY_TRE.CompareTo(aDataGroupID) == 0)
                                                                                                 : (false);
              if (aValid == true)
              {
                m_DataSegmentOverFlowTREs.Add(aOverflowTreDataVMCollections[i]);
              }
            }

            if (aValid == true)
            {
              return true;  // overflow TRE metadata successfully set
            }

            for (int i = 0; (i < m_DataSegmentOverFlowTREs.Count); i++)
            {
              m_DataSegmentOverFlowTREs[i] = null;
            }
            m_DataSegmentOverFlowTREs = null;
          }
          return false;   // failed to complete setting overflow TRE metadata
        }
      }

      return true;  // overflow TRE metadata successfully set, now empty
    }

    /// <summary>
    /// Chooses a pack URI image by testing DisplayHeader for segment phrases in the order written;
    /// the first match wins, and the last image is used when nothing matches. Each test recomputes
    /// DisplayHeader, and the check is a plain substring test on that whole text, index and any ID
    /// included.
    /// </summary>
    public System.Uri Icon => DisplayHeader.Contains("Image Segment") ? new System.Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/ISD_ImageSegs16.png")
        : DisplayHeader.Contains("Graphic Segment") ? new System.Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/ISD_GraphicSegs16.png")
          : DisplayHeader.Contains("Reserved Segment") ? new System.Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/ISD_RSSegs16.png")
            : DisplayHeader.Contains("Text Segment") ? new System.Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/ISD_TextSegs16.png")
              : DisplayHeader.Contains("Data Extension Segment") ? new System.Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/ISD_DESSegs16.png")
                : DisplayHeader.Contains("Reserved Extension Segment") ? new System.Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/ISD_RESSegs16.png")
                  : DisplayHeader.Contains("Header") ? new System.Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/ISD_FileHdr16.png")
                    : DisplayHeader.Contains("Label Segment") ? new System.Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/ISD_LabelSegs16.png")
                                                              : new System.Uri("pack://application:,,,/PulsarCSMIsdViewModel;component/Resources/Images/ISD_Level2Bnd16.png");

    /// <summary>
    /// Takes the first six entries of NITFDataFieldViewModels, each formatted as "FieldName -
    /// FieldValue"; fewer entries give a shorter array.
    /// </summary>
    public string[] QuickView => NITFDataFieldViewModels.Take(6).Select(f => $"{f.FieldName} - {f.FieldValue}").ToArray();
  }
}
