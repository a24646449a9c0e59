using System;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    /// <summary>
    /// This class provides all data/information pertaining to sensor model metadata fields within the
    /// specified collection.
    /// </summary>
    public class DataFieldViewModelCollection
    {
        // dataGroupID identifies the group or NITF/NSIF Image Support Data Extension file (ISDE) this collection
        // came from. The default values are listed below.
        //   "A" = ISDE A
        //   "B" = ISDE B
        //   "C" = ISDE C
        //   "D" = ISDE D

        // Name used to identify the type of data this collection represents.
        protected string m_collectionHeader = null;
        // Dictionary of binary data fields within this collection.
        protected Dictionary<string, string> m_binaryDataFields = new Dictionary<string, string>();
        // List of data fields within this collection. 
        protected List<DataFieldViewModel> m_dataFieldVMCollection = new List<DataFieldViewModel>();
        // Data Group ID
        protected string m_dataGroupID = null;
        // DataFieldViewModel cleanup indicator.
        protected bool m_DataFieldViewModelCollectionCleaned = false;

        #region DataFieldViewModelCollection Constructor Implementations
        /// <summary>
        /// Default DataFieldViewModelCollection constructor implementation. This constructor is inaccessible to
        /// all client code.
        /// </summary>
        protected DataFieldViewModelCollection()
        {
        }  // End of DataFieldViewModelCollection - Default constructor implementation.

        /// <summary>
        /// Initializes this instance of DataFieldViewModelCollection width the specified parameters.
        /// </summary>
        /// <param name="aCollectionHeader">A non-null string indicating the type of Data collection this
        /// instance of DataFieldViewModelCollection represents.</param>
        /// <param name="aDataGroupID">A value of "A", "B", "C", or "D" is used to specify the collection
        /// ISDE group the collection belongs to. A NSIF/NITF ISDE contains two "slots" or "data groups"
        /// ("A" = ISDE A and "B" = ISDE B groups) and an additional two "slots" or "data groups" ("C" = ISDE
        /// C and "D" = ISDE D groups) in the associated Data Extension Subheader (DESHD) file.</param>
        internal DataFieldViewModelCollection(string aCollectionHeader, string aDataGroupID)
        {
            // Header and group ID must both be non-blank after trimming, or the constructor throws
            // ArgumentException.
            m_collectionHeader = aCollectionHeader == null ? null : aCollectionHeader.Trim();
            m_dataGroupID = aDataGroupID == null ? null : aDataGroupID.Trim();
            bool isValid = m_collectionHeader == null ? false : (m_collectionHeader.Length > 0) ? true : false;
            isValid = isValid && (m_dataGroupID == null ? false : (m_dataGroupID.Length > 0) ? true : false);

            if (isValid == true)
            {
                return;  // This instance has been successfully constructed. No further steps are required here.
            }

            throw new ArgumentException("ERROR: Invalid/null collection header and/or data group ID string.");
        }

        #endregion   // DataFieldViewModelCollection Constructor Implementations.

        #region DataFieldViewModelCollection Class Properties.
        /// <summary>
        /// Read only property used to get the data/sensor model metadata being held in this collection.
        /// </summary>
        public string CollectionHeader
        {
            get
            {
                return m_collectionHeader;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get a list of binary field names for this VM collection.
        /// </summary>
        public List<string> BinaryFields
        {
            // Returns a new list of binary field tags, which is empty after Cleanup.
            get
            {
                Dictionary<string, string>.KeyCollection keyCol;
                List<string> binFields = new List<string>();

                if (m_DataFieldViewModelCollectionCleaned == false && m_binaryDataFields != null)
                {
                    keyCol = m_binaryDataFields.Keys;
                    foreach (string binFld in keyCol)
                    {
                        binFields.Add(binFld);
                    }  // End of foreach statement block
                }

                return binFields;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property returns true if the collection contains data fields containing binary data.
        /// </summary>
        public bool ContainsBinaryFields
        {
            get
            {
                bool retVal = false;

                if (m_DataFieldViewModelCollectionCleaned == false && m_binaryDataFields != null)
                {
                    retVal = m_binaryDataFields.Count > 0;
                }

                return retVal;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// A collection of DataFieldViewModel objects. This collection can be empty and/or null.
        /// </summary>
        public List<DataFieldViewModel> DataFieldViewModels
        {
            get
            {
                List<DataFieldViewModel> resultsLst = new List<DataFieldViewModel>();

                if (m_DataFieldViewModelCollectionCleaned == false && m_dataFieldVMCollection != null)
                {
                    for (int k = 0; k < m_dataFieldVMCollection.Count; k++)
                    {
                        resultsLst.Add(m_dataFieldVMCollection[k]);
                    }  // End of FOR statement block.
                }

                return resultsLst;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the identifier associated w/this collection's data group or 
        /// ISDE segment: "A" , "B", "C", or "D".
        /// </summary>
        public string DataGroupID
        {
            get
            {
                return m_dataGroupID;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the number of data fields in this ViewModel collection.
        /// </summary>
        public Int32 NumberOfFields
        {
            get
            {
                if (m_DataFieldViewModelCollectionCleaned == false && m_dataFieldVMCollection != null)
                {
                    return m_dataFieldVMCollection.Count;
                }

                return 0;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        #endregion  // End of DataFieldViewModelCollection Class Properties.

        #region DataFieldViewModelCollection Class Method Implementations
        /// <summary>
        /// Adds/inserts, with appropriate checks, the specified DataFieldViewModel to this collection. The new 
        /// DataFieldViewModel is appended to the end of this collection.
        /// </summary>
        /// <param name="aDataFieldVM">DataFieldViewModel object to add.</param>
        /// <returns>True is returned if aDataFieldVM is added to the end of this list.</returns>
        public virtual bool Add(DataFieldViewModel aDataFieldVM)
        {
            // A field is accepted only when its trimmed source type matches the collection header
            // exactly, using an ordinal-culture comparison, and its tag is non-null. Duplicates
            // are not rejected, while a binary tag is recorded only once.
            if (m_DataFieldViewModelCollectionCleaned == false)
            {
                string srcDT = aDataFieldVM == null ? null : aDataFieldVM.SrcDataType;
                string fldTag = null;

                if (srcDT != null) srcDT = srcDT.Trim();
                if (srcDT != null && srcDT.CompareTo(m_collectionHeader) == 0)
                {
                    fldTag = aDataFieldVM.FieldTag;
                    if (fldTag != null)
                    {
                        m_dataFieldVMCollection.Add(aDataFieldVM);

                        // Make sure binary Dictionary entry is correctly set ...
                        if (aDataFieldVM.BinaryData == true && !m_binaryDataFields.ContainsKey(fldTag))
                        {
                            m_binaryDataFields.Add(fldTag, fldTag);
                        }

                        return true;  // The specified DataFieldViewModel has been successfully added.
                    }
                }
            }

            return false;
        }  // End of Add method implementation.

        /// <summary>
        /// Disposes of all data in this collection. Invoke this method to promote garbage collection and
        /// elimination of internal collection objects prior to program termination.
        /// </summary>
        public virtual void Cleanup()
        {
            // After Cleanup the collection fields are null. Add checks the cleanup flag, and the
            // getters check it before reading those fields.
            if (m_DataFieldViewModelCollectionCleaned == false)
            {
                if (m_binaryDataFields != null)
                {
                    m_binaryDataFields.Clear();
                    m_binaryDataFields = null;
                }
                for (int k = 0; k < m_dataFieldVMCollection.Count; k++)
                {
                    m_dataFieldVMCollection[k].Cleanup();
                }
                m_dataFieldVMCollection.Clear();
                m_collectionHeader = null;
                m_dataFieldVMCollection = null;
                m_dataGroupID = null;
                m_DataFieldViewModelCollectionCleaned = true;
            }
        }  // End of Cleanup method implementation.

        /// <summary>
        /// Removes DataFieldViewModel instance from the cache if it exists. This method returns true if the
        /// specified instance and its field tag are non-null. This method should be invoked with care. Custom ISD
        /// plugins installed in other applications , e.g. CybeRix, RSG, RemoteView, etc.,  are dependent upon on
        /// this DataFieldViewModel cache being unchanged.
        /// </summary>
        /// <param name="aDataFieldVM"></param>
        /// <returns></returns>
        public virtual bool Remove(DataFieldViewModel aDataFieldVM)
        {
            // Returns true for any non-null field with a non-null tag, even when it was not in the
            // collection or the collection has been cleaned up.
            string fldTag = aDataFieldVM == null ? null : aDataFieldVM.FieldTag;

            if (aDataFieldVM != null && fldTag != null)
            {
                if (m_DataFieldViewModelCollectionCleaned == false && m_dataFieldVMCollection.Count > 0)
                {
                    if (m_dataFieldVMCollection.Contains(aDataFieldVM))
                    {
                        m_dataFieldVMCollection.Remove(aDataFieldVM);
                        // The binary entry is keyed by tag, so it is kept while another binary field
                        // shares its tag.
                        if (m_binaryDataFields.ContainsKey(fldTag) &&
                            !m_dataFieldVMCollection.Exists(f => f.BinaryData == true && string.Equals(f.FieldTag, fldTag)))
                        {
                            m_binaryDataFields.Remove(fldTag);
                        }
                    }
                }

                return true;  // DataFieldVM is no longer in the collection ...
            }

            return false;  // Invalid DataFieldVM ...
        }  // End of Remove method implementation.
        #endregion  // End of DataFieldViewModel Class Method Implementations.
    }
}
