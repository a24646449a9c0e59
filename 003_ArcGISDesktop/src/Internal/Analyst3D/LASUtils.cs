/*
 * Turns LAS point-cloud statistics held in a native property set into localized text and
 * observable collections for property pages. The class-code, return and attribute loaders each
 * read a two-dimensional array stored under one key. Each takes the caller's lock, clears the
 * target collection and refills it row by row, passing the numeric first column through the
 * matching label mapper. LoadExtentStats reads the flat EXTENT list as min/max/range triples and
 * resolves unit names through GetLinearUnit, which wins over the raw unit strings. GetStatsStatus
 * reports whether stats exist and whether they need updating.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3D.PropertyPages;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Analyst3D
{
    /// <summary>
    /// Subset only of .NET version of LAS schema the set required by various classes for LAS utilities
    /// </summary>
    public static class LasUtils
    {
        /// <summary>
        /// Indexed directly by class code, so entry i must hold the label for code i. The 23
        /// entries cover codes 0 through 22, the range GetClassCodeLabel checks before indexing.
        /// </summary>
        static string[] codeLabel = { LASPropertyPagesRes.LasCode0, LASPropertyPagesRes.LasCode1, LASPropertyPagesRes.LasCode2, LASPropertyPagesRes.LasCode3,
                                LASPropertyPagesRes.LasCode4, LASPropertyPagesRes.LasCode5, LASPropertyPagesRes.LasCode6, LASPropertyPagesRes.LasCode7,
                                LASPropertyPagesRes.LasCode8, LASPropertyPagesRes.LasCode9, LASPropertyPagesRes.LasCode10,LASPropertyPagesRes.LasCode11,
                                LASPropertyPagesRes.LasCode12, LASPropertyPagesRes.LasCode13,  LASPropertyPagesRes.LasCode14, LASPropertyPagesRes.LasCode15,
                                LASPropertyPagesRes.LasCode16, LASPropertyPagesRes.LasCode17, LASPropertyPagesRes.LasCode18, LASPropertyPagesRes.LasCode19,
                                LASPropertyPagesRes.LasCode20, LASPropertyPagesRes.LasCode21, LASPropertyPagesRes.LasCode22
                                 }; //: LasCode18 -LasCode22 are new in LAS1.4 

        /// <summary>
        /// Convert LAS attribute type to localized string for UI
        /// </summary>
        /// <param name="attributeType"></param>
        internal static string GetAttributeString(LasAttributeTypeInternal attributeType)
        {
            // Each attribute type is tested in turn. Any value not listed here, including integers
            // cast in LoadAttributesStats that match no case, falls through to the Unknown label.
            if (attributeType == LasAttributeTypeInternal.LasAttributeReturnNumber)
                return LASPropertyPagesRes.ReturnNumber;

            if (attributeType == LasAttributeTypeInternal.LasAttributeIntensity)
                return LASPropertyPagesRes.Intensity;

            if (attributeType == LasAttributeTypeInternal.LasAttributeClassCode)
                return LASPropertyPagesRes.ClassCode;

            if (attributeType == LasAttributeTypeInternal.LasAttributeScanAngleDegree)
                return LASPropertyPagesRes.ScanAngle;

            if (attributeType == LasAttributeTypeInternal.LasAttributeUserData)
                return LASPropertyPagesRes.UserData;

            if (attributeType == LasAttributeTypeInternal.LasAttributePointSourceID)
                return LASPropertyPagesRes.PointSourceID;

            if (attributeType == LasAttributeTypeInternal.LasAttributeColorRed)
                return LASPropertyPagesRes.Red;

            if (attributeType == LasAttributeTypeInternal.LasAttributeColorGreen)
                return LASPropertyPagesRes.Green;

            if (attributeType == LasAttributeTypeInternal.LasAttributeColorBlue)
                return LASPropertyPagesRes.Blue;

            if (attributeType == LasAttributeTypeInternal.LasAttributeColorNIR)
                return LASPropertyPagesRes.NIR;

            return LASPropertyPagesRes.Unknown;
        }

        /// <summary>
        /// Convert LAS class code to localized string for UI
        /// </summary>
        public static string GetClassCodeLabel(long code, Dictionary<int, ClassLabel> labelSetDictionary = null)
        {
            // A schema label set overrides the built-in labels when it contains the code.
            // Comparing with == true sends both a null dictionary and a missing code on to the
            // built-in lookup.
            if (labelSetDictionary?.TryGetValue((int)code, out ClassLabel classLabel) == true)
                return LasSchemaUtilities.CreateLabelForRenderer(classLabel);

            // Codes in this range index codeLabel directly; for example, code 2 returns
            // codeLabel[2].
            if (code >= 0 && code <= 22) // 0..17 LAS 1.2, 18 - 22 LAS 1.4
                return codeLabel[code];
            // Outside that range the number is kept in the text. Code 40 gives "40 " followed by
            // the reserved label, and code 70 gives "70 " followed by Unknown. A negative code
            // such as -1 also gets the reserved label, because it is not above 63.
            return $"{code} {((code > 63) ? LASPropertyPagesRes.Unknown : LASPropertyPagesRes.LasCodeReserved)}";
            //code 23 - 63 are marked as reserved and Equal|Greater than 64 are marked as user defined. 
        }

        /// <summary>
        /// Convert LAS class flag to localized string for UI
        /// </summary>
        public static string GetClassFlagLabel(LasClassFlag classFlag)
        {
            // Each test is an equality check, so only these four exact flag values get a specific
            // label; any other value returns Unknown.
            if (classFlag == LasClassFlag.Key)
                return LASPropertyPagesRes.ModelKeyPoint;

            if (classFlag == LasClassFlag.Synthetic)
                return LASPropertyPagesRes.SyntheticPoint;

            if (classFlag == LasClassFlag.Overlap)
                return LASPropertyPagesRes.OverlapPoint;

            if (classFlag == LasClassFlag.Withheld)
                return LASPropertyPagesRes.WithheldPoint;

            return LASPropertyPagesRes.Unknown;
        }

        /// <summary>
        /// Convert LAS Return Type to localized string for UI
        /// </summary>
        public static string GetReturnLabel(TerrainLasReturnType type)
        {
            // Returns 1 to 15 and the grouped return kinds each map to one resource string.
            // LoadReturnsStats casts raw integers to this enum, so a value with no case here shows
            // as Unknown.
            if (type == TerrainLasReturnType.Return1)
                return LASPropertyPagesRes.Return1;

            if (type == TerrainLasReturnType.Return2)
                return LASPropertyPagesRes.Return2;

            if (type == TerrainLasReturnType.Return3)
                return LASPropertyPagesRes.Return3;

            if (type == TerrainLasReturnType.Return4)
                return LASPropertyPagesRes.Return4;

            if (type == TerrainLasReturnType.Return5)
                return LASPropertyPagesRes.Return5;

            if (type == TerrainLasReturnType.Return6)
                return LASPropertyPagesRes.Return6;

            if (type == TerrainLasReturnType.Return7)
                return LASPropertyPagesRes.Return7;

            if (type == TerrainLasReturnType.Return8)
                return LASPropertyPagesRes.Return8;

            if (type == TerrainLasReturnType.Return9)
                return LASPropertyPagesRes.Return9;

            if (type == TerrainLasReturnType.Return10)
                return LASPropertyPagesRes.Return10;

            if (type == TerrainLasReturnType.Return11)
                return LASPropertyPagesRes.Return11;

            if (type == TerrainLasReturnType.Return12)
                return LASPropertyPagesRes.Return12;

            if (type == TerrainLasReturnType.Return13)
                return LASPropertyPagesRes.Return13;

            if (type == TerrainLasReturnType.Return14)
                return LASPropertyPagesRes.Return14;

            if (type == TerrainLasReturnType.Return15)
                return LASPropertyPagesRes.Return15;


            if (type == TerrainLasReturnType.ReturnLast)
                return LASPropertyPagesRes.ReturnLast;

            if (type == TerrainLasReturnType.ReturnSingle)
                return LASPropertyPagesRes.ReturnSingle;

            if (type == TerrainLasReturnType.ReturnFirstOfMany)
                return LASPropertyPagesRes.ReturnFirstOfMany;

            if (type == TerrainLasReturnType.ReturnLastOfMany)
                return LASPropertyPagesRes.ReturnLastOfMany;

            if (type == TerrainLasReturnType.ReturnAll)
                return LASPropertyPagesRes.ReturnAll;

            return LASPropertyPagesRes.Unknown;
        }

        /// <summary>
        /// Load class code stats into observable collections from an iNativePropertySet containing the stats
        /// </summary>
        public static void LoadClassCodesStats(INativePropertySet propertySet, ObservableCollection<StatsClassCodeItem> classCodesCollection, object classCodesCollectionLock, LasSchema lasSchema)
        {
            // Returns without touching the collection when any required input is null. A null
            // lasSchema is allowed and only means no custom class labels.
            if (propertySet == null || classCodesCollection == null || classCodesCollectionLock == null)
                return;
            var labelSetDictionary = lasSchema?.GetLabelSetAsDictionary();

            // A missing key, or a value that is not a two-dimensional object array, also leaves
            // the collection as it was.
            if (propertySet.ContainsKey("CLASS_CODES"))
            {
                if (propertySet.GetValue("CLASS_CODES") is object[,] classCode)
                {
                    // The clear and refill happen under the caller's lock, so a reader taking the
                    // same lock sees either the old list or the full new one.
                    lock (classCodesCollectionLock)
                    {
                        classCodesCollection.Clear();

                        // Each row becomes one item, and column j is passed to SetPropsFromIndex,
                        // which decides which property that column fills.
                        for (int i = 0, loopTo = classCode.GetLength(0) - 1; i <= loopTo; i++)
                        {
                            StatsClassCodeItem item = new StatsClassCodeItem();
                            for (int j = 0, loopTo1 = classCode.GetLength(1) - 1; j <= loopTo1; j++)
                            {
                                // Null cells are skipped, so the matching property keeps its
                                // default value.
                                if (classCode[i, j] is object)
                                {
                                    string fieldVal = Convert.ToString(classCode[i, j]);
                                    // Only column 0 is treated as a class code. If it parses as a
                                    // number it becomes its label, so a cell holding 2 becomes
                                    // codeLabel[2] unless the schema overrides it. Text that does
                                    // not parse is kept as it is.
                                    if (j == 0 && long.TryParse(fieldVal, out var code))
                                        fieldVal = GetClassCodeLabel(code, labelSetDictionary);
                                    item.SetPropsFromIndex(j, fieldVal);
                                }
                            }

                            classCodesCollection.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get Linear Unit from a WKID, deliberately not caching wkid's, as wkid's may be rare.
        /// </summary>
        /// <param name="propertySet"></param>
        /// <param name="wkidPropertyKey"></param>
        /// <returns></returns>
        public static LinearUnit GetLinearUnit(this INativePropertySet propertySet, string wkidPropertyKey)
        {
            // A missing key returns null without trying any conversion.
            if (!propertySet.ContainsKey(wkidPropertyKey)) return null;

            // A failure to convert the value to an int, or to create a unit from it, gives null,
            // so callers treat an unusable WKID the same as an absent one.
            try
            {
                // Create linear unit from wkid
                return LinearUnit.CreateLinearUnit(Convert.ToInt32(propertySet.GetValue(wkidPropertyKey)));
            }
            catch
            {  // Ignore cache error or missing keys
                return null;
            }
        }

        /// <summary>
        /// Load Extent Stats computed info into observable collections from an iNativePropertySet containing the stats, and return linear units in parameters
        /// </summary>
        public static void LoadExtentStats(INativePropertySet propertySet, ObservableCollection<ExtentItem> extentCollection, object extentCollectionLock, out string xyLinearUnit, out string zLinearUnit)
        {
            // The raw unit strings default to empty when absent and are used only as fallbacks.
            string linUnit = propertySet.ContainsKey("XY_UNIT") ? Convert.ToString(propertySet.GetValue("XY_UNIT")) : "";
            string zUnit = propertySet.ContainsKey("Z_UNIT") ? Convert.ToString(propertySet.GetValue("Z_UNIT")) : "";
            // retreive unit names from wkid if they are available
            var xyWKIDunit = propertySet.GetLinearUnit("XY_UNIT_WKID");
            var zWKIDunit = propertySet.GetLinearUnit("Z_UNIT_WKID");

            // A unit built from a WKID wins and its display name is returned. Otherwise the raw
            // XY_UNIT text is returned, which may be empty.
            xyLinearUnit = xyWKIDunit?.GetUnitNames().DisplayName ?? linUnit;
            zLinearUnit = zWKIDunit?.GetUnitNames().DisplayName ?? zUnit;

            if (propertySet.ContainsKey("EXTENT"))
            {
                var objEnumVal = propertySet.GetValue("EXTENT");
                // The EXTENT value is flattened into an object array in its stored order, and the
                // loop reads it as consecutive triples of min, max and range.
                var vals = ((System.Collections.IEnumerable)objEnumVal).Cast<object>().ToArray();
                lock (extentCollectionLock)
                {
                    extentCollection.Clear();
                    ExtentItem item = null;
                    // Worked layout for nine values: k = 0, 3 and 6 start the X, Y and Z items; k
                    // = 1, 4 and 7 set their maxima; k = 2, 5 and 8 set the ranges and add the
                    // items. X and Y carry the XY unit object and Z carries the Z unit object.
                    for (int k = 0, loopTo = vals.GetLength(0) - 1; k <= loopTo; k++)
                    {
                        // A triple that starts past index 6 still becomes an item, but it gets no
                        // coordinate name or unit.
                        if (k % 3 == 0)
                        {
                            item = new ExtentItem();
                            item.MinValue = Convert.ToDouble(vals[k]);
                            if (k == 0)
                            {
                                item.CoordinateName = LASPropertyPagesRes.X;
                                item.Unit = xyWKIDunit;
                            }
                            else if (k == 3)
                            {
                                item.CoordinateName = LASPropertyPagesRes.Y;
                                item.Unit = xyWKIDunit;
                            }
                            else if (k == 6)
                            {
                                item.CoordinateName = LASPropertyPagesRes.Z;
                                item.Unit = zWKIDunit;
                            }
                        }
                        else if (k % 3 == 1)
                        {
                            item.MaxValue = Convert.ToDouble(vals[k]);
                        }
                        else if (k % 3 == 2)
                        {
                            item.Range = Convert.ToDouble(vals[k]);
                            // An item is added only when its range value arrives, so a trailing
                            // incomplete triple adds nothing.
                            extentCollection.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load Returns Stats stats  into observable collections from an iNativePropertySet containing the stats
        /// </summary>
        public static void LoadReturnsStats(INativePropertySet propertySet, ObservableCollection<StatsReturnItem> returnsCollection, object returnsCollectionLock)
        {
            // Uses the same null guards, type check and locking as LoadClassCodesStats.
            if (propertySet == null || returnsCollection == null || returnsCollectionLock == null)
                return;

            if (propertySet.ContainsKey("RETURNS"))
            {
                if (propertySet.GetValue("RETURNS") is object[,] returns)
                {
                    lock (returnsCollectionLock)
                    {
                        returnsCollection.Clear();

                        for (int i = 0, loopTo = returns.GetLength(0) - 1; i <= loopTo; i++)
                        {
                            StatsReturnItem item = new StatsReturnItem();
                            for (int j = 0, loopTo1 = returns.GetLength(1) - 1; j <= loopTo1; j++)
                            {
                                if (returns[i, j] is object)
                                {
                                    string fieldVal = Convert.ToString(returns[i, j]);
                                    // Column 0 holds the numeric return type and is cast straight
                                    // to TerrainLasReturnType. A number that matches none of
                                    // GetReturnLabel's cases is labelled Unknown.
                                    if (j == 0 && long.TryParse(fieldVal, out var returnCode))
                                        fieldVal = GetReturnLabel((TerrainLasReturnType)returnCode);
                                    item.SetPropsFromIndex(j, fieldVal);
                                }
                            }

                            returnsCollection.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load Attributes descriptions into observable collections from an iNativePropertySet containing the stats
        /// </summary>
        public static void LoadAttributesStats(INativePropertySet propertySet, ObservableCollection<StatsAttributeItem> attributesCollection, object attributesCollectionLock)
        {
            if (propertySet == null || attributesCollection == null || attributesCollectionLock == null)
                return;

            if (propertySet.ContainsKey("ATTRIBUTES"))
            {
                if (propertySet.GetValue("ATTRIBUTES") is object[,] attributes)
                {
                    lock (attributesCollectionLock)
                    {
                        attributesCollection.Clear();
                        // attrIdx is shared across rows and overwritten by each parse; it is read
                        // only right after a parse succeeds.
                        long attrIdx = 0;
                        for (int i = 0, loopTo = attributes.GetLength(0) - 1; i <= loopTo; i++)
                        {
                            StatsAttributeItem item = new StatsAttributeItem();
                            for (int j = 0, loopTo1 = attributes.GetLength(1) - 1; j <= loopTo1; j++)
                            {
                                if (attributes[i, j] is object)
                                {
                                    string fieldVal = Convert.ToString(attributes[i, j]);
                                    // A column-0 cell that parses to the value of
                                    // LasAttributeIntensity, for example, becomes the localized
                                    // Intensity label; other columns keep their raw text.
                                    if (j == 0 && long.TryParse(fieldVal, out attrIdx))
                                        fieldVal = GetAttributeString((LasAttributeTypeInternal)attrIdx);
                                    item.SetPropsFromIndex(j, fieldVal);
                                }
                            }

                            attributesCollection.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each flag is true only when its key exists and its value converts to true. A missing key
        /// reads as false, so an empty property set gives (false, false).
        /// </summary>
        public static (bool hasStats, bool needsUpdate) GetStatsStatus(INativePropertySet propertySet)
        {
            bool hasStats = propertySet.ContainsKey("HAS_STATS") && Convert.ToBoolean(propertySet.GetValue("HAS_STATS"));
            bool needsUpdate = propertySet.ContainsKey("NEED_UPDATE") && Convert.ToBoolean(propertySet.GetValue("NEED_UPDATE"));
            return (hasStats, needsUpdate);
        }
    }
}
