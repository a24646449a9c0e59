/*
 * Exposes the web layer sharing options that deal with true curves, z and m values, sync versions,
 * capabilities, local cache and cached drawing as bindable properties. Most getters read a
 * lowercase "true"/"false" or other string from the manifest that GetCurrentManifest returns, and
 * pick a property set from the service-type flags. Most setters write the value back, call
 * SetModified and raise NotifyPropertyChanged for the properties derived from it. The remaining
 * flags combine service type, offline service definition state and the portal or federated server
 * version from DockPaneVM to decide what the pane shows or allows. Some getters also write
 * defaults into the manifest or load the server cache directory.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using System.Collections.Concurrent;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.GeoProcessing;
using System.Windows.Automation.Text;
using Microsoft.Win32;
using ArcGIS.Core.Data.Realtime;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Metadata;
using ArcGIS.Desktop.Internal.Mapping;
using toc = System.Xml.XmlConvert;
using ArcGIS.Desktop.Internal.Core;
using Version = System.Version;
namespace ArcGIS.Desktop.Sharing
{
    partial class WebLayerViewModel : PackageViewModelBase, ArcGIS.Desktop.Internal.Framework.Utilities.IMultiSelectTreeViewModel
    {
        /// <summary>
        /// Service types that reference data (dynamic map, scene by reference, vector tile by
        /// reference) keep the flag in the plain property set under FeatureServerExtension.
        /// Feature, scene and vector tile services keep it in the configuration properties. With no
        /// manifest the getter returns false and the setter returns before marking anything
        /// modified.
        /// </summary>
        public bool AllowTrueCurvesUpdates
        {
            get
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return false;

                bool isChecked = false;
                object val = null;
                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                    val = webLayerManifest.GetProperty("allowTrueCurvesUpdates", ePropertySet.ePropertySetProps,FeatureServerExtension);
                else if (FeatureService || SceneService || VectorTileService)
                    val = webLayerManifest.GetProperty("allowTrueCurvesUpdates", ePropertySet.ePropertySetConfigurationProperties);
                // The stored text is lowercased before comparing, so "True" and "TRUE" also count
                // as checked. A missing value or any other text reads as false.
                if (val != null && val.ToString().ToLower().Equals("true"))
                    isChecked = true;
                return isChecked;
            }

            set
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return;
              
                // The value is written as "true" or "false" because bool.ToString gives
                // "True"/"False". If no service-type branch matches, nothing is stored, but the
                // model is still marked modified and notifications still fire.
                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                    webLayerManifest.SetProperty("allowTrueCurvesUpdates", ePropertySet.ePropertySetProps, value.ToString().ToLower(), FeatureServerExtension);
                else if (FeatureService || SceneService || VectorTileService)
                    webLayerManifest.SetProperty("allowTrueCurvesUpdates", ePropertySet.ePropertySetConfigurationProperties, value.ToString().ToLower());

                SetModified(true);
                NotifyPropertyChanged("AllowTrueCurvesUpdates");
                // IsAGUCheckedAndAUTCChecked is computed from this flag, so bindings on it must be
                // told to re-read.
                NotifyPropertyChanged(nameof(IsAGUCheckedAndAUTCChecked));
            }
        }

        /// <summary>
        /// Unlike AllowTrueCurvesUpdates, neither branch includes scene services, so for those the
        /// getter returns false and the setter does nothing. The setter raises no property-changed
        /// notification.
        /// </summary>
        public bool OnlyAllowTrueCurveUpdatesByTrueCurveClients
        {
            get
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return false;

                bool isChecked = false;
                object val = null;
                if (DynamicMapService || VectorTileServiceByRef)
                    val = webLayerManifest.GetProperty("onlyAllowTrueCurveUpdatesByTrueCurveClients", ePropertySet.ePropertySetProps, FeatureServerExtension);
                else if (FeatureService || VectorTileService)
                    val = webLayerManifest.GetProperty("onlyAllowTrueCurveUpdatesByTrueCurveClients", ePropertySet.ePropertySetConfigurationProperties);
                if (val != null && val.ToString().ToLower().Equals("true"))
                    isChecked = true;
                return isChecked;
            }

            set
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return;

                // SetModified sits inside each branch, so a service type that matches neither
                // branch leaves the model unmodified.
                if (DynamicMapService || VectorTileServiceByRef)
                {
                    webLayerManifest.SetProperty("onlyAllowTrueCurveUpdatesByTrueCurveClients", ePropertySet.ePropertySetProps, value.ToString().ToLower(), FeatureServerExtension);
                    SetModified(true);
                }
                else if (FeatureService || VectorTileService)
                {
                    webLayerManifest.SetProperty("onlyAllowTrueCurveUpdatesByTrueCurveClients", ePropertySet.ePropertySetConfigurationProperties, value.ToString().ToLower());
                    SetModified(true);
                }
            }
        }

        /// <summary>
        /// Both operands are read again on every access; it raises no notification of its own and
        /// relies on AllowTrueCurvesUpdates announcing it.
        /// </summary>
        public bool IsAGUCheckedAndAUTCChecked => AllowGeometryUpdates && AllowTrueCurvesUpdates;

        /// <summary>
        /// The getter also writes the normalized value back into the manifest, so reading it can
        /// change the manifest without SetModified being called. The two branches default in
        /// opposite directions when the value is missing.
        /// </summary>
        public bool EnableZDefaults
        {
            get
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return false;

                bool isChecked = false;
                object val = null;
                // By-reference services default to off: for example, a stored "yes" or no value at
                // all returns false and rewrites the entry as "false".
                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                {
                    val = webLayerManifest.GetProperty("enableZDefaults", ePropertySet.ePropertySetProps, FeatureServerExtension);
                    isChecked = true;
                    if (val == null || !val.ToString().ToLower().Equals("true"))
                    {
                        isChecked = false;
                        webLayerManifest.SetProperty("enableZDefaults", ePropertySet.ePropertySetProps, "false", FeatureServerExtension);
                    }
                }
                else if (FeatureService || SceneService || VectorTileService)
                {
                    val = webLayerManifest.GetProperty("enableZDefaults", ePropertySet.ePropertySetConfigurationProperties);
                    if (val == null || val.ToString().ToLower() != "false")
                    {
                        isChecked = true;
                        webLayerManifest.SetProperty("enableZDefaults", ePropertySet.ePropertySetConfigurationProperties, "true");
                    }  
                }

                return isChecked;
            }

            set
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return;

                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                    webLayerManifest.SetProperty("enableZDefaults", ePropertySet.ePropertySetProps, value.ToString().ToLower(), FeatureServerExtension);
                else if (FeatureService || SceneService || VectorTileService)
                    webLayerManifest.SetProperty("enableZDefaults", ePropertySet.ePropertySetConfigurationProperties, value.ToString().ToLower());

                SetModified(true);
                NotifyPropertyChanged("EnableZDefaults");
            }
        }

        /// <summary>
        /// Reads and writes the number with the invariant culture, so 1.5 is always stored as "1.5"
        /// even where the UI culture uses a comma separator. A missing value or no manifest reads
        /// as 0.
        /// </summary>
        public double ZDefaultValue
        {
            get
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return 0;

                double val = 0;
                object storedValue = null;
                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                    storedValue =webLayerManifest.GetProperty("zDefaultValue", ePropertySet.ePropertySetProps, FeatureServerExtension);
                else if (FeatureService || SceneService || VectorTileService)
                    storedValue = webLayerManifest.GetProperty("zDefaultValue", ePropertySet.ePropertySetConfigurationProperties);
                if (storedValue != null )
                    val = System.Convert.ToDouble(storedValue, System.Globalization.CultureInfo.InvariantCulture);
                return val;
            }

            set
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return;

                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                    webLayerManifest.SetProperty("zDefaultValue", ePropertySet.ePropertySetProps, value.ToString(System.Globalization.CultureInfo.InvariantCulture), FeatureServerExtension);
                else if (FeatureService || SceneService || VectorTileService)
                    webLayerManifest.SetProperty("zDefaultValue", ePropertySet.ePropertySetConfigurationProperties, value.ToString(System.Globalization.CultureInfo.InvariantCulture));

                SetModified(true);
            }

        }

        /// <summary>
        /// Same storage rule as AllowTrueCurvesUpdates, under the key "allowUpdateWithoutMValues".
        /// The setter raises no property-changed notification.
        /// </summary>
        public bool AllowGeometryUpdateWithoutMValue
        {
            get
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return false;

                bool isChecked = false;
                object val = null;
                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                    val = webLayerManifest.GetProperty("allowUpdateWithoutMValues", ePropertySet.ePropertySetProps, FeatureServerExtension);
                else if (FeatureService || SceneService || VectorTileService)
                    val = webLayerManifest.GetProperty("allowUpdateWithoutMValues", ePropertySet.ePropertySetConfigurationProperties);
                if (val != null && val.ToString().ToLower().Equals("true"))
                    isChecked = true;
                return isChecked;
            }

            set
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return;

                if (DynamicMapService || SceneServiceByRef || VectorTileServiceByRef)
                    webLayerManifest.SetProperty("allowUpdateWithoutMValues", ePropertySet.ePropertySetProps, value.ToString().ToLower(), FeatureServerExtension);
                else if (FeatureService || SceneService || VectorTileService)
                    webLayerManifest.SetProperty("allowUpdateWithoutMValues", ePropertySet.ePropertySetConfigurationProperties, value.ToString().ToLower());

                SetModified(true);
            }
        }

        public bool IsPortal105OrGreater
        {
            get
            {
                // System.Version compares each component as a number, so "3.10" has minor version
                // 10: 3.9 is below it and 3.11 is above it. A null version is excluded explicitly
                // before the comparison.
                return DockPaneVM.IsPortal && DockPaneVM.PortalVersion != null && DockPaneVM.PortalVersion > new Version("3.10");  // portal version should be greater than 10.4
            }
        }

        public bool IsZValueEditBoxVisible
        {
            get
            {
                // The box is shown off-portal, for by-reference services on a portal (IsAOFS), or
                // on a portal that passes IsPortal105OrGreater.
                return !DockPaneVM.IsPortal || IsAOFS || IsPortal105OrGreater;
            }
        }

        public bool IsPortal105OrGreaterOrAGO44
        {
            get
            {
                // The second clause only applies when not on a portal; with a null PortalVersion
                // the ">" comparison yields false, so the whole expression falls back to
                // IsPortal105OrGreater.
                return IsPortal105OrGreater || (!DockPaneVM.IsPortal && DockPaneVM.PortalVersion > new Version("4.3"));
            }
        }

        public bool IsHostedFSOnPortal
        {
            get
            {
                return DockPaneVM.IsPortal && FeatureService;
            }
        }

        public bool IsSyncExtractDisabled
        {
            get
            {
                // SDS feature services are always disabled. Dynamic map services are disabled
                // off-portal, or on a portal whose version is below 5.1.
                return SDSFeatureService || (DynamicMapService && (!DockPaneVM.IsPortal || (DockPaneVM.IsPortal && DockPaneVM.PortalVersion < new Version("5.1"))));
            }
        }

        public bool IsAppendCapabilitySupported
        {
            get
            {
                // && binds tighter than ||, so this reads DynamicMapService || (VectorTileService
                // && VectorTileServiceByRef) || (SceneService && SceneServiceByRef).
                if (DynamicMapService || VectorTileService && VectorTileServiceByRef || SceneService && SceneServiceByRef)
                {
                    // Offline service definitions are decided only by the selected SD version type
                    // and never look at a server.
                    if (OfflineServiceDefinition)
                        return OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionEnterprise11 ? true : false;
                    var webServer = this.SelectedFederatedServer;
                    if (webServer == null)
                        return false;
                    // ServerVersion is compared as a double, so the check is a plain numeric
                    // threshold with no version-component parsing.
                    return webServer.ServerVersion >= 11.49;
                }
                if (SDSFeatureService)
                    return false;
                // Everything else is supported off-portal, or on a portal whose version is at
                // least 10.3 by component-wise Version comparison.
                return !this.DockPaneVM.IsPortal || this.DockPaneVM.PortalVersion >= new Version("10.3");
            }
        }

        public bool IsTemplateEditingCapabilitySupported
        {
            get
            {
                // Publishing to a standalone server rules the capability out before any
                // service-type check.
                if (PublishToStandaloneServer)
                    return false;

                // Uses the same grouping and offline rule as IsAppendCapabilitySupported, but with
                // a lower federated server threshold.
                if (DynamicMapService || VectorTileService && VectorTileServiceByRef || SceneService && SceneServiceByRef)
                {
                    if (OfflineServiceDefinition)
                        return OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionEnterprise11 ? true : false;
                    var webServer = this.SelectedFederatedServer;
                    if (webServer == null)
                        return false;
                    return webServer.ServerVersion >= 11.39;
                }
                if (SDSFeatureService)
                    return false;
                // Offline service definitions on a portal are excluded here, while off-portal the
                // result is true regardless.
                return !this.DockPaneVM.IsPortal || (this.DockPaneVM.IsPortal && !OfflineServiceDefinition && this.DockPaneVM.PortalVersion >= new Version("2026.1"));
            }
        }

        /// <summary>
        /// This property and VersionPerUser both read the one "syncVersionCreationRule" entry with
        /// a case-sensitive match. At most one of them is true, and both are false when the rule is
        /// missing or holds other text.
        /// </summary>
        public bool VersionPerDownloadedMap
        {
            get
            {
                bool retVal = false;
                object val = null;
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest != null)
                {
                    val = webLayerManifest.GetProperty("syncVersionCreationRule", ePropertySet.ePropertySetProps, FeatureServerExtension);
                }
                if (val != null && val.ToString().Equals("versionPerDownloadedMap"))
                    retVal = true;
                return retVal;
            }

            set
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest != null)
                {
                    // value.ToString().ToLower().Equals("true") is just the bool value, so false
                    // writes the opposite rule "versionPerUser". The branch-version rule is always
                    // written to match the sync version rule.
                    webLayerManifest.SetProperty("syncVersionCreationRule", ePropertySet.ePropertySetProps, value.ToString().ToLower().Equals("true") ? "versionPerDownloadedMap" : "versionPerUser", FeatureServerExtension);
                    webLayerManifest.SetProperty("syncBranchVersionCreationRule", ePropertySet.ePropertySetProps, value.ToString().ToLower().Equals("true") ? "versionPerDownloadedMap" : "versionPerUser", FeatureServerExtension);
                    SetModified(true);
                }
            }
        }

        /// <summary>
        /// The mirror of VersionPerDownloadedMap: setting true writes "versionPerUser" to both
        /// rules, and setting false writes "versionPerDownloadedMap". Neither setter raises a
        /// notification, so a view bound to both must re-read the other itself.
        /// </summary>
        public bool VersionPerUser
        {
            get
            {
                bool retVal = false;
                object val = null;
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest != null)
                {
                    val = webLayerManifest.GetProperty("syncVersionCreationRule", ePropertySet.ePropertySetProps, FeatureServerExtension);
                }
                if (val != null && val.ToString().Equals("versionPerUser"))
                    retVal = true;
                return retVal;
            }

            set
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest != null)
                {
                    webLayerManifest.SetProperty("syncVersionCreationRule", ePropertySet.ePropertySetProps, value.ToString().ToLower().Equals("true") ? "versionPerUser" : "versionPerDownloadedMap", FeatureServerExtension);
                    webLayerManifest.SetProperty("syncBranchVersionCreationRule", ePropertySet.ePropertySetProps, value.ToString().ToLower().Equals("true") ? "versionPerUser" : "versionPerDownloadedMap", FeatureServerExtension);
                    SetModified(true);
                }
            }
        }

        public bool IsAGOVersion43Portal31
        {
            get
            {
                // On a portal the minimum is 3.1, elsewhere 4.3. Version("3.1") has minor 1, so
                // 3.10 passes. A null version fails both comparisons.
                return (this.DockPaneVM.IsPortal && this.DockPaneVM.PortalVersion >= new Version("3.1")) ||
                        (!this.DockPaneVM.IsPortal && this.DockPaneVM.PortalVersion != null && this.DockPaneVM.PortalVersion >= new Version("4.3"));
            }
        }

        public bool ShowFeatureAccessProperty
        {
            get
            {
                // Table-only services show the property only when they support preserving editor
                // tracking info, and SDS feature services never show it.
                return (!TableOnly || IsSupportPreserveEditorTrackingInfo) && !SDSFeatureService;
            }
        }

        public bool IsAOFS
        {
            get
            {
                // Off-portal this is always false. On a portal, dynamic map services also need
                // EnableByRefFeature, while by-reference scene and vector tile services qualify
                // directly.
                if (DockPaneVM.IsPortal)
                {
                    if ((DynamicMapService && EnableByRefFeature)
                        || SceneServiceByRef
                        || VectorTileServiceByRef)
                        return true;
                }
                return false;
            }
        }

        public Visibility ShowLayerTypeWarning
        {
            get
            {
                return _showLayerTypeWarning;
            }
            set
            {
                // SetProperty stores the new value and raises the change for the property named by
                // the lambda.
                SetProperty(ref _showLayerTypeWarning, value,
                    () => ShowLayerTypeWarning);
            }
        }

        public string LayerTypeWarningMessage
        {
            get
            {
                return _layerTypeWarningMessage;
            }
            set
            {
                SetProperty(ref _layerTypeWarningMessage, value,  () => LayerTypeWarningMessage);
            }
        }

        /// <summary>
        /// The getter returns the enabled flag of the first capability named "map" in any letter
        /// case. If no capability matches or there is no DynamicManifest, it returns false.
        /// </summary>
        public bool DynamicServiceMapCapability
        {
            get
            {
                if (DynamicManifest != null)
                {
                    var capabilities = DynamicManifest.GetCapabilities();
                    foreach (var cap in capabilities)
                    {
                        if (cap.name.ToLower() == "map")
                            return cap.enabled;
                    }
                }

                return false;
            }
            set
            {
                if (DynamicManifest != null)
                {
                    var capabilities = DynamicManifest.GetCapabilities();
                    // The setter updates every matching entry and then writes the whole list back
                    // with SetCapabilities. Editing the items alone is not relied on to change the
                    // manifest.
                    for (int i = 0; i < capabilities.Count(); i++)
                    {
                        if (capabilities[i].name.ToLower() == "map")
                            capabilities[i].enabled = value;
                    }
                    DynamicManifest.SetCapabilities(capabilities);
                }

                // Runs even when DynamicManifest is null, so the model is marked modified although
                // nothing was stored.
                SetModified(true);
            }
        }

        /// <summary>
        /// Same lookup-and-rewrite pattern as DynamicServiceMapCapability, for the capability named
        /// "data".
        /// </summary>
        public bool DynamicServiceDataCapability
        {
            get
            {
                if (DynamicManifest != null)
                {
                    var capabilities = DynamicManifest.GetCapabilities();
                    foreach (var cap in capabilities)
                    {
                        if (cap.name.ToLower() == "data")
                            return cap.enabled;
                    }
                }

                return false;
            }
            set
            {
                if (DynamicManifest != null)
                {
                    var capabilities = DynamicManifest.GetCapabilities();
                    for (int i = 0; i < capabilities.Count(); i++)
                    {
                        if (capabilities[i].name.ToLower() == "data")
                            capabilities[i].enabled = value;
                    }
                    DynamicManifest.SetCapabilities(capabilities);
                }

                SetModified(true);
            }
        }

        /// <summary>
        /// Same lookup-and-rewrite pattern as DynamicServiceMapCapability, for the capability named
        /// "query".
        /// </summary>
        public bool DynamicServiceQueryCapability
        {
            get
            {
                if (DynamicManifest != null)
                {
                    var capabilities = DynamicManifest.GetCapabilities();
                    foreach (var cap in capabilities)
                    {
                        if (cap.name.ToLower() == "query")
                            return cap.enabled;
                    }
                }

                return false;
            }
            set
            {
                if (DynamicManifest != null)
                {
                    var capabilities = DynamicManifest.GetCapabilities();
                    for (int i = 0; i < capabilities.Count(); i++)
                    {
                        if (capabilities[i].name.ToLower() == "query")
                            capabilities[i].enabled = value;
                    }
                    DynamicManifest.SetCapabilities(capabilities);
                }

                SetModified(true);
            }
        }

        /// <summary>
        /// Defaults to true both when there is no DynamicManifest and when "enableDynamicLayers" is
        /// absent. Only a stored value other than "true" in any case reads as false.
        /// </summary>
        public bool DynamicServiceEnableDynamicLayers
        {
            get
            {
                if (DynamicManifest != null)
                {
                    object val = DynamicManifest.GetProperty("enableDynamicLayers", ePropertySet.ePropertySetConfigurationProperties);
                    if (val == null)
                        return true;
                    return (val.ToString().ToLower() == "true") ? true : false;
                }
                return true;
            }
            set
            {
                if (DynamicManifest != null)
                    DynamicManifest.SetProperty("enableDynamicLayers", ePropertySet.ePropertySetConfigurationProperties, value ? "true" : "false");

                SetModified(true);
            }
        }

        public bool IsGlobalSceneDefaultWGS84 { get; set; }

        public bool IsGlobalSceneDefaultCGCS2000 { get; set; }

        /// <summary>
        /// The set runs only when the path actually changes. The field is updated first so that
        /// SetUserCacheLocation and ValidateTempPath work on the new path, and only then is the
        /// model marked modified.
        /// </summary>
        public string LocalCacheLocation
        {
            get { return _localCacheFolder; }
            set
            {
                if (_localCacheFolder != value)
                {
                    SetProperty(ref _localCacheFolder, value, () => LocalCacheLocation);
                    SetUserCacheLocation(_localCacheFolder);
                    ValidateTempPath();
                    SetModified(true);
                }
            }

        }

        public Visibility ValidTempPath
        {
            get { return _validTempPath; }
            set
            {
                SetProperty(ref _validTempPath, value, () => ValidTempPath);
            }

        }

        public string InValidTempPathMessage
        {
            get { return _invalidTempPathMessage; }
            set
            {
                SetProperty(ref _invalidTempPathMessage, value, () => InValidTempPathMessage);
            }
        }


        /// <summary>
        /// Offline service definitions never offer the local cache.
        /// </summary>
        public bool HasLocalCacheCapability
        {
            get
            {
                if (OfflineServiceDefinition)
                    return false;
                // Precedence makes this (version ok && not elevation/image/dynamic/vector tile) ||
                // (elevation && version >= 5.3 && !AvoidCopyingData). The elevation clause does
                // not check IsPortal.
                return ((!DockPaneVM.IsPortal || DockPaneVM.PortalVersion >= new Version("3.10")) &&
                     (!ElevationService && !ImageService && !DynamicMapService && !VectorTileService) ||
                     (ElevationService && DockPaneVM.PortalVersion >= new Version("5.3") && !AvoidCopyingData));
            }
        }

        public bool DisableLocalCache
        {
            get
            {
                // Only elevation services that are being published (not ConfigOnly) to a portal
                // whose selected federated server is not hosted get the local cache disabled.
                if (ElevationService && !ConfigOnly && this.DockPaneVM.IsPortal && this.SelectedFederatedServer != null && !this.SelectedFederatedServer.IsHosted)
                    return true;
                return false;
            }
        }

        public string RasterDataPath => _rasterDataPath;

        /// <summary>
        /// Created lazily on first read with three fixed choices; later reads return the same
        /// collection instance, so items added to it persist.
        /// </summary>
        public ObservableCollection<double> LERCToleranceList
        {
            get
            {
                if (_lercToleranceList == null)
                {
                    _lercToleranceList = new ObservableCollection<double> {
                        0.01, 0.05, 0.10 };
                }
                return _lercToleranceList;
            }
        }

        public double NewLERCTolerance
        {
            get { return _lercTolerance; }
            // Negative values are silently ignored and leave both the field and the manifest
            // unchanged. Accepted values are also pushed into the elevation manifest's tile image
            // info when an elevation manifest exists.
            set
            {
                if (value >= 0.0)
                {
                    SetProperty(ref _lercTolerance, value, () => NewLERCTolerance);
                    if (_elevationManifest != null)
                        _elevationManifest.GetSVCManifest().CacheSchema.TileImageInfo.LERCError = value;
                }
            }
        }

        public string TilingSchemeTooltip
        {
            get
            {
                // The global scene check comes first, so a vector tile service shared config-only
                // from a global scene view gets the scene tooltip.
                if (ConfigOnly && DockPaneVM.CurrentMapView != null && DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneGlobal)
                    return Resources.TilingSchemeLocalSceneTooltip;
                if (VectorTileService)
                    return Resources.VectorTileTilingSchemeTooltip;
                else
                    return Resources.TilingSchemeTooltip;
            }
        }

        public double MaximumSourceCellSize
        {
            get { return _maxSourceCellSize; }
            // Negative sizes are ignored. The value is passed to the image manifest as a double
            // rather than converted to a string as most other settings here are.
            set
            {
                if (value >= 0.0)
                {
                    SetProperty(ref _maxSourceCellSize, value, () => MaximumSourceCellSize);
                    if (_imageManifest != null)
                        _imageManifest.SetProperty("MaximumSourceCellSize", ePropertySet.ePropertySetConfigurationProperties, value);
                }
            }
        }

        /// <summary>
        /// This property and DrawMapImageFromCache act as a radio pair over the "isCached" entry.
        /// When the entry is missing or there is no dynamic manifest, both getters return true.
        /// </summary>
        public bool DrawMapImageDynamically
        {
            get
            {
                if (_dynamicManifest == null)
                    return true;
                object val = _dynamicManifest.GetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties);
                return (val == null || val.ToString().ToLower() == "false");
            }
            set
            {
                // Only selecting the option (value true) changes the manifest; clearing it just
                // refreshes the dependent visibility bindings. "ignoreCache" is set to true when
                // an orphaned cache exists, and the orphaned-cache notice is hidden.
                if (value && _dynamicManifest != null)
                {
                    _dynamicManifest.SetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties, "false");
                    _dynamicManifest.SetProperty("ignoreCache", ePropertySet.ePropertySetConfigurationProperties, HasOrphanedCache ? "true" : "false");
                    ShowHasOrphanedCache = Visibility.Collapsed;
                    NotifyPropertyChanged("DrawMapImageDynamically");
                }
                NotifyPropertyChanged("ShowTilingScheme");
                NotifyPropertyChanged("ShowCacheDirectories");
            }
        }

        public bool DrawMapImageFromCache
        {
            get
            {
                if (_dynamicManifest == null)
                    return true;
                object val = _dynamicManifest.GetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties);
                return (val == null || val.ToString().ToLower() == "true");
            }
            set
            {
                // Switching to cached drawing clears "ignoreCache". For an offline service
                // definition it also forces ManualBuildCache before the caching estimates are
                // refreshed.
                if (value && _dynamicManifest != null)
                {
                    _dynamicManifest.SetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties, "true");
                    _dynamicManifest.SetProperty("ignoreCache", ePropertySet.ePropertySetConfigurationProperties, "false");
                    if (OfflineServiceDefinition)
                    {
                        CacheOption = Sharing.CacheOption.ManualBuildCache;
                    }
                    NotifyPropertyChanged("DrawMapImageFromCache");
                    NotifyCachingEstimates();
                }
                NotifyPropertyChanged("ShowTilingScheme");
                NotifyPropertyChanged("ShowCacheOnDemand");
                NotifyPropertyChanged("ShowCacheDirectories");
                NotifyPropertyChanged("ShowCacheTileOptions");
                NotifyPropertyChanged("IsServiceTypeForSaveConnectedSD");
            }
        }

        /// <summary>
        /// Set by DrawServiceOption when choosing "use existing cache" switches CacheOption to
        /// manual, so that a later switch to "use new cache" can restore automatic building.
        /// </summary>
        public bool ManualBuildCacheByOrphanedCache { get; set; } = false;   // To remember the fact that cache option changed from "AutoBuildCache" to "ManualBuildCache" by "use existing cache" switch

        /// <summary>
        /// Maps two manifest entries to three options: "isCached" not "true" (or absent) gives
        /// DrawDynamically; "isCached" "true" with "useExistingCache" "true" gives
        /// UseExistingCache; "isCached" "true" alone gives UseNewCache.
        /// </summary>
        public DrawingOption DrawServiceOption
        {
            get
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null)
                    return DrawingOption.DrawDynamically;
                object val = webLayerManifest.GetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties);
                if (val != null)
                {
                    // Reading the option also loads the server cache directory once, but only when
                    // "isCached" has any value.
                    if (!ServerCacheDirectoryLoaded)
                        CheckServerCacheDirectory();
                    if (val.ToString().ToLower() == "true")
                    {
                        object useExistingCache = webLayerManifest.GetProperty("useExistingCache", ePropertySet.ePropertySetConfigurationProperties);
                        if (useExistingCache != null && useExistingCache.ToString().ToLower() == "true")
                        {
                            return DrawingOption.UseExistingCache;
                        }
                        return DrawingOption.UseNewCache;
                    }
                }
                return DrawingOption.DrawDynamically;
            }
            set
            {
                FacadeManifest webLayerManifest = GetCurrentManifest();
                if (webLayerManifest == null) return;
                // Drawing dynamically clears both entries and leaves CacheOption and
                // ManualBuildCacheByOrphanedCache as they are.
                if (value == DrawingOption.DrawDynamically)
                {
                    webLayerManifest.SetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties, "false");
                    webLayerManifest.SetProperty("useExistingCache", ePropertySet.ePropertySetConfigurationProperties, "false");
                }
                else
                {
                    webLayerManifest.SetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties, "true");
                    webLayerManifest.SetProperty("useExistingCache", ePropertySet.ePropertySetConfigurationProperties, (value == DrawingOption.UseExistingCache) ? "true" : "false");
                    // Worked trace starting from AutoBuildCache: choosing UseExistingCache
                    // switches to manual and sets the flag; choosing UseNewCache afterwards sees
                    // manual plus the flag and restores AutoBuildCache. If the user was already on
                    // manual, the flag stays false and manual is kept.
                    if (value == DrawingOption.UseExistingCache)
                    {
                        // Automatically set cache option to "ManualBuildCache" to retain as much existing cache as possible.
                        if (CacheOption != Sharing.CacheOption.ManualBuildCache)
                        {
                            CacheOption = Sharing.CacheOption.ManualBuildCache;
                            ManualBuildCacheByOrphanedCache = true;
                        }
                    }
                    else if(value == DrawingOption.UseNewCache)
                    {
                        if (CacheOption == Sharing.CacheOption.ManualBuildCache && ManualBuildCacheByOrphanedCache == true)
                        {
                            CacheOption = Sharing.CacheOption.AutoBuildCache;
                        }
                        ManualBuildCacheByOrphanedCache = false;
                    }
                    if (!ServerCacheDirectoryLoaded)
                        CheckServerCacheDirectory();
                    // This runs after the restore above, so a dynamic map offline service
                    // definition ends on ManualBuildCache even when UseNewCache would have
                    // restored automatic building.
                    if (DynamicMapService && OfflineServiceDefinition)
                        CacheOption = Sharing.CacheOption.ManualBuildCache;
                    NotifyCachingEstimates();
                    NotifyPropertyChanged("ShowCacheOnDemand");
                    NotifyPropertyChanged("ShowCacheDirectories");
                    NotifyPropertyChanged("ShowCacheTileOptions");
                }
                // These notifications fire for every option, including DrawDynamically, because
                // tiling, cache directory and share status bindings all depend on the choice.
                // UpdateShareStatus runs last, after the new values are in place.
                NotifyPropertyChanged("IsTilingSchemeEnabled");
                NotifyPropertyChanged("UsingOrphaneCache");
                NotifyPropertyChanged("ShowTilingScheme");
                NotifyPropertyChanged("IsServiceTypeForSaveConnectedSD");
                NotifyPropertyChanged("AllowChangeServiceCacheDirectory");
                NotifyPropertyChanged("SupportAreaOfInterest");
                NotifyPropertyChanged("DrawServiceOption");
                NotifyPropertyChanged("AllowChangeCacheOption");
                NotifyPropertyChanged(nameof(AllowChangeTilingSchemaFormat));
                UpdateShareStatus();
            }
        }

        /// <summary>
        /// Without an image service manifest, this and DrawImageServiceFromCache read the
        /// complementary _drawImageServiceWebLayerFromCache field instead of the manifest.
        /// </summary>
        public bool DrawImageServiceDynamically
        {
            get
            {
                if (ImageServiceManifest == null)
                    return !_drawImageServiceWebLayerFromCache;
                object val = ImageServiceManifest.GetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties);
                return (val == null || val.ToString().ToLower() == "false");
            }
            set
            {
                // With a manifest, selecting dynamic drawing writes the entries as for map images.
                // Any other call, including value false with a manifest present, only records the
                // inverse choice in the field.
                if (value && ImageServiceManifest != null)
                {
                    ImageServiceManifest.SetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties, "false");
                    ImageServiceManifest.SetProperty("ignoreCache", ePropertySet.ePropertySetConfigurationProperties, HasOrphanedCache ? "true" : "false");
                    ShowHasOrphanedCache = Visibility.Collapsed;
                    NotifyPropertyChanged("DrawImageServiceDynamically");
                }
                else
                {
                    //Visibility of the cache options is based on this property
                    _drawImageServiceWebLayerFromCache = !value;
                }
                NotifyPropertyChanged("ShowTilingScheme");
                NotifyPropertyChanged("ShowCacheDirectories");
            }
        }

        public bool DrawImageServiceFromCache
        {
            get
            {
                if (ImageServiceManifest == null)
                    return _drawImageServiceWebLayerFromCache;
                object val = ImageServiceManifest.GetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties);
                return (val == null || val.ToString().ToLower() == "true");
            }
            set
            {
                // Mirror of DrawImageServiceDynamically: the field takes the value directly
                // whenever the manifest branch is not taken.
                if (value && ImageServiceManifest != null)
                {
                    ImageServiceManifest.SetProperty("isCached", ePropertySet.ePropertySetConfigurationProperties, "true");
                    ImageServiceManifest.SetProperty("ignoreCache", ePropertySet.ePropertySetConfigurationProperties, "false");
                    NotifyPropertyChanged("DrawImageServiceFromCache");
                    NotifyCachingEstimates();
                }
                else
                {
                    //Visibility of the cache options is based on this property
                    _drawImageServiceWebLayerFromCache = value;
                }
                NotifyPropertyChanged("ShowTilingScheme");
                NotifyPropertyChanged("ShowCacheOnDemand");
                NotifyPropertyChanged("ShowCacheDirectories");
                NotifyPropertyChanged("ShowCacheTileOptions");
            }
        }

        public bool ShowTilingScheme
        {
            get
            {
                // For image and dynamic map services the tiling scheme appears only for a new
                // cache, or for an existing cache when an orphaned cache is present. All other
                // service types always show it.
                if (ImageService || DynamicMapService)
                {
                    //Show tiling scheme for Dynamic Image and Dynamic Map Image services only if caching is specified
                    //Caching will be indicated by "Use new cache" or "Use existing cache" switches
                    if (DrawServiceOption == DrawingOption.UseNewCache || (DrawServiceOption == DrawingOption.UseExistingCache && HasOrphanedCache))
                        return true;
                    return false;
                }
                return true;
            }
        }

        public bool ShowCacheOnDemand
        {
            get
            {
                // Image services always show the on-demand option; dynamic map services show it
                // for either cache choice.
                return (DynamicMapService && DrawServiceOption != DrawingOption.DrawDynamically) || ImageService;
            }
        }

        public bool ShowCacheDirectories
        {
            get
            {
                return ShowTilingScheme && !IsOverwriteCachedMapImageService;
            }
        }

        public bool ShowTilingSchemeName
        {
            get
            {
                // Only vector tile, hosted tile, dynamic map, elevation and image services can
                // show the name. The checks after this return in order: keeping an existing map
                // cache on overwrite, then the orphaned-cache, portal version and selected scheme
                // checks for services being published.
                if ((!VectorTileService && !HostedTileService && !DynamicMapService && !ElevationService && !ImageService))
                    return false;
                if (IsOverwriteCachedMapImageService && KeepExistingMapCache)
                    return true;
                if (!ConfigOnly)
                {
                    if (HasOrphanedCache)
                        return true;

                    if (DockPaneVM.IsPortal && !this.IsPortal105OrGreater)
                        return false;

                    if ((VectorTileService || HostedTileService || DynamicMapService || ElevationService || ImageService))
                    {
                        if (SelectedTilingSchema == null)
                            return false;
                        // When publishing, a selected scheme is named unless it is the online or
                        // WGS84 scheme, and with no selection nothing is shown.
                        return SelectedTilingSchema.KeyName != TilingSchemaViewModel.TilingSchemeOnline && SelectedTilingSchema.KeyName != TilingSchemaViewModel.TilingSchemeWGS84;
                    }
                }

                // Config-only sharing falls through to this test, which needs a map view. Its view
                // mode must be neither local scene nor map, or the map must have a basemap or be a
                // link chart. The scheme must also match the service, be unselected, or be neither
                // the online nor the WGS84 scheme.
                if (this.DockPaneVM.CurrentMapView == null)
                    return false;
                return ((this.DockPaneVM.CurrentMapView.MapViewingMode != MapViewingMode.SceneLocal &&
                    this.DockPaneVM.CurrentMapView.MapViewingMode != MapViewingMode.Map)
                    ||
                    ((this.DockPaneVM.CurrentMapHasBasemap == true) || IsLinkChart)) &&
                    (ShowTilingSchemeSameAsService || (SelectedTilingSchema == null || (SelectedTilingSchema.KeyName != TilingSchemaViewModel.TilingSchemeOnline &&
                    SelectedTilingSchema.KeyName != TilingSchemaViewModel.TilingSchemeWGS84)));
            }
        }

        public bool ShowCacheTileOptions
        {
            get
            {
                // Elevation services never show tile options; vector tile services also need a
                // portal version not below 6.1.
                return ShowTilingScheme && !ElevationService && (!VectorTileService || !(DockPaneVM.PortalVersion < new Version("6.1")));
            }
        }

        public bool ShowMapImageCacheOption
        {
            // A null PortalVersion makes the ">" comparison false, so the option is hidden.
            get { return DynamicMapService && this.DockPaneVM.IsPortal && (this.DockPaneVM.PortalVersion > new Version("4.2")); }
        }

        public bool ShowMapImageCachingExpander
        {
            get { return !_hostedMapImageLayer; }
        }

        public string AutoBuildCacheTooltip
        {
            get
            {
                // Offline service definitions take the overridable disabled tooltip. Otherwise
                // hosted tile services are checked first, then the other service types, and
                // dynamic map services pick a tooltip by service item type.
                if (OfflineServiceDefinition)  // Is Offline Service Definition
                {
                    return GetCacheAutoDisabledTooltip();
                }
                else
                {
                    if (HostedTileService)
                        return Resources.WTLAutoBuildCacheTooltip;
                    else if (DynamicMapService)
                    {
                        if (GetServiceItemType() != ServiceItemType.ServiceItemTypeMapService)
                            return Resources.MapImageAutoBuildCacheTooltip;
                        else
                            return Resources.MapServiceAutoBuildCacheTooltip;
                    }
                    else if (ImageService)
                        return Resources.ImageServiceAutoBuildCacheTooltip;
                    else if (ElevationService)
                        return Resources.ElevationServiceAutoBuildCacheTooltip;
                    else
                        return Resources.WTLAutoBuildCacheTooltip;
                }
            }
        }
        /// <summary>
        /// Virtual so that a derived view model can supply a different tooltip for the offline case
        /// used by AutoBuildCacheTooltip.
        /// </summary>
        internal virtual string GetCacheAutoDisabledTooltip()
        {
            return ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.CacheAutoDisabledTooltip;
        }
    }
}
