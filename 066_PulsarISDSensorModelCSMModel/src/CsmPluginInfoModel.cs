/*
 * Holds descriptive information about one sensor-model plugin (plugin and library names, library
 * directory, manufacturer, release date, sensor category and type) plus a list of sensor model
 * names. Each Set method trims its input and uses its return value to report whether a non-blank
 * value resulted. The setters differ on blank input: some store the trimmed text anyway,
 * SetDescription stores null, and the category, type and model-name setters keep the previous
 * value. Getters return the stored values, except that category and type fall back to the shared
 * UNKNOWN text, and Cleanup empties the object in place.
 */
using System;
using System.Collections.Generic;
using PulsarISD.SensorModel.CSM.Model;

namespace PulsarISD.SensorModel.CSM.Model
{
    public sealed class CsmPluginInfoModel
    {
        /// <summary>
        /// Null until SetSensorModelNames gets a non-empty list; once set, Cleanup empties it but
        /// keeps the list object, so GetAllSensorModelNames then returns an empty list instead of
        /// null.
        /// </summary>
        private List<string> m_sensorModelList;
        private string m_description;
        private string m_libraryDir;
        private string m_libraryName;
        private string m_manufacturer;
        private string m_pluginName;
        private string m_pluginReleaseDate;
        private string m_sensorCategory;
        private string m_sensorType;

        public CsmPluginInfoModel()
        {
            this.m_sensorModelList = null;
            this.m_description = null;
            this.m_libraryDir = null;
            this.m_libraryName = null;
            this.m_manufacturer = null;
            this.m_pluginName = null;
            this.m_pluginReleaseDate = null;
            this.m_sensorCategory = null;
            this.m_sensorType = null;  
        }

        /// <summary>
        /// Every string field goes back to null and the model-name list is emptied in place, so
        /// GetNumOfSensorModels reports 0 afterwards whether or not names were ever set.
        /// </summary>
        public void Cleanup()
        {
            this.m_description = null;
            this.m_libraryDir = null;
            this.m_libraryName = null;
            this.m_manufacturer = null;
            this.m_pluginName = null;
            this.m_pluginReleaseDate = null;
            this.m_sensorCategory = null;
            this.m_sensorType = null;
            if (this.m_sensorModelList != null)
            {
                for (int idx=0; idx < this.m_sensorModelList.Count; idx++)
                    this.m_sensorModelList[idx] = null;
                this.m_sensorModelList.Clear();
            }
        }

        /// <summary>
        /// Builds a new list holding the same name strings, so callers can add or remove entries
        /// without touching the stored list; returns null when no names were ever stored. Example:
        /// after SetSensorModelNames([" A ", "B"]) this returns ["A", "B"].
        /// </summary>
        public List<string> GetAllSensorModelNames()
        {
            if (this.m_sensorModelList != null) 
            {
		        List<string> tempList = new List<string>();
		        if (tempList != null) 
		        {
                    tempList.Clear();
			        int idx = 0;
			        int tempUpperBound = m_sensorModelList.Count;
			        if (idx < tempUpperBound)	
			        {
				        do 
				        {
					        tempList.Add(m_sensorModelList[idx]);
					        idx++;
				        } 
				        while(idx< tempUpperBound);
			        }
			        return tempList;
		        }
	        }
	        return null;
        }

        public string GetDescription()
        {
            return this.m_description;
        }

        public string GetLibraryDirectory()
        {
            return this.m_libraryDir;
        }

        public string GetLibraryName()
        {
            return this.m_libraryName;
        }

        public string GetManufacturer()
        {
            return this.m_manufacturer;
        }

        public int GetNumOfSensorModels()
        {
            List<string> tempList = m_sensorModelList;
	        return tempList != null ? tempList.Count : 0;
        }

        public string GetPluginName()
        {
            return this.m_pluginName;
        }

        public string GetPluginReleaseDate()
        {
            return this.m_pluginReleaseDate;
        }

        public string GetSensorCategory()
        {
            // An unset category yields ISDModelCnst.StrUpperUnknown(), that is "UNKNOWN", so
            // callers cannot tell an explicitly set "UNKNOWN" from no value.
            return this.m_sensorCategory != null ? this.m_sensorCategory : ISDModelCnst.StrUpperUnknown();
        }

        public string GetSensorType()
        {
            return this.m_sensorType != null ? this.m_sensorType : ISDModelCnst.StrUpperUnknown();
        }

        public bool SetDescription(string aDescription)
        {
            string tempResult = aDescription == null ? null : aDescription.Trim();
	        // Blank or whitespace-only text is stored as null, and true is returned whatever the
	        // input, unlike the other setters.
	        this.m_description = tempResult != null && tempResult.Length > 0 ? tempResult : null;
           return true;
        }

        public bool SetLibraryDirectory(string aLibraryDir)
        {
            string tempResult = aLibraryDir == null ? null : aLibraryDir.Trim();
	        // The trimmed value is stored even when empty, so a blank argument replaces an earlier
	        // directory with an empty string and returns false, and a null argument stores null.
	        this.m_libraryDir = tempResult;
            return tempResult != null && m_libraryDir.Length > 0;
        }

        public bool SetLibraryName(string aLibraryName)
        {
            string tempResult = aLibraryName == null ? null : aLibraryName.Trim();
	        // Same pattern as SetLibraryDirectory: store first, then report whether the stored
	        // text is non-empty.
	        this.m_libraryName = tempResult;  
            return tempResult != null && m_libraryName.Length > 0;
        }

        public bool SetManufacturer(string aManufacturer)
        {
            string tempResult = aManufacturer == null ? null : aManufacturer.Trim();
	        m_manufacturer = tempResult;
            return tempResult != null && m_manufacturer.Length > 0;
        }

        public bool SetPluginName(string aPluginName)
        {
            string tempResult = aPluginName == null ? null : aPluginName.Trim();
	        this.m_pluginName = tempResult;
            return tempResult != null && m_pluginName.Length > 0;
        }

        public bool SetPluginReleaseDate(string aPluginReleaseDate)
        {
            string tempResult = aPluginReleaseDate == null ? null : aPluginReleaseDate.Trim();
	        this.m_pluginReleaseDate = tempResult;            
            return tempResult != null && m_pluginReleaseDate.Length > 0;
        }

        public bool SetSensorCategory(string aSensorCategory)
        {
            string tempResult = aSensorCategory == null ? null : aSensorCategory.Trim();
	        // A null or blank category leaves the previous value in place and returns false.
	        if (tempResult != null && tempResult.Length > 0)
	        {
		        this.m_sensorCategory = tempResult;
		        return true;
	        }
	        return false;
        }

        public bool SetSensorModelNames(List<string> aSensorModelNames)
        {
            // A null or empty argument returns false and keeps the old list untouched.
            if (aSensorModelNames != null) 
	        {
		       int tempUpperBound = aSensorModelNames.Count;
		        if (tempUpperBound > 0) 
		        {
		            List<string> tempSensorModelList = new List<string>();
			        // The stored list is replaced before any entry is checked, so a call that
			        // fails part way keeps only the names accepted before the failure.
			        m_sensorModelList = tempSensorModelList;  
			        if (tempSensorModelList != null)	           
			        {

                        bool isTrue = true;
				        int idx = 0;
				        if (idx < tempUpperBound)	
				        {
                            string tempResult;
					        do 
					        {
                                // Each entry is trimmed, and the loop stops at the first null or
                                // blank one, whose outcome becomes the return value. Example: [" A
                                // ", "", "C"] stores ["A"] and returns false, while ["A", "C"]
                                // stores both and returns true.
                                tempResult = aSensorModelNames[idx] == null ? null : aSensorModelNames[idx].Trim();
						        isTrue = tempResult != null && tempResult.Length > 0;
    						
						        if (isTrue)
                                    m_sensorModelList.Add(tempResult);

						        idx++;
						        if (idx >= tempUpperBound) 
						        {
							        break;
						        }
					        } 
					        while ( isTrue );
				        }
				        return isTrue;
			        }
		        }
	        }
	        return false; 
        }

        public bool SetSensorType(string aSensorType)
        {
            string tempResult = aSensorType == null ? null : aSensorType.Trim();
	        // As with SetSensorCategory, blank input keeps the previous type.
	        if (tempResult != null && tempResult.Length > 0)
	        {
	                this.m_sensorType = tempResult; 
		            return true;
	        }
            return false;
        }

    }
}
