using System;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Documents;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    /// <summary>
    /// This class provides specific data or information about a specific data field.
    /// </summary>
    public sealed class CsmPluginDataFieldViewModelSensorModels : ICsmPluginDataFieldViewModel
    {
        // Sensor model names member variable declaration.
        private List<String> m_sensorNames = new List<String>();

        /// <summary>
        /// Private so that every instance is built from a list of sensor model names.
        /// </summary>
        private CsmPluginDataFieldViewModelSensorModels()
        {

        }


        /// <summary>
        /// Needs a non-empty list whose entries are all non-blank after trimming. A single null or
        /// blank entry stops the loop and throws, so a partly filled instance is never returned.
        /// </summary>
        public CsmPluginDataFieldViewModelSensorModels(List<String> aSensorModelNames)
        {
            if (aSensorModelNames != null && aSensorModelNames.Count > 0 && m_sensorNames != null)
            {
                m_sensorNames.Clear();

                bool bRetVal = true;
                string str = null;
                for (int k = 0; (k < aSensorModelNames.Count) && bRetVal; k++)
                {
                    str = aSensorModelNames[k] == null ? ISDViewModelCnst.STR_EMPTY : aSensorModelNames[k].Trim();
                    // The assignment records the outcome in bRetVal, which also ends the loop on
                    // the first blank name.
                    if ((bRetVal = str.Length > 0) == true)
                    {
                        m_sensorNames.Add(str);
                    }
                }  // End of FOR statement block.

                if (bRetVal == true)
                {
                    return;  // The CsmPluginDataFieldVM has been successfully constructed. 
                    // No further steps are taken.
                }
            }

            throw new ArgumentException("ERROR: Invalid input parameter.");
        }

        #region CsmPluginDataFieldViewModel Class Properties
        /// <summary>
        /// Read only property used to get the number of sensor models identified in the collection.
        /// </summary>
        public Int32 Count
        {
            get
            {
                return m_sensorNames == null ? 0 : m_sensorNames.Count;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get a description associated with the specific data field.
        /// </summary>
        public string FieldDescription
        {
            get
            {
                // Example: three sensor models give "Total number of sensor models = 3.".
                return "Total number of sensor models = " + Count.ToString() + ".";
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the name/label associated with the specific data field. In this
        /// case, this property returns the string "SENSOR_MODELS".
        /// </summary>
        public string FieldName
        {
            get
            {
                return ISDViewModelCnst.STR_SENSOR_MODELS;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the set of sensor models in the collection.
        /// </summary>
        public List<String> SensorModels
        {
            // Returns a fresh copy on each read, so callers cannot change the stored names.
            get
            {
                List<String> smList = new List<String>();
                if (m_sensorNames != null && smList != null)
                {
                    smList.Clear();
                    for (int k = 0; k < m_sensorNames.Count; k++)
                    {
                        smList.Add(m_sensorNames[k]);
                    }  // End of FOR statement block

                    return smList;
                }
                
                return null;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        #endregion  // End of CsmPluginDataFieldViewModel Class Properties
    }  // End of CsmPluginDataFieldViewModelSensorModels class.
}
