/*
 * Holds the details of one published service in public fields. The default constructor leaves
 * every string empty and the collections empty. The full constructor splits folder-qualified names
 * on '/' into a folder part and a name part, then copies the other arguments as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Sharing
{
  internal class ServiceInfo
  {
    public string _serviceName;
    public string _extractServiceName;
    public string _serviceFolderName;
    public string _serviceTitle;
    public string _folderID;
    public string _folderName;
    public bool _isHosted;
    public bool _byRef;
    public bool _isCachedMap;
    public string _serviceType;
    public string _uRL;
    public string _privateURL;
    public string _connectionID;
    public string _allProperties;
    public Dictionary<string, bool> _existingSOEs;
    public string[] _selectedCategories;

    public ServiceInfo()
    {
      _serviceName = "";
      _extractServiceName = "";
      _serviceFolderName = "";
      _serviceTitle = "";
      _folderID = "";
      _folderName = "";
      _isHosted = false; 
      _byRef = false;
      _isCachedMap = false;
      _serviceType = "";
      _uRL = "";
      _privateURL = "";
      _connectionID = "";
      _allProperties = "";
      _existingSOEs = new Dictionary<string, bool>();
      _selectedCategories = new string[0];
    }

    public ServiceInfo(string serviceName, string extractServiceName, string serviceTitle, string folderID, string folderName, bool isHosted,
                                                                                            bool byRef, string serviceType,  string uRL, string privateURL, 
                                                                                            string connectionID, string allProperties, string[] selectedCategories)
    {
      // Calling Contains on a null serviceName throws NullReferenceException. Without a '/',
      // _serviceFolderName is never assigned here and stays null.
      if (serviceName.Contains("/"))
      {
        string[] nameParts = serviceName.Split('/');
        long k = 0;
        foreach (var part in nameParts)
        {
          // Only the first two segments are used: "Folder/Map" gives folder "Folder" and name
          // "Map". "A/B/C" gives folder "A" and name "B", and "C" is dropped.
          if (k == 0)
            _serviceFolderName = part;
          else if (k == 1)
            _serviceName = part;
          k++;
        }
      }
      else
      {
        _serviceName = serviceName;
      }

      // Always takes the segment after the first '/'. "Folder/Map" gives "Map", and "Folder/"
      // gives an empty string.
      if (extractServiceName.Contains("/"))
      {
        string[] extractServiceNameParts = extractServiceName.Split('/');
        _extractServiceName = extractServiceNameParts[1];
      }
      else
      {
        _extractServiceName = extractServiceName;
      }
      
      _serviceTitle = serviceTitle;
      _folderID = folderID;
      _folderName = folderName;
      _isHosted = isHosted;
      _byRef = byRef;
      // This constructor always sets the cached-map flag to false. No argument can change it.
      _isCachedMap = false;
      _serviceType = serviceType;
      _uRL = uRL;
      _privateURL = privateURL;
      _connectionID = connectionID;
      _allProperties = allProperties;

      // Starts with an empty SOE map. The categories array is stored by reference, not copied.
      _existingSOEs = new Dictionary<string, bool>();
      _selectedCategories = selectedCategories;
    }
  }
}
