/*
 * Builds and drives a dock pane that edits the display parameters of a maritime dynamic service
 * layer. Load fetches the parameter definitions from the layer's server as JSON, turns them into
 * MCSParameter and MCSParameterGroup objects, and arranges them into display groups for binding.
 * It then syncs their values with the "display_params" JSON string stored in the layer's CIM
 * service connection. Property changes on any parameter rebuild that JSON string and compare it
 * with the layer's stored copy, which sets the Apply, Cancel and auto-apply flags. Apply writes
 * the string back into the layer definition on the MCT.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Maritime.Properties;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class MCSDisplayPropertiesVM : DockPane, IDisposable
    {
        /// <summary>
        /// Layer whose display parameters are being edited; while null, Apply does nothing and
        /// GetCurrentParameterJsonFromLayer returns an empty string.
        /// </summary>
        private Layer _targetLayer = null;

        /// <summary>
        /// Raw parameter-definition responses keyed by the full service URL passed to Load, so a
        /// later Load for the same URL skips the HTTP request; only non-empty responses are stored.
        /// </summary>
        Dictionary<string, string> _mcsURLToParameterDefnJson = new Dictionary<string, string>();

        /// <summary>
        /// Top-level parameters and parameter groups built from the server response; they are the
        /// source for both the generated JSON and the display groups, and are refilled on each
        /// successful fetch.
        /// </summary>
        List<MCSParameter> _listParameters = new List<MCSParameter>();
        List<MCSParameterGroup> _listParameterGroups = new List<MCSParameterGroup>();

        /// <summary>
        /// Version written into the generated JSON; it stays at this default unless the server
        /// response carries DisplayParameters.ECDISParameters.version.
        /// </summary>
        string _version = "10.8.1";

        /// <summary>
        /// Backing collection for the bound display groups, changed only under _collectionLock
        /// because groups are added from the QueuedTask thread; the UI sees it through the
        /// read-only wrapper.
        /// </summary>
        ObservableCollection<MCSDisplayGroup> _displayGroupCollection;
        ReadOnlyObservableCollection<MCSDisplayGroup> _displayGroupCollectionRO;

        /// <summary>
        /// Lock shared between background additions to _displayGroupCollection and the WPF
        /// collection synchronization registered in MCSDisplayGroups.
        /// </summary>
        private object _collectionLock = new object();

        CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

        bool _mcsLayerNotSelected = true;

        /// <summary>
        /// _autoApply and _applyCancelVisible are kept opposite by the AutoApply setter: auto-apply
        /// on hides the Apply and Cancel buttons.
        /// </summary>
        bool _autoApply = false;
        bool _applyCancelVisible = true;

        /// <summary>
        /// Enable flags for the Apply and Cancel commands and the auto-apply toggle, recomputed by
        /// Param_PropertyChanged and reset by Apply and CancelCmd.
        /// </summary>
        bool _canApply = false;
        bool _canCancel = false;
        bool _canAutoApply = true;

        /// <summary>
        /// Constructor
        /// </summary>
        protected MCSDisplayPropertiesVM()
        {
            // The read-only wrapper reflects later changes to the inner collection, so both are
            // created once here and never replaced; Clear empties the inner one instead.
            _displayGroupCollection = new ObservableCollection<MCSDisplayGroup>();
            _displayGroupCollectionRO = new ReadOnlyObservableCollection<MCSDisplayGroup>(_displayGroupCollection);
        }

        public Layer CurrentTargetLayer { get { return _targetLayer; } }

        public ReadOnlyObservableCollection<MCSDisplayGroup> MCSDisplayGroups
        {
            get
            {
                // Registers the collection with the binding helper on every read, before the UI
                // binds, so cross-thread adds made under _collectionLock are marshalled safely.
                _collectionBindingHelper.EnableCollectionSynchronization(_displayGroupCollectionRO, _collectionLock);

                return _displayGroupCollectionRO;
            }
        }

        /// <summary>
        /// Shared handler for every parameter and parameter group, run on the MCT because it reads
        /// the layer definition. It rebuilds the JSON from the current values and compares it as
        /// text with the layer's stored string; any difference enables Cancel. When auto-apply is
        /// on, the new string is applied at once.
        /// </summary>
        private void Param_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            QueuedTask.Run(() =>
            {
                string jsonString = CreateJsonStringFromParameters();
                string currentParamString = GetCurrentParameterJsonFromLayer();

                if (HasInvalidParameters())
                {
                    AutoApply = false;
                    CanAutoApply = false;
                }
                else
                {
                    CanAutoApply = true;
                }

                // The comparison is exact string equality, so the stored string only counts as
                // unchanged when it was produced by the same generator from the same values.
                if (currentParamString != jsonString)
                {
                    if (HasInvalidParameters())
                    {
                        CanApply = false;
                    } 
                    else
                    {
                        CanApply = true;
                    }

                    CanCancel = true;
                }
                else
                {
                    CanApply = false;
                    CanCancel = false;
                }

                if (AutoApply)
                {
                    Apply(jsonString);
                }
            });
        }

        private bool HasInvalidParameters()
        {
            return _listParameters.Any(x =>
            {
                return ((string)x["SelectedValue"]) != string.Empty;
            });
        }

        /// <summary>
        /// Accepts exactly eight digits in yyyyMMdd order and checks the day against
        /// DateTime.DaysInMonth. For example, day 29 of month 02 passes only in a year where
        /// DaysInMonth returns 29. On failure, period is left at default(DateTime) and false is
        /// returned.
        /// </summary>
        private bool ValidateDate(string strDate, out DateTime period)
        {
            bool valid = false;
            period = default(DateTime);

            long dateInt;

            if (strDate.Length == 8 && long.TryParse(strDate, out dateInt))
            {
                int year = int.Parse(strDate.Substring(0, 4));
                int month = int.Parse(strDate.Substring(4, 2));
                int day = int.Parse(strDate.Substring(6));

                if (year >= 1 && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month))
                {
                    period = new DateTime(year, month, day);
                    valid = true;
                }
            }

            return valid;
        }

        /// <summary>
        /// Parses the stored range text "yyyyMMdd" or "yyyyMMdd-yyyyMMdd" into two dates. Blank
        /// text, or a first token that fails ValidateDate, leaves both dates at today. With one
        /// valid token, both dates take it. With two tokens, the end date is used only if it is
        /// valid and strictly later than the start; otherwise end equals start. Any tokens after
        /// the second are ignored.
        /// </summary>
        private void ParseDateRange(string dateRange, out DateTime from, out DateTime to)
        {
            from = DateTime.Today;
            to = DateTime.Today;

            if (dateRange.Trim() == "")
                return;

            var dateTokens = dateRange.Trim().Split('-');

            if (dateTokens.Length == 0)
                return;

            //Valid date. Parse
            if (dateTokens.Length == 1)
            {
                DateTime date;
                if (ValidateDate(dateTokens[0], out date))
                {
                    from = date;
                    to = date;
                    return;
                }
            }

            if (dateTokens.Length >= 2)
            {
                DateTime fromDate;
                if (ValidateDate(dateTokens[0], out fromDate))
                {
                    from = fromDate;
                    DateTime toDate;
                    if (ValidateDate(dateTokens[1], out toDate) && toDate > fromDate)
                    {
                        to = toDate;
                        return;
                    }

                    to = from;
                    return;
                }
            }
        }

        /// <summary>
        /// Inverse of ParseDateRange: each present date becomes a zero-padded yyyyMMdd token, and
        /// the end date is appended after a '-'. Two nulls give an empty string, and only a start
        /// date gives a single token. Year 5, month 3, day 7 becomes "00050307".
        /// </summary>
        private string CreateDateRangeStringFromDates(DateTime? from, DateTime? to)
        {
            string dateRange = "";

            var fromDate = from?.Date;
            if (fromDate != null)
            {
                string year = fromDate.Value!.Year.ToString().PadLeft(4, '0');
                string month = fromDate.Value!.Month.ToString().PadLeft(2, '0');
                string day = fromDate.Value!.Day.ToString().PadLeft(2, '0');

                dateRange = year + month + day;
            }

            var toDate = to?.Date;
            if (toDate != null)
            {
                string year = toDate.Value!.Year.ToString().PadLeft(4, '0');
                string month = toDate.Value!.Month.ToString().PadLeft(2, '0');
                string day = toDate.Value!.Day.ToString().PadLeft(2, '0');

                dateRange += "-" + year + month + day;
            }

            return dateRange;
        }

        /// <summary>
        /// Converts one parameter definition node into an MCSParameter and appends it to
        /// listParameters; names in ExcludeParametersOrGroup are dropped. The node's "value"
        /// becomes both the default and the initial selection, written with the invariant culture
        /// so numbers do not pick up local decimal separators. Type "E" (coded values) and "L"
        /// (multi-select list) read their choices from "ExpectedInput".
        /// </summary>
        private void CreateParameterNode(JToken paramNode, List<MCSParameter> listParameters, string parentGroupName = "")
        {
            string name = paramNode!["name"]!.ToString();

            if (DisplayParameterConstants.ExcludeParametersOrGroup.Contains(name))
            {
                return;
            }

            string type = paramNode!["type"]!.ToString();

            string defaultValue = "";
            var value = paramNode!["value"];

            if (value != null && value is JValue)
            {
                defaultValue = ((JValue)value).ToString(CultureInfo.InvariantCulture);
            }

            MCSParameter param = new MCSParameter(name)
            {
                Type = type,
                DefaultValue = defaultValue,
                SelectedValue = defaultValue,
            };

            // Only minZoom and maxZoom inside the DatasetDisplayRange group get a description. It
            // is read by reflection from a static resource property named "Desc_" + group + "_" +
            // name, and is left unset if no such property exists.
            if (parentGroupName == "DatasetDisplayRange" &&
                (name=="minZoom" || name == "maxZoom"))
            {
                var info = typeof(MCSDisplayPropertiesRes).GetProperty("Desc_" + parentGroupName + "_" + name);
                if (info != null)
                {
                    param.Description = (string)info.GetValue(null);
                }
            }

            if (type == "E")
            {
                var codedValuesNode = (JArray)paramNode!["ExpectedInput"];

                foreach (var slicemodecode in codedValuesNode)
                {
                    var code = slicemodecode!["code"]!.ToString();
                    var val = slicemodecode!["value"]!.ToString();

                    param.CodedValues.Add(code, val);
                }

                // An enumeration whose two coded values are exactly "False" and "True" is shown as
                // a Boolean, regardless of its codes.
                if (param.CodedValues.Count == 2 &&
                    param.CodedValues.Values.Contains("False") &&
                    param.CodedValues.Values.Contains("True"))
                {
                    param.DisplayType = "Boolean";
                }

                // For "E" the selection becomes the code/value pair whose code equals the default.
                // If no code matches, FirstOrDefault yields a default pair with a null key, which
                // CreateJsonStringFromParameters would emit as an empty value.
                param.SelectedValue = param.CodedValues.Where(x => x.Key == defaultValue).FirstOrDefault();
            }
            else if (type == "L")
            {
                // The default of an "L" parameter is a comma-separated list of codes; each
                // ExpectedInput item starts selected when its code is in that list.
                var codes = defaultValue.Split(',').ToHashSet<string>();

                List<ListItem> items = new List<ListItem>();

                foreach (var mode in (JArray)paramNode!["ExpectedInput"]!)
                {
                    var code = mode!["code"]!.ToString();
                    var label = mode!["value"]!.ToString();
                    var selected = codes.Contains(code);

                    items.Add(new ListItem() { Code = code, Label = label, IsSelected = selected, Parent = param });
                }

                param.SelectedListValues = items;
            }
            else if (name == "DateDependencyRange")
            {
                param.DisplayType = "DatesRange";
            }

            listParameters.Add(param);
        }

        /// <summary>
        /// Wraps JObject.Parse so that malformed or non-object JSON simply returns false with a
        /// null jsonRoot, instead of throwing.
        /// </summary>
        private bool JsonTryParse(string jsonString, out JObject jsonRoot)
        {
            jsonRoot = null;

            try
            {
                jsonRoot = JObject.Parse(jsonString);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fetches the parameter definitions on the MCT through the native maritime service, or
        /// reuses the cached response for this URL. It then rebuilds the parameter lists and the
        /// display groups. The lists are cleared only when a non-empty response exists, so an empty
        /// reply leaves the earlier lists as they were.
        /// </summary>
        private async Task CreateParametersFromParametersRESTEndPointAsync(string mcsURL, Layer layer)
        {
            await QueuedTask.Run(() =>
            {
                string response = "";

                //Check if the parameter definitions are already cached for this server
                if (!_mcsURLToParameterDefnJson.TryGetValue(mcsURL, out response))
                {
                    var index = mcsURL.LastIndexOf('/');

                    if (index != -1)
                    {
                        // Keeps the service URL up to its last '/' and appends the MapServer
                        // parameters resource, asking for the full definition as JSON.
                        var url = mcsURL.Substring(0, index + 1) + "/MapServer/parameters?full=true&f=json";

                        var service = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IMaritimeService>();
                        if (service == null)
                            throw new Exception("Failed to find Maritime native service!");

                        // The request is tied to the current project and layer IDs, and the
                        // project ID falls back to -1 when no project is open.
                        var layerId = ((IInternalMapMember)layer).ID;
                        var projectId = Project.Current?.GetID() ?? -1;

                        service.SendHttpRequest(projectId, layerId, url, out response);

                        if (response.Length > 0)
                            _mcsURLToParameterDefnJson[mcsURL] = response;
                    }
                }

                if (response.Length > 0)
                {
                    _listParameters.Clear();
                    _listParameterGroups.Clear();

                    JObject jsonRoot;
                    if (JsonTryParse(response, out jsonRoot))
                    {
                        CreateParametersFromServerJsonResponse(jsonRoot);
                        CreateDisplayGroups();
                    }
                }
            });
        }

        /// <summary>
        /// Reads the server's definition layout,
        /// DisplayParameters.ECDISParameters.DynamicParameters, and returns without changes when
        /// that node is missing. Top-level "Parameter" entries are appended to _listParameters.
        /// Each non-excluded "ParameterGroup" becomes an MCSParameterGroup whose sub-parameters are
        /// built with the group name, so group-specific descriptions apply.
        /// </summary>
        private void CreateParametersFromServerJsonResponse(JObject jsonRoot)
        {
            var versionNode = jsonRoot["DisplayParameters"]?["ECDISParameters"]?["version"];

            if (versionNode != null)
                _version = versionNode.ToString();

            var dynamicParametersNode = jsonRoot["DisplayParameters"]?["ECDISParameters"]?["DynamicParameters"];

            if (dynamicParametersNode == null)
                return;

            var parameters = dynamicParametersNode["Parameter"];
            List<MCSParameter> listParameters = new List<MCSParameter>();

            foreach (var paramNode in parameters!)
            {
                CreateParameterNode(paramNode, listParameters);
            }

            foreach (var param in listParameters)
            {
                _listParameters.Add(param);
            }

            var paramGroups = dynamicParametersNode["ParameterGroup"];
            foreach (var paramGroup in paramGroups!)
            {
                var grpName = paramGroup!["name"]!.ToString();

                if (DisplayParameterConstants.ExcludeParametersOrGroup.Contains(grpName))
                {
                    continue;
                }

                var parameterList = new List<MCSParameter>();
                foreach (var paramNode in ((JArray)paramGroup!["Parameter"])!)
                {
                    CreateParameterNode(paramNode, parameterList, grpName);
                }

                var parameterGroup = new MCSParameterGroup(grpName);
                parameterGroup.SetSubParameters(parameterList);

                _listParameterGroups.Add(parameterGroup);
            }
        }

        /// <summary>
        /// Places each parameter or group into a display group according to
        /// DisplayParameterConstants.DisplayGroupToParameters. A configured name is matched first
        /// against top-level parameters and then against groups, and names that match neither are
        /// skipped. Whatever no mapping claimed goes into an AdvancedOptions group, which is added
        /// only if it is non-empty. Expansion states are then restored.
        /// </summary>
        private void CreateDisplayGroups()
        {
            //Setup DisplayGroups
            HashSet<string> mappedParams = new HashSet<string>();
            foreach (var group in DisplayParameterConstants.DisplayGroupToParameters)
            {
                var displayGroup = new MCSDisplayGroup(group.Key.ToString(), this);

                foreach (var paramOrGrpName in group.Value)
                {
                    var param = _listParameters.FirstOrDefault(x => x.Name == paramOrGrpName);
                    if (param != null)
                    {
                        displayGroup.AddParameter(param);
                        mappedParams.Add(param.Name);
                        continue;
                    }

                    var paramGrp = _listParameterGroups.FirstOrDefault(x => x.Name == paramOrGrpName);
                    if (paramGrp != null)
                    {
                        displayGroup.AddParameterGroup(paramGrp);
                        mappedParams.Add(paramGrp.Name);
                        continue;
                    }
                }

                // Runs on the QueuedTask thread while the UI may be enumerating the bound
                // collection, so every add takes the same lock registered for collection
                // synchronization.
                lock (_collectionLock)
                {
                    _displayGroupCollection.Add(displayGroup);
                }
            }

            //Add unmapped parameters/param groups to AdvancedOptions group
            var advDisplayGroup = new MCSDisplayGroup(DisplayParameterConstants.DisplayGroups.AdvancedOptions.ToString(), this);

            foreach (var param in _listParameters.Where(x => !mappedParams.Contains(x.Name)))
            {
                advDisplayGroup.AddParameter(param);
            }
            foreach (var param in _listParameterGroups.Where(x => !mappedParams.Contains(x.Name)))
            {
                advDisplayGroup.AddParameterGroup(param);
            }

            if (advDisplayGroup.ListParameters.Count > 0 ||
                advDisplayGroup.ListParameterGroups.Count > 0)
            {
                lock (_collectionLock)
                {
                    _displayGroupCollection.Add(advDisplayGroup);
                }
            }

            //Stored expanded state
            string storedState = Settings.Default.MCSDisplayGroupsExpandedState;
            // With no saved state, the default expansion table applies. Otherwise the setting is
            // read as "name@true!name@false", and a token without exactly one '@' is ignored.
            // Boolean.Parse accepts only "True" or "False" in any letter case, and throws on
            // anything else.
            if (storedState == null ||
                storedState.Length == 0)
            {
                foreach (var group in DisplayParameterConstants.DisplayGroupsToDefaultExpansionStates)
                {
                    var displayGroup = _displayGroupCollection.FirstOrDefault(x => group.Key.ToString() == x.Name);

                    if (displayGroup != null)
                    {
                        displayGroup.IsExpanded = group.Value;
                    }
                }
            }
            else
            {
                var tokens = storedState.Split('!');

                foreach (var str in tokens)
                {
                    var kvpair = str.Split('@');
                    if (kvpair.Length == 2)
                    {
                        var grpName = kvpair[0];
                        var expanded = Boolean.Parse(kvpair[1]);

                        var displayGroup = _displayGroupCollection.FirstOrDefault(x => grpName == x.Name);

                        if (displayGroup != null)
                        {
                            displayGroup.IsExpanded = expanded;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies values from a stored "Parameter" array onto the existing parameter objects,
        /// matching by name. For a group array, the group first updates its own sub-parameters. The
        /// loop then still runs and matches those entries by name against the top-level list.
        /// Entries without a name or value are skipped, and names with no existing parameter are
        /// ignored.
        /// </summary>
        private void UpdateParameterValue(JArray parameters, string parentGroupName = "")
        {
            if (parentGroupName.Length > 0)
            {
                var parameterGroup = _listParameterGroups.Where(x => x.Name == parentGroupName).FirstOrDefault();

                if (parameterGroup != null)
                {
                    parameterGroup.UpdateSubParameters(parameters);
                }
            }

            for (int i = 0; i < parameters.Count; i++)
            {
                var param = parameters[i]!;

                string paramName = param!["name"]?.ToString();
                string paramVal = param!["value"]?.ToString();

                if (paramName == null ||
                   paramVal == null)
                    continue;

                var existingParam = _listParameters.Where(x => x.Name == paramName).FirstOrDefault();

                if (existingParam != null)
                {
                    // Each type is updated in the form it was built in: "E" gets the matching
                    // code/value pair, "L" toggles each list item by code membership, and the date
                    // range is parsed into FromDate and ToDate. Everything else takes the raw
                    // string.
                    if (existingParam.Type == "E")
                    {
                        var matchingCodedVal = existingParam.CodedValues.Where(x => x.Key == paramVal).FirstOrDefault();

                        if (existingParam.SelectedValue != (object)matchingCodedVal)
                        {
                            existingParam.SelectedValue = matchingCodedVal;
                        }
                    }
                    else if (existingParam.Type == "L")
                    {
                        HashSet<string> valueSet = paramVal.Split(',').ToHashSet<string>();

                        foreach (ListItem listItem in existingParam.SelectedListValues)
                        {
                            listItem.IsSelected = (valueSet.Contains(listItem.Code));
                        }
                    }
                    else if (existingParam.Name == "DateDependencyRange")
                    {
                        DateTime fromDate;
                        DateTime toDate;
                        ParseDateRange(paramVal, out fromDate, out toDate);

                        existingParam.FromDate = fromDate;
                        existingParam.ToDate = toDate;
                    }
                    else
                    {
                        existingParam.SelectedValue = paramVal;
                    }
                }
            }
        }

        /// <summary>
        /// Expects the layout produced by CreateJsonStringFromParameters, with ECDISParameters at
        /// the root. This differs from the server response, where it sits under DisplayParameters.
        /// Missing DynamicParameters leaves all values untouched.
        /// </summary>
        private void UpdateParameters(JObject jsonRoot)
        {
            var dynamicParameters = jsonRoot["ECDISParameters"]?["DynamicParameters"];

            if (dynamicParameters == null)
                return;

            var parameters = dynamicParameters["Parameter"] as JArray;
            if (parameters != null)
            {
                UpdateParameterValue(parameters);
            }

            var parameterGroups = dynamicParameters["ParameterGroup"];
            if (parameterGroups != null)
            {
                foreach (var parameterGroup in parameterGroups)
                {
                    var groupName = parameterGroup!["name"]!.ToString();
                    var parameters1 = (JArray)(parameterGroup!["Parameter"]);

                    UpdateParameterValue(parameters1, groupName);
                }
            }
        }

        /// <summary>
        /// Order matters here. The target layer must be set before the layer's stored string is
        /// read. The definitions must exist before subscribing, and subscribing comes before layer
        /// values are copied in, so change events raised while copying reach Param_PropertyChanged.
        /// If the server yields no parameters at all, the pane is reset through Clear and the
        /// method returns early.
        /// </summary>
        public async Task Load(string mcsURL, Layer layer)
        {
            _targetLayer = layer;

            await CreateParametersFromParametersRESTEndPointAsync(mcsURL, layer);
            
            string currentParamString = await QueuedTask.Run(() =>
            {
                return GetCurrentParameterJsonFromLayer();
            });

            if (_listParameters.Count == 0 && 
                _listParameterGroups.Count == 0)
            {
                Clear();
                return;
            }

            // A layer without stored parameters gets its date range from the server default, using
            // ParseDateRange's fallbacks. For example, a blank default gives today for both dates.
            if (currentParamString.Length == 0)
            {
                //Set the initial DateDependencyRange based on the default value.
                var dateRangeParam = _listParameters.Where(p => p.Name == "DateDependencyRange").FirstOrDefault();
                if (dateRangeParam != null)
                {
                    DateTime fromDate;
                    DateTime toDate;
                    ParseDateRange(dateRangeParam.DefaultValue, out fromDate, out toDate);

                    dateRangeParam.FromDate = fromDate;
                    dateRangeParam.ToDate = toDate;
                }
            }

            SubscribeParametersPropertyChanged();

            string jsonString = CreateJsonStringFromParameters();
            JObject jsonRoot;
            // A missing or unparsable stored string is replaced on the layer by the defaults just
            // built. A parsable string that differs from the defaults is loaded into the
            // parameters instead, so the layer's settings win.
            if (currentParamString.Length == 0 ||
                !JsonTryParse(currentParamString, out jsonRoot))
            {
                Apply(jsonString);
            }
            else
            {
                if (currentParamString != jsonString)
                {
                    UpdateParameters(jsonRoot);
                }
            }

            Caption = MCSDisplayPropertiesRes.MaritimeDisplayProperties + " - " + layer.Name;

            MCSLayerNotSelected = false;
        }

        /// <summary>
        /// Must run before the parameter lists are cleared, because it walks those same lists to
        /// detach the handler.
        /// </summary>
        private void UnsubscribeParametersPropertyChanged()
        {
            foreach (var param in _listParameters)
            {
                param.PropertyChanged -= new PropertyChangedEventHandler(Param_PropertyChanged);
            }

            foreach (var paramGroup in _listParameterGroups)
            {
                paramGroup.Unsubscribe(Param_PropertyChanged);
            }
        }

        /// <summary>
        /// Attaches Param_PropertyChanged to each current parameter and group. Calling it twice
        /// without unsubscribing attaches the handler twice, so each change is then handled twice.
        /// </summary>
        public void SubscribeParametersPropertyChanged()
        {
            foreach (var param in _listParameters)
            {
                param.PropertyChanged += new PropertyChangedEventHandler(Param_PropertyChanged);
            }

            foreach (var paramGroup in _listParameterGroups)
            {
                paramGroup.Subscribe(Param_PropertyChanged);
            }
        }

        /// <summary>
        /// Returns the pane to its no-layer state: it detaches handlers, empties the lists, clears
        /// each display group and then the bound collection, and resets the caption. The
        /// parameter-definition cache is kept.
        /// </summary>
        public void Clear()
        {
            _targetLayer = null;

            UnsubscribeParametersPropertyChanged();

            _listParameters.Clear();
            _listParameterGroups.Clear();

            foreach (MCSDisplayGroup displayGroup in _displayGroupCollection)
            {
                displayGroup.Clear();
            }

            _displayGroupCollection.Clear();

            Caption = MCSDisplayPropertiesRes.MaritimeDisplayProperties;

            MCSLayerNotSelected = true;
        }

        /// <summary>
        /// Stores paramString as "display_params" on the layer's service connection and writes the
        /// definition back, for either a WMS connection (capabilities parameters) or an ArcGIS
        /// Server connection (custom parameters). The work is queued and not awaited, so callers
        /// return before the layer changes. Nothing happens when no map view is active.
        /// </summary>
        public void Apply(string paramString)
        {
            if (MapView.Active == null)
                return;

            QueuedTask.Run(() =>
            {
                if (_targetLayer == null)
                    return;

                var mcsLayerCIM = _targetLayer.GetDefinition() as CIMDynamicServiceLayer;

                if (mcsLayerCIM is CIMDynamicServiceLayer cimailyrFeatLayer)
                {
                    if (cimailyrFeatLayer.ServiceConnection is CIMWMSServiceConnection mcsServiceConnection)
                    {
                        IDictionary<string, object> capabilitiesParameters = mcsServiceConnection.CapabilitiesParameters;

                        if (capabilitiesParameters == null)
                            capabilitiesParameters = new Dictionary<string, object>();

                        capabilitiesParameters["display_params"] = paramString;

                        mcsServiceConnection.CapabilitiesParameters = capabilitiesParameters;

                        _targetLayer.SetDefinition(mcsLayerCIM);
                    }
                    else if (cimailyrFeatLayer.ServiceConnection is CIMAGSServiceConnection mcsAGSServiceConnection)
                    {
                        var customParameters = mcsAGSServiceConnection.CustomParameters;

                        // An existing "display_params" entry is updated in place; otherwise one is
                        // appended, or a one-item array is created when there are no custom
                        // parameters.
                        if (customParameters != null && customParameters.Length > 0)
                        {
                            var displayParamKVP = customParameters.FirstOrDefault(x => x.Key == "display_params");

                            if (displayParamKVP == null)
                                customParameters = customParameters.Append(new CIMStringMap() { Key = "display_params", Value = paramString }).ToArray();
                            else
                                displayParamKVP.Value = paramString;
                        }
                        else
                        {
                            customParameters= new CIMStringMap[] { new CIMStringMap() { Key = "display_params", Value = paramString } };
                        }

                        mcsAGSServiceConnection.CustomParameters = customParameters;
                        _targetLayer.SetDefinition(mcsLayerCIM);
                    }
                }

                // These flags are reset even when the definition was not a dynamic service layer
                // and nothing was written.
                CanApply = false;
                CanCancel = false;
                CanAutoApply = true;
            });
        }

        /// <summary>
        /// Reads the same "display_params" entry that Apply writes, from whichever of the two
        /// connection kinds the layer uses. It returns an empty string when there is no layer, no
        /// entry or another connection type. It reads the layer definition, so it is called on the
        /// MCT.
        /// </summary>
        private string GetCurrentParameterJsonFromLayer()
        {
            if (_targetLayer == null)
                return "";

            var paramJson = "";

            var mcsLayerCIM = _targetLayer.GetDefinition() as CIMDynamicServiceLayer;

            if (mcsLayerCIM is CIMDynamicServiceLayer cimailyrFeatLayer)
            {
                if (cimailyrFeatLayer.ServiceConnection is CIMWMSServiceConnection mcsServiceConnection)
                {
                    IDictionary<string, object> capabilitiesParameters = mcsServiceConnection.CapabilitiesParameters;

                    if (capabilitiesParameters != null && capabilitiesParameters.TryGetValue("display_params", out object value))
                    {
                        paramJson = value.ToString();
                    }
                }
                else if (cimailyrFeatLayer.ServiceConnection is CIMAGSServiceConnection mcsAGSServiceConnection)
                {
                    var customParameters = mcsAGSServiceConnection.CustomParameters;

                    if (customParameters != null && customParameters.Length > 0)
                    {
                        var displayParamKVP = customParameters.FirstOrDefault(x => x.Key == "display_params");

                        if (displayParamKVP != null)
                            paramJson = displayParamKVP.Value;
                    }
                }
            }

            return paramJson;
        }

        /// <summary>
        /// Builds a "Parameter" JSON array fragment by string concatenation, without escaping. "E"
        /// writes its selected code unquoted. "S" and "L" write a quoted string, and the date range
        /// is replaced by its yyyyMMdd text. Any other type writes its value raw, so a number stays
        /// a JSON number, e.g. {"name": "n", "value": 3}.
        /// </summary>
        private string CreateJsonStringFromParameters(List<MCSParameter> parameters)
        {
            List<string> paramItems = new List<string>();
            foreach (var param in parameters)
            {
                var paramName = "\"" + param.Name + "\"";

                object paramValue = param.SelectedValue;
                if (param.Type == "E")
                {
                    var kv = (KeyValuePair<string, string>)param.SelectedValue;
                    paramValue = kv.Key;
                }

                if (param.Type == "S" || param.Type == "L")
                {
                    if (param.Name == "DateDependencyRange")
                    {
                        paramValue = CreateDateRangeStringFromDates(param.FromDate, param.ToDate);
                    }

                    paramValue = "\"" + paramValue?.ToString() + "\"";
                }

                var item = $"{{\"name\": {paramName}, \"value\": {paramValue}}}";

                paramItems.Add(item);
            }

            return "\"Parameter\": [" + String.Join(",", paramItems) + "]";
        }

        /// <summary>
        /// Wraps the top-level and per-group fragments in the same
        /// ECDISParameters/version/DynamicParameters layout that UpdateParameters reads back. The
        /// result is what Param_PropertyChanged compares as text against the layer's stored string,
        /// so any change to spacing or order here makes the stored and generated strings differ.
        /// </summary>
        private string CreateJsonStringFromParameters()
        {
            string paramList = CreateJsonStringFromParameters(_listParameters.ToList());

            List<string> groupItems = new List<string>();

            foreach (var paramGrp in _listParameterGroups)
            {
                var grpName = paramGrp.Name;
                var subParams = CreateJsonStringFromParameters(paramGrp.ListSubParameters.ToList());

                var item = $"{{\"name\": \"{grpName}\", {subParams}}}";

                groupItems.Add(item);
            }

            var paramGrpList = "\"ParameterGroup\": [ " + String.Join(",", groupItems) + "]";

            var dynParams = $"{{{paramList},{paramGrpList}}}";

            return $"{{\"ECDISParameters\": {{ \"version\":\"{_version}\", \"DynamicParameters\": {dynParams} }} }}";
        }

        /// <summary>
        /// Drops the target layer and parameter lists; handlers attached to the parameters and the
        /// bound display groups are left as they are.
        /// </summary>
        public void Dispose()
        {
            _targetLayer = null;

            _listParameters.Clear();
            _listParameterGroups.Clear();
        }

        /// <summary>
        /// True while no maritime layer is loaded; Load clears it at the end and Clear sets it
        /// again.
        /// </summary>
        public bool MCSLayerNotSelected { get { return _mcsLayerNotSelected; } set { SetProperty(ref _mcsLayerNotSelected, value, () => MCSLayerNotSelected); } }

        public bool AutoApply
        {
            get { return _autoApply; }
            // Turning auto-apply on hides the Apply and Cancel buttons and applies the current
            // values straight away. This runs on every assignment of true, even when the value is
            // already true.
            set
            {
                SetProperty(ref _autoApply, value, () => AutoApply);

                if (value)
                {
                    ApplyCancelVisible = false;

                    string jsonString = CreateJsonStringFromParameters();
                    Apply(jsonString);
                }
                else
                {
                    ApplyCancelVisible = true;
                }
            }
        }

        public bool ApplyCancelVisible
        {
            get { return _applyCancelVisible; }
            set { SetProperty(ref _applyCancelVisible, value, () => ApplyCancelVisible); }
        }

        public bool CanApply
        {
            get { return _canApply; }
            set { SetProperty(ref _canApply, value, () => CanApply); }
        }

        public bool CanCancel
        {
            get { return _canCancel; }
            set { SetProperty(ref _canCancel, value, () => CanCancel); }
        }

        public bool CanAutoApply
        {
            get { return _canAutoApply; }
            set { SetProperty(ref _canAutoApply, value, () => CanAutoApply); }
        }

        private RelayCommand _applyCmd;
        public ICommand ApplyCmd
        {
            get
            {
                // The command is created on first access. It rebuilds the JSON from the current
                // values when executed, and RelayCommand uses CanApply to decide whether it can
                // run.
                return _applyCmd ?? (_applyCmd = new RelayCommand(() =>
                {
                    string jsonString = CreateJsonStringFromParameters();

                    Apply(jsonString);

                }, () => { return CanApply; }, true, true));
            }
        }

        private RelayCommand _cancelCmd;
        public ICommand CancelCmd
        {
            get
            {
                // Cancel discards unapplied edits by reading the layer's stored string on the MCT
                // and loading it back into the parameters. If that string is empty or unparsable,
                // the values stay as edited, but the flags are still reset.
                return _cancelCmd ?? (_cancelCmd = new RelayCommand(async () =>
                {
                    string paramString = await QueuedTask.Run(() =>
                    {
                        return GetCurrentParameterJsonFromLayer();
                    });

                    JObject jsonRoot;
                    if (JsonTryParse(paramString, out jsonRoot))
                    {
                        UpdateParameters(jsonRoot);
                    }

                    CanApply = false;
                    CanCancel = false;
                    CanAutoApply = true;
                }, () => { return CanCancel; }, true, true));
            }
        }
    }
}
