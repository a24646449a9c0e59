/*
 * Holds the field metadata of one NITF metadata item. This covers per-field names, tags,
 * descriptions, sizes, types, values, editability, binary-field names and output order, plus its
 * data type, type key, file version and version number. Nothing here fills these collections; this
 * class only hands them out and frees them. GetMatadata passes out references to the live
 * collections, so Cleanup's Clear calls also empty whatever a caller still holds. After Cleanup,
 * GetMatadata returns false and the getters return null or the uninitialized version.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;

namespace PulsarISD.SensorModel.CSM.Model
{
	/// <summary>
	/// NITFMetadataModel Base Class for creating NITF Metadata Screens for Image Support Data.
	///  Derives From ISDMetadataModel class.
	/// </summary>
    public abstract class NITFMetadataModel : ISDMetadataModel
	{

		// for NITF

		protected Boolean m_isTRE;
		/// <summary>
		/// The maps are keyed by field string; GetMetadataValue looks up m_metadataFieldValues with
		/// the trimmed key.
		/// </summary>
		protected Dictionary<String, Boolean> m_metadataEditabilityMap;
		protected Dictionary<String, int> m_metadataActualFieldSizes;
		protected Dictionary<String, int> m_metadataFieldSizes;
		protected Dictionary<String, String> m_metadataFieldTypesMap;
		protected Dictionary<String, String> m_metadataFieldValues;
		protected int m_NITFVersionNumber;
		protected List<String> m_binaryFields;
		protected List<String> m_metadataFieldDescriptions;
		protected List<String> m_metadataFieldNames;
		protected List<String> m_metadataFieldTags;
		protected List<String> m_orderedOutputFieldTags;
		protected String m_dataType;
		protected String m_dataTypeKey;
		protected String m_NITFFileVersion;
		/// <summary>
		/// Once true, Cleanup does nothing and GetMatadata returns false with every output set to
		/// null.
		/// </summary>
		private bool m_NITFMetadataModelCleaned;

		// ===================================
		//        Public Functions
		// ===================================

		public override void Cleanup()
		{
			// Each collection is cleared before its reference is dropped, so a caller holding a
			// reference from GetMatadata sees it empty rather than stale.
			if (this.m_NITFMetadataModelCleaned == false)
			{
				this.m_dataType = null;
				this.m_dataTypeKey = null;
				this.m_isTRE = false;
				this.m_NITFFileVersion = null;
				this.m_NITFVersionNumber = ISDModelCnst.IntNITFVersionNumberUninitialized();
				if (this.m_binaryFields != null)
				{
					this.m_binaryFields.Clear();
					this.m_binaryFields = null;
				}
				if (this.m_metadataActualFieldSizes != null)
				{
					this.m_metadataActualFieldSizes.Clear();
					this.m_metadataActualFieldSizes = null;
				}
				if (this.m_metadataEditabilityMap != null)
				{
					this.m_metadataEditabilityMap.Clear();
					this.m_metadataEditabilityMap = null;
				}
				if (this.m_metadataFieldDescriptions != null)
				{
					this.m_metadataFieldDescriptions.Clear();
					this.m_metadataFieldDescriptions = null;
				}
				if (this.m_metadataFieldNames != null)
				{
					this.m_metadataFieldNames.Clear();
					this.m_metadataFieldNames = null;
				}
				if (this.m_metadataFieldSizes != null)
				{
					this.m_metadataFieldSizes.Clear();
					this.m_metadataFieldSizes = null;
				}
				if (this.m_metadataFieldTags != null)
				{
					this.m_metadataFieldTags.Clear();
					this.m_metadataFieldTags = null;
				}
				if (this.m_metadataFieldTypesMap != null)
				{
					this.m_metadataFieldTypesMap.Clear();
					this.m_metadataFieldTypesMap = null;
				}
				if (this.m_metadataFieldValues != null)
				{
					this.m_metadataFieldValues.Clear();
					this.m_metadataFieldValues = null;
				}
				if (this.m_orderedOutputFieldTags != null)
				{
					this.m_orderedOutputFieldTags.Clear();
					this.m_orderedOutputFieldTags = null;
				}
				this.m_NITFMetadataModelCleaned = true;
			}
		}

		public override List<String> GetBinaryFieldList()
		{
			return this.m_binaryFields;
		}

		/// <summary>
		/// Copies references, not contents: the caller's variables end up pointing at this model's
		/// own collections, so edits made through them change the model. Returns true even when
		/// some collections were never set and come back null.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetMatadata(ref Dictionary<String, bool> aEditability, ref Dictionary<String, int> aActualFieldSizes, ref Dictionary<String, int> aFieldSizes, ref Dictionary<String, String> aFieldTypes, ref Dictionary<String, String> aFieldValues, ref List<String> aFieldDescriptions, ref List<String> aFieldNames, ref List<String> aFieldTags, ref List<String> aOrderedOutputFieldTags, ref String aDataType)
		{
			if (m_NITFMetadataModelCleaned == false)
			{
				aActualFieldSizes = this.m_metadataActualFieldSizes;
				aDataType = this.m_dataType;
				aEditability = this.m_metadataEditabilityMap;
				aFieldDescriptions = this.m_metadataFieldDescriptions;
				aFieldNames = this.m_metadataFieldNames;
				aFieldSizes = this.m_metadataFieldSizes;
				aFieldTags = this.m_metadataFieldTags;
				aFieldTypes = this.m_metadataFieldTypesMap;
				aFieldValues = this.m_metadataFieldValues;
				aOrderedOutputFieldTags = this.m_orderedOutputFieldTags;
				return true;
			}
			else
			{
				aActualFieldSizes = null;
				aDataType = null;
				aEditability = null;
				aFieldDescriptions = null;
				aFieldNames = null;
				aFieldSizes = null;
				aFieldTags = null;
				aFieldTypes = null;
				aFieldValues = null;
				aOrderedOutputFieldTags = null;
				return false;
			}
		}

		public String GetMetadataType()
		{
			return this.m_dataType;
		}

		public String GetMetadataTypeKey()
		{
			return this.m_dataTypeKey;
		}

		public abstract int GetMetadataTypeCode();

		/// <summary>
		/// Null or blank keys, and a missing value map, return null. A non-empty key that is absent
		/// from the map makes the Dictionary indexer throw KeyNotFoundException.
		/// </summary>
		public String GetMetadataValue(String aKey)
		{
			String key;
			String metadataValue;

			if (aKey == null)
			{
				key = "";
			}
			else
			{
				key = aKey.Trim();
			}
			if (key.Length > 0 && this.m_metadataFieldValues != null)
			{
				metadataValue = m_metadataFieldValues[key];
			}
			else
			{
				metadataValue = null;
			}
			return metadataValue;
		} // End of GetMetadataValue function

		public String GetNITFFileVersion()
		{
			return this.m_NITFFileVersion;
		} // End of GetNITFFileVersion function

		public int GetNITFVersionNumber()
		{
			return this.m_NITFVersionNumber;
		} // End of GetNITFVersionNumber function

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsTRE()
		{
			return m_isTRE;
		}

		// ===================================
		//         Protected Functions
		// ===================================

		protected NITFMetadataModel()
		{
			// Everything starts null with the version uninitialized, so GetMatadata returns true
			// with null outputs until the collections are set.
			this.m_isTRE = false;
			this.m_metadataEditabilityMap = null;
			this.m_metadataActualFieldSizes = null;
			this.m_metadataFieldSizes = null;
			this.m_metadataFieldTypesMap = null;
			this.m_metadataFieldValues = null;
			this.m_NITFVersionNumber = ISDModelCnst.IntNITFVersionNumberUninitialized();
			this.m_binaryFields = null;
			this.m_metadataFieldDescriptions = null;
			this.m_metadataFieldNames = null;
			this.m_metadataFieldTags = null;
			this.m_orderedOutputFieldTags = null;
			this.m_dataType = null;
			this.m_dataTypeKey = null;
			this.m_NITFFileVersion = null;
			this.m_NITFMetadataModelCleaned = false;
		}

		/// <summary>
		/// Tags every NITF metadata model with the NITF model type; derived classes inherit this
		/// override.
		/// </summary>
		protected override void SetISDModelType()
		{
			this.m_isdModelType = ISDModelType.esriISDModelTypeNITF;
		} // End of the sub SetISDModelType
	} // End of Class NITFMetadataModel
} // End of NS Model
