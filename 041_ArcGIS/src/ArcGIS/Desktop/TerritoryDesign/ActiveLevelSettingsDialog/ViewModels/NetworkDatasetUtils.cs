/*
 * Reads the travel modes of a network dataset and converts travel modes between the CIM
 * NetworkTravelMode and quaraRel travel-mode objects. GetCIMTravelModesAsync loads the dataset's
 * item info. It takes a template travel-mode JSON from the native property set and the nested
 * NetworkTravelModes property set from the CIM properties, then hands both to
 * DeserializeTravelModes. That method parses each JSON and keeps those that parse. The
 * PropertySetExtensions helpers turn a missing property array into an empty one, and the two
 * converters copy fields one by one in each direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Core;
using INativePropertySet = ArcGIS.Desktop.Internal.DesktopService.INativePropertySet;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    using quaraRel = global::quaraRel;
    using esriSystem = braroZo;

    internal static class PropertySetExtensions
    {
        public static PropertySet QueryDefault()
        {
            // The array is empty rather than null, so PropertyArray can be enumerated directly.
            return new PropertySet() { PropertyArray = new PropertySetProperty[] { } };
        }

        public static PropertySet QueryNormalized(this PropertySet subjectPropSet)
        {
            // A null set and a null array both yield a new set with an empty array; otherwise the
            // input array reference is reused in the new set.
            var properties = (subjectPropSet?.PropertyArray) ?? (new PropertySetProperty[] { });
            return new PropertySet() { PropertyArray = properties };
        }

        public static Dictionary<string, object> QueryDictionary(this PropertySet subjectPropSet)
        {
            // ToDictionary throws ArgumentException on a duplicate key and ArgumentNullException
            // on a null key.
            return QueryNormalized(subjectPropSet).PropertyArray.ToDictionary(ps => ps.Key, ps => ps.Value);
        }
    }

    internal static class NetworkDatasetUtils
    {
        /// <summary>
        /// Builds the list in order: the template JSON first, then TravelMode0 up to
        /// TravelMode(N-1), where N is TravelModeCount. For example, a non-empty template and a
        /// count of 2 give up to three modes.
        /// </summary>
        private static void DeserializeTravelModes(string templateTravelModeJson, PropertySet psTravelModes,
                                                   out List<NetworkTravelMode> cimTravelModes, out string tmDefaultName)
        {
            cimTravelModes = new List<NetworkTravelMode>();
            tmDefaultName = string.Empty;

            var travelModeCount = 0;
            var properties = psTravelModes?.PropertyArray;
            if (properties != null && properties.Any())
            {
                var tmCount = properties.FirstOrDefault(p => p.Key == "TravelModeCount");
                if (tmCount != null)
                {
                    // This is an unboxing cast, so it succeeds only if the value is a boxed int;
                    // any other value throws out of the method, because this line is outside any
                    // try.
                    travelModeCount = (int)tmCount.Value;
                }
            }
            var travelModeJsonList = new List<string>();
            if (!string.IsNullOrWhiteSpace(templateTravelModeJson))
                travelModeJsonList.Add(templateTravelModeJson);
            // With a missing or empty property array the count stays 0, so properties is never
            // dereferenced while it is null.
            for (var i = 0; i < travelModeCount; i++)
            {
                // Invariant culture keeps the digits of the key fixed, for example TravelMode10,
                // whatever the user's locale.
                var key = "TravelMode" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                var tmJson = properties.FirstOrDefault(p => p.Key == key)?.Value as string;
                if (!string.IsNullOrWhiteSpace(tmJson))
                    travelModeJsonList.Add(tmJson);
            }
            foreach (var json in travelModeJsonList)
            {
                // A JSON entry that throws while parsing is skipped and the rest are still read,
                // so one bad entry does not empty the list.
                try
                {
                    if (string.IsNullOrWhiteSpace(json)) continue;
                    NetworkTravelMode tm = NetworkTravelMode.FromJson(json);
                    if (tm != null)
                        cimTravelModes.Add(tm);
                }
                catch
                {
                    // continue regardless; just ignore the error...
                }
            }
            try
            {
                var defaulTM = properties?.FirstOrDefault(p => p.Key == "DefaultTravelModeName");
                // A missing key or a non-string value leaves tmDefaultName null, not empty.
                tmDefaultName = defaulTM?.Value as string;
            }
            catch
            {
                tmDefaultName = string.Empty;
            }
        }

        internal static async Task<Tuple<List<NetworkTravelMode>, string>> GetCIMTravelModesAsync(string networkDatasetPath)
        {
            // The first call returns item info for the path. The second call uses that info with
            // the current project's ID to get the dataset's CIM definition and native property set
            // as a tuple, and either part may be null.
            var nsItemInfoValue = await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetItemInfoValueAsync(networkDatasetPath);
            var psNdsItemInfo = await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetDENetworkDatasetFromItemInfoAsync(
                                                        nsItemInfoValue, Core.Project.Current.GetID());
            DENetworkDataset ndsCim = psNdsItemInfo?.Item1;
            INativePropertySet oNativePropSet = psNdsItemInfo?.Item2;

            var propKey = "NetworkTravelModes";
            string templateTravelMode = string.Empty;
            if (oNativePropSet != null && oNativePropSet.ContainsKey(propKey))
            {
                // The native set's NetworkTravelModes value becomes the template only if it is a
                // string.
                templateTravelMode = oNativePropSet.GetValue(propKey) as string ?? string.Empty;
            }
            var dict = ndsCim?.Properties?.QueryDictionary();
            // The same key in the CIM properties must hold a nested PropertySet; otherwise an
            // empty set is used, and only the template can yield a mode.
            var psTravelModes = (ndsCim?.Properties?.PropertyArray?.FirstOrDefault(psp => psp.Key == "NetworkTravelModes")?.Value as PropertySet) ??
                                PropertySetExtensions.QueryDefault();
            DeserializeTravelModes(templateTravelMode, psTravelModes, out var cimTravelModes, out var tmDefaultName);
            return new Tuple<List<NetworkTravelMode>, string>(cimTravelModes, tmDefaultName);
        }

        public static quaraRel.INetworkTravelMode JsonToArcObjectsTravelMode(string json)
        {
            // Null or empty JSON returns null without parsing.
            if (string.IsNullOrEmpty(json)) return null;
            var cimTM = NetworkTravelMode.FromJson(json);
            quaraRel.INetworkTravelMode tm = new quaraRel.NetworkTravelMode();
            tm.DistanceAttributeName = cimTM.DistanceAttributeName;
            tm.ImpedanceAttributeName = cimTM.ImpedanceAttributeName;
            tm.Name = cimTM.Name;
            tm.OutputGeometryPrecision = cimTM.OutputGeometryPrecision;
            // Enum casts map by numeric value, so a converted value is right only where both enum
            // types give the same number to the same member.
            tm.OutputGeometryPrecisionUnits = (braroZo.esriUnits)cimTM.OutputGeometryPrecisionUnits;
            tm.RestrictUTurns = (quaraRel.esriNetworkForwardStarBacktrack)cimTM.RestrictUTurns;
            tm.TimeAttributeName = cimTM.TimeAttributeName;
            tm.UseHierarchy = cimTM.UseHierarchy;

            // New collections are created and filled entry by entry, and each parameter value
            // becomes a new quaraRel parameter-value object.
            tm.RestrictionAttributeNames = new esriSystem.StrArray();
            foreach (var restriction in cimTM.RestrictionAttributeNames)
            {
                tm.RestrictionAttributeNames.Add(restriction);
            }

            tm.AttributeParameterValues = new esriSystem.Array();
            foreach (var pv in cimTM.AttributeParameterValues)
            {
                quaraRel.INetworkTravelModeParameterValue pvCom = new quaraRel.NetworkTravelModeParameterValue();
                pvCom.AttributeName = pv.AttributeName;
                pvCom.ParameterName = pv.ParameterName;
                pvCom.Value = pv.Value;
                tm.AttributeParameterValues.Add(pvCom);
            }
            return tm;
        }

        public static NetworkTravelMode ArcObjectsTravelModeToCIMTravelMode(quaraRel.INetworkTravelMode gdbTravelMode)
        {
            // A null input returns null.
            if (gdbTravelMode == null) return null;
            var tm = new NetworkTravelMode();
            tm.DistanceAttributeName = gdbTravelMode.DistanceAttributeName;
            tm.ImpedanceAttributeName = gdbTravelMode.ImpedanceAttributeName;
            tm.Name = gdbTravelMode.Name;
            tm.OutputGeometryPrecision = (double?)gdbTravelMode.OutputGeometryPrecision;
            tm.OutputGeometryPrecisionUnits = (ArcGIS.Core.CIM.esriUnits)gdbTravelMode.OutputGeometryPrecisionUnits;
            tm.RestrictUTurns = (ArcGIS.Core.CIM.esriNetworkForwardStarBacktrack)gdbTravelMode.RestrictUTurns;
            tm.TimeAttributeName = gdbTravelMode.TimeAttributeName;
            tm.UseHierarchy = gdbTravelMode.UseHierarchy;
            // When either collection on the source is null, the matching CIM property keeps its
            // default.
            if (gdbTravelMode.RestrictionAttributeNames != null)
            {
                tm.RestrictionAttributeNames = new string[gdbTravelMode.RestrictionAttributeNames.Count];
                for (var i = 0; i < gdbTravelMode.RestrictionAttributeNames.Count; i++)
                {
                    tm.RestrictionAttributeNames[i] = gdbTravelMode.RestrictionAttributeNames[i];
                }
            }
            if (gdbTravelMode.AttributeParameterValues != null)
            {
                tm.AttributeParameterValues = new NetworkTravelModeParameterValue[gdbTravelMode.AttributeParameterValues.Count];
                for (var i = 0; i < gdbTravelMode.AttributeParameterValues.Count; i++)
                {
                    // Each element is cast to the parameter-value interface, so an element of any
                    // other type throws InvalidCastException.
                    quaraRel.INetworkTravelModeParameterValue parameterValue = (quaraRel.INetworkTravelModeParameterValue)gdbTravelMode.AttributeParameterValues[i];
                    tm.AttributeParameterValues[i] = new NetworkTravelModeParameterValue(parameterValue.AttributeName, parameterValue.ParameterName, parameterValue.Value);
                }
            }
            return tm;
        }
    }
}
