/*
 * Holds one TRE as a field collection with its tag, name, type, description, registration group,
 * classification, raw data string and index, and adds IsMatch and IsEdited flags that raise
 * PropertyChanged for bound views. The constructor normalises the text inputs and enforces the tag
 * rules. The properties expose the stored values, and Cleanup clears them once.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
  public sealed class TREViewModel : DataFieldViewModelCollection, IDataFieldViewModel, ITREViewModel, INotifyPropertyChanged
  {
    private bool m_isGenericTRE = false;
    
    private bool m_TREViewModelCleaned = false;
    
    /// <summary>
    /// Starts at 0 and changes only through TreIndex, which ignores negative values.
    /// </summary>
    private int m_treIndex;

    private string m_treCERETag = null;
    private string m_treDescription = ISDViewModelCnst.STR_NO_DESC_AVAIL;
    private string m_treName = ISDViewModelCnst.STR_UPPER_UNKNOWN;
    private string m_treRawDataStream = null;
    private string m_treRawDataStreamDesc = ISDViewModelCnst.STR_NO_DESC_AVAIL;
    private string m_treRegistrationGroup = ISDViewModelCnst.STR_UPPER_UNKNOWN;
    private string m_treSecurityClassification = ISDViewModelCnst.STR_UPPER_UNKNOWN;
    private string m_treType = ISDViewModelCnst.STR_UPPER_UNKNOWN;

    private bool m_isMatch;
    private bool m_isEdited;

    private TREViewModel()
    {
    }

    /// <summary>
    /// Each optional text argument is trimmed and replaces its default only when non-empty, so null
    /// or whitespace keeps the default marker, and the raw data string is stored as given. The tag
    /// is trimmed and must end up non-empty: a generic TRE with no tag gets the unknown marker but
    /// needs a non-null raw data string, while a non-generic TRE with an empty tag throws.
    /// </summary>
    internal TREViewModel(bool aIsGenericTRE,
                          string aCERETag,
                          string aCollectionHeader,
                          string aDataGroupID,
                          string aTREDescription,
                          string aTREName,
                          string aTRERawDataStream,
                          string aTRERawDataStreamDesc,
                          string aTRERegistrationGroup,
                          string aTRESecurityClassification,
                          string aTREType)
      : base(aCollectionHeader, aDataGroupID)
    {
      bool aValid = true;

      this.m_isGenericTRE = aIsGenericTRE;
      
      this.m_treCERETag = (aCERETag == null) ? ("") : 
                                               (aCERETag.Trim());
      
      string aStrValue = (aTREDescription == null) ? ("") : 
                                                     (aTREDescription.Trim());
      if (aStrValue.Length > 0)
      { 
        m_treDescription = aStrValue;
      }

      aStrValue = (aTREName == null) ? ("") : 
                                       (aTREName.Trim());
      if (aStrValue.Length > 0)
      { 
        m_treName = aStrValue;
      }

      aStrValue = (aTRERawDataStreamDesc == null) ? ("") : 
                                                    (aTRERawDataStreamDesc.Trim());
      if (aStrValue.Length > 0)
      { 
        m_treRawDataStreamDesc = aStrValue;
      }

      aStrValue = (aTRERegistrationGroup == null) ? ("") : 
                                                    (aTRERegistrationGroup.Trim());
      if (aStrValue.Length > 0)
      { 
        m_treRegistrationGroup = aStrValue;
      }

      aStrValue = (aTRESecurityClassification == null) ? ("") : 
                                                         (aTRESecurityClassification.Trim());
      if (aStrValue.Length > 0)
      { 
        m_treSecurityClassification = aStrValue;
      }

      aStrValue = (aTREType == null) ? ("") : 
                                       (aTREType.Trim());
      if (aStrValue.Length > 0)
      { 
        m_treType = aStrValue;
      }

      this.m_treRawDataStream = aTRERawDataStream;

      if (aIsGenericTRE == true)
      { 
        if (m_treCERETag.Length == 0)
        { 
          m_treCERETag = ISDViewModelCnst.STR_UPPER_UNKNOWN;
        }
        aValid = ((m_treRawDataStream != null));  // at least NITF file header segment may have writtenTREs element with no char data, so do not check for Length > 0 here
      }
    
      if ((aValid == true) && (m_treCERETag.Length > 0))
      {
        return;
      }

      throw new ArgumentException("ERROR: Invalid/null input CETAG/RETAG.");
    }


    #region DataFieldViewModelCollection Members
    
    /// <summary>
    /// Reads like "index: 2 | type: &lt;type&gt; | length: 48 | number of fields: 5 | security
    /// classification: &lt;level&gt;" for a 48-character raw data string, with "?" as the length
    /// when there is none. The description follows after a blank line; since it defaults to a
    /// placeholder, that part appears unless Cleanup has set it to null.
    /// </summary>
    public string BasicTooltip
    {
      get
      {
        string myBasicTooltip = "index: ";

        myBasicTooltip += this.m_treIndex.ToString();
        
        myBasicTooltip += " | type: ";
        myBasicTooltip += this.m_treType;
        
        myBasicTooltip += " | length: ";
        myBasicTooltip += (m_treRawDataStream != null) ? (m_treRawDataStream.Length.ToString())
                                                       : ("?");
        
        myBasicTooltip += " | number of fields: ";
        myBasicTooltip += this.m_dataFieldVMCollection.Count.ToString();

        myBasicTooltip += " | security classification: ";
        myBasicTooltip += this.m_treSecurityClassification;

        if ((m_treDescription != null) && 
            (m_treDescription.Length > 0))
        {
          myBasicTooltip += "\n\n";
          myBasicTooltip += m_treDescription;
        }

        return myBasicTooltip; 
      }
      private set 
      { }
    }

    public string DataFieldName
    {
      get 
      {
        return this.Name;
      }
      private set 
      { }
    }

    /// <summary>
    /// Always null in this class.
    /// </summary>
    public List<IDataFieldViewModel> DataFieldViewModelSubdataset
    {
      get 
      {
        return null;
      }
      private set 
      { }
    }

    public bool GenericTRE
    {
      get 
      {
        return this.m_isGenericTRE; 
      }
      private set 
      { }
    }
    
    public string Name
    {
      get 
      {
        return this.CollectionHeader;
      }
      private set 
      { }
    }

    public string TreCERETAG
    {
      get 
      {
        return this.m_treCERETag;
      }
      private set 
      { }
    }

    public string TreDescription
    {
      get 
      {
        return this.m_treDescription;
      }
      private set 
      { }
    }

    public int TreIndex
    {
      get 
      {
        return this.m_treIndex; 
      }
      set 
      {
        // Negative values are ignored and the previous index is kept.
        m_treIndex = (value >= 0) ? (value) : (m_treIndex);
      }
    }

    public string TreName
    {
      get 
      {
        return this.m_treName;
      }
      private set 
      { }
    }

    public string TreRawDataStream
    {
      get 
      {
        return this.m_treRawDataStream;
      }
      private set 
      { }
    }

    public string TreRawDataStreamDescription
    {
      get 
      {
        return this.m_treRawDataStreamDesc;
      }
      private set 
      { }
    }

    public string TreRegistrationGroup
    {
      get 
      {
        return this.m_treRegistrationGroup;
      }
      private set 
      { }
    }

    public string TreSecurityClassification
    {
      get 
      {
        return this.m_treSecurityClassification;
      }
      private set 
      { }
    }

    #endregion

    /// <summary>
    /// Runs only once; after the base cleanup it sets every text field to null, so the Tre* getters
    /// return null from then on.
    /// </summary>
    public override void Cleanup()
    {
      if (m_TREViewModelCleaned == false)
      { 
        base.Cleanup();

        m_treCERETag = null;
        
        m_treDescription = null;

        m_treName = null;

        m_treRawDataStream = null;

        m_treRawDataStreamDesc = null;

        m_treRegistrationGroup = null;

        m_treSecurityClassification = null;

        m_treType = null;

        m_TREViewModelCleaned = true;
      }
    }


    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the calling property's name, so IsMatch and IsEdited raise the
    /// event under their own names; nothing fires when no handler is attached.
    /// </summary>
    public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Raises PropertyChanged on every set, even when the value is unchanged.
    /// </summary>
    public bool IsMatch
    {
      get => m_isMatch;
      set
      {
        m_isMatch = value;
        NotifyPropertyChanged();
      }
    }

    public bool IsEdited
    {
      get => m_isEdited;
      set
      {
        m_isEdited = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// One-element array holding the description, which is null after Cleanup.
    /// </summary>
    public string[] QuickView => new[] { TreDescription };

    public bool IsEditable { get; }
  }
}
