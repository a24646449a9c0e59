/*
 * Holds the option values of a mobile map package share as plain settable flags and strings; the
 * constructor creates the locator list empty, so a new instance never has a null list.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Sharing
{
    internal class MobileMapPackageProperties : PackageProperties
    {
        public bool enableAnonymousUse { get; set; }
        public bool clip { get; set; }
        public bool currentDisplayExtent { get; set; }       
        public bool areaOfInterest { get; set; }
        public string areaOfInterestPath { get; set; }
        public bool includeLocator { get; set; }
        public bool referenceOnlineContent { get; set; }
        public bool mapExpiration { get; set; }
        public bool expiredAllowToOpen { get; set; }
        public string expirationDate { get; set; } 
        public string mapExpirationMessage { get; set; }
        public List<string> inputLocatorsList { get; set; }

        public MobileMapPackageProperties()
        {
            inputLocatorsList = new List<string>();
        }
    }
}
