using System;
using System.Collections.Generic;

using PulsarISD.SensorModel.CSM.Model;//For accessing Image Support Data Models.


/// <summary>
/// This is the namespace for the ViewModel layer of the PulsarISD10SensorModelSource application.
/// </summary>
namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
  /// <summary>
  /// This class provides an access object for an Image Support Data Model and its data. 
  /// It should be created for managing and maintaining an image support data model along with its associated data.
  /// </summary>
  public sealed class ISDViewModelInfo : IDisposable
  {
    #region Private Member Variables
    /// <summary>
    /// Set once Cleanup has run; the registration methods refuse to work after that, and Dispose
    /// and the finalizer skip a second cleanup.
    /// </summary>
    private bool m_ISDViewModelInfoCleaned = false;

    /// <summary>
    /// A new GUID per instance, exposed through UniqueIdentifier.
    /// </summary>
    private Guid m_isdInfoUniqueID = System.Guid.NewGuid();//since ISDViewModelInfo 1.8.4

    private ImageSupportDataViewModel m_ISDViewModel = null;

    /// <summary>
    /// IDs of registered sessions; duplicates are never stored and matching is ordinal after
    /// trimming.
    /// </summary>
    private List<string> m_msViewModelUniqueIDs = new List<string>();


    /// <summary>
    /// Session reference count, kept separate from the registered ID list; the two are not
    /// synchronised.
    /// </summary>
    private int m_msCount = 0;//MS associated with the ISD viewmodel

    private string m_fqISDFileName = null;// This is the Fully/Fq-Qualified ISD file name for Image ID identification purposes.
    #endregion Private Member Variables


    #region Private Methods
    private ISDViewModelInfo()//Disable instantiation without input Image Support Data Model or file name.
    {
    }
    #endregion Private Methods


    #region Public Interface Methods
    /// <summary>
    /// Constructs an ISD file information object from an input image support data object aISDViewModel. An ArgumentException 
    /// will be thrown if there is any error from input ImageSupportDataViewModel object aISDViewModel.
    /// </summary>
    /// <param name="aISDViewModel">Type of ImageSupportDataViewModel data object input.</param>
    public ISDViewModelInfo(ImageSupportDataViewModel aISDViewModel)
    {
      // Accepts only a valid view model with a non-empty fully qualified file name; otherwise it
      // throws, so every constructed instance has both.
      if ((m_ISDViewModel = aISDViewModel) != null && m_ISDViewModel.IsValid && (m_fqISDFileName = m_ISDViewModel.FullyQualifiedISDFileName) != null && m_fqISDFileName.Length > 0)
      { ; }
      else
      {
        // Drop any reference taken from the rejected input before this throw; this object never owned it.
        m_ISDViewModel = null;
        m_fqISDFileName = null;
        throw new ArgumentException("ERROR: null/Invalid input ImageSupportDataViewModel object.");
      }
    }//ISDViewModelInfo()


    /// <summary>
    /// The finalizer disposes the wrapped view model only if Dispose was not called.
    /// </summary>
    ~ISDViewModelInfo()//Call RefWrpImageSupportDataModel's Cleanup type of method on Dispose ASAP.
    {
      if (!m_ISDViewModelInfoCleaned)
      {
        Cleanup();
      }
    }//~ISDViewModelInfo()


    #region Properties
    /// <summary>
    /// Gets the fully qualified (including absolute path) name of the Image Support Data file. All ISD implementation layer's DLLs should $try their best to populate 
    /// the fully qualified file name unless (1) no valid file name can be obtained; (2) MSP_Config.$#yp is used for building Image Support Data.
    /// </summary>
    public string FullyQualifiedISDFileName
    {
      get
      {
        return m_fqISDFileName;
      }

      private set
      { ;/*Do nothing since no setter is intended.*/ }
    }//FullyQualifiedISDFileName


    /// <summary>
    /// Gets the primary image file name associated with the ISD. All ISD implementation layer's DLLs should populate 
    /// the file name unless (1) no valid file name can be obtained; (2) MSP_Config.$#yp is used for building Image Support Data.
    /// </summary>
    public string ImageFileName
    {
      get
      {
        if (m_ISDViewModel != null)
        {
          return m_ISDViewModel.ISDFileName;
        }

        return null;
      }

      private set
      { ;/*Do nothing since no setter is intended.*/ }
    }//ImageFileName


    /// <summary>
    /// Checks whether input image segment index aImgSegment is pointing to a cloud coverage image segment. If the input image segment is a cloud coverage 
    /// image segment, the method will return a true value; Otherwise, a false value will be returned.
    /// @note A cloup coverage image segment is a category of an image segment. For geo-mensuration an analysis, such an image segment shouldn't be treated as a regular 
    /// valid spatial image segment.
    /// </summary>
    /// <param name="aImgSegment">A 32-bit signed integer variable. Input image segment index.</param>
    public bool IsCloudCoverImageSegment(int aImgSegment)
    {
      // Negative indexes return false without asking the view model; the upper bound is left to
      // the view model.
      if (aImgSegment >= 0)
      {
        ImageSupportDataViewModel lISDViewModel = m_ISDViewModel;
        if (lISDViewModel != null)
        {
          return lISDViewModel.IsCloudCoverImageSegment(aImgSegment);
        }
      }

      return false;
    }//IsCloudCoverImageSegment


    /// <summary>
    /// Gets the image support data model of this ISDViewModelInfo object.
    /// </summary>
    public ImageSupportDataViewModel ISDViewModel
    {
      get
      {
        return m_ISDViewModel;
      }

      private set
      { ;/*Do nothing since no setter is intended.*/ }
    }//ISDViewModel


    /// <summary>
    /// Gets the number of image segments of the ISD viewmodel.
    /// </summary>
    public int NumberOfImageSegments
    {
      get
      {
        if (m_ISDViewModel != null)
        {
          return m_ISDViewModel.NumberOfImageSegments;
        }

        return 0;
      }

      private set
      { ;/*Do nothing since no setter is intended.*/ }
    }//NumberOfImageSegments

    /// <summary>
    /// Gets the unique ID of this layer ISD information.
    /// </summary>
    public string UniqueIdentifier
    {
      get
      {
        return m_isdInfoUniqueID.ToString();
      }

      private set
      { ;/*Do nothing since no setter is intended.*/ }
    }//UniqueIdentifier
    #endregion Properties


    /// <summary>
    /// Registers an additional ISD client with User's ID within this ISD information object. A ISD client can req. to register only once.
    /// </summary>
    /// <param name="aUniqueID">ISD client unique identifier to register.</param>
    /// <returns>true if ISD client registers successfully or has already registered; otherwise, false.</returns>
    public bool AddMSViewModelUniqueID(string aUniqueID)
    {
      // Throws on a null ID, because Trim is called before any check.
      string lMSUniqueID = aUniqueID.Trim();
      int lMSUniqueIDLength = lMSUniqueID.Length;
      if (!m_ISDViewModelInfoCleaned && lMSUniqueIDLength > 0 && m_msViewModelUniqueIDs != null)
      {
        bool lHasRegistered = false;
        for (int lMSViewModelUniqueIDIndex = 0; lMSViewModelUniqueIDIndex < m_msViewModelUniqueIDs.Count; lMSViewModelUniqueIDIndex++)
        {
          if (lMSUniqueID.CompareTo(m_msViewModelUniqueIDs[lMSViewModelUniqueIDIndex]) == 0)
          {
            lHasRegistered = true;
            break;
          }
        }

        if (!lHasRegistered)
        {
          m_msViewModelUniqueIDs.Add(lMSUniqueID);
        }

        // Returns true for a new ID and also for one that is already registered.
        return true;
      }//IF input unique ID is valid.

      return false;
    }//AddMSViewModelUniqueID


    private void Cleanup()
    {
      if (!m_ISDViewModelInfoCleaned)
      {
        // The view model is disposed first; the list and count are then reset and the flag is set
        // so later calls do nothing.
        CleanupUnmanagedResources();

        m_fqISDFileName = null;

        m_msCount = 0;

        if (m_msViewModelUniqueIDs != null)
        {
          m_msViewModelUniqueIDs.Clear();
          m_msViewModelUniqueIDs = null;
        }

        m_ISDViewModelInfoCleaned = true;
      }
    }//Cleanup()


    private void CleanupUnmanagedResources()
    {
      if (m_ISDViewModel != null)
      {
        m_ISDViewModel.Dispose();
        m_ISDViewModel = null;
      }
    }//CleanupUnmanagedResources()


    /// <summary>
    /// Decreases the MS count by 1. A client must call this count once the ISD object is no longer in use. The method also un-resgiters the client from inside.
    /// @note m_msCount, which is the reference count of the ISD model, is increased by 1 every time a mensuration session is constructed and adopts the ISD model.
    /// </summary>
    public int DecreaseMSCount()
    {
      if (m_ISDViewModel != null)
      {
        // The view model's own count is always decremented, but the local count never drops below
        // zero.
        m_ISDViewModel.DecreaseMSCount();

        if (m_msCount > 0)
        {
          m_msCount--;
        }

        return m_msCount;
      }//If ISD viewmodel is valid

      // -1 means there is no view model, for example after Dispose.
      return -1;//Failure
    }//DecreaseMSCount


    /// <summary>
    /// Implements the Dispose() method for the IDisposable interface.
    /// </summary>
    public void Dispose()
    {
      if (!m_ISDViewModelInfoCleaned)
      {
        Cleanup();
      }

      // Called on every Dispose so the finalizer never runs once the object has been disposed.
      GC.SuppressFinalize(this);
    }//Dispose()


    /// <summary>
    /// This method creates a list of unique IDs of all mensuration session (MS) objects referencing this ISD viewmodel object.
    /// </summary>
    /// <returns>A list of registered ISD clients' unique IDs.</returns>
    public List<string> GetAllMSViewModelClientUniqueIDs()
    {
      // Returns a copy, so callers cannot change the registered list; after cleanup the copy is
      // empty.
      List<string> rMSViewModelUUIDList = new List<string>();

      if (!m_ISDViewModelInfoCleaned && m_msViewModelUniqueIDs != null)
      {
        for (int lMSViewModelUUIDIndex = 0; lMSViewModelUUIDIndex < m_msViewModelUniqueIDs.Count; lMSViewModelUUIDIndex++)
        {
          rMSViewModelUUIDList.Add(m_msViewModelUniqueIDs[lMSViewModelUUIDIndex]);
        }
      }

      return rMSViewModelUUIDList;
    }//GetAllMSViewModelClientUniqueIDs


    /// <summary>
    /// Gets the sensor model list for a valid image segment index aImageSegmentIdx. The memory management of the returned list object is the responsibility of 
    /// the caller of this static method.
    /// </summary>
    /// <param name="aImageSegmentIdx">Segment index of an image in the ISD file.</param>
    /// <returns>Sensor model list.</returns>
    public List<string> GetAvailableSensorModels(int aImageSegmentIdx)
    {
      int lNumberOfImageSegments = (m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0;
      if (aImageSegmentIdx >= 0 && aImageSegmentIdx < lNumberOfImageSegments)
      {
        List<string> lPluginDLLNames = new List<string>();
        List<string> lAvailSensorModels = new List<string>();
        // Both lists are filled, but only the sensor model names are returned; null means a bad
        // index or a failed lookup.
        if (m_ISDViewModel.GetSensorModelsOfImageSegment(aImageSegmentIdx, lPluginDLLNames, lAvailSensorModels))
        {
          return lAvailSensorModels;
        }
      }
      
      return null;
    }//GetAvailableSensorModels


    /// <summary>
    /// Gets the image identifier of a valid input image segment aImageSegmentIdx.
    /// </summary>
    /// <param name="aImageSegmentIdx">32-bit Signed integer type. Input image segment index.</param>
    /// <seealso cref="ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels.ISDViewModelInfo.GetImageSegmentIndex(string)"/>
    public string GetImageIdentifier(int aImageSegmentIdx)
    {
      int lNumberOfImageSegments = (m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0;
      if (aImageSegmentIdx >= 0 && aImageSegmentIdx < lNumberOfImageSegments)
      {
        return m_ISDViewModel.GetImageIdentifier(aImageSegmentIdx);
      }

      return null;
    }//GetImageIdentifier


    /// <summary>
    /// This method takes an input image identifier aImageSegmentIdentifier and returns the image segment index of the ISD for the specified image segment.
    /// </summary>
    /// <param name="aImageSegmentIdentifier">Input image segment identifier.</param>
    /// <seealso cref="ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels.ISDViewModelInfo.GetImageIdentifier(int)"/>
    public int GetImageSegmentIndex(string aImageSegmentIdentifier)
    {
      int lNumberOfImageSegments = (m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0;

      string lId = (aImageSegmentIdentifier != null) ? aImageSegmentIdentifier.Trim() : "";
      if (lId.Length > 0 && lNumberOfImageSegments > 0)
      {
        string lImageSegmentIdentifier = null;

        string lOf = " of ";

        try
        {
          // Fast path: parses the segment number between the segment marker and " of " inside the
          // identifier, then confirms it by prefix-matching that segment's own identifier.
          int lBegin = lId.IndexOf(ISDViewModelCnst.STR_SEGMENT);
          int lEnd = lId.IndexOf(lOf);
          // The marker must come after position 0, so identifiers that begin with the marker skip
          // the fast path.
          if (lBegin > 0 && lEnd > lBegin)
          {
            lBegin += ISDViewModelCnst.STR_SEGMENT.Length;

            // lEnd becomes the length of the numeric text. For example, with the marker ending at
            // 10 and " of " at 12, the length is 2.
            lEnd -= lBegin;

            if (lEnd > 0)
            {
              // A non-numeric substring throws here and is caught below, which falls back to the
              // linear scan.
              int lSegmentIndex = Int32.Parse(lId.Substring(lBegin, lEnd));

              if (lSegmentIndex >= 0 && lSegmentIndex < lNumberOfImageSegments)
              {
                lImageSegmentIdentifier = m_ISDViewModel.GetImageIdentifier(lSegmentIndex);
                if (lImageSegmentIdentifier != null)
                {
                  lImageSegmentIdentifier = lImageSegmentIdentifier.Trim();
                  if (lImageSegmentIdentifier.Length > 0 && lId.Length > lImageSegmentIdentifier.Length)
                  {
                    if (lId.StartsWith(lImageSegmentIdentifier))
                    {
                      return lSegmentIndex;
                    }//IF Matched image segment.
                  }//IF Image segment identifier is not empty.
                }//IF Image segment identifier isn't NULL.
              }//IF Desired Image segment index is valid.
            }//IF End (Length) of numerical image identifier is valid number.
          }//IF Both begin marker and end marker are found.
        }
        catch (Exception)
        { ;/*Do nothing.*/ }

        // The fallback compares the untrimmed input for an exact, same-length ordinal match
        // against every segment, which is linear in the segment count.
        int lImageSegmentIdentifierLength = aImageSegmentIdentifier.Length;
        for (int lSegmentIndex = 0; lSegmentIndex < lNumberOfImageSegments; lSegmentIndex++)
        {
          lImageSegmentIdentifier = m_ISDViewModel.GetImageIdentifier(lSegmentIndex);
          if (lImageSegmentIdentifier != null && lImageSegmentIdentifierLength == lImageSegmentIdentifier.Length && lImageSegmentIdentifier.CompareTo(aImageSegmentIdentifier) == 0)
          {
            return lSegmentIndex;//Find an image segment index such that their identifiers exactly match.
          }//IF Matched image segment.
        }//FOR Identify each valid image segment index.
      }//IF Input image segment identifier is valid.

      return -1;//Failure
    }//GetImageSegmentIndex


    /// <summary>
    /// This method takes an input image segment index aImageSegmentIdx and returns information on the specified image segment if an array of image segment indices of the ISD.
    /// </summary>
    /// <param name="aImageSegmentIdx">Input image segment index.</param>
    /// <param name="aAvailSensorModels">Output list of strings of available sensor model unique names. Do NOT use it if the method returns false.</param>
    /// <param name="aPluginDLLNames">Output list of strings of available sensor model plugin DLL names. Do NOT use it if the method returns false.</param>
    /// <param name="aImageFileName">Output primary image file name used in building the Image Support Data of the ISD. Do NOT use it if the method returns false.</param>
    /// <param name="aImageIdentifier">Output image identifier of the ISD. Do NOT use it if the method returns false.</param>
    /// <returns>true if access succeeds and the output is valid; false if certain errors or exceptions occur.</returns>
    public bool GetImageSegmentInformation
      (
        int aImageSegmentIdx,
        out List<string> aAvailSensorModels,
        out List<string> aPluginDLLNames,
        out string aImageFileName,
        out string aImageIdentifier
      )
    {
      int lNumberOfImageSegments = (m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0;
      if (lNumberOfImageSegments > 0 && aImageSegmentIdx >= 0 && aImageSegmentIdx < lNumberOfImageSegments)
      {
        // The list creations in the condition always succeed; the outputs are set to null below if
        // the lookup fails.
        if ((aAvailSensorModels = new List<string>()) != null && ((aPluginDLLNames = new List<string>()) != null)
             && m_ISDViewModel.GetSensorModelsOfImageSegment(aImageSegmentIdx, aPluginDLLNames, aAvailSensorModels))
        {
          aImageFileName = m_ISDViewModel.ISDFileName;
          aImageIdentifier = m_ISDViewModel.GetImageIdentifier(aImageSegmentIdx);
          return true;
        }
      }//IF Input image segment index is valid.


      aAvailSensorModels = null;
      aImageFileName = null;
      aImageIdentifier = null;
      aPluginDLLNames = null;
      return false;
    }//GetImageSegmentInformation @Obsolete in 1.4+


    /// <summary>
    /// This method evaluate the analysis capabilities of a specific sensor model for an image segment in the ISD viewmodel.
    /// @note This version adopts the 'constant reference' on input aSensorModel so that the calling of this method takes additional string memory spaces on the 
    /// stack versus the version that adopts 'constant value'.
    /// </summary>
    /// <param name="aErrorPropagationCapable">Output flag that indicates whether the sensor model can support error propagation model evaluation.</param>
    /// <param name="aMonoscopicMensurationCapable">Output flag that indicates whether the sensor model can support monoscopic mensuration on the image segment in the ISD viewmodel.</param>
    /// <param name="aMultiscopicMensurationCapable">Output flag that indicates whether the sensor model can support multiscopic mensuration on the image segment in the ISD viewmodel.</param>
    /// <param name="aShadowMensurationCapable">Output flag that indicates whether the sensor model can support shadow mensuration on the image segment in the ISD viewmodel.</param>
    /// <param name="aStereoscopicMensurationCapable">Output flag that indicates whether the sensor model can support stereoscopic mensuration on the image segment in the ISD viewmodel.</param>
    /// <param name="aImageSegment">Input image segment index.</param>
    /// <param name="aSensorModel">Input sensor model unique name.</param>
    public bool GetMensurationCapabilities( //@Obsolete as of 1.2.9
                                            ref bool aErrorPropagationCapable,
                                            ref bool aMonoscopicMensurationCapable,
                                            ref bool aMultiscopicMensurationCapable,
                                            ref bool aShadowMensurationCapable,
                                            ref bool aStereoscopicMensurationCapable,
                                            int aImageSegment,
                                            string aSensorModel
                                          )
    {
      if (m_ISDViewModel != null)
      {
        // Index validation is left to the view model; the out flags are set only by that call on
        // this path.
        return m_ISDViewModel.GetMensurationCapabilities(ref aErrorPropagationCapable,
                                                         ref aMonoscopicMensurationCapable,
                                                         ref aMultiscopicMensurationCapable,
                                                         ref aShadowMensurationCapable,
                                                         ref aStereoscopicMensurationCapable,
                                                         aImageSegment,
                                                         aSensorModel);
      }

      // With no view model, every capability flag is cleared so callers do not see stale values.
      aErrorPropagationCapable = false;
      aMonoscopicMensurationCapable = false;
      aMultiscopicMensurationCapable = false;
      aShadowMensurationCapable = false;
      aStereoscopicMensurationCapable = false;
      return false;
    }//GetMensurationCapabilities


    /// <summary>
    /// This method evaluate the analysis capabilities of a specific sensor model for an image segment in the ISD viewmodel.
    /// @note This version adopts the 'constant reference' on input aSensorModel so that the calling of this method takes additional string memory spaces on the 
    /// stack versus the version that adopts 'constant value'.
    /// </summary>
    /// <param name="aErrorPropagationCapable">Output flag that indicates whether the sensor model can support error propagation model evaluation.</param>
    /// <param name="aMonoscopicMensurationCapable">Output flag that indicates whether the sensor model can support monoscopic mensuration on the image segment in the ISD viewmodel.</param>
    /// <param name="aMultiscopicMensurationCapable">Output flag that indicates whether the sensor model can support multiscopic mensuration on the image segment in the ISD viewmodel.</param>
    /// <param name="aShadowMensurationCapable">Output flag that indicates whether the sensor model can support shadow mensuration on the image segment in the ISD viewmodel.</param>
    /// <param name="aStereoscopicMensurationCapable">Output flag that indicates whether the sensor model can support stereoscopic mensuration on the image segment in the ISD viewmodel.</param>
    /// <param name="aImageSegmentID">Input image segment identifier/name.</param>
    /// <param name="aSensorModel">Input sensor model unique name.</param>
    public bool GetMensurationCapabilities(ref bool aErrorPropagationCapable,
                                           ref bool aMonoscopicMensurationCapable,
                                           ref bool aMultiscopicMensurationCapable,
                                           ref bool aShadowMensurationCapable,
                                           ref bool aStereoscopicMensurationCapable,
                                           string aImageSegmentID,
                                           string aSensorModel
                                          )
    {
      if (m_ISDViewModel != null)
      {
        return m_ISDViewModel.GetMensurationCapabilities(ref aErrorPropagationCapable,
                                                         ref aMonoscopicMensurationCapable,
                                                         ref aMultiscopicMensurationCapable,
                                                         ref aShadowMensurationCapable,
                                                         ref aStereoscopicMensurationCapable,
                                                         aImageSegmentID,
                                                         aSensorModel);
      }

      aErrorPropagationCapable = false;
      aMonoscopicMensurationCapable = false;
      aMultiscopicMensurationCapable = false;
      aShadowMensurationCapable = false;
      aStereoscopicMensurationCapable = false;
      return false;
    }//GetMensurationCapabilities


    /// <summary>
    /// Gets the mensuration session (or to-be-mensurated image) count associated with the Image Support Data object of this ISDViewModelInfo object.
    /// </summary>
    public int GetMSCount()
    {
      return m_msCount;
    }//GetMSCount


    /// <summary>
    /// Gets the plugin sensor model DLL names for a valid image segment index aImageSegmentIdx. The memory management of the returned list object is the responsibility of 
    /// the caller of this static method.
    /// </summary>
    /// <param name="aImageSegmentIdx">Segment index of an image in the ISD file.</param>
    /// <returns>Sensor model list.</returns>
    public List<string> GetSensorModelDLLNames(int aImageSegmentIdx)
    {
      int lNumberOfImageSegments = (m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0;
      if (aImageSegmentIdx >= 0 && aImageSegmentIdx < lNumberOfImageSegments)
      {
        List<string> lPluginDLLNames = new List<string>();
        List<string> lAvailSensorModels = new List<string>();
        if (m_ISDViewModel.GetSensorModelsOfImageSegment(aImageSegmentIdx, lPluginDLLNames, lAvailSensorModels))
        {
          return lPluginDLLNames;
        }
      }
      
      return null;
    }//GetSensorModelDLLNames


    /// <summary>
    /// Gets the sensor type of an image segment at a specific image segment index aImageSegmentIdx.
    /// </summary>
    /// <param name="aImageSegmentIdx">32-bit unsigned integer variable. Input index into the image segment array of the ISDViewModel object.</param>
    public string GetSensorType(int aImageSegmentIdx)
    {
      int lNumberOfImageSegments = (m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0;
      // Out-of-range indexes return the unknown-type constant instead of null.
      if (aImageSegmentIdx < 0 || aImageSegmentIdx >= lNumberOfImageSegments || m_ISDViewModel == null)
      {
        return ISDViewModelCnst.STR_UPPER_UNKNOWN;
      }

      return m_ISDViewModel.GetSensorType(aImageSegmentIdx);
    }//GetSensorType


    /// <summary>
    /// Gets the sensor type of an image segment at a specific image segment index aImageSegmentIdx.
    /// </summary>
    /// <param name="aImgSegmentUniqueID">Input image segment UUID (Unique User ID)/name (in String format, not a GUID).</param>
    public string GetSensorType(string aImgSegmentUniqueID)
    {
      //NOT Recommended for a large ISD dataset.
      int lImageSegmentIndex = GetImageSegmentIndex(aImgSegmentUniqueID);
      // Resolving the name goes through GetImageSegmentIndex, which may scan every segment.
      if (lImageSegmentIndex < 0)
      {
        return ISDViewModelCnst.STR_UPPER_UNKNOWN;
      }

      return GetSensorType(lImageSegmentIndex);
    }//GetSensorType


    /// <summary>
    /// Increases the MS count by 1. A client must call this count once a new mensuration session Open() request successds.
    /// @note m_msCount, which is the reference count of the ISD model, is increased by 1 every time a mensuration session is constructed and adopts the ISD model.
    /// </summary>
    public int IncreaseMSCount()
    {
      if (m_ISDViewModel != null)
      {
        m_ISDViewModel.IncreaseMSCount();

        // Unlike DecreaseMSCount, there is no upper bound; each successful session open must be
        // matched by exactly one decrease.
        m_msCount++;

        return m_msCount;
      }//If ISD viewmodel is valid

      return -1;//Failure
    }//IncreaseMSCount


    /// <summary>
    /// Un-registers an ISD client with User's ID within this ISD information object. A ISD client can req. to un-register only once.
    /// </summary>
    /// <param name="aUniqueID">ISD client unique identifier to un-register.</param>
    /// <returns>true if ISD client un-registers successfully or has already unregistered, in which case the client doesn't need any future call; otherwise, false.</returns>
    public bool RemoveMSViewModelUniqueID(string aUniqueID)
    {
      // Throws on a null ID, because Trim is called before any check.
      string lMSUniqueID = aUniqueID.Trim();
      int lMSUniqueIDLength = lMSUniqueID.Length;
      if (!m_ISDViewModelInfoCleaned && lMSUniqueIDLength > 0 && m_msViewModelUniqueIDs != null)
      {
        int lMatchedMSViewModelUniqueIDIndex = -1;
        for (int lMSViewModelUniqueIDIndex = 0; lMSViewModelUniqueIDIndex < m_msViewModelUniqueIDs.Count; lMSViewModelUniqueIDIndex++)
        {
          if (lMSUniqueID.CompareTo(m_msViewModelUniqueIDs[lMSViewModelUniqueIDIndex]) == 0)
          {
            lMatchedMSViewModelUniqueIDIndex = lMSViewModelUniqueIDIndex;
            break;
          }
        }

        if (lMatchedMSViewModelUniqueIDIndex >= 0)
        {
          m_msViewModelUniqueIDs.RemoveAt(lMatchedMSViewModelUniqueIDIndex);
        }

        // Returns true whether or not the ID was found, so removing an ID twice is harmless.
        return true;
      }//IF input unique ID is valid.

      return false;
    }//RemoveMSViewModelUniqueID
    #endregion Public Interface Methods
  }//public sealed class ISDViewModelInfo : IDisposable
}//namespace PulsarISD.SensorModel.CSM.ViewModels
