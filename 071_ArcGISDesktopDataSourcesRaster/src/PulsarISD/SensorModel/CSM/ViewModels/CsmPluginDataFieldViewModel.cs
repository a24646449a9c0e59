using System.ComponentModel;
using System;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    /// <summary>
    /// This class provides specific data or information about a specific data field.
    /// </summary>
    public sealed class CsmPluginDataFieldViewModel : ICsmPluginDataFieldViewModel
    {
        // Data Field Description member variable declaration.
        private string m_fieldDescription = null;
        // Data Field Name member variable declaration.
        private string m_fieldName = null;
        // Data Field Value member variable declaration.
        private string m_fieldValue = ISDViewModelCnst.STR_EMPTY;

        private CsmPluginDataFieldViewModel()
        {

        }


        /// <summary>
        /// The field name is required and trimmed; the value is kept untrimmed, and a blank
        /// description is stored as null.
        /// </summary>
        public CsmPluginDataFieldViewModel
               (
                   string aFieldDescription, string aFieldName, string aFieldValue
               )
        {
            m_fieldName = aFieldName != null ? aFieldName.Trim() : null;

            if (aFieldValue != null)
            {
                m_fieldValue = aFieldValue;
            }
            
            string fldDesc = aFieldDescription == null ? ISDViewModelCnst.STR_EMPTY : aFieldDescription.Trim();
            if (fldDesc.Length > 0)
            {
                m_fieldDescription = fldDesc;
            }

            // A null name, or one that is empty after trimming, fails construction with
            // ArgumentException.
            bool isOK = m_fieldName == null ?
                        false : m_fieldName.Length > 0;

            if (isOK == false)
            {
                throw new ArgumentException(
                                "ERROR: null/Invalid required input argument (field name).");
            }
        }  // End of CsmPluginDataFieldViewModel constructor implementation.

        #region CsmPluginDataFieldViewModel Class Properties
        /// <summary>
        /// Read only property used to get a description associated with the specific data field.
        /// </summary>
        public string FieldDescription
        {
            get
            {
                return m_fieldDescription;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the name/label associated with the specific data field.
        /// </summary>
        public string FieldName
        {
            get
            {
                return m_fieldName;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the value of the specific data field.
        /// </summary>
        public string FieldValue
        {
            get
            {
                return m_fieldValue;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        #endregion  // End of CsmPluginDataFieldViewModel Class Properties
    }  // End of CsmPluginDataFieldViewModel class.
}
