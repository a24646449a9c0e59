/*
 * A control for coordinate system parameters shows a name taken from the WKT value and lets the
 * user fill the value in three ways: from the current map, from one of its layers, or from a
 * coordinate system picker dialog. setValueRaw cleans up the incoming text, rebuilds the map and
 * layer list from the active map view, and pulls a display name out with regular expressions.
 * Setting CoordinateSystemName from the UI writes Value from the map's spatial reference, from a
 * layer's spatial reference read on a QueuedTask, or from the typed text. formatGPValueText turns
 * a SpatialReference into value text. The vcs_only and hcs_only tool attributes read in bind limit
 * both the name parsing and the picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Mapping;
using Geoprocessing.Controls.Properties;

namespace Geoprocessing.Controls
{
	#region value controls for the system data types
	[gpControlAttribute("component/gpCoordinateSystem.xaml")]
    class gpCoordinateSystem : ValueControlBase
    {
        #region Fields

        /// <summary>
        /// Created in the constructor and disconnected only by Dispose(false).
        /// </summary>
        RelayCommand _handleCoordSystemCmd = null;
        /// <summary>
        /// Stays null until setValueRaw runs with an active map view; entry 0 is always the current
        /// map, and the rest are layers.
        /// </summary>
        List<LayerInfo> _list = null;
        LayerInfo _selectedLayer = null;
        /// <summary>
        /// Starts empty rather than null because the CoordinateSystemName setter calls
        /// _name.Equals.
        /// </summary>
        string _name = string.Empty;

        internal static Lazy<Regex> regexHorizontal = new Lazy<Regex>(() =>
        {
            // Lookbehinds keep the keyword out of the capture. The quoted name after COMPOUNDCRS[
            // goes to "compound", and the name after a projected or geographic keyword goes to
            // "base". Match returns the leftmost hit, so PROJCS["A",GEOGCS["B",...]] gives base
            // "A".
            return new Regex(@"(?:(?<=COMPOUNDCRS\[)""(?<compound>[^""]+)""|(?<=PROJCRS\[|PROJCS\[|BASEGEOGCRS\[|GEOGCRS\[|GEOGCS\[)""(?<base>[^""]+)"")");
        });
        internal static Lazy<Regex> regexVertical = new Lazy<Regex>(() =>
        {
            return new Regex(@"(?<=VERTCRS\[|VERTCS\[)""(?<vert>[^""]+)""");
        });
        internal static Lazy<Regex> regexUnknown = new Lazy<Regex>(() =>
        {
            // Matches only text that begins with "Unknown".
            return new Regex(@"(^Unknown)");
        });
        #endregion

        public gpCoordinateSystem()
        {
            _handleCoordSystemCmd = new RelayCommand(
                async (sender) => await handle_coord_system_button(),
                () => true);
        }
        /// <summary>
        /// The finalizer passes true, which does nothing; only a call with false disconnects the
        /// command.
        /// </summary>
        ~gpCoordinateSystem() { Dispose(true); }
        public void Dispose(bool garbageCollector)
        {
            if (!garbageCollector)
            {
                _handleCoordSystemCmd?.Disconnect();
            }
        }

        #region public props
        public List<LayerInfo> ListItems { get { return _list; } }
		#endregion public props

		/// <summary>
		/// A null reference gives null, and a reference with no WKT gives its WKID as text, such as
		/// "4326". When simple is true the result is the bare WKT. Otherwise the result is the WKT
		/// followed by XY, Z and M origin groups, then the three tolerances, each "#" when missing,
		/// all joined by ';'.
		/// </summary>
		static public string formatGPValueText(ArcGIS.Core.Geometry.SpatialReference sr, bool simple)
		{
			if (sr == null)
				return null;
			string wkt = sr.Wkt;

			if (string.IsNullOrEmpty(wkt))
				return sr.Wkid.ToString();
			if (simple)
				return wkt;
			try
			{
				XElement xml = XDocument.Parse(sr.ToXml()).Root;
                string originData = string.Join(" ", [
                    xml.Element("XOrigin")?.Value ?? "#",
                    xml.Element("YOrigin")?.Value ?? "",
                    xml.Element("XYScale")?.Value ?? ""
                    ]);
                string originZData = string.Join(" ", [
                    xml.Element("ZOrigin")?.Value ?? "#",
                    xml.Element("ZScale")?.Value ?? ""
                    ]);
                string originMData = string.Join(" ", [
                    xml.Element("MOrigin")?.Value ?? "#",
                    xml.Element("MScale")?.Value ?? ""
                    ]);
                if ((originData != "#") ||
                    (originZData != "#") ||
                    (originMData != "#"))
                {
                    string tolerance = xml.Element("XYTolerance")?.Value;
                    string toleranceZ = xml.Element("ZTolerance")?.Value;
                    string toleranceM = xml.Element("MTolerance")?.Value;
                    string preciseStr = xml.Element("HighPrecision")?.Value;
                    // generate a string that will load on the receiving end ...
                    string origin = string.Join(";",[
                        wkt,
                        originData,
                        originZData,
                        originMData,
                        tolerance ?? "#",
                        toleranceZ ?? "#",
                        toleranceM ?? "#"
                        ]);
                    // A precision suffix is added only when the HighPrecision element has text;
                    // any value other than "true" gives IsLowPrecision.
                    if (!string.IsNullOrEmpty(preciseStr))
                    {
                        if (preciseStr == "true")
                            origin += ";IsHighPrecision";
                        else
                            origin += ";IsLowPrecision";
                    }
                    return origin;
                }
            }
			catch 
			{
            }
			// Failing to parse the XML, or an extended form not being needed, leaves the plain
			// WKT.
			return wkt;
		}

        Task<string> get_layers_sr(string layerPath)
        {
            // The layer lookup runs on the QueuedTask. A missing layer or any exception gives
            // null, and the GPCoordinateSystem data type gets the bare WKT form.
            return QueuedTask.Run<string>(() =>
            {
                try
                {
                    Layer layer = ControlUtilities.MappingInternal.GetLayer(layerPath);
                    if (layer == null)
                        return null;

                    return formatGPValueText(layer.GetSpatialReference(), DataTypeName == "GPCoordinateSystem");
                }
                catch
                {
                    return null;
                }
            });
        }
        /// <summary>
        /// This method is a function of the IValueControl interface that is used to bind (or initially load) the UI with any other classes/members that need to interact with the control.
        /// </summary>
        /// <param name="manager"></param>
        public override void bind(IValueEdit manager)
        {
            base.bind(manager);
            IValueEditProperty hostProperty = _host as IValueEditProperty;
            if (hostProperty != null)
            {
                IValueControl hostControl = hostProperty as IValueControl;
                // When the host is itself a parameter control, such as one holding this control
                // inside it, the host's parameter name is used for the tool attribute lookup.
                string name = hostControl != null ? hostControl.paramName : paramName;
                // Both flags are only ever set to true here, never reset.
                if (hostProperty.hasToolAttribute("vcs_only:" + name))
                    _vcsonly = true;
                if (hostProperty.hasToolAttribute("hcs_only:" + name))
                    _hcsonly = true;
            }
        }

        bool _vcsonly;
        bool _hcsonly;
        public override void setValueRaw(string val)
        {
            // Trim takes off every leading and trailing double quote, not just one pair.
            if (!string.IsNullOrEmpty(val) && val[0] == '"')
                val = val.Trim('"');
            // A value that starts with this fixed identifier is treated as empty.
            if (!string.IsNullOrEmpty(val) && val.StartsWith("{B286C06B-0879-11D2-AACA-00C04FA33C20}"))
            {
                val = string.Empty;
            }
            base.setValueRaw(val);
            // The list is rebuilt on every value change, but only while a map view is active;
            // otherwise the earlier list stays. Only connected, operational, non-composite layers
            // are listed.
            var mapView = ControlUtilities.MappingInternal.ActiveMapView;
            if (mapView != null)
            {
                var maplayerinfo = new LayerInfo(mapView.MapURI, string.Format(Resources.gpCoordSys_CurrentMap, mapView.Map.Name));
                var itemsInList = ((ArcGIS.Desktop.Internal.Mapping.IInternalMap)mapView.Map).GetFlattenedNonServiceSubLayers().
                      Where<Layer>(it => it.ConnectionStatus == ConnectionStatus.Connected && !(it is CompositeLayer) && it.MapLayerType == ArcGIS.Core.CIM.MapLayerType.Operational).
                          Select(it => new LayerInfo(it.URI, it.Name)).ToList();
                itemsInList.Insert(0, maplayerinfo);
                _list = itemsInList;
                notify(() => ListItems);
            }
            // An empty value clears the name and skips parsing.
            if (val.Length < 1)
            {
                _name = "";
                notify(() => CoordinateSystemName);
                return;
            }
			try
			{
                if (_vcsonly)
                {
                    var match = regexVertical.Value.Match(val);
                    // With no vertical match, the name keeps its previous value.
                    if (match.Groups["vert"].Success)
                    {
                        _name = match.Groups["vert"].Value;
                    }
                }
                else
                {
                    var match = regexUnknown.Value.Match(val);
                    if (match.Groups[0].Success)
                    {
                        _name = match.Groups[0].Value;
                    }
                    else
                    {
                        match = regexHorizontal.Value.Match(val);
                        // A horizontal name is followed by any vertical name; for example,
                        // PROJCS["A",...],VERTCS["B",...] shows "A / VCS:B".
                        if (match.Groups["compound"].Success)
                        {
                            _name = match.Groups["compound"].Value;
                            var matchVert = regexVertical.Value.Match(val);
                            if (matchVert.Groups["vert"].Success)
                                _name = _name + " / VCS:" + matchVert.Groups["vert"].Value;
                        }
                        else if (match.Groups["base"].Success)
                        {
                            _name = match.Groups["base"].Value;
                            var match2 = regexVertical.Value.Match(val);
                            if (match2.Groups["vert"].Success)
                                _name = _name + " / VCS:" + match2.Groups["vert"].Value;
                        }
                        else
                            _name = val;
                    }
                }
            }
            catch
			{
                _name = val;
            }
            notify(() => CoordinateSystemName);
        }
        /// Used to handle the ellipsis click from the spatialreference property control 
        public ICommand OnSpatialReference
        {
            get
            {
                return _handleCoordSystemCmd;
            }
        }
        protected virtual CoordinateSystemPickerProperties CSPickerProperties()
        {
            // Virtual so subclasses can adjust it. By default both horizontal and vertical systems
            // are shown unless a flag turns one off, and the map-based providers are added only
            // when a map view is active.
            CoordinateSystemPickerProperties prop = new CoordinateSystemPickerProperties();
            prop.ShowVcs = true;
            prop.ShowAllVCSForGlobalScene = true;// Will get all corresponding VCSs regardless where the map is used  
            prop.ShowAllHorizontalCSForGlobalScene = true;
            if (_vcsonly)
               prop.ShowHcs = false;

            if (_hcsonly)
                prop.ShowVcs = false;

            if(ControlUtilities.MappingInternal?.ActiveMapView != null)
            {
                prop.MapViewingMode = ControlUtilities.MappingInternal.ActiveMapView.MapViewingMode;
                prop.UserDefinedCoordinateSystemsProvider = new ArcGIS.Desktop.Internal.Mapping.CommonControls.LayerCoordinateSystemProvider(ControlUtilities.MappingInternal.ActiveMapView.Map?.URI);
                prop.CustomProjectionCoordinateSystemProvider = new ArcGIS.Desktop.Internal.Mapping.CommonControls.CoordinateSystem.CoordinateSystemCustomProjectionProvider(ControlUtilities.MappingInternal.ActiveMapView.Map?.URI);
                prop.UserFilterProvider = new ArcGIS.Desktop.Internal.Mapping.CommonControls.CoordinateSystem.CoordinateSystemFilterProvider(ControlUtilities.MappingInternal.ActiveMapView.Map?.URI);
            }
            return prop;
        }
        private Task<bool> InitFromFullWKT(CoordinateSystemPickerProperties prop, string full_wkt)
        {
            // Returns true with no work for missing input and false when splitting throws, so the
            // caller knows when to retry.
            if (prop == null || string.IsNullOrEmpty(full_wkt))
                return Task.FromResult(true);
            return QueuedTask.Run(() =>
            {
                try
                {
                    int hcsCode;
                    string hcsWKT;
                    int vcsCode;
                    string vcsWKT;
                    ArcGIS.Desktop.Internal.Core.SpatialReferenceServiceUtil.Instance.SpatialReferenceService.SplitSpatialReferenceWKT(full_wkt, out hcsCode, out hcsWKT, out vcsCode, out vcsWKT);

                    prop.SelectedFactoryCode = hcsCode;
                    prop.SelectedWkt = hcsWKT;
                    prop.SelectedVcsFactoryCode = vcsCode;
                    prop.SelectedVcsWkt = vcsWKT;
                    return true;
                }
                catch
                {
                    return false;
                }
            });
        }
    
        private async Task handle_coord_system_button()
        {
            CoordinateSystemPickerProperties prop = CSPickerProperties();
            if (!string.IsNullOrEmpty(Value))
            {
                if (_vcsonly)
                {
                    // at vcs version - from_wkt = most of a wkt for the HCS + ','
                    string sg84 = @"GEOGCS[""GCS_WGS_1984"",DATUM[""D_WGS_1984"",SPHEROID[""WGS_1984"",6378137.0,298.257223563]],PRIMEM[""Greenwich"",0.0],UNIT[""Degree"",0.0174532925199433]],";
                    string from_wkt = sg84 + Value;
                    await InitFromFullWKT(prop, from_wkt);
                }
                else
                {
                    // at hcs version - from_wkt = HCS
                    string wkt = Value;
                    // strip off any additional info on the wkt
                    int semiIndex = wkt.LastIndexOf(']');
                    if (semiIndex>0)
                        wkt = wkt.Substring(0, semiIndex+1);
                    else
                    {
                        wkt = wkt.Split(';')[0];
                    }
                    if (! await InitFromFullWKT(prop, wkt))
                    {
                        // A retry with single quotes turned into double quotes happens only when
                        // the first attempt fails.
                        if( wkt.IndexOf('\'') >= 0)
                        {
                            // consider replacing any single quote names with double quote names, ie "D_LAIun_Derong_1900'" vs "D_LAIun_Derong_1900\""
                            wkt = wkt.Replace('\'', '"');
                            await InitFromFullWKT(prop, wkt);
                        }
                    }
                }
            }
            var dialog = new CoordinateSystemViewModel(prop) { DialogTitle = this.Name };
			DialogManager.ShowDialog(dialog, null, null);
			// A cancelled dialog, or a null spatial reference below, leaves Value unchanged.
			if (!dialog.DialogResult.GetValueOrDefault())
				return;

            ArcGIS.Core.Geometry.SpatialReference newSpatialReference = await prop.GetSpatialReference();
            if (newSpatialReference == null)
                return;

            if (_vcsonly)
            {
                // Only the text from the first VERTCS to the end is kept; a result with no VERTCS
                // leaves Value unchanged.
                string spatialReferenceText = formatGPValueText(newSpatialReference, DataTypeName == "GPCoordinateSystem");
                if (!spatialReferenceText.Contains("VERTCS"))
                    return;
                Value = spatialReferenceText.Substring(spatialReferenceText.IndexOf("VERTCS", 0),
                    (spatialReferenceText.Length - (spatialReferenceText.IndexOf("VERTCS", 0))));
            }
            else
                Value = formatGPValueText(newSpatialReference, DataTypeName == "GPCoordinateSystem");
		}

		// to help on the sync side - we need access to the list of layers
		internal class LayerInfo
		{
			/// <summary>
			/// The URI is passed to get_layers_sr, and the name is what the list shows.
			/// </summary>
			public LayerInfo(string uri, string name) { URI = uri; Name = name; }
			public string URI { get; set; }
			public string Name { get; set; }
		}
		public LayerInfo SelectedLayer
		{
			get => _selectedLayer;
			set
			{
				if (!object.Equals(_selectedLayer, value))
				{
					_selectedLayer = value;
					notify(() => SelectedLayer);
				}
			}
		}
		public string CoordinateSystemName
		{
			get { return _name; }
			set
			{
				// The default resource text clears Value. With entry 0 selected, the value comes
				// from the active map view's spatial reference and the typed text stays as the
				// name. Any other layer is read asynchronously, so the setter returns before the
				// name and value change. With no selection, the typed text becomes both the name
				// and the value.
				if (!_name.Equals(value))
				{
                    if (value == Resources.gaCoordinateSystem_DEFAULT)
                    {
                        _name = string.Empty;
                        notify(() => CoordinateSystemName);
                        Value = _name;
                        return;
                    }
                    if (SelectedLayer != null)
					{
						if (_list.IndexOf(SelectedLayer) == 0)
						{
							ArcGIS.Core.Geometry.SpatialReference sr = ControlUtilities.MappingInternal.ActiveMapView?.SpatialReference;

							_name = value;
							notify(() => CoordinateSystemName);

							Value = formatGPValueText(sr, DataTypeName == "GPCoordinateSystem");
						}
						else
						{
							get_layers_sr(SelectedLayer.URI).ContinueWith((ret) =>
							{
								// The layer text becomes both the displayed name and the value;
								// empty when the layer is missing or fails.
								_name = ret.Result ?? string.Empty;
								notify(() => CoordinateSystemName);
								Value = _name;
							});
						}
					}
					else
					{
						_name = value;
						notify(() => CoordinateSystemName);
						Value = _name;
					}
				}
			}
		}
	}
	/// <summary>
	/// Uses the same XAML but limits the picker to local scene mode and turns off the global-scene
	/// listings.
	/// </summary>
	[gpControlAttribute("component/gpCoordinateSystem.xaml")]
	class gpSceneLayerPackageCoordinateSystem : gpCoordinateSystem
	{
		protected override CoordinateSystemPickerProperties CSPickerProperties()
		{
			CoordinateSystemPickerProperties prop = base.CSPickerProperties();
			if (prop != null)
			{
				prop.ShowAllVCSForGlobalScene = false;
				prop.ShowAllHorizontalCSForGlobalScene = false;
				prop.MapViewingMode = ArcGIS.Core.CIM.MapViewingMode.SceneLocal;
			}
			return prop;
		}
	}
	#endregion

}
