/*
 * Reads a saved model's JSON file and fills a ComparisonModelRow with its suitability and locate
 * settings. SetComparisonModelRowInfo parses the file at the row's ComparisonItemPath and walks
 * SAModels, then the entry named by ComparisonItem, then Suitability. It copies scales, criteria
 * names, weights and connection strings, checking each required connection against the model
 * file's folder and returning false when one does not resolve. For rows that are not submodels it
 * also builds per-criterion transform info (unique, range or continuous), then calls
 * GetSuitabilityValuesForTransform to record each criterion's transform kind and default
 * suitability values. Locate-region settings are read last, and GetCleanedString turns some raw
 * values into display text; fields assigned before a false return stay set on the row.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Layouts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class GroupedComparisonParameters : ComparisonBase, IDisposable
    {
        #region Set Models info from Comparison Model info in JSON

        /// <summary>
        /// Returns true when the row was filled or when there is nothing to read (an empty
        /// ComparisonItemPath, or no Suitability object). Returns false for a null row, an
        /// unresolved required connection, a full model with no non-negative transform category, or
        /// any exception raised while reading.
        /// </summary>
        private async Task<bool> SetComparisonModelRowInfo(ComparisonModelRow cmRow)
        {
            if (cmRow is null)
                return false;

            SAModelsUtil sauti = new SAModelsUtil();
            SACompareUtil sacuti = new SACompareUtil();
            // validPath is the folder that holds the model file, and every connection string from
            // the JSON is validated against it; it is null when ComparisonItemPath is null.
            string? validPath = Path.GetDirectoryName(cmRow.ComparisonItemPath);

            // load the json for this model, if here..
            try
            {
                if (!string.IsNullOrEmpty(cmRow.ComparisonItemPath))
                {
                    // The using block disposes the reader on every exit, including the early false
                    // returns and exceptions inside it.
                    using (StreamReader file = new StreamReader(cmRow.ComparisonItemPath))
                    {
                        string text = file.ReadToEnd();
                        var obj = JObject.Parse(text);
                        if (obj is not null)
                        {
                            // If the SAModels key or the ComparisonItem entry is missing, indexing
                            // into null throws and the catch below returns false; a missing
                            // Suitability key alone gives null, and the method returns true with
                            // the row unchanged.
                            var suitObj = (JObject?)obj["SAModels"]![cmRow.ComparisonItem]!["Suitability"];
                            if (suitObj is not null)
                            {
                                JArray? isSubArray = (JArray?)suitObj["IsSubmodel"];
                                // The submodel flag is taken from element 0 of the IsSubmodel
                                // array, and it decides below whether any transform data is read.
                                cmRow.IsSubmodel = sauti.GetBoolValueFromJArray(isSubArray, 0);
                                cmRow.FromScale = sauti.GetJObjectFloatValue(suitObj, "FromScale");
                                cmRow.ToScale = sauti.GetJObjectFloatValue(suitObj, "ToScale");
                                // store the criteria names
                                JArray? critNames = (JArray?)suitObj["CriteriaNames"];
                                // The number of criteria names sets how many times the
                                // per-criterion transform loop runs for full models.
                                cmRow.RasterNames = critNames is not null ? critNames.Select(x => x.Value<string?>()).ToList() : null;

                                // store the criteria xml file paths
                                JArray? jaXmls = (JArray?)suitObj["XmlDataConns"];
                                List<string?>? resXmls = jaXmls is not null ? jaXmls.Select(x => x.Value<string?>()).ToList() : null;

                                // validate the criteria data connections
                                if (resXmls is not null)
                                {
                                    // Each criterion connection must validate: the first one whose
                                    // tuple has an empty Item1 or a false Item2 ends the method
                                    // with false, leaving XmlDataConns holding only the
                                    // connections validated so far. Item1, the validated
                                    // connection, is stored rather than the raw JSON string.
                                    cmRow.XmlDataConns = new List<string?>();
                                    foreach (var resXml in resXmls)
                                    {
                                        var valid = await sacuti.ValidateDataConnectionByLocation(validPath, resXml);
                                        var cnct = valid?.Item1;
                                        var isvalid = valid?.Item2 ?? false;
                                        if (string.IsNullOrEmpty(cnct) || !isvalid)
                                            return false;
                                        cmRow.XmlDataConns.Add(cnct);
                                    }
                                }

                                // store the wgt value from model
                                JArray? jaWeights = (JArray?)suitObj["WeightValues"];
                                // Each weight element is converted with Value<double>(), in the
                                // same order as the criteria.
                                cmRow.WeightValues = jaWeights is not null ? jaWeights.Select(x => x.Value<double>()).ToList() : null;

                                // store the xform info from the sm model
                                if (!cmRow.IsSubmodel)
                                {
                                    // store the transform categories to the model
                                    JArray? jaXfCats = (JArray?)suitObj["TransformCategory"];
                                    // Only categories of zero or more are counted. For example,
                                    // [-1, -1] gives 0 and the method returns false, while [-1, 2]
                                    // gives 1 and passes; the stored list below keeps every value,
                                    // negatives included.
                                    int catCnt = jaXfCats is not null ? jaXfCats.Where(x => x.Value<int>() >= 0).Count() : 0;
                                    if (catCnt == 0)
                                        return false;
                                    cmRow.TransformCategories = jaXfCats is not null ? jaXfCats.Select(x => x.Value<int>()).ToList() : null;

                                    // store the xform names
                                    JArray? jaXfNword = (JArray?)suitObj["XformNames"];
                                    cmRow.TransformNames = jaXfNword is not null ? jaXfNword.Select(x => x.Value<string?>()).ToList() : null;

                                    JArray? jaContTypes = (JArray?)suitObj["ContinuousTransformType"];
                                    cmRow.ContinuousTransformTypes = jaContTypes is not null ? jaContTypes.Select(x => x.Value<int>()).ToList() : null;

                                    // store the xform xml filenames
                                    JArray? jaXmlWxfms = (JArray?)suitObj["XmlWXfmConns"];
                                    List<string?>? unXmls = jaXmlWxfms is not null ? jaXmlWxfms.Select(x => x.Value<string?>()).ToList() : null;
                                    if (unXmls is not null)
                                    {
                                        // Transform connections are not required: each result's
                                        // Item1 is added even when null or empty, so the list
                                        // keeps one entry per JSON item, aligned by index.
                                        cmRow.XmlWXfmConns = new List<string?>();
                                        foreach (var unXml in unXmls)
                                        {
                                            var valid = await sacuti.ValidateDataConnectionByLocation(validPath, unXml);
                                            var cnct = valid?.Item1;
                                            cmRow.XmlWXfmConns.Add(cnct);
                                        }
                                    }

                                    // unFlds and rnFlds hold the chosen field name per criterion,
                                    // read at index k below to find that field within each
                                    // criterion's own field list.
                                    JArray? jaUqFlds = (JArray?)suitObj["UniqueTransformField"];
                                    List<string?>? unFlds = jaUqFlds is not null ? jaUqFlds.Select(x => x.Value<string?>()).ToList() : null;
                                    JArray? jaRnFlds = (JArray?)suitObj["RangeTransformField"];
                                    List<string?>? rnFlds = jaRnFlds is not null ? jaRnFlds.Select(x => x.Value<string?>()).ToList() : null;

                                    // fill a list with blank elements for the transform colorizers
                                    cmRow.TransformColorizersXML = jaXmls is not null ? (new string[jaXmls.Count()]).ToList() : null;

                                    // store transform param info for unique and range transforms
                                    JArray? jaXfParms = (JArray?)suitObj["ContinuousTransformType"];

                                    // Each criterion adds at most one entry. A continuous
                                    // criterion whose type is outside 0 through 12, whose
                                    // parameter array is empty, or whose transform name is empty
                                    // adds nothing, so entries line up with criteria indexes only
                                    // when every criterion adds one.
                                    cmRow.CriteriaXFormInfo = new List<CompareTransformInfo>();
                                    for (int k = 0; k < critNames!.Count; k++)
                                    {
                                        CompareTransformInfo xfInfo = new CompareTransformInfo();

                                        // get the transform key
                                        JObject? xfObj = null;
                                        // Element k of TransformParameters is used only when it is
                                        // a JSON object; otherwise xfObj stays null.
                                        JArray? jaXfParams = (JArray?)suitObj["TransformParameters"];
                                        if (jaXfParams?.ElementAtOrDefault(k) is JObject)
                                            xfObj = (JObject?)jaXfParams?.ElementAtOrDefault(k);

                                        // read unique ("UniqueTransformParams") param items
                                        if (xfObj!.ContainsKey("UniqueTransformParams"))
                                        {
                                            // The field type defaults to integer and the field
                                            // name to "VALUE"; both are kept when the criterion's
                                            // chosen field is not in UniqueFieldItems.
                                            ArcGIS.Core.CIM.esriFieldType unFldType = ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger;
                                            JArray? jaUnFlds = (JArray?)xfObj?["UniqueTransformParams"]?["UniqueFieldItems"];
                                            List<string?>? unFlds1 = jaUnFlds is not null ? jaUnFlds.Select(x => x.Value<string?>()).ToList() : null;
                                            // For example, UniqueFieldItems ["VALUE", "LANDUSE"]
                                            // with unFlds[k] equal to "LANDUSE" gives k1 = 1, so
                                            // element 1 of UniqueFieldTypes becomes the type and
                                            // "LANDUSE" the name. No match, or either list
                                            // missing, gives -1.
                                            var k1 = unFlds1 is not null && unFlds is not null ? unFlds1.IndexOf(unFlds[k]) : -1;
                                            var unFNam = "VALUE";
                                            if (k1 >= 0)
                                            {
                                                // The stored type is an integer converted and cast
                                                // to esriFieldType; only the string type sets
                                                // UsingStringField below.
                                                unFldType = (ArcGIS.Core.CIM.esriFieldType)Convert.ToInt32(((JArray?)xfObj?["UniqueTransformParams"]?["UniqueFieldTypes"]).ElementAt(k1));
                                                unFNam = unFlds1?[k1];
                                            }

                                            JArray? jaUnCls = (JArray?)xfObj?["UniqueTransformParams"]?["UniqueClassValue"];
                                            JArray? jaUnCats = (JArray?)xfObj?["UniqueTransformParams"]?["UniqueCategoryValue"];
                                            JArray? jaUnSuit = (JArray?)xfObj?["UniqueTransformParams"]?["UniqueSuitValue"];

                                            CompareUniqueTransformInfo unInfo = new CompareUniqueTransformInfo();
                                            // ToObject converts each whole array at once: classes
                                            // and suitabilities to int lists, and categories to a
                                            // string list.
                                            unInfo.Classes = jaUnCls is not null ? jaUnCls.ToObject<List<int>>() : null;
                                            unInfo.Categories = jaUnCats is not null ? jaUnCats.ToObject<List<string?>?>() : null;
                                            unInfo.Suitabilities = jaUnSuit is not null ? jaUnSuit.ToObject<List<int>>() : null;
                                            unInfo.UsingStringField = unFldType == esriFieldType.esriFieldTypeString;
                                            unInfo.FieldName = unFNam;
                                            // Each criterion entry sets exactly one of the three
                                            // transform kinds and leaves the other two null.
                                            cmRow.CriteriaXFormInfo.Add(new CompareTransformInfo() { UniqueXFM = unInfo, RangeXFM = null, ContinuousXFM = null });
                                        }
                                        // read range ("RangeTransformParams") param items
                                        else if (xfObj.ContainsKey("RangeTransformParams"))
                                        {
                                            ArcGIS.Core.CIM.esriFieldType rnFldType = ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger;
                                            JArray? jaRnFlds1 = (JArray?)xfObj?["RangeTransformParams"]?["RangeFieldItems"];
                                            List<string?>? rnFlds1 = jaRnFlds1 is not null ? jaRnFlds1.Select(x => x.Value<string?>()).ToList() : null;
                                            // This matches the same way as the unique case, but
                                            // looks up RangeTransformField[k] in the criterion's
                                            // RangeFieldItems and uses the same index into
                                            // RangeFieldTypes.
                                            int k3 = rnFlds1 is not null && rnFlds is not null ? rnFlds1.IndexOf(rnFlds[k]) : -1;
                                            var rnFNam = "VALUE";
                                            if (k3 >= 0)
                                            {
                                                rnFldType = (ArcGIS.Core.CIM.esriFieldType)Convert.ToInt32(((JArray?)xfObj?["RangeTransformParams"]?["RangeFieldTypes"]).ElementAt(k3));
                                                rnFNam = rnFlds1?[k3];
                                            }
                                            JArray? jaRnCls = (JArray?)xfObj?["RangeTransformParams"]?["RangeClassValue"];
                                            JArray? jaRnFrm = (JArray?)xfObj?["RangeTransformParams"]?["RangeFromValue"];
                                            JArray? jaRnTo = (JArray?)xfObj?["RangeTransformParams"]?["RangeToValue"];
                                            JArray? jaRnSuit = (JArray?)xfObj?["RangeTransformParams"]?["RangeSuitValue"];

                                            CompareRangeTransformInfo rnInfo = new CompareRangeTransformInfo();
                                            rnInfo.Classes = jaRnCls is not null ? jaRnCls.ToObject<List<int>>() : null;
                                            // Range bounds are read as doubles, while classes and
                                            // suitabilities are read as ints.
                                            rnInfo.FromValues = jaRnFrm is not null ? jaRnFrm.ToObject<List<double>>() : null;
                                            rnInfo.ToValues = jaRnTo is not null ? jaRnTo.ToObject<List<double>>() : null;
                                            rnInfo.Suitabilities = jaRnSuit is not null ? jaRnSuit.ToObject<List<int>>() : null;
                                            rnInfo.UsingStringField = rnFldType == esriFieldType.esriFieldTypeString;
                                            rnInfo.FieldName = rnFNam;
                                            cmRow.CriteriaXFormInfo.Add(new CompareTransformInfo() { UniqueXFM = null, RangeXFM = rnInfo, ContinuousXFM = null });
                                        }
                                        // read continuous ("ContinuousTransformParams") param items
                                        else if (xfObj.ContainsKey("ContinuousTransformParams"))
                                        {
                                            // tfType is the continuous function number for
                                            // criterion k, and only 0 through 12 are accepted on
                                            // the next line.
                                            var tfType = sauti.GetIntValueFromJArray(jaXfParms, k);
                                            JArray? jaContVal = (JArray?)xfObj?["ContinuousTransformParams"];
                                            if (tfType >= 0 && tfType < 13 && jaContVal is not null && jaContVal.Count() > 0)
                                            {
                                                var tfName = sauti.GetTransformName(tfType, false);
                                                if (!string.IsNullOrEmpty(tfName))
                                                {
                                                    // The parameter array is indexed by function number,
                                                    // so tfType 10, for example, reads the eleventh
                                                    // object, and the function's values sit under the
                                                    // key tfName inside it.
                                                    JObject? xfContObj = (JObject?)jaContVal.ElementAt(tfType);
                                                    if (xfContObj is not null && (xfContObj is null || xfContObj.Count != 0))
                                                    {
                                                        CompareContinuousTransformInfo contInfo = new CompareContinuousTransformInfo();
                                                        contInfo.Function = tfType;
                                                        // The explicit JToken casts here and below throw
                                                        // when a key is missing or null, and the catch turns
                                                        // that into false for the whole row.
                                                        contInfo.InvertFunction = (bool)xfContObj?[tfName]?["InvertFunction"];
                                                        List<string> names = new List<string>();
                                                        List<double> vals = new List<double>();
                                                        // Names and values are built in parallel, so
                                                        // TransformParams[i] labels TransformValues[i].
                                                        // Types 0 to 3 share the MidPoint and PointSpread
                                                        // pair.
                                                        if (tfType == 0 || tfType == 1 || tfType == 2 || tfType == 3)
                                                        {
                                                            // handle mid point, spread
                                                            names.Add("MidPoint");
                                                            names.Add("PointSpread");
                                                            vals.Add((double)(xfContObj?[tfName]?["MidPoint"]));
                                                            vals.Add((double)(xfContObj?[tfName]?["PointSpread"]));
                                                        }
                                                        else if (tfType == 4 || tfType == 5)
                                                        {
                                                            // handle mean, stdv
                                                            names.Add("MeanMultiplier");
                                                            names.Add("StdvMultiplier");
                                                            vals.Add((double)(xfContObj?[tfName]?["MeanMultiplier"]));
                                                            vals.Add((double)(xfContObj?[tfName]?["StdvMultiplier"]));
                                                        }
                                                        else if (tfType == 6 || tfType == 7)
                                                        {
                                                            // handle min and max values
                                                            names.Add("MinimumValue");
                                                            names.Add("MaximumValue");
                                                            vals.Add((double)(xfContObj?[tfName]?["MinimumValue"]));
                                                            vals.Add((double)(xfContObj?[tfName]?["MaximumValue"]));
                                                        }
                                                        else if (tfType == 8)
                                                        {
                                                            // handle log linear
                                                            names.Add("InputShift");
                                                            names.Add("BaseFactor");
                                                            vals.Add((double)(xfContObj?[tfName]?["InputShift"]));
                                                            vals.Add((double)(xfContObj?[tfName]?["BaseFactor"]));
                                                        }
                                                        else if (tfType == 9)
                                                        {
                                                            // handle log
                                                            names.Add("InputShift");
                                                            names.Add("Factor");
                                                            vals.Add((double)(xfContObj?[tfName]?["InputShift"]));
                                                            vals.Add((double)(xfContObj?[tfName]?["Factor"]));
                                                        }
                                                        else if (tfType == 10)
                                                        {
                                                            // handle power
                                                            names.Add("InputShift");
                                                            names.Add("Exponent");
                                                            vals.Add((double)(xfContObj?[tfName]?["InputShift"]));
                                                            vals.Add((double)(xfContObj?[tfName]?["Exponent"]));
                                                        }
                                                        else if (tfType == 11 || tfType == 12)
                                                        {
                                                            // handle symetrical, asymetrical function
                                                            names.Add("MinimumValue");
                                                            names.Add("MaximumValue");
                                                            names.Add("YInterceptPct");
                                                            vals.Add((double)(xfContObj?[tfName]?["MinimumValue"]));
                                                            vals.Add((double)(xfContObj?[tfName]?["MaximumValue"]));
                                                            vals.Add((double)(xfContObj?[tfName]?["YInterceptPct"]));
                                                        }
                                                        // Every function appends the four threshold entries
                                                        // after its own parameters. Types 11 and 12
                                                        // therefore end with seven pairs, and the other
                                                        // types with six; for example, type 10 gives
                                                        // InputShift, Exponent, then the four thresholds.
                                                        names.Add("LowerThreshold");
                                                        names.Add("BelowThreshold");
                                                        names.Add("UpperThreshold");
                                                        names.Add("AboveThreshold");
                                                        contInfo.TransformParams = names;
                                                        vals.Add((double)(xfContObj?[tfName]?["LowerThreshold"]));
                                                        vals.Add((double)(xfContObj?[tfName]?["BelowThreshold"]));
                                                        vals.Add((double)(xfContObj?[tfName]?["UpperThreshold"]));
                                                        vals.Add((double)(xfContObj?[tfName]?["AboveThreshold"]));
                                                        contInfo.TransformValues = vals;
                                                        cmRow.CriteriaXFormInfo.Add(new CompareTransformInfo() { UniqueXFM = null, RangeXFM = null, ContinuousXFM = contInfo });
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // This runs after the transform loop and reads the same
                                    // TransformParameters array, giving one RasterValues entry per
                                    // transform category that has a recognised parameter object.
                                    GetSuitabilityValuesForTransform(cmRow, suitObj);
                                }

                                // store the suitability info
                                JArray? jaTable = (JArray?)suitObj["TableConnection"];
                                // Table connections and join flags are stored as read, without
                                // validation, for submodels and full models alike.
                                cmRow.XmlTblConns = jaTable is not null ? jaTable.Select(x => x.Value<string?>()).ToList() : null;

                                JArray? jaHasJoins = (JArray?)suitObj["HasJoins"];
                                cmRow.HasJoins = jaHasJoins is not null ? jaHasJoins.Select(x => x.Value<bool>()).ToList() : null;

                                // fill a list with blank elements for the resource colorizers
                                cmRow.CriteriaColorizersXML = jaXmls is not null ? (new string[jaXmls.Count()]).ToList() : null;

                                cmRow.SuitabilityMapName = sauti.GetJObjectStringValue(suitObj, "SuitabilityMapLayerName");
                                // store suitability connection
                                var valSml = await sacuti.ValidateDataConnectionByLocation(validPath, sauti.GetJObjectStringValue(suitObj, "XmlSuitability"));
                                var sml = valSml?.Item1;
                                var smlok = valSml?.Item2 ?? false;
                                if (string.IsNullOrEmpty(sml) || !smlok)
                                    return false;
                                // The base and the current suitability map connections both start
                                // as the same validated value.
                                cmRow.BaseSuitabilityMapConnect = sml;
                                cmRow.SuitabilityMapConnect = sml;

                                // store the locate info
                                JObject? locObj = (JObject?)obj["SAModels"]?[cmRow.ComparisonItem]?["Locate"];
                                if (locObj is not null)
                                {
                                    string cmpCnt = string.Empty;
                                    cmRow.LocateMapName = sauti.GetJObjectStringValue(locObj, "LocateRegionsLayerName");
                                    cmRow.LocateMapColorizerXML = sauti.GetJObjectStringValue(locObj, "LocateRegionsColorizerXML");
                                    string locXml = sauti.GetJObjectStringValue(locObj, "LocateRegionsXml");
                                    // need to handle empty
                                    if (!string.IsNullOrEmpty(locXml))
                                    {
                                        var valLoc = await sacuti.ValidateDataConnectionByLocation(validPath, locXml);
                                        var loc = valLoc?.Item1;
                                        var locokay = valLoc?.Item2 ?? false;
                                        if (string.IsNullOrEmpty(loc) || !locokay)
                                            return false;
                                        cmRow.LocateMapConnect = loc;
                                        // Values passed through GetCleanedString become display
                                        // text, and the others keep the raw text stored in the
                                        // JSON.
                                        cmRow.LocateMapInfo = new CompareLocateInfo() {
                                            TotalArea = sauti.GetJObjectStringValue(locObj, "TotalArea"),
                                            AreaUnits = GetCleanedString(locObj, "AreaUnits"),
                                            RegionCount = sauti.GetJObjectStringValue(locObj, "RegionCount"),
                                            RegionShape = GetCleanedString(locObj, "RegionShape"),
                                            RegionOrient = sauti.GetJObjectStringValue(locObj, "RegionOrientation"),
                                            ShapePct = sauti.GetJObjectStringValue(locObj, "TradeOffPct"),
                                            EvalMethod = GetCleanedString(locObj, "EvalMethod"),
                                            RegionMin = sauti.GetJObjectStringValue(locObj, "RegionMinArea"),
                                            RegionMax = sauti.GetJObjectStringValue(locObj, "RegionMaxArea"),
                                            MinDist = sauti.GetJObjectStringValue(locObj, "MinDistBetRegions"),
                                            MaxDist = sauti.GetJObjectStringValue(locObj, "MaxDistBetRegions"),
                                            DistUnits = GetCleanedString(locObj, "DistanceUnits"),
                                            ExistRegions = sauti.GetJObjectStringValue(locObj, "ExistingRegions"),
                                            NbrGrowth = GetCleanedString(locObj, "NeighborGrowth"),
                                            AllowIslands = GetCleanedString(locObj, "IslandsAllowed"),
                                            SeedCount = GetCleanedString(locObj, "SeedCount"),
                                            GrowthRes = GetCleanedString(locObj, "ResolutionGrowth"),
                                            RegionSel = GetCleanedString(locObj, "SelectionMethod")
                                        };
                                        cmpCnt = cmRow.LocateMapInfo.RegionCount;
                                    }
                                    // For example, RegionCount "3" gives 3 and an empty value
                                    // gives 0, while non-numeric text makes Convert.ToInt32 throw,
                                    // which the catch turns into false.
                                    cmRow.LocateRegionCount = !string.IsNullOrEmpty(cmpCnt) ? Convert.ToInt32(cmpCnt) : 0;
                                }
                            }
                            // Reached once the Suitability object has been handled or found
                            // missing.
                            return true;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            // Reached only when ComparisonItemPath is null or empty, so no file is read.
            return true;
        }

        /// <summary>
        /// Returns empty text when obj is null or param is empty, and also when the stored value is
        /// missing.
        /// </summary>
        private string GetCleanedString(JObject? obj, string param)
        {
            if (obj is null || string.IsNullOrEmpty(param))
                return string.Empty;

            SAModelsUtil sauti = new SAModelsUtil();
            var str = sauti.GetJObjectStringValue(obj, param) ?? string.Empty;
            var resultString = str;
            // "AUTO" is matched regardless of case and replaced with a resource label; any other
            // value for these keys is returned as stored.
            if (param == "SeedCount" || param == "ResolutionGrowth")
            {
                resultString = str.Equals("AUTO", StringComparison.InvariantCultureIgnoreCase) ? SaModelsResources.LRBasedOnInpLabel : str;
            }
            else if (param == "SelectionMethod")
            {
                resultString = str.Equals("AUTO", StringComparison.InvariantCultureIgnoreCase) ? SaModelsResources.LRBasedOnRegLabel : str;
            }
            else if (param == "IslandsAllowed")
            {
                // Any value other than "true" (ignoring case), an empty one included, becomes the
                // No label.
                resultString = str.Equals("true", StringComparison.InvariantCultureIgnoreCase) ? SaModelsResources.YesLabel : SaModelsResources.NoLabel;
            }
            else
            {
                // For example, "SQUARE_KILOMETERS" becomes "Square kilometers": underscores turn
                // into spaces, the first letter is upper-cased and the rest lower-cased.
                var tempStr = str.Replace('_', ' ');
                // An empty value stays empty.
                resultString = tempStr.Length > 0 ? tempStr.Substring(0, 1).ToUpper() + tempStr.Substring(1).ToLower() : tempStr;
            }

            return resultString;
        }

        // determines what kind of value these raster values are: 0: unique, 1: range, 2: continuous
        private void GetSuitabilityValuesForTransform(ComparisonModelRow cmRow, JObject suitObj)
        {
            // For each transform category index k, this adds a (kind, suitability values) tuple
            // built from the k-th TransformParameters object. The existing codes are used: 0
            // unique, 1 range, 2 continuous.
            if (cmRow is null || suitObj is null)
                return;

            // get transform param array
            JArray? jaXfParams = (JArray?)suitObj["TransformParameters"];
            if (jaXfParams is null)
                return;
            if (cmRow.TransformCategories is null)
                return;

            cmRow.RasterValues = new List<Tuple<int, List<int>>>();
            // The loop runs over the category count, not the parameter count; ElementAtOrDefault
            // gives null past the end, so extra categories and non-object elements add nothing.
            for (int k = 0; k < cmRow.TransformCategories.Count(); k++)
            {
                // get the transform key
                JObject? xfObj = null;
                if (jaXfParams?.ElementAtOrDefault(k) is JObject)
                    xfObj = (JObject?)jaXfParams?.ElementAtOrDefault(k);

                if (xfObj is not null)
                {
                    // if unique, add the suit values by default from the model, handle passing an empty list for a continuous
                    List<int> sbVals = new List<int>();
                    if (xfObj.ContainsKey("UniqueTransformParams"))
                    {
                        // The model's stored UniqueSuitValue integers become the default
                        // suitability values for a unique criterion.
                        foreach (int sbVal in (JArray?)xfObj?["UniqueTransformParams"]?["UniqueSuitValue"] ?? null)
                            sbVals.Add(sbVal);
                        cmRow.RasterValues.Add(new Tuple<int, List<int>>(0, sbVals));
                    }
                    else if (xfObj.ContainsKey("RangeTransformParams"))
                    {
                        // The RangeSuitValue integers are copied in the same way for a range
                        // criterion.
                        foreach (int sbVal in (JArray?)xfObj?["RangeTransformParams"]?["RangeSuitValue"] ?? null)
                            sbVals.Add(sbVal);
                        cmRow.RasterValues.Add(new Tuple<int, List<int>>(1, sbVals));
                    }
                    else if (xfObj.ContainsKey("ContinuousTransformParams"))
                    {
                        // A continuous criterion has no per-class values, so it gets an empty
                        // list; an object with none of the three keys adds no entry.
                        cmRow.RasterValues.Add(new Tuple<int, List<int>>(2, sbVals));
                    }
                }
            }
        }

        #endregion
    }
}
