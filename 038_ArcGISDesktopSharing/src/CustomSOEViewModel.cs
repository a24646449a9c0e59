/*
 * Keeps one extension's enabled flag, name/value properties, infos and web capability checklist
 * for a sharing pane, and copies them between these bindable collections and an attached
 * ISOEObject. SyncControlValues pulls values from ISOEObject into the collections, and
 * UpdateControlValues pushes the collections back. Both merge or match entries by case-insensitive
 * name. Both do nothing unless HasCustomUI is true and ISOEObject is set, and each step swallows
 * its own exceptions so that the later steps still run. Setting EnabledSOE marks the parent view
 * model as modified, and SOEProperty and SOECapability are the notifying items held in the
 * collections.
 */
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Sharing
{
    internal class CustomSOEViewModel : PropertyChangedBase
    {
        private bool _enabledSOE;
        private bool _isValid;
        private ObservableCollection<SOEProperty> _properties;
        private ObservableCollection<SOEProperty> _infos;
        private ObservableCollection<SOECapability> _webCapabilities;
        /// <summary>
        /// Owning view model, used to flag modification, pick the tooltip text and open the
        /// properties view; only EnabledSOE checks it for null.
        /// </summary>
        private WebLayerViewModel _parent;

        public CustomSOEViewModel(WebLayerViewModel parent, string typeName, string displayName = null)
        {
            _parent = parent;
            this.TypeName = typeName;
            // Falls back to the type name when no display name is given, so ("X", "") and ("X",
            // null) both show "X".
            this.DisplayName = String.IsNullOrEmpty(displayName) ? typeName : displayName;
            this.HasCustomUI = false;
            _enabledSOE = false;
            IsValid = true;
        }

        public bool HasCustomUI { get; set; }

        public bool EnabledSOE
        {
            set
            {
                // The parent is flagged as modified on every set, including one that assigns the
                // current value, because the result of SetProperty is not checked.
                SetProperty(ref _enabledSOE, value, () => EnabledSOE);
                if (_parent != null)
                    _parent.IsModified = true;
            }
            get { return _enabledSOE; }
        }

        public bool IsValid
        {
            set
            {
                SetProperty(ref _isValid, value, () => IsValid);
            }
            get { return _isValid; }
        }

        /// <summary>
        /// Reading WebCapabilities creates the collection if needed, so this never sees null;
        /// HasProperties works the same way with Properties.
        /// </summary>
        public bool HasWebCapabilites
        {
            get { return WebCapabilities.Count > 0; }
        }

        public bool HasProperties 
        {
            get { return Properties.Count > 0; }
        }

        public string TypeName { get; set; }

        public string DisplayName { get; set; }

        public string ConfigureButtonTooltip
        {
            get
            {
                // when publishing to a standalone server the tooltip refers to the service instead of the web layer
                if (!_parent.PublishToStandaloneServer)
                    return SharingPaneViewRes.ConfigureWebLayerMenu;

                return SharingPaneViewRes.ConfigureServiceTooltip;
            }
        }

        /// <summary>
        /// Created lazily on first read, so callers never get null; Infos and WebCapabilities
        /// follow the same pattern.
        /// </summary>
        public ObservableCollection<SOEProperty> Properties 
        {
            get
            {
                if (_properties == null)
                    _properties = new ObservableCollection<SOEProperty>();
                return _properties;
            }
        }

        public ObservableCollection<SOEProperty> Infos
        {
            get
            {
                if (_infos == null)
                    _infos = new ObservableCollection<SOEProperty>();
                return _infos;
            }
        }

        public ObservableCollection<SOECapability> WebCapabilities
        {
            get
            {
                if (_webCapabilities == null)
                    _webCapabilities = new ObservableCollection<SOECapability>(); 
                return _webCapabilities;
            }
        }

        public UserControl CustomControl { get; set; }
        public IServerObjectExtension ISOEObject { get; set; }

        /// <summary>
        /// Pushes the view model state into ISOEObject in three independent steps: properties, then
        /// infos, then the enabled capability names.
        /// </summary>
        public void UpdateControlValues()
        {
            if (!HasCustomUI || ISOEObject == null)
                return;

            // Tuples carry (name, value) in collection order.
            List<Tuple<string, string>> props = new List<Tuple<string, string>>();
            foreach (var prop in this.Properties)
            {
                props.Add(new Tuple<string, string>(prop.PropName, prop.PropValue));
            }
            try
            {
                ISOEObject.SetSOEProps(props);
            }
            catch
            { }

            List<Tuple<string, string>> infos = new List<Tuple<string, string>>();
            foreach (var prop in this.Infos)
            {
                infos.Add(new Tuple<string, string>(prop.PropName, prop.PropValue));
            }
            try
            {
                ISOEObject.SetSOEInfos(infos);
            }
            catch
            { }

            // Joins the enabled names with commas and no spaces, for example A on, B off, C on
            // gives "A,C"; with none enabled an empty string is sent.
            string webCaps = string.Empty;
            foreach (SOECapability cap in WebCapabilities)
            {
                if (cap.IsEnabled)
                {
                    if (!string.IsNullOrEmpty(webCaps))
                        webCaps += ",";
                    webCaps += cap.CapabilityName;
                }
            }

            try
            {
                ISOEObject.SetSOEWebCapabilities(webCaps);
            }
            catch
            { }            
        }

        /// <summary>
        /// Pulls state from ISOEObject into the collections; entries it does not return are kept
        /// unchanged and are never removed.
        /// </summary>
        public void SyncControlValues()
        {
            if (!HasCustomUI || ISOEObject == null)
                return;

            // synch extension props 
            try
            {
                List<Tuple<string, string>> propsList = ISOEObject.GetSOEProps();
                if (propsList != null)
                {
                    foreach (var prop in propsList)
                    {
                        // Matches by lower-cased name: an existing "MaxRecords" = 10 meeting
                        // ("maxrecords", "20") becomes 20 and keeps its original spelling, while
                        // an unmatched name is appended.
                        SOEProperty addedProp = Properties.FirstOrDefault(x => prop.Item1.ToLower() == x.PropName.ToLower());
                        if (addedProp != null)
                            addedProp.PropValue = prop.Item2;
                        else
                            Properties.Add(new SOEProperty(prop.Item1, prop.Item2));
                    }
                }
            }
            catch
            { }

            //synch Extension Infos
            try 
            {
                List<Tuple<string, string>> infoList = ISOEObject.GetSOEInfos();
                if (infoList != null)
                {
                    foreach (var info in infoList)
                    {
                        // Same merge rule as for properties, applied to Infos.
                        SOEProperty addedInfo = Infos.FirstOrDefault(x => info.Item1.ToLower() == x.PropName.ToLower());
                        if (addedInfo != null)
                            addedInfo.PropValue = info.Item2;
                        else
                            Infos.Add(new SOEProperty(info.Item1, info.Item2));
                    }
                }
            }
            catch
            { }

            try
            {
                //sync webcapabilities 
                string webCapabilitiesProp = ISOEObject.GetSOEWebCapabilities();
                // A null result is treated as an empty list.
                if (string.IsNullOrEmpty(webCapabilitiesProp))
                    webCapabilitiesProp = "";

                // Mirrors the capability string into Infos under a "WebCapabilities" entry,
                // creating the entry if it is missing, before the checklist is rebuilt from it.
                SOEProperty webCapabilitiesInfo = this.Infos?.FirstOrDefault(x => "WebCapabilities".ToLower() == x.PropName.ToLower());
                if (webCapabilitiesInfo != null)
                    webCapabilitiesInfo.PropValue = webCapabilitiesProp;
                else
                    this.Infos.Add(new SOEProperty("WebCapabilities", webCapabilitiesProp));

                UpdateWebCapabilities(webCapabilitiesProp);
            }
            catch
            { }
        }

        /// <summary>
        /// Disables every capability, then enables each comma-separated name. Matching is trimmed
        /// and case-insensitive, and a name not yet listed is added as enabled. For example, with A
        /// and B present, " b , C" leaves A off, B on and C added on, and empty input leaves all
        /// off.
        /// </summary>
        public void UpdateWebCapabilities(string webCapabilities)
        {
            foreach (SOECapability cap in WebCapabilities)
            {
                cap.IsEnabled = false;
            }

            if (string.IsNullOrEmpty(webCapabilities))
                return;

            string[] caps = webCapabilities.Split(',');
            foreach (string cap in caps)
            {
                SOECapability addedProp = WebCapabilities.FirstOrDefault(x => x.CapabilityName.ToLower() == cap.Trim().ToLower());
                if (addedProp == null)
                    WebCapabilities.Add(new SOECapability(cap.Trim(), true));
                else
                    addedProp.IsEnabled = true;
            }
        }

        #region Show Web Layer Properties

        /// <summary>
        /// Gets the command to show the web layer properties
        /// </summary>
        public ICommand ShowPropertiesCmd
        {
            get
            {
                if (_showPropertiesCmd == null)
                {
                    // Created once on first read and cached in _showPropertiesCmd.
                    _showPropertiesCmd = new RelayCommand(() =>
                    {
                        ShowSOEWebLayerProperties();
                    }, true);
                }
                return _showPropertiesCmd;
            }
        }
        private RelayCommand _showPropertiesCmd = null;

        /// <summary>
        /// Method to LaunchWebLayerProperties
        /// </summary>
        private void ShowSOEWebLayerProperties()
        {
            // Asks the parent to show properties for the custom-extension item identified by
            // TypeName.
            _parent.ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeCustomSOE, this.TypeName);
        }

        #endregion
    }

    /// <summary>
    /// Name/value pair whose value raises change notification and whose name does not.
    /// </summary>
    internal class SOEProperty: PropertyChangedBase
    {
        private string _propValue;
        public string PropName { get; set; }

        public string PropValue 
        {
            get { return this._propValue; }
            set
            {
                SetProperty(ref _propValue, value, () => PropValue);
            }

        }       

        public SOEProperty(string key, string value)
        {
            this.PropName = key;
            // Assigns the backing field directly, so construction raises no change notification;
            // SOECapability does the same.
            this._propValue = value;
        }
    }

    internal class SOECapability : PropertyChangedBase
    {
        private bool _isEnabled;
        public string CapabilityName { get; set; }

        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set
            {
                SetProperty(ref _isEnabled, value, () => IsEnabled);
            }

        }

        public SOECapability(string name, bool enabled)
        {
            this.CapabilityName = name;
            this._isEnabled = enabled;
        }
    }
}
