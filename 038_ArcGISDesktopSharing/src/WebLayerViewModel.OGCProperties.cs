/*
 * Maps the sharing pane's WFS, WMS, WCS and KML settings onto bindable view-model properties, and
 * gates which of these capabilities can be offered. When FeatureService is true, WFS settings are
 * kept as strings in the HostWFSProps dictionary; otherwise they are read and written through
 * SharingUtilities on a manifest under the matching server extension name, with flags stored as
 * "true" or "false". The Can* properties combine the service kind, table-only and hosted flags
 * with the portal version. InitialOGCProperties rebuilds the WFS, WMS and WCS property collections
 * with defaults and runs when HostWFSEnabled is set. Setters raise change notification, and the
 * commands open file browsers or property pages.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Mime;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Input;
using DesktopApp = ArcGIS.Desktop.Framework;
using Item = ArcGIS.Desktop.Core.Item;
using Version = System.Version;

namespace ArcGIS.Desktop.Sharing
{
    internal partial class WebLayerViewModel : PackageViewModelBase, ArcGIS.Desktop.Internal.Framework.Utilities.IMultiSelectTreeViewModel
    {
        #region OGC properties

        #region Shared OGC properties

        #endregion

        #region WFS Capabilities

        /// <summary>
        /// Exposes the WFS 2.0 axis order as one of the two display labels in AxisOrderList, while
        /// storage holds the token "LongLat" or "LatLong". Longitude/latitude is the default
        /// wherever no token is stored yet.
        /// </summary>
        public string SWAPWFS200
        {
            get
            {
                // Hosted feature services keep the token in HostWFSProps. Reading this getter
                // first seeds "LongLat" when the key is absent, so the getter itself can add an
                // entry to the dictionary.
                if (FeatureService)
                {
                    if (!HostWFSProps.ContainsKey("axisOrderWFS20"))
                        HostWFSProps.Add("axisOrderWFS20", "LongLat");

                    // This comparison is case sensitive, unlike the manifest branch below, which
                    // lowercases both sides before comparing.
                    if (HostWFSProps["axisOrderWFS20"] == "LongLat")
                        return Resources.AxisOrderLongitudeLatitude;
                    else
                        return Resources.AxisOrderLatitudeLongitude;
                }
                else
                {
                    // With no manifest the label defaults to latitude/longitude. This is the
                    // opposite of the default used when a manifest exists but holds no recognised
                    // token.
                    if (DynamicManifest == null)
                        return Resources.AxisOrderLatitudeLongitude;

                    // Lowercasing both sides makes "longlat", "LONGLAT" and "LongLat" all match.
                    if (SharingUtilities.GetPropertyValue(DynamicManifest, WebLayerViewModel.WFSServerExtension,
                        "axisOrderWFS20", ePropertySet.ePropertySetProps).ToLower() == "LongLat".ToLower())
                        return Resources.AxisOrderLongitudeLatitude;

                    if (SharingUtilities.GetPropertyValue(DynamicManifest, WebLayerViewModel.WFSServerExtension,
                        "axisOrderWFS20", ePropertySet.ePropertySetProps).ToLower() == "LatLong".ToLower())
                        return Resources.AxisOrderLatitudeLongitude;

                    // Neither token matched, so "LongLat" is written into the manifest and its
                    // label returned. The UI and the stored manifest then agree from this point
                    // on.
                    SharingUtilities.SetPropertyValue(DynamicManifest, WFSServerExtension, "axisOrderWFS20", "LongLat");
                    return Resources.AxisOrderLongitudeLatitude;
                }
            }
            set
            {
                if (FeatureService)
                {
                    // Only the exact latitude/longitude label maps to "LatLong". Any other string,
                    // including null, is stored as "LongLat".
                    HostWFSProps["axisOrderWFS20"] = value == Resources.AxisOrderLatitudeLongitude ? "LatLong" : "LongLat";
                }
                else
                {
                    SharingUtilities.SetPropertyValue(DynamicManifest, WFSServerExtension, "axisOrderWFS20",
                        value == Resources.AxisOrderLatitudeLongitude ? "LatLong" : "LongLat");
                }
                NotifyPropertyChanged("SWAPWFS200");
            }
        }

        /// <summary>
        /// Controls whether WFS transactions are enabled, stored as "true" or "false" in
        /// HostWFSProps or the manifest. It reads false when nothing is stored.
        /// </summary>
        public bool WFSEnableTransactions
        {
            get
            {
                if (FeatureService)
                {
                    // Seeds "false" so that later reads and the published WFS settings both
                    // contain the key.
                    if (!HostWFSProps.ContainsKey("enableTransactions"))
                        HostWFSProps.Add("enableTransactions", "false");

                    // An exact match on "true" is required. A stored "True" reads as false here,
                    // whereas the manifest branch lowercases the value first.
                    return HostWFSProps["enableTransactions"] == "true";
                }
                else
                {
                    if (DynamicManifest == null)
                        return false;

                    if (SharingUtilities.GetPropertyValue(DynamicManifest, WFSServerExtension, "enableTransactions",
                        ePropertySet.ePropertySetProps).ToLower() == "true")
                        return true;

                    return false;
                }
            }
            set
            {
                if (FeatureService)
                {
                    HostWFSProps["enableTransactions"] = value ? "true" : "false";
                }
                else
                {
                    SharingUtilities.SetPropertyValue(DynamicManifest, WFSServerExtension, "enableTransactions",
                        value ? "true" : "false");
                }
                NotifyPropertyChanged("WFSEnableTransactions");
            }
        }

        /// <summary>
        /// Toggles whether a default maximum feature count applies. It pairs with
        /// MaxFeaturesReturned, which holds the count itself under "defMaxFeaturesValue".
        /// </summary>
        public bool WFSEnableMaxNumberFeatures
        {
            get
            {
                if (FeatureService)
                {
                    // Same seeding pattern as the other WFS flags: a missing key is added as
                    // "false" on first read.
                    if (!HostWFSProps.ContainsKey("enableDefMaxFeatures"))
                        HostWFSProps.Add("enableDefMaxFeatures", "false");

                    return HostWFSProps["enableDefMaxFeatures"] == "true";
                }
                else
                {
                    if (DynamicManifest == null)
                        return false;

                    if (SharingUtilities.GetPropertyValue(DynamicManifest, WFSServerExtension, "enableDefMaxFeatures",
                        ePropertySet.ePropertySetProps).ToLower() == "true")
                        return true;

                    return false;
                }
            }
            set
            {
                if (FeatureService)
                {
                    HostWFSProps["enableDefMaxFeatures"] = value ? "true" : "false";
                }
                else
                {
                    SharingUtilities.SetPropertyValue(DynamicManifest, WFSServerExtension, "enableDefMaxFeatures",
                        value ? "true" : "false");
                }
                NotifyPropertyChanged("WFSEnableMaxNumberFeatures");
            }
        }

        /// <summary>
        /// Resolves the WFS default maximum feature count. It starts at 1000, lets HostWFSProps
        /// supply a value for feature services, and then lets a parsable manifest value override
        /// either. Any result of zero or less is replaced by 1000.
        /// </summary>
        public int MaxFeaturesReturned
        {
            get
            {
                int result = 1000;
                if (FeatureService)
                {
                    // The seeded value is "1000", which is the string form of the initial result.
                    if (!HostWFSProps.ContainsKey("defMaxFeaturesValue"))
                        HostWFSProps.Add("defMaxFeaturesValue", result.ToString());

                    result = Convert.ToInt32(HostWFSProps["defMaxFeaturesValue"]);
                }
                // This block runs whenever a manifest exists, not only for non-feature services.
                // For example, HostWFSProps holding "500" and a manifest holding "2000" returns
                // 2000.
                if (DynamicManifest != null)
                {
                    var featuresString = SharingUtilities.GetPropertyValue(DynamicManifest, WFSServerExtension,
                        "defMaxFeaturesValue", ePropertySet.ePropertySetProps);
                    // A non-numeric manifest string such as "abc" makes Convert.ToInt32 throw. The
                    // catch keeps the value already found, so "abc" after a dictionary value of
                    // "500" still returns 500.
                    try
                    {
                        if (featuresString != null)
                            result = Convert.ToInt32(featuresString);
                    }
                    catch
                    {
                        // do nothing
                    }
                }
                // For example, a stored "0" or "-5" is returned as 1000 rather than as a count
                // that would return no features.
                if (result <= 0)
                    result = 1000; // default value for this property

                return result;
            }
            // Writes to HostWFSProps for feature services and to the manifest otherwise. The
            // setter does not check the range, so a value of 0 is stored but later reads back as
            // 1000.
            set
            {
                if (FeatureService)
                {
                    HostWFSProps["defMaxFeaturesValue"] = value.ToString();
                }
                else
                {
                    SharingUtilities.SetPropertyValue(DynamicManifest, WFSServerExtension, "defMaxFeaturesValue",
                        value.ToString());
                }
                NotifyPropertyChanged("MaxFeaturesReturned");
            }
        }

        /// <summary>
        /// A new list is built on each read. Its labels are the exact strings that SWAPWFS200
        /// compares against and returns.
        /// </summary>
        public List<string> AxisOrderList
        {
            get
            {
                return new List<String> { Resources.AxisOrderLongitudeLatitude, Resources.AxisOrderLatitudeLongitude };
            }
        }

        #endregion

        #region OGC Access Policy

        /// <summary>
        /// WFS can be offered in two cases. The first is a map service that copies no data and is
        /// shared to a portal at 6.4 or later, and is neither a hosted map image layer nor
        /// table-only. The second is a feature service on a portal above 3.10 that is not an
        /// overwrite, configuration-only or offline service definition share, and is not
        /// table-only.
        /// </summary>
        public bool CanShareWFSSOE
        {
            get
            {
                // System.Version compares each component as a number, so 3.9 is below 3.10 and
                // 11.1 is at or above 6.4. Keep these literals in Version form rather than
                // comparing them as strings.
                return (AvoidCopyingData && DynamicMapService && !_hostedMapImageLayer && !_tableOnly && DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("6.4")) ||
                    (FeatureService && DockPaneVM.PortalVersion > new Version("3.10") && !Overwrite && !_tableOnly && !ConfigOnly && !OfflineServiceDefinition);
            }
        }

        public bool CanShareWMSSOE
        {
            get
            {
                // Image services can always offer WMS. Map services can offer it only when they
                // are neither hosted map image layers nor table-only, and no portal version is
                // checked.
                return (DynamicMapService && !_hostedMapImageLayer && !_tableOnly) || ImageService;
            }
        }

        public bool CanShareOGCSOE
        {
            get
            {
                // OGC sharing needs a non-hosted, non-table-only map service and a portal version
                // of at least 10.1.
                return DynamicMapService && !_hostedMapImageLayer && !_tableOnly && DockPaneVM.PortalVersion >= new Version("10.1");
            }
        }

        /// <summary>
        /// Created on first access, so callers never receive null. For feature services it is the
        /// only store for the WFS settings above.
        /// </summary>
        public Dictionary<string, string> HostWFSProps
        {
            get
            {
                if (_hostWFSProps == null)
                    _hostWFSProps = new Dictionary<string, string>();

                return _hostWFSProps;
            }
        }

        public bool HostWFSEnabled
        {
            get
            {
                return _hostWFSEnabled;
            }
            set
            {
                SetProperty(ref _hostWFSEnabled, value, () => HostWFSEnabled);
                // Each call that passes this check runs InitialOGCProperties. That call clears and
                // refills the WFS, WMS and WCS property collections, so values typed into them are
                // reset.
                if (HostWFSProps.Count <= 10) // if not from json
                {
                    InitialOGCProperties();
                }
            }
        }
        #endregion

        #region WMS Capabilities

        /// <summary>
        /// Reads and writes the WMS GetFeatureInfo capability flag in the current manifest through
        /// the two capability helpers at the end of this class.
        /// </summary>
        public bool WMSGetFeatureInfo
        {
            get
            {
                return IsCapabilityEnabled(WMSServerExtension, "GetFeatureInfo");
            }
            set
            {
                // SetExtensionCapability also forces GetCapabilities and GetMap on for WMS, so
                // toggling this flag cannot switch those two off.
                SetExtensionCapability(WMSServerExtension, "GetFeatureInfo", value);
                NotifyPropertyChanged("WMSGetFeatureInfo");
            }
        }

        public bool WMSGetLegendGraphic
        {
            get
            {
                return IsCapabilityEnabled(WMSServerExtension, "GetLegendGraphic");
            }
            set
            {
                SetExtensionCapability(WMSServerExtension, "GetLegendGraphic", value);
                NotifyPropertyChanged("WMSGetLegendGraphic");
            }
        }

        public bool WMSGetStyles
        {
            get
            {
                return IsCapabilityEnabled(WMSServerExtension, "GetStyles");
            }
            set
            {
                SetExtensionCapability(WMSServerExtension, "GetStyles", value);
                NotifyPropertyChanged("WMSGetStyles");
            }
        }

        public bool WMSGetSchemaExtension
        {
            get
            {
                return IsCapabilityEnabled(WMSServerExtension, "GetSchemaExtension");
            }
            set
            {
                SetExtensionCapability(WMSServerExtension, "GetSchemaExtension", value);
                NotifyPropertyChanged("WMSGetSchemaExtension");
            }
        }

        #endregion

        #region WMS properties

        //the WMS custom manifest doesn't work in extraction step, so start with enter WMS properties
        public bool EnterWMSProperties
        {
            get
            {
                // EnterWMSProperties and UseExternalWMSFile are two views of the same
                // "customGetCapabilities" key, so one always reads as the opposite of the other.
                // With no manifest, entering the properties manually is the default.
                var manifest = GetCurrentManifest();
                if (manifest != null && SharingUtilities.GetPropertyValue(manifest, WMSServerExtension, "customGetCapabilities",
                    ePropertySet.ePropertySetProps).ToLower() == "true")
                    return false;

                return true;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                {
                    // Only a true value writes anything; setting false is ignored. The pair
                    // behaves like radio buttons, where the option being selected writes its own
                    // value.
                    if (value)
                        SharingUtilities.SetPropertyValue(manifest, WMSServerExtension, "customGetCapabilities", "false");
                }
                NotifyPropertyChanged("EnterWMSProperties");
            }
        }

        public bool UseExternalWMSFile
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null && SharingUtilities.GetPropertyValue(manifest, WMSServerExtension, "customGetCapabilities",
                    ePropertySet.ePropertySetProps).ToLower() == "true")
                    return true;

                return false;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                {
                    // Writes "true" only. Clearing this option relies on EnterWMSProperties being
                    // set to true, which writes "false" to the shared key.
                    if (value)
                        SharingUtilities.SetPropertyValue(manifest, WMSServerExtension, "customGetCapabilities", "true");
                }
                NotifyPropertyChanged("UseExternalWMSFile");
            }
        }

        /// <summary>
        /// Reads "inheritLayerNames" as a flag, treating anything other than a case-insensitive
        /// "true" as false. With no manifest the setter only raises the change notification.
        /// </summary>
        public bool WMSUseLayerName
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null && SharingUtilities.GetPropertyValue(manifest, WMSServerExtension, "inheritLayerNames",
                    ePropertySet.ePropertySetProps).ToLower() == "true")
                    return true;

                return false;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    SharingUtilities.SetPropertyValue(manifest, WMSServerExtension, "inheritLayerNames", value ? "true" : "false");
                NotifyPropertyChanged("WMSUseLayerName");
            }
        }

        /// <summary>
        /// Same flag pattern as WMSUseLayerName, stored under "inheritServiceLayerIDs".
        /// </summary>
        public bool WMSUseServiceLayerIDs
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null && SharingUtilities.GetPropertyValue(manifest, WMSServerExtension, "inheritServiceLayerIDs",
                    ePropertySet.ePropertySetProps).ToLower() == "true")
                    return true;

                return false;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    SharingUtilities.SetPropertyValue(manifest, WMSServerExtension, "inheritServiceLayerIDs", value ? "true" : "false");
                NotifyPropertyChanged("WMSUseServiceLayerIDs");
            }
        }

        public bool WMSUseServiceLayerIDsVisibility
        {
            get
            {
                // The lifted comparison is false when SelectedFederatedServer is null, so without
                // a selected server the option shows only for offline service definitions that
                // target Enterprise 11.
                if ((SelectedFederatedServer?.ServerVersion > 12) || (OfflineServiceDefinition && OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionEnterprise11))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Stored under "Reaspect", with the same true/false pattern as the other WMS flags.
        /// </summary>
        public bool WMSForceMapReaspect
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null && SharingUtilities.GetPropertyValue(manifest, WMSServerExtension, "Reaspect",
                    ePropertySet.ePropertySetProps).ToLower() == "true")
                    return true;

                return false;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    SharingUtilities.SetPropertyValue(manifest, WMSServerExtension, "Reaspect", value ? "true" : "false");
                NotifyPropertyChanged("WMSForceMapReaspect");
            }
        }

        /// <summary>
        /// Returns the WMS identify tolerance in pixels, defaulting to 3.
        /// </summary>
        public int WMSIdentifyTolerancePixels
        {
            get
            {
                int defaultTolerance = 3;
                FacadeManifest currentManifest = GetCurrentManifest();
                if (currentManifest != null)
                {
                    String value = SharingUtilities.GetPropertyValue(currentManifest, WMSServerExtension, "IdentifyToleranceInPixel",
                        ePropertySet.ePropertySetProps);

                    // An empty or missing value is written back as "3" before being returned, so
                    // the manifest then carries an explicit tolerance.
                    if (string.IsNullOrEmpty(value))
                    {
                        SharingUtilities.SetPropertyValue(currentManifest, WMSServerExtension, "IdentifyToleranceInPixel",
                            defaultTolerance.ToString());
                        return defaultTolerance;
                    }

                    // A non-numeric stored value such as "x" returns 3 without rewriting the
                    // manifest, so the bad string stays stored.
                    try
                    {
                        return int.Parse(value);
                    }
                    catch
                    {
                        return defaultTolerance;
                    }
                }

                return defaultTolerance;
            }
            set
            {
                FacadeManifest currentManifest = GetCurrentManifest();
                if (currentManifest != null)
                    SharingUtilities.SetPropertyValue(currentManifest, WMSServerExtension, "IdentifyToleranceInPixel",
                        value.ToString());
                NotifyPropertyChanged("WMSIdentifyTolerancePixels");
            }
        }

        /// <summary>
        /// The getter returns whatever SharingUtilities gives back for the key, and an empty string
        /// when there is no manifest.
        /// </summary>
        public string WMSCustomGetCapabilityFile
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    return SharingUtilities.GetPropertyValue(manifest, WMSServerExtension, "pathToCustomGetCapabilitiesFiles",
                        ePropertySet.ePropertySetProps);

                return "";
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    SharingUtilities.SetPropertyValue(manifest, WMSServerExtension, "pathToCustomGetCapabilitiesFiles", value);
                NotifyPropertyChanged("WMSCustomGetCapabilityFile");
            }
        }

        /// <summary>
        /// Also assigned by BrowseSLDFile after a file is picked in the dialog.
        /// </summary>
        public string WMSSLDFilePath
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    return SharingUtilities.GetPropertyValue(manifest, WMSServerExtension, "PathToCustomSLDFile",
                        ePropertySet.ePropertySetProps);

                return "";
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    SharingUtilities.SetPropertyValue(manifest, WMSServerExtension, "PathToCustomSLDFile", value);
                NotifyPropertyChanged("WMSSLDFilePath");
            }
        }

        /// <summary>
        /// The value is passed through unchanged as a single string. Any list format inside it is
        /// not interpreted here.
        /// </summary>
        public string WMSAdditionalSPReference
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    return SharingUtilities.GetPropertyValue(manifest, WMSServerExtension, "ListSupportedCRS",
                        ePropertySet.ePropertySetProps);

                return "";
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    SharingUtilities.SetPropertyValue(manifest, WMSServerExtension, "ListSupportedCRS", value);
                NotifyPropertyChanged("WMSAdditionalSPReference");
            }
        }

        public string WMSCustomSPReference
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    return SharingUtilities.GetPropertyValue(manifest, WMSServerExtension, "ListCustomCRS",
                        ePropertySet.ePropertySetProps);

                return "";
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    SharingUtilities.SetPropertyValue(manifest, WMSServerExtension, "ListCustomCRS", value);
                NotifyPropertyChanged("WMSCustomSPReference");
            }
        }

        /// <summary>
        /// Filled by InitialOGCProperties with the WMS service metadata fields, and escaped in
        /// place by ReplaceOGCInvalidCharacters.
        /// </summary>
        public ObservableCollection<ServiceProptery> WMSServiceProperties => _WMSServiceProperties;
        #endregion

        #region WCS

        public bool CanShareWCSSOE
        {
            get
            {
                // Because && binds tighter than ||, image services qualify on their own. Map
                // services need a portal at 6.4 or later and must be neither table-only nor hosted
                // map image layers.
                return (!_tableOnly && DynamicMapService && !_hostedMapImageLayer && DockPaneVM.IsPortal
                    && DockPaneVM.PortalVersion >= new Version("6.4")) || ImageService;
            }
        }

        public bool CanEnableWCS
        {
            get
            {
                // Non-image services always pass. An image service passes only when this instance
                // is a WebImageLayerViewModel whose HasValidSR is true, and "== true" turns a null
                // from the cast into false.
                return !ImageService || (this as WebImageLayerViewModel)?.HasValidSR == true;

            }
        }

        public string WCSDisabledTooltip
        {
            get
            {
                // A null tooltip is returned whenever WCS can be enabled.
                return !CanEnableWCS ? Resources.DisabledCAPSourceIsMissingSR : null;
            }
        }

        public bool ShowWCSLayerTypeInfoMsg { get; set; }

        /// <summary>
        /// Setting the current value returns early, so the share is not marked modified. A real
        /// change also shows the layer type message when WCS is turned on and hides it when WCS is
        /// turned off.
        /// </summary>
        public bool EnableWCS
        {
            get { return WCSEnabled; }
            set
            {
                if (WCSEnabled == value)
                    return;

                // The chained assignment sets WCSEnabled first and then copies the same value into
                // ShowWCSLayerTypeInfoMsg.
                ShowWCSLayerTypeInfoMsg = WCSEnabled = value;
                NotifyPropertyChanged("ShowWCSLayerTypeInfoMsg");
                IsModified = true;
            }
        }

        public bool EnterWCSProperties
        {
            get
            {
                // Mirrors the WMS pair above, but uses the WCS extension's own
                // "customGetCapabilities" key.
                var manifest = GetCurrentManifest();
                if (manifest != null && SharingUtilities.GetPropertyValue(manifest, WCSServerExtension, "customGetCapabilities",
                    ePropertySet.ePropertySetProps).ToLower() == "true")
                    return false;

                return true;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                {
                    // As with WMS, only selecting this option writes anything; a false value does
                    // nothing.
                    if (value)
                        SharingUtilities.SetPropertyValue(manifest, WCSServerExtension, "customGetCapabilities", "false");
                }
                NotifyPropertyChanged("EnterWCSProperties");
            }
        }

        public bool UseExternalWCSFile
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null && SharingUtilities.GetPropertyValue(manifest, WCSServerExtension, "customGetCapabilities",
                    ePropertySet.ePropertySetProps).ToLower() == "true")
                    return true;

                return false;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                {
                    // Only a true value writes "true"; clearing the option happens through
                    // EnterWCSProperties.
                    if (value)
                        SharingUtilities.SetPropertyValue(manifest, WCSServerExtension, "customGetCapabilities", "true");
                }
                NotifyPropertyChanged("UseExternalWCSFile");
            }
        }

        public string WCSCustomGetCapabilityFile
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    return SharingUtilities.GetPropertyValue(manifest, WCSServerExtension, "pathToCustomGetCapabilitiesFiles",
                        ePropertySet.ePropertySetProps);

                return "";
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    SharingUtilities.SetPropertyValue(manifest, WCSServerExtension, "pathToCustomGetCapabilitiesFiles", value);
                NotifyPropertyChanged("WCSCustomGetCapabilityFile");
            }
        }

        /// <summary>
        /// Stored under the WCS extension's "inheritLayerNames" key. It reads false when there is
        /// no manifest or the value is not "true".
        /// </summary>
        public bool WCSUseDatasetName
        {
            get
            {
                var manifest = GetCurrentManifest();
                if (manifest != null && SharingUtilities.GetPropertyValue(manifest, WCSServerExtension, "inheritLayerNames",
                    ePropertySet.ePropertySetProps).ToLower() == "true")
                    return true;

                return false;
            }
            set
            {
                var manifest = GetCurrentManifest();
                if (manifest != null)
                    SharingUtilities.SetPropertyValue(manifest, WCSServerExtension, "inheritLayerNames",
                        value ? "true" : "false");

                NotifyPropertyChanged("WCSUseDatasetName");
            }
        }

        /// <summary>
        /// Filled by InitialOGCProperties with the WCS metadata fields and their defaults.
        /// </summary>
        public ObservableCollection<ServiceProptery> WCSServiceProperties => _WCSServiceProperties;

        #endregion

        #region KML properties

        public bool CanShareKMLSOE
        {
            get
            {
                // KML needs a non-table-only, non-hosted map service on a portal at 6.4 or later.
                // When a catalog layer is present, the portal must also be below 2023.2, so for
                // example 2023.1 is allowed and 2023.2 is not.
                return (!_tableOnly && DynamicMapService && !_hostedMapImageLayer && DockPaneVM.IsPortal 
                    && DockPaneVM.PortalVersion >= new Version("6.4") && (!HasCatalogLayer || DockPaneVM.PortalVersion < new Version("2023.2")));
            }
        }

        #endregion
        #endregion

        #region Commands

        /// <summary>
        /// Built on first use and cached, so bindings keep getting the same command instance.
        /// </summary>
        public ICommand BrowseQueryFileCmd
        {
            get
            {
                if (_browseQueryFileCmd == null)
                {
                    // A chosen file becomes WFSQueryFilePath. Cancelling leaves the existing value
                    // untouched.
                    _browseQueryFileCmd = new RelayCommand(() => { BrowseQueryFile(); }, true);
                }
                return _browseQueryFileCmd;
            }
        }

        public ICommand BrowseSLDFileCmd
        {
            get
            {
                if (_browseSLDFileCmd == null)
                {
                    _browseSLDFileCmd = new RelayCommand(() => { BrowseSLDFile(); }, true);
                }
                return _browseSLDFileCmd;
            }
        }

        public ICommand ShowWFSPropertiesCmd
        {
            get
            {
                // The ?? keeps the cached command after the first read, which is the same lazy
                // pattern as the two commands above.
                return _showWFSPropertiesCmd ??
                    (_showWFSPropertiesCmd = new RelayCommand(() => ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeWFS, ""), true));
            }
        }

        public ICommand ShowWMSPropertiesCmd
        {
            get
            {
                return _showWMSPropertiesCmd ??
                    (_showWMSPropertiesCmd = new RelayCommand(() => ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeWMS, ""), true));
            }
        }

        public ICommand ShowWCSPropertiesCmd
        {
            get
            {
                return _showWCSPropertiesCmd ??
                    (_showWCSPropertiesCmd = new RelayCommand(() => ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeWCS, ""), true));
            }
        }

        public ICommand ShowTopoMappingPropertiesCmd
        {
            get
            {
                // Unlike the other property commands, this one passes TopoMappingServerExtension
                // as the extension name together with the custom SOE item type.
                return _showTopoMappingPropertiesCmd ??
                    (_showTopoMappingPropertiesCmd = new RelayCommand(() => ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeCustomSOE, TopoMappingServerExtension), true));
            }
        }

        public ICommand ShowOGCPropertiesCmd
        {
            get
            {
                return _showOGCPropertiesCmd ??
                    (_showOGCPropertiesCmd = new RelayCommand(() => ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeOGC, ""), true));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs SharingUtilities.ApplyEscapeSequence over each property value in the collection
        /// that matches extName, replacing the values in place. An unrecognised name changes
        /// nothing, and the method returns true in every case.
        /// </summary>
        public bool ReplaceOGCInvalidCharacters(string extName)
        {
            if (extName == WFSServerExtension)
            {
                foreach (var item in WFSServiceProperties)
                {
                    item.PropertyValue = SharingUtilities.ApplyEscapeSequence(item.PropertyValue);
                }
            }
            else if (extName == WMSServerExtension)
            {
                foreach (var item in WMSServiceProperties)
                {
                    item.PropertyValue = SharingUtilities.ApplyEscapeSequence(item.PropertyValue);
                }
            }
            else if (extName == WCSServerExtension)
            {
                foreach (var item in WCSServiceProperties)
                {
                    item.PropertyValue = SharingUtilities.ApplyEscapeSequence(item.PropertyValue);
                }
            }

            return true;
        }

        private void BrowseQueryFile()
        {
            // Starting from empty means the assignment below happens only when BrowseFile actually
            // supplied a path.
            string filePath = string.Empty;
            BrowseFile("esri_browseDialogFilters_xmlFiles",
                Resources.SelectStoredQueryFile,
                "esri_browsePlaces_Computer", ref filePath);
            if (!string.IsNullOrEmpty(filePath))
                WFSQueryFilePath = filePath;
        }

        private void BrowseSLDFile()
        {
            string filePath = string.Empty;
            BrowseFile("esri_browseDialogFilters_xmlFiles",
                Resources.SelectSLDFile,
                "esri_browsePlaces_Computer", ref filePath);
            if (!string.IsNullOrEmpty(filePath))
                WMSSLDFilePath = filePath;
        }

        /// <summary>
        /// Opens a single-selection browse dialog. The ref argument is overwritten only when the
        /// dialog is accepted and the first selected item has a non-blank path; otherwise the
        /// caller's value stays as passed in.
        /// </summary>
        private void BrowseFile(string filter, string title, string location, ref string filePath)
        {
            BrowseEnvironment browseEnvironment = new BrowseEnvironment(filter)
            {
                Title = title,
                IsSaveMode = false,
                SaveLocation = true,
                IsMultipleSelect = false,
                InitialLocation = location
            };

            string file = "";
            // ShowDialog returns a nullable bool, so "== true" treats both cancel and null as no
            // selection.
            if (BrowseDialog.ShowDialog(browseEnvironment) == true)
            {
                Item dataset = browseEnvironment.SelectedItems.FirstOrDefault();
                if (dataset != null)
                {
                    file = dataset.Path;
                }
            }

            if (!string.IsNullOrWhiteSpace(file))
            {
                filePath = file;
            }
        }

        /// <summary>
        /// Matches capability names without regard to case and returns the enabled flag of the
        /// first match. It returns false when there is no manifest or no name matches.
        /// </summary>
        private bool IsCapabilityEnabled(string Extension, string capability)
        {
            FacadeManifest thefacadex = GetCurrentManifest();
            if (thefacadex != null)
            {
                CapabilityItem[] capItems = thefacadex.GetCapabilities(Extension);
                for (int i = 0; i < capItems.Count(); i++)
                {
                    if (capItems[i].name.ToLower() == capability.ToLower())
                        return capItems[i].enabled;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the enabled flag of the matching capability, then writes the whole array back with
        /// SetCapabilities so the manifest receives the change.
        /// </summary>
        private void SetExtensionCapability(string extension, string capability, bool value)
        {
            FacadeManifest theFacadeX = GetCurrentManifest();
            if (theFacadeX != null)
            {
                var capItems = theFacadeX.GetCapabilities(extension);
                for (int i = 0; i < capItems.Count(); i++)
                {
                    // For WMS, GetCapabilities and GetMap are always set to enabled. For example,
                    // SetExtensionCapability(WMSServerExtension, "GetMap", false) still leaves
                    // GetMap on.
                    if (capItems[i].name.ToLower() == "getcapabilities" && extension == WMSServerExtension)
                        capItems[i].enabled = true;
                    else if (capItems[i].name.ToLower() == "getmap" && extension == WMSServerExtension)
                        capItems[i].enabled = true;
                    else if (capItems[i].name.ToLower() == capability.ToLower())
                        capItems[i].enabled = value;
                }
                theFacadeX.SetCapabilities(capItems, extension);
            }
        }

        #endregion

        #region OGC Methods
        /// <summary>
        /// Rebuilds the OGC metadata collections with blank or default values. Nothing happens
        /// unless the service is a map, feature or image service.
        /// </summary>
        private void InitialOGCProperties()
        {
            if (!DynamicMapService && !FeatureService && !ImageService)
                return;

            // A WFS prefix is generated from Name and ServerFolder only while none is set, so a
            // prefix already chosen survives re-initialisation.
            if (String.IsNullOrEmpty(WFSPrefix))
                InitialPrefix(CreateValidPrefix(Name, ServerFolder));

            #region WFS properties

            // These are the 23 WFS metadata field names, each added with an empty value.
            string[] wfsProps = new string[]{"name", "title", "abstract",
                                                "keyword", "serviceType", "serviceTypeVersion",
                                                "fees", "accessConstraints", "providerName",
                                                "providerSite", "individualName", "positionName",
                                                "phone", "facsimile", "deliveryPoint",
                                                "city", "administrativeArea", "postalCode",
                                                "country", "electronicMailAddress", "hoursOfService",
                                                "contactInstructions", "role"};
            // Clearing happens before the service check, so a feature service ends up with an
            // empty WFS collection; its WFS settings live in HostWFSProps instead.
            WFSServiceProperties.Clear();
            foreach (var item in wfsProps)
            {
                if (!FeatureService)
                {
                    if (GetCurrentManifest() != null)
                        WFSServiceProperties.Add(new ServiceProptery(this, false, WFSServerExtension, item, ""));
                }
            }

            #endregion

            #region WMS properties
            WMSServiceProperties.Clear();
            // Both WMS and WCS metadata apply only to map and image services, so their collections
            // stay empty for feature services.
            if (DynamicMapService || ImageService)
            {
                // These are the 18 WMS metadata fields. Only "Name" gets a default, "WMS".
                String[] wmsProps = new string[] {	"Name", "Title", "Abstract",
                                                       "Keyword", "ContactPerson",
                                                       "ContactPosition", "ContactOrganization",
                                                       "Address", "AddressType",
                                                       "City", "StateOrProvince",
                                                       "PostCode", "Country",
                                                       "ContactVoiceTelephone", "ContactFacsimileTelephone",
                                                       "ContactElectronicMailAddress", "Fees",
                                                       "AccessConstraints" };
                foreach (var item in wmsProps)
                {
                    if (GetCurrentManifest() != null)
                    {
                        var property = new ServiceProptery(this, false, WMSServerExtension, item, "");
                        if (item == "Name")
                            property.PropertyValue = "WMS";
                        WMSServiceProperties.Add(property);
                    }
                }

                // Turning on GetCapabilities and GetMap here guarantees that a new WMS
                // configuration always exposes the two core operations.
                SetExtensionCapability(WMSServerExtension, "GetCapabilities", true);
                SetExtensionCapability(WMSServerExtension, "GetMap", true);
            }

            #endregion

            #region WCS properties 
            WCSServiceProperties.Clear();
            if (DynamicMapService || ImageService)
            {
                // These are the 25 WCS fields. "defaultVersion" takes c_WCS_defaultVersion, "Name"
                // takes DisplayName or "WCS" when that is empty, and "SupportEOProfile" starts as
                // "false".
                String[] wcsProps = new string[] { "defaultVersion", "Name", "Title", "Abstract",
                                                        "Keywords", "Fees", "AccessConstraints",
                                                        "MaxImageWidth", "MaxImageHeight", "ProviderName",
                                                        "ProviderWebsite", "ResponsiblePerson", "ResponsiblePosition",
                                                        "Phone",
                                                        "Fax", "Email",
                                                        "Address", "City",
                                                        "Province", "Zipcode",
                                                        "Country", "ServiceHour",
                                                        "ContactInstructions", "Role",
                                                        "SupportEOProfile" };
                foreach (var item in wcsProps)
                {
                    if (GetCurrentManifest() != null)
                    {
                        var property = new ServiceProptery(this, false, WCSServerExtension, item, "");
                        if (item == "defaultVersion")
                            property.PropertyValue = c_WCS_defaultVersion;
                        else if (item == "Name")
                            property.PropertyValue = String.IsNullOrEmpty(DisplayName) ? "WCS" : DisplayName;
                        else if (item == "SupportEOProfile")
                            property.PropertyValue = "false";
                        WCSServiceProperties.Add(property);
                    }
                }

                WCSLayerCreated = true;
                // && binds before ||, so the flag is cleared for any standalone server, or for a
                // portal at or below 2025.2. For example, a 2025.1 portal leaves WCSLayerCreated
                // false, while a portal above 2025.2 keeps it true.
                if (PublishToStandaloneServer || DockPaneVM.IsPortal && DockPaneVM.PortalVersion <= new Version("2025.2"))
                {
                    WCSLayerCreated = false;
                }
            }

            #endregion
        }
        #endregion
    }
}
