/*
 * Abstract base for one block of image support metadata. It holds flags for validity, generic data
 * and binary-field presence, the model type, raw data text with its description, and a GUID made
 * per instance. Subclasses fill the protected fields, supply the binary field list and set the
 * model type, and Cleanup resets the shared fields once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PulsarISD.SensorModel.CSM.Model;

namespace PulsarISD.SensorModel.CSM.Model
{
    public abstract class ISDMetadataModel
    {
        public enum ISDModelType
        {
            esriISDModelTypeUnknown = -1,
            esriISDModelTypeNITF = 10001,
            esriISDModelTypeTFRD = 10004
        }

        protected bool       m_containBinaryFields;
        protected bool       m_isGenericData;
        protected bool       m_isValid;
        protected ISDModelType m_isdModelType;
        protected Guid       m_uniqueID;

        protected string     m_rawDataStream;
        protected string     m_rawDataStreamDescription;

        /// <summary>
        /// The first Cleanup sets this, so later calls do nothing; no shown member clears it again.
        /// </summary>
        private bool         m_ISDMetadataModelCleaned;

        public virtual void Cleanup()
        {
	        if (!m_ISDMetadataModelCleaned) 
	        {
		        m_containBinaryFields = false;
		        // The unique ID is left alone, so GetUniqueID returns the same value before and
		        // after Cleanup.
		        m_isdModelType = ISDModelType.esriISDModelTypeUnknown;
		        m_isGenericData = false;
		        m_isValid = false;
		        m_rawDataStream = null;
		        m_rawDataStreamDescription = null;
		        
		        m_ISDMetadataModelCleaned = true;
	        }
        }

        public virtual bool ContainsBinaryFields()
        {
            return m_containBinaryFields;
        }

        public ISDModelType GetISDModelType()
        {
            return m_isdModelType;
        }

        public string GetRawDataStream()
        {
            return m_rawDataStream;
        }

        public string GetRawDataStreamDescription()
        {
            return m_rawDataStreamDescription;
        }

        public string GetUniqueID()
        {
            // Formats the GUID made in the constructor in its default 36-character hyphenated
            // form; the value is fixed for the life of the object.
            return m_uniqueID.ToString();
        }

        public bool IsGenericData()
        {
            return m_isGenericData;
        }

        public bool IsValid()
        {
            return m_isValid;
        }

        protected ISDMetadataModel()
        {
	        m_containBinaryFields = false;
	        m_isGenericData = false;
	        m_isValid = false;
	        m_isdModelType = ISDModelType.esriISDModelTypeUnknown;
            m_uniqueID = Guid.NewGuid();
	        m_rawDataStream = null;
	        m_rawDataStreamDescription = null;

	        m_ISDMetadataModelCleaned = false;
        }

        public abstract List<string> GetBinaryFieldList();
        protected abstract void SetISDModelType();
    }
}
