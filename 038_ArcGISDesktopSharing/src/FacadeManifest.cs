using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using GISClient;

namespace ArcGIS.Desktop.Sharing
{ 
    /// <summary>
    /// Wraps one SVCManifest and reads or edits it in place. Every change made through this class
    /// lands on the instance passed to Initialize, and nothing reaches disk until SaveManifest is
    /// called.
    /// </summary>
    internal class FacadeManifest
    {	
		 private SVCManifest _SVCManifest;
			
		public void Initialize(SVCManifest sVCManifest)
		{
			_SVCManifest = sVCManifest;
		}

		public SVCManifest GetSVCManifest()
		{
			return _SVCManifest;
		}

		public SVCConfiguration GetConfiguration()
		{
			if (_SVCManifest == null)
				return null;
			if (_SVCManifest.Configurations == null)
				return null;
			if (_SVCManifest.Configurations.Count() <= 0)
				return null;
			// Only the first configuration is ever used. Any further entries in Configurations are
			// neither read nor written by this class.
			return (SVCConfiguration)(_SVCManifest.Configurations.GetValue(0));
		}

		#region Service Name
		/// 
		/// Gets the ServiceName name from the Manifest file.
		///  
		/// <returns>success = non-empty service name, failure = empty string </returns>
		public string GetServiceName()
		{
			if (_SVCManifest == null)
				return "";

			//check configuration
			//the ServiceName exist in two places: Manifest.configurations[0].Name
			// and Manfest.ItemInfo.Name
			//If ServiceName has been changed on the Name Page, the new name
			// will be stored as Manifest.Name, but won't be reflected in Manifest.configurations[0].Name
			SVCConfiguration config = GetConfiguration();
			if (config == null)
				return "";

			//the Config name is always whatever was provided in the service wizard
			// so need to use that only if there is a Manifest name provided...
			// this leaves the native settings when wizard is read only
			// and let's the user define the name when the wizard is editing
			if (config.Name.Length > 0)
				_SVCManifest.Name = config.Name;
			return _SVCManifest.Name;
		}

		/// 
		/// Sets the ServiceName name in the Manifest file.
		/// Service name is stored in configurations and in iteminfo xml elements.  Set both.
		/// The ArcGIS server may also store it as Manifest.Name.
		/// 
		/// <param name="newServiceName">new Service name value</param>
		public void SetServiceName(string newServiceName)
		{
			if (_SVCManifest == null)
				return;
		
			//check configuration  
			//ServiceName with white spaces cause ME/builder gp tool to crush
			//on one instance where a service name contained a space, when bringing back
			//the sddraft in the wizard, the sddraft name contained an underscore in
			//place of the space.  Enforce that here.

			//enforce the no-whitespace rule
			string newName = string.Empty;
			if (newServiceName == null)
				newServiceName = String.Empty;

			// Each whitespace character is replaced by one replacement character, so the length is
			// kept. For example, "my map" becomes "my" + DefaultReplaceChar + "map". All other
			// characters, including underscores, are left as they are.
			newName = new String(newServiceName.Select(
				x => char.IsWhiteSpace(x) ? SharingUtilities.DefaultReplaceChar : x
				).ToArray());
								
			//whitespace may not be allowed for servicename string, but when
			// we attempt using String.replace(" ","_"), we also hit
			// other characters in the service name (such as underscore) which are not to be
			// replaced.  No such replace required.
			
			SVCConfiguration config = GetConfiguration();
			if (config == null)
				return;
			// The name is written to the configuration, the manifest and the item info, so all
			// three agree after this call. If there is no configuration, the method returns before
			// touching any of them.
			if (_SVCManifest.ItemInfo == null)
				_SVCManifest.ItemInfo = new ItemInfo();
			config.Name = newName;
			//update both the configuration name and the manifest name
			_SVCManifest.Name = newName;

			//store it here as well, if we update the name on the save page
			// can copy the value into the original ServiceName property here
			// to get the updated value if necessary.
			_SVCManifest.ItemInfo.Name = newName;
			//also store it as the itemInfo title.  This helps us preserve char case in the name
			_SVCManifest.ItemInfo.Title = newServiceName;
		}

		/// 
		/// Gets the ServiceTitle name from the Manifest file.
		/// The Service Title is stored in the staging settings property set.
		/// 
		/// 
		public string GetServiceTitle()
		{
			if (_SVCManifest == null)
				return "";

			//check staging settings
			PropertySet staging = _SVCManifest.StagingSettings;
			if (staging == null)
				return "";
			if (staging.PropertyArray == null)
				return "";
			
			int count;
			count = staging.PropertyArray.Count();
			for (int index = 0; index < count; index++)
			{
				// The match is exact and case-sensitive here, unlike GetProperty, which ignores
				// case.
				if (staging.PropertyArray[index].Key == "ServiceTitle")
					return staging.PropertyArray[index].Value.ToString();
			}
			return "";
		}

		/// 
		/// Sets the ServiceTitle name in the Manifest file.
		/// 
		/// <param name="newServiceName">new Service name value</param>
		public void SetServiceTitle(string newServiceName)
		{
			SetProperty("ServiceTitle", ePropertySet.ePropertySetStagingSettings, newServiceName);
		}
		#endregion
		#region Service Folder
		/// 
		/// Gets the Service folder from the Manifest file.
		/// 
		/// <returns>success = non-empty service folder, failure = empty string </returns>
		public string GetServiceFolder()
		{
			if (_SVCManifest == null)
				return "";

			SVCConfiguration config = GetConfiguration();
			if (config == null)
				return "";

			return config.ServiceFolder;
		}

		/// 
		/// Sets the ServiceFolder name in the Manifest file.
		/// 
		/// <param name="newServiceFolder">new Service folder value</param>
		public void SetServiceFolder(string newServiceFolder)
		{
			if (_SVCManifest == null)
				return;

			SVCConfiguration config = GetConfiguration();
			if (config == null)
				return;

			config.ServiceFolder = newServiceFolder;
		}

		#endregion
		#region ServiceType
		/// 
		/// Gets the service type from the Manifest file.
		/// 
		/// success = valid service type, failure = eSVCServiceType.Unknown
		public ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType GetServiceType()
		{
			if (_SVCManifest == null)
				return ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.Unknown;			
			SVCConfiguration config = GetConfiguration();
			if(config == null)
				return ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.Unknown;

			return SharingUtilities.GetSVCServiceType(config.TypeName);
		}
		#endregion

		#region ServerType
        /// 
        /// Gets the server type from the Manifest file.
        /// 
        /// success = valid server type
        /// failure = esriSVCServerTypeUnknown
        public esriSVCServerType GetServerType()
        {
            if (_SVCManifest == null)
                return esriSVCServerType.esriSVCServerType_Unknown;

            return _SVCManifest.ServerType;
        }
		#endregion

		#region CIM Path
		/// 
		/// Gets the CIMPath from the Manifest file.
		/// CIM path is stored as xml SVCManifest.Resources.SVCResource.CIMPath.
		/// 
		/// 
		public string GetCIMPath()
		{
			if (_SVCManifest == null)
				return "";

			if (_SVCManifest.Resources == null)
				return "";

			if (_SVCManifest.Resources.Count() <= 0)
				return "";

			return _SVCManifest.Resources[0].CIMPath;
		}
		#endregion

		#region SharingOptions
		/// 
		/// Sets the Sharing Options in the Manifest file.
		/// 
		/// <param name="shareMyContent">true = ,false = </param>
		/// <param name="shareWithMyOrganization">true = ,false = </param>
		/// <param name="shareWithEveryone">true = ,false = </param>
		/// <param name="sharingGroupIDs">New group list value</param>
		/// <returns>success = true, failure = false</returns>
		public bool SetSharingOptions(
			bool shareMyContent, 
			bool shareWithMyOrganization, 
			bool shareWithEveryone, 
			string sharingGroupIDs, 
			string [] sharingCategories = null)
		{
			if (_SVCManifest == null)
				return false;

			//check staging settings
			PropertySet staging = _SVCManifest.StagingSettings;
			if (staging == null)
				return false;
			if (staging.PropertyArray == null)
				return false;

			// Only keys already present in the staging settings are changed. A missing key is not
			// added, and the method still returns true.
			foreach (GISClient.PropertySetProperty prop in staging.PropertyArray)
			{
				if (prop.Key == "PackageUnderMyContent")
					prop.Value = shareMyContent;

				if (prop.Key == "PackageUnderMyOrg")
					prop.Value = shareWithMyOrganization;

				if (prop.Key == "PackageShareGroups")
					prop.Value = (sharingGroupIDs.Length>0);

				if (prop.Key == "PackageIsPublic")
					prop.Value = shareWithEveryone;

                if (prop.Key == "PackageGroupIDs")
                    prop.Value = sharingGroupIDs;

                if (prop.Key == "PackageCategories")
                    prop.Value = sharingCategories ?? Array.Empty<string>();
            }

			return true;
		}

		/// 
		/// Gets the Sharing Options from the Manifest file.
		/// 
		/// <param name="shareMyContent">true = ,false = </param>
		/// <param name="shareWithMyOrganization">true = ,false = </param>
		/// <param name="shareWithEveryone">true = ,false = </param>
		/// <param name="sharingGroupIDs">group list value</param>
		/// <returns>success = true, failure = false</returns>
		public bool GetSharingOptions(ref bool shareMyContent, ref bool shareWithMyOrganization, 
			ref bool shareWithEveryone, ref string sharingGroupIDs, ref string [] categories)
		{
			if (_SVCManifest == null)
				return false;

			//check staging settings
			PropertySet staging = _SVCManifest.StagingSettings;
			if (staging == null)
				return false;
			if (staging.PropertyArray == null)
				return false;

			// The ref arguments keep the values the caller passed in when their key is absent.
			// Callers should set defaults before calling.
			foreach (GISClient.PropertySetProperty prop in staging.PropertyArray)
			{
				if (prop.Key == "PackageUnderMyContent")
					shareMyContent = System.Convert.ToBoolean(prop.Value);

				if (prop.Key == "PackageUnderMyOrg")
					shareWithMyOrganization = System.Convert.ToBoolean(prop.Value);

				if (prop.Key == "PackageIsPublic")
					shareWithEveryone = System.Convert.ToBoolean(prop.Value);

				if (prop.Key == "PackageGroupIDs")
					sharingGroupIDs = System.Convert.ToString(prop.Value);

                if (prop.Key == "PackageCategories")
                    categories = prop.Value as string[];
            }
			return true;
		}
		#endregion
		#region Properties

		/// 
		/// Gets the value of the named property from the specified property set
		///  
		/// <returns>property value, or null if not found</returns>
		public object GetProperty(string propertyName, ePropertySet propSetType, string extension = "")
		{
			// Only the empty string is rejected here. A null name passes this check and reaches
			// the case-insensitive compare.
			if (propertyName == string.Empty)
				return null;
			//keep in mind whether this is a service extension property or not
			PropertySet propSet = GetPropertySet(propSetType, extension);
			
			return GetPropertyFromPropertySet(propSet, propertyName);
		}

		/// 
		/// Updates the named property in the specified property set, adding it if missing.
		///  
		/// <param name="obj">value to update the property with</param>
		/// <param name="extension">If this is set, will determine if is an extension PropertySet</param>
		/// <returns>success = True, failure = False</returns>
		public bool SetProperty(string propertyName, ePropertySet propSetType, object obj, string extension = "")
		{
			if (propertyName == string.Empty)
				return false;

			//keep in mind whether this is a service extension property or not
			PropertySet propSet = GetPropertySet(propSetType, extension);

			return UpdateProperty(propSet, propertyName, obj);
		}

		#endregion
		/// 
		/// Copies all of the props in the source to the destination if matching in propsettype
		/// </summary>
		/// <param name="source">source facade manifest</param>
		/// <param name="propSetType">type of the propertyset to copy</param>
		public bool CopyAllProperties(FacadeManifest source, ePropertySet propSetType, string extension ="")
		{
			if (source == null)
				return false;
			if (source == this)
				return true; //compatible

			//grab the properties of interest from each
			PropertySet sPropSet = source.GetPropertySet(propSetType, extension);
			PropertySet dPropSet = GetPropertySet(propSetType, extension);
			if (sPropSet == null || dPropSet == null)
				return false;
			if (sPropSet.PropertyArray == null)
				return false;

			//copy the array to the dest
			PropertySetProperty[] tempPropArray = sPropSet.PropertyArray
				.Select(p => p == null ? null : new PropertySetProperty { Key = p.Key, Value = p.Value })
				.ToArray();
			if (tempPropArray == null)
				return false;

			// The destination's whole property array is replaced, not merged. Keys that exist only
			// in the destination are lost.
			dPropSet.PropertyArray = tempPropArray;
			

			return true;
		}


		#region Capabilities
		/// 
		/// Gets the capability settings of the manifest document and
		/// puts them into a list of capability items.
		/// 
		/// <returns>list of all known capabilities, enabled where set in the manifest</returns>
		/// <remarks>This function builds a default list of all possible capabilities
		/// and enables those found in the webCapabilities property.</remarks>
		public CapabilityItem [] GetCapabilities(string extension = "")
		{
            //build a default list of all capabilities
            List<CapabilityItem> capList = new List<CapabilityItem>();
            CapabilityItem capInfo = new CapabilityItem();

            // This builds the full set of known capabilities in a fixed order. The manifest string
            // then only turns entries on.
            capInfo.Init("Query");
            capInfo.canModify = false;
            capList.Add(capInfo);

            capInfo.Init("Create");
            capInfo.canModify = true;
            capList.Add(capInfo);

            capInfo.Init("Update");
            capInfo.canModify = true;
            capList.Add(capInfo);

            capInfo.Init("Delete");
            capInfo.canModify = true;
            capList.Add(capInfo);

            capInfo.Init("Sync");
            capInfo.canModify = true;
            capList.Add(capInfo);


            capInfo.Init("Extract");
            capInfo.canModify = true;
            capList.Add(capInfo);

            capInfo.Init("Editing");
            capInfo.canModify = true;
            capList.Add(capInfo);

            capInfo.Init("Map");
            capInfo.canModify = true;
            capList.Add(capInfo);
            capInfo.Init("Data");
            capInfo.canModify = true;
            capList.Add(capInfo);

            capInfo.Init("ChangeTracking");
            capInfo.canModify = true;
            capList.Add(capInfo);

            capInfo.Init("Append");
            capInfo.canModify = true;
            capList.Add(capInfo);

            capInfo.Init("SharedTemplateEditing");
            capInfo.canModify = true;
            capList.Add(capInfo);

            //ImageServer supports these capabilities
            string[] imageServiceCapabilities = "Image,Metadata,Pixels,Mensuration,Catalog,Download,Edit,Uploads".Split(',');
            for (int count = 0; count < imageServiceCapabilities.Count(); count++)
            {
                capInfo.Init(imageServiceCapabilities[count]);
                // Index 0 is "Image". It always stays on, so it cannot be toggled, while the other
                // image capabilities can.
                capInfo.canModify = (count != 0);   //always on for image server, allow to toggle download for image svc
                capList.Add(capInfo);
            }

			//ogc operations
            //GetMap operation should always be enabled and
            // user should not be given the option to turn it off since ogc uses these.
			string[] ogcCapabilities = "GetCapabilities,GetMap,GetFeatureInfo,GetStyles,GetLegendGraphic,GetSchemaExtension".Split(',');
			for (int count = 0; count < ogcCapabilities.Count(); count++)
			{
				capInfo.Init(ogcCapabilities[count]);
                // Indexes 0 and 1 are GetCapabilities and GetMap, which stay fixed. The remaining
                // OGC operations can be toggled.
                capInfo.canModify = ( (count != 0) && (count != 1) );   //GetCapabilities is always on for ogc, GetMap always ON for OGC
				capList.Add(capInfo);
			}
            
			//now update the list with what's in the specified Manifest file
			CapabilityItem [] webCapabilities = capList.ToArray();

			//check webCapabilities for a string
            //the below property may be set when the map server exposes a website, or the
            //web capabilities are set on the configweb page of the smd.
            //web capabilities may or may not contain an op, should not hold this up
			string webCapString = string.Empty;
            object prop = GetProperty("webCapabilities", ePropertySet.ePropertySetInfo, extension);
            if(prop != null)
    			webCapString = prop.ToString();

			//parse the string for the appropriate options, enable only those in webCapabilities
			string[] webCaps = webCapString.Split(',');
			foreach (string webCap in webCaps)
			{
				string webCapNoSpaces = webCap.Trim();
				for (int count = 0; count < webCapabilities.Count(); count++)
				{
					// Names are compared without regard to case and after trimming, so " query"
					// enables "Query". Only the first matching entry is enabled.
					if (webCapabilities[count].name.ToLower() == webCapNoSpaces.ToLower())
					{
						webCapabilities[count].enabled = true;
						break;
					}
				}
			}
			return webCapabilities;
		}

		/// 
		/// Sets the Manifest file's Info.webCapabilities element using the specified web
		/// capabilities.
		/// List of capabilities are munged by looking at all capabilities that have their
		/// enable attribute set to true and any with enable false will be skipped.
		/// 
		/// <param name="capabilities">List of capabilities to save</param>
		public void SetCapabilities(CapabilityItem[] capabilities, string extension = "")
		{
			// This builds a comma-joined string without spaces, in array order, from the enabled
			// items only. For example, Query and Map enabled give "Query,Map". If nothing is
			// enabled, an empty string is stored.
			string capString = "";
			int capCount = capabilities.Count();
			for (int count = 0; count < capCount; count++)
			{
				if (capabilities[count].enabled)
				{
					if (capString.Length > 0)
						capString += ",";

					capString += capabilities[count].name;
				}
			}

            SetProperty("webCapabilities", ePropertySet.ePropertySetInfo, capString, extension);
		}
		#endregion
		#region Cache Size

		/// 
		/// Gets the estimated cache size
		/// </summary>
		/// <param name="useAccurateEstimate">true to use accurate algorithm false to only use simple algo</param>
		/// <param name="cacheEstimate">the computed result of the call in sizous</param>
		/// <param name="cacheDimension">the computed result of the call in sizetype</param>
		/// <returns>percentage of accuracy of the result.  100% is the most accurate.</returns>
		public double GetEstimatedCacheSize(bool useAccurateEstimate,
			ref double cacheEstimate, ref enumCacheExtentDimension cacheDimension)
		{
			float percentAccuracy = 100;
			cacheEstimate = 0;
			cacheDimension = enumCacheExtentDimension.dimensionUnknown;
			
			//check cacheinfos
			if (_SVCManifest.InitCacheLevels == null)
				return 0;
			if (_SVCManifest.InitCacheLevels.InitialCacheInfos == null)
				return 0;

			// With no minScale or maxScale selected, both levels come back as 0, so only level 0
			// is counted.
			int minLevel = GetMinSelectedScaleLevel();
			int maxLevel =GetMaxSelectedScaleLevel();
			ulong estCacheSize = 0;

			foreach (SVCInitialCacheInfo initInfo in _SVCManifest.InitCacheLevels.InitialCacheInfos)
			{
				if( (System.Convert.ToInt32(initInfo.LevelID) >= minLevel) && 
					(System.Convert.ToInt32(initInfo.LevelID) <= maxLevel))
				{
					// Sizes are summed as megabytes over the selected inclusive level range, and
					// each level's figure is added as given.
					estCacheSize+= System.Convert.ToUInt64(initInfo.Size);
				}
			}

			// The unit is chosen by size with base-1024 steps. For example, 500 gives 500 MB, 2048
			// gives 2.0 GB, and 1048576 gives 1.0 TB.
			if(estCacheSize < 1024)
			{
				//MB
				cacheEstimate = estCacheSize;
				cacheDimension = enumCacheExtentDimension.dimensionMegaByte;
			}
            else if (estCacheSize < (1024 * 1024))
            {
				//GB
				cacheEstimate = (estCacheSize / 1024.0);
				cacheDimension = enumCacheExtentDimension.dimensionGigaByte;
			}
			else
			{
				//TB
				cacheEstimate = estCacheSize / (1024.0 * 1024.0);
				cacheDimension = enumCacheExtentDimension.dimensionTerraByte;
			}

			// The returned accuracy is always 100 when cache infos exist and 0 when they are
			// missing. The useAccurateEstimate argument does not change the result.
			return percentAccuracy;
		}

        /// 
        /// getting the estimated tile count and size in MB
        /// </summary>
        /// <param name="estimatedTileCount">number of tiles estimated based on the selected level extent</param>
        /// <param name="estimatedTileSizeInMB">size of the level extent in MB</param>
        /// <returns>true if there is valid estimation or false if no valid estimation is possible</returns>
        public bool GetEstimatedTileInfo(ref long estimatedTileCount, ref long estimatedTileSizeInMB)
        {
            //check cacheinfos
            if (_SVCManifest.InitCacheLevels == null)
                return false;
            if (_SVCManifest.InitCacheLevels.InitialCacheInfos == null)
                return false;

            int minLevel = GetMinSelectedScaleLevel();
            int maxLevel = GetMaxSelectedScaleLevel();
            ulong numMB = 0;
            ulong numTiles = 0;

            foreach (SVCInitialCacheInfo initInfo in _SVCManifest.InitCacheLevels.InitialCacheInfos)
            {
                if ((System.Convert.ToInt32(initInfo.LevelID) >= minLevel) &&
                    (System.Convert.ToInt32(initInfo.LevelID) <= maxLevel))
                {
                    numMB += System.Convert.ToUInt64(initInfo.Size);
                    numTiles += System.Convert.ToUInt64(initInfo.NumberOfTiles);
                }
            }

            // The unsigned sums are cast to long, and the method returns true even when no level
            // falls in the range, in which case both results are 0.
            estimatedTileCount = (long)numTiles;
            estimatedTileSizeInMB = (long)numMB;

            return true;
        }
		#endregion

		#region Scale
		/// 
		/// Get the minimum possible scale.
		/// 
		/// <returns>value of the scale</returns>
		public int GetMinScaleLevel()
		{
			if (_SVCManifest.CacheSchema == null)
				return 0;
			if (_SVCManifest.CacheSchema.TileCacheInfo == null)
				return 0;
			if (_SVCManifest.CacheSchema.TileCacheInfo.LODInfos == null)
				return 0;
			//read in the smallest value from the cache
			int numLODs = _SVCManifest.CacheSchema.TileCacheInfo.LODInfos.Count();
			// When there are no LODs, this starting value of 1000000 is returned as the minimum
			// level.
			int minScale = 1000000;	//start out at a ridiculous max for compare
			for (int count = 0; count < numLODs; count++)
			{
				if(_SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].LevelID < minScale)
					minScale = _SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].LevelID;
			}
			return minScale;
		}

		/// 
		/// Get the maximum possible scale.
		/// 
		/// <returns>value of the scale</returns>
		public int GetMaxScaleLevel()
		{
			if (_SVCManifest.CacheSchema == null)
				return 0;
			if (_SVCManifest.CacheSchema.TileCacheInfo == null)
				return 0;
			if (_SVCManifest.CacheSchema.TileCacheInfo.LODInfos == null)
				return 0;
			//read in the largest value from the cache
			int numLODs = _SVCManifest.CacheSchema.TileCacheInfo.LODInfos.Count();
			// When there are no LODs, this starting value of -1000000 is returned as the maximum
			// level.
			int maxScale = -1000000;	//start out at a ridiculous min for compare
			for (int count = 0; count < numLODs; count++)
			{
				if(_SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].LevelID > maxScale)
					maxScale = _SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].LevelID;
			}
			return maxScale;
		}

		#endregion

		#region Extensions
		/// 
		/// Gets the specified SVCExtension this type name.
		/// 
		/// <param name="typeName">typeName of the extension to find</param>
		/// <returns>success = the matching extension, failure = null</returns>
        public SVCExtension GetExtension(string typeName)
		{
			if (_SVCManifest == null)
				return null;
			
			SVCConfiguration svcConfig = GetConfiguration();
			if (svcConfig == null)
				return null;
			
			foreach (SVCExtension extension in svcConfig.Definition.Extensions)
			{
				// The type name compare is exact and case-sensitive. The first matching extension
				// wins.
				if (extension.TypeName == typeName)
				{
					return extension;
				}
			}
			return null;
		}

        /// 
        /// Gets the SVCExtension type names.
        /// 
        /// <returns>success = array of type names, failure = null</returns>
        public string[] GetExtensionTypeNames()
        {
            if (_SVCManifest == null)
                return null;

            SVCConfiguration svcConfig = GetConfiguration();
            if (svcConfig == null)
                return null;
            List<string> typeNames = new List<string>();

            foreach (SVCExtension extension in svcConfig.Definition.Extensions)
            {
                typeNames.Add(extension.TypeName);
            }
            return typeNames.ToArray();
        }
		
		/// 
		/// Activates or Deactivates the specified extension type with the provided enum flag.
		/// </summary>
		/// <param name="isEnable">Flag to set the enable</param>
		/// <returns>success = true, failure = false</returns>
		public bool EnableExtension(string typeName, bool isEnable)
		{
			// Blank or whitespace-only type names are rejected before any lookup.
			if (string.IsNullOrWhiteSpace(typeName))
				return false;
			
			//get the existing prop
			SVCExtension extension = GetExtension(typeName);
			if (extension == null)
				return false;

			extension.Enabled = isEnable;
			return true;
		}

		#endregion

		#region ByReference Flag
		/// 
		/// This is passed in at the very beginning to the publish/analyze call and
		/// should not be expeced to change.
		/// 
		/// <param name="isByRef"></param>
		/// <returns>success = true, failure = false</returns>
		public bool SetByReferenceFlag(bool isByRef)
		{
			if (_SVCManifest == null)
				return false;
			_SVCManifest.ByReference = isByRef;
			return true;
		}

		/// 
		/// SMD References:
		/// Passed and loaded in at the very beginning to the publish/analyze call and
		/// should not be expeced to change.
		/// 
		/// <returns>success = true, failure = false</returns>
		public bool GetByReferenceFlag()
		{
			if (_SVCManifest == null)
				return false;
			return _SVCManifest.ByReference;
		}



		#endregion
		#region ServerDefinitionType

		/// 
		/// Sets the type of service definition to be used in creating an ArcGIS Server Service.
		/// 
		/// <param name="type">the service definition type</param>
		/// <returns>success = true, failure = false</returns>
		public bool SetServiceDefinitionType(esriServiceDefinitionType type)
		{
			if (_SVCManifest == null)
				return false;
			_SVCManifest.Type = type;
			return true;
		}

		/// 
		/// Gets the type of service definition used in creating an ArcGIS Server Service.
		/// 
		/// <returns>the service definition type, New if there is no manifest</returns>
		public esriServiceDefinitionType GetServiceDefinitionType()
		{
			if (_SVCManifest == null)
				return esriServiceDefinitionType.esriServiceDefinitionType_New;
			return _SVCManifest.Type;
		}

		#endregion
		#region SummaryAndTags
		/// 
		/// Sets the summary and tags properties in the Manifest file
		/// </summary>
		/// <param name="summary">Summary data to be set</param>
		/// <param name="tags">Tags data to be set</param>
		/// <param name="desciption">description for the item</param>
		/// <param name="credits">credit for the item</param>
		/// <param name="title">Title for the item</param>
		public void SetSummaryAndTags(string summary, string[] tags, 
			string desciption, string credits, string title)
		{
			if (_SVCManifest.ItemInfo == null)
				_SVCManifest.ItemInfo = new ItemInfo();
			_SVCManifest.ItemInfo.Snippet = summary;
			_SVCManifest.ItemInfo.Tags = tags.ToArray();

			_SVCManifest.ItemInfo.Description = desciption;
			_SVCManifest.ItemInfo.Credits = credits;
			_SVCManifest.ItemInfo.Title = title;
		}
		#endregion
		#region SaveManifest
		/// 
		/// Saves the document to a specified path.
		/// 
		/// <param name="sdDraftFilePath"></param>
		/// <returns></returns>
		public bool SaveManifest(string sdDraftFilePath)
		{
			if (sdDraftFilePath == null)
				return false;

			string serializedString = new GISClientSerializer().SerializeObject(_SVCManifest);

			//tag the <ItemInfo> xml element with its type
			Regex reg = new Regex("<ItemInfo>");
			// Every "<ItemInfo>" opening tag gets the xsi:type attribute. A tag that already
			// carries attributes does not match and is left as it is.
			string result = reg.Replace(serializedString, "<ItemInfo xsi:type='typens:ItemInfo'>");
			
			//store the file out as utf8 - utf8 is not inherited from the
			// servicemanifest.xml template.xml...
			using (var manifestXml = new XmlTextWriter(sdDraftFilePath, Encoding.UTF8))
			{
				manifestXml.WriteRaw(result);
				// The file is created or overwritten at the given path. A failing write throws rather
				// than returning false.
				manifestXml.Close();
			}
			
			return true;
		}
		#endregion
		#region Scale
		/// <summary>
		/// Gets the Scale Level Info for the ScaleKeyDouble
		/// If getMinScale, gets the scale level for the min scale.
		/// Else, gets the scale level for the max scale.
		/// </summary>
		/// <param name="getMinScale"></param>
		/// <returns></returns>
		private LODInfo GetSelectedLODInfo(bool getMinScale)
		{
			//Get the ScaleKeyDouble value from the Config Properties
			object scaleValue = GetProperty(getMinScale?"minScale":"maxScale" , ePropertySet.ePropertySetConfigurationProperties);
			if (scaleValue == null || string.IsNullOrWhiteSpace(scaleValue.ToString()))
				return null;

			//compare the scale values from the cache and return the matching index
			double scaleKeyValue = Convert.ToDouble(scaleValue, System.Globalization.CultureInfo.InvariantCulture);

			if (_SVCManifest.CacheSchema == null)
				return null;
			if (_SVCManifest.CacheSchema.TileCacheInfo == null)
				return null;
			if (_SVCManifest.CacheSchema.TileCacheInfo.LODInfos == null)
				return null;

			int numLODs = _SVCManifest.CacheSchema.TileCacheInfo.LODInfos.Count();
			for (int count = 0; count < numLODs; count++)
			{
				// With the default epsilon this is effectively exact equality, so a scale only
				// matches the stored LOD value bit for bit.
				if (CompareDouble(scaleKeyValue, _SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].Scale))
					return _SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count];
			}

            //any scale value requested greater than the max, should return the max scale
            //because the value will be interpreted as a MaxScale value instead of just a scale

            //similar, any scale less than the minimum available should return the min scale
            if (!getMinScale)
                return _SVCManifest.CacheSchema.TileCacheInfo.LODInfos[numLODs - 1];

            //this value does not exist in the cache - return min scale
            return _SVCManifest.CacheSchema.TileCacheInfo.LODInfos[0];
		}

		/// <summary>
		/// Gets the Scale Level Integer for the ScaleKeyDouble
		/// If getMinScale, gets the scale level for the min scale.
		/// Else, gets the scale level for the max scale.
		/// </summary>
		/// <param name="getMinScale"></param>
		/// <returns></returns>
		private int GetSelectedScaleLevel(bool getMinScale)
		{
			LODInfo lodInfo = GetSelectedLODInfo(getMinScale);
			if (lodInfo == null)
				return 0;

			return lodInfo.LevelID;
		}
		
		/// <summary>
		/// Returns the Minimum Scale Level of the Cache
		/// </summary>
		/// <returns></returns>
		public int GetMinSelectedScaleLevel()
		{
			return GetSelectedScaleLevel(true);
		}

		/// <summary>
		/// Sets the Scale Level and returns the old ScaleLevel.
		/// </summary>
		/// <param name="setMinScaleLevel"></param>
		/// <param name="selectedScaleLevel"></param>
		/// <returns></returns>
		private int SetSelectedScaleLevel(bool setMinScaleLevel, int selectedScaleLevel)
		{
			//store the old value
			int oldScaleLevel = GetSelectedScaleLevel(setMinScaleLevel);
		
			//check first that its within the range of available levels
			if (selectedScaleLevel < GetMinScaleLevel() || selectedScaleLevel > GetMaxScaleLevel())
			{
				// A return of -1 means nothing was written. Otherwise the return value is the
				// previous level, which may be 0 when no previous selection existed.
				return -1;
			}

			//get the scale at the index
			double scaleAtIndex = GetScale(selectedScaleLevel);

			//set the ScaleKeyDouble value in the Config Properties
			SetProperty(setMinScaleLevel?"minScale":"maxScale" , ePropertySet.ePropertySetConfigurationProperties, scaleAtIndex);
			if (setMinScaleLevel)
				_SVCManifest.ItemInfo.MinScale = scaleAtIndex;
			else
				_SVCManifest.ItemInfo.MaxScale = scaleAtIndex;
			return oldScaleLevel;
		}

		/// <summary>
		/// Sets the minimum scale level for the compact cache extent.  This 
		/// function will update the minimum scale element in the xml file.
		/// </summary>
		/// <param name="minSelectedScaleLevel"> - Scale level to update minimum
		/// extent of cache with...</param>
		/// <returns>Old level</returns>
		/// <remarks>Updates the xml file element: "Definition.ConfigurationProperties.PropArray[].Key"
		/// --with-- Key.name = "minScale"
		/// Updates the xml file element: "Definition.ConfigurationProperties.PropArray[].Value"
		/// --with-- Value = the scale at the selected level
		/// </remarks>
		public int SetMinSelectedScaleLevel(int minSelectedScaleLevel)
		{
			return SetSelectedScaleLevel(true, minSelectedScaleLevel);
		}

		/// <summary>
		/// Returns the Maximum Scale Level of the Cache if Found, else returns zero.
		/// </summary>
		/// <returns></returns>
		public int GetMaxSelectedScaleLevel()
		{
			return GetSelectedScaleLevel(false);
		}

		/// <summary>
		/// Sets the maximum scale level for the compact cache extent.  This 
		/// function will update the maximum scale element in the xml file.
		/// </summary>
		/// <param name="maxSelectedScaleLevel"></param>
		/// <returns>Old level</returns>
		public int SetMaxSelectedScaleLevel(int maxSelectedScaleLevel)
		{
			return SetSelectedScaleLevel(false, maxSelectedScaleLevel);
		}

		/// <summary>
		/// Gets the Scale corresponding to the Scale Level.
		/// </summary>
		/// <param name="scaleLevel"></param>
		/// <returns></returns>
		public double GetScale(int scaleLevel)
		{
			if (_SVCManifest.CacheSchema.TileCacheInfo.LODInfos == null)
				return 0;

			int numLODs = _SVCManifest.CacheSchema.TileCacheInfo.LODInfos.Count();
			for (int count = 0; count < numLODs; count++)
			{
				if (_SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].LevelID == scaleLevel)
					return _SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].Scale;
			}
			// A return of 0 means the level was not found. It is also returned when there are no
			// LODs.
			return 0;
		}

		/// 
		/// Gets the Resolution corresponding to the Scale Level.
		/// 
		/// <param name="scaleLevel"></param>
		/// <returns></returns>
		public double GetResolution(int scaleLevel) 
		{
			if (_SVCManifest.CacheSchema.TileCacheInfo.LODInfos == null)
				return 0;

			int numLODs = _SVCManifest.CacheSchema.TileCacheInfo.LODInfos.Count();
			for (int count = 0; count < numLODs; count++)
			{
				if (_SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].LevelID == scaleLevel)
					return _SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].Resolution;
			}
			return 0;
		}

		/// <summary>
		/// Gets the Scale Level for a particular scale. 
		/// Returns -1 if the specified scale value is not found.
		/// </summary>
		/// <param name="scale"></param>
		/// <returns></returns>
		/// <remarks>This function will search the cache levels to find 
		/// what level is at that scale value.
		/// </remarks>
		public int GetLevel(double scale)
		{
			int numLODs = _SVCManifest.CacheSchema.TileCacheInfo.LODInfos.Count();
			for (int count = 0; count < numLODs; count++)
			{
				if (CompareDouble(_SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].Scale, scale))
					return _SVCManifest.CacheSchema.TileCacheInfo.LODInfos[count].LevelID;
			}
			// A return of -1 means no LOD has exactly this scale, using the same exact compare as
			// above.
			return -1;
		}
		#endregion

		#region RemoveProperty
		/// 
		/// Removes the named property from the specified property set.
		///  
		/// <param name="extension">If this is set, will determine if is an extension PropertySet</param>
		/// <returns>success = True, failure = False</returns>
		public bool RemoveProperty(string propertyName, ePropertySet propSetType, string extension = "")
		{
			if (propertyName == string.Empty)
				return false;
			//keep in mind whether this is a service extension property or not
			PropertySet propSet = GetPropertySet(propSetType, extension);

			return RemoveProperty(propSet, propertyName);
		}
		#endregion

		#region Private Functions

		private PropertySet GetPropertySet(ePropertySet propSetType, string extension = "")
		{
			//keep in mind whether this is a service extension property or not
			if (string.IsNullOrWhiteSpace(extension))
			{
				// Without an extension name, configuration properties, info and props come from
				// the first configuration's definition. Staging settings come from the manifest
				// itself.
				if (propSetType == ePropertySet.ePropertySetConfigurationProperties ||
					propSetType == ePropertySet.ePropertySetInfo ||
					propSetType == ePropertySet.ePropertySetProps)
				{
					SVCConfiguration config = GetConfiguration();
					if (config == null)
						return null;

					if (propSetType == ePropertySet.ePropertySetConfigurationProperties)
						return config.Definition.ConfigurationProperties;
					else if (propSetType == ePropertySet.ePropertySetInfo)
						return config.Definition.Info;
					else if (propSetType == ePropertySet.ePropertySetProps)
						return config.Definition.Props;
				}
				else if (propSetType == ePropertySet.ePropertySetMetaData)
				{
					// Metadata has no property set here, so every get, set or remove on it fails
					// or returns null.
					return null;
				}
				else if (propSetType == ePropertySet.ePropertySetStagingSettings)
				{
					return _SVCManifest.StagingSettings;
				}
			}
			else //there is a extension
			{
				//currently this only works for info and props.
				if (propSetType == ePropertySet.ePropertySetInfo || propSetType == ePropertySet.ePropertySetProps)
				{
					SVCExtension serviceExtension = GetExtension(extension);
					if (serviceExtension == null)
						return null;

					if (propSetType == ePropertySet.ePropertySetInfo)
						return serviceExtension.Info;
					else if (propSetType == ePropertySet.ePropertySetProps)
						return serviceExtension.Props;
				}
			}
			
			//couldn't find it in the expected range
			return null; //none found
		}
		
		private object GetPropertyFromPropertySet(PropertySet propertySet, string propertyName)
		{
			if (propertySet == null)
				return null;
			if (propertySet.PropertyArray == null)
				return null;

			//find the property with that name in the property set array
			foreach (GISClient.PropertySetProperty property in propertySet.PropertyArray)
			{
				// The key match ignores case, so "MinScale" and "minScale" refer to the same
				// property.
				if (property.Key.ToLower() == propertyName.ToLower())
					return property.Value;
			}
				
			return null;
		}
		
		private bool UpdateProperty(PropertySet propertySet, string propertyName, object obj)
		{
			if (propertySet == null)
				return false;
			if (propertySet.PropertyArray == null)
				propertySet.PropertyArray = new PropertySetProperty[0];

			//find the property with that name in the property set array
			int count = 0;
			foreach (GISClient.PropertySetProperty property in propertySet.PropertyArray)
			{
				if (property.Key.ToLower() == propertyName.ToLower())
				{
					// The first case-insensitive match is updated and keeps its original key
					// spelling.
					property.Value = obj;
					return true;
				}
				count++;
			}
			//the property was not found, so add it to the array
			GISClient.PropertySetProperty propSetItem = new PropertySetProperty();
			propSetItem.Key = propertyName;
			propSetItem.Value = obj;
			
			//finish writing, insert our property set info at the end with
			// the rest of them
			var newPropSet = propertySet.PropertyArray.ToList();
            newPropSet.Add(propSetItem);
			propertySet.PropertyArray = newPropSet.ToArray( );
			return true;
		}
	
		private bool CompareDouble(double d1, double d2, double epsilon = double.Epsilon)
        {
			return Math.Abs(d1 - d2) <= epsilon;
		}

        private bool RemoveProperty(PropertySet propertySet, string propertyName)
        {
            if (propertySet == null)
                return false;
            if (propertySet.PropertyArray == null)
                return true;
            //The properties in the PropertySet are in an array, so rebuild that array
            //without the item we're removing.

            bool found = false;
            List<PropertySetProperty> newArray = new List<PropertySetProperty>();
            foreach (GISClient.PropertySetProperty property in propertySet.PropertyArray)
            {
                // Every entry matching the name, ignoring case, is dropped, including duplicates.
                if (property.Key.ToLower() == propertyName.ToLower())
                {
                    found = true;
                    continue;
                }
                newArray.Add(property);
            }
            if (found)
                propertySet.PropertyArray = newArray.ToArray();
			// The method returns true whether or not the key existed. False only means there was
			// no property set.
			return true;
        }

		#endregion
		
	}
}
