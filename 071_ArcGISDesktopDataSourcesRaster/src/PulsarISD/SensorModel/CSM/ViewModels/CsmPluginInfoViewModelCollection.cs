using System;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Documents;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    /// <summary>
    /// This class provides a vector of CSM Plugin Library information.
    /// </summary>
    public sealed class CsmPluginInfoViewModelCollection
    {
    #region CsmPluginInfoViewModelCollection Class Member Variable Declarations
    private List<CsmPluginInfoViewModel> m_CsmPluginInfoViewModelList = new List<CsmPluginInfoViewModel>();
    private string m_collectionName = ISDViewModelCnst.STR_CSM_PLUGINS_NAME;       
    #endregion   // End of CsmPluginInfoViewModelCollection Class member variables.
        private CsmPluginInfoViewModelCollection()
        {
        }  // End of CsmPluginInfoViewModelCollection - Default constructor implementation.

        /// <summary>
        /// Null entries are dropped; a null list leaves the collection empty rather than throwing.
        /// </summary>
        public CsmPluginInfoViewModelCollection
               (
                   List<CsmPluginInfoViewModel> aCsmPluginInfoViewModelList
               )
        {
            if (aCsmPluginInfoViewModelList != null && m_CsmPluginInfoViewModelList != null)
            {
                m_CsmPluginInfoViewModelList.Clear();
                for (int k = 0; k < aCsmPluginInfoViewModelList.Count; k++)
                {
                    if (aCsmPluginInfoViewModelList[k] != null)
                    {
                        m_CsmPluginInfoViewModelList.Add(aCsmPluginInfoViewModelList[k]);
                    }
                }  // End of FOR k statement block
            }
        }

        #region CsmPluginInfoViewModelCollection Class Properties.

        /// <summary>
        /// Read only property used to get total number of available CSM plugin libraries.
        /// </summary>
        public Int32 Count
        {
            get
            {
                return m_CsmPluginInfoViewModelList == null ? 0 : m_CsmPluginInfoViewModelList.Count;
            }

            private set
            {
                // Empty implementation ...
            }
        }

        /// <summary>
        /// Null when the collection is empty or cleaned up, so the UI can hide the header.
        /// </summary>
        public string Name
        {
            get
            {
                return m_CsmPluginInfoViewModelList == null || m_CsmPluginInfoViewModelList.Count <= 0 ?
                       null : m_collectionName;
            }

            private set
            {
                // Empty implementation ...
            }
        }  // End of Name property implementation.
        /// <summary>
        /// Read only property used to get a copy of the current list of CsmPluginInfoViewModel 
        /// items.
        /// </summary>
        public List<CsmPluginInfoViewModel> CsmPluginInfoViewModels
        {
            // Returns a new list each time, while the items inside it are shared with this
            // collection.
            get
            {
                List<CsmPluginInfoViewModel> resultsLst = new List<CsmPluginInfoViewModel>();
                if (resultsLst != null && m_CsmPluginInfoViewModelList != null)
                {
                    resultsLst.Clear();
                    for (int k = 0; k < m_CsmPluginInfoViewModelList.Count; k++)
                    {
                        resultsLst.Add(m_CsmPluginInfoViewModelList[k]);
                    }  // End of FOR statement block.

                    return resultsLst;
                }

                return null;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        #endregion  // End of CsmPluginInfoViewModelCollection Class Properties.

        /// <summary>
        /// Executes garbage collection and dispose of data associated with this object instance.
        /// </summary>
        public void Cleanup()
        {
            // Cleans up every plugin view model and then sets the list to null; afterwards Count
            // is 0 and Name is null.
            if (m_CsmPluginInfoViewModelList != null)
            {
                for (int k = 0; k < m_CsmPluginInfoViewModelList.Count; k++)
                {
                    if (m_CsmPluginInfoViewModelList[k] != null)
                    {
                        m_CsmPluginInfoViewModelList[k].Cleanup();
                        m_CsmPluginInfoViewModelList[k] = null;
                    }
                }  // End of FOR k statement block

                m_CsmPluginInfoViewModelList.Clear();
                m_CsmPluginInfoViewModelList = null;
            }
        }  // End of Cleanup method implementation
    }
}
