using System.ComponentModel;
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Documents;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    /// <summary>
    /// This class provides all available CSM Plugin Library information about a specific CSM plugin
    /// library for display in the CybeRix/ArcCatalog - CSM Plugin Information panel.
    /// </summary>
    public sealed class CsmPluginInfoViewModel
    {
        private global::PulsarISD.SensorModel.CSM.Model.CsmPluginInfoModel m_CsmPluginInfoModel = null;

        private CsmPluginInfoViewModel()
        {

        }

        /// <summary>
        /// The model must be non-null; it is held until Cleanup sets it to null.
        /// </summary>
        public CsmPluginInfoViewModel
               (
                   global::PulsarISD.SensorModel.CSM.Model.CsmPluginInfoModel  aCsmPluginInfoModel
               )
        {
            if ((m_CsmPluginInfoModel = aCsmPluginInfoModel) == null)
            {  // We have a problem ...
                throw new ArgumentException("ERROR: null/Invalid required input argument.");
            }
        }  // End of CsmPluginInfoViewModel constructor implementation.

        #region CsmPluginInfoViewModel Class Properties
        /// <summary>
        /// Read only property used to CSM Plugin Library description.
        /// </summary>
        public string Description
        {
            get
            {
                string desc = m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetDescription();
                // An empty description is reported as null, just like a missing one.
                return (desc != null && desc.Length > 0) ? desc : null;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get CSM Plugin Library directory path.
        /// </summary>
        public string LibraryDirectory
        {
            get
            {
                string str = m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetLibraryDirectory();
                if (str != null) str = str.Trim();
                // A directory that is null or blank after trimming is shown as STR_UPPER_UNKNOWN.
                // That keeps it non-empty, so it never blocks the check in CsmPluginMetadata.
                return str == null || str.Length <= 0 ? ISDViewModelCnst.STR_UPPER_UNKNOWN : str;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get CSM Plugin Library name.
        /// </summary>
        public string LibraryName
        {
            get
            {
                return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetLibraryName();
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get CSM Plugin Library manufacturer.
        /// </summary>
        public string Manufacturer
        {
            get
            {
                return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetManufacturer();
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the number of sensor models in the CSM Plugin library.
        /// </summary>
        public Int32 NumberOfSensorModels
        {
            get
            {
                return m_CsmPluginInfoModel == null ? 0 : m_CsmPluginInfoModel.GetNumOfSensorModels();
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get CSM plugin name.
        /// </summary>
        public string PluginName
        {
            get
            {
                return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetPluginName();
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to CSM Plugin Library release date.
        /// </summary>
        public string PluginReleaseDate
        {
            get
            {
                return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetPluginReleaseDate();
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to CSM Plugin Library sensor category: 
        /// e.g., "Frame_Pushbroom", etc.
        /// </summary>
        public string SensorCategory
        {
            get
            {
                string sensCategory = m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetSensorCategory();

                return sensCategory == null || sensCategory.Length <= 0 ? ISDViewModelCnst.STR_UPPER_UNKNOWN : sensCategory ;
            }

            private set
            {
                // Empty implementation ...
            }
        }

        /// <summary>
        /// Read only property used to CSM Plugin Library set of identified sensor model names.
        /// </summary>
        public List<string> SensorModelNames
        {
            get
            {
                return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetAllSensorModelNames();
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get sensor type description: e.g., "Line Scanner".
        /// </summary>
        public string SensorType
        {
            get
            {
                string sts = m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetSensorType();
                
                return sts == null || sts.Length <= 0 ? ISDViewModelCnst.STR_UPPER_UNKNOWN : sts;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        ///  Read only property used to get the CsmPluginInfoModel metadata.
        /// </summary>
        public List<ICsmPluginDataFieldViewModel> CsmPluginMetadata
        {
            // Builds the rows for the information panel in a fixed display order. It returns null
            // when the library name, manufacturer or release date is empty, or when there are no
            // sensor model names. Category, directory and type never block the result because
            // their getters replace blanks with STR_UPPER_UNKNOWN.
            get
            {
                List<ICsmPluginDataFieldViewModel> retVal = new List<ICsmPluginDataFieldViewModel>();

                // Cache current CSM plugin library information.
                List<string> smList = SensorModelNames;
                string libDir = LibraryDirectory;
                string libName = LibraryName;
                string manufacturer = Manufacturer;
                string pluginRelDt = PluginReleaseDate;
                string senCat = SensorCategory;
                string senType = SensorType;
                
                // retVal is always non-null at this point; the conditions that matter are the
                // string and list checks.
                if (retVal != null && libDir != null && libDir.Length > 0 &&
                    libName != null && libName.Length > 0 &&
                    manufacturer != null && manufacturer.Length > 0 &&
                    pluginRelDt != null && pluginRelDt.Length > 0 &&
                    smList != null && smList.Count > 0)
                {
                    retVal.Clear();  // Clear results list ...

                    try
                    {
                        // Add sensor category decription ...
                        retVal.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_CATEGORY, senCat));

                        // Add CSM plugin library directory path ...
                        retVal.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_LIB_DIR, libDir));

                        // Add CSM plugin library name ...
                        retVal.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_LIB_NAME, libName));

                        // Add manufacturer ...
                        retVal.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_MANUFACTURER, manufacturer));

                        // Add CSM plugin library release date ...
                        retVal.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_PLUGIN_RELEASE_DATE, pluginRelDt));

                        // Add sensor models ...
                        retVal.Add(new CsmPluginDataFieldViewModelSensorModels(smList));

                        // Add sensor type decription ...
                        retVal.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_SENSOR_TYPE, senType));

                        // All done ...
                        return retVal;
                    }
                    catch (Exception)
                    { }
                }

                return null;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        #endregion  // End of CsmPluginInfoViewModel Class Properties
        #region CsmPluginInfoViewModel Class Method Implementations.
        /// <summary>
        /// Executes garbage collection and dispose of data associated with this object instance.
        /// </summary>
        public void Cleanup()
        {
            // Releases the model; after this every getter falls back to its null or unknown
            // result.
            if (m_CsmPluginInfoModel != null)
            {
                m_CsmPluginInfoModel.Cleanup();
                m_CsmPluginInfoModel = null;
            }
        }  // End of Cleanup method implementation
        #endregion  // End of CsmPluginInfoViewModel class method implementations.
    }
}
