/*
 * Keeps a view model's list of server extension entries in step with the dynamic service manifest,
 * and exposes WFS and other OGC settings for data binding. LoadCustomSOE reads the extension type
 * names from DynamicManifest, re-validates the entries in CustomSOEsVM and adds new entries for
 * extensions flagged as custom. SetSOEProperties copies a manifest extension's props, info and web
 * capabilities into an entry, and GetSOEProperties writes an entry's edits back into the manifest.
 * The WFS properties send each read and write either to the HostWFSProps dictionary, when
 * FeatureService is true, or to the WFS extension of DynamicManifest otherwise. Their setters
 * raise change notices for the properties derived from them.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Sharing.Properties;
using GISClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PropertySet = GISClient.PropertySet;
using PropertySetProperty = GISClient.PropertySetProperty;

namespace ArcGIS.Desktop.Sharing
{
  internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
  {
    #region public methods
    /// <summary>
    /// Re-derives IsValid for every entry from the current manifest. With overwrite false, existing
    /// entries keep their user edits and only their validity changes. With overwrite true, existing
    /// entries also get their properties, capabilities and enabled state reloaded from the
    /// manifest. New entries are created only for extensions whose info marks them as custom.
    /// </summary>
    internal void LoadCustomSOE(bool overwrite = false)
    {
      // Returning here skips the reset below, so entries keep whatever IsValid values an earlier
      // load left them.
      if (!DynamicMapService)
        return;

      if (DynamicManifest == null)
        return;

      // Any exception in this block is caught and discarded. Entries processed before the throw
      // keep their new state, and the rest stay in their reset, invalid state.
      try
      {
        // The lock covers the whole reset-and-rebuild, so another caller that takes _locks never
        // sees a half-reset list.
        lock (_locks)
        {
          //clear the validation
          foreach (var s in CustomSOEsVM)
          {
            // Invalidating every entry first means that entries whose type name is no longer in
            // the manifest end up invalid. For example, with entries A and B and a manifest that
            // lists only A, B stays invalid.
            s.IsValid = false;
          }

          //Get all SOES on the original server
          string[] soes = DynamicManifest.GetExtensionTypeNames();
          // A null list exits after the reset, leaving every entry invalid.
          if (soes == null)
            return;

          foreach (var item in soes)
          {
            // The match is case-insensitive, so "MyExt" in the manifest revalidates an entry typed
            // "myext".
            var customSOE = CustomSOEsVM.FirstOrDefault(x => x.TypeName.ToLower() == item.ToLower());
            if (customSOE != null)
            {
              customSOE.IsValid = true;
              // For the topo mapping extension, validity depends on
              // SupportTopoMappingCapabilities, which replaces the true set just above.
              if (string.Compare(customSOE.TypeName, TopoMappingServerExtension, true) == 0)
              {
                customSOE.IsValid = SupportTopoMappingCapabilities;
              }

              //Will overwrite facade properties, reset enable state for supported SOE
              if (overwrite)
              {
                //After share to portal, we want to reset editable capabilities for feature service
                //Running analyze tool will not reset the SOE properties since we will check existing dynamic service configuration.
                SetSOEProperties(DynamicManifest, item, ref customSOE);
                // The manifest's enabled state replaces any toggle the user made on this entry.
                customSOE.EnabledSOE = DynamicManifest.GetExtension(item).Enabled;
                // An extension that the manifest enables but IsSupportedSOE rejects for this
                // service raises the hosted-table warning.
                if (customSOE.EnabledSOE && !IsSupportedSOE(item))
                {
                  ShowHostedTableSOEMessage = Visibility.Visible;
                  HostedTableSOEMessage = Resources.OverwriteHostedTableSOEWarning;
                }
              }
            }
            else
            {
              bool isCustomSOE = false;
              string displayName = string.Empty;

              SVCExtension soe = DynamicManifest.GetExtension(item);

              // This warning check runs before the custom flag is read, so it also covers
              // extensions that never become entries.
              if (overwrite && soe != null && soe.Enabled && !IsSupportedSOE(item))
              {
                ShowHostedTableSOEMessage = Visibility.Visible;
                HostedTableSOEMessage = Resources.OverwriteHostedTableSOEWarning;
              }
              //Get the display name for the SOE, and check whether the current SOE is a custom SOE. 
              PropertySet infos = soe.Info;
              if (infos != null)
              {
                foreach (PropertySetProperty prop in infos.PropertyArray)
                {
                  // Both the key and the value are compared case-insensitively, so "isCustomSoe" =
                  // "TRUE" counts as custom. If DisplayName appears more than once, the last one
                  // wins.
                  if (prop.Key.ToLower() == "IsCustomSOE".ToLower() && prop.Value.ToString().ToLower() == "True".ToLower())
                  {
                    isCustomSOE = true;
                  }
                  else if (prop.Key.ToLower() == "DisplayName".ToLower())
                  {
                    displayName = prop.Value.ToString();
                  }
                }
              }

              // Extensions not flagged as custom are skipped here, so built-in extensions never
              // get an entry from this loop.
              if (isCustomSOE)
              {
                //New custom soe found
                customSOE = new CustomSOEViewModel(this, item, displayName);
                // The registered custom UI is looked up by a case-insensitive name, and the
                // table's own spelling of the key is passed to GetServiceExtension.
                string customSOEName = ServerObjectExtensionsTable.Instance.Keys.FirstOrDefault(x => x.ToLower() == item.ToLower());
                if (!string.IsNullOrEmpty(customSOEName))
                {
                  Tuple<Framework.Controls.EmbeddableControl, UserControl> extTuple = ServerObjectExtensionsTable.Instance.GetServiceExtension(customSOEName);
                  customSOE.HasCustomUI = true;
                  customSOE.CustomControl = extTuple.Item2;
                  // The as cast leaves ISOEObject null when the registered control does not
                  // implement IServerObjectExtension.
                  customSOE.ISOEObject = extTuple.Item1 as IServerObjectExtension;
                }
                // Properties, validity and enabled state are filled in before the Add below, so
                // the list never holds a half-initialized new entry.
                SetSOEProperties(DynamicManifest, item, ref customSOE);
                customSOE.IsValid = true;
                customSOE.EnabledSOE = soe.Enabled;
                if (string.Compare(customSOE.TypeName, TopoMappingServerExtension, true) == 0)
                {
                  customSOE.IsValid = SupportTopoMappingCapabilities;
                }
                CustomSOEsVM.Add(customSOE);
              }
            }
          }
        }
      }
      catch (Exception)
      {
      }
    }
    #endregion

    #region Private method
    /// <summary>
    /// Merges the manifest extension's props and info into the entry's Properties and Infos by
    /// case-insensitive name. Matching names are updated in place, new names are appended, and
    /// entries the manifest lacks are kept. It then rebuilds WebCapabilities and calls
    /// UpdateControlValues so any custom control shows the new values. It returns false only for a
    /// null manifest, a null entry or an empty name. A missing extension still returns true, after
    /// clearing capabilities through UpdateWebCapabilities("").
    /// </summary>
    private bool SetSOEProperties(FacadeManifest manifest, string soeName, ref CustomSOEViewModel customSOE)
    {
      if (manifest == null || string.IsNullOrEmpty(soeName) || customSOE == null)
        return false;

      SVCExtension soe = manifest.GetExtension(soeName);
      PropertySet props = soe?.Props;
      List<Tuple<string, string>> propList = new List<Tuple<string, string>>();
      if (props != null)
      {
        //Do not show the online resource value in the UI
        foreach (PropertySetProperty prop in props.PropertyArray)
        {
          // onlineResource never enters Properties. Because GetSOEProperties writes back only what
          // Properties holds, the manifest's own onlineResource value is left as it is.
          if (prop.Key.ToLower() == "onlineResource".ToLower())
          {
            continue;
          }
          SOEProperty p = customSOE.Properties.FirstOrDefault(x => x.PropName.ToLower() == prop.Key.ToLower());
          if (p != null)
          {
            p.PropValue = prop.Value.ToString();
          }
          else
          {
            customSOE.Properties.Add(new SOEProperty(prop.Key, prop.Value.ToString()));
          }
          propList.Add(new Tuple<string, string>(prop.Key, prop.Value.ToString()));
        }
      }

      PropertySet infos = soe?.Info;
      List<Tuple<string, string>> infoList = new List<Tuple<string, string>>();
      if (infos != null)
      {
        // These three info keys are captured during the merge loop, so the capability list can be
        // built after every info value has been seen.
        string AllWebCapbilitiesStr = null;
        string DefaultWebCapbilitiesStr = null;
        string enabledWebCapabilities = null;
        if (infos.PropertyArray != null)
        {
          foreach (PropertySetProperty prop in infos.PropertyArray)
          {
            if (prop.Key.ToLower() == "AllWebCapabilities".ToLower())
            {
              AllWebCapbilitiesStr = prop.Value.ToString();
            }
            else if (prop.Key.ToLower() == "DefaultWebCapabilities".ToLower())
            {
              DefaultWebCapbilitiesStr = prop.Value.ToString();
            }
            else if (prop.Key.ToLower() == "WebCapabilities".ToLower())
            {
              enabledWebCapabilities = prop.Value.ToString();
            }

            SOEProperty p = customSOE.Infos.FirstOrDefault(x => x.PropName.ToLower() == prop.Key.ToLower());
            if (p != null)
            {
              p.PropValue = prop.Value.ToString();
            }
            else
            {
              customSOE.Infos.Add(new SOEProperty(prop.Key, prop.Value.ToString()));
            }
            infoList.Add(new Tuple<string, string>(prop.Key, prop.Value.ToString()));
          }
        }

        //Capabilities property in info might be null
        string[] AllWebCapabilities = AllWebCapbilitiesStr?.Split(',');
        string[] DefaultWebCapabilities = DefaultWebCapbilitiesStr?.Split(',');
        string[] EnabledWebCapabilities = enabledWebCapabilities?.Split(',');
        // Split always returns at least one element, so this branch runs whenever
        // AllWebCapabilities exists. An empty string yields one blank item, which is skipped,
        // leaving an empty list. For example, with All = "Query, Edit" and WebCapabilities =
        // "edit", Query is disabled and " Edit " is enabled, and the name is stored untrimmed.
        if (AllWebCapabilities != null && AllWebCapabilities.Count() > 0)
        {
          customSOE.WebCapabilities.Clear();
          foreach (string cap in AllWebCapabilities)
          {
            if (string.IsNullOrWhiteSpace(cap.Trim()))
              continue;
            bool isEnabled = false;
            // The enabled list takes precedence over the defaults even when it is empty. A present
            // but empty WebCapabilities value gives [""], which enables nothing and ignores
            // DefaultWebCapabilities.
            if (EnabledWebCapabilities != null)
            {
              isEnabled = EnabledWebCapabilities.FirstOrDefault(x => x.Trim().ToLower() == cap.Trim().ToLower()) != null;
            }
            else if (DefaultWebCapabilities != null)
            {
              isEnabled = DefaultWebCapabilities.FirstOrDefault(x => x.Trim().ToLower() == cap.Trim().ToLower()) != null;
            }
            customSOE.WebCapabilities.Add(new SOECapability(cap, isEnabled));
          }
        }
        else if (EnabledWebCapabilities != null)
        {
          // Without an AllWebCapabilities key, the raw enabled string goes to
          // UpdateWebCapabilities unchanged.
          customSOE.UpdateWebCapabilities(enabledWebCapabilities);
        }
      }
      else
      {
        // An extension with no info set gets its capabilities rebuilt from an empty string.
        customSOE.UpdateWebCapabilities("");
      }

      customSOE.UpdateControlValues();
      return true;
    }

    /// <summary>
    /// Reverse of SetSOEProperties: it writes the entry's Properties, Infos and enabled
    /// capabilities into the manifest extension of the same type name. It returns false when the
    /// manifest or entry is null or the manifest lacks that extension. Keys that exist in the
    /// manifest but not in the entry keep their manifest values.
    /// </summary>
    private bool GetSOEProperties(FacadeManifest manifest, CustomSOEViewModel customSOE)
    {
      if (manifest == null || customSOE == null)
        return false;

      SVCExtension soe = manifest.GetExtension(customSOE.TypeName);
      if (soe == null)
        return false;

      //Update property values if using controls for the value assigned
      customSOE.SyncControlValues();

      //add property set if missing
      if (soe.Props == null)
        soe.Props = new PropertySet();
      if (soe.Info == null)
        soe.Info = new PropertySet();
      // These are new lists over the existing property objects. Updating Value changes the
      // manifest's objects directly, but appended keys reach the manifest only when the arrays are
      // reassigned at the end.
      List<PropertySetProperty> oriProps = soe.Props?.PropertyArray?.ToList() ?? new List<PropertySetProperty>();
      List<PropertySetProperty> oriInfos = soe.Info?.PropertyArray?.ToList() ?? new List<PropertySetProperty>();

      //update modifications on properties
      if (oriProps != null)
      {
        foreach (var item in customSOE.Properties)
        {
          PropertySetProperty prop = oriProps.FirstOrDefault(x => item.PropName.ToLower() == x.Key.ToLower());
          if (prop != null)
          {
            prop.Value = item.PropValue;
          }
          else
          {
            PropertySetProperty p = new PropertySetProperty
            {
              Key = item.PropName,
              Value = item.PropValue
            };
            oriProps.Add(p);
          }
        }
      }

      if (oriInfos != null)
      {
        //update modifications on infos
        foreach (var item in customSOE.Infos)
        {
          PropertySetProperty prop = oriInfos.FirstOrDefault(x => item.PropName.ToLower() == x.Key.ToLower());
          if (prop != null)
          {
            prop.Value = item.PropValue;
          }
          else
          {
            PropertySetProperty p = new PropertySetProperty
            {
              Key = item.PropName,
              Value = item.PropValue
            };
            oriInfos.Add(p);
          }
        }

        //Capability in string 
        string enabledCapStr = null;
        // Joins the enabled capability names with commas in list order. For example, Query on,
        // Edit off and Export on give "Query,Export". When none are enabled the result stays null
        // and is stored as an empty string.
        foreach (var item in customSOE.WebCapabilities)
        {
          if (!item.IsEnabled)
            continue;
          if (!string.IsNullOrEmpty(enabledCapStr))
          {
            enabledCapStr += ",";
          }
          enabledCapStr += item.CapabilityName;
        }
        // This runs after the Infos loop, so the value rebuilt from WebCapabilities overrides any
        // WebCapabilities value that Infos carried.
        PropertySetProperty prop2 = oriInfos.FirstOrDefault(x => "WebCapabilities".ToLower() == x.Key.ToLower());
        if (prop2 != null)
        {
          prop2.Value = enabledCapStr ?? string.Empty;
        }
        else
        {
          PropertySetProperty p = new PropertySetProperty
          {
            Key = "WebCapabilities",
            Value = enabledCapStr ?? string.Empty
          };
          oriInfos.Add(p);
        }
      }

      // Both sets are non-null by now because missing ones are created above, so both arrays are
      // always replaced.
      if (soe.Props != null)
      {
        soe.Props.PropertyArray = oriProps.ToArray();
      }
      if (soe.Info != null)
      {
        soe.Info.PropertyArray = oriInfos.ToArray();
      }
      return true;
    }

    /// <summary>
    /// True only for a dynamic map service that has at least one valid entry. An empty CustomSOEsVM
    /// gives false.
    /// </summary>
    private bool HasValidSOE()
    {
      if (!DynamicMapService)
        return false;

      foreach (var item in CustomSOEsVM)
      {
        if (item.IsValid)
          return true;
      }
      return false;
    }

    /// <summary>
    /// True only when the extension's info holds a SupportsInterceptor key whose value is "true",
    /// with both compared case-insensitively. A missing manifest, entry, extension, info set or key
    /// gives false.
    /// </summary>
    private bool IsSOI(FacadeManifest manifest, CustomSOEViewModel customSOE)
    {
      if (manifest == null || customSOE == null)
        return false;

      SVCExtension soe = manifest.GetExtension(customSOE.TypeName);
      if (soe == null)
        return false;

      PropertySet info = soe.Info;
      List<PropertySetProperty> infoList = info?.PropertyArray?.ToList();
      if (infoList == null)
        return false;

      PropertySetProperty item = infoList.FirstOrDefault(x => "SupportsInterceptor".ToLower() == x.Key.ToLower());
      if (item != null && item.Value.ToString().ToLower() == "true")
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Compares the name with each known extension name using exact, case-sensitive equality. It
    /// returns false when the matched extension's capability flag for this service is false. Any
    /// other name, including every custom extension, returns true.
    /// </summary>
    private bool IsSupportedSOE(string soeName)
    {
      if (soeName == WMSServerExtension && CanShareWMSSOE == false)
        return false;

      if (soeName == OGCServerExtension && CanShareOGCSOE == false)
        return false;

      // KML
      if (soeName == KMLServerExtension && CanShareKMLSOE == false)
        return false;

      // LR
      if (soeName == LRServerExtension && SupportLRCapabilities == false)
        return false;

      // VersionManagement
      if (soeName == VersionManagementServerExtension && SupportVersionManagerCapabilities == false)
        return false;

      //Validation
      if (soeName == ValidationServerExtension && SupportValidationCapabilities == false)
        return false;

      //Network Analyst
      if (soeName == NAServerExtension && ShowNetworkAnalystOption == false)
        return false;

      //Data Register
      if (soeName == DRServerExtension && SupportDRCapabilities == false)
        return false;

      // WFS
      if (soeName == WFSServerExtension && CanShareWFSSOE == false)
        return false;

      //WCS
      if (soeName == WCSServerExtension && CanShareWCSSOE == false)
        return false;

      return true;
    }
    #endregion

    #region Overrides  / Internal Properties

    #region WMS

    /// <summary>
    /// Web Map Service
    /// </summary>
    public bool WMSEnabled
    {
      get { return _wmsEnabled; }
      set
      {
        SetProperty<bool>(ref _wmsEnabled, value, () => WMSEnabled);
        // IsModified is set on every assignment, even when the new value equals the old one.
        IsModified = true;
      }
    }

    #endregion

    #region WCS

    /// <summary>
    /// Web Coverage Service
    /// </summary>
    public bool WCSEnabled
    {
      get { return _wcsEnabled; }
      set
      {
        SetProperty<bool>(ref _wcsEnabled, value, () => WCSEnabled);
        // As with WMSEnabled, any assignment marks the view model modified.
        IsModified = true;
      }
    }

    /// <summary>
    /// Flag to record whether WCS layer is created. 
    /// Will create dynamic service when the WCS layer is created since the WCSServer SOE is dependent on it.
    /// Used to determine whether to show the capability file uploading textblock.
    /// </summary>
    public bool WCSLayerCreated
    {
      get { return _wcsLayerCreated; }
      set
      {
        SetProperty<bool>(ref _wcsLayerCreated, value, () => WCSLayerCreated);
        // Any assignment marks the view model modified. CapabilityTextShown reads this flag.
        IsModified = true;
      }
    }
    #endregion

    #region KML

    /// <summary>
    /// Keyhole Markup Language
    /// </summary>
    public bool KMLEnabled
    {
      get { return _kmlEnabled; }
      set
      {
        SetProperty<bool>(ref _kmlEnabled, value, () => KMLEnabled);
        // Any assignment marks the view model modified, whether or not the value changed.
        IsModified = true;
      }
    }

    #endregion

    #region WFS

    /// <summary>
    /// Web Feature Service
    /// </summary>
    public bool WFSEnabled
    {
      get { return _wfsEnabled; }
      set
      {
        SetProperty<bool>(ref _wfsEnabled, value, () => WFSEnabled);
        // Any assignment marks the view model modified, whether or not the value changed.
        IsModified = true;
      }
    }

    #endregion

    #region OGC

    /// <summary>
    /// Open Geospatial Consortium (OGC) API Features
    /// </summary>
    public bool OGCEnabled
    {
      get { return _ogcEnabled; }
      set
      {
        SetProperty<bool>(ref _ogcEnabled, value, () => OGCEnabled);
        // Any assignment marks the view model modified, whether or not the value changed.
        IsModified = true;
      }
    }

    #endregion 

    #region Other Properties supporting UI display and enable state

    public bool CanEnableWFS
    {
      get
      {
        // WFS can be enabled only when the content has neither a catalog layer nor an oriented
        // imagery layer.
        return !(HasCatalogLayer || HasOrientedImageryLayer);
      }
    }

    /// <summary>
    /// Image service with WCSLayerCreated gives false. WCSLayerCreated while not publishing to a
    /// standalone server gives ShowCapabilities. Every other case gives false.
    /// </summary>
    public bool CapabilityTextShown
    {
      get
      {
        if (ImageService && WCSLayerCreated)
          return false;
        if (WCSLayerCreated && PublishToStandaloneServer == false)
        {
          return ShowCapabilities;
        }
        return false;
      }
    }
    #endregion
    #endregion

    #region WFS Properties
    /// <summary>
    /// These flags are set only by the feature-service branches of the WFSNamespace and WFSPrefix
    /// setters, and nothing here clears them.
    /// </summary>
    public bool CustomizedHostWFSNamespace { get; set; } = false;
    public bool CustomizedHostWFSPrefix { get; set; } = false;
    /// <summary>
    /// Feature-service path: the default namespace is built once from the feature server's
    /// onlineResource and cached in HostWFSProps, so later changes to that resource are not
    /// reflected. A result containing "FeatureServer/FeatureServer" has that segment rewritten to
    /// "FeatureServer/WFSServer". Other path: reading has a side effect, described below. Returns
    /// "" when there is no feature service and no manifest.
    /// </summary>
    public string WFSNamespace
    {
      get
      {

        if (this.FeatureService)
        {

          if (!HostWFSProps.ContainsKey("appSchemaURI"))
          {
            object url = FeatureManifest.GetProperty("onlineResource", ePropertySet.ePropertySetProps, FeatureServerExtension);
            string updatedURL = string.Empty;
            if (url != null)
            {
              updatedURL = UpdateOGCNamespaceServiceName(url.ToString());
              //replace FeatureServer to WFS server (just word by word is not correct maybe)
              updatedURL = updatedURL.Replace("FeatureServer/FeatureServer", "FeatureServer/WFSServer");
            }
            HostWFSProps.Add("appSchemaURI", updatedURL);
          }
          return HostWFSProps["appSchemaURI"];
        }
        else
        {
          if (this.DynamicManifest != null)
          {
            string customizedValue = SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "customizedSchemaURI", ePropertySet.ePropertySetProps);
            // Unless the customized flag is exactly "true", every read recomputes appSchemaURI
            // from the WFS onlineResource and writes it back, so an uncustomized namespace always
            // follows the endpoint.
            if (customizedValue != "true")
            {
              //Get the default namespace based on the service endpoint
              string defaultValue = SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "onlineResource", ePropertySet.ePropertySetProps);
              defaultValue = UpdateOGCNamespaceServiceName(defaultValue);
              SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "appSchemaURI", defaultValue);
            }
            return SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "appSchemaURI", ePropertySet.ePropertySetProps);
          }
        }
        return "";
      }
      set
      {
        //Check whether the value has been modified from default value.
        if (this.FeatureService)
        {
          // In the feature-service path, the customized flag is set only when a cached value is
          // replaced by a different one. The first assignment, with no key cached yet, stores the
          // value unflagged.
          if (HostWFSProps.ContainsKey("appSchemaURI"))
          {
            if (HostWFSProps["appSchemaURI"] != value)
            {
              CustomizedHostWFSNamespace = true;
              HostWFSProps["appSchemaURI"] = value;
            }
          }
          else
            HostWFSProps.Add("appSchemaURI", value);
        }
        else
        {
          if (this.DynamicManifest != null)
          {
            // A value that differs from the stored one sets customizedSchemaURI, which stops the
            // getter from overwriting it later. Assigning the same value does not clear the flag.
            // With no manifest, the value is dropped but the notices below still fire.
            if (value != SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "appSchemaURI", ePropertySet.ePropertySetProps))
            {
              SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "customizedSchemaURI", "true");
            }
            SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "appSchemaURI", value);
          }
        }

        // EmptyWFSNamespace, ValidToShare and the tooltips depend on the namespace, so they are
        // refreshed along with it.
        this.NotifyPropertyChanged("WFSNamespace");
        this.NotifyPropertyChanged("EmptyWFSNamespace");
        this.NotifyPropertyChanged("ValidToShare");
        this.NotifyPropertyChanged("AnalyzeTooltip");
        this.NotifyPropertyChanged("ShareTooltip");
      }
    }

    /// <summary>
    /// The feature-service path stores an empty default prefix on first read. The manifest path
    /// returns the stored appSchemaPrefix, and with neither the result is "".
    /// </summary>
    public string WFSPrefix
    {
      get
      {
        string prefix = "";
        if (this.FeatureService)
        {
          if (!HostWFSProps.ContainsKey("appSchemaPrefix"))
          {
            HostWFSProps.Add("appSchemaPrefix", "");
          }
          prefix = HostWFSProps["appSchemaPrefix"];
        }
        else
        {
          if (this.DynamicManifest != null)
          {
            prefix = SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "appSchemaPrefix", ePropertySet.ePropertySetProps);
          }
        }
        return prefix;
      }
      set
      {
        if (this.FeatureService)
        {
          if (HostWFSProps.ContainsKey("appSchemaPrefix"))
          {
            if (HostWFSProps["appSchemaPrefix"] != value)
            {
              if (HostWFSProps["appSchemaPrefix"].Length > 0) //If FeatureService is not enabled, the value of appSchemaPrefix is empty string, the value in the textbox then can not be overwritten
                CustomizedHostWFSPrefix = true;
              HostWFSProps["appSchemaPrefix"] = value;
            }
          }
          else
            HostWFSProps.Add("appSchemaPrefix", value);
        }
        else
        {
          if (this.DynamicManifest != null)
          {
            // A value that differs from the stored one sets customizedSchemaPrefix to "true", as
            // WFSNamespace does for the namespace.
            if (value != SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "appSchemaPrefix", ePropertySet.ePropertySetProps))
            {
              SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "customizedSchemaPrefix", "true");
            }
            SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "appSchemaPrefix", value);
          }
        }

        // Validation runs after the value is stored, so an invalid prefix is kept and only the
        // message and ValidPrefix visibility change.
        string error = string.Empty;
        if (!IsValidPrefixName(value, ref error))
        {
          InvalidPrefixMessage = error;
          ValidPrefix = Visibility.Visible;
        }
        else
        {
          ValidPrefix = Visibility.Collapsed;
        }
        this.NotifyPropertyChanged("ValidPrefix");
        this.NotifyPropertyChanged("InvalidPrefixMessage");
        this.NotifyPropertyChanged("WFSPrefix");
        this.NotifyPropertyChanged("EmptyWFSPrefix");
        this.NotifyPropertyChanged("ValidToShare");
        this.NotifyPropertyChanged("AnalyzeTooltip");
        this.NotifyPropertyChanged("ShareTooltip");
      }
    }

    /// <summary>
    /// Plain auto-properties with no notification of their own. The WFSPrefix setter raises their
    /// change notices by name.
    /// </summary>
    public string InvalidPrefixMessage { get; set; }

    public Visibility ValidPrefix { get; set; }

    /// <summary>
    /// Reading this calls the WFSNamespace getter, which may write a default namespace into
    /// HostWFSProps or the manifest.
    /// </summary>
    public bool EmptyWFSNamespace
    {
      get
      {
        return (string.IsNullOrWhiteSpace(this.WFSNamespace));
      }
    }

    public bool EmptyWFSPrefix
    {
      get
      {
        return (string.IsNullOrWhiteSpace(this.WFSPrefix));
      }
    }

    public ObservableCollection<ServiceProptery> WFSServiceProperties
    {
      get { return _WFSServiceProperties; }
    }

    /// <summary>
    /// Shows the inverse of the customGetCapabilities flag that UseExternalWFSFile shows. In the
    /// feature-service path, a stored "true" is reset to "false" on read when DockPaneVM.IsPortal
    /// is false. Only exact "true" counts there, while the manifest path compares
    /// case-insensitively.
    /// </summary>
    public bool EnterWFSProperties
    {
      get
      {
        if (this.FeatureService)
        {
          if (!HostWFSProps.ContainsKey("customGetCapabilities"))
          {
            HostWFSProps.Add("customGetCapabilities", "false");
          }

          //Can not use external file with described_at property in portal, description for file will be lost while uploading to portal. 
          if (!DockPaneVM.IsPortal && HostWFSProps["customGetCapabilities"] == "true")
            HostWFSProps["customGetCapabilities"] = "false";

          if (HostWFSProps["customGetCapabilities"] != "true")
            return true;
          else
            return false;
        }
        else if (this.DynamicManifest != null)
        {
          string value = SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "customGetCapabilities", ePropertySet.ePropertySetProps).ToLower();
          if (value == "true")
          {
            return false;
          }
        }
        return true;
      }
      set
      {
        // Only assigning true has an effect, and false is ignored apart from the notice. Switching
        // the other way means setting UseExternalWFSFile to true, and the paired property gets no
        // notice from here.
        if (value == true)
        {
          if (this.FeatureService)
          {
            HostWFSProps["customGetCapabilities"] = "false";
          }
          else
          {
            SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "customGetCapabilities", "false");
          }
        }
        this.NotifyPropertyChanged("EnterWFSProperties");
      }
    }

    /// <summary>
    /// True when customGetCapabilities is "true". It follows the same non-portal reset and the same
    /// case rules as EnterWFSProperties.
    /// </summary>
    public bool UseExternalWFSFile
    {
      get
      {
        if (this.FeatureService)
        {
          if (!HostWFSProps.ContainsKey("customGetCapabilities"))
          {
            HostWFSProps.Add("customGetCapabilities", "false");
          }
          //Can not use external file with described_at property in portal, description for file will be lost while uploading to portal. 
          if (!DockPaneVM.IsPortal && HostWFSProps["customGetCapabilities"] == "true")
            HostWFSProps["customGetCapabilities"] = "false";

          if (HostWFSProps["customGetCapabilities"] == "true")
            return true;
          else
            return false;
        }
        else if (this.DynamicManifest != null)
        {
          string value = SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "customGetCapabilities", ePropertySet.ePropertySetProps).ToLower();
          if (value == "true")
          {
            return true;
          }
        }
        return false;
      }
      set
      {
        // Only assigning true stores anything, and false leaves the flag as it is and just raises
        // the notice.
        if (value == true)
        {
          if (this.FeatureService)
          {
            HostWFSProps["customGetCapabilities"] = "true";
          }
          else
          {
            SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "customGetCapabilities", "true");
          }
        }
        this.NotifyPropertyChanged("UseExternalWFSFile");
      }
    }

    /// <summary>
    /// The feature-service path stores an empty path on first read. The setter's indexer either
    /// adds the key or replaces its value.
    /// </summary>
    public string CustomGetCapabilityFile
    {
      get
      {
        if (this.FeatureService)
        {
          if (!HostWFSProps.ContainsKey("pathToCustomGetCapabilitiesFiles"))
          {
            HostWFSProps.Add("pathToCustomGetCapabilitiesFiles", "");
          }
          return HostWFSProps["pathToCustomGetCapabilitiesFiles"];
        }
        else if (this.DynamicManifest != null)
        {
          return SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "pathToCustomGetCapabilitiesFiles", ePropertySet.ePropertySetProps);
        }
        return "";
      }
      set
      {
        if (this.FeatureService)
        {
          HostWFSProps["pathToCustomGetCapabilitiesFiles"] = value;
        }
        else
        {
          SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "pathToCustomGetCapabilitiesFiles", value);
        }
        this.NotifyPropertyChanged("CustomGetCapabilityFile");
      }
    }

    /// <summary>
    /// Same storage pattern as CustomGetCapabilityFile, using the pathToStoredQueryFile key.
    /// </summary>
    public string WFSQueryFilePath
    {
      get
      {
        if (this.FeatureService)
        {
          if (!HostWFSProps.ContainsKey("pathToStoredQueryFile"))
          {
            HostWFSProps.Add("pathToStoredQueryFile", "");
          }
          return HostWFSProps["pathToStoredQueryFile"];
        }
        else if (this.DynamicManifest != null)
        {
          return SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "pathToStoredQueryFile", ePropertySet.ePropertySetProps);
        }
        return "";
      }
      set
      {
        if (this.FeatureService)
        {
          HostWFSProps["pathToStoredQueryFile"] = value;
        }
        else
        {
          SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "pathToStoredQueryFile", value);
        }
        this.NotifyPropertyChanged("WFSQueryFilePath");
      }
    }

    /// <summary>
    /// Maps the stored token "LongLat" or "LatLong" to a localized display string. In the
    /// feature-service path, any token other than exact "LongLat" shows as latitude, longitude. In
    /// the manifest path, a missing or unknown token is rewritten to "LongLat" on read.
    /// </summary>
    public string SWAPWFS100
    {
      get
      {
        if (this.FeatureService)
        {
          //Initialize if not Exists
          if (!HostWFSProps.ContainsKey("axisOrderWFS10"))
          {
            HostWFSProps.Add("axisOrderWFS10", "LongLat");
          }

          if (HostWFSProps["axisOrderWFS10"] == "LongLat")
          {
            return Resources.AxisOrderLongitudeLatitude;
          }
          else
          {
            return Resources.AxisOrderLatitudeLongitude;
          }
        }
        else
        {
          if (this.DynamicManifest != null)
          {
            if (SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "axisOrderWFS10", ePropertySet.ePropertySetProps).ToLower() == ("LongLat").ToLower())
            {
              return Resources.AxisOrderLongitudeLatitude;
            }
            else if (SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "axisOrderWFS10", ePropertySet.ePropertySetProps).ToLower() == ("LatLong").ToLower())
            {
              return Resources.AxisOrderLatitudeLongitude;
            }
            //initialize if not Exists
            SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "axisOrderWFS10", "LongLat");
            return Resources.AxisOrderLongitudeLatitude;
          }
          else
          {
            return Resources.AxisOrderLongitudeLatitude;
          }
        }
      }
      set
      {
        if (this.FeatureService)
        {
          // Only the exact latitude-longitude resource string maps to "LatLong". Any other value,
          // including null, stores "LongLat".
          HostWFSProps["axisOrderWFS10"] = value == Resources.AxisOrderLatitudeLongitude ? "LatLong" : "LongLat";
        }
        else
        {
          SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "axisOrderWFS10", value == Resources.AxisOrderLatitudeLongitude ? "LatLong" : "LongLat");
        }
        this.NotifyPropertyChanged("SWAPWFS100");
      }
    }

    /// <summary>
    /// Same mapping as SWAPWFS100, applied to the axisOrderWFS11 key.
    /// </summary>
    public string SWAPWFS110
    {
      get
      {
        if (this.FeatureService)
        {
          //Initialize if not Exists
          if (!HostWFSProps.ContainsKey("axisOrderWFS11"))
          {
            HostWFSProps.Add("axisOrderWFS11", "LongLat");
          }

          if (HostWFSProps["axisOrderWFS11"] == "LongLat")
          {
            return Resources.AxisOrderLongitudeLatitude;
          }
          else
          {
            return Resources.AxisOrderLatitudeLongitude;
          }
        }
        else if (this.DynamicManifest != null)
        {
          if (SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "axisOrderWFS11", ePropertySet.ePropertySetProps).ToLower() == ("LongLat").ToLower())
          {
            return Resources.AxisOrderLongitudeLatitude;
          }
          else if (SharingUtilities.GetPropertyValue(this.DynamicManifest, WFSServerExtension, "axisOrderWFS11", ePropertySet.ePropertySetProps).ToLower() == ("LatLong").ToLower())
          {
            return Resources.AxisOrderLatitudeLongitude;
          }
          //initialize if not Exists
          SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "axisOrderWFS11", "LongLat");
          return Resources.AxisOrderLongitudeLatitude;
        }
        else
        {
          // With no manifest, this returns longitude, latitude, the same as SWAPWFS100.
          return Resources.AxisOrderLongitudeLatitude;
        }
      }
      set
      {
        if (this.FeatureService)
        {
          // As for WFS 1.0, anything but the exact latitude-longitude resource string stores
          // "LongLat".
          HostWFSProps["axisOrderWFS11"] = value == Resources.AxisOrderLatitudeLongitude ? "LatLong" : "LongLat";
        }
        else
        {
          SharingUtilities.SetPropertyValue(this.DynamicManifest, WFSServerExtension, "axisOrderWFS11", value == Resources.AxisOrderLatitudeLongitude ? "LatLong" : "LongLat");
        }
        this.NotifyPropertyChanged("SWAPWFS110");
      }
    }
    #endregion
  }
}
